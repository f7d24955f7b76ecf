/*
 * Renders pages of a PDF to image files with PDFRender4NET, one file per page, named from
 * imageName plus a zero-based page index. ConvertPDF2Image renders each page at 200 dpi, converts
 * it to grayscale and saves it as PNG; if that save fails, it saves the unconverted color render
 * instead. ConvertPDF2Image2 renders each page twice, at 200 dpi and at the requested dpi, and
 * writes both through BaseModule.to2bit. It writes the 200 dpi copy for the first page, and in its
 * fallback path also for the second page when PgCircle is 4. Both methods normalize the page range
 * the same way.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using O2S.Components.PDFRender4NET;

namespace BuildPaper_PA1
{
    public static class pdf2jpg
    {
        /// <summary>
        /// Multiplier on the 200 dpi base render; only One is used here, which gives 200 * 1 = 200
        /// dpi.
        /// </summary>
        public enum Definition { One = 1, Two = 2, Three = 3, Four = 4, Five = 5, Six = 6, Seven = 7, Eight = 8, Nine = 9, Ten = 10 };

        /// <summary>
        /// imageOutputPath is joined to the file name by plain concatenation, so it must end with a
        /// directory separator; each page's file is imageOutputPath + imageName + "_" + (page - 1)
        /// + extension.
        /// </summary>
        public static void ConvertPDF2Image(
            string pdfInputPath,
            string imageOutputPath,
            string imageName,
            int startPageNum,
            int endPageNum,
            int dpi = 100)
        {
            ImageFormat outFormat = ImageFormat.Png;
            Definition definition = Definition.One;
            PDFFile pdfFile = PDFFile.Open(pdfInputPath);
            if (!Directory.Exists(imageOutputPath))
            {
                Directory.CreateDirectory(imageOutputPath);
            }
            // Normalizes the range. A start of 5 and end of 2 are swapped to 2..5. A start of 0 or
            // less becomes page 1. An end of 0 or less, or beyond the last page, becomes the page
            // count, so 1..10 on a 6-page file renders pages 1 to 6.
            if (startPageNum > endPageNum)
            {
                int tempPageNum = startPageNum;
                startPageNum = endPageNum;
                endPageNum = tempPageNum;
            }
            if (startPageNum <= 0) startPageNum = 1;
            if (endPageNum <= 0) endPageNum = pdfFile.PageCount;
            if (endPageNum > pdfFile.PageCount) endPageNum = pdfFile.PageCount;
            for (int i = startPageNum; i <= endPageNum; i++)
            {
                // The renderer's page index is zero-based, hence i - 1 for the one-based loop
                // counter.
                Bitmap map = pdfFile.GetPageImage(i - 1, 200 * (int)definition);
                ImageCodecInfo pngcodc = GetEncoderInfo("image/png");
                Encoder myqulity = System.Drawing.Imaging.Encoder.Quality;
                EncoderParameters pngParas = new EncoderParameters(1);
                EncoderParameter pngpPara = new EncoderParameter(myqulity, (long)200);
                pngParas.Param[0] = pngpPara;
                EncoderParameters paras = new EncoderParameters(1);
                EncoderParameter para = new EncoderParameter(myqulity, (long)dpi);
                paras.Param[0] = para;
                int index_i = 0;
                // Grayscale conversion builds a new bitmap, so both Gbm and map are disposed at
                // the end of each pass.
                Bitmap Gbm = BaseModule.RgbToGrayScale(map);
                // Stamps 200 dpi metadata to match the render resolution.
                Gbm.SetResolution(200, 200);

                // Output names use the zero-based index, so page 1 is saved as imageName_0.
                index_i = i - 1;
                try
                {
                        // Deleting first means the save starts from a fresh file when one from an
                        // earlier run exists.
                        if (File.Exists(imageOutputPath 
                        + imageName
                        + "_" + index_i + "." + outFormat.ToString()))
                        {
                            File.Delete(imageOutputPath
                            + imageName
                            + "_" + index_i + "." + outFormat.ToString());
                        }
                    Gbm.Save(imageOutputPath 
                        + imageName
                        + "_" + index_i + "." + outFormat.ToString(), pngcodc, pngParas);
                }
                catch (Exception ex)
                {
                    // If the grayscale save fails, the color render is saved under the same name
                    // instead; a second failure is only logged, and the loop moves on to the next
                    // page.
                    ThisAddIn.log.WirteLog(MessageType.Pass, "保存图片出错：" + ex.ToString(), MethodInfo.GetCurrentMethod().Name);
                    try
                    {
                        map.Save(imageOutputPath 
                        + imageName
                        + "_" + index_i + "." + outFormat.ToString(), pngcodc, pngParas);
                    }
                    catch (Exception ex2)
                    {
                        ThisAddIn.log.WirteLog(MessageType.Pass, "保存图片出错2：" + ex2.ToString(), MethodInfo.GetCurrentMethod().Name);
                    }
                }
                Gbm.Dispose();
                map.Dispose();
            }
            pdfFile.Dispose();
        }
        /// <summary>
        /// 试题高分辨率、底版相同dpi分辨率输出
        /// </summary>
        public static void ConvertPDF2Image2(
            string pdfInputPath,
            string imageOutputPath,
            string imageName,
            int startPageNum,
            int endPageNum,
            int dpi = 100)
        {
            ImageFormat outFormat = ImageFormat.Png;
            Definition definition = Definition.One;
            PDFFile pdfFile = PDFFile.Open(pdfInputPath);
            if (!Directory.Exists(imageOutputPath))
            {
                Directory.CreateDirectory(imageOutputPath);
            }
            if (startPageNum > endPageNum)
            {
                int tempPageNum = startPageNum;
                startPageNum = endPageNum;
                endPageNum = tempPageNum;
            }
            if (startPageNum <= 0) startPageNum = 1;
            if (endPageNum <= 0) endPageNum = pdfFile.PageCount;
            if (endPageNum > pdfFile.PageCount) endPageNum = pdfFile.PageCount;
            for (int i = startPageNum; i <= endPageNum; i++)
            {
                Bitmap map = pdfFile.GetPageImage(i - 1, 200 * (int)definition);
                ImageCodecInfo pngcodc = GetEncoderInfo("image/jpeg");
                Encoder myqulity = System.Drawing.Imaging.Encoder.Quality;
                EncoderParameters pngParas = new EncoderParameters(1);
                EncoderParameter pngpPara = new EncoderParameter(myqulity, (long)200);
                pngParas.Param[0] = pngpPara;
                EncoderParameters paras = new EncoderParameters(1);
                EncoderParameter para = new EncoderParameter(myqulity, (long)dpi);
                paras.Param[0] = para;

                // Aliases map rather than copying it, so disposing map at the end of the pass also
                // releases the high-resolution image.
                Bitmap HighRes_Bm = map;//直接使用

                // A second render of the same page at the requested dpi, used for the ordinary
                // per-page file.
                Bitmap Dpi_Bm = pdfFile.GetPageImage(i - 1, dpi * (int)definition);

                int index_i = 0;
                index_i = i - 1;
                try
                {
                    // Only the first page, and only when imageName does not contain "PIC", gets an
                    // extra imageName_0_200dpi.png written from the 200 dpi render.
                    if (index_i == 0 && imageName.IndexOf("PIC") == -1)
                    {
                        if (File.Exists(imageOutputPath
                        + imageName
                        + "_" + index_i + "_200dpi.png"))
                        {
                            File.Delete(imageOutputPath
                            + imageName
                            + "_" + index_i + "_200dpi.png");
                        }
                        // FileMode.OpenOrCreate does not truncate an existing file, which is why
                        // the matching name is deleted before each write.
                        using (FileStream fs1 = new FileStream(imageOutputPath
                        + imageName + "_" + index_i + "_200dpi.png", FileMode.OpenOrCreate))
                        {
                            BaseModule.to2bit(HighRes_Bm, fs1, 2);
                        }
                    }
                    if (File.Exists(imageOutputPath
                    + imageName
                    + "_" + index_i + ".png"))
                    {
                        File.Delete(imageOutputPath
                        + imageName
                        + "_" + index_i + ".png");
                    }
                    if (File.Exists(imageOutputPath
                    + imageName
                    + "_" + index_i + "_200dpi..png"))
                    {
                        File.Delete(imageOutputPath
                        + imageName
                        + "_" + index_i + "_200dpi..png");
                    }
                    ////先输出底版
                    if (index_i == 0 && imageName.IndexOf("PIC") == -1)
                    {
                        using (FileStream fs2 = new FileStream(imageOutputPath
                        + imageName + "_" + index_i + "_200dpi.png", FileMode.OpenOrCreate))
                        {
                            BaseModule.to2bit(HighRes_Bm, fs2, 2);
                        }
                    }

                    using (FileStream fs = new FileStream(imageOutputPath
                        + imageName + "_" + index_i + ".png", FileMode.OpenOrCreate))
                    {
                        // Every page gets imageName_index.png from the requested-dpi render,
                        // encoded through BaseModule.to2bit with 2 as its last argument.
                        BaseModule.to2bit(Dpi_Bm, fs, 2);
                    }
                }
                catch (Exception ex)
                {
                    // The fallback rewrites the page file without deleting it first. It writes the
                    // _200dpi file for index 0 whether or not the name contains "PIC", or for
                    // indexes 0 and 1 when StaticPara.PgCircle is 4.
                    ThisAddIn.log.WirteLog(MessageType.Pass, "保存图片出错：" + ex.ToString(), MethodInfo.GetCurrentMethod().Name);
                    try
                    {
                        using (FileStream fs3 = new FileStream(imageOutputPath
                        + imageName + "_" + index_i + ".png", FileMode.OpenOrCreate))
                        {
                            BaseModule.to2bit(Dpi_Bm, fs3,2);
                        }
                        if (index_i == 0 ||(index_i<2&&StaticPara.PgCircle==4))
                        {
                            using (FileStream fs2 = new FileStream(imageOutputPath
                        + imageName + "_" + index_i + "_200dpi.png", FileMode.OpenOrCreate))
                            {
                                BaseModule.to2bit(HighRes_Bm, fs2,2);
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        ThisAddIn.log.WirteLog(MessageType.Pass, "保存图片出错2：" + ex2.ToString(), MethodInfo.GetCurrentMethod().Name);
                    }
                }
                Dpi_Bm.Dispose();
                map.Dispose();
            }
            // The PDF is released only after every page in the range has been written.
            pdfFile.Dispose();
        }
        /// <summary>
        /// Searches the installed GDI+ encoders one by one for an exact MIME string match, and
        /// returns null when none matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(String mimeType)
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
    }
}
