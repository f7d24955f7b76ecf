/*
 * Builds and formats the score-related parts of a Word exam paper through Word Interop, using the
 * shared `wddoc` document and `wdapp` application objects from the partial class. `formatForm`
 * bookmarks a table and gives it a boxed, compact layout. `CalcAddLine` fills a cell with
 * underlined blank answer lines. `OnlineChangeCalc` rewrites the "(n分)" score text after a
 * sub-question number. `ArtificialMarkCalc` puts a locked, bookmarked text box of score boxes at
 * the right of a cell; most steps move `wdapp.Selection`, so each step depends on where the
 * previous one left the cursor.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    public partial class RefreshTitInfo :BaseModule
    {
        //设置表和书签属性
        private void formatForm(Table tab, string bkmk, int titsty)
        {
            // Dots in `bkmk` become 'd' for both the log and the name, because Word bookmark names
            // cannot contain periods; "3.2" is stored as "3d2".
            BuildPaper_PA1.ThisAddIn.log.WirteLog(BuildPaper_PA1.MessageType.Pass, "插入" + bkmk.Replace('.','d') + "书签", MethodBase.GetCurrentMethod().Name);
            wddoc.Bookmarks.Add(bkmk.Replace('.', 'd'), tab.Range);
            // Inner borders are removed and a single 1pt black outer border is set, so the table
            // shows as one box.
            tab.Borders.InsideLineStyle = WdLineStyle.wdLineStyleNone;
            tab.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
            tab.Borders.OutsideLineWidth = WdLineWidth.wdLineWidth100pt;
            tab.Borders.OutsideColor = WdColor.wdColorBlack;
            tab.LeftPadding = 0;
            tab.RightPadding = 0;
            tab.TopPadding = 0;
            tab.BottomPadding = 0;
            tab.Spacing = 0;
            tab.AllowPageBreaks = true;
            tab.AllowAutoFit = false;
            tab.Range.ParagraphFormat.LineSpacing = 12;
            // Rows are 0.6 cm in auto mode, with more than two rows, or with two rows and `titsty`
            // above 5500; otherwise 0.4 cm. For example, a 2-row table with `titsty` 5000 in a
            // non-auto mode gets 0.4 cm.
            if (StaticPara.CalcMode == "auto" || tab.Rows.Count > 2 || (tab.Rows.Count > 1 && titsty > 5500))
            {
                tab.Rows.Height = wdapp.CentimetersToPoints((float)(0.6));
            }
            else
            {
                tab.Rows.Height = wdapp.CentimetersToPoints((float)(0.4));
            }
            // With `PgCircle` 6 the height is scaled by 1.25, so 0.6 cm becomes 0.75 cm and 0.4 cm
            // becomes 0.5 cm.
            if (StaticPara.PgCircle == 6) { tab.Rows.Height = tab.Rows.Height * 1.25f; }
            for (int i = 1; i <= tab.Rows.Count; i++)
            {
                tab.Rows[i].Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
                // The last row keeps the table-wide height and formatting unless `titsty` > 5500,
                // `sCourse` is 1 and `ppmode` is positive. Every row that passes this check is
                // reset below to exactly 0.6 cm, centred, in 8pt black 宋体.
                if (i == tab.Rows.Count && (titsty <= 5500 || StaticPara.sCourse != 1 || RibbonX.ppmode <=0)) continue;
                tab.Rows[i].Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                tab.Rows[i].Range.Cells.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;
                tab.Rows[i].Range.ParagraphFormat.DisableLineHeightGrid = -1;
                tab.Rows[i].HeightRule = WdRowHeightRule.wdRowHeightExactly;
                tab.Rows[i].Range.Font.Size = 8;
                tab.Rows[i].Range.Font.Name = "宋体";
                tab.Rows[i].Range.Font.ColorIndex = WdColorIndex.wdBlack;
                tab.Rows[i].Range.Font.Italic = 0;
                tab.Rows[i].Height = wdapp.CentimetersToPoints((float)(0.6));                
            }
            // Paddings are set again after the row loop, this time with a 0.04 cm top padding.
            tab.LeftPadding = 0;
            tab.RightPadding = 0;
            tab.TopPadding = wdapp.CentimetersToPoints((float)(0.04));
            tab.BottomPadding = 0;
            tab.Range.Cells.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;
            tab.Range.Font.ColorIndex = WdColorIndex.wdBlack;
          
        }
        /// <summary>
        /// Fills one cell of row `row` with `lineSum` underlined lines of spaces, each `higth` cm
        /// tall. It then adds four 2pt paragraphs below them and, when `isAtc` is set, bookmarks
        /// the cell as `bkmk`.
        /// </summary>
        private void CalcAddLine(Microsoft.Office.Interop.Word.Table tab, int row, int lineSum = 5,float higth=1, bool isAtc = false, string bkmk = "")
        {
            string lineSpace = "";
            string emptyLine = "";            
            // Takes the number of spaces that fill the cell as twice the cell width divided by
            // font size, minus 2. For example, a 400pt cell at 10pt gives 40*2-2 = 78 spaces.
            int spaceWeight = (int)(tab.Rows[row].Cells[1].Width / tab.Rows[row].Cells[1].Range.Font.Size) * 2 - 2;//设置有下划线的字符数量            
            while (spaceWeight > 0)
            {
                lineSpace += " ";
                spaceWeight--;
            }
            // Each line starts with a paragraph break, so `lineSum` 5 produces five underlined
            // lines of spaces.
            lineSpace = "\r\n" + lineSpace;            
            for (int i = 0; i < lineSum; i++)
            {
                emptyLine += lineSpace;
            }
            tab.Rows[row].Cells[1].Select();
            wdapp.Selection.ParagraphFormat.WordWrap = 0;
                // The start and end positions of the typed text are recorded so that only this
                // text gets the underline and spacing.
                int start = wdapp.Selection.Start;            
            wdapp.Selection.TypeText(emptyLine);
            int end= wdapp.Selection.End;
            Range rg = wddoc.Range(Type.Missing, Type.Missing);
            rg.Start = start;
            rg.End = end;            
            rg.Font.Underline = WdUnderline.wdUnderlineSingle;
            // Dividing by 0.035, roughly centimetres per point, converts `higth` in cm to points;
            // 1 gives about 28.6pt.
            rg.ParagraphFormat.LineSpacing = higth / (float)0.035;
            rg.ParagraphFormat.CharacterUnitLeftIndent = (float)0.5;

            tab.Rows[row].Cells[1].VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalBottom;
            tab.Rows[row].Cells[1].Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
            //单独回车一次，否则段落属性设定和上一行联系
            wdapp.Selection.TypeText("\r\n");
            //添加大块回车
            wdapp.Selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
            // The exact 2pt spacing set on the insertion point applies to the four breaks typed
            // next, so they add almost no height.
            wdapp.Selection.ParagraphFormat.LineSpacing = 2;

            wdapp.Selection.TypeText("\r\n\r\n\r\n\r\n");
            if (isAtc)
            {
                wddoc.Bookmarks.Add(bkmk, tab.Rows[row].Cells[1].Range);
            }

        }

        /// <summary>
        /// Finds the first line of a sub-question and replaces its score text "(x分)" or "（x分）" with
        /// "(score分)", using ASCII brackets. Exceptions are logged and then swallowed.
        /// </summary>
        private void OnlineChangeCalc(SubTitInfo subTitInfo)
        {
            //tit2seri很可能不是唯一的，所以先必须限定大题名称
            try
            {
                //查找大题和二级题目的范围
                Microsoft.Office.Interop.Word.Range currentRange = selTit2Range(subTitInfo.tit1tit2seri, subTitInfo.type);
                // Moving to the start of the range and extending one line down (unit 5, extend 1)
                // narrows the search to the sub-question's first line.
                currentRange.Select();
                wdapp.Selection.HomeKey();
                wdapp.Selection.MoveDown(5, 1, 1);
                currentRange = wdapp.Selection.Range;

                // Passing the score through `double` normalises it; "2.50" becomes "2.5".
                string svalue = Convert.ToDouble(subTitInfo.score).ToString();
                int rgStart = currentRange.Start;
                int rgEnd = currentRange.End;

                bool allret = true;

                // A number with exactly one dot, such as "3.2", is followed by a space in the
                // text; any other number, such as "3", is followed by ".". This gives "3.2 " and
                // "3." as search prefixes.
                string dot = subTitInfo.tit2seri + (subTitInfo.tit2seri.Split('.').Count()==2?" ":".");
                //分别处理（0.5）或(0.5)两种表示方式的情况
                if (!currentRange.Find.Execute(FindText: dot + @"[(（]?????分[)）]", MatchWildcards: true, Forward: false, Replace: WdReplace.wdReplaceAll, ReplaceWith: dot + "(" + svalue + "分)", Wrap: WdFindWrap.wdFindStop))
                {
                    //再次尝试几个有限常见字符
                    currentRange.Start = rgStart;
                    currentRange.End = rgEnd;
                    // Each wildcard `?` matches exactly one character, so the searches try 5, 4,
                    // 3, 2 and then 1 characters between the bracket and 分. "(2.5分)" is found on
                    // the three-character pass. The range is reset before each retry.
                    if (!currentRange.Find.Execute(FindText: dot + @"[(（]????分[)）]", MatchWildcards: true, Forward: false, Replace: WdReplace.wdReplaceAll, ReplaceWith: dot + "(" + svalue + "分)", Wrap: WdFindWrap.wdFindStop))
                    {
                        currentRange.Start = rgStart;
                        currentRange.End = rgEnd;
                        if (!currentRange.Find.Execute(FindText: dot + @"[(（]???分[)）]", MatchWildcards: true, Forward: false, Replace: WdReplace.wdReplaceAll, ReplaceWith: dot + "(" + svalue + "分)", Wrap: WdFindWrap.wdFindStop))
                        {
                            currentRange.Start = rgStart;
                            currentRange.End = rgEnd;
                            if (!currentRange.Find.Execute(FindText: dot + @"[(（]??分[)）]", MatchWildcards: true, Forward: false, Replace: WdReplace.wdReplaceAll, ReplaceWith: dot + "(" + svalue + "分)", Wrap: WdFindWrap.wdFindStop))
                            {
                                currentRange.Start = rgStart;
                                currentRange.End = rgEnd;
                                if (!currentRange.Find.Execute(FindText: dot + @"[(（]?分[)）]", MatchWildcards: true, Forward: false, Replace: WdReplace.wdReplaceAll, ReplaceWith: dot + "(" + svalue + "分)", Wrap: WdFindWrap.wdFindStop))
                                {
                                    allret = false;
                                }
                            }

                        }
                    }
                }



            }
            catch (Exception e)
            {
                // Failures are logged at `Pass` level and do not reach the caller.
                BuildPaper_PA1.ThisAddIn.log.WirteLog(BuildPaper_PA1.MessageType.Pass, e.ToString(), MethodBase.GetCurrentMethod().Name);

            }
        }
        //人工阅卷
        private  void ArtificialMarkCalc(Table calcTab, SubTitInfo subInfo, int row=1)
        {
            //计算半行数（注意开始和结束容许字符数不同，计算下划线长度时要剔除其他符号长度）
            int noCalcByte = 2 ;//两个字节(不包括最后空字符)
            
            // `float.Parse` throws on a non-numeric score, and this method has no catch block.
            if (float.Parse(subInfo.score)>=10)
            {
                noCalcByte = 2;
            }
            else
            {
                noCalcByte = 1;
            }
            
            string bstr = noCalcByte.ToString();
            if (subInfo.blankstyle[1] == 1)
            {
                //签名右移一格，所以多加两个下划线                    
                bstr += @"_";
                // The signature adds two units to the count used for the text box width.
                noCalcByte += 2;
            }
            //先设置单元格高度
            if (calcTab.Cell(row, 1).Height < wdapp.CentimetersToPoints((float)1.4))
            {
                // Cells shorter than 1.4 cm are raised to 1.8 cm so that the 1.5 cm text box fits.
                calcTab.Cell(row, 1).Height = wdapp.CentimetersToPoints((float)1.8);
                //内容靠上              
                calcTab.Cell(row, 1).VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalTop;
                //调整分数对齐
                calcTab.Cell(row, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
            }
            calcTab.Cell(row, 1).Select();
            Microsoft.Office.Interop.Word.Selection currentSelection = wdapp.Selection;            
            //移动光标至首行行首            
            wdapp.Selection.HomeKey();
            // Home followed by End leaves the cursor at the end of the cell's first line, where
            // the box is anchored.
            wdapp.Selection.EndKey();
            //创建文本框     
            //分值文本框右侧对齐所在行，微调水平位置确保不压单元格线
            float Top = wdapp.Selection.get_Information(WdInformation.wdVerticalPositionRelativeToPage) + 2;
            float Left = wdapp.Selection.get_Information(WdInformation.wdHorizontalPositionRelativeToPage);
            // Width in cm is count*1.4, minus 1.4 when the count is above 2, plus 0.5. Score 8
            // gives 1.9 cm, score 8 with a signature (count 3) gives 3.3 cm, and score 12 with a
            // signature (count 4) gives 4.7 cm.
            float width = wdapp.CentimetersToPoints((float)(noCalcByte * 1.4 - (noCalcByte > 2 ? 1.4:0) +0.5));
            float hight = wdapp.CentimetersToPoints((float)1.5);
            Microsoft.Office.Interop.Word.Shape txb = wddoc.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, Left, Top, width, hight);
            txb.WrapFormat.Type = WdWrapType.wdWrapSquare;
            txb.RelativeHorizontalPosition = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionRightMarginArea;

            //设置绝对位置会导致2页显示底0大题，暂时还是不采用绝对位置
            txb.RelativeVerticalPosition = WdRelativeVerticalPosition.wdRelativeVerticalPositionLine;
            txb.TextFrame.MarginTop = 0;
            txb.TextFrame.MarginBottom = txb.TextFrame.MarginTop;
            txb.Line.DashStyle = Microsoft.Office.Core.MsoLineDashStyle.msoLineSolid;
            txb.Line.Weight = (float)0.25;
            // The box border is hidden, so only the top borders of the characters inside show as
            // writing lines.
            txb.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
            //设置文本框内容和格式
            txb.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
            // Lets Word process pending messages before the new shape is selected.
            System.Windows.Forms.Application.DoEvents();
            txb.Select();

            //其实可以不必加书签，因为select已经选择了
            wddoc.Bookmarks.Add("j_" + subInfo.tit1seri + "_" + subInfo.tit2seri.Replace('.','d'),wdapp.Selection.Range);

            txb.TextFrame.TextRange.Select();
            // Each pass types a white 30pt "空" with a thin black top border, which reads as a
            // blank line for one digit. It then types a white 15pt space with no border as a gap.
            for (int i = 0; i < (float.Parse(subInfo.score)>=10?2:1); i++)
            {
                wdapp.Selection.EndKey();
                wdapp.Selection.ParagraphFormat.AutoAdjustRightIndent = 0;
                wdapp.Selection.ParagraphFormat.DisableLineHeightGrid = -1;
                wdapp.Selection.Font.Color = WdColor.wdColorWhite;
                wdapp.Selection.Text = "空";
                wdapp.Selection.Font.Size = 30;
                wdapp.Selection.Font.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
                wdapp.Selection.Font.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderTop].LineWidth = WdLineWidth.wdLineWidth050pt;
                wdapp.Selection.Font.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderTop].Color = WdColor.wdColorBlack;

                //添加两个空格来填充单位格内无字符造成的空白
                wdapp.Selection.EndKey();
                wdapp.Selection.Text = " ";
                wdapp.Selection.Font.Size = 15;
                wdapp.Selection.Font.Color = WdColor.wdColorWhite;
                //取消分值上留空
                wdapp.Selection.Font.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleNone;
            }
            //如果需要添加签名，则再减两个下划线
            if (subInfo.blankstyle[1] == 1)
            {
                wdapp.Selection.EndKey();
                // Removes the trailing space and types a black 30pt "." and then one more bordered
                // white "空" as the signature blank.
                wdapp.Selection.TypeBackspace();
                wdapp.Selection.Font.Size = 30;
                wdapp.Selection.Font.Color = WdColor.wdColorBlack;
                wdapp.Selection.TypeText(@".");
                wdapp.Selection.EndKey();
                wdapp.Selection.Text = "空";
                wdapp.Selection.Font.Color = WdColor.wdColorWhite;
                wdapp.Selection.Font.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
                wdapp.Selection.Font.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderTop].LineWidth = WdLineWidth.wdLineWidth050pt;
                wdapp.Selection.Font.Borders[Microsoft.Office.Interop.Word.WdBorderType.wdBorderTop].Color = WdColor.wdColorBlack;


            }

            txb.TextFrame.TextRange.Select();
            wdapp.Selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;
           

            // Adding the same bookmark name again points it at the full formatted text of the box.
            wddoc.Bookmarks.Add("j_" + subInfo.tit1seri + "_" + subInfo.tit2seri.Replace('.', 'd'), wdapp.Selection.Range);
            //开始移动单元格内容，使之靠左
            calcTab.Cell(row, 1).Select();
            wdapp.Selection.HomeKey();
            wdapp.Selection.ParagraphFormat.LineSpacing = 20;
            //第一行光标选择到5行表格行尾
            calcTab.Cell(row, 1).Select();
            // Moves to the start of the cell, down one line (unit 5), then extends to the end of
            // that paragraph (unit 4). This selects the second line of the cell.
            wdapp.Selection.HomeKey(5, Type.Missing);
            wdapp.Selection.MoveDown(5, 1, Type.Missing);
            wdapp.Selection.MoveDown(4, 1, 1);
            float lnSp1 = wdapp.Selection.ParagraphFormat.LineSpacing;
            string cellText = wdapp.Selection.Text.Replace("\r", "").Replace("\n", "");
            //如果最后一单元格只有一个空格(长度大于1后被去除)
            if (cellText.IndexOf(" ") > -1 && cellText.Replace(" ", "") == "" && wdapp.Selection.InlineShapes.Count == 0 && cellText.Replace(" ", "") == "")
            {               
                //留下5个空格
                int sps = (int)(width / wdapp.Selection.Range.Font.Size) * 2 + 2;
                // Estimates the line's width in points as the number of characters times half the
                // font size.
                int orslen = (int)(wdapp.Selection.Text.ToString().Length * wdapp.Selection.Range.Font.Size) / 2;
                if ((calcTab.Cell(row, 1).Width - width) < orslen)
                {
                    //也可以直接拼接5个空格
                    sps = (int)(((orslen + 15 + 15 - calcTab.Cell(row, 1).Width + width) / wdapp.Selection.Range.Font.Size)) * 2 + 2;

                    wdapp.Selection.Text = wdapp.Selection.Text.Substring(sps);

                    // Cutting the text can reset the line's spacing, so the value read before the
                    // cut is applied again.
                    wdapp.Selection.ParagraphFormat.LineSpacing = lnSp1;
                }
            }
            
            // Selects the box through its bookmark and wraps it in a group content control.
            // Locking the control means it cannot be deleted as a unit.
            BuildPaper_PA1.BaseModule.SelectBM("j_" + subInfo.tit1seri + "_" + subInfo.tit2seri.Replace('.', 'd'));
            wdapp.Selection.Range.ContentControls.Add(WdContentControlType.wdContentControlGroup);            
            wdapp.Selection.ParentContentControl.LockContentControl = true;
        }
        //修改分值标记
        public void ChangeCalcMark(SubTitInfo theSub,int words=5)
        {
            try
            {
                // Builds the bookmark name in the same `j_<tit1seri>_<tit2seri with d>` pattern
                // that `ArtificialMarkCalc` uses for the score box.
                string bmk = "j_" + theSub.tit1seri + "_" + theSub.tit2seri.Replace(".", "d");
                
            }
            catch (Exception e)
            {
                // Exceptions are logged at `Pass` level and not rethrown.
                BuildPaper_PA1.ThisAddIn.log.WirteLog(BuildPaper_PA1.MessageType.Pass, e.ToString(), MethodBase.GetCurrentMethod().Name);

            }


        }//换分值结束
    }

      


}
