/*
 * Saves and builds answer areas in the active Word document, working through the shared wdapp
 * selection and wddoc. SaveOldCalc finds a sub-question's area by its bookmarks and narrows a
 * range to the first cell of one table row. It writes that range's WordOpenXML to a per-question
 * file under the Sub folder, or deletes that file when the area is blank. FindSubTitList filters
 * StaticPara.subTitLst by serial into a dictionary keyed by serial. InsertArticle and
 * InsertEnglishArticle insert bookmarked writing grids at the selection, and CharCountHint labels
 * character milestones; all but FindSubTitList move the selection as they work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;
using Newtonsoft.Json;
using System.IO;
using System.Reflection;

namespace BuildPaper_PA1
{
    public partial class RefreshTitInfo : BaseModule
    {

        /// <summary>
        /// 保存原作
        /// </summary>
        /// <param name="subInfo"></param>
        /// <param name="ctl">0-保存自己数据，1保存影子的数据</param>
        public void SaveOldCalc(SubTitInfo subInfo, int ctl = 0)
        {
            try
            {
                // The file name joins qrID and the sub-question serial, so saving the same
                // sub-question again targets the same file.
                string filepath = StaticPara.saveFolder + @"\Sub\" + StaticPara.qrID + "_" + subInfo.tit1tit2seri + "_old.doc";
                // Bookmark names cannot hold '.', so the serial's dots become 'd' (for example
                // "2.1" becomes "2d1"); ctl offsets the first-level number to address the shadow
                // copy's bookmark.
                if (!wddoc.Bookmarks.Exists("form_" + (subInfo.tit1seri + ctl) + "_" + subInfo.tit2seri.Replace('.', 'd'))) return; //没有解析，不保存
                if (subInfo.type > 5500 && StaticPara.sCourse == 1) return;
                ThisAddIn.log.WirteLog(MessageType.Pass, "保存" + subInfo.tit1tit2seri + "小题内容\n", MethodBase.GetCurrentMethod().Name);
                SelectBM("form_" + (subInfo.tit1seri + ctl) + "_" + subInfo.tit2seri.Replace('.', 'd'));
                //处理题目
                Word.Table tit1tab = wdapp.Selection.Tables[1];
                // EndKey moves the cursor to the end of the bookmarked text, so the row number
                // read next is the row where that bookmark ends.
                wdapp.Selection.EndKey();
                int
                    tit1tab_row_end = wdapp.Selection.Information[Word.WdInformation.wdEndOfRangeRowNumber];
                // For question-and-answer items the saved row sits two rows above the bookmark's
                // end row, or two above the last row when Word reports -1 outside a table.
                if (StaticPara.TitInfoDict[subInfo.tit1seri].tit2scotag == 2)//问答型题需要客体题干
                {
                    tit1tab_row_end = (tit1tab_row_end == -1 ? tit1tab.Rows.Count : tit1tab_row_end) - 2;
                }
                else
                {
                    tit1tab_row_end = tit1tab_row_end == -1 ? tit1tab.Rows.Count : tit1tab_row_end;
                }
                //处理分数
                if (wddoc.Bookmarks.Exists("AIPOS_" + (subInfo.tit1seri + ctl) + "_" + subInfo.tit2seri.Replace('.', 'd')))
                {
                    // An AIPOS bookmark, when present, replaces both the table and the row chosen
                    // above, including the two-row offset.
                    SelectBM("AIPOS_" + (subInfo.tit1seri + ctl) + "_" + subInfo.tit2seri.Replace('.', 'd'));
                    tit1tab = wdapp.Selection.Tables[1];
                    wdapp.Selection.EndKey();
                    tit1tab_row_end = wdapp.Selection.Information[Word.WdInformation.wdEndOfRangeRowNumber];
                }
                // Guards against -1, zero or a row past the table end (such as the offset result
                // going negative) by falling back to the last row.
                tit1tab_row_end = (tit1tab_row_end > 0 && tit1tab_row_end <= tit1tab.Rows.Count) ? tit1tab_row_end : tit1tab.Rows.Count;
                // The range is built in two passes: Home in the first cell gives its start, End in
                // the same cell gives its end, so subrang covers exactly that cell's content.
                tit1tab.Rows[tit1tab_row_end].Cells[1].Select();
                wdapp.Selection.HomeKey();
                Word.Range subrang = wdapp.Selection.Range;
                subrang.Start = wdapp.Selection.Range.Start;
                tit1tab.Rows[tit1tab_row_end].Cells[1].Select();
                wdapp.Selection.EndKey();
                subrang.End = wdapp.Selection.Range.End;

                // When the cell also carries the question-stem bookmark, the saved range is
                // trimmed so that it starts at the sub-question's score label rather than at the
                // top of the cell.
                if (subrang.Bookmarks.Exists("tit1_" + subInfo.tit1seri + "_" + subInfo.tit2seri.Replace(".", "d")))
                {
                    subrang.Select();
                    wdapp.Selection.HomeKey();
                    // Extends the selection one line down from the cell start (unit 5 is a line,
                    // extend 1 keeps the anchor), giving the area searched backward for the label.
                    wdapp.Selection.MoveDown(5, Type.Missing, 1);
                    Word.Range tinfo = wdapp.Selection.Range;
                    string sctxt = Convert.ToDouble(subInfo.score).ToString();
                    bool haveScore = true;
                    // A serial with exactly two dot parts gets a trailing space, others a trailing
                    // dot: "1.2" searches for "1.2 " and "3" for "3.".
                    string sub_ser = subInfo.tit2seri + (subInfo.tit2seri.Split('.').Count() == 2 ? " " : ".");
                    // Wildcard patterns are tried from five characters between the opening bracket
                    // and 分 down to one, half- or full-width brackets allowed; the first match
                    // ends the chain.
                    if (tinfo.Find.Execute(FindText: sub_ser + @"[(（]?????分[)）]", MatchWildcards: true, Forward: false, Wrap: Word.WdFindWrap.wdFindStop, Replace: Word.WdReplace.wdReplaceAll))
                    {
                    }
                    else if (tinfo.Find.Execute(FindText: sub_ser + @"[(（]????分[)）]", MatchWildcards: true, Forward: false, Wrap: Word.WdFindWrap.wdFindStop, Replace: Word.WdReplace.wdReplaceAll))
                    {
                    }
                    else if (tinfo.Find.Execute(FindText: sub_ser + @"[(（]???分[)）]", MatchWildcards: true, Forward: false, Wrap: Word.WdFindWrap.wdFindStop, Replace: Word.WdReplace.wdReplaceAll))
                    {
                    }
                    else if (tinfo.Find.Execute(FindText: sub_ser + @"[(（]??分[)）]", MatchWildcards: true, Forward: false, Wrap: Word.WdFindWrap.wdFindStop, Replace: Word.WdReplace.wdReplaceAll))
                    {
                    }
                    else if (tinfo.Find.Execute(FindText: sub_ser + @"[(（]?分[)）]", MatchWildcards: true, Forward: false, Wrap: Word.WdFindWrap.wdFindStop, Replace: Word.WdReplace.wdReplaceAll))
                    {
                    }
                    else
                    {
                        haveScore = false;
                    }
                    // Only a matched label moves the start; with no match the whole cell range is
                    // kept.
                    if (haveScore)
                        subrang.Start = tinfo.Start;

                }
                // Blank checks apply only when the range holds at most one table and no inline
                // pictures; content with pictures is always written.
                if ((subrang.Tables.Count == 0 || subrang.Tables.Count == 1) && subrang.InlineShapes.Count == 0) //无图无表格
                {
                    if (subrang.Text == null)
                    {
                        // A blank area must leave no file behind, so any file from an earlier save
                        // is truncated and then removed.
                        if (File.Exists(filepath))
                        {
                            FileStream fs1 = File.Create(filepath);
                            fs1.Close();
                            File.Delete(filepath);
                        }
                        return;
                    }
                    // Carriage returns, line feeds and spaces are stripped, so a cell holding only
                    // layout characters counts as empty.
                    string strTmp = subrang.Text;
                    strTmp = strTmp.Replace("\r", "").Replace("\n", "").Replace(" ", "");
                    if (strTmp == "")
                    {
                        if (File.Exists(filepath))
                        {
                            FileStream fs1 = File.Create(filepath);
                            fs1.Close();
                            File.Delete(filepath);
                        }
                        return;
                    }
                }
                // The Sub folder is created on demand before the first write.
                if (!Directory.Exists(StaticPara.saveFolder + "\\Sub"))
                {
                    Directory.CreateDirectory(StaticPara.saveFolder + "\\Sub");
                }
                // The old file is deleted before CreateText so the new XML fully replaces it.
                if (File.Exists(filepath))
                {
                    File.Delete(filepath);
                }
                subrang.Select();
                // The XML is read from the selection, so subrang must be selected right before
                // reading.
                using (StreamWriter sw = File.CreateText(filepath))
                {
                    try
                    {
                        // If Word cannot produce the XML, the catch below converts pictures and
                        // retries once.
                        sw.WriteLine(wdapp.Selection.WordOpenXML);
                    }
                    catch
                    {
                        //处理图片
                        int inlineLen = wdapp.Selection.InlineShapes.Count;
                        // Each inline picture, counted from 1, is cut and pasted back as an
                        // enhanced metafile at 65% scale; a failure on one picture is logged and
                        // the loop moves on.
                        for (int cc = 1; cc <= inlineLen; cc++)
                        {
                            ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n开始处理图片序号：" + cc, MethodBase.GetCurrentMethod().Name);

                            // Reselecting subrang before each picture keeps the picture index
                            // relative to the saved range after the previous paste.
                            subrang.Select();
                            wdapp.Selection.InlineShapes[cc].Select();
                            wdapp.Selection.Cut();

                            try
                            {
                                wdapp.Selection.PasteSpecial(DataType: Word.WdPasteDataType.wdPasteEnhancedMetafile, Link: false, Placement: Word.WdWrapType.wdWrapInline);
                                wdapp.Selection.ShapeRange.WrapFormat.Type = Word.WdWrapType.wdWrapInline;
                                wdapp.Selection.InlineShapes[1].ScaleHeight = 65;
                                wdapp.Selection.InlineShapes[1].ScaleWidth = 65;

                            }
                            catch (Exception ex2)
                            {
                                ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n处理图片异常序号：" + ex2.ToString(), MethodBase.GetCurrentMethod().Name);
                            }

                        }
                        // The retry reads from a fresh selection of subrang; if it throws too, the
                        // outer catch logs it and the file may remain partly written.
                        subrang.Select();
                        sw.WriteLine(wdapp.Selection.WordOpenXML);
                    }
                    
                    sw.Close();
                }
            }
            catch(Exception ex)
            {
                // All failures are only logged, so callers get no signal that the save did not
                // happen.
                ThisAddIn.log.WirteLog(MessageType.Pass, ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }



        /// <summary>
        /// 找到小题标内容，如果isAll包括根题干，如果不包含，则不包括根题干
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, SubTitInfo> FindSubTitList(int tit1num, bool isAll = true)
        {
            // For tit1num 3, "0.3" is taken when isAll is true, and "3.1" or "3.2.1" always;
            // "30.1" is excluded by the trailing dot in the prefix.
            List<SubTitInfo> rcSubTitLst = new List<SubTitInfo>();
            foreach (SubTitInfo info in StaticPara.subTitLst)
            {
                if (info.tit1tit2seri == "0." + tit1num && isAll)
                {
                    rcSubTitLst.Add(info);
                }
                if (info.tit1tit2seri.StartsWith(tit1num + "."))
                {
                    rcSubTitLst.Add(info);
                }
            }
            // ToDictionary throws on a repeated serial, so subTitLst must hold each serial once
            // among the matches.
            Dictionary<string, SubTitInfo> newdict = rcSubTitLst.ToDictionary(i => i.tit1tit2seri);
            return newdict;
        }

        /// <summary>
        /// 添加单元格
        /// </summary>
        public void InsertArticle(string bkmk, int aiChars, int words = 1000)
        {
            // A new paragraph set to exact 5 pt spacing sits in front of the table, giving a thin
            // gap before it.
            wdapp.Selection.TypeParagraph();
            wdapp.Selection.MoveLeft();
            wdapp.Selection.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceExactly;
            wdapp.Selection.ParagraphFormat.LineSpacing = 5;
            wdapp.Selection.MoveRight();
            // A one-cell outer table frames the grid; the grid itself is nested inside that cell.
            Word.Table addTable = wddoc.Tables.Add(wdapp.Selection.Range, 1, 1);
            addTable.Rows.LeftIndent = wdapp.CentimetersToPoints(-0.1f);
            addTable.set_Style("网格型");
            addTable.AllowAutoFit = false;
            addTable.AllowPageBreaks = true;
            addTable.Rows.HeightRule = Word.WdRowHeightRule.wdRowHeightAuto;
            addTable.Cell(1, 1).Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
            // num_h is the number of squares per line (21, or 16 when PgCircle is 6) and is also
            // the grid's column count.
            int rowcount = 94;
            int rowheight = 21;
            int num_h = 21;
            if (StaticPara.PgCircle == 6)
            {
                num_h = 16;
                rowheight = 16;
            }
            // Each line of squares is followed by a thin spacer row, hence the doubling: 1000
            // words at 21 per line gives (47 + 1) × 2 = 96 rows, and at 16 per line (62 + 1) × 2 =
            // 126.
            rowcount = (words / num_h + 1) * 2 + 1-1;
            addTable.Cell(1, 1).Select();
            wdapp.Selection.MoveLeft();
            // Moving left from the selected outer cell collapses the selection to the cell start,
            // so the grid is created inside the outer cell.
            Word.Table textfm = wddoc.Tables.Add(wdapp.Selection.Range, rowcount, rowheight);
            // The caller's bookmark spans the whole grid so later code can find it by name.
            wddoc.Bookmarks.Add(bkmk, textfm.Range);
            textfm.Borders.InsideLineStyle = Word.WdLineStyle.wdLineStyleNone;
            textfm.Borders.OutsideLineStyle = Word.WdLineStyle.wdLineStyleSingle;
            textfm.Borders.OutsideLineWidth = Word.WdLineWidth.wdLineWidth100pt;
            textfm.Borders.OutsideColor = Word.WdColor.wdColorBlack;
            textfm.Columns.Width = wdapp.CentimetersToPoints(0.72f);
            textfm.Rows.HeightRule = Word.WdRowHeightRule.wdRowHeightExactly;
            try
            {
                // Odd rows are writing lines and even rows are spacers; writing line k is row 2k -
                // 1 and its spacer is row 2k.
                for (int ii = 1; ii <= rowcount; ii++)
                {
                    // These heights apply to spacer rows (the 0.25 cm taller one every fifth row);
                    // odd rows are then reset to 0.7 cm below.
                    if (ii % 5 == 0)
                    {
                        textfm.Rows[ii].Height = wdapp.CentimetersToPoints(0.25F);
                    }
                    else
                    {
                        textfm.Rows[ii].Height = wdapp.CentimetersToPoints(0.21F);
                    }
                    if (ii % 2 == 1)
                    {
                        textfm.Rows[ii].Height = wdapp.CentimetersToPoints(0.7F);
                        textfm.Rows[ii].Borders.OutsideLineStyle = Word.WdLineStyle.wdLineStyleSingle;
                        textfm.Rows[ii].Borders.InsideLineStyle = Word.WdLineStyle.wdLineStyleSingle;
                        textfm.Rows[ii].Borders.InsideColor = Word.WdColor.wdColorGray90;
                        textfm.Rows[ii].Borders.OutsideColor = Word.WdColor.wdColorGray90;
                        continue;
                    }
                    // The final spacer row gets the total marker instead of a milestone; for 1000
                    // words at 21 per line row 96 is reached here first, so its case 96 in the
                    // switch never runs.
                    if (ii == rowcount)
                    {
                        // The marker column is the remainder on the last line: 1000 % 21 = 13,
                        // 1000 % 16 = 8; a remainder of 0 gives column 0, which Word rejects, and
                        // the catch then logs and stops the loop.
                        textfm.Cell(ii, words % num_h).Range.Select();
                        wdapp.Selection.HomeKey();
                        // Extends two characters to the right (unit 1 is a character) so the
                        // selection spans the next cell and Merge joins them for the label.
                        wdapp.Selection.MoveRight(1, 2, 1);
                        wdapp.Selection.Cells.Merge();
                        wdapp.Selection.Font.Superscript = BuildPaper_PA1.BaseModule.wdToggle;
                        wdapp.Selection.Font.Name = "楷体";
                        wdapp.Selection.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                        wdapp.Selection.Font.Size = 10.0f;
                        wdapp.Selection.TypeText("▲" + words + "字");
                        textfm.Rows[ii].Height = wdapp.CentimetersToPoints(0.27F);

                    }
                    else if (num_h == 21)
                    {
                        switch (ii)
                        {
                            case 10: CharCountHint(textfm, ii, 16 ,100); break;
                            case 20: CharCountHint(textfm, ii, 11, 200); break;
                            case 30: CharCountHint(textfm, ii, 6, 300); break;
                            case 40: CharCountHint(textfm, ii, 1, 400); break;
                            case 48: CharCountHint(textfm, ii, 17, 500); break;
                            case 58: CharCountHint(textfm, ii, 12, 600); break;
                            case 68: CharCountHint(textfm, ii, 7, 700); break;
                            case 78: CharCountHint(textfm, ii, 2, 800); break;
                            case 86: CharCountHint(textfm, ii, 18, 900); break;
                            case 96: CharCountHint(textfm, ii, 13, 1000); break;
                        }
                    }
                    else if (num_h == 16)
                    {
                        // With 16 per line, 100 = 6 × 16 + 4 gives row 14, column 4; 400 and 800
                        // end exactly on a line, so they use column 16, the last one.
                        switch (ii)
                        {
                            case 14: CharCountHint(textfm, ii, 4, 100); break;
                            case 26: CharCountHint(textfm, ii, 8, 200); break;
                            case 38: CharCountHint(textfm, ii, 12, 300); break;
                            case 50: CharCountHint(textfm, ii, 16, 400); break;
                            case 64: CharCountHint(textfm, ii, 4, 500); break;
                            case 76: CharCountHint(textfm, ii, 8, 600); break;
                            case 88: CharCountHint(textfm, ii, 12, 700); break;
                            case 100: CharCountHint(textfm, ii, 16, 800); break;
                            case 114: CharCountHint(textfm, ii, 4, 900); break;
                            case 126: CharCountHint(textfm, ii, 8, 1000); break;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n插入字数提示出错：" + ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            // Paddings are set after the grid is built, with a wider left padding and 12 cm width
            // for the 16-column layout.
            if (StaticPara.PgCircle == 6)
            {
                addTable.LeftPadding = wdapp.CentimetersToPoints(0.24f);
                addTable.PreferredWidth = wdapp.CentimetersToPoints(12f);
                addTable.Rows.LeftIndent= wdapp.CentimetersToPoints(0.05f);
            }
            else
            {
                addTable.LeftPadding = wdapp.CentimetersToPoints(0.1f);
                addTable.RightPadding = wdapp.CentimetersToPoints(0.1f);
                addTable.Rows.LeftIndent= wdapp.CentimetersToPoints(-0.1f); 
            }
            addTable.TopPadding= wdapp.CentimetersToPoints(0.1f);
            addTable.BottomPadding = wdapp.CentimetersToPoints(0.1f);
            // EndKey with unit 6 moves the cursor to the end of the document.
            wdapp.Selection.EndKey(6);


        }

        /// <summary>
        /// Places one milestone label in a spacer row cell by merging it with a neighbour, then
        /// shrinks that row to 0.27 cm.
        /// </summary>
        private void CharCountHint(Word.Table textfm, int rownum, int colnum ,int words)
        {
            float rowheight = wdapp.CentimetersToPoints(0.27f);
            textfm.Cell(rownum, colnum).Range.Select();
            wdapp.Selection.HomeKey();
            // In the 16-column layout 400 and 800 land in the last column, where nothing lies to
            // the right, so the merge extends left and the label is right-aligned with the marker
            // after the number.
            if (StaticPara.PgCircle == 6 && (words == 400 || words == 800))
            {
                wdapp.Selection.MoveLeft(1, 2, 1);
                wdapp.Selection.Cells.Merge();
                wdapp.Selection.Font.Superscript = BuildPaper_PA1.BaseModule.wdToggle;
                wdapp.Selection.Font.Name = "楷体";
                wdapp.Selection.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                wdapp.Selection.Font.Size = 10.0f;
                wdapp.Selection.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphRight;
                wdapp.Selection.TypeText(words + "字▲");
            }
            else {
                // Other milestones extend two characters to the right, take the neighbouring cell
                // into the merge, and put the marker before the number.
                wdapp.Selection.MoveRight(1,2,1);
                wdapp.Selection.Cells.Merge();
                wdapp.Selection.Font.Superscript = BuildPaper_PA1.BaseModule.wdToggle;
                wdapp.Selection.Font.Name = "楷体";
                wdapp.Selection.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                wdapp.Selection.Font.Size = 10.0f;
                wdapp.Selection.TypeText("▲" + words + "字");
            }
            // The fixed height is applied after typing, so the label does not grow the row.
            textfm.Rows[rownum].Height = rowheight;
        }



        /// <summary>
        /// 添加英语单元格
        /// </summary>
        private void InsertEnglishArticle(string bkmk, int words = 10)
        {
            // Same thin 5 pt spacer paragraph as InsertArticle, placed before the lined table.
            wdapp.Selection.TypeParagraph();
            wdapp.Selection.MoveLeft();
            wdapp.Selection.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceExactly;
            wdapp.Selection.ParagraphFormat.LineSpacing = 5;
            wdapp.Selection.MoveRight();
            int rowcount = 0;
            rowcount = words;
            // Here words is a line count: the table has that many rows and one column, each row
            // being one writing line.
            Word.Table textfm = wddoc.Tables.Add(wdapp.Selection.Range, rowcount, 1);
            wddoc.Bookmarks.Add(bkmk, textfm.Range);
            textfm.Borders.InsideLineStyle = Word.WdLineStyle.wdLineStyleNone;
            textfm.Borders.OutsideLineStyle = Word.WdLineStyle.wdLineStyleSingle;
            textfm.Borders.OutsideLineWidth = Word.WdLineWidth.wdLineWidth100pt;
            textfm.Borders.OutsideColor = Word.WdColor.wdColorBlack;
            textfm.Rows.HeightRule = Word.WdRowHeightRule.wdRowHeightExactly;
            textfm.LeftPadding = 0;
            textfm.RightPadding = 0;
            textfm.Rows.LeftIndent = wdapp.CentimetersToPoints(-0.18f);

            // Every fifth line is 1.3 cm instead of 1.2 cm, and each row gets its own bottom
            // border because inside borders are turned off.
            for (int ii = 1; ii <= words; ii++)
            {
                if (ii % 5 == 0)
                {
                    textfm.Rows[ii].Height = wdapp.CentimetersToPoints(1.3f);
                }
                else
                {
                    textfm.Rows[ii].Height = wdapp.CentimetersToPoints(1.2f);
                }
                textfm.Rows[ii].Range.Borders[Word.WdBorderType.wdBorderBottom].LineStyle = Word.WdLineStyle.wdLineStyleSingle;

            }
            //在最后一行插入空行
            textfm.Cell(words, 1).Range.Select();
            // Moves one line below the last cell (unit 5 is a line) and types a backspace there.
            wdapp.Selection.MoveDown(5, 1);
            wdapp.Selection.TypeBackspace();
        }


    }
}
