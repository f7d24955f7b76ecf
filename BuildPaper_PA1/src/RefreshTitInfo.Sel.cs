/*
 * Builds the answer-card grid for one level-1 question section in the active Word document. The
 * grid is a titled, bordered table of question numbers and bracketed option marks, and the first
 * mark of each placed question gets a bookmark named from the section and question number.
 * InsertSel lays choice questions out across rows, with a number cell followed by option cells,
 * and lays judgement questions out as number/true/false triples. InsertSelLength stacks each
 * choice question's options down a column, in five-question blocks separated by narrow gap
 * columns. Both methods read the section from StaticPara.TitInfoDict, take sub-questions from
 * FindSubTitList, write the heading through AddTit1Name, insert the table at the current selection
 * and leave the cursor after it, then hand the section to LookSelBlkSco, which runs LookCardSco
 * per sub-question unless online marking skips the section type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Office.Interop.Word;

using Word = Microsoft.Office.Interop.Word;
using System.Drawing;

namespace BuildPaper_PA1
{
    public partial class RefreshTitInfo : BaseModule
    {
        /// <summary>
        /// 插入选择题
        /// </summary>
        /// <param name="titsty"></param>
        /// <param name="tit1num">单元号</param>
        /// <param name="ctl"></param>
        private void InsertSel(int titsty, int tit1num, int ctl)
        {
            // Any exception is caught at the end and only logged, so a failure leaves whatever
            // part of the table was already inserted in the document and the method returns
            // normally.
            try
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "插入选择题或判断题", MethodInfo.GetCurrentMethod().Name);
                // Most of these defaults are replaced below: cols becomes the sub-question count,
                // rows and tabCol are recomputed from the question type, and ansnums is reset from
                // the section and then per question.
                int cols = 1;//每行的列数
                int rows = 0;//表格的行数
                int tabCol = 20;//表格的总列数
                int ansnums = 4;//选项个数
                int maxLen = 20;//自动横向排列时每行最大题数
                int numZym = 6;//每页列数

                // The option letter is later substituted for the "A" in this template; the spaced
                // form goes with the 6-point option font when SelFontSize is 0, the tight form
                // with 10-point.
                string splFont = (StaticPara.SelFontSize == 0) ? "[ A ]" : "[A]";
                float stemFont =  (StaticPara.SelFontSize == 0) ? 6 : 10;

                //SP卷字号为小5，每页最大题数、最大横向排列题数变小，改为15题和5列
                if (StaticPara.PgCircle == 6) // SP卷
                {
                    // With PgCircle 6 a choice row holds at most 15 columns and a judgement row 5
                    // triples, which changes every width, row count and wrap point derived below.
                    maxLen = 15;
                    numZym =5;
                }
                TitInfo titinfo = StaticPara.TitInfoDict[tit1num];

                //新建子题字典，提取所以选择题
                Dictionary<string, SubTitInfo> subDict = this.FindSubTitList(tit1num, true);
                //获取作答区子目录列表总数（不包含哪一个1级题头）
                cols = subDict.Count - 1;

                //判断题目排列是否纵向排列
                bool seldirection = titinfo.seldirection == 2;

                ThisAddIn.log.WirteLog(MessageType.Pass, "开始插入：" + tit1num + "\t" + titinfo.totscores + "\t" + titsty, MethodInfo.GetCurrentMethod().Name);
                //填写大标题
                string nameword = "";
                // Judgement sections (titsty tested against 2000 and 3000) get a heading that also
                // names the true and false marks from StaticPara.JudAns; other sections show only
                // the total score.
                if (s_Between(titsty, 2000, 3000))
                {
                    nameword = "（" + StaticPara.JudAns[true] + "表示正确，" + StaticPara.JudAns[false] + "表示错误）" +
                        "（共" + titinfo.totscores + "分）";
                }
                else
                {
                    nameword = "（共" + titinfo.totscores + "分）";
                }
                // The header entry goes to AddTit1Name and is then removed, so every later index
                // into subDict or subTitInfos reaches real sub-questions only.
                AddTit1Name(subDict["0." + tit1num], nameword, tit1num);
                subDict.Remove("0." + tit1num);

                // Each entry is one block of up to five consecutive sub-questions: the key is the
                // largest option count in the block, the value holds their tit1tit2seri strings,
                // with null in unused slots.
                List<KeyValuePair<int, string[]>> list = new List<KeyValuePair<int, string[]>>();
                //将字典读取到列表中；

                List<SubTitInfo> subTitInfos = subDict.Values.ToList();

                //作答区子目录总列数 
                int tableSubTitCols = 0;

                // j counts the grid columns the current band of blocks has used, and rows grows by
                // 5 per new band; this rows value survives only for the seldirection 2 choice
                // layout, because the other cases recompute it below.
                int j = 5;
                //总行数
                rows = 5;

                // Steps through subTitInfos five at a time: the inner loop leaves w one past the
                // block, and w-- plus the loop's own i++ make i the first index of the next block.
                // With 12 sub-questions the blocks cover indices 0-4, 5-9 and 10-11.
                for (int i = 0; i < subDict.Count(); i++)
                {
                    //作答区子目录列数
                    int w = i;
                    //作答区子目录列数
                    int cols1 = subTitInfos[i].selcount;
                    //横排时, 暂存的列数中的最大值提取出来用于计算行数
                    string[] strarr = new string[5];
                    for (; w < i + 5 && w < subTitInfos.Count; w++)
                    {
                        strarr[w - i] = subTitInfos[w].tit1tit2seri;
                        if (subTitInfos[w].selcount > cols1)
                        {
                            cols1 = subTitInfos[w].selcount;
                        }
                    }

                    // tableSubTitCols ends as the largest option count of any sub-question; it
                    // sets how many questions fit per row and how far column-by-column filling
                    // jumps.
                    if (tableSubTitCols < cols1)
                    {
                        tableSubTitCols = cols1;
                    }

                    list.Add(new KeyValuePair<int, string[]>(cols1, strarr));

                    // A block needs cols1 option columns plus one number column. With maxLen 20
                    // and four options per block, j goes 5, 10, 15, 20, then 20+5 exceeds 20, so j
                    // resets to 0 and rows becomes 10.
                    if (j + cols1 + 1 > maxLen)
                    {
                        j = 0;
                        rows =rows+ 5;
                    }
                    else
                    {
                        j = j + cols1 + 1;
                    }

                    w--;
                    i = w;
                }

                // In ppmode 1 the section's charnums is overwritten with the option count of the
                // first remaining sub-question.
                if (RibbonX.ppmode == 1)
                    titinfo.charnums = subDict.ElementAt(0).Value.selcount;

                ansnums = titinfo.charnums;
                // Judgement rows are cols divided by numZym, rounded up: 13 questions at 6 triples
                // per row give (int)(12.5/6)+1 = 3 rows, 12 questions give (int)(11.5/6)+1 = 2.
                if (s_Between(titsty, 2000, 3000))
                    rows = (int)((cols - 0.5) / numZym) + 1;
                else
                {
                    if (seldirection == false)
                    {
                        // The integer maxLen/(tableSubTitCols+1) is the number of questions per
                        // row, and cols is divided by it, rounded up. With maxLen 20 and four
                        // options that is 4 per row, so 10 questions need (int)(9.5/4)+1 = 3 rows.
                        rows = (int)((cols - 0.5) / (maxLen / (tableSubTitCols + 1))) + 1;
                    }
                }
                // A judgement table uses three columns per question (number, true, false); a
                // choice table gets (int)(0.8*maxLen+4) columns, which is 20 for maxLen 20 and 16
                // for maxLen 15.
                if (s_Between(titsty, 2000, 3000))
                    tabCol = 3 * numZym;
                else
                    tabCol = (int)(0.8f * maxLen + 4);

                // The table is inserted at the current selection; selecting it and calling
                // MoveRight collapses the cursor to just after the table, so the next inserted
                // content follows it. The bookmark added next spans the whole table and is named
                // from the section number.
                Table ts = wddoc.Tables.Add(wdapp.Selection.Range, rows, tabCol, Type.Missing, Type.Missing);

                //将选区选在整个表格
                ts.Select();
                wdapp.Selection.MoveRight(Type.Missing, Type.Missing, Type.Missing);
                //创建书签
                wddoc.Bookmarks.Add("form_" + tit1num + "_", ts.Range);

                //设置表格样式
                ts.Borders.InsideLineStyle = WdLineStyle.wdLineStyleNone;
                // Only the outer border is drawn, as a single 0.75-point black line; inside lines
                // were turned off just above.
                ts.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
                ts.Borders.OutsideLineWidth = WdLineWidth.wdLineWidth075pt;
                ts.Borders.OutsideColor = WdColor.wdColorBlack;

                //单倍行距
                ts.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                // In each judgement triple the first column (i % 3 == 1) holds the number and is
                // sized from the paper width, or for PgCircle 6 fixed at 0.16*5-0.18 = 0.62 cm;
                // both mark columns are 0.89 cm.
                if (s_Between(titsty, 2000, 3000))//如果题型是判断题
                {
                    for (int i = 1; i <= tabCol; i++)
                    {
                        if (i % 3 == 1)
                        {
                            if (StaticPara.PgCircle != 6)
                                ts.Columns[i].Width = wdapp.CentimetersToPoints((StaticPara.PaperWidth - 10.68f) / 6);
                            else
                                ts.Columns[i].Width = wdapp.CentimetersToPoints(0.16f * numZym - 0.18f);
                        }
                        else
                            ts.Columns[i].Width = wdapp.CentimetersToPoints(0.89f);
                    }
                }
                else //选择题
                {
                    // Choice columns each get a twentieth of the paper width; for PgCircle 6 they
                    // are a fixed 0.77 cm, with the last column narrowed to 0.45 cm.
                    if (StaticPara.PgCircle != 6)
                        ts.Columns.Width = wdapp.CentimetersToPoints(StaticPara.PaperWidth / 20);
                    else
                        ts.Columns.Width = wdapp.CentimetersToPoints(0.77f);

                    if (StaticPara.PgCircle == 6)
                        ts.Columns[ts.Columns.Count].Width = wdapp.CentimetersToPoints(0.45f);
                }

                // With an exact height rule the 0.67 cm rows keep that height whatever text they
                // hold.
                ts.Rows.HeightRule = WdRowHeightRule.wdRowHeightExactly;
                ts.Rows.Height = wdapp.CentimetersToPoints(0.67f);
                //题目向左移动1MM
                ts.Rows.LeftIndent = wdapp.CentimetersToPoints(-0.19f);
                //设置单元格的边距为0mm；
                ts.LeftPadding = 0;
                ts.RightPadding = 0;
                ts.TopPadding = 0;
                ts.BottomPadding = 0;
                //将表格对齐方式改为单元格水平垂直均居中
                ts.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                // Zero padding, centred text, 6-point black Tahoma and no grid snapping form every
                // cell's base format; number and mark cells are restyled one by one below.
                ts.Range.Cells.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;
                ts.Range.ParagraphFormat.DisableLineHeightGrid = 0;//将表格内段落去掉网格
                ts.Range.Font.Size = 6;
                ts.Range.Font.Name = "Tahoma";
                ts.Range.Font.Color = WdColor.wdColorBlack;
                ts.Range.Font.Italic = 0;

                // seldirection1 is true only for seldirection 0 and selects filling across then
                // down; any other value fills down then across.
                bool seldirection1 = (titinfo.seldirection == 0);// True横向 False纵向
                int t = 0;//选择题计数
                if (s_Between(titsty, 2000, 3000))
                { //经判断，如果试题类型是判断题，那么question直接取得该子题的题头。同时添加（对   ）或（√   ）
                    // The loop bounds swap with the layout: row-by-row runs rows outer and numZym
                    // triples inner, column-by-column runs triples outer and rows inner, and ii/jj
                    // map each step back to a table row and triple.
                    int ii_sel, jj_sel;
                    if (seldirection1)
                    {
                        ii_sel = rows;
                        jj_sel = numZym;
                    }
                    else
                    {
                        ii_sel = numZym;
                        jj_sel = rows;
                    }
                    for (int i = 0; i < ii_sel; i++)//行
                    {
                        for (int j1 = 0; j1 < jj_sel; j1++)//列
                        {
                            int ii, jj;
                            if (seldirection1)
                            {
                                ii = i; jj = j1;
                            }
                            else
                            {
                                ii = j1; jj = i;
                            }

                            // Once all cols questions are placed this ends the inner loop, and
                            // every later pass of the outer loop breaks at once, so no empty
                            // triples are written.
                            if (t > cols - 1) { break; }
                            ThisAddIn.log.WirteLog(MessageType.Pass, "判断题：" + t, MethodInfo.GetCurrentMethod().Name);
                            // ElementAt(t) takes questions in the dictionary's enumeration order,
                            // which sets the order of the triples.
                            string question = subDict.ElementAt(t).Value.tit2seri;
                            // For triple jj the number goes in column jj*3+1 and the true and
                            // false marks in jj*3+2 and jj*3+3; for jj 2 that is columns 7, 8 and
                            // 9.
                            ts.Cell(ii + 1, jj * 3 + 1).Range.Text = question;
                            //将题号的格式固定为Calibri,因为题号为数学公式，需要数学字体，改为黑粗体
                            ts.Cell(ii + 1, jj * 3 + 1).Range.Font.Name = "Calibri";
                            ts.Cell(ii + 1, jj * 3 + 1).Range.Font.Size = 7;
                            ts.Cell(ii + 1, jj * 3 + 1).Range.Font.Bold = -1;
                            // The true mark is the template with "A" replaced by
                            // StaticPara.JudAns[true], fitted to 0.45 cm.
                            ts.Cell(ii + 1, jj * 3 + 2).Range.Text = splFont.Replace("A", StaticPara.JudAns[true]);
                            ts.Cell(ii + 1, jj * 3 + 2).Range.Font.Size = stemFont;
                            ts.Cell(ii + 1, jj * 3 + 2).Range.FitTextWidth = wdapp.CentimetersToPoints(0.45f);
                            //为该划线区域添加书签，便于OMR读取
                            ts.Cell(ii + 1, jj * 3 + 2).Select();
                            // HomeKey collapses the selection to the start of the true-mark cell,
                            // so the bookmark added next is an empty point there, named
                            // "j_"+tit1num+"_" plus the question number.
                            wdapp.Selection.HomeKey();
                            wddoc.Bookmarks.Add("j_" + tit1num + "_" + question);

                            ts.Cell(ii + 1, jj * 3 + 3).Range.Text = splFont.Replace("A", StaticPara.JudAns[false]);
                            ts.Cell(ii + 1, jj * 3 + 3).Range.Font.Size = stemFont;
                            ts.Cell(ii + 1, jj * 3 + 3).Range.FitTextWidth = wdapp.CentimetersToPoints(0.45f);
                            t++;//同时题目数增1
                        }
                    }

                }
                else
                {
                    //填写表格
                    int i = 1; int j2 = 1;
                    // i and j2 are the 1-based row and column of the current number cell. An error
                    // while filling is logged here, and the method still goes on to the spacer
                    // rows and LookSelBlkSco.
                    try
                    {
                        // Banded layout (seldirection 2): each block stacks its questions down
                        // consecutive rows, and blocks sit side by side until the next would pass
                        // maxLen, then a band five rows lower starts at column 1.
                        if (seldirection)
                        {
                            foreach (KeyValuePair<int, string[]> kp in list)
                            {
                                // With four options and maxLen 20, blocks start at columns 1, 6,
                                // 11 and 16; the next would start at 21, and 21+4 exceeds 20, so
                                // it moves five rows down to column 1.
                                if (j2 + kp.Key > maxLen)//如果列数加上该子目录下的最大列数大于最大列数
                                {
                                    i += 5;//行数增5
                                    j2 = 1;//重置列数
                                    //如果加上该位置5行后行数大于表格行数

                                    if (i > ts.Rows.Count)
                                    {
                                        // Selecting a cell in the last existing row and inserting
                                        // below it appends one row, so row i exists before it is
                                        // written.
                                        ts.Cell(i - 1, 1).Select();
                                        wdapp.Selection.InsertRowsBelow(1);//则在表格下方插入1行
                                    }
                                }
                                foreach (string s in kp.Value)
                                {
                                    // A null slot marks the end of a short final block.
                                    if (s == null)
                                        break;

                                    // Blocks hold tit1tit2seri values, which are used here as
                                    // subDict keys; tit2seri is the number shown in the cell.
                                    string question = subDict[s].tit2seri;


                                    ts.Cell(i, j2).Range.Text = question;
                                    ts.Cell(i, j2).Range.Font.Name = "Calibri";
                                    ts.Cell(i, j2).Range.Font.Bold = -1;
                                    ts.Cell(i, j2).Range.Font.Size = 7;
                                    // The first option cell shows the template with its own "A",
                                    // so the option loop starts at k = 1 and writes SelAns[k] from
                                    // column j2+2 on; a question with selcount 4 uses columns j2
                                    // to j2+4.
                                    ts.Cell(i, j2 + 1).Range.Text = splFont;
                                    ts.Cell(i, j2 + 1).Range.Font.Size = stemFont;
                                    ts.Cell(i, j2 + 1).Range.FitTextWidth = wdapp.CentimetersToPoints(0.45f);
                                    ts.Cell(i, j2 + 1).Range.Select();

                                    wdapp.Selection.HomeKey();
                                    wddoc.Bookmarks.Add("j_" + tit1num + "_" + question);
                                    for (int k = 1; k < subDict[s].selcount; k++)
                                    {
                                        ts.Cell(i, j2 + 1 + k).Range.Text = splFont.Replace('A', SelAns[k]);
                                        ts.Cell(i, j2 + 1 + k).Range.Font.Size = stemFont;
                                        ts.Cell(i, j2 + 1 + k).Range.FitTextWidth = wdapp.CentimetersToPoints(0.45f);
                                    }
                                    // Moving one row down puts the block's next question under
                                    // this one, and a row is appended if the table is too short.
                                    i += 1;

                                    if (i > ts.Rows.Count)
                                    {
                                        ts.Cell(i - 1, 1).Select();
                                        wdapp.Selection.InsertRowsBelow(1);//则在表格下方插入1行
                                    }
                                }
                                // The column then moves past the block's widest question plus its
                                // number column, and i returns to the band's top row, five rows
                                // up, which matches the five rows a full block descends.
                                j2 = j2 + kp.Key + 1;
                                i -= 5;
                            }
                        }
                        else
                        {
                            // The other layouts take questions one at a time from subDict in
                            // enumeration order, using each question's own option count.
                            for (int s = 0; s < cols; s++)//作答区的大题
                            {
                                string question = subDict.ElementAt(s).Value.tit2seri;//获取作答区子题题头

                                ansnums = subDict.ElementAt(s).Value.selcount;//获取选项数目

                                if (seldirection1)
                                {
                                    // A question needs ansnums+1 columns from j2, so it wraps when
                                    // j2+ansnums passes maxLen. At maxLen 20 with four options,
                                    // questions start at 1, 6, 11 and 16 (16+4 = 20 still fits),
                                    // and the fifth goes to the next row.
                                    if (j2 + ansnums > maxLen)//如果列数加上该子目录下的选项数大于最大列数
                                    {
                                        i += 1;//行数增1
                                        j2 = 1;//重置列数
                                        //如果加上该位置1行后行数大于表格行数
                                        if (i > ts.Rows.Count)
                                        {
                                            ts.Cell(i - 1, 1).Select();
                                            wdapp.Selection.InsertRowsBelow(1);//则在表格下方插入1行
                                        }
                                    }
                                }
                                else
                                {
                                    // When i passes the last row, filling returns to row 1 in a
                                    // column band tableSubTitCols+1 columns further right, which
                                    // is wide enough for the question with the most options.
                                    if (i > ts.Rows.Count)//如果加上该位置1行后行数大于表格行数
                                    {
                                        i = 1;//行数重置
                                        j2 = j2 + tableSubTitCols + 1;//列数增加表格作答区子目录最大列数的总和
                                    }
                                }

                                ts.Cell(i, j2).Range.Text = question;
                                ts.Cell(i, j2).Range.Font.Name = "Calibri";
                                ts.Cell(i, j2).Range.Font.Bold = -1;
                                ts.Cell(i, j2).Range.Font.Size = 7;
                                ts.Cell(i, j2 + 1).Range.Text = splFont;
                                ts.Cell(i, j2 + 1).Range.Font.Size = stemFont;
                                ts.Cell(i, j2 + 1).Range.FitTextWidth = wdapp.CentimetersToPoints(0.45f);
                                // The bookmark goes at the start of the first option cell, as in
                                // the banded layout.
                                ts.Cell(i, j2 + 1).Range.Select();

                                //末尾插入书签，
                                wdapp.Selection.HomeKey();
                                //添加书签的位置导致该字母会在书签之外，所以要提前定位前面，如果不在同一列，则该划线区域会错乱
                                wddoc.Bookmarks.Add("j_" + tit1num + "_" + question);

                                for (int k = 1; k < ansnums; k++)
                                {
                                    ts.Cell(i, j2 + 1 + k).Range.Text = splFont.Replace('A', SelAns[k]);
                                    ts.Cell(i, j2 + 1 + k).Range.Font.Size = stemFont;
                                    ts.Cell(i, j2 + 1 + k).Range.FitTextWidth = wdapp.CentimetersToPoints(0.45f);
                                }

                                // Row-by-row filling steps past this question's number and option
                                // columns; column-by-column filling moves one row down.
                                if (seldirection1)
                                {
                                    j2 = j2 + ansnums + 1;
                                }
                                else
                                {
                                    i += 1;//行数增1
                                }
                            }
                        }

                        //删除首列为空的行
                        for (int r = ts.Rows.Count; r > 0; r--)
                        {
                            // Rows are checked from the last one upward, so a deletion never
                            // shifts a row still to be checked. Word cell text ends in a paragraph
                            // mark and end-of-cell marker, so the text before the first '\r' is
                            // the content; an empty first cell deletes the row.
                            ts.Cell(r, 1).Range.Select();
                            if (string.IsNullOrEmpty(wdapp.Selection.Text.Split('\r')[0]))
                                ts.Rows[r].Delete();
                        }

                    }
                    catch (Exception e)
                    {
                        // The logged error leaves the table as filled so far.
                        ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodInfo.GetCurrentMethod().Name);
                    }

                }
                //插入试题结尾处的空白行
                int tnum = 5;
                //通过该题填写的行数，大概计算每间隔5行划分开
                while (tnum <= ts.Rows.Count - 5)
                {
                    // A 0.1 cm row goes after every fifth row to split the grid into bands, and
                    // tnum moves by 6 because each insertion adds a row. The bound is rechecked
                    // against the growing count: 15 rows get spacers after rows 5 and 11 and end
                    // with 17 rows.
                    ts.Rows[tnum].Select();
                    wdapp.Selection.InsertRowsBelow(1);
                    ts.Rows[tnum + 1].Height = wdapp.CentimetersToPoints(0.1f);
                    tnum += 6;
                }

                //题目向左移动1MM
                ts.Rows.LeftIndent = wdapp.CentimetersToPoints(-0.19f);

                // LookSelBlkSco receives a new dictionary from FindSubTitList(tit1num, false), not
                // the subDict trimmed above.
                LookSelBlkSco(tit1num, this.FindSubTitList(tit1num, false));
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, e.ToString(), MethodInfo.GetCurrentMethod().Name);
            }
        }

        private void InsertSelLength(int titsty, int tit1num, int ctl)
        {
            // The heading, grouping, judgement grid and final scoring step match InsertSel; choice
            // questions instead run down columns, with the number on top and one option per row
            // below.
            try
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "插入纵向选择题或判断题", MethodInfo.GetCurrentMethod().Name);
                int cols = 1;//每行的列数
                int rows = 0;//表格的行数
                int tabCol = 20;//表格的总列数
                int ansnums = 4;//选项个数
                int maxLen = 20;//自动横向排列时每行最大题数
                int numZym = 6;//每页列数

                string splFont = (StaticPara.SelFontSize == 0) ? "[ A ]" : "[A]";
                float stemFont = (StaticPara.SelFontSize == 0) ? 6 : 10;

                //SP卷字号为小5，每页最大题数、最大横向排列题数变小，改为15题和5列
                if (StaticPara.PgCircle == 6) // SP卷
                {
                    maxLen = 15;
                    numZym = 5;
                }

                // Here seldirection is true for value 0, the same test as seldirection1, and only
                // that value places choice questions in the table.
                TitInfo titinfo = StaticPara.TitInfoDict[tit1num];
                //新建子题字典，提取所以选择题
                Dictionary<string, SubTitInfo> subDict = this.FindSubTitList(tit1num, true);
                //获取作答区子目录列表总数（不包含哪一个1级题头）
                cols = subDict.Count - 1;

                //判断题目排列是否纵向排列
                bool seldirection = titinfo.seldirection == 0;

                ThisAddIn.log.WirteLog(MessageType.Pass, "开始插入：" + tit1num + "\t" + titinfo.totscores + "\t" + titsty, MethodInfo.GetCurrentMethod().Name);
                //填写大标题
                string nameword = "";
                if (s_Between(titsty, 2000, 3000))
                {
                    nameword = "（" + StaticPara.JudAns[true] + "表示正确，" + StaticPara.JudAns[false] + "表示错误）" +
                        "（共" + titinfo.totscores + "分）";
                }
                else
                {
                    nameword = "（共" + titinfo.totscores + "分）";
                }
                AddTit1Name(subDict["0." + tit1num], nameword, tit1num);
                subDict.Remove("0." + tit1num);

                List<KeyValuePair<int, string[]>> list = new List<KeyValuePair<int, string[]>>();
                //将字典读取到列表中；

                List<SubTitInfo> subTitInfos = subDict.Values.ToList();

                //作答区子目录总列数
                int tableSubTitCols = 0;

                //总行数
                rows = titinfo.charnums + 1;
                // rows starts at charnums+1, one number row plus one row per option, enough for
                // one band; the grouping below is InsertSel's five-at-a-time pass without band
                // counting.
                for (int i = 0; i < subDict.Count(); i++)
                {
                    //作答区子目录列数
                    int w = i;
                    //作答区子目录列数
                    int cols1 = subTitInfos[i].selcount;
                    //横排时, 暂存的列数中的最大值提取出来用于计算行数
                    string[] strarr = new string[5];
                    for (; w < i + 5 && w < subTitInfos.Count; w++)
                    {
                        strarr[w - i] = subTitInfos[w].tit1tit2seri;
                        if (subTitInfos[w].selcount > cols1)
                        {
                            cols1 = subTitInfos[w].selcount;
                        }
                    }

                    if (tableSubTitCols < cols1)
                    {
                        tableSubTitCols = cols1;
                    }

                    list.Add(new KeyValuePair<int, string[]>(cols1, strarr));

                    w--;
                    i = w;
                }

                // In ppmode 1 charnums takes the first sub-question's option count, after rows has
                // already used the old value.
                if (RibbonX.ppmode == 1)
                    titinfo.charnums = subDict.ElementAt(0).Value.selcount;

                ansnums = titinfo.charnums;
                if (s_Between(titsty, 2000, 3000))
                    rows = (int)((cols - 0.5) / numZym) + 1;
                else
                {
                   
                    //分栏
                    if (seldirection == false)
                    {
                        // Same rows formula as InsertSel for column-by-column filling.
                        rows = (int)((cols - 0.5) / (maxLen / (tableSubTitCols + 1))) + 1;
                    }

                }
                // The choice tabCol is maxLen + maxLen/5 - 4, which is 20 for maxLen 20 and 14 for
                // maxLen 15; the table gets three more columns than that.
                if (s_Between(titsty, 2000, 3000))
                    tabCol = 3 * numZym;
                else
                    tabCol = maxLen + maxLen / 5 - 4;

                // Three extra columns are added, so choice tables hold blocks of five question
                // columns with one gap column between blocks. With maxLen 20 that gives 23
                // columns, with gaps at 6, 12 and 18; with maxLen 15, 17 columns.
                Table ts = wddoc.Tables.Add(wdapp.Selection.Range, rows, tabCol+3, Type.Missing, Type.Missing);

                //将选区选在整个表格
                ts.Select();
                // Leaves the cursor after the table; the next line bookmarks the whole table.
                wdapp.Selection.MoveRight(Type.Missing, Type.Missing, Type.Missing);
                //创建书签
                wddoc.Bookmarks.Add("form_" + tit1num + "_", ts.Range);

                //设置表格样式
                ts.Borders.InsideLineStyle = WdLineStyle.wdLineStyleNone;
                ts.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
                ts.Borders.OutsideLineWidth = WdLineWidth.wdLineWidth075pt;
                ts.Borders.OutsideColor = WdColor.wdColorBlack;

                //单倍行距
                ts.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                if (s_Between(titsty, 2000, 3000))//如果题型是判断题
                {
                    for (int i = 1; i <= tabCol; i++)
                    {
                        if (i % 3 == 1)
                        {
                            if (StaticPara.PgCircle != 6)
                                ts.Columns[i].Width = wdapp.CentimetersToPoints((StaticPara.PaperWidth - 10.68f) / 6);
                            else
                                ts.Columns[i].Width = wdapp.CentimetersToPoints(0.16f * numZym - 0.18f);
                        }
                        else
                            ts.Columns[i].Width = wdapp.CentimetersToPoints(0.89f);
                    }
                }
                else //选择题
                {
                    //纵向行,纸宽-若干栏宽度 再除以最大列数
                    ts.Columns.Width = wdapp.CentimetersToPoints((StaticPara.PaperWidth - 0.5f * (maxLen / 5 - 1)) / maxLen);

                    // Every column first gets the paper width less 0.5 cm per gap, divided by
                    // maxLen, which is (PaperWidth-1.5)/20 at maxLen 20. Columns 6, 12 and 18
                    // (only 6 and 12 in a 17-column table) are then narrowed to 0.5 cm as gaps.
                    for (int i = 6; i < ts.Columns.Count; i += 6)
                    {
                            ts.Columns[i].Width = wdapp.CentimetersToPoints(0.5f);
                    }

                }

                ts.Rows.HeightRule = WdRowHeightRule.wdRowHeightExactly;
                // Each option has its own row here, and rows are fixed at 0.56 cm.
                ts.Rows.Height = wdapp.CentimetersToPoints(0.56f);
                //题目向左移动1MM
                ts.Rows.LeftIndent = wdapp.CentimetersToPoints(-0.19f);//单元格相对于左页边距慧指文本缩进多少
                //设置单元格的边距为0mm；
                ts.LeftPadding = 0f;
                ts.RightPadding = 0f;
                ts.TopPadding = 0f;
                ts.BottomPadding = 0f;
                //将表格对齐方式改为单元格水平垂直均居中
                ts.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                ts.Range.Cells.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;
                ts.Range.ParagraphFormat.DisableLineHeightGrid = 0;//将表格内段落去掉网格
                ts.Range.Font.Size = 6;
                ts.Range.Font.Name = "Tahoma";
                ts.Range.Font.Color = WdColor.wdColorBlack;
                ts.Range.Font.Italic = 0;


                bool seldirection1 = (titinfo.seldirection == 0);// True横向 False纵向
                int t = 0;//选择题计数
                // The judgement grid is filled as in InsertSel, three columns per question; the
                // three extra table columns stay empty.
                if (s_Between(titsty, 2000, 3000))
                { //经判断，如果试题类型是判断题，那么question直接取得该子题的题头。同时添加（对   ）或（√   ）
                    int ii_sel, jj_sel;
                    if (seldirection1)
                    {
                        ii_sel = rows;
                        jj_sel = numZym;
                    }
                    else
                    {
                        ii_sel = numZym;
                        jj_sel = rows;
                    }
                    for (int i = 0; i < ii_sel; i++)//行
                    {
                        for (int j1 = 0; j1 < jj_sel; j1++)//列
                        {
                            int ii, jj;
                            if (seldirection1)
                            {
                                ii = i; jj = j1;
                            }
                            else
                            {
                                ii = j1; jj = i;
                            }

                            if (t > cols - 1) { break; }
                            ThisAddIn.log.WirteLog(MessageType.Pass, "判断题：" + t, MethodInfo.GetCurrentMethod().Name);
                            string question = subDict.ElementAt(t).Value.tit2seri;
                            ts.Cell(ii + 1, jj * 3 + 1).Range.Text = question;
                            //将题号的格式固定为Calibri,因为题号为数学公式，需要数学字体，改为黑粗体
                            ts.Cell(ii + 1, jj * 3 + 1).Range.Font.Name = "Calibri";
                            ts.Cell(ii + 1, jj * 3 + 1).Range.Font.Size = 7;
                            ts.Cell(ii + 1, jj * 3 + 1).Range.Font.Bold = -1;
                            ts.Cell(ii + 1, jj * 3 + 2).Range.Text = splFont.Replace("A", StaticPara.JudAns[true]);
                            ts.Cell(ii + 1, jj * 3 + 2).Range.Font.Size = stemFont;
                            ts.Cell(ii + 1, jj * 3 + 2).Range.FitTextWidth = wdapp.CentimetersToPoints(0.45f);
                            //为该划线区域添加书签，便于OMR读取
                            ts.Cell(ii + 1, jj * 3 + 2).Select();
                            wdapp.Selection.HomeKey();
                            wddoc.Bookmarks.Add("j_" + tit1num + "_" + question);

                            ts.Cell(ii + 1, jj * 3 + 3).Range.Text = splFont.Replace("A", StaticPara.JudAns[false]);
                            ts.Cell(ii + 1, jj * 3 + 3).Range.Font.Size = stemFont;
                            ts.Cell(ii + 1, jj * 3 + 3).Range.FitTextWidth = wdapp.CentimetersToPoints(0.45f);
                            t++;//同时题目数增1
                        }
                    }

                }
                else
                {
                    //填写表格
                    int i = 1; int j2 = 1;
                    //纵向模式
                    try
                    {
                        // i is the number row of the current band and j2 the current column;
                        // tableSubTitCols is reused as the largest option count seen in the band.
                        if (seldirection)
                        {
                            tableSubTitCols = 0;
                            foreach (KeyValuePair<int, string[]> kp in list)
                            {
                                //新一栏的位置超出了表格行数
                                if (i + kp.Key > ts.Rows.Count)
                                {
                                    //增加行数
                                    ts.Cell(ts.Rows.Count, 1).Select();
                                    // The band reaches row i+kp.Key, so exactly the missing rows
                                    // are appended. With 5 rows and a new band at i = 6 with four
                                    // options, 10 rows are needed and 5 are added.
                                    wdapp.Selection.InsertRowsBelow(i + kp.Key - ts.Rows.Count);
                                    // The band maximum restarts when rows are added and then takes
                                    // this block's key.
                                    tableSubTitCols = 0;
                                }
                                //统计本行各栏选项数的最大值
                                tableSubTitCols = kp.Key > tableSubTitCols ? kp.Key : tableSubTitCols;

                                foreach (string s in kp.Value)
                                {
                                    if (s == null)
                                        break;

                                    string question = subDict[s].tit2seri;

                                    //j2表示表格的列数
                                    ts.Cell(i, j2).Range.Text = question;
                                    ts.Cell(i, j2).Range.Font.Name = "Calibri";
                                    ts.Cell(i, j2).Range.Font.Bold = -1;
                                    ts.Cell(i, j2).Range.Font.Size = 7;

                                    //答案插入处
                                    for (int k = 0; k < subDict[s].selcount; k++)
                                    {
                                        // Options fill rows i+1 to i+selcount in the question's
                                        // column, starting from SelAns[0], since no option shares
                                        // the number cell.
                                        ts.Cell(i + 1 + k, j2).Range.Text = splFont.Replace('A', SelAns[k]);
                                        ts.Cell(i + 1 + k, j2).Range.Font.Size = stemFont;
                                        ts.Cell(i + 1 + k, j2).Range.FitTextWidth = wdapp.CentimetersToPoints(0.45f);
                                    }
                                    // The bookmark is an empty point at the start of the first
                                    // option cell, just below the number.
                                    ts.Cell(i + 1, j2).Select();

                                    wdapp.Selection.HomeKey();

                                    wddoc.Bookmarks.Add("j_" + tit1num + "_" + question);

                                    j2 += 1;//调转到下一小列继续插入栏目
                                }

                                // The extra step leaves one gap column after each block. With 23
                                // columns the blocks take 1-5, 7-11, 13-17 and 19-23, with gaps at
                                // 6, 12 and 18. After the fourth block j2 is 25, so the next band
                                // starts tableSubTitCols+1 rows lower.
                                j2 += 1;
                                if (j2 > ts.Columns.Count)
                                {
                                    j2 = 1;
                                    i = i + tableSubTitCols + 1;//增加行数
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), MethodInfo.GetCurrentMethod().Name);
                    }
                }

                //题目向左移动1MM
                ts.Rows.LeftIndent = wdapp.CentimetersToPoints(-0.19f);

                // Unlike InsertSel, no empty-row deletion or spacer rows are applied before
                // scoring.
                LookSelBlkSco(tit1num, this.FindSubTitList(tit1num, false));
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, e.ToString(), MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Runs LookCardSco on each sub-question of section tit1 in dictionary order. It does
        /// nothing when MarkingStyle is "Online" and the section's tit1type fails the s_Between
        /// test against 2000 and 4000.
        /// </summary>
        public void LookSelBlkSco(int tit1, Dictionary<string, SubTitInfo> subTitDict)
        {
            TitInfo titinfo = StaticPara.TitInfoDict[tit1];

            if (StaticPara.MarkingStyle == "Online" && !s_Between(titinfo.tit1type, 2000, 4000))
                return;

            foreach (SubTitInfo si in subTitDict.Values)
            {
                LookCardSco(si);
            }
        }
    }
}
