/*
 * Builds the answer area of one fill-in question as a single Word table at the current selection.
 * The question's sub-questions are laid out one after another: each gets a number cell, optional
 * bracketed grade-label cells and a merged answer cell, and a new row is started when the current
 * one runs out of room. blkRow/cellcol carry the start position between sub-questions, while
 * curRow/curcol move within one. Answer cells are collected per sub-question and finished after
 * the loop. BlankTabLineConf closes a row so its cells add up to the paper width. Everything works
 * through Word's selection, so the steps must run in this order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using word = Microsoft.Office.Interop.Word;
using System.Drawing;

namespace BuildPaper_PA1
{
    public partial class RefreshTitInfo : BaseModule
    {
        /// <summary>
        /// 插入填空题空白处及作答区
        /// </summary>
        void InsertBlank(int tsty, int tit1num, int ctl)
        {
            // The question's settings drive the layout: charnums sets how many sub-questions share
            // a row (blkcol), seldirection picks row-by-row or column-by-column filling, and
            // tit2scotag decides whether per-sub-question score labels are printed.
            TitInfo t = StaticPara.TitInfoDict[tit1num];

            // Grade-label cells are drawn only when this is false; when it is true the label loop
            // below is skipped and the answer cell may span two more cells instead.
            bool OnlineGradeLabel = StaticPara.MarkingStyle == "Online" || t.tit2scotag == 0;
            int celcol = 0, blkcol = 2;
            List<string> gradeLabel = new List<string>() { };
            int intStep = 1; //分数步长的倒数
            bool tit2scothas = t.tit2scotag == 1;
            int sel_direction = 0;
            blkcol = t.charnums;
            // PgCircle 6 rows have 16 cells instead of 21, so three columns are reduced to two.
            if (StaticPara.PgCircle == 6 && blkcol == 3)
                blkcol = 2;
            sel_direction = t.seldirection;
            // A charnums of 0 gives no usable column count, so it falls back to two columns, as
            // does any tsty that s_Between places in the 2000–4000 range.
            if (blkcol == 0 || s_Between(tsty, 2000, 4000))//选择题,外观判断题
                blkcol = 2;//开始时默认每个空分别一行
            // The entry keyed "0." followed by tit1num holds the heading data, and the other
            // entries are the sub-questions the loop lays out.
            Dictionary<string, SubTitInfo> dicIdxScores = FindSubTitList(tit1num, true);
            celcol = dicIdxScores.Count() - 1;//初始化有x个小题
            string tit1_info = "";
            // The more characters a sub-question has to copy, the fewer share a row: outside
            // PgCircle 6, more than 5 characters give one per row, 3–5 give two and 1–2 give
            // three; under PgCircle 6, more than 3 give one and otherwise two.
            if (tsty == 1101)//汉字抄写中汉字从左向右，其他为从右向左
            {
                intStep = t.charnums;
                if (StaticPara.PgCircle == 6)//6负分制每行放三个格子
                {
                    blkcol = t.charnums > 3 ? 1 : 2;//暂定
                }
                else
                {
                    blkcol = t.charnums > 5 ? 1 : t.charnums > 2 ? 2 : 3;
                }
                tit1_info = "（请在格子正中间填写，每个格子只能写一个字）（共" + t.totscores + "分）";
            }
            else if (tsty == 1111)
                tit1_info = "（请在横线上居中填写答案）（共" + t.totscores + "分）";
            else
                tit1_info = "（共" + t.totscores + "分）";
            ThisAddIn.log.WirteLog(MessageType.Pass, "插入书签tit1_" + tit1num + "_", MethodInfo.GetCurrentMethod().Name);

            //First:add form label
            AddTit1Name(dicIdxScores[(0 + "." + tit1num)], tit1_info, tit1num);
            // The heading entry is removed after AddTit1Name has used it, so the loop below sees
            // only sub-questions.
            dicIdxScores.Remove(0 + "." + tit1num);

            // Every new row is split into this many small cells, and all column positions below
            // count in these cells until cells are merged or re-split.
            int tabColumnCount = 21;//每行分格数
            // cellWidth is the width of one sub-question column in centimetres; e.g. a 17 cm
            // PaperWidth with blkcol 2 gives 8.5 cm.
            float cellWidth = StaticPara.PaperWidth / blkcol; //每个格子宽度cm
            if (StaticPara.PgCircle == 6)//6负分制每行16个分格
                tabColumnCount = 16;

            //Second:insert tab handwriting and grade label
            word.Table tab_blk = wddoc.Tables.Add(wdapp.Selection.Range, 1, tabColumnCount); //初始插入一行
            // Missing.Value is passed to Rows.Add so each new row is appended at the end of the
            // table.
            object miss = Missing.Value;

            wdapp.Selection.ParagraphFormat.Alignment = word.WdParagraphAlignment.wdAlignParagraphLeft;
            wdapp.Selection.MoveRight();//将光标右移一个字符，以免插入表格时把第一段表格作为表格前一段文字段落扩充至表格内
            //在表格第1行的第1个单元插入书签
            wddoc.Bookmarks.Add("form_" + tit1num + "_", tab_blk.Range);

            //设置表格属性
            tab_blk.Columns.Width = wdapp.CentimetersToPoints(.9f);//单元格宽度默认0.9cm

            tab_blk.Range.ParagraphFormat.LineSpacingRule = word.WdLineSpacing.wdLineSpaceSingle;
            tab_blk.Rows.HeightRule = word.WdRowHeightRule.wdRowHeightExactly;
            if (tsty == 1101)
                tab_blk.Rows.Height = wdapp.CentimetersToPoints(1.5f);//汉字写字版单元格高度1.5cm，一般为1.2cm
            else
                tab_blk.Rows.Height = wdapp.CentimetersToPoints(1.2f);
            tab_blk.LeftPadding = 0; tab_blk.RightPadding = 0;
            tab_blk.TopPadding = 0; tab_blk.BottomPadding = 0;
            tab_blk.Range.ParagraphFormat.Alignment = word.WdParagraphAlignment.wdAlignParagraphCenter;
            tab_blk.Range.Cells.VerticalAlignment = word.WdCellVerticalAlignment.wdCellAlignVerticalCenter;
            tab_blk.Range.ParagraphFormat.DisableLineHeightGrid = -1;
            tab_blk.Range.Font.Size = 7;//单元格内字体大小默认7号
            tab_blk.Range.Font.Name = "宋体";
            tab_blk.Range.Font.Color = word.WdColor.wdColorBlack;
            tab_blk.Range.Font.Italic = 0;

            //插入答题格
            int blkRow = 1, cellcol = 1;
            // hidCol (0.46 cm) is the base width of the narrow first cell holding a sub-question
            // number; rows started after a wrap give their cell 1 the same width, plus
            // extFitTxtWid, so content lines up under the number.
            float hidCol = 0.23f + 0.23f;
            // Maps "tit1seri_tit2seri" to a flag for character copying (type 1101) and the (row,
            // cell) positions of that sub-question's answer cells, which are read after the loop.
            Dictionary<string, KeyValuePair<bool, List<Point>>> dic_cnposs = new Dictionary<string, KeyValuePair<bool, List<Point>>>();
            int celowner = 0;
            // In column-by-column mode celowner is the number of rows per column, the sub-question
            // count divided by blkcol and rounded up; the 0.001 stops exact multiples from gaining
            // a row: with blkcol 2, 4 sub-questions give (int)(4/2.001+1) = 2 and 5 give 3.
            if (sel_direction == 1)//当自下到上的连线线段数等于blkcol时可形成一个单元格的宽度
                celowner = (int)(dicIdxScores.Count() / (blkcol + 0.001) + 1);
            // blkRow and cellcol hold the row and cell where the current sub-question starts; they
            // persist across iterations and are advanced at the end of each one.
            foreach (SubTitInfo tmpTitInfo in dicIdxScores.Values)
            {
                // blkwid sums, in points, the widths of cells already used in the current row;
                // noIntervalWid is the width in centimetres given to the first answer cell.
                float blkwid = 0;//已经填充的单元格的宽度
                float noIntervalWid = 0;
                float extFitTxtWid = 0;
                // Numbers of four or more characters widen the number cell by 0.14 cm per
                // character beyond three, e.g. "10.2" adds 0.14 cm and "10.12" adds 0.28 cm.
                if (tmpTitInfo.tit2seri.Count() >= 4)
                    extFitTxtWid = (tmpTitInfo.tit2seri.Count() - 3) * 0.14f;//额外的配比宽度
                // The span in columns is blkcol − [0] + 1, so this default gives a span of one
                // column and one answer row; the array is stored on the sub-question itself.
                if (tmpTitInfo.blankstyle == null)
                    tmpTitInfo.blankstyle = new int[] { blkcol, 1 };//[0]关联列数,[1]关联行数
                // The same cap as for blkcol under PgCircle 6 is applied to the sub-question's own
                // column value.
                if (tmpTitInfo.blankstyle[0] == 3 && StaticPara.PgCircle == 6)
                    tmpTitInfo.blankstyle[0] = 2;
                string[] gradeLabel_temp;
                if (tit2scothas)
                {
                    if (StaticPara.MarkingStyle == "Online")
                    {
                        gradeLabel_temp = new string[0];
                    }
                    else
                    {
                        // Without a score list, step becomes the score itself when it is below 1
                        // and otherwise "1", and RefreshScoStp is called with the score and "0"
                        // before scoreLst is read on the next line.
                        if (tmpTitInfo.scoreLst == null || tmpTitInfo.scoreLst.Count() == 0)
                        {
                            tmpTitInfo.step = float.Parse(tmpTitInfo.score) < 1 ? tmpTitInfo.score : "1";
                            RefreshScoStp(tmpTitInfo, tmpTitInfo.score, "0");
                        }
                        gradeLabel_temp = tmpTitInfo.scoreLst.Select(i => i.ToString()).ToArray();//每个小题右上角的评分标准
                        // The labels are reversed, so they print from the last scoreLst entry to
                        // the first.
                        Array.Reverse(gradeLabel_temp);
                        // A new row is forced when the start cell is 3, or when a row after the
                        // first still has an empty cell 1; otherwise the widths before the start
                        // cell are summed and the first answer cell's width is worked out.
                        if (cellcol == 3 || (tab_blk.Rows[blkRow].Cells[1].Range.Text.Replace("\r", "").Replace("\a", "") == "" && blkRow != 1))
                        {
                            BlankTabLineConf(tab_blk, cellcol, blkRow, true);
                            cellcol = 1; blkRow += 1;
                            tab_blk.Rows.Add(ref miss);
                            tab_blk.Rows[blkRow].Cells.Split(1, tabColumnCount, true);//分隔单元格至与start row数目一致
                        }
                        else
                        {
                            for (int i = 1; i < cellcol; i++)
                                blkwid = blkwid + tab_blk.Rows[blkRow].Cells[i].Width;
                            // The answer cell gets the span width less the number cell and, unless
                            // labels are suppressed, 0.78 cm (PgCircle 4) or 0.75 cm per label;
                            // e.g. cellWidth 8.5, span 1 and three labels give 8.5 − 0.46 − 2.25 =
                            // 5.79 cm. When the label count modulo tabColumnCount − 2 reaches half
                            // the span width, the full span width is used.
                            if (gradeLabel_temp.Count() % (tabColumnCount - 2) < cellWidth * (blkcol - tmpTitInfo.blankstyle[0] + 1) / 2.0)
                                noIntervalWid = cellWidth * (blkcol - tmpTitInfo.blankstyle[0] + 1) - hidCol - extFitTxtWid - (OnlineGradeLabel ? 0 : (StaticPara.PgCircle == 4 ? 0.78f : 0.75f) * (gradeLabel_temp.Count() % (tabColumnCount - 2)));
                            else
                                noIntervalWid = cellWidth * (blkcol - tmpTitInfo.blankstyle[0] + 1);
                        }
                    }
                }
                else
                {
                    // Sub-questions without their own score get a tick and a cross label and no
                    // step.
                    gradeLabel_temp = new string[] { "√", "×" };//客观判断题
                    tmpTitInfo.step = null;
                }
                // maxlin is the number of small cells the answer cell should span: cells per
                // column times the span, minus three, using integer division; e.g. 21 cells,
                // blkcol 2 and span 1 give 21/2·1 − 3 = 7.
                int maxlin = tabColumnCount / blkcol * (blkcol - tmpTitInfo.blankstyle[0] + 1) - 3;

                // Unless the sub-question starts at cell 1, a new row is begun when: in row-by-row
                // mode with online marking or no score labels, cellcol + maxlin + the label count
                // exceeds the row's cells; with score labels, the row's remaining points are fewer
                // than the labels, number and answer cell need; or there are more labels than the
                // row's cells minus two.
                if (!((!(StaticPara.MarkingStyle == "Online") && (tit2scothas || gradeLabel_temp.Count() > (tab_blk.Rows[blkRow].Cells.Count - 2))) ||
                    (cellcol == 1 || sel_direction != 0 || cellcol + maxlin + gradeLabel_temp.Count() <= tab_blk.Rows[blkRow].Cells.Count)) ||
                    (tit2scothas && cellcol != 1 && ((int)(wdapp.CentimetersToPoints(cellWidth * blkcol) - blkwid) < (int)wdapp.CentimetersToPoints((StaticPara.PgCircle == 4 ? 0.78f : 0.75f) * (gradeLabel_temp.Count() % (tabColumnCount - 2)) + noIntervalWid + hidCol + extFitTxtWid))) ||
                    (gradeLabel_temp.Count() > (tab_blk.Rows[blkRow].Cells.Count - 2) && cellcol != 1))
                {
                    // The current row is closed from cellcol onward before the new row is appended
                    // and split back into tabColumnCount cells.
                    BlankTabLineConf(tab_blk, cellcol, blkRow, true);
                    cellcol = 1; blkRow += 1;
                    tab_blk.Rows.Add(ref miss);
                    tab_blk.Rows[blkRow].Cells.Split(1, tabColumnCount, true);//分隔单元格至与start row数目一致
                }
                // curRow and curcol advance as this sub-question's cells are written, while blkRow
                // and cellcol keep its starting cell for the j_ bookmark and for the next
                // iteration.
                int curRow = blkRow;
                int curcol = cellcol;
                //格子作答区
                tab_blk.Rows[blkRow].Cells[cellcol].Width = wdapp.CentimetersToPoints(hidCol + extFitTxtWid);//使从左到右第二个单元格插入字符时左右对齐,0.4强制撑开到指定大小
                tab_blk.Rows[blkRow].Cells[cellcol].Range.Text = tmpTitInfo.tit2seri;
                tab_blk.Rows[blkRow].Cells[cellcol].Range.Font.Name = "Calibri";
                tab_blk.Rows[blkRow].Cells[cellcol].Range.Font.Size = 7;//右下角小题编号普遍7号
                tab_blk.Rows[blkRow].Cells[cellcol].Range.Font.Underline = word.WdUnderline.wdUnderlineNone;
                tab_blk.Rows[blkRow].Cells[cellcol].Range.Font.Bold = -1;
                // Periods in tit2seri become "d" because Word bookmark names allow only letters,
                // digits and underscores; e.g. "1.2" becomes "1d2".
                wddoc.Bookmarks.Add("scope_start_" + tit1num + "_" + tmpTitInfo.tit2seri.Replace(".", "d"), tab_blk.Rows[blkRow].Cells[cellcol].Range);

                curcol++;
                //不在线后台打分则填空区插分格
                if (!OnlineGradeLabel)
                {
                    // Each label takes its own cell, written as "[label]", starting right after
                    // the number cell.
                    for (int i = 0; i < gradeLabel_temp.Count(); i++)//每循环一次插入答题分格
                    {
                        // On reaching the last cell, labels continue at cell 2 of a new row, so
                        // the last cell never holds a label; the old row is closed first only if a
                        // label was already written there.
                        if (curcol == tabColumnCount)
                        {  //当单元格达到行的上限时，插入新行
                            if (i != 0)
                                BlankTabLineConf(tab_blk, curcol, curRow, true);
                            curcol = 2; curRow++;
                            tab_blk.Rows.Add(ref miss);
                            tab_blk.Rows[curRow].Cells.Split(1, tabColumnCount, true);
                            tab_blk.Rows[curRow].Cells[1].Width = wdapp.CentimetersToPoints(hidCol + extFitTxtWid);//撑开强制对齐
                        }
                        tab_blk.Rows[curRow].Cells[curcol].Range.Text = "[" + gradeLabel_temp[i] + "]";
                        if (tit2scothas)
                        {
                            tab_blk.Rows[curRow].Cells[curcol].Range.Font.Name = "宋体";
                            tab_blk.Rows[curRow].Cells[curcol].Width = StaticPara.PgCircle == 4 ? wdapp.CentimetersToPoints(0.78f) : wdapp.CentimetersToPoints(0.75f);
                            // After the last score label, a stpend_ bookmark is placed where
                            // EndKey leaves the cursor in that label's cell.
                            if (i == gradeLabel_temp.Count() - 1)
                            {
                                tab_blk.Rows[curRow].Cells[curcol].Range.Select();
                                wdapp.Selection.EndKey();
                                wddoc.Bookmarks.Add("stpend_" + tmpTitInfo.tit1seri + "_" + tmpTitInfo.tit2seri.Replace('.', 'd'));
                            }
                        }
                        else
                        {
                            tab_blk.Rows[curRow].Cells[curcol].Range.Font.Name = "Tahoma";
                            tab_blk.Rows[curRow].Cells[curcol].Width = wdapp.CentimetersToPoints(0.9f);
                        }

                        tab_blk.Rows[curRow].Cells[curcol].Range.Font.Size = 10;
                        // FitTextWidth fits every label to 0.63 cm, so labels of different lengths
                        // take the same width.
                        tab_blk.Rows[curRow].Cells[curcol].Range.FitTextWidth = wdapp.CentimetersToPoints(.63f);//不同字体・大小略有不同
                        tab_blk.Rows[curRow].Cells[curcol].Range.Font.Underline = word.WdUnderline.wdUnderlineNone;
                        curcol++;
                    }
                }
                else
                {
                    // With no label cells, the answer cell may span two more cells.
                    maxlin = maxlin + 2;
                }

                //跳转光标到数字前面，插入数字书签
                tab_blk.Rows[blkRow].Cells[cellcol + 1].Range.Select();
                // The j_ bookmark goes at the start of the cell after the number, which holds the
                // first label when labels were written there.
                wdapp.Selection.HomeKey();
                wddoc.Bookmarks.Add("j_" + tit1num + "_" + tmpTitInfo.tit2seri.Replace('.', 'd'));

                // When the answer would run past the row end, each of its blankstyle[1] answer
                // rows goes on a new three-cell row: a number-width cell, the answer cell of the
                // span width, and a filler of blkcol − 1 columns.
                if (((curcol - 1) + maxlin) > tabColumnCount)
                {
                    for (int i = 0; i < tmpTitInfo.blankstyle[1]; i++)//一个小题右下角数值的下方可能需要插入多个空白格
                    {
                        BlankTabLineConf(tab_blk, curcol, curRow, true);
                        curcol = 2; curRow += 1;
                        tab_blk.Rows.Add(ref miss);
                        tab_blk.Rows[curRow].Cells.Split(1, 3, true);
                        tab_blk.Rows[curRow].Cells[1].Width = wdapp.CentimetersToPoints(hidCol + extFitTxtWid);//撑开强制对齐
                        tab_blk.Rows[curRow].Cells[3].Width = wdapp.CentimetersToPoints((blkcol - 1) * cellWidth);//撑开强制对齐
                        tab_blk.Rows[curRow].Cells[2].Width = wdapp.CentimetersToPoints(cellWidth * (blkcol - tmpTitInfo.blankstyle[0] + 1) - hidCol - extFitTxtWid);//撑开强制对齐
                        // The first answer cell creates the sub-question's dic_cnposs entry, and
                        // later answer rows add to the same list.
                        if (!dic_cnposs.ContainsKey(tmpTitInfo.tit1seri + "_" + tmpTitInfo.tit2seri))
                            dic_cnposs.Add(tmpTitInfo.tit1seri + "_" + tmpTitInfo.tit2seri, new KeyValuePair<bool, List<Point>>(tmpTitInfo.type == 1101, new List<Point>()));
                        dic_cnposs[tmpTitInfo.tit1seri + "_" + tmpTitInfo.tit2seri].Value.Add(new Point(curRow, curcol));
                    }
                }
                else
                {
                    // Otherwise the answer cell follows the labels on the same row, and each
                    // further answer row (i > 0) is a fresh row split into tabColumnCount cells.
                    for (int i = 0; i < tmpTitInfo.blankstyle[1]; i++)
                    {
                        if (i > 0)
                        {
                            curcol = 2; curRow += 1;
                            tab_blk.Rows.Add(ref miss);
                            tab_blk.Rows[curRow].Cells.Split(1, tabColumnCount, true);
                            tab_blk.Rows[curRow].Cells[1].Width = wdapp.CentimetersToPoints(hidCol + extFitTxtWid);//撑开强制对齐
                        }
                        if (tit2scothas)
                        {
                            if (gradeLabel_temp.Count() % (tabColumnCount - 2) < cellWidth * (blkcol - tmpTitInfo.blankstyle[0] + 1) / 2.0)
                                noIntervalWid = cellWidth * (blkcol - tmpTitInfo.blankstyle[0] + 1) - hidCol - extFitTxtWid - (OnlineGradeLabel ? 0 : (StaticPara.PgCircle == 4 ? 0.78f : 0.75f) * (gradeLabel_temp.Count() % (tabColumnCount - 2)));
                            else
                            {
                                noIntervalWid = cellWidth * (blkcol - tmpTitInfo.blankstyle[0] + 1);//下方是空单元格扩充宽度
                                // If the labels, number and full-span answer cell together exceed
                                // cellWidth × blkcol, the answer moves to a new row first.
                                if (((StaticPara.PgCircle == 4 ? 0.78f : 0.75f) * (gradeLabel_temp.Count() % (tabColumnCount - 2)) + hidCol + extFitTxtWid + noIntervalWid > (cellWidth * blkcol)))
                                {
                                    BlankTabLineConf(tab_blk, curcol, curRow, true);
                                    curcol = 2; curRow += 1;
                                    tab_blk.Rows.Add(ref miss);
                                    tab_blk.Rows[curRow].Cells.Split(1, tabColumnCount, true);
                                    tab_blk.Rows[curRow].Cells[1].Width = wdapp.CentimetersToPoints(hidCol + extFitTxtWid);
                                }
                            }
                        }
                        else
                            noIntervalWid = cellWidth * (blkcol - tmpTitInfo.blankstyle[0] + 1) - hidCol - extFitTxtWid - (OnlineGradeLabel ? 0 : 0.9f * gradeLabel_temp.Count());
                        // Without score labels, each tick or cross label takes 0.9 cm from the
                        // answer width above; the answer cell is then selected so the merge below
                        // can extend from it.
                        tab_blk.Rows[curRow].Cells[curcol].Range.Select();
                        // Merging is skipped in column-by-column mode when the sub-question starts
                        // at cell 1, except on the first row.
                        if (!(sel_direction != 0 && cellcol == 1) || (curRow == 1))
                        {   //将插入的单元格合并到一起
                            // The merge takes every cell to the row end when the sub-question
                            // spans the full row (blankstyle[0] of 1) or maxlin would pass the
                            // end; otherwise it takes maxlin − 1 cells. maxlin is overwritten here
                            // and keeps the new value for the rest of this sub-question.
                            maxlin = (tmpTitInfo.blankstyle[0] == 1 || curcol + maxlin > tab_blk.Rows[curRow].Cells.Count) ?
                                tab_blk.Rows[curRow].Cells.Count - curcol : maxlin - 1;
                            if (maxlin > 0)
                            {
                                // MoveRight with Extend set to 1 widens the selection by maxlin
                                // cells, and Merge joins them into one answer cell.
                                wdapp.Selection.MoveRight(1, maxlin, 1);
                                wdapp.Selection.Cells.Merge();
                            }
                        }

                        // Later answer rows take the full span less the number cell; the first
                        // takes noIntervalWid, which already allows for the labels before it.
                        if (i > 0)
                            tab_blk.Rows[curRow].Cells[curcol].Width = wdapp.CentimetersToPoints(cellWidth * (blkcol - tmpTitInfo.blankstyle[0] + 1) - hidCol - extFitTxtWid);//撑开强制对齐
                        else
                            tab_blk.Rows[curRow].Cells[curcol].Width = wdapp.CentimetersToPoints(noIntervalWid);//撑开强制对齐
                        if (!dic_cnposs.ContainsKey(tmpTitInfo.tit1seri + "_" + tmpTitInfo.tit2seri))
                            dic_cnposs.Add(tmpTitInfo.tit1seri + "_" + tmpTitInfo.tit2seri, new KeyValuePair<bool, List<Point>>(tmpTitInfo.type == 1101, new List<Point>()));
                        dic_cnposs[tmpTitInfo.tit1seri + "_" + tmpTitInfo.tit2seri].Value.Add(new Point(curRow, curcol));
                    }
                }
                if (tmpTitInfo.type == 1101)//填空题汉字抄写
                {
                    // For character copying, InsertCNChar gets the answer cell's range, the
                    // dictionary key and AIchars, and the scope_end_ bookmark is set here; the
                    // loop after the table does not set a second one for these entries.
                    InsertCNChar(tab_blk.Rows[curRow].Cells[curcol].Range, tmpTitInfo.tit1seri + "_" + tmpTitInfo.tit2seri, tmpTitInfo.AIchars);
                    wdapp.Selection.EndKey();
                    InsertBkMk("scope_end_" + tmpTitInfo.tit1seri + "_" + tmpTitInfo.tit2seri.Replace('.', 'd'), wddoc);
                }

                // Column-by-column mode moves down: after celowner rows it returns to row 1 one
                // cell right of this answer, otherwise it continues on the row below, appending
                // that row if it does not exist yet.
                if (sel_direction == 1)//左到右自下到上
                {
                    // When curcol + maxlin + 3 exceeds the row's cells, BlankTabLineConf with
                    // isLast false acts only if curcol + 1 is the last cell, widening it to the
                    // paper edge or deleting it when a point or less is left.
                    if ((curcol + maxlin + 3) > tab_blk.Rows[curRow].Cells.Count)
                        BlankTabLineConf(tab_blk, curcol + 1, curRow, false);
                    if (blkRow == celowner)
                    { blkRow = 1; cellcol = curcol + 1; }
                    else
                    {
                        blkRow = curRow + 1;
                        if (tab_blk.Rows.Count < blkRow)//如果下一格填充的是新行
                        {
                            tab_blk.Rows[curRow].Cells[tab_blk.Rows[curRow].Cells.Count].Select();//需要添加行的上一行移动
                            tab_blk.Rows.Add(ref miss);//添加到末尾以覆盖表格最后一行的初始化首行无内容性质
                            tab_blk.Rows[curRow].Cells[1].Width = wdapp.CentimetersToPoints(hidCol + extFitTxtWid);//撑开强制对齐
                        }
                    }
                }
                else
                {
                    // Row-by-row mode continues on the same row at the cell after the answer cell.
                    cellcol = curcol + 1;
                    blkRow = curRow;
                }
            }
            // After the last sub-question, the remaining cells of its row are merged and stretched
            // to the paper width.
            BlankTabLineConf(tab_blk, cellcol, blkRow, true);

            // In three-column column-by-column layouts, the row below the last position is closed
            // as well when one exists.
            if (sel_direction == 1 && blkcol == 3 && blkRow < tab_blk.Rows.Count)
                BlankTabLineConf(tab_blk, cellcol, blkRow + 1, true);
            // Answer cells are finished once the whole grid is laid out, so the cell widths read
            // here are the laid-out ones.
            foreach (var p in dic_cnposs)
            {
                if (p.Value.Key)
                {
                    // Character-copying answers keep their content, and only their first cell is
                    // left-aligned.
                    tab_blk.Rows[p.Value.Value[0].X].Cells[p.Value.Value[0].Y].Range.ParagraphFormat.Alignment = word.WdParagraphAlignment.wdAlignParagraphLeft;
                }
                else
                {
                    foreach (var p1 in p.Value.Value)
                    {
                        string tmpstr = "";
                        // The cell is filled with underlined spaces that form a writing line,
                        // about two spaces per font-size unit of width minus two; e.g. a 150 pt
                        // cell at size 7 gives (int)(21.4)·2 − 2 = 40 spaces, and a result of zero
                        // or less leaves the cell empty.
                        int tmpcnt = (int)(tab_blk.Rows[p1.X].Cells[p1.Y].Width / tab_blk.Rows[p1.X].Cells[p1.Y].Range.Font.Size) * 2 - 2;
                        while (tmpcnt > 0)
                        {
                            tmpstr += " ";
                            tmpcnt -= 1;
                        }
                        tab_blk.Rows[p1.X].Cells[p1.Y].Range.Text = tmpstr;
                        tab_blk.Rows[p1.X].Cells[p1.Y].Range.Font.Underline = word.WdUnderline.wdUnderlineSingle;
                        tab_blk.Rows[p1.X].Cells[p1.Y].VerticalAlignment = word.WdCellVerticalAlignment.wdCellAlignVerticalBottom;
                        tab_blk.Rows[p1.X].Cells[p1.Y].Range.ParagraphFormat.Alignment = word.WdParagraphAlignment.wdAlignParagraphLeft;
                        // Selecting each cell in turn leaves the last one selected, so the
                        // scope_end_ bookmark after EndKey falls at the end of the sub-question's
                        // last answer cell.
                        tab_blk.Rows[p1.X].Cells[p1.Y].Range.Select();
                    }
                    wdapp.Selection.EndKey();
                    InsertBkMk("scope_end_" + p.Key.Replace('.', 'd'), wddoc);
                }
            }

            //最后再添加多一行，主要起到外观效果
            tab_blk.Borders.InsideLineStyle = word.WdLineStyle.wdLineStyleNone;
            // The final row is appended after the inner borders are removed; it is 0.5 cm high for
            // tsty 1111 and 0.1 cm otherwise.
            tab_blk.Rows.Add(ref miss);
            tab_blk.Rows[tab_blk.Rows.Count].Height = tsty == 1111 ? wdapp.CentimetersToPoints((float)0.5) : wdapp.CentimetersToPoints((float)0.1);
            tab_blk.Rows.LeftIndent = wdapp.CentimetersToPoints(-0.19f);
            tab_blk.Borders.OutsideLineStyle = word.WdLineStyle.wdLineStyleSingle;
            tab_blk.Borders.OutsideLineWidth = word.WdLineWidth.wdLineWidth075pt;
            tab_blk.Borders.OutsideColor = word.WdColor.wdColorBlack;
            // LookSelBlkSco runs last, on a list fetched again with false rather than the
            // dictionary used above, from which the heading entry was removed.
            LookSelBlkSco(tit1num, FindSubTitList(tit1num, false));
        }

        //对指定行列下行的剩余单元格处理
        private void BlankTabLineConf(word.Table tab_blk, int colIdx, int rowIdx, bool isLast = true)
        {
            // Closes a row at colIdx so its cells add up to StaticPara.PaperWidth: with isLast,
            // the cells from colIdx to the end become one; when colIdx is already the last cell,
            // that cell is resized; past the end, or with isLast false and cells after colIdx,
            // nothing changes.
            float paperWidthCM = StaticPara.PaperWidth;
            if (colIdx < tab_blk.Rows[rowIdx].Cells.Count & isLast)
            {//横向合并
                // The selection starts at colIdx and extends right by Count − colIdx cells; e.g.
                // colIdx 15 in a 21-cell row takes six more cells before the merge.
                tab_blk.Rows[rowIdx].Cells[colIdx].Range.Select();
                wdapp.Selection.MoveRight(1, tab_blk.Rows[rowIdx].Cells.Count - colIdx, 1);
                wdapp.Selection.Cells.Merge();
                float tmpWidth = 0;
                for (int i = 1; i < colIdx; i++)
                    tmpWidth = tmpWidth + tab_blk.Rows[rowIdx].Cells[i].Width;
                try
                {
                    // The merged cell takes the paper width in points minus the widths before it;
                    // e.g. 17 cm (481.9 pt) with 300 pt used gives 181.9 pt.
                    tab_blk.Rows[rowIdx].Cells[colIdx].Width = wdapp.CentimetersToPoints(paperWidthCM) - tmpWidth;
                }
                catch
                {
                    // If Word rejects that width, the merged cell is deleted with cells shifting
                    // left, and the leftover width is added to the previous cell so the row still
                    // reaches the paper width.
                    tab_blk.Rows[rowIdx].Cells[colIdx].Range.Select();
                    wdapp.Selection.Cells.Delete(0);
                    tab_blk.Rows[rowIdx].Cells[colIdx - 1].Width =
                        tab_blk.Rows[rowIdx].Cells[colIdx - 1].Width + wdapp.CentimetersToPoints(paperWidthCM) - tmpWidth;
                }
            }
            else if (colIdx == tab_blk.Rows[rowIdx].Cells.Count)
            {//原行尾格子
                float tmpWidth = 0;
                for (int i = 1; i < colIdx; i++)
                    tmpWidth = tmpWidth + tab_blk.Rows[rowIdx].Cells[i].Width;
                var restWidth = wdapp.CentimetersToPoints(paperWidthCM) - tmpWidth;
                // With one point or less left, the last cell is deleted instead of being resized.
                if (restWidth > 1)
                    tab_blk.Rows[rowIdx].Cells[colIdx].Width = restWidth;
                else
                {
                    tab_blk.Rows[rowIdx].Cells[colIdx].Range.Select();
                    wdapp.Selection.Cells.Delete(0);
                }
            }
        }
    }
}
