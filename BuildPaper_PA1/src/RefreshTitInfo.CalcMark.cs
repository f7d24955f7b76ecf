/*
 * Builds a Word table at the current selection that serves as the scoring board for one
 * sub-question. Its shape depends on the marking style, the question-level score tag, the
 * sub-question type and course, and PgCircle. With score blocks, it counts grid rows per block,
 * creates the table, then writes score values into cells from the bottom-right upward, taking the
 * blocks in reverse order and bookmarking each block. Below the grid, a merged row receives the
 * numbered title, answer space or a writing area, and is bookmarked by names built from tit1 and
 * tit2. A closing pass may add a tip row of marking boxes and lock it with a content control.
 * Nearly every step works through wdapp.Selection, so the order of Select, HomeKey and EndKey
 * calls decides where text and bookmarks land.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    public partial class RefreshTitInfo : BaseModule
    {
        #region 插入评分板
        /// <summary>
        /// The words argument is used only as the line count of the writing area in the course-3
        /// branch. Before calling, theSub.score must parse as a float, or float.Parse throws.
        /// theSub.tit1seri must also be a key of StaticPara.TitInfoDict, because that entry is read
        /// several times.
        /// </summary>
        private void InsertCalcMark1(SubTitInfo theSub, int words = 5)//增加3这种5字计分板
        {
            //不分块（不是每题一块的）
            bool blkless = ((StaticPara.MarkingStyle == "Online" || StaticPara.TitInfoDict[theSub.tit1seri].tit2scotag == 0)
                || (StaticPara.TitInfoDict[theSub.tit1seri].tit2scotag == 2 && s_Between(theSub.type, 4000, 5500)));
            // This starting count matters only on the blkless path. The block loop below
            // overwrites it with each block's own count.
            int blocksum = theSub.scoreLst.Count();//小格数,//没有半格
            int rownum = 0;
            // The default of 16 survives only where no branch resets it. For example, Online
            // marking with a type above 5500 and a course other than 1 or 3 gives a one-row,
            // 16-column table.
            int cellperrow = 16;
            int current = 0;
            float cellwidth = (float)0.9;
            float[] scorelst = theSub.scoreLst;
            int tit1 = theSub.tit1seri;
            string tit2 = theSub.tit2seri;
            // A non-numeric score string makes float.Parse throw here, before any table is
            // created.
            float score = float.Parse(theSub.score);
            if (!blkless)
            {
                // blankstyle stores two entries per block, so the block count is half its length.
                // Integer division ignores an odd trailing entry.
                for (int i = 0; i < theSub.blankstyle.Count() / 2; i++)
                {
                    blocksum = theSub.mutilscoreLst[i].Count();
                    // Each block owns the pair blankstyle[2i], blankstyle[2i+1]. Style 0 always
                    // uses the plain grid. Style 1 uses it only while the block's cap
                    // mutilscostp[i][0] is at most 50 (second entry 0) or 39.5 (second entry 1).
                    // A block capped at 45 with style (1,1) therefore gets the fixed layout below.
                    if ((theSub.blankstyle[2 * i] == 0) ||
                            (theSub.blankstyle[2 * i] == 1 && theSub.blankstyle[2 * i + 1] == 0 && theSub.mutilscostp[i][0] <= 50f) ||
                            (theSub.blankstyle[2 * i] == 1 && theSub.blankstyle[2 * i + 1] == 1 && theSub.mutilscostp[i][0] <= 39.5f))
                    {
                        // Dividing by 10.01 or 16.01 instead of 10 or 16 lets a full row fit
                        // without adding an extra one. For 16 values: 16/16.01 truncates to 0,
                        // plus 1 gives one row. For 17 values: 17/16.01 truncates to 1, plus 1
                        // gives two rows.
                        rownum += (int)(blocksum / (StaticPara.PgCircle == 6 ? 10.01 : 16.01)) + 1;
                    }
                    else
                    {
                        // The fixed layout uses 12 columns only when PgCircle is not 6 and the
                        // block's second style entry is nonzero; otherwise it uses 10.
                        cellperrow = (StaticPara.PgCircle == 6 || theSub.blankstyle[2 * i + 1] == 0) ? 10 : 12;
                        // Fixed-layout rows: one base row, one more when the cap reaches 10, and
                        // one more in the 10-column PgCircle-6 case with second entry 1. A cap of
                        // 45 with style (1,1) and PgCircle 4 gives 12 columns and 1+1+0 = 2 rows.
                        rownum += 1 + (theSub.mutilscostp[i][0] >= 10 ? 1 : 0) +
                            ((cellperrow == 10 && StaticPara.PgCircle == 6 && theSub.blankstyle[2 * i + 1] == 1) ? 1 : 0);
                    }
                }
            }
            else
            {
                // On the undivided path, a type above 5500 outside course 3 gets a 1×1 grid row
                // only for paper marking with question tag 0. Otherwise it keeps rownum 0 and
                // cellperrow 16.
                if (theSub.type > 5500 && !(StaticPara.sCourse == 3))
                {
                    if (StaticPara.MarkingStyle != "Online" && StaticPara.TitInfoDict[theSub.tit1seri].tit2scotag == 0)//计分信息表（判断题类）
                    {
                        rownum = 1;
                        cellperrow = 1;
                    }
                }
                else
                {
                    // With no grid rows and one column, the table created below has only the
                    // single answer row (rownum + 1 = 1).
                    rownum = 0;
                    cellperrow = 1;
                }
            }
            object Nothing = System.Reflection.Missing.Value;
            Microsoft.Office.Interop.Word.Table newTable = null;

            // There are three creation cases. A course-3 undivided type above 5500 gets one cell.
            // A course-1 type above 5500 gets the grid with no answer row, or no table at all
            // under Online marking. Everything else gets the grid plus one answer row.
            if (theSub.type > 5500 && StaticPara.sCourse == 3 && blkless)
            {
                newTable = wddoc.Tables.Add(wdapp.Selection.Range, 1, 1, ref Nothing, ref Nothing);
            }
            else
            {
                if (theSub.type > 5500 && StaticPara.sCourse == 1)
                {
                    // Under Online marking newTable stays null here, so the whole rest of the
                    // method is skipped.
                    if (StaticPara.MarkingStyle != "Online")
                    {
                        newTable = wddoc.Tables.Add(wdapp.Selection.Range, rownum, cellperrow, ref Nothing, ref Nothing);
                    }
                }
                else
                {
                    // The extra row after the rownum grid rows becomes the merged answer/title row
                    // in the branches below.
                    newTable = wddoc.Tables.Add(wdapp.Selection.Range, rownum + 1, cellperrow, ref Nothing, ref Nothing);
                }
            }
            if (newTable != null)
            {
                // Periods in tit2 become 'd' in every name this method builds except the Article_
                // bookmark. For example, tit2 "3.1" yields "form_2_3d1" for tit1 2.
                formatForm(newTable, "form_" + tit1 + "_" + tit2.Replace('.', 'd'), theSub.type);
                if (!blkless)
                {
                    //contentnumbers,blankpergraph,rowwisegraph,rowwisenumbers,textpergraph;
                    int contentnumbers = rownum;
                    // contentnumbers is the row being filled and blankpergraph the column. Both
                    // start at the bottom-right grid cell and count down, so values run right to
                    // left and rows fill bottom to top.
                    int blankpergraph = cellperrow;
                    // Filling starts with the last block and steps back one block each time the
                    // current block's values run out at a row boundary.
                    int rowwisegraph = theSub.mutilscostp.Count() - 1;
                    List<float[]> temp_mutilscoreLst = theSub.mutilscoreLst;
                    scorelst = temp_mutilscoreLst[rowwisegraph];
                    float blockwidth = theSub.mutilscostp[rowwisegraph][1];
                    // textpergraph is the block's cap: values above it get a cell but no text.
                    // blockwidth is the step used to extend values past the end of the list.
                    float textpergraph = theSub.mutilscostp[rowwisegraph][0];
                    // counter indexes the current block's score list and restarts at 0 whenever a
                    // new block begins.
                    int counter = 0;
                    while (contentnumbers > 0)
                    {
                        float contenttext;
                        // Once the list is exhausted mid-row, the remaining cells get counter ×
                        // blockwidth. For example, with a width of 0.5 and counter 20, the value
                        // is 10, which is written only if it does not exceed the cap.
                        if (counter >= scorelst.Count())
                        {
                            contenttext = counter * blockwidth;
                            // Switching blocks happens only at the start of a row: the full column
                            // count, or two fewer for style (1,1). A partly filled row is first
                            // padded with extrapolated values.
                            if ((blankpergraph == cellperrow || (theSub.blankstyle[2 * rowwisegraph] == 1 &&
                                theSub.blankstyle[2 * rowwisegraph + 1] == 1 && blankpergraph == cellperrow - 2)))
                            {
                                counter = 0;
                                // Row contentnumbers + 1 is the topmost row of the block just
                                // finished, so a thick grey top border visually separates it from
                                // the next block, which is filled above it.
                                newTable.Rows[contentnumbers + 1].Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleThinThickThinMedGap;
                                newTable.Rows[contentnumbers + 1].Borders[WdBorderType.wdBorderTop].LineWidth = WdLineWidth.wdLineWidth150pt;
                                newTable.Rows[contentnumbers + 1].Borders[WdBorderType.wdBorderTop].Color = WdColor.wdColorGray40;
                                contenttext = scorelst[counter];
                                // The previous block's list, width and cap are loaded. If no
                                // earlier block exists, rowwisegraph becomes -1 and indexing
                                // throws.
                                rowwisegraph--;
                                scorelst = temp_mutilscoreLst[rowwisegraph];
                                blockwidth = theSub.mutilscostp[rowwisegraph][1];
                                textpergraph = theSub.mutilscostp[rowwisegraph][0];
                            }
                        }
                        else
                        {
                            contenttext = scorelst[counter];
                        }
                        // A row is laid out at the start of each block, at each full-width row
                        // start, or, for style (1,1) with PgCircle not 6, after exactly 12 values.
                        // The (1,1) case is needed because its later rows start two short of full
                        // width.
                        if (!(counter != 0 && blankpergraph != cellperrow) ||
                            (((StaticPara.PgCircle != 6 && counter == 12) &&
                            (theSub.blankstyle[2 * rowwisegraph] == 1 && theSub.blankstyle[2 * rowwisegraph + 1] == 1 && blankpergraph == cellperrow - 2))))
                        {
                            int sumnum = temp_mutilscoreLst[rowwisegraph].Count();
                            // The column count starts as the block's value count, so a block that
                            // fits on one row gets exactly one cell per value.
                            cellperrow = sumnum;
                            if ((theSub.blankstyle[2 * rowwisegraph] == 0) ||
                            (theSub.blankstyle[2 * rowwisegraph] == 1 && theSub.blankstyle[2 * rowwisegraph + 1] == 0 && textpergraph <= 50f) ||
                            (theSub.blankstyle[2 * rowwisegraph] == 1 && theSub.blankstyle[2 * rowwisegraph + 1] == 1 && textpergraph <= 39.5f))
                            {
                                // The same 10.01/16.01 rule as the row count: only a block needing
                                // more than one row is widened to the standard 10 or 16 columns.
                                if (1 + (int)(sumnum / (StaticPara.PgCircle == 6 ? 10.01 : 16.01)) > 1)
                                {
                                    cellperrow = StaticPara.PgCircle == 6 ? 10 : 16;
                                }
                                // Cell width is the paper width shared evenly. For example, a 16
                                // cm width over 16 cells gives 1 cm per cell.
                                cellwidth = StaticPara.PaperWidth / cellperrow;
                            }
                            else
                            {
                                cellperrow = (StaticPara.PgCircle != 6 && theSub.blankstyle[2 * rowwisegraph + 1] != 0) ? 12 : 10;
                                cellwidth = StaticPara.PaperWidth / cellperrow;
                            }
                            // Cells.Split merges the row's cells and resplits them into one row of
                            // cellperrow cells. This is why each grid row can have its own column
                            // count.
                            newTable.Rows[contentnumbers].Cells.Split(1, cellperrow, true);
                            newTable.Rows[contentnumbers].Cells.Width = wdapp.CentimetersToPoints(cellwidth);
                            // A block's first row starts at the rightmost cell. Later rows of a
                            // style (1,1) block start two cells in, unless PgCircle is 6.
                            blankpergraph = (StaticPara.PgCircle == 6 || theSub.blankstyle[2 * rowwisegraph] != 1 ||
                               theSub.blankstyle[2 * rowwisegraph + 1] != 1 || counter == 0) ? cellperrow : cellperrow - 2;
                            if (counter == 0)
                            {
                                // The bookmark sits at the start of the block's first cell and is
                                // suffixed with the block index, giving one j_ bookmark per block.
                                newTable.Cell(contentnumbers, newTable.Rows[contentnumbers].Cells.Count).Select();
                                wdapp.Selection.HomeKey(ref Nothing, ref Nothing);
                                wddoc.Bookmarks.Add("j_" + tit1 + "_" + tit2.Replace('.', 'd') + "_" + rowwisegraph, wdapp.Selection.Range);
                            }
                        }
                        // A value above the block cap still consumes a cell but leaves it empty.
                        if (contenttext <= textpergraph)
                        {
                            newTable.Rows[contentnumbers].Cells[blankpergraph].Range.Text = contenttext.ToString();
                        }
                        // A zero placed after the first column gets a double right border, so it
                        // stands apart from the values to its right.
                        if (contenttext == 0f && blankpergraph != cellperrow)
                        {
                            newTable.Rows[contentnumbers].Cells[blankpergraph].Borders[WdBorderType.wdBorderRight].LineStyle = WdLineStyle.wdLineStyleDouble;
                            newTable.Rows[contentnumbers].Cells[blankpergraph].Borders[WdBorderType.wdBorderRight].Color = WdColor.wdColorBlack;
                            newTable.Rows[contentnumbers].Cells[blankpergraph].Borders[WdBorderType.wdBorderLeft].LineStyle = WdLineStyle.wdLineStyleSingle;
                            newTable.Rows[contentnumbers].Cells[blankpergraph].Borders[WdBorderType.wdBorderLeft].LineWidth = WdLineWidth.wdLineWidth050pt;
                            newTable.Rows[contentnumbers].Cells[blankpergraph].Borders[WdBorderType.wdBorderLeft].Color = WdColor.wdColorBlack;
                        }
                        else if (contenttext <= textpergraph && blankpergraph != 0)
                        {
                            newTable.Rows[contentnumbers].Cells[blankpergraph].Borders[WdBorderType.wdBorderLeft].LineStyle = WdLineStyle.wdLineStyleSingle;
                            newTable.Rows[contentnumbers].Cells[blankpergraph].Borders[WdBorderType.wdBorderLeft].LineWidth = WdLineWidth.wdLineWidth050pt;
                            newTable.Rows[contentnumbers].Cells[blankpergraph].Borders[WdBorderType.wdBorderLeft].Color = WdColor.wdColorBlack;
                        }
                        // Move one cell left. Reaching 0 means the row is exhausted.
                        blankpergraph = (blankpergraph - 1);

                        // Style 0 blocks move up a row only when the row is full, and restart at
                        // full width.
                        if (blankpergraph == 0 && theSub.blankstyle[2 * rowwisegraph] == 0)
                        {
                            contentnumbers -= 1;
                            blankpergraph = cellperrow;
                        }
                        else if (theSub.blankstyle[2 * rowwisegraph] == 1 && (contenttext == 0.5f || blankpergraph == 0) && StaticPara.PgCircle == 6)
                        {
                            contentnumbers -= 1;
                            blankpergraph = cellperrow;
                        }
                        else if (theSub.blankstyle[2 * rowwisegraph] == 1 && blankpergraph == 0)
                        {
                            contentnumbers -= 1;
                            if (theSub.blankstyle[2 * rowwisegraph + 1] == 1)
                            {
                                blankpergraph = cellperrow - 2;
                            }
                            else
                            {
                                blankpergraph = cellperrow;
                            }
                        }
                        // counter advances for every cell written, including extrapolated values
                        // past the list end.
                        counter++;
                    }
                    //匹配行列
                    if (newTable.Rows.Count > rownum)
                    {
                        // Row splitting can change widths, so the answer row below the grid is
                        // reset to the full paper width.
                        newTable.Rows[rownum + 1].Cells[1].Width = wdapp.CentimetersToPoints(StaticPara.PaperWidth);
                    }
                }
                //!插入评分板结束
                if (blkless)
                {
                    newTable.Borders.InsideLineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle;
                    // Math.Max keeps the cell index valid when the undivided table has no grid row
                    // (rownum 0). In that case the bookmark goes on row 1.
                    wddoc.Bookmarks.Add("j_" + tit1 + "_" + tit2.Replace('.', 'd'), newTable.Cell(Math.Max(rownum, 1), newTable.Columns.Count).Range);

                }
                else
                {
                    // Row rownum is the bottom grid row in Word's top-down numbering. Its last
                    // cell is the bottom-right cell, where the last block's first value was
                    // written.
                    wddoc.Bookmarks.Add("j_" + tit1 + "_" + tit2.Replace('.', 'd'), newTable.Cell(rownum, newTable.Rows[rownum].Cells.Count).Range);
                }
                //add book mark to table

                if (theSub.type < 5500)
                {
                    // rownum is redefined so that rownum + 1 is always the table's last row,
                    // whatever rows the grid added.
                    rownum = newTable.Rows.Count - 1;
                    newTable.Rows[rownum + 1].HeightRule = Microsoft.Office.Interop.Word.WdRowHeightRule.wdRowHeightAtLeast;
                    newTable.Rows[rownum + 1].Select();
                    // Merging the last row into one cell gives a single full-width answer area for
                    // the title and writing space.
                    wdapp.Selection.Cells.Merge();
                    newTable.Rows[rownum + 1].Cells[1].Width = wdapp.CentimetersToPoints(StaticPara.PaperWidth);
                    // ReadOldCalc's result decides only which way the title and answer space are
                    // produced. Either way the row has already been merged and sized.
                    if (ReadOldCalc(theSub, newTable))//第一次填充表格和标题
                    {
                        if (RibbonX.ppmode > 0)
                        {
                            newTable.Rows[rownum + 1].Cells[1].Select();
                            wdapp.Selection.HomeKey(ref Nothing, ref Nothing);
                            wdapp.Selection.Font.Underline = Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineNone;
                            wdapp.Selection.ParagraphFormat.BaseLineAlignment = Microsoft.Office.Interop.Word.WdBaselineAlignment.wdBaselineAlignCenter;
                            // The separator depends on the dot count. "3.1" gives "3.1 (5分)",
                            // while "3" or "3.1.2" gives "3.(5分)" or "3.1.2.(5分)".
                            wdapp.Selection.Text = theSub.tit2seri + (theSub.tit2seri.Split(new char[] { '.' }).Count() == 2 ? " " : ".") + "(" + theSub.score.ToString() + "分)";
                            wdapp.Selection.EndKey(ref Nothing, ref Nothing);
                            wddoc.Bookmarks.Add("tit1_" + theSub.tit1seri + "_" + theSub.tit2seri.Replace(".", "d"), wdapp.Selection.Range);
                        }
                    }
                    else
                    {
                        // This holds only for course 1, and type 4101 is excluded. There, five
                        // lines are drawn by CalcAddLine instead of typed blank paragraphs.
                        if (new[] { 1 }.Contains(StaticPara.sCourse) && theSub.type != 4101)
                        {
                            CalcAddLine(newTable, rownum + 1, lineSum: 5);
                        }
                        else
                        {
                            newTable.Rows[rownum + 1].Cells[1].Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                            wdapp.Selection.Font.Name = "Times New Roman";
                            // Five paragraphs are typed at the current spacing. A long run of
                            // paragraphs follows at exactly 2 pt to build vertical answer space.
                            wdapp.Selection.TypeText("\r\n\r\n\r\n\r\n\r\n");
                            wdapp.Selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                            wdapp.Selection.ParagraphFormat.LineSpacing = 2F;
                            wdapp.Selection.TypeText("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");
                            wdapp.Selection.TypeText("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n");

                        }
                        newTable.Rows[rownum + 1].Cells[1].Select();
                        wdapp.Selection.HomeKey(ref Nothing, ref Nothing);
                        wdapp.Selection.Font.Underline = Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineNone;
                        wdapp.Selection.ParagraphFormat.LineSpacingRule = Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceExactly;
                        wdapp.Selection.ParagraphFormat.LineSpacing = 12f;
                        // This separator rule differs from the one above. "3" gives "3.(5分)", but
                        // both "3.1" and "3.1.2" get a space, e.g. "3.1.2 (5分)".
                        wdapp.Selection.Text = theSub.tit2seri + (theSub.tit2seri.Split(new char[] { '.' }).Count() <= 1 ? "." : " ") + "(" + theSub.score + "分)";
                        wdapp.Selection.EndKey(ref Nothing, ref Nothing);
                        wddoc.Bookmarks.Add("tit1_" + theSub.tit1seri + "_" + theSub.tit2seri.Replace(".", "d"), wdapp.Selection.Range);
                    }

                    // Returning to the cell's end and setting exact 2 pt spacing positions the
                    // selection after the title and blank lines for the bookmark that follows.
                    newTable.Rows[rownum + 1].Cells[1].Select();
                    wdapp.Selection.EndKey(ref Nothing, ref Nothing);
                    wdapp.Selection.ParagraphFormat.LineSpacingRule = Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceExactly;
                    wdapp.Selection.ParagraphFormat.LineSpacing = 2F;
                    //------------加入标题结束，添加学生答案的位置书签--------------
                    wddoc.Bookmarks.Add("AIPOS_" + tit1 + "_" + tit2.Replace('.', 'd'));


                    //------------文章答案插入对话框部分--------------
                    if (theSub.type == 4101)
                    {
                        // Moving right and then left by the default one character shifts the
                        // selection before the AI_M3_CALC bookmark is placed.
                        wdapp.Selection.MoveRight(ref Nothing, ref Nothing, ref Nothing);
                        wdapp.Selection.MoveLeft(ref Nothing, ref Nothing, ref Nothing);
                        wddoc.Bookmarks.Add("AI_M3_CALC");
                        wdapp.Selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;

                        // Insertion errors are shown in a message box and logged without
                        // rethrowing, so the remaining formatting still runs.
                        try
                        {
                            InsertAIbox(tit1 + "." + tit2, 4, theSub, wddoc);//文章文字对话框

                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("插入错误：\n" + ex.ToString());
                            ThisAddIn.log.WirteLog(MessageType.Error, "插入错误：\n" + ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }

                    }

                }
                else//满分作文插入表格
                {

                    // This branch covers types of 5500 and above, so exactly 5500 lands here too.
                    // For course 3, the merged last row becomes a writing area of the given number
                    // of lines.
                    if (StaticPara.sCourse == 3)
                    {
                        newTable.Rows[rownum + 1].HeightRule = Microsoft.Office.Interop.Word.WdRowHeightRule.wdRowHeightAtLeast;
                        newTable.Rows[rownum + 1].Select();
                        wdapp.Selection.Cells.Merge();
                        newTable.Rows[rownum + 1].Cells[1].Width = wdapp.CentimetersToPoints(StaticPara.PaperWidth);
                        // Unlike the other bookmarks, the Article_ name keeps tit2 unchanged,
                        // periods included.
                        CalcAddLine(newTable, rownum + 1, lineSum: words, isAtc: true, bkmk: "Article_" + tit1 + "_" + tit2);
                        //--空几行后插入标题
                        newTable.Rows[rownum + 1].Cells[1].Select();
                        wdapp.Selection.HomeKey(ref Nothing, ref Nothing);
                        wdapp.Selection.Font.Underline = Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineNone;
                        wdapp.Selection.ParagraphFormat.LineSpacingRule = Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceExactly;
                        wdapp.Selection.ParagraphFormat.LineSpacing = 12f;
                        // The separator follows the same dot-count rule as the ReadOldCalc title:
                        // a space only for exactly one dot.
                        wdapp.Selection.Text = theSub.tit2seri + (theSub.tit2seri.Split(new char[] { '.' }).Count() == 2 ? " " : ".") + "(" + theSub.score + "分)";
                        wdapp.Selection.EndKey(ref Nothing, ref Nothing);
                        wddoc.Bookmarks.Add("tit1_" + theSub.tit1seri + "_" + theSub.tit2seri.Replace(".", "d"), wdapp.Selection.Range);

                    }
                    else if (theSub.type > 5500 && StaticPara.MarkingStyle != "Online" && StaticPara.TitInfoDict[theSub.tit1seri].tit2scotag == 0)
                    {
                        // For a paper-marked tag-0 type above 5500, row rownum is the 1×1 grid
                        // row. Here it is widened to the full paper width.
                        newTable.Rows[rownum].Cells[1].Width = wdapp.CentimetersToPoints(StaticPara.PaperWidth);
                    }
                }
                //设置行对齐缩进
                newTable.Rows.LeftIndent = wdapp.CentimetersToPoints((float)-0.18);
                // This condition matches the one that created the 1-row, 1-column board above, and
                // ArtificialMarkCalc then works on that table.
                if (StaticPara.MarkingStyle != "Online" && StaticPara.TitInfoDict[theSub.tit1seri].tit2scotag == 0)
                {
                    ArtificialMarkCalc(newTable, theSub);
                }
                #region 提示栏
                // Every case that matches here is also blkless, since tag 2 with a type in the
                // 4000–5500 range is one of blkless's own conditions.
                if (s_Between(theSub.type, 4000, 5500) && StaticPara.MarkingStyle != "Online" && StaticPara.TitInfoDict[theSub.tit1seri].tit2scotag == 2)//提示栏
                {
                    newTable.Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleSingle;
                    newTable.Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
                    object arr1 = System.Reflection.Missing.Value;
                    newTable.Rows.Add(ref arr1);
                    // The new row is split into 7 cells whose widths add up to the paper width.
                    // Cell 1 gets PaperWidth − 7.5, and the rest total 1.5×4 + 1.0 + 0.5 = 7.5 cm.
                    newTable.Rows[newTable.Rows.Count].Cells.Split(1, 7, true);
                    newTable.Rows[newTable.Rows.Count].Cells.Width = wdapp.CentimetersToPoints((float)(1.5));
                    newTable.Rows[newTable.Rows.Count].Cells[5].Width = wdapp.CentimetersToPoints((float)(1.0));
                    newTable.Rows[newTable.Rows.Count].Cells[7].Width = wdapp.CentimetersToPoints((float)(0.5));
                    newTable.Rows[newTable.Rows.Count].Cells[1].Width = wdapp.CentimetersToPoints((float)(StaticPara.PaperWidth - 7.5));
                    newTable.Rows[newTable.Rows.Count].Height = wdapp.CentimetersToPoints((float)(0.6));
                    newTable.Rows[newTable.Rows.Count].Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    newTable.Rows[newTable.Rows.Count].Range.ParagraphFormat.LineUnitAfter = 0.0f;
                    newTable.Rows[newTable.Rows.Count].Range.ParagraphFormat.LineUnitBefore = 0.0f;
                    newTable.Rows[newTable.Rows.Count].Range.Cells.VerticalAlignment = Microsoft.Office.Interop.Word.WdCellVerticalAlignment.wdCellAlignVerticalCenter;
                    newTable.Rows[newTable.Rows.Count].Range.Font.NameFarEast = "宋体";
                    newTable.Rows[newTable.Rows.Count].Range.Font.Bold = 0;
                    newTable.Rows[newTable.Rows.Count].Range.Font.Position = 0;
                    newTable.Rows[newTable.Rows.Count].Range.Font.Size = 10.5f;
                    newTable.Rows[newTable.Rows.Count].Range.Font.Color = Microsoft.Office.Interop.Word.WdColor.wdColorBlack;
                    newTable.Rows[newTable.Rows.Count].Range.ParagraphFormat.LineSpacing = 17;
                    newTable.Rows[newTable.Rows.Count].Range.ParagraphFormat.LineSpacingRule = Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceExactly;
                    newTable.Rows[newTable.Rows.Count].Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    newTable.Rows[newTable.Rows.Count].Range.ParagraphFormat.FirstLineIndent = wdapp.CentimetersToPoints((float)0.0);
                    newTable.Rows[newTable.Rows.Count].Range.Font.Underline = Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineNone;
                    // Cells 2, 3, 4 and 6 hold the labels "all correct", "half correct", "all
                    // wrong" and "praise". Cells 5 and 7 stay empty as spacers.
                    newTable.Rows[newTable.Rows.Count].Cells[2].Range.Text = "全对";
                    newTable.Rows[newTable.Rows.Count].Cells[3].Range.Text = "半对";
                    newTable.Rows[newTable.Rows.Count].Cells[4].Range.Text = "全错";
                    newTable.Rows[newTable.Rows.Count].Cells[6].Range.Text = "赞";
                    newTable.Rows[newTable.Rows.Count].Borders.InsideLineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleNone;
                    newTable.Rows[newTable.Rows.Count].Borders[WdBorderType.wdBorderTop].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleNone;
                    newTable.Rows[newTable.Rows.Count].Borders[WdBorderType.wdBorderBottom].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleNone;
                    // Only the four labelled cells get 0.75 pt borders on all sides, so they read
                    // as separate boxes.
                    foreach (int colwise in new int[] { 2, 3, 4, 6 })
                    {
                        newTable.Rows[newTable.Rows.Count].Cells[colwise].Range.ParagraphFormat.CharacterUnitLeftIndent = wdapp.CentimetersToPoints((float)0);
                        newTable.Rows[newTable.Rows.Count].Cells[colwise].Range.ParagraphFormat.LeftIndent = wdapp.CentimetersToPoints((float)0);
                        newTable.Rows[newTable.Rows.Count].Cells[colwise].Range.Borders[WdBorderType.wdBorderTop].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle;
                        newTable.Rows[newTable.Rows.Count].Cells[colwise].Range.Borders[WdBorderType.wdBorderTop].LineWidth = Microsoft.Office.Interop.Word.WdLineWidth.wdLineWidth075pt;
                        newTable.Rows[newTable.Rows.Count].Cells[colwise].Range.Borders[WdBorderType.wdBorderTop].Color = Microsoft.Office.Interop.Word.WdColor.wdColorBlack;
                        newTable.Rows[newTable.Rows.Count].Cells[colwise].Range.Borders[WdBorderType.wdBorderBottom].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle;
                        newTable.Rows[newTable.Rows.Count].Cells[colwise].Range.Borders[WdBorderType.wdBorderBottom].LineWidth = Microsoft.Office.Interop.Word.WdLineWidth.wdLineWidth075pt;
                        newTable.Rows[newTable.Rows.Count].Cells[colwise].Range.Borders[WdBorderType.wdBorderBottom].Color = Microsoft.Office.Interop.Word.WdColor.wdColorBlack;
                        newTable.Rows[newTable.Rows.Count].Cells[colwise].Range.Borders[WdBorderType.wdBorderLeft].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle;
                        newTable.Rows[newTable.Rows.Count].Cells[colwise].Range.Borders[WdBorderType.wdBorderLeft].LineWidth = Microsoft.Office.Interop.Word.WdLineWidth.wdLineWidth075pt;
                        newTable.Rows[newTable.Rows.Count].Cells[colwise].Range.Borders[WdBorderType.wdBorderLeft].Color = Microsoft.Office.Interop.Word.WdColor.wdColorBlack;
                        newTable.Rows[newTable.Rows.Count].Cells[colwise].Range.Borders[WdBorderType.wdBorderRight].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle;
                        newTable.Rows[newTable.Rows.Count].Cells[colwise].Range.Borders[WdBorderType.wdBorderRight].LineWidth = Microsoft.Office.Interop.Word.WdLineWidth.wdLineWidth075pt;
                        newTable.Rows[newTable.Rows.Count].Cells[colwise].Range.Borders[WdBorderType.wdBorderRight].Color = Microsoft.Office.Interop.Word.WdColor.wdColorBlack;
                    }
                    newTable.Rows[newTable.Rows.Count].Cells[2].Select();
                    wdapp.Selection.HomeKey(ref Nothing, ref Nothing);
                    // Re-adding the j_ name moves that bookmark from the earlier grid cell to the
                    // start of the first label box, because Word replaces a bookmark that shares
                    // the name.
                    wddoc.Bookmarks.Add("j_" + theSub.tit1seri + "_" + theSub.tit2seri.Replace('.', 'd'), wdapp.Selection.Range);
                    //添加空行
                    newTable.Rows.Add(ref arr1);
                    // A 0.07 cm row with no inner or bottom border adds a thin gap after the tip
                    // row.
                    newTable.Rows[newTable.Rows.Count].HeightRule = WdRowHeightRule.wdRowHeightExactly;
                    newTable.Rows[newTable.Rows.Count].Height = wdapp.CentimetersToPoints((float)(0.07));
                    newTable.Rows[newTable.Rows.Count].Borders.InsideLineStyle = WdLineStyle.wdLineStyleNone;
                    newTable.Rows[newTable.Rows.Count].Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleNone;

                    if (RibbonX.ppmode == 0)
                    {
                        newTable.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleNone;
                    }
                    else
                    {
                        newTable.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
                        newTable.Borders.OutsideLineWidth = WdLineWidth.wdLineWidth100pt;
                        newTable.Borders.OutsideColor = WdColor.wdColorBlack;
                        // The spacer row is now last, so Rows.Count − 1 selects the tip row. This
                        // row is wrapped in a locked group content control.
                        newTable.Rows[newTable.Rows.Count - 1].Select();
                        Microsoft.Office.Interop.Word.ContentControl ctrl = wdapp.Selection.Range.ContentControls.Add(WdContentControlType.wdContentControlGroup, Nothing);
                        ctrl.LockContentControl = true;
                    }
                    if (!blkless)
                    {
                        for (int i = 1; i <= rownum; i++)
                        {
                            newTable.Rows[i].Select();
                            Microsoft.Office.Interop.Word.ContentControl ctrl = wdapp.Selection.Range.ContentControls.Add(WdContentControlType.wdContentControlGroup, Nothing);
                            ctrl.LockContentControl = true;
                        }
                    }

                }
                #endregion
                // A pass entry is logged for each call that created a table; the Online course-1
                // case returns without logging.
                ThisAddIn.log.WirteLog(MessageType.Pass, "自适应，分数list", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
