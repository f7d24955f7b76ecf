/*
 * Crops each paper's page images into separate page images and swaps them in for the originals.
 * For every paper index, CutJpeg loads the sources with file2img, cuts rectangles with img_tailor
 * and writes them with img2file into a temporary new\ subfolder. It then deletes the sources and
 * moves the crops back under the same numbered names. StaticPara must already hold saveFolder,
 * qrID and PaperNum before CutJpeg runs.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;

namespace BuildPaper_PA1
{
    public class JpgCut
    {
        /// <summary>
        /// X offsets where CutJpeg starts its crop rectangles: page1 and page2 for the two halves
        /// of sheet 0, page3 and page4 for sheet 1, and page1 doubled for the 200dpi image. They
        /// are public static, so a change applies to every later cut.
        /// </summary>
        public static int page1 = 137;
        public static int page2 = 855;
        public static int page3 = 39;
        public static int page4 = 757;
        /// <summary>
        /// 卷面切图
        /// </summary>
        public void CutJpeg()
        {
            // Each normal crop is page2w - 1 = 680 wide, and img_tailor adds one pixel, so the
            // saved image is 681 x 1064.
            int page2w = 681;
            // Crops go to a separate folder because their names (_0, _1) match the source files,
            // which this loop is still reading.
            string newPath = StaticPara.saveFolder + @"new\";
            System.IO.Directory.CreateDirectory(newPath);
            for (int i = 0; i < StaticPara.PaperNum; i++)
            {
                Bitmap bmp;   //原图
                Bitmap paper_left;   //左边卷面
                Bitmap paper_right;   //右边卷面

                //生成常规卷面
                string jpgFilePath = StaticPara.saveFolder + StaticPara.qrID + "_" + i + "_" + 0 + @".png";
                bmp = file2img(jpgFilePath);
                paper_left = img_tailor(bmp, new Rectangle(page1, 0, page2w - 1, 1063));
                img2file(paper_left, newPath + StaticPara.qrID + "_" + i + "_" + 0 + @".png");
                paper_left.Dispose();
                bmp.Dispose();

                bmp = file2img(jpgFilePath);
                paper_right = img_tailor(bmp, new Rectangle(page2, 0, page2w - 1, 1063));
                bmp.Dispose();
                img2file(paper_right, newPath + StaticPara.qrID + "_" + i + "_" + 1 + @".png");
                paper_right.Dispose();

                Bitmap bmp200;   //原图
                Bitmap sourceImg1;   //源图

                jpgFilePath = StaticPara.saveFolder + StaticPara.qrID + "_" + i + "_" + 0 + "_200dpi" + @".png";
                bmp200 = file2img(jpgFilePath);
                // The 200dpi source is cropped with every value doubled: x = 137 * 2 = 274, width
                // 1360, height 2126, which gives a 1361 x 2127 image. Only sheet 0's left half
                // gets this crop.
                sourceImg1 = img_tailor(bmp200, new Rectangle(page1 * 2, 0, (page2w - 1) * 2, 2126));
                img2file(sourceImg1, newPath + StaticPara.qrID + "_" + i + "_" + 0 + "_200dpi" + @".png");
                sourceImg1.Dispose();
                bmp200.Dispose();
                // Sheet 1 is optional. When its PNG exists, its halves are written as _2 and _3,
                // and the right crop is 720 wide instead of 680.
                if (System.IO.File.Exists(StaticPara.saveFolder + StaticPara.qrID + "_" + i + "_" + 1 + @".png"))
                {
                    Bitmap bmp1;   //原图
                    Bitmap paper_left1;   //左边卷面
                    Bitmap paper_right1;   //右边卷面

                    jpgFilePath = StaticPara.saveFolder + StaticPara.qrID + "_" + i + "_" + 1 + @".png";
                    bmp1 = file2img(jpgFilePath);
                    paper_left1 = img_tailor(bmp1, new Rectangle(page3, 0, page2w - 1, 1063));
                    bmp1.Dispose();

                    bmp1 = file2img(jpgFilePath);
                    paper_right1 = img_tailor(bmp1, new Rectangle(page4, 0, 720, 1063));
                    bmp1.Dispose();

                    img2file(paper_left1, newPath + StaticPara.qrID + "_" + i + "_" + 2 + @".png");
                    img2file(paper_right1, newPath + StaticPara.qrID + "_" + i + "_" + 3 + @".png");
                    paper_left1.Dispose();
                    paper_right1.Dispose();
                }
            }
            // Deletes every source name this method could have read, _0 to _3 and their _200dpi
            // variants, for every paper, and skips any that are absent.
            for (int i = 0; i < StaticPara.PaperNum; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (System.IO.File.Exists(StaticPara.saveFolder + StaticPara.qrID + "_" + i + "_" + j + ".png"))
                    {
                        System.IO.File.Delete(StaticPara.saveFolder + StaticPara.qrID + "_" + i + "_" + j + ".png");
                    }
                    if (System.IO.File.Exists(StaticPara.saveFolder + StaticPara.qrID + "_" + i + "_" + j + "_200dpi.png"))
                    {
                        System.IO.File.Delete(StaticPara.saveFolder + StaticPara.qrID + "_" + i + "_" + j + "_200dpi.png");
                    }
                }
            }
            // Each crop is moved back under its own name, whose original was deleted above. Once
            // all files are moved the folder is empty, so the non-recursive Delete can remove it.
            DirectoryInfo TheFolder = new DirectoryInfo(newPath);
            FileInfo[] lin_NewDox = TheFolder.GetFiles();
            foreach (FileInfo NextFile in lin_NewDox) //遍历文件
            {
                NextFile.MoveTo(Path.Combine(StaticPara.saveFolder, NextFile.Name));
            }
            System.IO.Directory.Delete(newPath);
        }

        /// <summary>
        /// 图片切割
        /// </summary>
        public Bitmap img_tailor(Bitmap src, Rectangle range)
        {
            ThisAddIn.log.WirteLog(MessageType.Pass, "图片宽度：" + src.Size.Width + "\r" + "高度" + src.Size.Height, MethodInfo.GetCurrentMethod().Name);
            // The result is one pixel larger than range in each direction, but the copy fills only
            // range.Width x range.Height, so the last row and column keep the white from Clear.
            // The caller owns the returned bitmap and must dispose it.
            System.Drawing.Bitmap ret = new Bitmap(range.Width + 1, range.Height + 1, PixelFormat.Format24bppRgb);
            ThisAddIn.log.WirteLog(MessageType.Pass, "Graphics图片高度" + ret.Height, MethodInfo.GetCurrentMethod().Name);
            ret.SetResolution(src.HorizontalResolution, src.VerticalResolution);//设置图片分辨率与原图一致（保证图片大小）
            using (Graphics g = Graphics.FromImage(ret))
            {
                g.Clear(Color.White);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // Source and destination rectangles have the same pixel size, so the region is
                // copied without scaling.
                g.DrawImage(src, new Rectangle(0, 0, range.Width, range.Height), range, GraphicsUnit.Pixel);
                ThisAddIn.log.WirteLog(MessageType.Pass, "Graphics图片宽度: " + ret.Width, MethodInfo.GetCurrentMethod().Name);
                return ret;
            }
        }

        /// <summary>
        /// 从文件读取图片
        /// </summary>
        /// <param name="filepath">图片路径</param>
        /// <returns>图片</returns>
        public Bitmap file2img(string filepath)
        {
            // An Image from FromFile keeps its file open until disposed. Copying it into a new
            // Bitmap and disposing the original releases the file, which lets CutJpeg delete the
            // sources afterwards.
            Image img = Image.FromFile(filepath);
            Bitmap map = new Bitmap(img);
            img.Dispose();
            return map;
        }

        /// <summary>
        /// 保存图片文件
        /// </summary>
        /// <param name="b">图片</param>
        /// <param name="filepath">路径</param>
        public void img2file(Bitmap b, string filepath)
        {
            // Save errors are logged and rethrown, so a failed crop stops the caller before any
            // original is deleted.
            try
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "图片高度" + b.Height + "\r\n"+ "路径filepath:" + filepath + "\r\n", MethodInfo.GetCurrentMethod().Name);
                b.Save(filepath);
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "保存图片异常：" + e.ToString(), MethodInfo.GetCurrentMethod().Name);
                throw;


            }

        }
    }
}
