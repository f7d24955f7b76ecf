/*
 * Turns the open Word paper into the files that scanning and marking read: page images, JSON.txt
 * with each question's scoring cells, JSON_PIC_CARD.txt and JSON_PIC.txt with picture boxes, and
 * JSON_SUB_PIC.txt with sub-question boxes. ExportPuncDataFlow drives the order of steps.
 * SaveFiles renders and saves the document, GetPuncAxis fills the punc* lists from "b_" bookmarks,
 * and GenJsonFlowCtrl writes the JSON files; GenCardScoreAxisJson reads those lists for type 6001.
 * AxisReCalibrate then loads page PNGs into CardPicDic through getJPG, hands each question and its
 * picture entry to AxisCal_QJson, and rewrites both JSON files. The AxisCal_* methods measure box
 * offsets by counting dark pixels per column and row, each logging its two-element x/y shift
 * before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Drawing;
using System.Reflection;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    public partial class SaveAllModel : BaseModule
    {
        /// <summary>
        /// Page images keyed by the second and last underscore-separated parts of the file name;
        /// getJPG refills it, and StuAxisCal and StuAxisBlank read the "&lt;paper&gt;_0" entry of a
        /// paper.
        /// </summary>
        public Dictionary<string, Bitmap> CardPicDic = new Dictionary<string, Bitmap>();

        /// <summary>
        /// Emptied by GenCardScoreAxisJson before it builds the JSON.txt sections.
        /// </summary>
        public Dictionary<int, int[]> stuAxisDict = new Dictionary<int, int[]>();

        /// <summary>
        /// Finds the offset of a frame rec_w by rec_h pixels expected at (x, y, w, h). The first
        /// column pair rec_w apart where both columns are almost fully dark marks the side edges,
        /// and the first such row pair rec_h apart marks the top and bottom. An edge column needs
        /// at least rec_h - 1 dark pixels (count - rec_h &gt; -2), and an edge row at least rec_w -
        /// 1. Only starts in the first half of the window, plus one, are tried. An axis with no
        /// match keeps offset 0.
        /// </summary>
        public int[] AxisCal_Block(int x, int y, int w, int h, int rec_w, int rec_h, Bitmap bmp)
        {
            int[] re = new int[2];

            int[] widthArr;
            int[] heightArr;

            int marginX = 0, marginY = 0;

            List<int> curLine = new List<int>();
            List<int> TriLine = new List<int>();

            // The window is w + 20 by h + 20 from (x - 10, y - 10), so a frame drifted by up to 10
            // pixels still falls inside. ProjectionArr reads one extra column and row beyond these
            // sizes.
            int blockWidth = w + 20;
            int blockHeight = h + 20;

            List<int[]> arr = ProjectionArr(x - 10, y - 10, blockWidth, blockHeight, bmp);

            widthArr = arr[0];
            heightArr = arr[1];

            for (int i = 0; i <= blockWidth / 2 + 1; i++)
            {
                // The Length test comes before indexing i + rec_w, so a right edge past the window
                // end is skipped rather than read.
                if (widthArr[i] - rec_h > -2 && widthArr.Length > (i + rec_w) && widthArr[i + rec_w] - rec_h > -2)
                {
                    // The offset is the frame centre minus the window centre. Example: w = 40
                    // gives blockWidth 60; with rec_w = 40 and a left edge at i = 12, (12 + 12 +
                    // 40) / 2 = 32 and 32 - 30 = 2, so the frame sits 2 pixels right of where it
                    // was expected.
                    re[0] = (i + i + rec_w) / 2 - blockWidth / 2;
                    break;
                }
            }
            for (int i = 0; i <= blockHeight / 2 + 1; i++)
            {
                if (heightArr[i] - rec_w > -2 && heightArr.Length > (i + rec_h) && heightArr[i + rec_h] - rec_w > -2)
                {
                    re[1] = (i + i + rec_h) / 2 - blockHeight / 2;

                    // If the row just under the matched top edge has at most rec_w - 3 dark
                    // pixels, the top border is a single row and the vertical centre is moved down
                    // one more pixel.
                    if (heightArr[i + 1] - rec_w < -2)
                    {
                        re[1]++;
                    }
                    break;
                }
            }

            ThisAddIn.log.WirteLog(MessageType.Pass, "deltaX= " + re[0] + "  deltaY= " + re[1], MethodInfo.GetCurrentMethod().Name);

            return re;
        }

        /// <summary>
        /// The parameters x and y mark the top left corner, and the calibrated offset is returned.
        /// The judgment block uses the parameters w and h to construct the judgment frame for screening.
        /// 为了包含校准框未来得及校准进的部分，在其基础上四周都扩大了一定的像素范围
        /// </summary>
        /// <param name="x">校准框左上角x轴位置</param>
        /// <param name="y">校准框左上角y轴位置</param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public int[] AxisCal_Block2(int x, int y, int w, int h, Bitmap bmp)
        {
            // Unlike AxisCal_Block, this variant takes no frame size. It collects every nearly
            // full row (more than w - 3 dark pixels) and every nearly full column (more than h -
            // 3), then looks for a top/bottom pair and a left/right pair that enclose a dark
            // rectangle straddling the window centre.
            int[] re = new int[2];
            List<int> curLine = new List<int>();
            List<int> TriLine = new List<int>();

            int blockWidth = w + 20;
            int blockHeight = h + 20;
            // The window region is cloned and written as a uniquely named PNG in the temp folder.
            // The copy is disposed right after saving and is not read again here.
            RectangleF newRtg = new RectangleF(x - 10, y - 10, blockWidth, blockHeight);
            var format = bmp.PixelFormat;
            var clone = bmp.Clone(newRtg, bmp.PixelFormat);
            Guid g = System.Guid.NewGuid();
            string name = StaticPara.tempFolder + "clone_" + g.ToString("N") + ".png";
            clone.Save(name);
            clone.Dispose();

            List<int[]> arr = new List<int[]>();

            // matrix[i, j] is 1 for a dark pixel at window column i, row j, and the sides of
            // candidate rectangles are checked against it. Both bounds are inclusive, so the
            // window is blockWidth + 1 by blockHeight + 1 pixels.
            int[,] matrix = new int[blockWidth + 1, blockHeight + 1];
            int[] widthArr = new int[blockWidth + 1];
            int[] heightArr = new int[blockHeight + 1];

            int ttWidth = 0;

            // 计算并保存黑色像素点的个数
            for (int i = 0; i <= blockWidth; i++)
            {
                ttWidth = 0;
                for (int j = 0; j <= blockHeight; j++)
                {
                    // GetPixel throws ArgumentOutOfRangeException when the window crosses the
                    // bitmap edge. The box must therefore lie at least 10 pixels inside the image
                    // on the top and left, with its far corner plus 10 still inside.
                    var c = bmp.GetPixel(x + i - 10, y + j - 10);
                    if (int.Parse(c.R.ToString()) < 200 && int.Parse(c.G.ToString()) < 200 && int.Parse(c.B.ToString()) < 200)
                    {
                        matrix[i, j] = 1;

                        widthArr[i]++;
                        heightArr[j]++;
                        // theorectical error:  witdh border: if the border width is not full of all, it will result in mistakes.                    
                    }
                }
            }

            for (int j_height = 0; j_height <= blockHeight; j_height++)
            {
                // Rows whose dark count exceeds w - 3 become horizontal border candidates. Indices
                // are added in ascending order, and the pair search below relies on that order.
                if (heightArr[j_height] > w - 3)
                {
                    TriLine.Add(j_height);
                }
            }
            for (int i_width = 0; i_width <= blockWidth; i_width++)
            {

                if (widthArr[i_width] > h - 3)
                {
                    curLine.Add(i_width);
                }
            }
            // With fewer than two border columns, the column threshold drops to more than half the
            // window height plus one, so shorter vertical strokes count too. Example: blockHeight
            // 40 requires more than 21 dark pixels.
            if (curLine.Count < 2)
            {
                curLine.Clear();
                for (int i_width = 0; i_width <= blockWidth; i_width++)
                {

                    if (widthArr[i_width] > blockHeight / 2 + 1)
                    {
                        curLine.Add(i_width);
                    }
                }
            }


            List<int> judge = new List<int>();

            // More than two candidates on either axis means lines other than the frame borders
            // were found, so pairs are tested. Otherwise the first two candidates on each axis are
            // taken directly as the borders.
            if (curLine.Count > 2 || TriLine.Count > 2)
            {
                bool is_mutiline = false;
                // Top rows are tried from the top down while they stay above the middle row, and
                // bottom rows from the bottom up while they stay below it; columns are tried the
                // same way. The widest pairs are therefore tried first, and the first rectangle
                // that passes wins.
                for (int j_height = 0; j_height < TriLine.Count && TriLine[j_height] < blockHeight / 2 + 1; j_height++)
                {
                    for (int j_heightnext = TriLine.Count - 1; j_heightnext > j_height && TriLine[j_heightnext] > blockHeight / 2 + 1; j_heightnext--)
                    {
                        for (int i_width = 0; i_width < curLine.Count && curLine[i_width] < blockWidth / 2 + 1; i_width++)
                        {
                            for (int i_widthnext = curLine.Count - 1; i_widthnext > i_width && curLine[i_widthnext] > blockWidth / 2 + 1; i_widthnext--)
                            {
                                // temsum counts dark cells on the four sides, with corners counted
                                // twice. The sides hold 2*(dh + dw) + 4 samples, and the test
                                // needs more than 2*(dh + dw) - 5, so at most eight may be light.
                                // Example: rows 10 and 50 with columns 12 and 72 give 204 samples
                                // and need at least 196 dark.
                                int temsum = 0;
                                for (int j = TriLine[j_height]; j <= TriLine[j_heightnext]; j++)
                                {
                                    temsum += matrix[curLine[i_width], j];
                                    temsum += matrix[curLine[i_widthnext], j];
                                }
                                for (int i = curLine[i_width]; i <= curLine[i_widthnext]; i++)
                                {
                                    temsum += matrix[i, TriLine[j_heightnext]];
                                    temsum += matrix[i, TriLine[j_height]];
                                }
                                if (temsum > ((TriLine[j_heightnext] - TriLine[j_height] + curLine[i_widthnext] - curLine[i_width]) * 2 - 5))
                                {
                                    // The offsets are the rectangle centre minus the window
                                    // centre, and is_mutiline then ends all four loops. If no
                                    // rectangle passes, both offsets stay 0.
                                    re[0] = (curLine[i_widthnext] + curLine[i_width]) / 2 - blockWidth / 2;
                                    re[1] = (TriLine[j_heightnext] + TriLine[j_height]) / 2 - blockHeight / 2;
                                    is_mutiline = true;
                                    break;
                                }
                            }
                            if (is_mutiline)
                            {
                                break;
                            }
                        }
                        if (is_mutiline)
                        {
                            break;
                        }
                    }
                    if (is_mutiline)
                    {
                        break;
                    }
                }
            }
            else
            {
                // This branch takes the first two candidates on each axis as the two borders, so
                // each list needs at least two entries here.
                re[0] = (curLine[0] + curLine[1]) / 2 - blockWidth / 2;
                re[1] = (TriLine[0] + TriLine[1]) / 2 - blockHeight / 2;
            }


            ThisAddIn.log.WirteLog(MessageType.Pass, "deltaX= " + re[0] + "  deltaY= " + re[1], MethodInfo.GetCurrentMethod().Name);
            return re;
        }

        /// <summary>
        /// 按横线校准，返回纵向偏移
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="bmp"></param>
        /// <param name="picjson"></param>
        /// <returns></returns>
        public int[] AxisCal_Line(int x, int y, int w, int h, Bitmap bmp, PicQuesJson picjson)
        {
            // Measures only the vertical shift of a horizontal line expected along the bottom edge
            // of the box (x, y, w, h). The line is the lowest row in the window that is nearly as
            // long as w.
            int[] re = new int[2];

            int dwid = 0, dhei = 0;

            bool IsShortline = false;

            // The window starts 10 pixels above the box but never above the question image top
            // picjson.y. Its height of h + 20 is cut so it ends at the image bottom, picjson.y +
            // picjson.h.
            int updateY = y - 10;
            updateY = updateY > picjson.y ? updateY : picjson.y;
            int judHeight = h + 20;
            if (judHeight + updateY > picjson.h + picjson.y)
            {
                judHeight = picjson.h + picjson.y - updateY;
            }
            // The window reaches 5 pixels beyond the box on the left and right.
            int judwid = w + 10;
            List<int[]> arr = ProjectionArr(x - 5, updateY, judwid, judHeight, bmp);

            int[] widthArr = arr[0];
            int[] heightArr = arr[1];

            // The default row judHeight - 10 yields an offset of 0 when the window top was not
            // clamped: (y - 10) + (h + 10) - y - h = 0.
            dhei = judHeight - 10;

            // Rows are scanned from the bottom up, stopping at the first whose dark count is above
            // w - 5, which the two conditions together amount to. Row 0 is never examined.
            for (int i = judHeight; i > 0; i--)
            {
                if (Math.Abs(heightArr[i] - w) < 5 || (heightArr[i] - w) > 0)
                {
                    dwid = heightArr[i];
                    dhei = i;

                    break;
                }
            }


            // Only a vertical offset is measured, so the x shift is always 0.
            re[0] = 0;
            // The found row in page coordinates minus the expected bottom edge y + h. Example: y =
            // 100, h = 30 and picjson.y = 50 give updateY 90 and judHeight 50. A line at row 42
            // lies at 132, so the offset is 2.
            re[1] = dhei + updateY - y - h;
            // Shifts larger than half the window minus 10 are discarded as 0; in the example above
            // the limit is 15.
            if (Math.Abs(re[1]) > judHeight / 2 - 10)
            {
                re[1] = 0;
            }

            ThisAddIn.log.WirteLog(MessageType.Pass, "deltaX= " + re[0] + "  deltaY= " + re[1], MethodInfo.GetCurrentMethod().Name);

            return re;
        }

        public int[] AxisCal_Sel(int x, int y, int w, int h, Bitmap bmp, PicQuesJson picjson)
        {
            // Locates a selection box by the ink inside it. A window w - 20 wide, starting 10
            // pixels inside the box's left side and h + 10 tall, first yields a band of lightly
            // inked rows nearest its vertical middle. It then yields a run of inked columns within
            // that band nearest its horizontal middle.
            int[] re = new int[2];

            List<int> deltaX1 = new List<int>();
            List<int> deltaX2 = new List<int>();
            List<int> deltaY1 = new List<int>();
            List<int> deltaY2 = new List<int>();

            int judwid = w - 20;
            int judHeight = h + 10;

            // The window starts 5 pixels above the box, clamped to the question image top, and its
            // height is cut at the image bottom, as in AxisCal_Line.
            int updateY = y - 5;
            updateY = updateY > picjson.y ? updateY : picjson.y;
            if (judHeight + updateY > picjson.h + picjson.y)
            {
                judHeight = picjson.h + picjson.y - updateY;
            }

            List<int[]> arr = new List<int[]>();

            int[,] matrix = new int[judwid + 1, judHeight + 1];

            int[] array1 = new int[judHeight + 1];
            int ttWidth = 0;

            // 计算并保存黑色像素点的个数
            for (int i = 0; i <= judwid; i++)
            {
                ttWidth = 0;
                for (int j = 0; j <= judHeight; j++)
                {
                    // Column i maps to page x + 10 + i, so the window covers x + 10 through x + w
                    // - 10 inclusive.
                    var c = bmp.GetPixel(x + i + 10, updateY + j);
                    if (int.Parse(c.R.ToString()) < 200 && int.Parse(c.G.ToString()) < 200 && int.Parse(c.B.ToString()) < 200)
                    {
                        matrix[i, j] = 1;

                        array1[j]++;
                    }
                }
            }

            int btwline = 0;

            List<List<int>> arrlist = new List<List<int>>();
            arrlist.Add(new List<int>());
            // Rows with between 1 and h - 10 dark pixels are grouped into runs. Any empty or
            // heavily inked row closes the current run and opens a new list, so consecutive breaks
            // leave empty lists, which the next step ignores.
            for (int j = 0; j <= judHeight; j++)
            {
                if (array1[j] > 0 && array1[j] <= h - 10)
                {
                    arrlist[btwline].Add(j);
                }
                else
                {
                    btwline++;
                    arrlist.Add(new List<int>());
                }
            }

            int max = judHeight / 2;
            foreach (List<int> li in arrlist)
            {
                // Only runs of 5 to 10 rows qualify. Among them, the run whose middle row is
                // nearest the window centre wins, and it must be strictly nearer than judHeight /
                // 2 to be taken.
                if (li.Count > 4 && li.Count <= 10)
                {
                    if (Math.Abs(judHeight / 2 - li[li.Count / 2]) < max)
                    {
                        max = Math.Abs(judHeight / 2 - li[li.Count / 2]);

                        deltaY1 = new List<int>(li);
                    }
                }
            }
            if (deltaY1.Count > 2)
            {
                // The vertical offset is the run midpoint on the page minus the box centre y + h /
                // 2. Example: y = 100, h = 20, an unclamped updateY of 95, judHeight 30 and rows
                // 12 to 19 give (12 + 19) / 2 = 15, and 15 + 95 - 100 - 10 = 0.
                re[1] = (deltaY1[0] + deltaY1[deltaY1.Count - 1]) / 2 + updateY - y - h / 2;
            }
            else
            {
                // With no qualifying run, the column projection below uses the whole window height
                // and the vertical offset stays 0.
                deltaY1.Clear();
                deltaY1.Add(0);
                deltaY1.Add(judHeight);
            }

            int[] array2 = new int[judwid + 1];

            // 为下面的length求值
            for (int i = 0; i <= judwid; i++)
            {
                ttWidth = 0;
                for (int j = deltaY1[0]; j <= deltaY1[deltaY1.Count - 1]; j++)
                {
                    array2[i] += matrix[i, j];
                }
            }

            btwline = 0;
            arrlist = new List<List<int>>();
            arrlist.Add(new List<int>());
            // Columns with any ink inside the band form runs, and a column with none closes the
            // run.
            for (int j = 0; j <= judwid; j++)
            {
                if (array2[j] > 0)
                {
                    arrlist[btwline].Add(j);
                }
                else
                {
                    btwline++;
                    arrlist.Add(new List<int>());
                }
            }

            max = judwid / 2 + 1;
            foreach (List<int> li in arrlist)
            {
                // A column run needs more than three columns, and the one whose middle is nearest
                // the window centre is chosen.
                if (li.Count > 3)
                {
                    if (Math.Abs(judwid / 2 - li[li.Count / 2]) < max)
                    {
                        max = Math.Abs(judwid / 2 - li[li.Count / 2]);

                        deltaX1 = new List<int>(li);
                    }
                }
            }
            if (deltaX1.Count > 2)
            {
                // The horizontal offset is the run midpoint minus the window centre. Anything
                // beyond 10 pixels either way is discarded as 0.
                re[0] = (deltaX1[0] + deltaX1[deltaX1.Count - 1]) / 2 - judwid / 2;
                if (Math.Abs(re[0]) > 10)
                {
                    re[0] = 0;
                }
            }
            else
            {
                // Without a wide run, each single-column run overwrites the offset in turn, so the
                // last one-pixel-wide run decides it. With none, x stays 0.
                foreach (List<int> li in arrlist)
                {
                    if (li.Count > 0 && li.Count == 1)
                    {
                        deltaX1 = new List<int>(li);
                        re[0] = li[0] - judwid / 2;
                    }
                    else
                    {

                    }
                }
            }

            ThisAddIn.log.WirteLog(MessageType.Pass, "deltaX= " + re[0] + "  deltaY= " + re[1], MethodInfo.GetCurrentMethod().Name);

            return re;
        }

        /// <summary>
        /// 按选项填涂块校准，返回偏移
        /// </summary>
        /// <param name="page"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="bmp"></param>
        /// <param name="picjson"></param>
        /// <returns></returns>
        public int[] AxisCal_SelNew(int page, int x, int y, int w, int h, Bitmap bmp, PicQuesJson picjson)
        {
            // Finds a filled option mark near the box. Column and row windows of judSize are slid
            // over the dark-pixel projections, and each pair of candidate column and row is
            // checked for a window more than 40% dark. The accepted window nearest the box centre,
            // or for some types the darkest one, gives the offset.
            int[] re = new int[2];
            // jud width and jud height is used to judge and get the location for selection part
            Size judSize = new System.Drawing.Size(5, 7);
            // Throws KeyNotFoundException when picjson.number has no entry. The subquestion's type
            // band and its parent's tit2scotag select the window size and the filters below.
            SubTitInfo subj = StaticPara.SubTitInfoDict[picjson.number];
            int judWid = w + 10;
            int judHei = h + 10;
            // Window sizes are 6 by 6 for 1000–2000 types whose parent has tit2scotag 2, and 4 by
            // 7 with a search area 4 pixels narrower for 2000–4000 types in ppmode 0; all others
            // use 5 by 7. The search area is w + 10 by h + 10 from (x - 5, y - 5).
            if (s_Between(subj.type, 1000, 2000) && StaticPara.TitInfoDict[subj.tit1seri].tit2scotag == 2)
            {
                judSize = new Size(6, 6);
            }
            else if (RibbonX.ppmode == 0 && s_Between(subj.type, 2000, 4000))
            {
                judSize = new Size(4, 7);
                judWid = w + 6;
            }

            int updateY = y - 5;
            // The window is clamped to the question image only when that image lies on the same
            // page as the box being calibrated.
            if (picjson.page == page.ToString())
            {
                updateY = updateY > picjson.y ? updateY : picjson.y;
                if (judHei + updateY > picjson.h + picjson.y)
                {
                    judHei = picjson.h + picjson.y - updateY;
                }
            }

            int[][] matrix = new int[judWid + 1][];

            int[] widthArr = new int[judWid + 1];
            int[] heightArr = new int[judHei + 1];


            // Near the right image edge the width is cut to bmp.Width - x, so the last column read
            // is at bmp.Width - 5. widthArr and matrix keep their original length, so indexing
            // stays in range.
            judWid = judWid + x - 5 > bmp.Width ? bmp.Width - x : judWid;

            // 计算并保存黑色像素点的个数
            for (int i = 0; i <= judWid; i++)
            {
                matrix[i] = new int[judHei + 1];
                for (int j = 0; j <= judHei; j++)
                {
                    var c = bmp.GetPixel(x + i - 5, updateY + j);
                    if (int.Parse(c.R.ToString()) < 200 && int.Parse(c.G.ToString()) < 200 && int.Parse(c.B.ToString()) < 200)
                    {
                        matrix[i][j] = 1;

                        widthArr[i]++;
                        heightArr[j]++;
                    }
                    else
                    {
                        matrix[i][j] = 0;
                    }
                }
            }

            List<int> deltaX = new List<int>();
            List<int> deltaY = new List<int>();

            // A column starts a candidate window when the column counts across judSize.Width
            // columns sum to more than 40% of the window area and the column itself holds fewer
            // than h + 4 dark pixels. Example: the default 5 by 7 window needs a sum above 14.
            for (int i_width = 0; i_width <= judWid - judSize.Width; i_width++)
            {
                int ssum = 0;
                int bgn_wid = i_width;
                while (bgn_wid - i_width < judSize.Width)
                {
                    // For types in the 1000–4000 band, any column whose count equals the highest
                    // column count is left out of the sum when that count is above 8. A single
                    // tall vertical line therefore does not make a window look filled.
                    if (s_Between(subj.type, 1000, 4000) && widthArr[bgn_wid] == widthArr.Max() && widthArr.Max() > 8)
                    {

                    }
                    else
                        ssum += widthArr[bgn_wid];
                    bgn_wid++;
                }

                if (ssum > judSize.Width * judSize.Height * 0.4 && widthArr[i_width] < h + 4)
                {
                    deltaX.Add(i_width);
                }
            }
            // Rows are tested the same way, but a row is rejected when its own count reaches
            // judWid - judSize.Width, which drops near-full horizontal lines.
            for (int i_height = 0; i_height <= judHei - judSize.Height; i_height++)
            {
                int ssum = 0;
                for (int bgn_hei = i_height; bgn_hei - i_height < judSize.Height; bgn_hei++)
                {
                    ssum += heightArr[bgn_hei];
                }
                if (ssum > judSize.Width * judSize.Height * 0.4 && heightArr[i_height] < judWid - judSize.Width)
                {
                    deltaY.Add(i_height);
                }
            }


            List<Point> judList = new List<Point>();
            List<int> judSumList = new List<int>();

            // Every candidate column is paired with every candidate row, and the window there must
            // itself be more than 40% dark.
            foreach (int i_width in deltaX)
            {
                foreach (int i_height in deltaY)
                {
                    int tmsum = 0;
                    for (int j_width = i_width; j_width - i_width < judSize.Width; j_width++)
                    {
                        for (int j_height = i_height; j_height - i_height < judSize.Height; j_height++)
                        {
                            tmsum += matrix[j_width][j_height];
                        }
                    }
                    if (tmsum > judSize.Width * judSize.Height * 0.4)
                    {
                        // Two cases reject a window with a dark pixel at (3, 4) or (3, 5) inside
                        // it. The first is types in the 4000–6000 band, except in ppmode 0 with a
                        // number of three or more parts. The second is 1000–2000 types whose
                        // parent has tit2scotag 1.
                        if (((s_Between(subj.type, 4000, 6000) && !(RibbonX.ppmode == 0 && subj.tit1tit2seri.Split('.').Count() >= 3))
                            || (s_Between(subj.type, 1000, 2000) && StaticPara.TitInfoDict[subj.tit1seri].tit2scotag == 1))
                            && ((
                            matrix[i_width + 3][i_height + 4] 
                                + matrix[i_width + 3][i_height + 5]) != 0))
                        {

                        }
                        else
                        {
                            // Candidates are stored as window centres, so the offset describes
                            // where the middle of the mark lies.
                            judList.Add(new Point(i_width + judSize.Width / 2, i_height + judSize.Height / 2));
                            judSumList.Add(tmsum);
                        }
                    }
                }
            }

            // With no accepted window, both offsets stay 0.
            if (judList.Count > 0)
            {
                Point npt = judList[0];

                // With ten or more candidates for a 1000–2000 type in ppmode 0, the window with
                // the largest dark count is taken, the first one on a tie.
                if (judList.Count >= 10 && s_Between(subj.type, 1000, 2000) && RibbonX.ppmode == 0)
                {
                    // in case it is other small fuzz 
                    // just get the fuzz which has the max num sum
                    npt = judList[judSumList.IndexOf(judSumList.Max())];
                }
                else
                {
                    // Otherwise the candidate nearest the window centre (judWid / 2, judHei / 2)
                    // by squared distance wins, and on equal distance the earlier candidate stays.
                    foreach (Point nt in judList)
                    {
                        double nn = Math.Pow((npt.X - judWid / 2), 2) + Math.Pow((npt.Y - judHei / 2), 2);
                        double tem = Math.Pow((nt.X - judWid / 2), 2) + Math.Pow((nt.Y - judHei / 2), 2);
                        if (tem < nn)
                        {
                            npt = nt;
                        }
                    }
                }

                // Example: w = 20 and h = 10 give judWid 30 and judHei 20, with updateY = y - 5
                // unclamped. A point (17, 10) then gives an x offset of 17 - 15 = 2 and a y offset
                // of 10 + (y - 5) - y - 5 = 0.
                re[0] = npt.X - judWid / 2;
                re[1] = npt.Y + updateY - y - h / 2;

                // For types in the 4000–6000 band, a shift that pushes the box's right edge more
                // than 2 pixels past the question image's right edge cancels both offsets.
                if (s_Between(subj.type, 4000, 6000) && x + re[0] + w > (picjson.x + picjson.w) + 2)
                {
                    re[0] = 0; re[1] = 0;

                }

            }

            ThisAddIn.log.WirteLog(MessageType.Pass, "deltaX= " + re[0] + "  deltaY= " + re[1], MethodInfo.GetCurrentMethod().Name);

            return re;
        }

        /// <summary>
        /// 计算区域内黑色像素点在横、纵方向上的投影
        /// </summary>
        /// <param name="xStart"></param>
        /// <param name="yStart"></param>
        /// <param name="judwid"></param>
        /// <param name="judHeight"></param>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public List<int[]> ProjectionArr(int xStart, int yStart, int judwid, int judHeight, Bitmap bmp)
        {

            // Returns two arrays: element 0 counts dark pixels per column and element 1 per row.
            // Both ranges are inclusive, so judwid + 1 columns from xStart and judHeight + 1 rows
            // from yStart are read. All of them must lie inside bmp, or GetPixel throws.
            RectangleF newRtg = new RectangleF(xStart, yStart, judwid, judHeight);
            List<int[]> arr = new List<int[]>();

            int[,] matrix = new int[judwid + 1, judHeight + 1];
            int[] widthArr = new int[judwid + 1];
            int[] heightArr = new int[judHeight + 1];
            int ttWidth = 0;

            // 计算并保存黑色像素点的个数
            for (int i = 0; i <= judwid; i++)
            {
                ttWidth = 0;
                for (int j = 0; j <= judHeight; j++)
                {
                    var c = bmp.GetPixel(xStart + i, yStart + j);
                    // A pixel counts as dark when its red, green and blue values are each below
                    // 200, so pale greys count as background.
                    if (int.Parse(c.R.ToString()) < 200 && int.Parse(c.G.ToString()) < 200 && int.Parse(c.B.ToString()) < 200)
                    {
                        matrix[i, j] = 1;

                        widthArr[i]++;
                        heightArr[j]++;
                    }
                    else
                    {
                        matrix[i, j] = 0;
                    }
                }
            }

            arr.Add(widthArr);
            arr.Add(heightArr);

            return arr;
        }


        /// <summary>
        /// Per-group results of GetPuncAxis, one entry per group of "b_" bookmarks. They hold
        /// comma-separated scores, concatenated characters, the total of positive scores, and five
        /// numbers per bookmark: page, x, y, 21 and 23. GenCardScoreAxisJson reads entry tit2num -
        /// 1 for a type 6001 question.
        /// </summary>
        List<string> puncScoLst = new List<string>();
        List<string> puncCharLst = new List<string>();
        List<int> puncTtScoLst = new List<int>();
        List<string> puncAxisLst = new List<string>();

        /// <summary>
        /// Accumulators for the group being read. GetPuncAxis flushes them into the lists whenever
        /// the group number changes, and once more after the last bookmark.
        /// </summary>
        string puncSco = "";
        string puncChar = "";
        string puncAxis="";
        int puncTtSco = 0;


        /// <summary>
        /// Find all the required files under the save folder
        /// </summary>
        public void getJPG()
        {
            // Only top-level PNGs of the save folder are read, and names must start with
            // StaticPara.qrID and contain neither "200dpi" nor "PIC".
            string[] allFiles = Directory.GetFiles(StaticPara.saveFolder, "*.png", SearchOption.TopDirectoryOnly);

            CardPicDic.Clear();
            foreach (string fileName in allFiles)
            {
                string tname = Path.GetFileName(fileName);
                if (tname.StartsWith(StaticPara.qrID) && (!tname.Contains("200dpi")) && (!tname.Contains("PIC")))
                {
                    // For "<qrID>_1_0.png" with an underscore-free qrID, the key is "1_0". A
                    // repeated key makes Add throw, which ends the load.
                    string key = tname.Split('_')[1] + "_" + tname.Split('_').Last().Split('.')[0];

                    CardPicDic.Add(key, getBitmap(fileName)); //添加字典键值：图片名称，图片数据
                }

            }
        }//获取文件夹下的png图片 加载到集合里

        /// <summary>
        /// 重新校准题目图片的坐标
        /// </summary>
        public void AxisReCalibrate()
        {
            // Rewrites the box coordinates stored in JSON.txt and JSON_PIC_CARD.txt in place. Each
            // question of a section is matched to its picture entry by number and passed to
            // AxisCal_QJson together with the section index.
            try
            {
                getJPG();


                // Nothing is done unless at least one page image was loaded and both JSON files
                // exist.
                if (!(CardPicDic.Count() != 0 && File.Exists(StaticPara.saveFolder + "JSON.txt") && File.Exists(StaticPara.saveFolder + "JSON_PIC_CARD.txt")))
                {
                    return;
                }

                string json = File.ReadAllText(StaticPara.saveFolder + "JSON.txt");
                TitJson TitInfo = JsonHelper.FromJsonTo<TitJson>(json);
                string json_pic_card = File.ReadAllText(StaticPara.saveFolder + "JSON_PIC_CARD.txt");
                PicTitJson PicTitInfo = JsonHelper.FromJsonTo<PicTitJson>(json_pic_card);
                for (int ie = 0; ie < TitInfo.sections.Count(); ie++)
                {
                    SecJson stuJson = TitInfo.sections[ie];
                    // Section ie of the picture file is paired with section ie of the score file.
                    // If the picture file has fewer sections, the indexer throws and the outer
                    // catch ends the pass.
                    PicSecJson stuJsonp = PicTitInfo.sections[ie];

                    int judImageWid = 50;

                    int judX = 0, judY = 0;
                    List<int> scoPage = new List<int>();

                    // Question matching is skipped when MsgForm.special_test is non-zero, but both
                    // files are still rewritten.
                    if (MsgForm.special_test == 0)
                    {
                        // jj is the picture index for question q and advances after every
                        // question, matched or not, so a gap in the picture list keeps it shifted
                        // forward for the rest of the section.
                        int jj = 0;
                        for (int q = 0; q < stuJson.questions.Count(); q++)
                        {
                            QuesJson queJson = stuJson.questions[q];
                            try
                            {
                                PicQuesJson PquestJson = stuJsonp.questions[jj];
                                // 图片信息与题目信息可能错位，向后最多查找两个
                                if (PquestJson.number == queJson.number)
                                {
                                    AxisCal_QJson(queJson, PquestJson, ie);
                                }
                                else
                                {
                                    jj++;
                                    PquestJson = stuJsonp.questions[jj];
                                    if (PquestJson.number == queJson.number)
                                    {
                                        AxisCal_QJson(queJson, PquestJson, ie);
                                    }
                                    else
                                    {
                                        jj++;
                                        PquestJson = stuJsonp.questions[jj];
                                        if (PquestJson.number == queJson.number)
                                        {
                                            AxisCal_QJson(queJson, PquestJson, ie);
                                        }
                                    }
                                }

                                jj++;
                            }
                            catch (Exception ex)
                            {
                                ThisAddIn.log.WirteLog(MessageType.Error, queJson.number + "校准报错" + ex.ToString(), MethodInfo.GetCurrentMethod().Name);
                            }

                        }
                    }

                    // Both files are written after every section, so an exception in a later
                    // section leaves the corrections of earlier sections saved.
                    File.WriteAllText(StaticPara.saveFolder + "JSON.txt", JsonHelper.ToJsJson(TitInfo));

                    File.WriteAllText(StaticPara.saveFolder + "JSON_PIC_CARD.txt", JsonHelper.ToJsJson(PicTitInfo));
                }




            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodInfo.GetCurrentMethod().Name);
            }

            return;
        }//重新校准 题目图片的坐标

        /// <summary>
        /// Scans the upper half of paper paperIdx's first page image for horizontal dark runs about
        /// as long as a bar whose expected length scales with StaticPara.stuNums. From the spacing
        /// of the first runs found, it returns that bar's left x and its y in image pixels, not an
        /// offset. An exception or no runs gives {0, 0}.
        /// </summary>
        int[] StuAxisCal(int paperIdx)
        {
            try
            {
                Bitmap cardBmp = CardPicDic[paperIdx + "_0"];


                // The horizontal scan range runs from the left margin in pixels (less 20 unless
                // PgCircle is 6) to that point plus the paper width in pixels, plus 10.
                int judleft = (int)(basePage.LeftMargin * zoom - (StaticPara.PgCircle == 6 ? 0 : 20));
                int judright = (int)(basePage.LeftMargin * zoom - (StaticPara.PgCircle == 6 ? 0 : 20) + wdapp.CentimetersToPoints(StaticPara.PaperWidth) * zoom + 10);
                // judwidth is the expected run length, a per-unit width times stuNums plus 2,
                // rounded, and tag is the tolerance. Example: stuNums 8 gives 27.444445 * 8 + 2.5
                // = 222 with tag 27, so runs of 196 to 248 pixels qualify. stuNums 12 gives 237
                // with tag 20.
                int judwidth = (int)((StaticPara.stuNums > 10 ? 19.55555f : 27.444445f) * StaticPara.stuNums + 2 + 0.5);
                int tag = StaticPara.stuNums > 10 ? 20 : 27;

                int judtop = (int)(wddoc.PageSetup.TopMargin * zoom);

                int[,] matrix = new int[cardBmp.Width, cardBmp.Height];

                Dictionary<Point, int> ptDic = new Dictionary<Point, int>();
                int[] width_curLine = new int[judright + 1];

                int y_base = cardBmp.Height / 2;

                // Rows run from the top margin down to y_base, which starts at half the image
                // height and may be lowered mid-scan, because the loop condition rereads it each
                // row.
                for (int j = judtop; j <= y_base; j++)
                {
                    Dictionary<int, int> pt_dic = new Dictionary<int, int>();
                    for (int i = judleft; i <= judright; i++)
                    {

                        var c = cardBmp.GetPixel(i, j);
                        // Uses a stricter darkness threshold of 150 per channel than the AxisCal
                        // methods.
                        if (int.Parse(c.R.ToString()) < 150 && int.Parse(c.G.ToString()) < 150 && int.Parse(c.B.ToString()) < 150)
                        {
                            matrix[i, j] = 1;

                            width_curLine[i]++;
                            // matrix[i - 1, j] needs judleft of at least 1. A dark pixel following
                            // a dark one lengthens the run returned by pt_dic.Last(), the one
                            // started most recently. Otherwise the pixel starts a new run keyed by
                            // its x.
                            if (matrix[i - 1, j] == 1)
                            {
                                pt_dic[pt_dic.Last().Key] = pt_dic.Last().Value + 1;
                            }
                            else
                            {
                                pt_dic.Add(i, 1);
                            }
                        }
                        else
                        {
                            matrix[i, j] = 0;
                        }
                    }
                    foreach (int pt in pt_dic.Keys)
                    {
                        // Qualifying runs are recorded with their start point and length, and
                        // ptDic keeps them in discovery order, top to bottom.
                        if (pt_dic[pt] > judwidth - tag && pt_dic[pt] < judwidth + tag)
                        {
                            ptDic.Add(new Point(pt, j), pt_dic[pt]);
                            // When the second run does not start 5 or more pixels left of the
                            // first, the scan narrows. Later rows start tag pixels left of the
                            // first run and stop 220 rows below it.
                            if (ptDic.Count() == 2)
                            {
                                // the situation there are two points
                                if (ptDic.ElementAt(0).Key.X - ptDic.ElementAt(1).Key.X < 5)
                                {
                                    judleft = ptDic.ElementAt(0).Key.X - tag;
                                    y_base = ptDic.ElementAt(0).Key.Y + 220;
                                }
                            }
                        }
                    }
                }


                List<int> deltaY2 = new List<int>();
                for (int i = 0; i < width_curLine.Count(); i++)
                {
                    if (width_curLine[i] > 180)
                    {
                        deltaY2.Add(i);
                    }
                }

                int[] re = new int[2];

                if (ptDic.Count() > 0)
                {
                    // y deviation
                    if (ptDic.Count() >= 2)
                    {

                        int p1_y = ptDic.ElementAt(0).Key.Y;
                        int p2_y = ptDic.ElementAt(1).Key.Y;

                        int p_dis = p2_y - p1_y;

                        // Two runs 21 to 29 rows apart return the second run's position. About 195
                        // apart returns the first run's y plus 25, and about 170 apart returns the
                        // first run itself. Otherwise the second and third runs are tried the same
                        // way, with x taken from the second run. With no match the result stays
                        // {0, 0}.
                        if (p_dis - 25 < 5 && p_dis - 25 > -5)
                        {
                            re[1] = p2_y;
                            re[0] = ptDic.ElementAt(1).Key.X;
                        }
                        else if (p_dis - 195 < 5 && p_dis - 195 > -5)
                        {
                            re[1] = p1_y + 25;
                            re[0] = ptDic.ElementAt(0).Key.X;
                        }
                        else if (p_dis - 170 < 5 && p_dis - 170 > -5)
                        {
                            re[1] = p1_y;
                            re[0] = ptDic.ElementAt(0).Key.X;
                        }
                        else if (ptDic.Count() > 2)
                        {
                            p1_y = ptDic.ElementAt(1).Key.Y;
                            p2_y = ptDic.ElementAt(2).Key.Y;

                            p_dis = p2_y - p1_y;

                            if (p_dis - 25 < 5 && p_dis - 25 > -5)
                            {
                                re[1] = p2_y;
                                re[0] = ptDic.ElementAt(1).Key.X;
                            }
                            else if (p_dis - 195 < 5 && p_dis - 195 > -5)
                            {
                                re[1] = p1_y + 25;
                                re[0] = ptDic.ElementAt(1).Key.X;
                            }
                            else if (p_dis - 170 < 5 && p_dis - 170 > -5)
                            {

                                re[0] = ptDic.ElementAt(1).Key.X;
                                re[1] = p1_y;
                            }
                        }
                    }
                    else if (ptDic.Count() == 1)
                    {
                        // the situation there are only one point

                        Point fix_point = ptDic.ElementAt(0).Key;
                        // With a single run, up_white and down_black both count dark pixels.
                        // up_white covers the four rows 6 to 9 above the run and down_black the
                        // four rows 6 to 9 below, each over the run's width plus one column.
                        int up_white = 0;
                        int down_black = 0;
                        for (int delta_y = 0; delta_y < 4; delta_y++)
                        {
                            for (int delta_x = fix_point.X; delta_x <= fix_point.X + ptDic[fix_point]; delta_x++)
                            {
                                if (matrix[delta_x, fix_point.Y - 6 - delta_y] == 1)
                                {
                                    up_white++;
                                }

                                if (matrix[delta_x, fix_point.Y + 6 + delta_y] == 1)
                                {
                                    down_black++;
                                }
                            }
                        }

                        // The thresholds scale with stuNums: tins is 80% of 4 * stuNums and twins
                        // is 16 * stuNums; stuNums 8 gives 25 and 128. Little ink on both sides
                        // returns the run moved down 25 rows. Moderate ink above with heavy ink
                        // below returns the run itself. Heavy ink above with moderate ink below
                        // returns it moved up 170 rows. Any other mix leaves {0, 0}.
                        int tins = (int)(StaticPara.stuNums * 4 * 0.8);
                        int twins = StaticPara.stuNums * 4 * 4;

                        if (up_white < twins && down_black < twins)
                        {
                            re[0] = fix_point.X;
                            re[1] = fix_point.Y + 25;
                        }
                        else if (up_white > tins && down_black > twins && up_white < twins)
                        {
                            re[0] = fix_point.X;
                            re[1] = fix_point.Y;
                        }
                        else if (up_white > twins && down_black > tins && down_black < twins)
                        {
                            re[0] = fix_point.X;
                            re[1] = fix_point.Y - 170;
                        }
                    }

                    for (int i = 0; i < deltaY2.Count(); i++)
                    {
                        if (deltaY2[i] < re[0] - 5)
                        {
                            deltaY2.RemoveAt(i);
                            i--;
                        }
                    }
                }
                else
                {
                    return new int[2] { 0, 0 };
                }


                for (int i = 0; i < deltaY2.Count() - 1; i++)
                {
                    if (deltaY2[i] == deltaY2[i + 1] - 1)
                    {
                        deltaY2.RemoveAt(i);
                        i--;
                    }
                }

                return re;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodInfo.GetCurrentMethod().Name);
            }


            return new int[2] { 0, 0 };
        }


        /// <summary>
        /// Reports whether the area axis[1] to axis[4] (x, y, width, height) on paper si's first
        /// page image holds ink; axis[0] is not read. It returns false when the dark pixels total
        /// less than 10% of width times height. Example: a 100 by 40 area needs at least 400 dark
        /// pixels.
        /// </summary>
        private bool StuAxisBlank(int[] axis, int si)
        {
            // axis 校准框
            bool ret = true;

            int wdfix = axis[1];
            int htfix = axis[2];
            int wdblack = axis[3];
            int htblack = axis[4];

            int[,] matrix = new int[wdblack + 1, htblack + 1];

            int[] width_curLine = new int[wdblack + 1];
            int[] line_height = new int[htblack + 1];

            List<int> deltaX = new List<int>();
            List<int> deltaY = new List<int>();

            // Throws KeyNotFoundException when no "<si>_0" image is loaded.
            Bitmap cardBmp = CardPicDic[si + "_0"];
            List<int[]> re = ProjectionArr(wdfix, htfix, wdblack, htblack, cardBmp);
            width_curLine = re[0];
            line_height = re[1];


            if (width_curLine.Sum() < wdblack * htblack * 0.1)
            {
                return false;
            }
            return ret;
        }


        /// <summary>
        /// 输出穿孔本相关数据流程 : 改变文档
        /// </summary>
        public void ExportPuncDataFlow()
        {
            // Five progress steps are announced for this flow.
            StaticPara.setProbMaximum(5);

            // A3 papers may span 4 pages and others 2; a longer document stops the export before
            // anything is saved.
            int maxPage = StaticPara.PaperSize == "A3" ? 4 : 2;
            if (BaseModule.wddoc.ComputeStatistics(Word.WdStatistic.wdStatisticPages) > maxPage)
            {
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "请调整文档，控制在" + maxPage + "页以内。", Color.Black);
                return;
            }

            // The document is saved before the footer and header are inserted and before SaveFiles
            // renders it.
            BaseModule.wddoc.Save();

            RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Remind, "准备数据 . . .", Color.Black);

            MainInterface.AddFooter(BaseModule.wddoc, false);
            RibbonX.uc_Main.AddHeader("试卷编号：" + StaticPara.docNum, StaticPara.testObj, BaseModule.wddoc, false);
            StaticPara.UpdateProBar();

            this.SaveFiles(false);

            StaticPara.UpdateProBar();

            // 获取题目范围
            ScanDoc scanner = new ScanDoc();
            try
            {
                // A scanning failure restores the environment through RestoreEnv with the error
                // text and ends the flow.
                scanner.GetTitScope(BaseModule.wddoc, 3);
                ThisAddIn.log.WirteLog(MessageType.Pass, "扫描题目范围完毕", MethodInfo.GetCurrentMethod().Name);

                StaticPara.UpdateProBar();
            }
            catch (Exception ex)
            {
                BaseModule.RestoreEnv("扫描题目区域出错，请重新制作试卷：" + ex.ToString(), 1);
                return;
            }


            // GetPuncAxis runs before GenJsonFlowCtrl because GenCardScoreAxisJson reads the punc*
            // lists it fills for type 6001 questions.
            GetPuncAxis();

            // 图片 坐标 输出 存JSON
            if (!GenJsonFlowCtrl())
            {
                // A false result from GenJsonFlowCtrl ends the flow before AxisReCalibrate runs.
                return;
            }


            // 重新 进行 图片 坐标 校准
            AxisReCalibrate();


            StaticPara.UpdateProBar();

        }

        private void GetPuncAxis()
        {
            // Groups the "b_" bookmarks by the number in the second name part. For each bookmark
            // it records a score, a character and a page position in image pixels, then appends
            // the groups' axis text to JSONverify1.txt.
            string bkmkname = "";

            string[] split;

            int order = 0;
            puncScoLst.Clear();
            puncCharLst.Clear();
            puncTtScoLst.Clear();
            puncAxisLst.Clear();
            puncSco = "";
            puncChar = "";
            puncAxis = "";
            puncTtSco = 0;

            StaticPara.split = false; // 不管什么试卷，必须校准 。

            basePage = new Base_PageSetup(false, true);


            // Reading Name throws for some bookmark objects, and those bookmarks are skipped.
            foreach (Word.Bookmark bkmk in wddoc.Bookmarks)
            {
                try
                {
                    string nn = bkmk.Name;
                }
                catch
                {
                    continue;
                }

                // Every 'd' in the name becomes '.' and every 'm' becomes '-', the character part
                // included. So "b_2_1_m1_X" becomes "b_2_1_-1_X": group 2, score -1, character X,
                // with split[3] as the score and split[4] as the character.
                bkmkname = bkmk.Name.Replace('d', '.').Replace('m', '-');

                split = bkmkname.Split('_');

                if (bkmkname.StartsWith("b_"))
                {
                    // A new group number flushes the finished group, dropping the trailing comma
                    // of its scores and axis text. Groups are appended in the order met, so list
                    // index k matches group k + 1 only when groups are numbered 1, 2, 3 and so on,
                    // with each group's bookmarks contiguous.
                    if (order != int.Parse(split[1]))
                    {
                        if (order > 0)
                        {
                            puncScoLst.Add(puncSco.Remove(puncSco.Length - 1, 1));
                            puncCharLst.Add(puncChar);
                            puncTtScoLst.Add(puncTtSco);
                            puncAxisLst.Add(puncAxis.Remove(puncAxis.Length - 1, 1));

                            puncSco = "";
                            puncChar = "";
                            puncAxis = "";
                            puncTtSco = 0;
                        }

                        order = int.Parse(split[1]);
                    }


                    ScanCardDoc scanCard = new ScanCardDoc();

                    // 有PDF书签坐标时直接使用，没有的话就手动获取

                    int pageidx = 0, locX = 0, locY = 0;

                    // Positions recorded in StaticPara.PDFbookmarks (1-based page, x, y) are
                    // preferred. Otherwise Word's page-relative position is used, with
                    // ScanCardDoc.PageX's offset for the page added to x. Both paths add 2 to x,
                    // and a fifth of the line spacing plus 5 to y.
                    if (StaticPara.PDFbookmarks.ContainsKey(bkmk.Name))
                    {
                        float lineSpacing = bkmk.Range.ParagraphFormat.LineSpacing;

                        locX = (int)(StaticPara.PDFbookmarks[bkmk.Name][1] * zoom) + 2;
                        locY = (int)(StaticPara.PDFbookmarks[bkmk.Name][2] * zoom + 0.5 + lineSpacing / 5) + 5;
                        pageidx = (int)StaticPara.PDFbookmarks[bkmk.Name][0] - 1;
                    }
                    else
                    {
                        float lineSpacing = bkmk.Range.ParagraphFormat.LineSpacing;

                        locX = (int)(bkmk.Range.Information[Word.WdInformation.wdHorizontalPositionRelativeToPage] * zoom) + 2;
                        locY = (int)(bkmk.Range.Information[Word.WdInformation.wdVerticalPositionRelativeToPage] * zoom + 0.5
                            + lineSpacing / 5) + 5;
                        pageidx = (int)(bkmk.Range.Information[Word.WdInformation.wdActiveEndPageNumber] - 1);
                        locX += (int)(scanCard.PageX(pageidx) * zoom);
                    }

                    // On A3 the page index becomes pageidx / (PgCircle / 2) % 2. Example: PgCircle
                    // 4 and page index 3 give 3 / 2 % 2 = 1, and page index 4 gives 0.
                    if (StaticPara.PaperSize == "A3")
                    {
                        pageidx = pageidx / (StaticPara.PgCircle / 2) % 2;
                    }

                    puncSco += (split[3] + ",");
                    puncChar += split[4];
                    // Each bookmark adds five numbers to the axis text: page, x, y and the
                    // constants 21 and 23.
                    puncAxis += (pageidx + "," + locX + "," + locY + "," + 21 + "," + 23 + ",");

                    // Only positive scores count toward the group total; negative ones from an 'm'
                    // prefix stay in the score list.
                    if (int.Parse(split[3]) > 0)
                        puncTtSco += int.Parse(split[3]);
                }

            }

            // Flushes the last group, which no later group number closed.
            if (order > 0)
            {
                puncScoLst.Add(puncSco.Remove(puncSco.Length - 1, 1));
                puncCharLst.Add(puncChar);
                puncTtScoLst.Add(puncTtSco);
                puncAxisLst.Add(puncAxis.Remove(puncAxis.Length - 1, 1));
            }

            // The file is opened in append mode, so each run adds one more line listing every
            // group's axis text.
            using (StreamWriter sw = new StreamWriter(StaticPara.saveFolder + 
                "JSONverify1.txt", true))
            {
                sw.WriteLine(string.Join(",", puncAxisLst));
            }

        }


        /// <summary>
        /// 生成准考证（扫描卡）相关图片坐标信息 JSON_PIC_CARD.txt
        /// </summary>
        /// <returns></returns>
        public bool GenCardPicAxisJson()
        {
            // Writes JSON_PIC_CARD.txt. Each picture location of every slice in
            // StaticPara.SlicingInfoDict becomes a box entry filed under its paper, and one
            // section per paper is written. In ppmode 2 the same content also goes to
            // JSON_PIC.txt.
            int[] cardAxis = new int[10];

            Encoding utf8_nobom = new UTF8Encoding(false); //Set the file encoding for non-BOM
            string singleJson = "";
            string totalJson = "";



            try
            {
                // topmg is the height trimmed from the top of boxes carried to the next paper. It
                // is the vertical position of the line below bookmark headTable_0 in pixels, less
                // 35, and less 70 more when PgCircle is 2. Any failure falls back to 2 cm in
                // pixels.
                float topmg = 0.0f;

                try
                {
                    BaseModule.SelectBM("headTable_0");

                    BaseModule.wdapp.Selection.MoveDown();
                    topmg = BaseModule.wdapp.Selection.
                        Information[Word.WdInformation.wdVerticalPositionRelativeToPage]
                        * zoom - 35;
                    if (StaticPara.PgCircle == 2)
                    {
                        topmg -= 70;
                    }
                }
                catch
                {
                    topmg = BaseModule.wdapp.CentimetersToPoints(2) * zoom;
                }

                // The old file is deleted first, and the writer then uses UTF-8 without a byte
                // order mark.
                if (File.Exists(StaticPara.saveFolder + "JSON_PIC_CARD.txt"))
                {
                    File.Delete(StaticPara.saveFolder + "JSON_PIC_CARD.txt");
                }
                using (StreamWriter sw2 = new StreamWriter(StaticPara.saveFolder + "JSON_PIC_CARD.txt", false, utf8_nobom))
                {

                    {
                        //--图片的坐标
                        List<PicQuesJson>[] questions = new List<PicQuesJson>[StaticPara.PaperNum];

                        PicQuesJson temPQjson;

                        List<PicSecJson> sections = new List<PicSecJson>();
                        PicSecJson Wrapper;
                        PicTitJson Wrapper2 = new PicTitJson();

                        for (int i = 0; i < StaticPara.PaperNum; i++)
                        {
                            questions[i] = new List<PicQuesJson>();
                        }

                        foreach (SlicingInfo sf in StaticPara.SlicingInfoDict.Values)
                        {
                            totalJson = sf.titseri;
                            #region 读取信息
                            int tmppage = 0;
                            try
                            {
                                // 可能为空
                                if (sf.scope4pic == null)
                                {
                                    continue;
                                }
                                foreach (SlicingLocation loc in sf.scope4pic)
                                {
                                    // --添加
                                    temPQjson = new PicQuesJson();
                                    temPQjson.number = totalJson;
                                    temPQjson.page = loc.pgn + "";
                                    temPQjson.x = loc.x;
                                    temPQjson.y = loc.y;
                                    temPQjson.w = loc.width;
                                    temPQjson.h = loc.height;

                                    // Numbers with three parts also get a sub box equal to the
                                    // main box.
                                    if (totalJson.Split('.').Count() == 3)
                                    {
                                        temPQjson.sub_page = loc.pgn + "";
                                        temPQjson.sub_x = loc.x;
                                        temPQjson.sub_y = loc.y;
                                        temPQjson.sub_w = loc.width;
                                        temPQjson.sub_h = loc.height;
                                    }
                                    // A location with a non-zero paper index different from the
                                    // slice's paper goes to the next paper's list. On that paper's
                                    // page 0 with x below 200, its top topmg pixels are cut off. A
                                    // next index beyond the array makes this slice fail and be
                                    // logged.
                                    if (loc.paperIdx != 0 && loc.paperIdx != sf.paperIndex)
                                    {
                                        if (temPQjson.page == "0" && temPQjson.x < 200)
                                        {
                                            temPQjson.y += (int)topmg;
                                            temPQjson.h -= (int)topmg;
                                        }


                                        questions[sf.paperIndex + 1].Add(temPQjson);
                                    }
                                    else
                                    {
                                        questions[sf.paperIndex].Add(temPQjson);
                                    }

                                    tmppage = loc.pgn;

                                }
                            }
                            catch (Exception ex)//id 错误
                            {
                                ThisAddIn.log.WirteLog(MessageType.Pass, totalJson + " error :" + ex.ToString(),
                                System.Reflection.MethodBase.GetCurrentMethod().Name);
                            }
                            #endregion
                        }

                        for (int i = 0; i < StaticPara.PaperNum; i++)
                        {
                            Wrapper = new PicSecJson();
                            Wrapper.section = i;
                            Wrapper.questions = questions[i];
                            sections.Add(Wrapper);
                        }

                        Wrapper2.uuid = StaticPara.qrID;
                        Wrapper2.sections = sections;

                        singleJson = JsonHelper.ToJsJson(Wrapper2);

                        sw2.WriteLine(singleJson);
                    }


                }

                // In ppmode 2 the card file is copied to JSON_PIC.txt. File.Copy without overwrite
                // throws when the target exists, and the catch then writes the same JSON text over
                // it.
                if (RibbonX.ppmode == 2)
                {
                    try
                    {
                        File.Copy(StaticPara.saveFolder + "JSON_PIC_CARD.txt", StaticPara.saveFolder + "JSON_PIC.txt");
                    }
                    catch
                    {
                        using (StreamWriter sw2 = new StreamWriter(StaticPara.saveFolder + "JSON_PIC.txt", false, utf8_nobom))
                        {
                            sw2.WriteLine(singleJson);
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                // On failure the message names the slice being read, and the navigation buttons
                // and flow panel are enabled again before false is returned.
                ThisAddIn.log.WirteLog(MessageType.Error, totalJson + ":" + ex.ToString(), MethodInfo.GetCurrentMethod().Name);
                System.Windows.Forms.MessageBox.Show("获取小题" + totalJson + "信息出错，请重试。");
                RibbonX.uc_Main.btn_nxt.Enabled = true;
                RibbonX.uc_Main.btn_back.Enabled = true;
                RibbonX.uc_Main.panel_flow.Enabled = true;
                return false;
            }

            return true;
        }

        public void GenTitJson(TitJson in_titJson, bool isFinish = true)
        {
            // wow is 102 for a finished paper and 120 otherwise.
            in_titJson.wow = isFinish ? 102 : 120;
            in_titJson.uuid = StaticPara.qrID;
            // Control characters U+0000 to U+001F and U+007F are removed from the document name.
            in_titJson.name = Regex.Replace(StaticPara.docName, @"[\u0000-\u001F\u007F]", "");
            in_titJson.subject_id = StaticPara.sCourse;
            in_titJson.type = StaticPara.PaperType;
            in_titJson.full_marks = StaticPara.fullMark;
            // The start point depends on PgCircle: {300, 100} when it is 6, else {270, 140}.
            in_titJson.fullmk_print_start = StaticPara.PgCircle == 6 ? new int[] { 300, 100 } : new int[] { 270, 140 };
            // ppmode 0, 1 and 2 map to 1, 2 and 0.
            in_titJson.support_mis_collection = (RibbonX.ppmode + 1) % 3;
            // The source page count is sent only in ppmode 1.
            in_titJson.sourcepages = RibbonX.ppmode == 1 ? StaticPara.totalpgs : 0;
            in_titJson.marking_mode = StaticPara.MarkingStyle == "Onpaper" ? 0 : 1;
            in_titJson.pre_uuid = StaticPara.old_qrID;
            in_titJson.picture_dpi = 200;//bdimg_dpi
            in_titJson.picture_format = "png";//bdimg_fmt
            in_titJson.with_scanzip = "1";
        }

        /// <summary>
        /// 添加大题信息
        /// </summary>
        /// <returns></returns>
        private bool GenCardScoreAxisJson()
        {
            // Builds JSON.txt, where every subquestion becomes a QuesJson whose fields depend on
            // its type band, the marking style and ppmode. In ppmode 0 the later blanks of a
            // subquestion are merged into its first entry, and each entry is then copied to every
            // paper its number appears on.
            Encoding utf8_nobom = new UTF8Encoding(false); //Set the file encoding for non-BOM

            ScanCardDoc scanDoc = new ScanCardDoc(); //创建信息卡扫描类
            Dictionary<string, SubTitInfo> set = new Dictionary<string, SubTitInfo>();

            // ToDictionary throws on repeated numbers, and this line is outside the try block, so
            // that exception reaches the caller.
            set = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);
            ThisAddIn.log.WirteLog(MessageType.Pass, "总题量：" + set.Count, System.Reflection.MethodBase.GetCurrentMethod().Name);

            string errormsg = "";
            try
            {
                if (File.Exists(StaticPara.saveFolder + "JSON.txt"))
                {
                    File.Delete(StaticPara.saveFolder + "JSON.txt");
                }
                using (StreamWriter sw = new StreamWriter(StaticPara.saveFolder + "JSON.txt", false, utf8_nobom))
                {
                    List<QuesJson>[] questions = new List<QuesJson>[StaticPara.PaperNum];

                    #region 导出题量信息
                    // 导出 所有 小题

                    QuesJson evidence = new QuesJson();

                    for (int i = 0; i < StaticPara.PaperNum; i++)
                    {
                        questions[i] = new List<QuesJson>();
                    }

                    int bigQuesType = 0;
                    int tit1type = 0;

                    string questionWhole = "";

                    foreach (SubTitInfo i in set.Values)
                    {
                        ThisAddIn.log.WirteLog(MessageType.Pass, "datagridview 题名：" + i.tit1tit2seri, System.Reflection.MethodBase.GetCurrentMethod().Name);

                        // Numbers starting with "0." are not exported.
                        if (i.tit1tit2seri.StartsWith("0."))
                        {
                            // Words should not be exported to images
                            continue;
                        }

                        errormsg = i.tit1tit2seri;
                        evidence = new QuesJson();
                        evidence.ques_subject = i.subobject;


                        // Subject codes above 100 are mapped: 101 to 7, 102 to 4, and any other to
                        // 1.
                        if (i.subobject > 100)
                        {
                            if (i.subobject == 101)
                            {
                                evidence.ques_subject = 7;//Math
                            }
                            else if (i.subobject == 102)
                            {
                                evidence.ques_subject = 4;//En
                            }
                            else
                            {
                                evidence.ques_subject = 1;
                            }
                        }

                        questionWhole = i.tit1tit2seri;

                        evidence.number = questionWhole;
                        evidence.ques_name = questionWhole;


                        bigQuesType = i.type;

                        tit1type = i.tit1seri;

                        // In ppmode 0 with SpecialTest 0, a blank of a 1000–2000 type without its
                        // own score tag is folded into its parent number, questionWhole.
                        if (RibbonX.ppmode == 0 
                            && StaticPara.SpecialTest == 0 
                            && s_Between(i.type, 1000, 2000) 
                            && i.tit1tit2seri.Split('.').Count() >= 3
                            && i.subscotag == 0 )
                        {
                            // Three levels are kept when the number has more than three parts or
                            // AIblanks is 1, otherwise two. Example: tit1seri 3 and tit2seri
                            // "2.1.4" give "3.2.1", while tit2seri "2.1" with AIblanks 0 gives
                            // "3.2".
                            if (i.tit1tit2seri.Split('.').Count() > 3 || (i.AIblanks == 1 &&
                                (StaticPara.IsExistScoTag || i.subscotag == 0)))
                                {
                                    questionWhole = i.tit1seri + "."
                                                + i.tit2seri.Split('.')[0] + "."
                                                + i.tit2seri.Split('.')[1];
                                }
                                else
                                {
                                   questionWhole = i.tit1seri + "." 
                                               + i.tit2seri.Split('.')[0];
                                }
                           
                                // The first blank (the same number, or the number plus ".1")
                                // becomes the entry under questionWhole. Every later blank is
                                // merged into the last entry already added to the list of
                                // questionWhole's first paper, so the first blank must have been
                                // processed earlier.
                                if (i.tit1tit2seri == questionWhole || i.tit1tit2seri == questionWhole + ".1")
                                {
                                    evidence.number = questionWhole;
                                }
                                else
                                {
                                    List<int> papidx = scanDoc.GetPaperIndex(questionWhole);
                                    // Type 1101 blanks add an AI answer position and their score
                                    // as a separate cell. Other blanks add their score to the
                                    // total and add their first blank-scan cell with that score.
                                    if (i.type == 1101)
                                    {
                                        questions[papidx[0]].Last().ai_answer_axis.Add(scanDoc.GetAnswerInfo(i.tit1tit2seri));

                                        questions[papidx[0]].Last().sub_check_cells_score.Add(new float[] { float.Parse(i.score) });
                                    }
                                    else
                                    {
                                        questions[papidx[0]].Last().score += float.Parse(i.score);

                                        questions[papidx[0]].Last().sub_check_cells_axis.Add(scanDoc.GetBlankScan(i.tit1tit2seri)[0]);

                                        questions[papidx[0]].Last().sub_check_cells_score.Add(
                                            new float[] { float.Parse(i.score) });
                                    }
                                    continue;
                                }
                          
                        }

                        // Selection types marked by hand are exported as type 1501.
                        if (s_Between(i.type, 2000, 4000) && StaticPara.SelectionMode == "man")
                        {
                            evidence.question_type = 1501; // virtual single choice
                        }

                        else
                        {
                            evidence.question_type = i.type;
                        }
                        #region 穿孔本独有
                        // In ppmode 0, type 6001 takes everything from the punc lists at tit2seri
                        // - 1 and is always placed on paper 0. Its axis text is split into
                        // integers, five per bookmark, so "0,120,340,21,23" gives {0, 120, 340,
                        // 21, 23}.
                        if (RibbonX.ppmode == 0)
                        {
                            if (i.type == 6001)
                            {
                                int tit2num = int.Parse(i.tit2seri);

                                evidence.judge_type = 3;//定点填涂

                                evidence.score = puncTtScoLst[tit2num - 1]; //总分
                                evidence.answer = puncScoLst[tit2num - 1];//分数

                                evidence.check_cells_count = i.selcount;

                                string[] strs = puncAxisLst[tit2num - 1].Split(',');
                                int[] delarr = Array.ConvertAll<string, int>(strs, s => int.Parse(s));
                                evidence.check_cells_axis = delarr.ToList();

                                evidence.char_cn = puncCharLst[tit2num - 1];
                                questions[0].Add(evidence);
                                continue;
                            }
                        }
                        #endregion


                        #region 井字格

                        if (RibbonX.ppmode == 0)
                        {
                            evidence.check_cells_fill_w = 1; evidence.check_cells_fill_h = 1;
                        }
                        else
                        { evidence.check_cells_fill_w = 0; evidence.check_cells_fill_h = 0; }

                        evidence.char_cn = "";
                        evidence.check_cells_axis = new List<int>();

                        evidence.score = float.Parse(i.score); //总分

                        evidence.check_cells_score = new float[0];

                        // axis part
                        Dictionary<int, List<int>> idex = scanDoc.GetAxisInfo(questionWhole);

                        // The axis list keyed 0 from GetAxisInfo is used when any list was found.
                        if (idex.Count != 0)
                        {
                            evidence.check_cells_axis = idex[0];//第几份试卷
                        }
                        #endregion

                        #region 主观题部分
                        if (i.topicID != null)
                        {
                            evidence.knowledge = i.topicID;
                        }


                        // Covers subjective types and selection types marked by hand.
                        if (s_Between(bigQuesType, 1000, 2000) || (s_Between(bigQuesType, 2000, 4000) && StaticPara.SelectionMode == "man"))
                        {
                            // Score-list cells or a full/zero pair are used when the parent has a
                            // score tag (tit2scotag not 0) or is type 8001. The exception is a
                            // 1000–2000 type in ppmode 0 with an 8001 parent and no own score tag,
                            // which goes to the else branch. There it gets judge type 11 with one
                            // full-score cell per blank.
                            if ((StaticPara.TitInfoDict[i.tit1seri].tit2scotag != 0 
                                || StaticPara.TitInfoDict[i.tit1seri].tit1type == 8001)
                                && (!(i.subscotag == 0 && RibbonX.ppmode == 0 
                                     && StaticPara.TitInfoDict[i.tit1seri].tit1type == 8001)
                                     || !s_Between(bigQuesType, 1000, 2000)))
                            {
                                // Paper marking with an 8001 parent (1000–2000 types) or with
                                // tit2scotag 1 uses one cell per score list entry; otherwise there
                                // are two cells scored {score, 0}.
                                if (StaticPara.MarkingStyle != "Online"
                                    && ((s_Between(bigQuesType, 1000, 2000) 
                                        && StaticPara.TitInfoDict[i.tit1seri].tit1type == 8001)
                                     || StaticPara.TitInfoDict[i.tit1seri].tit2scotag == 1))
                                {

                                    evidence.check_cells_count =
                                        i.scoreLst.Count();

                                }
                                else
                                {
                                    evidence.check_cells_count = 2;
                                    evidence.check_cells_score = new float[] { float.Parse(i.score), 0 };
                                }
                            }
                            else
                            {
                                evidence.judge_type = 11;
                                evidence.sub_check_cells_axis = scanDoc.GetBlankScan(
                                    questionWhole);
                                evidence.sub_check_cells_score =
                                    new List<float[]>();

                                for (int scoreIdx = 0; scoreIdx 
                                    < evidence.sub_check_cells_axis.Count(); scoreIdx++)
                                {
                                    evidence.sub_check_cells_score.Add(new float[] { float.Parse(i.score) });
                                }
                            }
                            // Online marking overrides the judge type with 4.
                            if (StaticPara.MarkingStyle == "Online")
                            {
                                evidence.judge_type = 4;
                            }
                        }
                        #endregion

                        #region 选择题部分
                        else if (s_Between(bigQuesType, 2000, 4000) && StaticPara.SelectionMode == "auto")
                        {
                            // For automatic selection, the cell count equals the option count, and
                            // the fill height depends on SelFontSize.
                            evidence.options_count = i.selcount;
                            evidence.check_cells_fill_w = 17;
                            evidence.check_cells_fill_h = StaticPara.SelFontSize == 0 ? 8 : 13;
                            evidence.check_cells_count = evidence.options_count;
                            // For true/false, options are labelled by JudAns true, then false. The
                            // answer is "0" when the right answer equals the true label, else "1".
                            if (s_Between(bigQuesType, 2000, 3000)) //判断题
                            {
                                evidence.char_cn = StaticPara.JudAns[true] + StaticPara.JudAns[false];
                                evidence.judge_type = 1;
                                evidence.options_count = 2;
                                evidence.answer = i.rightans == StaticPara.JudAns[true] ? "0" : "1";

                            }
                            else if (s_Between(bigQuesType, 3000, 3500))
                            {
                                evidence.judge_type = 1;
                                // Option letters are the first options_count characters of SelAns,
                                // and ConvertAns turns the right answer into the exported form.
                                evidence.char_cn = BaseModule.SelAns.Substring(0, evidence.options_count);//ABCD

                                evidence.answer = ConvertAns(i.rightans, true);
                            }
                            else if (s_Between(bigQuesType, 3500, 4000) && !(bigQuesType == 3701))
                            {
                                evidence.judge_type = 2;
                                // Multiple choice reads the calculation mode and step from the
                                // first two score list entries when the list is not empty;
                                // otherwise both are 0.
                                if (i.scoreLst != null && i.scoreLst.Count() != 0)
                                {
                                    evidence.multiselection_calc_mode = (int)i.scoreLst[0];
                                    evidence.multiselection_calc_stp = i.scoreLst[1];
                                }
                                else
                                {
                                    evidence.multiselection_calc_stp = 0;
                                    evidence.multiselection_calc_mode = 0;
                                }
                                evidence.char_cn = BaseModule.SelAns.Substring(0, evidence.options_count);//ABCD

                                evidence.answer = ConvertAns(i.rightans, true);
                            }
                            else if (bigQuesType == 3701)
                            {
                                evidence.judge_type = 2;

                                evidence.char_cn = BaseModule.SelAns.Substring(0, evidence.options_count);//ABCD

                                // Type 3701 exports every accepted answer from AIanswer[0], each
                                // converted with its commas removed, then joined by commas. The
                                // score list goes to multianswer_score.
                                evidence.multiselection_calc_mode = 3;
                                List<string> sbAns = new List<string>();
                                foreach (string ans in i.AIanswer[0])
                                {
                                    sbAns.Add(ConvertAns(ans, true).Replace(",", ""));
                                }
                                evidence.answer = string.Join(",", sbAns.ToArray());
                                evidence.multianswer_score = i.scoreLst;


                            }
                        }
                        #endregion


                        #region 六级题

                        else if (s_Between(bigQuesType, 4000, 6000))
                        {
                            // Fill width is 30 in automatic calculation mode and 22 otherwise.
                            evidence.check_cells_fill_w = (StaticPara.CalcMode == "auto" ? 30 : 22);
                            evidence.check_cells_fill_h = 11;

                            // Online marking clears all cell data and leaves scoring to judge type
                            // 4.
                            if (StaticPara.MarkingStyle == "Online")
                            {
                                evidence.judge_type = 4;
                                evidence.score_version = new int[0];

                                evidence.sub_check_cells_score =
                                    new List<float[]>();
                                evidence.sub_check_cells_axis =
                                    new List<List<int>>();

                                evidence.sub_score = new float[0];
                                evidence.check_cells_axis =
                                    new List<int>();

                                evidence.check_cells_score =
                                    new float[0];
                            }
                            else
                            {
                                // In ppmode 0 a three-part number has blankstyle[0] forced to 0.
                                // This writes into the SubTitInfo object itself, so later readers
                                // see the change.
                                if (RibbonX.ppmode == 0
                                    && i.tit1tit2seri.Split('.').Count() == 3
                                    )
                                {
                                    i.blankstyle[0] = 0;
                                }

                                if (StaticPara.TitInfoDict[i.tit1seri].tit2scotag == 1)
                                {
                                    // With one score segment, the cells are the score list with
                                    // trailing values above the question score removed. Example:
                                    // scores {1, 2, 3, 4, 5, 6} with score 4 leave {1, 2, 3, 4},
                                    // giving four cells.
                                    if (i.mutilscoreLst.Count() == 1)
                                    {
                                        evidence.score_version = new int[] { i.blankstyle[0] == 0 ? 0 : 1 }; //是一行还是两行情况
                                        List<float> tmplst = i.scoreLst.ToList();

                                        while (tmplst.Count > 0)
                                        {
                                            if (tmplst.Last() > evidence.score)
                                            {
                                                tmplst.Remove(tmplst.Last());
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }

                                        evidence.check_cells_score = tmplst.ToArray();
                                        evidence.check_cells_count = tmplst.Count;
                                    }
                                    else
                                    {
                                        // Several segments give judge type 10. Segment k takes
                                        // axis list k, its sub score from mutilscostp[k][0], its
                                        // version from blankstyle[2k], and its cells trimmed
                                        // against that sub score. The question score becomes the
                                        // sum of the sub scores.
                                        evidence.judge_type = 10;

                                        int num = i.mutilscoreLst.Count();
                                        evidence.score_version = new int[num]; //是 几行情况
                                        evidence.sub_check_cells_score =
                                            new List<float[]>();
                                        evidence.sub_check_cells_axis =
                                            new List<List<int>>();

                                        evidence.sub_score = new float[num];
                                        evidence.check_cells_axis =
                                            new List<int>();
                                        evidence.check_cells_score =
                                            new float[0];

                                        float sum = 0;
                                        for (int scoreSeg = 0; scoreSeg < num; scoreSeg++)
                                        {
                                            if (idex.Count != 0)
                                            {
                                                evidence.sub_check_cells_axis.Add(
                                            idex[scoreSeg]
                                            );
                                            }

                                            evidence.sub_score[scoreSeg] =
                                                i.mutilscostp[scoreSeg][0];
                                            sum += evidence.sub_score[scoreSeg];

                                            evidence.score_version[scoreSeg] =
                                                i.blankstyle[scoreSeg * 2];


                                            List<float> tmplst = i.mutilscoreLst[scoreSeg].ToList();

                                            while (tmplst.Count > 0)
                                            {
                                                if (tmplst.Last() > i.mutilscostp[scoreSeg][0])
                                                {
                                                    tmplst.Remove(tmplst.Last());
                                                }
                                                else
                                                {
                                                    break;
                                                }
                                            }

                                            evidence.sub_check_cells_score.Add(
                                                tmplst.ToArray()
                                                );
                                        }
                                        evidence.score = sum;
                                    }
                                }
                                else if (StaticPara.TitInfoDict[i.tit1seri].tit2scotag == 2)
                                {
                                    // tit2scotag 2 gives judge type 13 with one trimmed score
                                    // list, as in the single-segment case.
                                    evidence.judge_type = 13;
                                    evidence.score_version = new int[] { i.blankstyle[0] == 0 ? 0 : 1 }; //是一行还是两行情况
                                    List<float> tmplst = i.scoreLst.ToList();

                                    while (tmplst.Count > 0)
                                    {
                                        if (tmplst.Last() > evidence.score)
                                        {
                                            tmplst.Remove(tmplst.Last());
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }

                                    evidence.check_cells_score = tmplst.ToArray();
                                    evidence.check_cells_count = tmplst.Count;
                                }
                                else
                                {
                                    // Any other tag gives judge type 12 with one cell group, or
                                    // two when blankstyle[1] is 1. GetAxisInfo must then have
                                    // returned a list keyed 0 and, for two groups, one keyed 1.
                                    evidence.judge_type = 12;
                                    evidence.score_version = new int[] { 2 };
                                    evidence.sub_check_cells_score =
                                                new List<float[]>();
                                    evidence.sub_check_cells_axis =
                                        new List<List<int>>();

                                    evidence.sub_score = new float[0];
                                    evidence.check_cells_axis =
                                        new List<int>();

                                    evidence.check_cells_score =
                                            new float[0];

                                    if (i.blankstyle[1] == 1)
                                    {
                                        evidence.sub_check_cells_axis.Add(
                                            idex[0]
                                            );
                                        evidence.sub_check_cells_axis.Add(
                                            idex[1]
                                            );
                                    }
                                    else
                                    {
                                        evidence.sub_check_cells_axis.Add(
                                            idex[0]
                                            );
                                    }
                                }


                            }
                        }
                        #endregion
                        #region SAT
                        else if (i.type == 7001)
                        {
                            // SAT type 7001 uses 45 options, with character labels from the
                            // resource string.
                            evidence.check_cells_fill_w = 13; evidence.check_cells_fill_h = 8;
                            evidence.char_cn = Properties.Resources.SAT_MATH_String;
                            evidence.judge_type = 5;
                            evidence.options_count = 45;
                            evidence.answer = i.rightans;
                            // Without "[" or "(", the right answer is used as is with mode 0.
                            // Otherwise, if AIanswer exists, its first element is the mode and the
                            // rest are joined by commas. Example: {"2", "a", "b", "c"} gives mode
                            // 2 and answer "a,b,c".
                            if (i.rightans.IndexOf("[") == -1 && i.rightans.IndexOf("(") == -1)
                            {
                                evidence.sat_math_mode = 0;
                            }
                            else
                            {
                                if (i.AIanswer != null && i.AIanswer.Count() > 0) {
                                    evidence.sat_math_mode = int.Parse(i.AIanswer[0][0]);
                                    string tem = "";
                                    for (int an = 1; an < i.AIanswer[0].Count() - 1; an++)
                                    {
                                        tem += i.AIanswer[0][an] + ",";
                                    }
                                    tem += i.AIanswer[0].Last();
                                    evidence.answer = tem;
                                }
                                
                            }
                        }
                        #endregion
                        // Runs after the type blocks and overrides their score cells. Paper
                        // marking of subjective or hand-marked selection types with an 8001 parent
                        // or tit2scotag 1 takes the score list, reversed unless ppmode is 0. Other
                        // 1000–2000 types get {score, 0}.
                        if (StaticPara.MarkingStyle != "Online" && (s_Between(bigQuesType, 1000, 2000) || (s_Between(bigQuesType, 2000, 4000)
                            && StaticPara.SelectionMode == "man") )
                            && (StaticPara.TitInfoDict[i.tit1seri].tit1type == 8001
                           || StaticPara.TitInfoDict[i.tit1seri].tit2scotag == 1))
                        {
                            evidence.check_cells_score = (i.scoreLst.ToList()).ToArray();
                            if (RibbonX.ppmode != 0)
                            {
                                Array.Reverse(evidence.check_cells_score);
                            }
                        }
                        else if (s_Between(bigQuesType, 1000, 2000))
                        {
                            evidence.check_cells_score = new float[] { float.Parse(i.score), 0 };
                        }

                        #region AI 改卷

                        // AI-marked types: 1101 and 4101 get judge type 7, and 1111 and 4111 get
                        // judge type 8, each with the answer position from GetAnswerInfo.
                        switch (bigQuesType) {
                            case 1101:
                            case 1111:
                            case 4101:
                            case 4111:
                                evidence.ai_answer = i.AIanswer;

                                evidence.ai_answer_axis = new List<
                                    int[]>();
                                evidence.ai_answer_axis.
                                    Add(scanDoc.GetAnswerInfo(
                                    questionWhole));
                                evidence.ai_answer_match = i.AImatch;

                                if (bigQuesType == 1101 
                                   || bigQuesType == 4101)
                                {
                                    evidence.judge_type = 7;
                                }
                                else
                                {
                                    evidence.judge_type = 8;
                                }
                                break;
                        }
                        #endregion

                        // The entry is copied to each paper index of questionWhole. Only the
                        // lowest index keeps cell positions; the others get empty axis lists.
                        List<int> paperIdx = scanDoc.GetPaperIndex(questionWhole);

                        foreach (int idx in paperIdx)
                        {
                            QuesJson add = new QuesJson(evidence);

                            if (idx != paperIdx.Min())
                            {
                                add.check_cells_axis = new List<
                                    int>();
                                add.sub_check_cells_axis =
                                    new List<List<
                                        int>>();
                            }

                            questions[idx].Add(add);
                        }

                    }
                    #endregion

                    #region 导出JSON文件
                    SecJson Wrapper;
                    errormsg = "信息储存";
                    List<SecJson> sections = new List<SecJson>();
                    stuAxisDict.Clear();

                    for (int i = 1; i <= StaticPara.PaperNum; i++)
                    {
                        Wrapper = new SecJson();//保存信息

                        // GenSecJson supplies section i's fields through the out parameter,
                        // replacing the instance created just above. Questions for paper i sit at
                        // index i - 1.
                        GenSecJson(out Wrapper, i);

                        Wrapper.questions = questions[i - 1];


                        sections.Add(Wrapper);
                    }

                    TitJson Wrapper2 = new TitJson(); //保存整个试卷信息

                    // Header fields come from GenTitJson with the finished flag set.
                    GenTitJson(Wrapper2, true);
                    Wrapper2.sections = sections;

                    string totalJson = JsonHelper.ToJsJson(Wrapper2);

                    sw.WriteLine(totalJson);
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Failures are logged as Pass type and reported with errormsg, which holds the
                // number being processed or the storage stage, then false is returned.
                ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n生成模型出错" + ex.ToString() + "\r\n", System.Reflection.MethodBase.GetCurrentMethod().Name);

                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "生成模型出错，请重试。" +
                    "\r\n" + errormsg + "出错，请检查试卷", Color.Black);

                return false;
            }

            return true;

        }

        public void GenScopeJson()
        {
            // Writes JSON_PIC.txt with one section listing each exported subquestion's picture
            // size, read from its PNG in Sub_Pic. It then deletes Sub_Pic images no entry uses and
            // replaces JSON_PIC_CARD.txt with a copy of JSON_SUB_PIC.txt.
            List<int> LoadedPage = new List<int>();//记录已加载的页数
            string strx = "", stry = "";//2填涂区域
            int nums = 1;//判断小题 装哪页
            string[] paperSeri = new string[StaticPara.PaperNum];

            int dd = 0;

            Dictionary<string, SubTitInfo> set = new Dictionary<string, SubTitInfo>();

            // ToDictionary throws on repeated numbers, and that exception leaves this method.
            set = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);
            TitInfo title = new TitInfo();

            if (RibbonX.ppmode == 0)
            {
                nums = StaticPara.PaperNum;
            }

            Encoding utf8_nobom = new UTF8Encoding(false); //Set the file encoding for non-BOM
            if (File.Exists(StaticPara.saveFolder + "JSON_PIC.txt"))
            {
                File.Delete(StaticPara.saveFolder + "JSON_PIC.txt");
            }

            string totalJson;
            using (StreamWriter sw2 = new StreamWriter(StaticPara.saveFolder + "JSON_PIC.txt", false, utf8_nobom))
            {
                List<PicQuesJson>[] questions = new List<PicQuesJson>[1];

                List<PicSecJson> sections = new List<PicSecJson>();
                PicSecJson Wrapper;
                PicTitJson Wrapper2 = new PicTitJson();

                for (int i = 0; i < 1; i++)
                {
                    //used to view the number of paper
                    questions[i] = new List<PicQuesJson>();
                }

                string key = "";
                foreach (KeyValuePair<string, SubTitInfo> pa in set)
                {
                    ThisAddIn.log.WirteLog(MessageType.Pass, pa.Key, System.Reflection.MethodBase.GetCurrentMethod().Name);

                    if (pa.Key.StartsWith("0."))
                    {
                        continue;
                    }

                    // totalJson is the first two number parts and names the main picture; key
                    // keeps the full number unless it is reduced below.
                    totalJson = pa.Key.Split('.')[0] + "." + pa.Key.Split('.')[1];
                    key = pa.Key;

                    //sub 2 的判断
                    if (RibbonX.ppmode == 0 && s_Between(pa.Value.type, 1000, 2000))
                    {
                        // In ppmode 0, 1000–2000 types are reduced to their parent number and only
                        // the first blank continues. Three levels are kept for more than three
                        // parts, or exactly three with AIblanks 1.
                        SubTitInfo k = pa.Value;

                        if (k.tit1tit2seri.Split('.').Count() > 3 ||
                (k.tit1tit2seri.Split('.').Count() == 3 && k.AIblanks == 1
                )

                )
                        {
                            key = k.tit1seri + "."
                                    + k.tit2seri.Split('.')[0] + "."
                                    + k.tit2seri.Split('.')[1];
                        }
                        else
                        {
                            key = k.tit1seri + "."
                                    + k.tit2seri.Split('.')[0];
                        }
                        if (k.tit1tit2seri != key && k.tit1tit2seri != key + ".1")
                        {
                            continue;
                        }
                    }


                    // When the two-part picture is missing, it is created from the ".1" picture.
                    // File.Copy throws if that source is missing too, and the exception leaves
                    // this method.
                    if (!(File.Exists(StaticPara.saveFolder + "\\Sub_Pic\\" + totalJson + ".png")))
                    {
                        File.Copy(StaticPara.saveFolder + "\\Sub_Pic\\" + totalJson + ".1.png",
                           StaticPara.saveFolder + "\\Sub_Pic\\" + totalJson + ".png");
                    }

                    // The sub picture path is passed only for numbers of three or more parts, and
                    // WriteJsonObj saves the main image there when that file does not exist.
                    questions[0].Add(WriteJsonObj(key, StaticPara.saveFolder + "\\Sub_Pic\\" + totalJson + ".png",
                 pa.Key.Split('.').Count() >= 3 ? StaticPara.saveFolder + "\\Sub_Pic\\" + key + ".png" : ""));




                }


                // Unless the paper is a dictation (SpecialTest 2 or 4), every Sub_Pic file whose name is
                // not a listed number is deleted. ToDictionary throws if two entries share a number.
                if (StaticPara.SpecialTest != 2 && StaticPara.SpecialTest != 4)
                {
                    // 删除不必要的图片
                    List<string> pics = new List<string>(Directory.GetFiles(StaticPara.saveFolder + "\\Sub_Pic"));

                    Dictionary<string, PicQuesJson> dic = questions[0].ToDictionary(i => i.number);

                    foreach (string path in pics)
                    {
                        // Replace removes every ".png" in the name, and the rest is compared with
                        // the entry numbers.
                        string picName = Path.GetFileName(path).Replace(".png", "");
                        if (!dic.ContainsKey(picName))
                        {
                            File.Delete(path);
                        }
                    }
                }


                for (int i = 0; i < 1; i++)
                {
                    Wrapper = new PicSecJson();
                    Wrapper.section = i;
                    Wrapper.questions = questions[i];
                    sections.Add(Wrapper);
                }

                Wrapper2.uuid = StaticPara.qrID;
                Wrapper2.sections = sections;

                totalJson = JsonHelper.ToJsJson(Wrapper2);

                sw2.WriteLine(totalJson);
            }

            // JSON_PIC_CARD.txt is replaced by JSON_SUB_PIC.txt with errors ignored, so a copy
            // failing after the delete leaves the card file absent.
            try
            {
                if (File.Exists(StaticPara.saveFolder + "JSON_PIC_CARD.txt"))
                {
                    File.Delete(StaticPara.saveFolder + "JSON_PIC_CARD.txt");
                }
                File.Copy(StaticPara.saveFolder + "JSON_SUB_PIC.txt", StaticPara.saveFolder + "JSON_PIC_CARD.txt");
            }
            catch
            {

            }




        }



        /// <summary>
        /// Builds a box entry from a comma-split scope string, where the five fields starting at
        /// index 2 + start are page, left, top, right and bottom. Width and height are inclusive,
        /// right - left + 1. Example: left 100 and right 299 give w = 200.
        /// </summary>
        public PicQuesJson WriteJsonObj(string[] subscope, string[] sub2scope, int start,
           string tseri, int type)
        {
            PicQuesJson tmpPQjson = new PicQuesJson();
            tmpPQjson.number = tseri;

            // The page is reduced modulo 100 * ppmode + PgCircle. Example: ppmode 0, PgCircle 4
            // and page 5 give "1"; in ppmode 1 the modulus is 104.
            tmpPQjson.page = (int.Parse(subscope[2 + start])
                         % (100 * RibbonX.ppmode + StaticPara.PgCircle)) + "";

            tmpPQjson.x = int.Parse(subscope[3 + start]);
            tmpPQjson.y = int.Parse(subscope[4 + start]);
            tmpPQjson.w = int.Parse(subscope[5 + start]) - int.Parse(subscope[3 + start]) + 1;
            tmpPQjson.h = int.Parse(subscope[6 + start]) - int.Parse(subscope[4 + start]) + 1;

            // 添加 小作文 不分页
            if (type == 6005 || type == 6010)
            {
                // For types 6005 and 6010, the sub box comes from the first group of sub2scope
                // whatever start is, and only when it lies on the same reduced page as the main
                // box.
                if (tmpPQjson.page == (int.Parse(sub2scope[2])
                        % (100 * RibbonX.ppmode + StaticPara.PgCircle)) + "")
                {
                    tmpPQjson.sub_page = (int.Parse(sub2scope[2])
                         % (100 * RibbonX.ppmode + StaticPara.PgCircle)) + "";
                    tmpPQjson.sub_x = int.Parse(sub2scope[3]);
                    tmpPQjson.sub_y = int.Parse(sub2scope[4]);
                    tmpPQjson.sub_w = int.Parse(sub2scope[5]) - int.Parse(sub2scope[3]) + 1;
                    tmpPQjson.sub_h = int.Parse(sub2scope[6]) - int.Parse(sub2scope[4]) + 1;
                }



            }
            else if (tseri.Split('.').Count() == 3 && (s_Between(type, 4000, 6000) || type == 0)
                && sub2scope.Count() >= start + 6)
            {

                // Three-part numbers of 4000–6000 types or type 0 take the sub box from the same
                // offset in sub2scope.
                tmpPQjson.sub_page = (int.Parse(sub2scope[2 + start])
                        % (100 * RibbonX.ppmode + StaticPara.PgCircle)) + "";
                tmpPQjson.sub_x = int.Parse(sub2scope[3 + start]);
                tmpPQjson.sub_y = int.Parse(sub2scope[4 + start]);
                tmpPQjson.sub_w = int.Parse(sub2scope[5 + start]) - int.Parse(sub2scope[3 + start]) + 1;
                tmpPQjson.sub_h = int.Parse(sub2scope[6 + start]) - int.Parse(sub2scope[4 + start]) + 1;

            }



            return tmpPQjson;

        }

        /// <summary>
        /// single image instance
        /// </summary>
        /// <param name="subtit"></param>
        /// <param name="path1"></param>
        /// <param name="path2"></param>
        /// <returns></returns>
        public PicQuesJson WriteJsonObj(string subtit, string path1, string path2)
        {
            // Entry for a picture file: the page fields are "0" and the size is read from the
            // image, so a missing main file leaves all sizes 0.
            PicQuesJson curpic = new PicQuesJson();
            curpic.number = subtit;

            curpic.page = "0";
            curpic.sub_page = "0";

            if (File.Exists(path1))
            {
                Bitmap picbmp = getBitmap(path1);
                curpic.w = picbmp.Width;
                curpic.h = picbmp.Height;

                // An existing sub picture supplies the sub size, and a missing one is created as a
                // copy of the main image with the same size. An empty or null path2 leaves the sub
                // size 0.
                if (File.Exists(path2) && path2 != null && path2 != "")
                {
                    Bitmap picbmp2 = getBitmap(path2);
                    curpic.sub_w = picbmp2.Width;
                    curpic.sub_h = picbmp2.Height;
                    picbmp2.Dispose();
                }
                else if (path2 != null && path2 != "")
                {
                    picbmp.Save(path2);
                    curpic.sub_w = picbmp.Width;
                    curpic.sub_h = picbmp.Height;
                }

                picbmp.Dispose();
            }

            return curpic;
        }

        /// <summary>
        /// 获取小题范围的JSON_SUB_PIC.txt 判分信息
        /// </summary>
        public void GenScopepaper()
        {

            // Writes JSON_SUB_PIC.txt after rescanning title scopes. Each subquestion contributes
            // up to four box entries, one per area in its StaticPara.TitScopeStr scope string, and
            // repeated pages of the same number are removed. Any error is only logged.
            try
            {
                Encoding utf8_nobom = new UTF8Encoding(false); //use utf-8 without bom sign


                string path = StaticPara.saveFolder + "JSON_SUB_PIC.txt";

                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                using (StreamWriter sw2 = new StreamWriter(path, false, utf8_nobom))
                {
                    ScanDoc scanDoc = null;
                    scanDoc = new ScanDoc();
                    scanDoc.GetTitScope(BaseModule.wddoc, 3);

                    List<PicQuesJson>[] questions = new List<PicQuesJson>[1];

                    List<PicSecJson> sections = new List<PicSecJson>();
                    PicSecJson Wrapper;
                    PicTitJson Wrapper2 = new PicTitJson();

                    for (int pageInd = 0; pageInd < 1; pageInd++)
                    {
                        //used to view the number of paper
                        questions[pageInd] = new List<PicQuesJson>();
                    }

                    foreach (SubTitInfo childTit in StaticPara.subTitLst)
                    {
                        string[] markAreas;
                        List<int> axisList = new List<int>();
                        string outTit = "";
                        string range_axis = "";
                        string childTitName = "";

                        //卷首 语 不存在 小题 坐标框
                        if (childTit.tit1tit2seri.Split('.')[0] == "0")
                        {
                            continue;
                        }
                        else
                        {
                            string totalJson = childTit.tit1tit2seri;

                            // Three-part numbers of types 4000–6000, 0, 6005 and 6010 take areas
                            // from the parent's scope and the sub box from their own. All others
                            // take the parent's areas: 6005 and 6010 also get a sub box from
                            // number + ".1", and in ppmode 0 the number is shortened to its
                            // parent.
                            if (totalJson.Split('.').Count() == 3 && (s_Between(childTit.type, 4000, 6000) || childTit.type == 0 || childTit.type == 6005 || childTit.type == 6010))
                            {

                                outTit = totalJson.Split('.')[0] + "." + totalJson.Split('.')[1];
                                // Spaces become commas, so the scope string splits into fields.
                                // Field 1 is checked by the StartsWith tests below, and areas
                                // follow in groups of five from index 2.
                                range_axis = StaticPara.TitScopeStr[outTit].Replace(' ', ',');
                                childTitName = StaticPara.TitScopeStr[totalJson].Replace(' ', ',');
                            }
                            else
                            {
                                range_axis = StaticPara.TitScopeStr[totalJson.Split('.')[0] + "." + totalJson.Split('.')[1]].Replace(' ', ',');

                                childTitName = "";

                                if (childTit.type == 6005 || childTit.type == 6010)
                                {
                                    childTitName = StaticPara.TitScopeStr[totalJson + ".1"].Replace(' ', ',');
                                }
                                else if (RibbonX.ppmode == 0)
                                {
                                    totalJson = totalJson.Split('.')[0] + "." + totalJson.Split('.')[1];
                                }
                            }

                            markAreas = range_axis.Split(',');

                            int labelPage = 0;
                            if (childTit.type == 6005 || childTit.type == 6010)
                            {
                          
                                questions[labelPage].Add(WriteJsonObj(markAreas, childTitName.Split(','), 0, totalJson, childTit.type));

                            }
                            else
                            {
                                questions[labelPage].Add(WriteJsonObj(markAreas, markAreas, 0, totalJson, childTit.type));

                            }

                            // A second area at offset 5 is added unless field 1 starts with "1", a
                            // third at offset 10 unless it starts with "2", and a fourth at offset
                            // 15 unless it starts with "3".
                            if (!(range_axis.StartsWith(",1")))
                            {
                                if (RibbonX.ppmode != 1)
                                {
                                    // labelPage is the area's page divided by PgCircle, except in
                                    // ppmode 1, where it keeps its previous value.
                                    labelPage = int.Parse(markAreas[7]) / (StaticPara.PgCircle);
                                }
                                



                                if (childTit.type == 6005 || childTit.type == 6010)
                                {
                                    questions[labelPage].Add(WriteJsonObj(markAreas, childTitName.Split(','), 5, totalJson, childTit.type));
                                }
                                else
                                {
                                    questions[labelPage].Add(WriteJsonObj(markAreas, markAreas, 5, totalJson, childTit.type));
                                }

                                if (!(range_axis.StartsWith(",2")))
                                {
                                    if (RibbonX.ppmode != 1)
                                    {
                                        labelPage = int.Parse(markAreas[12]) / (StaticPara.PgCircle);
                                    }

                                    questions[labelPage].Add(WriteJsonObj(markAreas, markAreas, 10, totalJson, childTit.type));

                                    if (!(range_axis.StartsWith(",3")))
                                    {
                                        if (RibbonX.ppmode != 1)
                                        {
                                            labelPage = int.Parse(markAreas[17]) / (StaticPara.PgCircle);
                                        }
                                        questions[labelPage].Add(WriteJsonObj(markAreas, markAreas, 15, totalJson, childTit.type));
                                    }
                                }

                            }

                            // 清理重复的小题图片
                            List<string> outs = new List<string>();
                            // Entries with this number on an already seen page are removed,
                            // keeping the first one per page.
                            for (int i = 0; i < questions[labelPage].Count(); i++)
                            {
                                if (questions[labelPage][i].number == totalJson)
                                {
                                    // repeat
                                    if (outs.IndexOf(questions[labelPage][i].page) == -1)
                                    {
                                        outs.Add(questions[labelPage][i].page);
                                    }
                                    else
                                    {
                                        // repeated remove
                                        questions[labelPage].RemoveAt(i);
                                        i--;
                                    }
                                }
                            }
                        }
                    }

                    Wrapper = new PicSecJson();
                    Wrapper.section = 0;
                    Wrapper.questions = questions[0];
                    sections.Add(Wrapper);

                    Wrapper2.uuid = StaticPara.qrID;
                    Wrapper2.sections = sections;

                    string outJson = JsonHelper.ToJsJson(Wrapper2);

                    sw2.WriteLine(outJson);
                }
            }

            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);

            }

        }

        public bool SaveFiles(bool split = false)
        {

            // Moves the cursor to the end of the document (unit 6 is wdStory) and marks the spot
            // with bookmark "end" before rendering.
            BaseModule.RefreshWord();
            Word.Selection select = BaseModule.wdapp.Selection;
            object missingValue = Type.Missing;
            object value = 6;
            select.EndKey(ref value, ref missingValue);
            BaseModule.InsertBkMk("end", BaseModule.wddoc);
            RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Remind, "准备数据 . . .", System.Drawing.Color.Black);

            //是否分割页面
            BaseModule.basePage = new Base_PageSetup(StaticPara.split, true);

            {
                // SaveOnePDF renders the paper with the split setting. When it fails, nothing else
                // is saved and false is returned.
                if (!SaveOnePDF(StaticPara.qrID, "", StaticPara.saveFolder,
                    StaticPara.PaperNum, BaseModule.wddoc, StaticPara.split))
                {
                    return false;
                }


                StaticPara.UpdateProBar();
                BaseModule.Delay(10);

                //另存一份

                Word.Document zipdoc = BaseModule.wddoc;

                // A copy in Word XML format, named after qrID, goes to the temp folder.
                object filename = StaticPara.tempFolder + StaticPara.qrID;

                object fileformat = Word.WdSaveFormat.wdFormatXMLDocument;

                //~Just for Change the doc format to zip
                object issave = false;
                object password = "";
                object writepassword = false;
                object embedfonts = "";
                object zerosomething1 = false;
                object zerosomething2 = false;
                object zerosomething3 = false;
                object zerosomething4 = false;
                object isproOpen = false;

                object miss = System.Type.Missing;
                object miss2 = System.Type.Missing;
                object miss3 = System.Type.Missing;
                object miss4 = System.Type.Missing;
                object miss5 = System.Type.Missing;

                object COMPA = Word.WdCompatibilityMode.wdWord2010;

                // Arguments bind by position, so the local names need not match the Word
                // parameters they fill; the last one sets Word 2010 compatibility mode. After
                // SaveAs2 the open document is the new file.
                zipdoc.SaveAs2(
                    ref filename,
                    ref fileformat,
                    ref issave,
                    ref password,
                    ref writepassword,
                    ref embedfonts,
                    ref zerosomething1,
                    ref zerosomething2,
                    ref zerosomething3,
                    ref zerosomething4,
                    ref isproOpen,
                    ref miss, ref miss2, ref miss3, ref miss4, ref miss5, ref COMPA);//save as xml doc type



                // The view is reset to print layout with formatting marks hidden and no split
                // pane, then screen updating is switched off.
                BaseModule.wdapp.ActiveWindow.ActivePane.View.ShowAll = false;
                BaseModule.wdapp.ActiveWindow.View.SplitSpecial = Word.WdSpecialPane.wdPaneNone;
                BaseModule.wdapp.ActiveWindow.ActivePane.View.Type = Word.WdViewType.wdPrintView;
                BaseModule.wdapp.ActiveWindow.View.Type = Word.WdViewType.wdPrintView;
                ThisAddIn.log.WirteLog(MessageType.Pass, "重新打开保存的文档, 设置为打印视图.", System.Reflection.MethodBase.GetCurrentMethod().Name);

                BaseModule.wdapp.ScreenRefresh();
                BaseModule.wdapp.ScreenUpdating = false;

                StaticPara.UpdateProBar();

                BaseModule.Delay(10);

                return true;
            }

        }

        /// <summary>
        /// 生成卡面完整流程卡号、科目信息、大题 & 答题卡
        /// </summary>
        /// <returns></returns>
        public bool GenJsonFlowCtrl()
        {
            //3.生成Json文件
            InsertScope intsert = new InsertScope();
            // Runs the JSON steps for the current ppmode. When the next button reads 确认导出, it also
            // verifies the page images, recalibrates and checks ScanDraw's message. In ppmode 0,
            // GenCardPicAxisJson runs after GenScopeJson, which overwrites JSON_PIC_CARD.txt, so
            // the card file written last is the one kept.
            ScanCardDoc scanCard = new ScanCardDoc();
            BaseModule.RefreshWord();
            BaseModule.wddoc.ActiveWindow.View.Zoom.Percentage = 100;//穿孔本的卡面布局在页面居中模式下会乱，将视图缩放到100%
            BaseModule.wddoc.Range().Select();
            BaseModule.wdapp.Selection.HomeKey();

            ReSavePaper reSave = new ReSavePaper();

            if (RibbonX.ppmode == 0)
            {
                reSave.ReSavePaperJson(false);
                try
                {
                    // A false result from ScanPaper ends the flow, but an exception there is only
                    // logged and the JSON steps still run.
                    if (!scanCard.ScanPaper())
                    {
                        return false;
                    }
                }

                catch (Exception ex)
                {
                    ThisAddIn.log.WirteLog(MessageType.Pass, "扫描判分格和题目范围出错：" + ex, System.Reflection.MethodBase.GetCurrentMethod().Name);

                }

                StaticPara.UpdateProBar();

                if (!GenCardScoreAxisJson())
                {
                    return false;
                }
                GenScopeJson();




                StaticPara.UpdateProBar();

                if (!GenCardPicAxisJson()) return false;
                StaticPara.UpdateProBar();
            }
            else
            {
                #region 沿用之前的 方式
                try
                {
                    // The last paragraph gets exactly 0.7 pt line spacing, and failures are
                    // ignored.
                    Word.Selection tmpselection = BaseModule.wdapp.Selection;
                    tmpselection.EndKey(Word.WdUnits.wdStory, System.Type.Missing);
                    BaseModule.wdapp.Selection.ParagraphFormat.LineSpacingRule =
                        Word.WdLineSpacing.wdLineSpaceExactly;
                    BaseModule.wdapp.Selection.ParagraphFormat.LineSpacing = 0.7f;
                }
                catch
                {

                }
                if ( RibbonX.ppmode == 1)
                {
                    BaseModule.wddoc.ActiveWindow.View.Zoom.Percentage = 100;//穿孔本的卡面布局在页面居中模式下会乱，将视图缩放到100%

                    BaseModule.Delay(10);

                    StaticPara.UpdateProBar();
                    #region  generate the score axis configuration
                    StaticPara.UpdateProBar();
                    GenScopeJson(); // 题目判分获取模块
                    StaticPara.UpdateProBar();

                    #endregion                   

                    BaseModule.RefreshWord();
                }



                //判分确认保存之后
                if (RibbonX.uc_Main.btn_nxt.Text == "确认导出" || RibbonX.uc_Main.btn_nxt.Text == "重新导出")
                {
                    // After scoring is confirmed, the card is scanned (mode 0 when PgCircle is 6,
                    // else 3), and JSON.txt and JSON_PIC_CARD.txt are regenerated.
                    try
                    {
                        if (!scanCard.ScanCard(StaticPara.PgCircle == 6 ? 0 : 3, StaticPara.split))
                        {
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        ThisAddIn.log.WirteLog(MessageType.Pass, "扫描判分格和题目范围出错：" + ex, System.Reflection.MethodBase.GetCurrentMethod().Name);

                    }


                    StaticPara.UpdateProBar();
                    #region 重新生成 score axis
                    if (! GenCardScoreAxisJson())
                    {
                        return false;
                    }
                    #endregion
                    
                    StaticPara.UpdateProBar();
                    if (!GenCardPicAxisJson()) return false;
                }




                StaticPara.UpdateProBar();

                #endregion
            }


            #region 点击 确认导出
            if (RibbonX.uc_Main.btn_nxt.Text == "确认导出")
            {
                // Missing page images stop the export before recalibration.
                if (!CheckPic(StaticPara.split))
                {
                    return false;
                }


                AxisReCalibrate();


                ScanDraw scanDraw = new ScanDraw();
                // ScanDraw reports problems through msg after construction, and any text ends the
                // flow with an error.
                if (scanDraw.msg != "")
                {
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, 
                        scanDraw.msg + "请检查试卷内容！" + "\n返回上一步重试",
                        System.Drawing.Color.Black);
                    return false;
                }

            }
            #endregion
            return true;
        }


        /// <summary>
        /// 检查图片是否缺失
        /// </summary>
        /// <returns></returns>
        public bool CheckPic(bool split)
        {
            // Names of PNGs starting with qrID are cut at the first dot so they can be matched to
            // "<qrID>_<paper>_<page>". The empty test below counts all PNGs, matching or not.
            string[] allFiles = Directory.GetFiles(StaticPara.saveFolder,
                "*.png", SearchOption.TopDirectoryOnly);

            for (int i = 0; i < allFiles.Count(); i++)
            {
                string str = Path.GetFileName(allFiles[i]);
                if (str.StartsWith(StaticPara.qrID))
                {
                    allFiles[i] = str.Split('.')[0];
                }
            }

            if (allFiles.Count() == 0)
            {
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error,
                    "试卷相关图片生成失败！" + "\n请返回上一步重试",
                    System.Drawing.Color.Black);
                return false;
            }
 
            int howCircle = 0;

            // Images per paper: 2 when PgCircle is 6, or when it is 4 and unsplit; otherwise
            // PgCircle.
            if (StaticPara.PgCircle == 6 || (StaticPara.PgCircle == 4 && !split))
            {
                howCircle = 2;
            }
            else
            {
                howCircle = StaticPara.PgCircle;
            }

            BaseModule.wddoc.Range(Missing.Value, Missing.Value).Select();
            BaseModule.wdapp.Selection.EndKey();
            // The last page number divided by half of PgCircle limits how many images are
            // required. Example: PgCircle 4, unsplit, two papers and eight pages give endPage 4,
            // requiring _0_0, _0_1, _1_0 and _1_1.
            int endPage = BaseModule.wdapp.Selection.Information[Word.WdInformation.wdActiveEndPageNumber];
            endPage /= (StaticPara.PgCircle / 2);

            for (int i = 0; i < StaticPara.PaperNum; i++)
            {
                for (int j = 0; j < howCircle && i * howCircle + j < endPage; j++)
                {
                    if (!allFiles.Contains(StaticPara.qrID + "_" + i + "_" + j))
                    {
                        RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "第" + (i + 1) + "份" + (j + 1) + "页未生成图片！" + "\n请返回上一步重试",
                                System.Drawing.Color.Black);
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
