/*
 * Marks layout boxes read from exam JSON files onto copies of page images, then writes the marked
 * copies to a temp folder, all within the constructor. getJPG copies each matching PNG from
 * StaticPara.saveFolder into a freshly recreated AXIS_PIC folder and loads the copies into four
 * static dictionaries keyed "section_page". CardScraDraw draws answer-card boxes and score labels
 * from JSON.txt, and PaperScraDraw draws question areas from JSON_SUB_PIC.txt and
 * JSON_PIC_CARD.txt; both append problems to msg. SavePic must run last, because it saves each
 * bitmap over the copy it was loaded from, disposes it and empties the dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// All of the work happens in the constructor; afterwards an instance holds only msg and
    /// exposes the public drawing helpers, which can be used on any bitmap.
    /// </summary>
    public class ScanDraw
    {
        /// <summary>
        /// Current drawing colour, overwritten before each group of boxes; the DrawNumber calls
        /// inside CoordinateNeaten read this field rather than their color argument, so score
        /// labels take whichever colour was set last.
        /// </summary>
        private Color LineColor; // 画线颜色，默认
        private DashStyle dashStyle = DashStyle.Solid; // 实线方框
        private int LineWidth = 1; // 方框线宽
 
        /// <summary>
        /// Collects one line per coordinate error, each ending in "\n"; the constructor empties it
        /// before drawing, so after construction it holds only this run's errors.
        /// </summary>
        public string msg = "";

        // 图片容器
        private static Dictionary<string, Bitmap> PicDic = new Dictionary<string, Bitmap>();
        /// <summary>
        /// These dictionaries are static and so shared by every instance. getJPG fills the three
        /// card dictionaries together, under the same key, for each non-PIC image, while PicDic
        /// holds the PIC images. This one holds every card mark and is loaded from the _1_1 copy.
        /// </summary>
        private static Dictionary<string, Bitmap> CardPicDic = new Dictionary<string, Bitmap>();
        /// <summary>
        /// Card images from the _1_0 copy; they receive only the boxes drawn with ctl 0 or 4.
        /// </summary>
        private static Dictionary<string, Bitmap> CardAxisPicDic = new Dictionary<string, Bitmap>();
        /// <summary>
        /// Card images from the _0_1 copy; they receive ctl 1 boxes and the question areas drawn by
        /// PaperScraDraw.
        /// </summary>
        private static Dictionary<string, Bitmap> CardQuesPicDic = new Dictionary<string, Bitmap>();

        public ScanDraw()
        {
            msg = "";
            // Both drawing steps look images up by key and return early when the dictionaries are
            // empty, so loading has to come first.
            getJPG();  // 获取网格色图片文件集
            CardScraDraw();  // 绘制padA3卡片上方框
            PaperScraDraw(); // 绘制padA3卷面上方框
            // Saving disposes and clears the static images, so no drawing can follow it.
            SavePic(); // 保存画图后的图集
        }

        #region 画方框

        /// <summary>
        /// 在图片上画方框
        /// </summary>
        /// <param name="bmp">图片位置</param>
        /// <param name="pStart">起始点</param>
        /// <param name="size">图形大小</param>
        /// <param name="LineColor">线条颜色</param>
        /// <param name="LineWidth">线条宽</param>
        /// <param name="ds">线条样式</param>
        public void DrawRectangleInPicture(Bitmap bmp, Point pStart, Size size, Color LineColor, int LineWidth, DashStyle ds)
        {
            if (bmp == null)//源图片被打开不加载
                return;
            // Drawing through this Graphics changes the bitmap's own pixels, so the box ends up in
            // whichever dictionary entry bmp came from.
            Graphics g = Graphics.FromImage(bmp);
            //建立画笔
            Pen p = new Pen(LineColor, LineWidth);
            p.DashStyle = ds;
            // Width and height are measured from pStart; for example, start (10,20) with size
            // (30,40) gives a box reaching (40,60).
            g.DrawRectangle(p, pStart.X, pStart.Y, size.Width, size.Height);//画矩形

            g.Dispose();//释放资源
        }
        /// <summary>
        /// 在图片上写数字
        /// </summary>
        /// <param name="bmp">图片位置</param>
        /// <param name="str">字符串</param>
        public void DrawNumber1(Bitmap bmp, string str)
        {
            Graphics g = Graphics.FromImage(bmp);
            Font ft = new Font("宋体", 20);
            Brush bsh = new SolidBrush(Color.Red);
            // The text is anchored at (160,110) whatever the image size; CardScraDraw uses this to
            // print the total score on the first card image.
            g.TranslateTransform(160, 110); //先对原点作平移
            StringFormat sf = new StringFormat();
            sf.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            g.DrawString(str, ft, bsh, new PointF(0, 0), sf);
            g.Dispose();//释放资源
        }
        /// <summary>
        /// 在图片上写数字
        /// </summary>
        /// <param name="bmp">图片位置</param>
        /// <param name="str">字符串</param>
        /// <param name="pt">坐标</param>
        public void DrawNumber(Bitmap bmp, string str, PointF pt,Color LineColor)
        {
            Graphics g = Graphics.FromImage(bmp);
            Font ft = new Font("宋体", 8);
            Brush bsh = new SolidBrush(LineColor);
            // Moving the origin to pt first makes the rotation below turn about the label's own
            // anchor instead of the image corner.
            g.TranslateTransform(pt.X, pt.Y); //先对原点作平移
            // The -90 degree turn cancels the glyph rotation of the vertical layout, so the label
            // reads upright and runs rightward from pt.
            g.RotateTransform(-90); //再旋转-90度
            StringFormat sf = new StringFormat();
            sf.FormatFlags = StringFormatFlags.DirectionVertical;
            g.DrawString(str, ft, bsh, new PointF(0, 0), sf);//利用translate和rotate方法来旋转文字
            g.Dispose();//释放资源
        }
        #endregion
        private Color Havecolor()  // 随机生成颜色
        {
            // 利用当前时间生成种子数以初始化随机数对象，不传入种子数则使用随机的种子数
            long tick = DateTime.Now.Ticks;
            // The seed ORs together the low and high 32-bit halves of the tick count.
            Random ran = new Random((int)(tick & 0xffffffffL) | (int)(tick >> 32));

            // Next(255) returns 0 to 254, so no channel reaches 255 here.
            int nRed = ran.Next(255);
            int nGreen = ran.Next(255);
            int nBlue = ran.Next(255);
            // Blue is replaced only for reddish-green mixes; for example, red 250 and green 200
            // sum to 450, which is over 400, so blue becomes 50.
            nBlue = (((nRed + nGreen) > 400) ? (nRed + nGreen - 400) : nBlue);
            nBlue = (nBlue > 255) ? 255 : nBlue;
            return Color.FromArgb(nRed, nGreen, nBlue);
        }
        // 解析坐标格式
        // 传参数顺序，0为卡上坐标
        //               1为卷面坐标
        //               2为图片坐标
        private bool CoordinateNeaten(int[] axis, Color color, int LineWidth, DashStyle ds, int ctl, int paperIndex,float[] scolst=null)
        {
            // The array is read in groups of five (page, x, y, w, h); leftover values are ignored,
            // so a length of 12 gives 2 groups.
            int ccount = axis.Length / 5;
            for (int k = 0; k < ccount; k++)
            {
                int page = axis[k * 5];
                int x = axis[k * 5 + 1];
                int y = axis[k * 5 + 2];
                int w = axis[k * 5 + 3];
                int h = axis[k * 5 + 4];
                // Returns at the first negative value; boxes from earlier groups stay drawn, and
                // later groups are not drawn.
                if (page < 0 || x < 0 || y < 0 || w < 0 || h < 0)
                {
                    return false;
                }

                if (ctl == 0)
                {
                    // The key is "section_page", as built in getJPG; if the image is missing, the
                    // indexer throws and the caller's catch logs it.
                    DrawRectangleInPicture(CardPicDic[paperIndex.ToString() + "_" + page.ToString()], new Point(x, y),
                       new Size(w, h), color, LineWidth, ds);
                    DrawRectangleInPicture(CardAxisPicDic[paperIndex.ToString() + "_" + page.ToString()], new Point(x, y),
                     new Size(w, h), color, LineWidth, ds);

                    // Labels are drawn only when there is exactly one score for each box.
                    if (scolst != null && scolst.Count() == ccount)
                    {
                        // The label is centred using integer division; for example, x=100, w=31,
                        // y=50, h=20 gives (115,60).
                        DrawNumber(CardPicDic[paperIndex.ToString() + "_" + page.ToString()], scolst[k] + "" , new PointF(x + w / 2, y + h / 2),LineColor);
                        DrawNumber(CardAxisPicDic[paperIndex.ToString() + "_" + page.ToString()], scolst[k] + "", new PointF(x + w / 2, y + h / 2), LineColor);
                    }
                }
                else if (ctl == 4)
                {
                    DrawRectangleInPicture(CardPicDic[paperIndex.ToString() + "_" + page.ToString()], new Point(x, y),
                       new Size(w, h), color, LineWidth, ds);
                    DrawRectangleInPicture(CardAxisPicDic[paperIndex.ToString() + "_" + page.ToString()], new Point(x, y),
                        new Size(w, h), color, LineWidth, ds);

                    if (scolst != null && scolst.Count() == ccount)
                    {
                        // ctl 4 draws the same boxes as ctl 0 but puts the label one pixel inside
                        // the left edge instead of the centre.
                        DrawNumber(CardPicDic[paperIndex.ToString() + "_" + page.ToString()], scolst[k] + "", new PointF(x+1, y + h / 2), LineColor);
                        DrawNumber(CardAxisPicDic[paperIndex.ToString() + "_" + page.ToString()], scolst[k] + "", new PointF(x+1, y + h / 2), LineColor);
                    }
                }
                else if (ctl == 1)
                {
                    // ctl 1 puts its second copy on the question image instead of the axis image.
                    DrawRectangleInPicture(CardPicDic[paperIndex.ToString() + "_" + page.ToString()], new Point(x, y),
                       new Size(w, h), color, LineWidth, ds);
                    DrawRectangleInPicture(CardQuesPicDic[paperIndex.ToString() + "_" + page.ToString()], new Point(x, y),
                       new Size(w, h), color, LineWidth, ds);

                    if (scolst != null && scolst.Count() == ccount)
                    {
                        DrawNumber(CardPicDic[paperIndex.ToString() + "_" + page.ToString()], scolst[k] + "", new PointF(x + w/2 , y + h / 2), LineColor);
                        DrawNumber(CardQuesPicDic[paperIndex.ToString() + "_" + page.ToString()], scolst[k] + "", new PointF(x + w / 2, y + h / 2), LineColor);
                    }
                }
                else if (ctl == 2)
                {
                    // ctl 2 marks only the PIC image and draws no label.
                    DrawRectangleInPicture(PicDic[paperIndex + "_" + page.ToString()], new Point(x, y),
                      new Size(w, h), color, LineWidth, ds);
                }
            }

            // A ctl value matching none of the branches draws nothing and still returns true.
            return true;
        }

        /// <summary>
        /// 从本地保存路径中获取png图
        /// </summary>
        private void getJPG()
        {
            // Removing the folder discards the previous run's copies; File.Copy without an
            // overwrite flag throws if the target already exists.
            if (Directory.Exists(StaticPara.tempFolder + "AXIS_PIC"))
            {
                Directory.Delete(StaticPara.tempFolder + "AXIS_PIC", true);
            }
            Directory.CreateDirectory(StaticPara.tempFolder + "AXIS_PIC");
            // Only PNG files directly in the save folder are considered.
            string[] pngs = Directory.GetFiles((StaticPara.saveFolder), "*.png", SearchOption.TopDirectoryOnly);

            foreach (var file in pngs)
            {
                string fileName = Path.GetFileName(file);
                if (fileName.StartsWith(StaticPara.qrID) && !fileName.Contains("200dpi"))
                {
                    // With a qrID containing no underscore, "ID_1_3.png" and "ID_1_PIC_3.png" both
                    // give key "1_3"; Add throws if two files give the same key within one
                    // dictionary.
                    string key = fileName.Split('_')[1] + "_" +
                                 fileName.Split(new char[] { '_'}).Last().Split(new char[] { '.' })[0];

                    string tmpfn = StaticPara.tempFolder + "AXIS_PIC\\" + fileName;
                    // The _0_0 copy is never loaded or drawn on, so it keeps the unmarked image.
                    File.Copy(file, tmpfn.Replace(".png", "_0_0.png"));
                    File.Copy(file, tmpfn.Replace(".png", "_0_1.png"));
                    // PIC images use only the _0_1 copy.
                    Bitmap tmp = BaseModule.getBitmap(tmpfn.Replace(".png", "_0_1.png"));
                    if (fileName.Contains("PIC"))
                    {
                        PicDic.Add(key, tmp);
                    }

                    else
                    {
                        // Each card page gets three separate bitmaps from three file copies, so
                        // each set of marks can be saved to its own file.
                        CardQuesPicDic.Add(key, tmp);
                        File.Copy(file, tmpfn.Replace(".png", "_1_0.png"));
                        CardAxisPicDic.Add(key , BaseModule.getBitmap(tmpfn.Replace(".png", "_1_0.png")));
                        File.Copy(file, tmpfn.Replace(".png", "_1_1.png"));
                        CardPicDic.Add(key ,BaseModule.getBitmap(tmpfn.Replace(".png", "_1_1.png")));
                    }
                }
            }
        }

        /// <summary>
        /// 把图片写回
        /// </summary>
        private void SavePic()
        {
            try
            {
                string path = StaticPara.tempFolder + "AXIS_PIC\\" + StaticPara.qrID;
                foreach (var item in CardPicDic)
                {
                    // Any existing file is deleted before saving under the same name.
                    if (File.Exists(path + "_" + item.Key + "_1_1.png"))
                    {
                        File.Delete(path + "_" + item.Key + "_1_1.png");
                    }
                    // The name is rebuilt from qrID and the key, which matches the copy name only
                    // when the file was named qrID_section_page.png.
                    item.Value.Save(path + "_" + item.Key + "_1_1.png");
                    // Each bitmap is disposed right after it is saved.
                    item.Value.Dispose();
                }

                foreach (var item in CardQuesPicDic)
                {
                    if (File.Exists(path + "_" + item.Key + "_0_1.png"))
                    {
                        File.Delete(path + "_" + item.Key + "_0_1.png");
                    }
                    item.Value.Save(path + "_" + item.Key + "_0_1.png");
                    item.Value.Dispose();
                }

                foreach (var item in CardAxisPicDic)
                {
                    if (File.Exists(path + "_" + item.Key + "_1_0.png"))
                    {
                        File.Delete(path + "_" + item.Key + "_1_0.png");
                    }
                    item.Value.Save(path + "_" + item.Key + "_1_0.png");
                    item.Value.Dispose();
                }

                foreach (var item in PicDic)
                {
                    // The PIC name is rebuilt by turning key "1_3" back into "1_PIC_3".
                    if (File.Exists(path + "_" + item.Key.Replace("_", "_PIC_") + "_0_1.png"))
                    {
                        File.Delete(path + "_" + item.Key.Replace("_", "_PIC_") + "_0_1.png");
                    }
                    item.Value.Save(path + "_" + item.Key.Replace("_", "_PIC_") + "_0_1.png");
                    item.Value.Dispose();
                }
                // Clearing the static dictionaries lets the next ScanDraw start empty.
                CardAxisPicDic.Clear();
                CardQuesPicDic.Clear();
                CardPicDic.Clear();
                PicDic.Clear();
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 绘制padA3卡片上坐标点
        /// </summary>
        public void CardScraDraw()
        {
            try
            {
                // With no card images loaded there is nothing to mark.
                if (CardPicDic.Count == 0)
                {
                    return;
                }
                // Only the file named exactly JSON.txt in the save folder is read.
                string[] jsons = Directory.GetFiles((StaticPara.saveFolder), "JSON.txt", SearchOption.TopDirectoryOnly);
                foreach (var file in jsons)
                {
                    // json字符串
                    string strJson = File.ReadAllText(file);
                    TitJson titJson = JsonHelper.FromJsonTo<TitJson>(strJson);
                    if (RibbonX.ppmode == 0)
                    {
                        //还原卡头坐标
                        DrawNumber1(CardPicDic.ElementAt<KeyValuePair<string, Bitmap>>(0).Value, "总分:" + titJson.full_marks);
                    }
                    else
                    {
                        DrawNumber1(CardPicDic.ElementAt<KeyValuePair<string, Bitmap>>(0).Value, "总分:" + titJson.full_marks);
                    }
                    foreach (SecJson secJson in titJson.sections)
                    {
                        // The section's position is used as the section part of the image key.
                        int index = titJson.sections.IndexOf(secJson);                        // 还原答卷上的所有坐标 
                        // 红色坐标 1 学号框1
                        LineColor = Color.Red;
                        LineWidth = 1;
                        // The section number in these messages counts from 0.
                        if (!CoordinateNeaten(secJson.student_number_axis, LineColor, LineWidth, dashStyle, 0, index))
                        {
                            msg += "第" + index + "张试卷学号坐标错误！\n";
                        }
                       
                        if (!CoordinateNeaten(secJson.absence_axis, LineColor, LineWidth, dashStyle, 0, index))
                        {
                            msg += "第" + index + "张试卷缺考标记坐标错误！\n";
                        }

                        // 蓝色坐标 3 条码框
                        // 屏蔽框为蓝色框
                        if (!CoordinateNeaten(secJson.bar_code_range, Color.Blue, LineWidth, dashStyle, 0, index))
                        {
                        }
                        // 屏蔽框
                        if (!CoordinateNeaten(secJson.mask_range, Color.Blue, LineWidth, dashStyle, 0, index))
                        {
                        }

                        foreach (var qes in secJson.questions)
                        {
                            int num_idx = 1;

                            // cellst and scolst are parallel lists: entry n of scolst holds the
                            // scores for the boxes in entry n of cellst.
                            List<List<int>> cellst = new List<List<int>>();
                            List<float[]> scolst = new List<float[]>();


                            if (qes.check_cells_axis.Count() != 0)
                            {
                                cellst.Add(qes.check_cells_axis);
                                scolst.Add(qes.check_cells_score);
                            }

                            if (qes.sub_check_cells_axis != null && qes.sub_check_cells_axis.Count() != 0 && qes.sub_check_cells_axis != new List<List<int>>())
                            {
                                // Sub-question cells are appended after the main cells.
                                cellst.AddRange(qes.sub_check_cells_axis);
                                scolst.AddRange(qes.sub_check_cells_score);
                            }

                            // The cell lists are drawn from the last one back to the first.
                            num_idx = cellst.Count-1;
                            for (; num_idx >= 0; num_idx--)
                            {
                                // 红 2 判分框
                                LineColor = Color.Red;
                                LineWidth = 1;
                                // Scores are passed only when scolst has entries; CoordinateNeaten
                                // still labels only when the counts match.
                                if (!CoordinateNeaten(cellst[num_idx].ToArray(), LineColor, LineWidth, dashStyle, 0, index, scolst.Count > 0 ? scolst[num_idx] : null))
                                {
                                    msg += "第" + qes.number + "题判分格坐标错误！\n";
                                }
                            }

                            // 紫 6 AI 框
                            List<int[]> ai_ans = qes.ai_answer_axis;
                            // Each AI entry is its own flattened array of five-value groups.
                            int len6 = ai_ans.Count;
                            for (int kk = 0; kk < len6; kk++)
                            {
                                int[] one_ai = ai_ans[kk];

                                Console.WriteLine("ai_answer_axis second len is {0}", one_ai.Length);

                                // 紫色框
                                LineColor = Color.Purple;
                                LineWidth = 1;
                                if (!CoordinateNeaten(one_ai, LineColor, LineWidth, dashStyle, 0, index))
                                {
                                    msg += "第" + qes.number + "题AI框格坐标错误！\n";
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the remaining drawing and is logged, while msg keeps whatever
                // was already appended.
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 绘制padA3卷面上坐标点
        /// </summary>
        public void PaperScraDraw()
        {
            try
            {
                // Runs when either card or PIC images exist.
                if (CardPicDic.Count == 0 && PicDic.Count ==0)
                {
                    return;
                }

                // SUB_PIC files are processed before PIC_CARD files.
                List<string> files = new List<string>(Directory.GetFiles((StaticPara.saveFolder), "JSON_SUB_PIC.txt", SearchOption.TopDirectoryOnly));
                files.AddRange(Directory.GetFiles((StaticPara.saveFolder), "JSON_PIC_CARD.txt", SearchOption.TopDirectoryOnly));


                foreach (var file in files)
                {
                    // json字符串
                    var flagG = file.Contains("JSON_PIC_CARD") ? 0 : 1;
                    string strJson = File.ReadAllText(file);
                    // Blank files are skipped.
                    if (string.IsNullOrEmpty(strJson.Trim()))
                    {
                        continue;
                    }
                    PicTitJson titJson = JsonHelper.FromJsonTo<PicTitJson>(strJson);
                    foreach (PicSecJson secJson in titJson.sections)
                    {
                        int index = titJson.sections.IndexOf(secJson);

                        // 还原答卷上的所有坐标
                        foreach (PicQuesJson picJson in secJson.questions)
                        {
                            // A new random colour for each question helps neighbouring areas stand
                            // apart.
                            LineColor = Havecolor();
                            LineWidth = 1;

                            // int.Parse throws on non-numeric text and ends the method through the
                            // catch; a page of "02" parses to 2, giving key "0_2".
                            int page = int.Parse(picJson.page);
                            int x = picJson.x;
                            int y = picJson.y;
                            int w = picJson.w;
                            int h = picJson.h;

                            // Negative coordinates are reported, but drawing still goes ahead.
                            if (x < 0 || y < 0 || w < 0 || h < 0)
                            {
                                msg += "第" + picJson.number + "题范围坐标错误！\n";
                            }

                            Bitmap qscrP = null; //绘制卷面坐标的图片

                            // The card branch also draws the area on the question image, then
                            // falls through to draw it on the full card image.
                            if (flagG == 0 && CardPicDic.ContainsKey(index + "_" + page))
                            {
                                qscrP = CardPicDic[index + "_" + page];
                                // 绘制试题区域方框

                                Bitmap qscrP2 = CardQuesPicDic[index + "_" + page];
                                DrawRectangleInPicture(qscrP2, new Point(x, y), new Size(w, h), LineColor, LineWidth, dashStyle);
                                DrawNumber(qscrP2, picJson.number + "start", new PointF(x, y), LineColor);
                                DrawNumber(qscrP2, picJson.number + "end", new PointF(x + w, y + h), LineColor);

                            }
                            else if (PicDic.ContainsKey(index + "_" + page))
                            {
                                qscrP = PicDic[index + "_" + page];
                            }

                            // A question with no matching image is skipped, along with its
                            // sub-area.
                            if (qscrP == null)
                            {
                                continue;
                            }
                            // 绘制试题区域方框
                            DrawRectangleInPicture(qscrP, new Point(x, y), new Size(w, h), LineColor, LineWidth, dashStyle);
                            // "start" marks the top-left corner of the area and "end" marks the
                            // bottom-right.
                            DrawNumber(qscrP, picJson.number + "start", new PointF(x, y), LineColor);
                            DrawNumber(qscrP, picJson.number + "end", new PointF(x + w, y + h), LineColor);

                            // 处理复杂题目如计算题每小题区域坐标绘制
                            if (picJson.sub_page != null)
                            {
                                // The sub-area gets its own page and colour and follows the same
                                // image choice as the main area.
                                int page1 = int.Parse(picJson.sub_page);
                                int x1 = picJson.sub_x;
                                int y1 = picJson.sub_y;
                                int w1 = picJson.sub_w;
                                int h1 = picJson.sub_h;

                                LineColor = Havecolor();
                                LineWidth = 1;
                                if (x1 < 0 || y1 < 0 || w1 < 0 || h1 < 0)
                                {
                                    msg += "第" + picJson.number + "小题范围坐标错误！\n";
                                }

                                Bitmap qscrP1;

                                if (flagG == 0 && CardPicDic.ContainsKey(index + "_" + page1))
                                {
                                    qscrP1 = CardPicDic[index + "_" + page1];

                                    Bitmap qscrP12 = CardQuesPicDic[index + "_" + page1];
                                    // 绘制试题区域方框
                                    DrawRectangleInPicture(qscrP12, new Point(x1, y1), new Size(w1, h1), LineColor, LineWidth, dashStyle);
                                    DrawNumber(qscrP12, picJson.number + "start", new PointF(x1, y1), LineColor);
                                    DrawNumber(qscrP12, picJson.number + "end", new PointF(x1 + w1, y1 + h1), LineColor);
                                }
                                else
                                {
                                    // PicDic is indexed without a key check here; a missing key
                                    // throws and the catch ends the remaining drawing.
                                    qscrP1 = PicDic[index + "_" + page1];
                                }

                                // 绘制试题区域方框
                                DrawRectangleInPicture(qscrP1, new Point(x1, y1), new Size(w1, h1), LineColor, LineWidth, dashStyle);
                                DrawNumber(qscrP1, picJson.number + "start", new PointF(x1, y1), LineColor);
                                DrawNumber(qscrP1, picJson.number + "end", new PointF(x1 + w1, y1 + h1), LineColor);
                            }


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged under the method name; images drawn before the error keep
                // their marks and are still saved by SavePic.
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
