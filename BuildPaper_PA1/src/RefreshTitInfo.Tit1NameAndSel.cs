/*
 * Builds exam-paper sections in the active Word document through the current selection:
 * AddTit1Name writes a top-level section title, and InsertTit2Sel writes a bordered table of
 * answer boxes for a run of choice or true/false questions. Both methods start from wherever the
 * cursor is, first move it to an empty line outside any table, and then leave it after what they
 * inserted, so calls can follow one another. Every inserted item gets a bookmark whose name is
 * built from its serial numbers, which SelectBM and other code use to find it later. The title is
 * also wrapped in a locked rich-text content control titled "Tit" plus its number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using static BuildPaper_PA1.StaticPara;
using static System.String;
using TextBox = System.Windows.Forms.TextBox;

namespace BuildPaper_PA1
{
    public partial class RefreshTitInfo : BaseModule
    {
        /// <summary>
        /// Composes the title text, types it on an empty paragraph, bookmarks it as "tit1_N_",
        /// wraps it in a content control, and leaves the cursor below it.
        /// </summary>
        private void AddTit1Name(SubTitInfo titInfo,string name, int tit1num)
        {
            wdapp.Selection.ParagraphFormat.LineSpacingRule =WdLineSpacing.wdLineSpaceAtLeast;
            wdapp.Selection.ParagraphFormat.HangingPunctuation = 0;
            ThisAddIn.log.WirteLog(MessageType.Pass, "插入书签tit1_" + tit1num + "_", MethodInfo.GetCurrentMethod().Name);
            // When the section name already states a total, such as "共40分", the total in name is
            // dropped. For example, name "每题4分（共40分）" has "（共" at index 4, which is greater than
            // 3, so only "每题4分" is appended. For "（共40分）" the index is 0, so the title is the
            // section name alone.
            if (System.Text.RegularExpressions.Regex.IsMatch(titInfo.tit1name, "共[0-9]*分")||System.Text.RegularExpressions.Regex.IsMatch(titInfo.tit1name, "满分[0-9]*分"))
            {
                if (name.LastIndexOf("（共")>3)
                {
                    name = titInfo.tit1name + name.Substring(0, name.LastIndexOf("（"));
                }
                else
                {
                    name = titInfo.tit1name;
                }
            }
            else
            {
                name = titInfo.tit1name + name;
            }
            // With grades hidden, any text built from name is discarded.
            if(!IsTitGradeVisible)
            {
                name = titInfo.tit1name;
            }
            // Only for the first section when the dictionary holds exactly one entry: a blank line
            // directly above is removed, and the cursor steps back out of a table and goes to the
            // line end.
            if (titInfo.tit1seri==1&&TitInfoDict.Count() == 1)
            {
                wdapp.Selection.MoveUp(5, 1);
                if (wdapp.Selection.Text.Replace("\r", "").Replace("\n","")=="")//如果_tit1的自动上边有一行空行，则删除掉
                {
                    wdapp.Selection.Delete();
                }
                if(wdapp.Selection.Tables.Count>0)
                {
                    wdapp.Selection.MoveDown(5, 1);
                }
                wdapp.Selection.EndKey();
            }
            // If the cursor is still in a table, it moves down a line, to the line start, and then
            // up one paragraph.
            if (wdapp.Selection.Tables.Count > 0)
            {
                wdapp.Selection.MoveDown();
                wdapp.Selection.HomeKey();
                wdapp.Selection.MoveUp(4);
            }
            // If EndKey moves the cursor away from the recorded start, the line already has text.
            int start =wdapp.Selection.Start;
            wdapp.Selection.EndKey();
            if (wdapp.Selection.Start!=start)
            {
                wdapp.Selection.HomeKey();//如果此段不是空段，或者此段做在空段，则补个空段，确保插入的标题必然在段首
                wdapp.Selection.MoveLeft();
                wdapp.Selection.TypeParagraph();
                wdapp.Selection.MoveUp();
            }
            wdapp.Selection.TypeText(name);
            // The selection is collapsed after the typed title, so the bookmark marks a point at
            // the end of the title text.
            wddoc.Bookmarks.Add("tit1_" + tit1num + "_", wdapp.Selection.Range);
            wdapp.Selection.TypeParagraph();
            SelectBM("tit1_" + tit1num + "_");
            // Later steps need the paragraph start, so the cursor moves up a paragraph when the
            // bookmark is not already there.
            if (wdapp.Selection.Paragraphs[1].Range.Start != wdapp.Selection.Range.Start)
            {
                wdapp.Selection.MoveUp(4);
            }
            start = wdapp.Selection.Range.Start;
            SelectBM("tit1_" + tit1num + "_");
            wdapp.Selection.EndKey();
            int end = wdapp.Selection.Range.Start;
            Range range = wddoc.Range();
            range.Start = start;
            range.End = end;
            range.Select();//实现全选当前书签内的内容,发现当插入ContentControl，书签会自动去掉，所以要插入contentcontrol知道插入书签，所以先选中要插入ContentControl的部分
            // The content control's title "Tit" plus the number identifies this section title in
            // the document.
            wdapp.Selection.Range.ContentControls.Add(WdContentControlType.wdContentControlRichText).Title = "Tit" + tit1num;
            wdapp.Selection.ParentContentControl.LockContentControl = true;//可以使光标选择到Tit1，然后插入一个新的不会自动插入和控件
            // The bookmark is reselected because the steps above moved the cursor; MoveDown then
            // leaves it on the following line.
            SelectBM("tit1_" + tit1num + "_");
            wdapp.Selection.MoveDown();//光标移动到tit1书签以下
        }
        
        /// <summary>
        /// 在word选中区域插入选择题（tit2）的方法
        /// </summary>
        /// <param name="subTitInfoLis"></param>
        private void InsertTit2Sel(List<SubTitInfo> subTitInfoLis)
        {
            try
            {
                // Only the first question's serials and option count are used for the log entry
                // and the table sizing.
                SubTitInfo subTitInfo = subTitInfoLis[0];
                ThisAddIn.log.WirteLog(MessageType.Pass, "开始插入：" +subTitInfo.tit1tit2seri + "\t"+subTitInfo.type, MethodInfo.GetCurrentMethod().Name);
                int selPerPageMax = 20;//定义每行可写选择题的最大个数
                int rowCountPerPage = 20;//定义每列可写选择题的最大个数
                string NoneAns = SelFontSize == 0 ? "[ A ]" : "[A]";
                float selSizeF = SelFontSize == 0 ? 6 : 10;
                //判断是否为答卷分割版式
                if (PgCircle==6)
                {
                    rowCountPerPage = 15;
                }
                // Normal layout gives (int)(0.8*20+4) = 20 columns; the split layout (PgCircle 6)
                // gives (int)(0.8*15+4) = 16.
                selPerPageMax = (int)(0.8f * rowCountPerPage + 4f);//计算一个table最多能容纳多少选择题
                // For example, 10 questions with 4 options in 20 columns fit 20/5 = 4 per row, so
                // 10/4 + 1 = 3 rows are created. Empty rows are deleted at the end.
                int tableCount = subTitInfoLis.Count / (selPerPageMax/(subTitInfo.selcount+1)) + 1;//计算从subtitinfolist（当前节的第一道选择题）插入的话，需要插入多少个tableCount
                //光标移动至word内下一行，并判断是否有表格存在，如果存在，则光标移动到表格前，并换行
                if (wdapp.Selection.Information[WdInformation.wdWithInTable])
                {
                    wdapp.Selection.MoveDown();
                    wdapp.Selection.HomeKey();
                }
                if (wdapp.Selection.Tables.Count > 0)
                {
                    wdapp.Selection.TypeParagraph();
                }
                // The line ending just before the cursor is selected; if it holds more than
                // paragraph marks, a new paragraph is typed after it.
                wdapp.Selection.MoveLeft();
                wdapp.Selection.HomeKey(WdUnits.wdLine, WdMovementType.wdExtend);
                if (wdapp.Selection.Text.Trim('\r')!= "")
                {
                    wdapp.Selection.EndKey();
                    wdapp.Selection.TypeParagraph();
                }
                wdapp.Selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                wdapp.Selection.ParagraphFormat.LineSpacing = 5;
                wdapp.Selection.MoveRight();//插入tabe前，请光标指向word当前段落，否则报错
                Table tab = wddoc.Tables.Add(wdapp.Selection.Range, tableCount, selPerPageMax);//创建表格，tableCount行，selPerPageMax列
                tab.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;//修改行间距，解决答卷分割选择题行间距很大的问题
                tab.Borders.InsideLineStyle = WdLineStyle.wdLineStyleNone;//取消表格框线
                tab.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
                tab.Borders.OutsideLineWidth = WdLineWidth.wdLineWidth075pt;
                tab.Borders.OutsideColor = WdColor.wdColorBlack;
                //确定表格内字符的格式
                if (PgCircle!=6){
                    // Every column gets PaperWidth/20 centimetres, except in the split layout,
                    // which uses fixed widths.
                    tab.Columns.Width = wdapp.CentimetersToPoints(PaperWidth/20); //根据纸张宽度大小控制选择题表格字符的大小
                }
                else
                {
                    tab.Columns.Width = wdapp.CentimetersToPoints((float)0.77);
                }
                if (PgCircle==6)//是分割答卷的情况下，设置最后一列的宽度
                {
                    tab.Columns[tab.Columns.Count].Width = wdapp.CentimetersToPoints((float)0.45);
                }
                tab.Rows.HeightRule = WdRowHeightRule.wdRowHeightExactly;
                tab.Rows.Height = wdapp.CentimetersToPoints((float)0.67);//控制选择题表格的行高
                tab.LeftPadding = 0;//消除table中的内容和边框的空白距离
                tab.RightPadding = 0;
                tab.TopPadding = 0;
                tab.BottomPadding = 0;
                tab.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;//表格居中
                tab.Range.Cells.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;//表格内字符垂直居中
                tab.Range.ParagraphFormat.DisableLineHeightGrid = 0;//消除表格中的内容和分区线之间空白的高度
                tab.Range.Font.Size = 6;
                tab.Range.Font.Name = "Tahoma";
                tab.Range.Font.Color = WdColor.wdColorBlack;
                tab.Range.Font.Italic = 0;
                int row = 1;
                int col = 1;
                //subtitInfoLis中包含所有当前声明的相同类型的选择题
                for (int i = 0; i < subTitInfoLis.Count; i++)
                {
                    subTitInfo = subTitInfoLis[i];
                    // Periods in the question serial become 'd', since Word bookmark names cannot
                    // contain periods. Each "form_" bookmark spans the whole table.
                    wddoc.Bookmarks.Add("form_" + subTitInfo.tit1seri + "_" + subTitInfo.tit2seri.Replace('.', 'd'),tab.Range);//插入选择题标号
                    // The first cell of each question holds its number in bold Calibri 7, and the
                    // option cells follow to its right.
                    tab.Cell(row, col).Range.Text = subTitInfo.tit2seri;
                    tab.Cell(row, col).Range.Font.Name = "Calibri";
                    tab.Cell(row, col).Range.Font.Size = 7;
                    // A true/false question uses three cells: the number, then the true and false
                    // boxes. Its "j_" bookmark sits at the start of the true box.
                    if (s_Between(subTitInfo.type,2000,3000))//插入判断题答案，控制在以2000为首的类型大于2000小于3000的值才插入判断题的部分
                    {
                        tab.Cell(row, col).Range.Font.Size = 7;
                        tab.Cell(row, col).Range.Font.Bold = -1;
                        tab.Cell(row, col + 1).Range.Text = NoneAns.Replace("A", JudAns[true]);//插入正确选项
                        tab.Cell(row, col + 1).Range.Font.Size = selSizeF;
                        tab.Cell(row, col + 1).Range.FitTextWidth = wdapp.CentimetersToPoints((float)0.45);
                        tab.Cell(row, col + 1).Range.Font.Bold = 0;
                        tab.Cell(row, col + 1).Select();
                        wdapp.Selection.HomeKey();
                        wddoc.Bookmarks.Add("j_" + subTitInfo.tit1seri + "_" + subTitInfo.tit2seri.Replace('.', 'd'));//插入答案书签
                        tab.Cell(row, col + 2).Range.Font.Bold = 0;
                        tab.Cell(row, col + 2).Range.Text = NoneAns.Replace("A",JudAns[false]);//插入错误选项
                        tab.Cell(row, col + 2).Range.Font.Size = selSizeF;
                        tab.Cell(row, col + 2).Range.FitTextWidth = wdapp.CentimetersToPoints((float)0.45);
                    }
                    else
                    {
                        // A choice question uses the number cell plus selcount option cells. Its
                        // "j_" bookmark sits at the start of the first option cell.
                        int selCount = subTitInfo.selcount;
                        tab.Cell(row, col).Range.Font.Bold = -1;
                        tab.Cell(row, col + 1).Range.Text = NoneAns;//插入空白选项
                        tab.Cell(row, col + 1).Range.Font.Bold = 0;
                        tab.Cell(row, col + 1).Range.Font.Size = selSizeF;
                        tab.Cell(row, col + 1).Range.FitTextWidth = wdapp.CentimetersToPoints((float)0.45);
                        tab.Cell(row, col + 1).Range.Select();//先点击表格，使插入书签，书签才会位于正确位置
                        wdapp.Selection.HomeKey();
                        wddoc.Bookmarks.Add("j_" + subTitInfo.tit1seri + "_" + subTitInfo.tit2seri.Replace('.', 'd'));//插入答案书签
                        // The first option cell keeps NoneAns unchanged, showing A, and this loop
                        // fills the other selCount-1 cells from SelAns[1] onward.
                        for (int j = 1; j < selCount; j++)//选择题是从第二列开始填空白答案，第一列为题号
                        {
                            tab.Cell(row, col + 1 + j).Range.Text = NoneAns.Replace('A',SelAns[j]);//插入选项
                            tab.Cell(row, col + 1 + j).Range.Font.Bold = 0;
                            tab.Cell(row, col + 1 + j).Range.Font.Size = selSizeF;
                            tab.Cell(row, col + 1 + j).Range.FitTextWidth = wdapp.CentimetersToPoints((float)0.45);//设置答案格子宽度0.45cm
                        }
                    }
                    tab.Cell(row, col).Select();
                    wdapp.Selection.HomeKey();
                    // The "tit1_" locating bookmark sits at the start of the question's number
                    // cell.
                    wddoc.Bookmarks.Add("tit1_" + subTitInfo.tit1seri + "_" + subTitInfo.tit2seri.Replace('.', 'd'));//插入定位书签
                    // For example, a 4-option question starting at column 1 moves col to 6, and a
                    // true/false question moves it to 4.
                    col = col + 1 + ((s_Between(subTitInfo.type, 2000, 3000)) ? 2 : subTitInfo.selcount);//插入完一道选择题后，表格列数移动
                    // The next question wraps when its options would pass rowCountPerPage. With 4
                    // options in normal layout, the starts are 1, 6, 11 and 16, since 16+4 is not
                    // over 20, giving 4 per row. In the split layout, 16+4 is over 15, giving 3
                    // per row.
                    if (i + 1 < subTitInfoLis.Count && col + subTitInfoLis[i + 1].selcount > rowCountPerPage)
                    {
                        row++; 
                        col = 1;
                        // When the estimated row count runs out, one more row is added below the
                        // last.
                        if (row > tab.Rows.Count)
                        {
                            tab.Cell(row - 1, 1).Select();
                            wdapp.Selection.InsertRowsBelow(1);
                        }
                    }
                }
                //删除表格中多余的部分
                for (int i = tab.Rows.Count; i > 0; i--)
                {
                    // Rows are scanned from the bottom so deletions do not shift rows still to be
                    // checked. A row is dropped when the text of its first cell before the cell
                    // mark is empty.
                    tab.Cell(i, 1).Range.Select();
                    if (IsNullOrEmpty(wdapp.Selection.Text.Split('\r')[0]))
                    {
                        tab.Rows[i].Delete();
                    }
                }
                tab.Rows.LeftIndent = wdapp.CentimetersToPoints((float)-0.19);//表格整体往左移
            }
            catch (Exception ex)
            {
                // Any exception stops insertion at that point, leaves the partly built table in
                // the document, and is only written to the log.
                ThisAddIn.log.WirteLog(MessageType.Pass, ex.ToString(), MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
