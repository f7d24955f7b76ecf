/*
 * Cuts question images out of Word documents by exporting them to PDF, rendering the pages to
 * images and copying rectangles of those images with GDI+. SplitPaper exports the working document
 * and renders its pages. Then, for each sub-question in StaticPara.subTitLst, it looks up
 * comma-joined region lists in StaticPara.TitScopeStr and stacks the listed page regions into one
 * PNG under Sub_Pic. splitImage opens a separate document read-only, measures where its content
 * starts and ends on the page, and crops that horizontal strip from the rendered first page.
 * ConvertImage rescales an image and saves what RgbToGrayScale returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace BuildPaper_PA1
{
    /// <summary>
    /// Uses wddoc, wdapp, zoom, getBitmap and the param export option fields without declaring them
    /// here.
    /// </summary>
    class SplitPaperClass : BaseModule
    {
        /// <summary>
        /// Returns false only when the export, rendering or setup steps throw, and that error is
        /// logged. Failures for a single sub-question are swallowed by the inner catch, so a true
        /// result does not mean every image was written.
        /// </summary>
        public bool SplitPaper()
        {
            try {
                SaveAllModel sm = new SaveAllModel();
                Microsoft.Office.Interop.Word.Document doc = wddoc;
                string filename = StaticPara.tempFolder + StaticPara.qrID + "_KL.pdf";
                Microsoft.Office.Interop.Word.WdExportFormat paramExportFormat = Microsoft.Office.Interop.Word.WdExportFormat.wdExportFormatPDF;
                bool paramOpenAfterExport = false;
                Microsoft.Office.Interop.Word.WdExportOptimizeFor paramExportOptimizeFor = Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForPrint;
                // With wdExportAllDocument Word exports every page, so the start and end page
                // values of 1 do not limit the export.
                Microsoft.Office.Interop.Word.WdExportRange paramExportRange = Microsoft.Office.Interop.Word.WdExportRange.wdExportAllDocument;
                int paramStartPage = 1;
                int paramEndPage = 1;
                Microsoft.Office.Interop.Word.WdExportItem paramExportItem = Microsoft.Office.Interop.Word.WdExportItem.wdExportDocumentContent;
                bool paramIncludeDocProps = false;
                bool paramKeepIRM = true;
                Microsoft.Office.Interop.Word.WdExportCreateBookmarks paramCreateBookmarks = Microsoft.Office.Interop.Word.WdExportCreateBookmarks.wdExportCreateNoBookmarks;
                bool paramDocStructureTags = true;
                bool paramBitmapMissingFonts = true;
                bool paramUseISO19005_1 = false;
                object missing = Type.Missing;
                doc.ExportAsFixedFormat(filename, paramExportFormat, paramOpenAfterExport, paramExportOptimizeFor, paramExportRange, paramStartPage, paramEndPage, paramExportItem,
                    paramIncludeDocProps, paramKeepIRM, paramCreateBookmarks, paramDocStructureTags, paramBitmapMissingFonts, paramUseISO19005_1, ref missing);
                // The loop below loads page images named KL_<page>.png from the temp folder, so
                // this rendering step must produce them with that prefix.
                pdf2jpg.ConvertPDF2Image(StaticPara.tempFolder + StaticPara.qrID + "_KL.pdf",StaticPara.tempFolder, "KL", 0, 0, 200);
                ScanDoc sc = new ScanDoc();
                // Called before the loop, because every region lookup below reads
                // StaticPara.TitScopeStr.
                sc.GetTitScope(wddoc, 3);
                // Caches one rendered page at a time, keyed by page number. It starts with page 0
                // and is swapped only when a region lies on another page, so consecutive regions
                // on the same page reuse the loaded bitmap.
                KeyValuePair<int, Bitmap> bitmap_kl = new KeyValuePair<int,Bitmap>(0, getBitmap(StaticPara.tempFolder+"KL_"+0+".png"));
                // 小题图片的目录（开始制作时已随保存目录清空）
                System.IO.Directory.CreateDirectory(StaticPara.saveFolder + "Sub_Pic");
                foreach (SubTitInfo subtit in StaticPara.subTitLst)
                {
                    // Any exception for one sub-question, such as a missing TitScopeStr key, a
                    // non-numeric field or a duplicate page, abandons only that sub-question and
                    // moves on to the next.
                    try
                    {
                        string scope;
                        List<int> intList = new List<int>();
                        string indexRan = "";
                        string picRan = "";
                        // Serials whose first part is 0 produce no image.
                        if (subtit.tit1tit2seri.Split('.')[0] == "0") continue;
                        string ppm = subtit.tit1tit2seri;
                        if (ppm.Split('.').Count() == 3 && (s_Between(subtit.type, 4000, 6000) || subtit.type == 0 || subtit.type == 6005 || subtit.type == 6010))
                        {
                            scope = ppm.Split('.')[0] + "." + ppm.Split('.')[1];
                            // Spaces become commas so that the whole range splits into one flat
                            // array below.
                            indexRan = StaticPara.TitScopeStr[scope].Replace(' ', ',');
                            if (StaticPara.TitScopeStr.ContainsKey(ppm))
                            {
                                picRan = StaticPara.TitScopeStr[ppm].Replace(' ', ',');
                            }
                            else
                            {
                                if (StaticPara.TitScopeStr.ContainsKey(ppm + ".1"))
                                {
                                    picRan = StaticPara.TitScopeStr[ppm + ".1"].Replace(' ', ',');
                                }
                                else
                                {
                                    picRan = StaticPara.TitScopeStr[subtit.tit1seri + ".1"].Replace(' ', ',');
                                }
                            }                     
                        }
                        else
                        {
                            // Other serials use their first two parts as the question range. Only
                            // types 6005 and 6010 also resolve a picture range, using the same
                            // fallback order.
                            indexRan = StaticPara.TitScopeStr[ppm.Split('.')[0] + "." + ppm.Split('.')[1]].Replace(' ', ',');
                            picRan = "";
                            if (subtit.type == 6005 || subtit.type == 6010)
                            {
                                if (StaticPara.TitScopeStr.ContainsKey(ppm))
                                {
                                    picRan = StaticPara.TitScopeStr[ppm].Replace(' ', ',');
                                }
                                else
                                {
                                    if (StaticPara.TitScopeStr.ContainsKey(ppm + ".1"))
                                    {
                                        picRan = StaticPara.TitScopeStr[ppm + ".1"].Replace(' ', ',');
                                    }
                                    else
                                    {
                                        picRan = StaticPara.TitScopeStr[subtit.tit1seri + ".1"].Replace(' ', ',');
                                    }
                                }   
                            }
                            else
                            {
                                // With ppmode 0 the output file is named by the two-part serial,
                                // so sub-questions that share their first two parts produce the
                                // same file name.
                                if (RibbonX.ppmode == 0 )
                                {
                                    ppm = ppm.Split('.')[0] + "." + ppm.Split('.')[1];
                                }
                            }
                        }
                        // Each range is read in groups of five starting at index 2: page, left,
                        // top, right, bottom. Items 0 and 1 are not used.
                        string[] strArrRan = indexRan.Split(',');
                        string[] strArrPicRan = picRan.Split(',');
                        // Keyed by page, so a range that lists two regions on the same page makes
                        // Add throw, and the sub-question produces no image.
                        Dictionary<int, Rectangle> mapStoreRan = new Dictionary<int,Rectangle>();
                        int sumHeight = 0;
                        int width = 0;
                        // Types 6005 and 6010 cut the picture range; every other type cuts the
                        // question range.
                        if (subtit.type == 6005 || subtit.type == 6010)
                        {
                            for (int i = 0; i + 2 < strArrPicRan.Count(); i = i + 5)
                            {
                                // Coordinates are doubled to match the rendered page. For example,
                                // left 10, top 20, right 110, bottom 70 gives source rectangle
                                // (20, 40, 202, 102), adds 52 to sumHeight and makes width at
                                // least 101.
                                mapStoreRan.Add(int.Parse(strArrPicRan[i + 2]), new Rectangle(int.Parse(strArrPicRan[3 + i]) * 2, int.Parse(strArrPicRan[4 + i]) * 2, (int.Parse(strArrPicRan[5 + i]) - int.Parse(strArrPicRan[3 + i])) * 2 + 2, (int.Parse(strArrPicRan[6 + i]) - int.Parse(strArrPicRan[4 + i])) * 2 + 2));
                                sumHeight += int.Parse(strArrPicRan[6 + i]) - int.Parse(strArrPicRan[4 + i]) + 2;
                                width = width > (int.Parse(strArrPicRan[5 + i]) - int.Parse(strArrPicRan[3 + i]) + 1) ? width : (int.Parse(strArrPicRan[5 + i]) - int.Parse(strArrPicRan[3 + i]) + 1);
                            }
                        }
                        else
                        {
                            for (int i = 0; i + 2 < strArrRan.Count(); i = i + 5)
                            {
                                mapStoreRan.Add(int.Parse(strArrRan[2 + i]), new Rectangle(int.Parse(strArrRan[3 + i]) * 2, int.Parse(strArrRan[4 + i]) * 2, (int.Parse(strArrRan[5 + i]) - int.Parse(strArrRan[3 + i])) * 2 + 2, (int.Parse(strArrRan[6 + i]) - int.Parse(strArrRan[4 + i])) * 2 + 2));
                                sumHeight += int.Parse(strArrRan[6 + i]) - int.Parse(strArrRan[4 + i]) + 2;
                                width = width > (int.Parse(strArrRan[5 + i]) - int.Parse(strArrRan[3 + i]) + 1) ? width : (int.Parse(strArrRan[5 + i]) - int.Parse(strArrRan[3 + i]) + 1);
                            }
                        }
                        // The canvas is twice the summed height and the widest width. With the
                        // example above it is 202 by 104, which leaves 2 spare pixels below the
                        // 102-pixel strip; Clear fills them white.
                        using (Bitmap im = new Bitmap(width * 2, sumHeight * 2))
                        {
                            im.SetResolution(200, 200);
                            using (Graphics g = Graphics.FromImage(im))
                            {
                                g.SmoothingMode = SmoothingMode.HighQuality;
                                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                g.Clear(Color.White);
                                int storeH = 0;
                                // Regions are stacked top to bottom in the dictionary's
                                // enumeration order, each at its source size, with storeH tracking
                                // the next free row.
                                foreach (var item in mapStoreRan)
                                {
                                    if (bitmap_kl.Key != item.Key)
                                    {
                                        // The previous page is disposed before the next is loaded,
                                        // so only one page bitmap is held at a time.
                                        bitmap_kl.Value.Dispose();
                                        bitmap_kl = new KeyValuePair<int, Bitmap>(item.Key, getBitmap(StaticPara.tempFolder + "KL_" + item.Key + ".png"));
                                    }
                                    g.DrawImage(bitmap_kl.Value, new Rectangle(0, storeH, item.Value.Width, item.Value.Height), item.Value, GraphicsUnit.Pixel);
                                    storeH += item.Value.Height;
                                }
                            }
                            try
                            {
                                // A failed save is ignored and leaves no file for this serial.
                                im.Save(StaticPara.saveFolder + "/Sub_Pic/" + ppm + ".png");
                                im.Dispose();
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        
                    }
                    catch
                    {
                    }
                    
                }
                // Releases the last page bitmap still held after the loop.
                if(bitmap_kl.Value!=null)bitmap_kl.Value.Dispose();
                return true;
            }
            catch (Exception ex) {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// Scans the installed GDI+ encoders in order and returns the first whose MIME type matches
        /// exactly, or null when none does.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        /// <summary>
        /// Scales the image by 2/zoom, draws it onto a white 200 dpi canvas and saves what
        /// RgbToGrayScale returns to newFile. A save failure is ignored and leaves no file.
        /// </summary>
        private static void ConvertImage(string titnum, string filename, string newFile)
        {
            ScanCardDoc sc = new ScanCardDoc();
            SlicingInfo slicing = new SlicingInfo(titnum);
            using (Image img = getBitmap(filename))
            {
                // Images narrower than 3000 pixels come out about 1436 pixels wide, since width /
                // (width / 718) * 2 is about 1436; wider images are scaled by 2/5. For example,
                // width 2154 gives zoom 3 and an output width of 1436, while width 4000 gives
                // 1600.
                float zoom = 5;
                if (img.Width < 3000)
                {
                    zoom = (float)img.Width / 718;
                }
                using (Bitmap im = new Bitmap((int)((float)img.Width / zoom *2), (int)((float)img.Height / zoom *2)))
                {
                    im.SetResolution(200, 200);
                    using (Graphics g = Graphics.FromImage(im))
                    {
                        g.SmoothingMode = SmoothingMode.HighQuality;//如果不加这个的话 图片打印会有锯齿
                        g.CompositingQuality = CompositingQuality.HighQuality;
                        g.InterpolationMode = InterpolationMode.Default;
                        g.TextRenderingHint = TextRenderingHint.AntiAlias;//如果不加这个的话 字体打印会有锯齿
                        g.Clear(Color.White);
                        // The whole source is drawn into the full canvas, so the aspect ratio is
                        // kept apart from integer truncation.
                        g.DrawImage(img, new Rectangle(0, 0, (int)((float)img.Width / zoom *2), (int)((float)img.Height / zoom *2)), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                    }
                    try
                    {
                        Bitmap bit1 = RgbToGrayScale(im);
                        bit1.SetResolution(200, 200);
                        bit1.Save(newFile);
                        bit1.Dispose();
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Opens filename read-only and not visible, measures where its content starts and ends on
        /// the page, renders the document at 100 and writes the strip between those positions to
        /// imgFilename. The image is written only when the content ends on page 1.
        /// </summary>
        public void splitImage(string filename, string imgFilename)
        {
            ThisAddIn.log.WirteLog(MessageType.Pass, "开始" + imgFilename, System.Reflection.MethodBase.GetCurrentMethod().Name);
            object missing = Type.Missing;
            Microsoft.Office.Interop.Word.Document wordApplicationDocument = wdapp.Documents.Open(filename, ref missing, true, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                false, ref missing, ref missing, ref missing, ref missing);
            // HomeKey with unit 6 (wdStory) moves to the start of the document. Its vertical
            // position on the page, in points, is scaled by zoom and rounded, then raised by 10
            // pixels as a margin.
            wordApplicationDocument.Range(ref missing, ref missing).Select();
            //获取图片位置,此位置为对应的相对页的位置
            wdapp.Selection.HomeKey(6, ref missing);
            int firstH = (int)((Single)wdapp.Selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdVerticalPositionRelativeToPage)*zoom + 0.5);
            firstH -= 10;
            // EndKey moves to the end of the document. A scaled line height and another 10-pixel
            // margin are added so the last line falls inside the crop. For example, a top of 100
            // and an end of 300 with a scaled line height of 20 give firstH 90 and secondH 330, a
            // 240-pixel strip.
            wdapp.Selection.EndKey(6,ref missing);
            int secondH = (int)((Single)wdapp.Selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdVerticalPositionRelativeToPage) * zoom + 0.5);
            // Page number of the selection's end; only page 1 is cropped below.
            int storePage= (int)wdapp.Selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndAdjustedPageNumber);
            secondH += (int)(getLineHight()*zoom) + 10;//获取行高
            // Uses export option values that are not declared in this method.
            wordApplicationDocument.ExportAsFixedFormat(StaticPara.tempFolder+"\\middle.pdf", Microsoft.Office.Interop.Word.WdExportFormat.wdExportFormatPDF,
                paramOpenAfterExport, paramExportOptimizeFor, paramExportRange, paramStartPage, paramEndPage,
                paramExportItem, paramIncludeDocProps, paramKeepIRM, paramCreateBookmarks,
                paramDocStructureTags, paramBitmapMissingFonts, paramUseISO19005_1, ref missing);
            pdf2jpg.ConvertPDF2Image(StaticPara.tempFolder + "\\middle.pdf", StaticPara.tempFolder, "\\1", 0, 0, 100);
            // Closed before cropping; all the positions were measured while the document was open.
            wordApplicationDocument.Close(ref missing, ref missing, ref missing);
            //图片裁切
            if (storePage == 1)
            {
                // The strip spans the full page width and covers rows firstH to secondH of the
                // rendered first page.
                Image image1 = getBitmap(StaticPara.tempFolder + "1_0.Jpeg");
                using (Bitmap mmb = new Bitmap(image1.Width, secondH - firstH))
                {
                    using (Graphics g1 = Graphics.FromImage(mmb))
                    {
                        g1.SmoothingMode = SmoothingMode.HighQuality;
                        g1.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g1.Clear(Color.White);
                        g1.DrawImage(image1, new System.Drawing.Rectangle(0, 0, image1.Width, secondH - firstH), new System.Drawing.Rectangle(0, firstH, image1.Width, secondH - firstH), System.Drawing.GraphicsUnit.Pixel);
                    }
                    mmb.SetResolution(100, 100);
                    try
                    {
                        mmb.Save(imgFilename);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                image1.Dispose();
                    System.IO.File.Delete(StaticPara.tempFolder +"1_0.jpg");
            }
            // The intermediate PDF is deleted whether or not a strip was saved.
            System.IO.File.Delete(StaticPara.tempFolder+"\\middle.pdf");
            ThisAddIn.log.WirteLog(MessageType.Pass, "结束", System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }
}
