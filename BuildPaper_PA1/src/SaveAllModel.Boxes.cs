using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    public partial class SaveAllModel
    {
        #region 试卷图片
        /// <summary>
        /// 导出试卷图片：文档导出为 {tempFolder}{qrID}{name}.pdf，记下各书签在图片上的位置（PDFbookmarks）
        /// 与 PDF 中的文字行（ScanCardDoc.ReadPdfTextLines），再由 pdf2jpg 逐页转为图片，
        /// 按 zoom（像素/磅）缩放后按版式拼成每份试卷的卷面图 {folder}{qrID}{name}_{份}_{面}.png。
        /// A3 两栏/三栏（PgCircle 4 不切分、PgCircle 6）每面由 PgCircle/2 页按 PageX 位置并排；已拼成多栏版面时及其余每面一页。
        /// </summary>
        public bool SaveOnePDF(string qrID, string name, string folder, int paperNum, Word.Document doc, bool split)
        {
            try
            {
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Remind, "生成试卷图片 . . .", Color.Black);
                string pdf = StaticPara.tempFolder + qrID + name + ".pdf";
                if (File.Exists(pdf))
                {
                    File.Delete(pdf);
                }
                doc.ExportAsFixedFormat(pdf, Word.WdExportFormat.wdExportFormatPDF);
                StaticPara.totalpgs = doc.ComputeStatistics(Word.WdStatistic.wdStatisticPages);

                ScanCardDoc scanCard = new ScanCardDoc();
                int per = ScanCardDoc.ImagesPerPaper(split);
                int ppi = StaticPara.PgCircle / per;
                // 已拼成 A3 多栏版面（ExchangeLayout）时每页即一面卷面图（含 ppi 个单栏页）
                bool sides = doc.PageSetup.TextColumns.Count > 1;
                // 书签位置：[页码(从1起，按单栏页计), x, y]，单位磅，x 含该页在卷面图上的横向偏移
                StaticPara.PDFbookmarks.Clear();
                foreach (Word.Bookmark bk in doc.Bookmarks)
                {
                    Word.Range r = bk.Range;
                    int page = Convert.ToInt32(r.Information[Word.WdInformation.wdActiveEndPageNumber]);
                    float x = Convert.ToSingle(r.Information[Word.WdInformation.wdHorizontalPositionRelativeToPage]);
                    float y = Convert.ToSingle(r.Information[Word.WdInformation.wdVerticalPositionRelativeToPage]);
                    page = scanCard.ColumnPage(page - 1, x, out x) + 1;
                    StaticPara.PDFbookmarks[bk.Name] = new List<float> { page, x, y };
                }
                ScanCardDoc.ReadPdfTextLines(pdf, split, sides);
                StaticPara.UpdateProBar();

                // 图片由 GDI+ 直接按路径写出，路径中的分隔符按本机写法
                string pageDir = (StaticPara.tempFolder + "PDF_PAGE\\").Replace('\\', Path.DirectorySeparatorChar);
                if (Directory.Exists(pageDir))
                {
                    Directory.Delete(pageDir, true);
                }
                pdf2jpg.ConvertPDF2Image(pdf, pageDir, qrID + name, 0, 0, 200);

                // 每份试卷的 PDF 页数、每面卷面图的 PDF 页数
                int pc = sides ? per : StaticPara.PgCircle;
                int pp = sides ? 1 : ppi;
                // pdf2jpg 按 200 dpi 出图，卷面图按 zoom（像素/磅）缩放
                float scale = zoom * 72f / 200f;
                for (int i = 0; i < paperNum; i++)
                {
                    for (int j = 0; j < per; j++)
                    {
                        List<KeyValuePair<int, Bitmap>> pages = new List<KeyValuePair<int, Bitmap>>();
                        for (int s = 0; s < pp; s++)
                        {
                            int p = i * pc + j * pp + s;
                            string png = pageDir + qrID + name + "_" + p + ".Png";
                            if (File.Exists(png))
                            {
                                pages.Add(new KeyValuePair<int, Bitmap>(p, getBitmap(png)));
                            }
                        }
                        if (pages.Count == 0)
                        {
                            continue;
                        }
                        int width = (int)(basePage.Width * zoom);
                        int height = (int)(basePage.Height * zoom);
                        foreach (var pg in pages)
                        {
                            int px = pp > 1 ? (int)(scanCard.PageX(pg.Key) * zoom) : 0;
                            width = Math.Max(width, px + (int)(pg.Value.Width * scale));
                            height = Math.Max(height, (int)(pg.Value.Height * scale));
                        }
                        using (Bitmap sheet = new Bitmap(width, height))
                        {
                            sheet.SetResolution(zoom * 72f, zoom * 72f);
                            using (Graphics g = Graphics.FromImage(sheet))
                            {
                                g.Clear(Color.White);
                                foreach (var pg in pages)
                                {
                                    int px = pp > 1 ? (int)(scanCard.PageX(pg.Key) * zoom) : 0;
                                    g.DrawImage(pg.Value, new Rectangle(px, 0, (int)(pg.Value.Width * scale), (int)(pg.Value.Height * scale)));
                                }
                            }
                            string outPng = (folder + qrID + name + "_" + i + "_" + j + ".png").Replace('\\', Path.DirectorySeparatorChar);
                            if (File.Exists(outPng))
                            {
                                File.Delete(outPng);
                            }
                            sheet.Save(outPng, System.Drawing.Imaging.ImageFormat.Png);
                        }
                        foreach (var pg in pages)
                        {
                            pg.Value.Dispose();
                        }
                    }
                }
                // 每份试卷的 PDF {folder}{qrID}{name}_{份}.pdf：上传完成后由用户另存（MsgForm）
                for (int i = 0; i < paperNum; i++)
                {
                    doc.ExportAsFixedFormat(folder + qrID + name + "_" + i + ".pdf", Word.WdExportFormat.wdExportFormatPDF, false, Word.WdExportOptimizeFor.wdExportOptimizeForPrint,
                        Word.WdExportRange.wdExportFromTo, i * pc + 1, (i + 1) * pc);
                }
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "生成试卷图片出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "生成试卷图片出错，请重试。", Color.Black);
                return false;
            }
        }
        #endregion

        #region 卷面坐标
        /// <summary>
        /// 书签在卷面图上的位置 {面, x, y}（像素）；书签不存在时为 null
        /// </summary>
        private int[] BkmkImageXY(string bkmk)
        {
            if (!StaticPara.PDFbookmarks.ContainsKey(bkmk))
            {
                if (!wddoc.Bookmarks.Exists(bkmk))
                {
                    return null;
                }
                object n = bkmk;
                return RangeImageXY(wddoc.Bookmarks.get_Item(ref n).Range);
            }
            List<float> pos = StaticPara.PDFbookmarks[bkmk];
            return new int[] { ImageIndex((int)pos[0] - 1), (int)(pos[1] * zoom), (int)(pos[2] * zoom) };
        }

        /// <summary>
        /// 范围起点在卷面图上的位置 {面, x, y}（像素）
        /// </summary>
        private int[] RangeImageXY(Word.Range r)
        {
            ScanCardDoc scanCard = new ScanCardDoc();
            float x;
            int page = scanCard.ColumnPage(Convert.ToInt32(r.Information[Word.WdInformation.wdActiveEndPageNumber]) - 1,
                Convert.ToSingle(r.Information[Word.WdInformation.wdHorizontalPositionRelativeToPage]), out x);
            float y = Convert.ToSingle(r.Information[Word.WdInformation.wdVerticalPositionRelativeToPage]);
            return new int[] { ImageIndex(page), (int)(x * zoom), (int)(y * zoom) };
        }

        /// <summary>
        /// 页（从0起）在一份试卷中的卷面序号
        /// </summary>
        private int ImageIndex(int page)
        {
            int per = ScanCardDoc.ImagesPerPaper(StaticPara.split);
            return (page % StaticPara.PgCircle) / (StaticPara.PgCircle / per);
        }

        /// <summary>
        /// 书签所覆盖的区域 {面, x, y, w, h}：从起点到终点所在行的行底；终点在左侧（跨行）时宽为整个版心。
        /// </summary>
        private int[] BkmkBox(string bkmk)
        {
            if (!wddoc.Bookmarks.Exists(bkmk))
            {
                return new int[0];
            }
            object n = bkmk;
            Word.Range r = wddoc.Bookmarks.get_Item(ref n).Range;
            int[] s = RangeImageXY(wddoc.Range(r.Start, r.Start));
            int[] e = RangeImageXY(wddoc.Range(r.End, r.End));
            int lineH = (int)(r.ParagraphFormat.LineSpacing * zoom);
            int w = e[1] - s[1];
            if (w <= 0 || e[2] != s[2])
            {
                w = (int)(wdapp.CentimetersToPoints(StaticPara.PaperWidth) * zoom);
            }
            return new int[] { s[0], s[1], s[2], w, Math.Max(e[2] - s[2], 0) + lineH };
        }

        /// <summary>
        /// 第 paperNo 份试卷（从1起）的卷头坐标：学号填涂框（每位一列、0~9 每格一个框）、缺考标记、条码粘贴区、屏蔽区。
        /// 学号框的位置优先按卷面图像素扫描（StuAxisCal，按份缓存于 stuAxisDict），找不到时用学号书签的位置。
        /// </summary>
        public void GenSecJson(out SecJson sec, int paperNo)
        {
            sec = new SecJson();
            sec.student_number_axis = new int[0];
            sec.absence_axis = new int[0];
            sec.bar_code_range = new int[0];
            sec.mask_range = new int[0];
            sec.questions = new List<QuesJson>();
            int si = paperNo - 1;
            if (CardPicDic.Count == 0)
            {
                getJPG();
            }

            if (StaticPara.StuNumMode != "qr" && StaticPara.stuNums > 0)
            {
                int[] origin;
                if (!stuAxisDict.TryGetValue(si, out origin))
                {
                    origin = CardPicDic.ContainsKey(si + "_0") ? StuAxisCal(si) : new int[2];
                    int[] bk = StaticPara.stuName.Count > si ? BkmkImageXY(StaticPara.stuName[si]) : null;
                    if (origin[0] == 0 && origin[1] == 0 && bk != null)
                    {
                        origin = new int[] { bk[1], bk[2] };
                    }
                    stuAxisDict[si] = origin;
                }
                // 每位数字一列：10 位以内每列约 27.4 像素，更多时约 19.6；0~9 每格 17 像素高
                float colW = StaticPara.stuNums > 10 ? 19.55555f : 27.444445f;
                int rowH = 17;
                List<int> axis = new List<int>();
                for (int k = 0; k < StaticPara.stuNums; k++)
                {
                    for (int d = 0; d < 10; d++)
                    {
                        axis.AddRange(new int[] { 0, origin[0] + (int)(k * colW + 0.5), origin[1] + d * rowH, (int)colW, rowH });
                    }
                }
                sec.student_number_axis = axis.ToArray();
            }

            if (StaticPara.is_absence)
            {
                int[] ab = BkmkImageXY("misssign" + si);
                if (ab != null)
                {
                    sec.absence_axis = new int[] { ab[0], ab[1], ab[2], 31, 19 };
                    if (CardPicDic.ContainsKey(si + "_0") && ab[0] == 0 && !StuAxisBlank(sec.absence_axis, si))
                    {
                        ThisAddIn.log.WirteLog(MessageType.Pass, "第" + paperNo + "份试卷缺考标记处无框线", MethodBase.GetCurrentMethod().Name);
                    }
                }
            }

            if (StaticPara.StuNumMode == "qr")
            {
                sec.bar_code_range = BkmkBox("Sticker_p" + paperNo);
            }
            sec.mask_range = StaticPara.LineSeal == 0 ? BkmkBox("mask" + paperNo) : new int[0];
            if (sec.mask_range.Length == 0)
            {
                sec.mask_range = BkmkBox("headTable_" + si);
            }
        }

        /// <summary>
        /// 默写横线（书签 blk_…）的区域 {页, x, y, w, h}：页为该份试卷中的页序（模 PgCircle），坐标为磅 × zoom，x 含该页在卷面图上的偏移（同 PosXY）。
        /// </summary>
        public List<int> blkRange(SubTitInfo subtit)
        {
            string topic = "blk_" + subtit.tit1tit2seri.Replace(".", "_") + (subtit.tit2seri.Split('.').Count() == 1 ? "_1" : "");
            List<int> box = new List<int>();
            if (!wddoc.Bookmarks.Exists(topic))
            {
                return box;
            }
            object n = topic;
            Word.Range r = wddoc.Bookmarks.get_Item(ref n).Range;
            Word.Range s = wddoc.Range(r.Start, r.Start);
            Word.Range e = wddoc.Range(r.End, r.End);
            int wordPage = Convert.ToInt32(s.Information[Word.WdInformation.wdActiveEndPageNumber]) - 1;
            int page = wordPage % StaticPara.PgCircle;
            float xs = Convert.ToSingle(s.Information[Word.WdInformation.wdHorizontalPositionRelativeToPage]);
            float ys = Convert.ToSingle(s.Information[Word.WdInformation.wdVerticalPositionRelativeToPage]);
            float xe = Convert.ToSingle(e.Information[Word.WdInformation.wdHorizontalPositionRelativeToPage]);
            float ye = Convert.ToSingle(e.Information[Word.WdInformation.wdVerticalPositionRelativeToPage]);
            float lineH = r.ParagraphFormat.LineSpacing;
            if (xe <= xs || ye != ys)
            {
                // 横线折行时取到版心右侧
                xe = basePage == null ? xs : basePage.LeftMargin + wdapp.CentimetersToPoints(StaticPara.PaperWidth);
            }
            float xImg;
            new ScanCardDoc().ColumnPage(wordPage, xs, out xImg);
            box.AddRange(new int[] { page, (int)(xImg * zoom + 0.5), (int)(ys * zoom + 0.5), (int)((xe - xs) * zoom + 0.5), (int)(lineH * zoom + 0.5) });
            return box;
        }
        #endregion

        #region 坐标校准
        /// <summary>
        /// 按卷面图校准一题的判分坐标：选择题选项按填涂框（AxisCal_SelNew），空格横线按横线（AxisCal_Line），
        /// 其余判分格按方框（AxisCal_Block）。偏移直接加到 JSON 的坐标上；picjson 为该题图片区域，作扫描的边界。
        /// </summary>
        public void AxisCal_QJson(QuesJson queJson, PicQuesJson picjson, int secIdx)
        {
            if (queJson.check_cells_axis != null)
            {
                int mode = (queJson.judge_type == 1 || queJson.judge_type == 2) ? 1 : 0;
                CalBoxes(queJson.check_cells_axis, mode, picjson, secIdx);
            }
            if (queJson.sub_check_cells_axis != null)
            {
                foreach (List<int> sub in queJson.sub_check_cells_axis)
                {
                    CalBoxes(sub, queJson.judge_type == 11 ? 2 : 0, picjson, secIdx);
                }
            }
        }

        /// <summary>
        /// 逐个框（每5个数：面, x, y, w, h）校准。mode：1 选项，2 横线，0 方框。
        /// </summary>
        private void CalBoxes(List<int> axis, int mode, PicQuesJson picjson, int secIdx)
        {
            for (int k = 0; k + 4 < axis.Count; k += 5)
            {
                string key = secIdx + "_" + axis[k];
                if (!CardPicDic.ContainsKey(key))
                {
                    continue;
                }
                Bitmap bmp = CardPicDic[key];
                int x = axis[k + 1], y = axis[k + 2], w = axis[k + 3], h = axis[k + 4];
                int[] d;
                if (mode == 1)
                {
                    d = AxisCal_SelNew(axis[k], x, y, w, h, bmp, picjson);
                }
                else if (mode == 2)
                {
                    d = AxisCal_Line(x, y, w, h, bmp, picjson);
                }
                else
                {
                    d = AxisCal_Block(x, y, w, h, w, h, bmp);
                }
                axis[k + 1] = x + d[0];
                axis[k + 2] = y + d[1];
            }
        }
        #endregion

        /// <summary>
        /// 答案换算：toIndex 为真时选项字母换成从0起的序号，以逗号分隔（"AC" → "0,2"）；为假时序号换回字母。
        /// </summary>
        public string ConvertAns(string ans, bool toIndex)
        {
            if (string.IsNullOrEmpty(ans))
            {
                return "";
            }
            if (toIndex)
            {
                List<string> idx = new List<string>();
                foreach (char c in ans.ToUpper())
                {
                    int i = SelAns.IndexOf(c);
                    if (i > -1)
                    {
                        idx.Add(i.ToString());
                    }
                }
                return string.Join(",", idx);
            }
            string letters = "";
            foreach (string s in ans.Split(','))
            {
                int i;
                if (int.TryParse(s.Trim(), out i) && i >= 0 && i < SelAns.Length)
                {
                    letters += SelAns[i];
                }
            }
            return letters;
        }
    }
}
