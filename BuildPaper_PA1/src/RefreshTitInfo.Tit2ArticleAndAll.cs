/*
 * Writes one big question and its sub-questions into the open Word document at the cursor.
 * Sub-items are dispatched by numeric type code, and other parts of this class do the actual
 * insertion. InsertAll and InsertSATMath both start by typing the big-question heading with its
 * total score, then hand the remaining sub-items on. InsertAllList batches consecutive fill-in or
 * choice items and sends each essay or calculation item on its own. InsertSATMath splits items
 * into groups of four or five and has InsertSATMath_sub draw one answer-grid table per group. All
 * methods share the Word selection as a moving cursor, so each step depends on where the previous
 * one left it. They find earlier content again through bookmarks named from the question serials.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    public partial class RefreshTitInfo : BaseModule
    {
        /// <summary>
        /// Places an essay sub-question after any existing content and marking area, then hands off
        /// to InsertArticle and finally moves the cursor past the sub-question's range.
        /// </summary>
        private void InsertTit2Article(SubTitInfo subTitInfo)
        {
            // Character count for the essay grid: a zero selcount with ppmode 1 becomes 900 when
            // sCourse is 1, otherwise 17; any other case keeps selcount as given.
            int artstylechars = Convert.ToInt32(subTitInfo.selcount == 0 && RibbonX.ppmode == 1 ? StaticPara.sCourse == 1 ? 900 : 17 : subTitInfo.selcount);
            float sco = float.Parse(subTitInfo.score);
            if (subTitInfo.mutilscostp.Count != 0)
            {
                sco = 0;
                foreach (float[] t in subTitInfo.mutilscostp)
                {
                    sco += t[0];
                }
            }
            wdapp.Selection.ParagraphFormat.LineSpacingRule = Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceSingle;
            // Leaves a table first, so that the new paragraph is not typed inside a cell.
            if (wdapp.Selection.Information[Microsoft.Office.Interop.Word.WdInformation.wdWithInTable])
            {
                wdapp.Selection.MoveDown();
                wdapp.Selection.HomeKey();
            }
            wdapp.Selection.TypeParagraph();
            wdapp.Selection.MoveLeft();
            // Extends back to the line start to test whether the line just above the new paragraph
            // is empty; if it has text, a further paragraph is added so the essay does not join
            // it.
            wdapp.Selection.HomeKey(Microsoft.Office.Interop.Word.WdUnits.wdLine, Microsoft.Office.Interop.Word.WdMovementType.wdExtend);
            if(wdapp.Selection.Text.Trim('\r') != "")
            {
                wdapp.Selection.EndKey();
                wdapp.Selection.TypeParagraph();
            }
            if (StaticPara.MarkingStyle == "Onpaper" || !(StaticPara.sCourse == 1))
            {
                wdapp.Selection.TypeParagraph();
                InsertCalcMark1(subTitInfo,artstylechars);
            }

            // Bookmark names replace dots in the sub-serial with 'd', e.g. tit1seri 3 and tit2seri
            // "1.2" give "form_3_1d2".
            ThisAddIn.log.WirteLog(MessageType.Pass, "form_" + subTitInfo.tit1seri + "_" + subTitInfo.tit2seri.Replace('.', 'd') + "书签", System.Reflection.MethodInfo.GetCurrentMethod().Name);
            if (wddoc.Bookmarks.Exists("form_" + subTitInfo.tit1seri + "_" + subTitInfo.tit2seri.Replace('.', 'd')))
            {
                // When a form bookmark already exists, the cursor is collapsed just past it so the
                // essay follows that content.
                SelectBM("form_" + subTitInfo.tit1seri + "_" + subTitInfo.tit2seri.Replace('.', 'd'));
                wdapp.Selection.MoveRight();
            }

            // Type codes above 5502 are folded into 5501 when sCourse is 1 and into 5502
            // otherwise; only 5501 gets the heading and article grid below.
            int subtype = subTitInfo.type <= 5502 ? subTitInfo.type : StaticPara.sCourse == 1 ? 5501 : 5502;
            if (subtype == 5501)
            {
                wdapp.Selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine, Microsoft.Office.Interop.Word.WdMovementType.wdExtend);
                // If the rest of the line holds text, a fresh line is opened and the cursor
                // returns above it, so the heading does not overwrite that text.
                if (wdapp.Selection.Text.Trim('\r') != "")
                {
                    wdapp.Selection.EndKey();
                    wdapp.Selection.TypeParagraph();
                    wdapp.Selection.MoveUp();
                }
                wdapp.Selection.EndKey();
                wdapp.Selection.Font.Underline = Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineNone;
                wdapp.Selection.ParagraphFormat.LineSpacingRule = Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceExactly;
                wdapp.Selection.ParagraphFormat.LineSpacing = 12;
                wdapp.Selection.Text = subTitInfo.tit2seri + ".(" + subTitInfo.score + "分)";
                wdapp.Selection.EndKey();
                // The tit1_ bookmark is added at the cursor after it moves to the end of the
                // heading line.
                wddoc.Bookmarks.Add("tit1_" + subTitInfo.tit1seri + "_" + subTitInfo.tit2seri.Replace(".", "d"), wdapp.Selection.Range);
                ThisAddIn.log.WirteLog(MessageType.Pass, "插入作文" + subTitInfo.tit1tit2seri + "字数" + artstylechars, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                InsertArticle("Article_" + subTitInfo.tit1seri + "_" + subTitInfo.tit2seri.Replace('.', 'd'), subTitInfo.AIchars, artstylechars);
            }
            selTit2Range(subTitInfo.tit1tit2seri, subTitInfo.type).Select();
            wdapp.Selection.MoveEnd();
        }

        /// <summary>
        /// Uses the entry keyed "0." plus the big-question number as the heading, then removes it
        /// so only sub-questions reach InsertAllList.
        /// </summary>
        private void InsertAll(int titsty, int tit1num, int ctl)
        {

            TitInfo tIfo = StaticPara.TitInfoDict[tit1num];
            Dictionary<string, SubTitInfo> subtitdict = FindSubTitList(tit1num, true);

            ThisAddIn.log.WirteLog(MessageType.Pass, "开始插入：" + tit1num + "\t" + tIfo.totscores + "\t" + titsty, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            AddTit1Name(subtitdict["0." + tit1num], "（共" + tIfo.totscores + "分）", tit1num);
            subtitdict.Remove("0." + tit1num);
            InsertAllList(subtitdict.Values.ToList());
        }

        /// <summary>
        /// Walks sub-questions in list order; the list must hold at least one item, because the
        /// first element is read before the loop.
        /// </summary>
        private void InsertAllList(List<SubTitInfo> subTitDict)
        {

            List<SubTitInfo> sltitsloc = new List<SubTitInfo>();
            wdapp.Selection.MoveEnd(Microsoft.Office.Interop.Word.WdUnits.wdParagraph, 1);
            // If the paragraph holds the heading's tit1_ bookmark, a new paragraph is opened after
            // it; otherwise the cursor goes to the line start.
            if (wdapp.Selection.Bookmarks.Exists("tit1_" + subTitDict[0].tit1seri + "_"))
            {
                wdapp.Selection.EndKey();
                wdapp.Selection.TypeParagraph();
            }
            else
            {
                wdapp.Selection.HomeKey();
            }
            foreach (var item in subTitDict)
            {
                int vItemtype = item.type;
                item.oritype = vItemtype;
                // Types 1000–2000 count as fill-in blanks; types 2000–4000 join them only when
                // SelectionMode is "man", otherwise the next branch treats them as choice items.
                if (s_Between(vItemtype, 1000, 2000) || ((s_Between(vItemtype, 2000, 4000) && StaticPara.SelectionMode == "man")))
                {
                    if (!sltitsloc.Contains(item))
                    {
                        sltitsloc.Add(item);
                    }
                    // While the following item is of the same kind, the loop continues and keeps
                    // batching. E.g. types 1500, 1600, 2500 outside "man" mode: 1500 waits, and
                    // 1600 flushes both as one blank group. Skipped items do not advance the
                    // progress bar.
                    if (subTitDict.Last().tit1tit2seri != item.tit1tit2seri)
                    {
                        if (s_Between(subTitDict[subTitDict.IndexOf(item) + 1].type, 1000, 2000) || ((s_Between(subTitDict[subTitDict.IndexOf(item) + 1].type, 2000, 4000)) && StaticPara.SelectionMode == "man"))
                        {
                            continue;
                        }
                    }
                    InsertTit2Blank(sltitsloc);
                    // ToDictionary keys on tit1tit2seri, so two items in one batch with the same
                    // serial would throw.
                    LookSelBlkSco(item.tit1seri, sltitsloc.ToDictionary(i => i.tit1tit2seri));
                    // After a batch, the cursor is moved just past the last item's form bookmark,
                    // ready for the next item.
                    SelectBM("form_" + sltitsloc.Last().tit1seri + "_" + sltitsloc.Last().tit2seri.Replace('.', 'd'));
                    wdapp.Selection.MoveRight();
                    sltitsloc.Clear();
                }
                else if (s_Between(vItemtype, 2000, 4000))
                {
                    if (!sltitsloc.Contains(item))
                    {
                        sltitsloc.Add(item);
                    }
                    if (subTitDict.Last().tit1tit2seri != item.tit1tit2seri)
                    {
                        if (s_Between(subTitDict[subTitDict.IndexOf(item) + 1].type, 2000, 4000))
                        {
                            continue;
                        }
                    }
                    InsertTit2Sel(sltitsloc);
                    LookSelBlkSco(item.tit1seri, sltitsloc.ToDictionary(j => j.tit1tit2seri));
                    SelectBM("form_" + sltitsloc.Last().tit1seri + "_" + sltitsloc.Last().tit2seri.Replace('.', 'd'));
                    wdapp.Selection.MoveRight();
                    sltitsloc.Clear();
                }
                else if (s_Between(vItemtype, 4000, 6000))
                {
                    // Codes 5501, 5502 or any code whose text starts with "550" are essays;
                    // everything else in 4000–6000 is a calculation item.
                    if (vItemtype == 5501 || vItemtype == 5502 || vItemtype.ToString().StartsWith("550"))
                    {
                        InsertTit2Article(item);
                    }
                    else
                    {
                        InsertTit2Calc(item);
                    }
                    Microsoft.Office.Interop.Word.Range titRan = selTit2Range(item.tit1tit2seri, vItemtype);
                    titRan.Select();
                    // When sCourse is 1, items in 5500–6000 collapse the range to its end before
                    // the cursor moves on.
                    if (s_Between(vItemtype, 5500, 6000) && StaticPara.sCourse == 1)
                    {
                        titRan.Start = titRan.End;
                        titRan.Select();
                    }
                    wdapp.Selection.EndKey();

                }

                StaticPara.UpdateProBar();
            }
        }

        /// <summary>
        /// Types the big-question heading with its total score, bookmarks it, then lays out its
        /// sub-questions in answer-grid tables of four (PgCircle 6) or five per row.
        /// </summary>
        public void InsertSATMath(int titsty, int tit1num, int ctl)
        {
            TitInfo tIfo = StaticPara.TitInfoDict[tit1num];
            Dictionary<string, SubTitInfo> subtitdict = FindSubTitList(tit1num, true);
            wdapp.Selection.ParagraphFormat.LineSpacing = 13f;
            //strart 标题段
            ThisAddIn.log.WirteLog(MessageType.Pass, "开始插入：" + tit1num + "\t" + tIfo.totscores + "\t" + titsty, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            wdapp.Selection.ParagraphFormat.LineSpacingRule = Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceAtLeast;
            wdapp.Selection.TypeText(subtitdict["0." + tit1num].tit1name + "（共" + tIfo.totscores + "分）");
            wddoc.Bookmarks.Add("tit1_" + tit1num + "_", wdapp.Selection.Range);
            wdapp.Selection.EndKey();
            subtitdict.Remove("0." + tit1num);
            //end
            List<List<string>> listT2Num = new List<List<string>>();



            int qs = 5;
            if(StaticPara.PgCircle == 6)
            {
                qs = 4;
            }
            // Keys are the sub-serials in dictionary order; a duplicate tit2seri throws here.
            string[] t2Num = subtitdict.Values.ToDictionary(i => i.tit2seri).Keys.ToArray();
            // Adding 0.01 to the group size keeps exact multiples from producing an extra empty
            // group. E.g. with 10 items and qs 5, 10/5.01 + 1 ≈ 2.996 truncates to 2 groups; with
            // 11 items, ≈ 3.195 gives 3.
            int setCount = (int)((float)subtitdict.Count() / (qs + 0.01f) + 1);
            for (int i = 0; i < setCount; i++)
            {
                List<string> temp = new List<string>();
                // The last group is usually short: reading past the end of t2Num throws, and the
                // catch keeps the serials already added. E.g. 7 items in fives give groups of 5
                // and 2.
                try
                {
                    if(StaticPara.PgCircle == 6)
                    {
                        temp.Add(t2Num[i * 4]);
                        temp.Add(t2Num[i * 4 + 1]);
                        temp.Add(t2Num[i * 4 + 2]);
                        temp.Add(t2Num[i * 4 + 3]);
                    }
                    else
                    {
                        temp.Add(t2Num[i * 5]);
                        temp.Add(t2Num[i * 5 + 1]);
                        temp.Add(t2Num[i * 5 + 2]);
                        temp.Add(t2Num[i * 5 + 3]);
                        temp.Add(t2Num[i * 5 + 4]);
                    }
                }
                catch
                {
                }
                listT2Num.Add(temp);
            }
            for (int ii = 0; ii < listT2Num.Count; ii++)
            {
                InsertSATMath_sub(tit1num, listT2Num[ii]);

                wdapp.Selection.EndKey();
                // Between tables a 6-point spacer paragraph is typed; after each table, spacing
                // goes back to exactly 13 points.
                if (ii < listT2Num.Count - 1)
                {
                    wdapp.Selection.ParagraphFormat.LineSpacingRule = Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceExactly;
                    wdapp.Selection.ParagraphFormat.LineSpacing = 6;
                    wdapp.Selection.TypeParagraph();
                }
                wdapp.Selection.ParagraphFormat.LineSpacingRule = Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceExactly;
                wdapp.Selection.ParagraphFormat.LineSpacing = 13;
                StaticPara.UpdateProBar();
            }
            // Removes a trailing empty paragraph left after the last table.
            if (wdapp.Selection.Text == "" || wdapp.Selection.Text == "\r")
            {
                wdapp.Selection.Delete();
            }
        }

        /// <summary>
        /// Builds one 13-row answer grid with five columns per sub-question, sized in fixed
        /// centimetres with zero cell padding. It fills heading, mark and number cells, then leaves
        /// the cursor after the table.
        /// </summary>
        public void InsertSATMath_sub(int t1num, List<string> t2num)
        {
            Microsoft.Office.Interop.Word.WdColor lineColor2 = Microsoft.Office.Interop.Word.WdColor.wdColorGray35;
            int tsum = 5 * t2num.Count;
            Microsoft.Office.Interop.Word.Table table1 = wddoc.Tables.Add(wdapp.Selection.Range, 13, tsum);
            // The form_ bookmark spans the whole table; the j_ bookmark marks cell (13, 1). Both
            // are named after the group's first serial.
            wddoc.Bookmarks.Add("form_" + t1num + "_" + t2num[0].Replace(".", "d"), table1.Range);
            wddoc.Bookmarks.Add("j_" + t1num + "_" + t2num[0].Replace(".", "d"), table1.Cell(13, 1).Range);
            table1.Rows.LeftIndent = wdapp.CentimetersToPoints(-0.19f);
            table1.Columns.Width = wdapp.CentimetersToPoints(0.6f);
            table1.Rows.HeightRule = Microsoft.Office.Interop.Word.WdRowHeightRule.wdRowHeightExactly;
            table1.Rows.Height = wdapp.CentimetersToPoints(0.41f);
            table1.LeftPadding = 0;
            table1.RightPadding = 0;
            table1.TopPadding = 0;
            table1.BottomPadding = 0;
            table1.Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            table1.Range.Cells.VerticalAlignment = Microsoft.Office.Interop.Word.WdCellVerticalAlignment.wdCellAlignVerticalCenter;
            table1.Range.ParagraphFormat.DisableLineHeightGrid = -1;
            table1.Range.ParagraphFormat.LineSpacingRule = Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceExactly;
            table1.Range.Font.Size = 6;
            table1.Range.Font.Name = "Times New Roman";
            table1.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderVertical].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle;
            table1.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderVertical].Color = Microsoft.Office.Interop.Word.WdColor.wdColorGray35;
            table1.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderTop].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle;
            table1.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderTop].Color = Microsoft.Office.Interop.Word.WdColor.wdColorGray35;
            table1.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderBottom].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle;
            table1.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderBottom].Color = Microsoft.Office.Interop.Word.WdColor.wdColorGray35;
            table1.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderRight].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle;
            table1.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderRight].Color = Microsoft.Office.Interop.Word.WdColor.wdColorGray35;
            table1.Rows[1].Borders.InsideLineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle;
            table1.Rows[1].Borders.OutsideLineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle;
            table1.Rows[1].Borders.InsideColor = lineColor2;
            table1.Rows[1].Borders.OutsideColor = lineColor2;
            // Column positions inside each five-column block: headRows are the first column,
            // btmHeadRows columns 3–4, and btmSubRows columns 2–5. Each list is cut to the number
            // of sub-questions.
            List<int> headRows = new List<int> { 1, 6, 11, 16, 21 };
            List<int> btmHeadRows = new List<int> { 3, 4, 8, 9, 13, 14, 18, 19, 23, 24 };
            List<int> btmSubRows = new List<int> { 2, 3, 4, 5, 7, 8, 9, 10, 12, 13, 14, 15, 17, 18, 19, 20, 22, 23, 24, 25 };
            headRows = headRows.Take(t2num.Count()).ToList();
            btmHeadRows = btmHeadRows.Take(2 * t2num.Count()).ToList();
            btmSubRows = btmSubRows.Take(4 * t2num.Count()).ToList();
            for (int i = 0; i < headRows.Count(); i++)
            {
                // Heading cells lose their top and bottom borders in row 1 and their bottom border
                // in row 13; the first block also loses its left border.
                table1.Cell(1, headRows[i]).Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderTop].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleNone;
                if(i == 0)
                {
                    table1.Cell(1, headRows[i]).Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderLeft].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleNone;
                }
                table1.Cell(1, headRows[i]).Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderBottom].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleNone;
                table1.Cell(13, headRows[i]).Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderBottom].LineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleNone;
                table1.Cell(1, headRows[i]).Range.Text = t2num[i];
                wddoc.Bookmarks.Add("SAT_MATH_" + t1num + "_" + t2num[i].Replace('.', 'd'), table1.Cell(1, headRows[i]).Range);
            }
            for (int i = 0; i < btmHeadRows.Count; i++)
            {
                // Row 2 of columns 3 and 4 in each block gets "[ / ]" with only the slash bold.
                // MoveLeft(1, 5, 1) extends back over those five characters so FitTextWidth
                // squeezes them into 0.35 cm.
                table1.Cell(2, btmHeadRows[i]).Range.Select();
                wdapp.Selection.HomeKey();
                wdapp.Selection.TypeText("[ ");
                wdapp.Selection.Font.Bold = -1;
                wdapp.Selection.TypeText("/");
                wdapp.Selection.Font.Bold = 0;
                wdapp.Selection.TypeText(" ]");
                wdapp.Selection.MoveLeft(1,5,1);
                wdapp.Selection.FitTextWidth = wdapp.CentimetersToPoints(0.35f);
            }
            for (int i = 0; i < btmSubRows.Count; i++)
            {

                // Row 3 of each block's four answer columns gets brackets around symbol 9679 at 3
                // points, again fitted into 0.35 cm.
                table1.Cell(3, btmSubRows[i]).Range.Select();
                wdapp.Selection.HomeKey();
                wdapp.Selection.TypeText("[ ");
                wdapp.Selection.Font.Size = 3;
                wdapp.Selection.InsertSymbol(9679, "Times New Roman", true);
                wdapp.Selection.Font.Size = 6;
                wdapp.Selection.TypeText(" ]");
                wdapp.Selection.MoveLeft(1, 5, 1);
                wdapp.Selection.FitTextWidth = wdapp.CentimetersToPoints(0.35f);
            }
            int ss = 0;
            // Rows 4–13 carry the digits 0–9 in order, one row per digit. The 0 row is left blank
            // in the second column of each block, where (column + 3) % 5 is 0, e.g. column 2 or 7.
            for (int i = 4; i <= 13; i++)
            {
                for (int j = 0; j < btmSubRows.Count; j++)
                {
                    if (ss == 0 && (btmSubRows[j]+3)%5 == 0)
                    {
                        continue;
                    }
                    table1.Cell(i, btmSubRows[j]).Range.Text = "[ " + ss + " ]";
                }
                ss += 1;
            }
            // A 0.3 cm row 14 is appended below the grid before the cursor is moved to the end of
            // the table.
            table1.Rows.Add();
            table1.Rows[14].HeightRule = Microsoft.Office.Interop.Word.WdRowHeightRule.wdRowHeightExactly;
            table1.Rows[14].Height = wdapp.CentimetersToPoints(0.3f);
            wdapp.Selection.Start = table1.Range.End;
        }
    }
}
