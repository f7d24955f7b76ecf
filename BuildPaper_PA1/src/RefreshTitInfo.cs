/*
 * Builds a manuscript-style writing grid in the active Word document through Office interop. It
 * inserts a one-cell frame table at the cursor and nests inside it a grid table whose rows
 * alternate between character-box rows and thin spacer rows. Small count labels are written into
 * spacer rows at each hundred characters and at the final total. The work is done by moving the
 * shared Word Selection (wdapp, wddoc) step by step, so each step depends on where the previous
 * one left the cursor, and StaticPara.PgCircle selects the layout variant.
 */
using System;
using System.Linq;
using System.Drawing;
using office = Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
namespace BuildPaper_PA1
{
    /// <summary>
    /// 刷新标题基本设定
    /// </summary>
    public partial class RefreshTitInfo : BaseModule
    {





        /// <summary>
        /// 插入字数
        /// </summary>
        /// <param name="charSum">总字数</param>
        /// <param name="lineSum">每行字数</param>
        /// <param name="cellHeigth">格子高度</param>
        /// <param name="cellwidth">格子宽度</param>
        /// <param name="txtHegith">字格高度</param>

        public void CreatWriting(int charSum, int lineSum, float cellHeigth, float cellwidth, float txtHegith, float noneLineHegith, float line5Hegith)
        {
            try
            {
                // After the new paragraph mark is typed, the cursor steps back to set an exact 5
                // pt line spacing on the paragraph just ended, then returns to the new paragraph
                // where the frame table goes.
                wdapp.Selection.TypeParagraph();
                wdapp.Selection.MoveLeft();
                wdapp.Selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                wdapp.Selection.ParagraphFormat.LineSpacing = 5.0f;
                wdapp.Selection.MoveRight();
                Microsoft.Office.Interop.Word.Table fdtable = wddoc.Tables.Add(wdapp.Selection.Range, 1, 1);
                fdtable.Rows.LeftIndent = wdapp.CentimetersToPoints(-0.1f);
                fdtable.set_Style("网格型");
                fdtable.AllowAutoFit = false;
                fdtable.AllowPageBreaks = true;
                fdtable.Rows.HeightRule = WdRowHeightRule.wdRowHeightAuto;
                fdtable.Cell(1, 1).Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                // Allocates one box row and one spacer row per line, plus one extra pair; for 850
                // characters at 20 per row, 850/20 = 42, so 43 pairs make 86 rows.
                int rows = (charSum / lineSum + 1) * 2;
                // Selecting the frame cell and collapsing the selection to its start makes the
                // grid table below get created nested inside the frame cell rather than after it.
                fdtable.Cell(1, 1).Select();
                wdapp.Selection.MoveLeft();
                Microsoft.Office.Interop.Word.Table table = wddoc.Tables.Add(wdapp.Selection.Range, rows, lineSum);
                wddoc.Bookmarks.Add("Writing", table.Range);
                table.Borders.InsideLineStyle = WdLineStyle.wdLineStyleNone;//无框线
                table.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
                table.Borders.OutsideLineWidth = WdLineWidth.wdLineWidth100pt;
                table.Borders.OutsideColor = WdColor.wdColorBlack;
                // Every column gets the same width, so the grid stays square only when cellwidth
                // matches cellHeigth.
                table.Columns.Width = wdapp.CentimetersToPoints(cellwidth);
                table.Rows.HeightRule = WdRowHeightRule.wdRowHeightExactly;
                // i counts box rows; box row i is table row 2i-1 and its spacer row is 2i.
                for (int i = 1; i <= rows / 2; i++)
                {

                    table.Rows[i * 2 - 1].Height = wdapp.CentimetersToPoints(cellHeigth);

                    // Every fifth spacer row, after box rows 5, 10, 15 and so on, takes
                    // line5Hegith instead of noneLineHegith.
                    if ((i % 5) != 0)
                    {
                        table.Rows[i * 2].Height = wdapp.CentimetersToPoints(noneLineHegith);
                    }
                    else
                    {
                        table.Rows[i * 2].Height = wdapp.CentimetersToPoints(line5Hegith);
                    }

                    table.Rows[i*2-1].Height = wdapp.CentimetersToPoints(cellHeigth);
                    table.Rows[i * 2 - 1].Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
                    table.Rows[i * 2 - 1].Borders.InsideLineStyle = WdLineStyle.wdLineStyleSingle;
                    //设置格子内部颜色，颜色灰色
                    table.Rows[i * 2 - 1].Borders.InsideColor = WdColor.wdColorGray90;

                    table.Rows[i * 2 - 1].Borders.OutsideColor = WdColor.wdColorGray90;
                    // Integer division detects the box row in which the running total passes a
                    // hundred; with 24 per row, row 5 gives 120/100 = 1 against 96/100 = 0, so a
                    // label is placed.
                    if ((i * lineSum / 100) > ((i - 1) * lineSum / 100))//每100个字加“▲100字”。，最后一个不加。
                    {
                        //换行
                        int cellpl = i * 2;
                        //始终为相应部分最后列
                        int cellpc = lineSum - i * lineSum % 100;              
                        // Rounds the running total down to the hundred just reached; with 24 per
                        // row at row 5, 120/100*100 = 100, and cellpc = 24 - 120 % 100 = 4, the
                        // column holding the 100th character.
                        int wordsnum = i * lineSum / 100 * 100;
                        float txtCellH = wdapp.CentimetersToPoints(txtHegith);
                        table.Cell(cellpl, cellpc).Range.Select();
                        // Collapses the selection to the start of the target spacer cell so the
                        // extension that follows begins from a known point.
                        wdapp.Selection.HomeKey();
                        //工程图400 800字，或在最后一列时，字数单元格在左边
                        if ((StaticPara.PgCircle == 6 && (wordsnum == 400 || wordsnum == 800)) || cellpc == lineSum)
                        {
                            // Extends the selection two character units to the left so it reaches
                            // into neighbouring cells, then merges them; right alignment with the
                            // trailing ▲ keeps the marker under the counted column.
                            wdapp.Selection.MoveLeft(Unit: 1, Count: 2, Extend: 1);//左移两个单元格并合并。
                            wdapp.Selection.Cells.Merge();
                            wdapp.Selection.Font.Superscript = wdToggle;
                            wdapp.Selection.Font.Name = "楷体";
                            wdapp.Selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                            wdapp.Selection.Font.Size = 10;
                            wdapp.Selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;
                            wdapp.Selection.TypeText(wordsnum + "字▲");
                        }
                        else
                        {
                            // Extends to the right instead, leaving the leading ▲ at the left edge
                            // under the counted column.
                            wdapp.Selection.MoveRight(Unit: 1, Count: 2, Extend: 1);//右移两个单元格并合并。
                            wdapp.Selection.Cells.Merge();
                            wdapp.Selection.Font.Superscript = wdToggle;
                            wdapp.Selection.Font.Name = "楷体";
                            wdapp.Selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                            wdapp.Selection.Font.Size = 10;
                            wdapp.Selection.TypeText("▲" + wordsnum + "字");
                        }
                        //把自动高度变成了精确高度
                        table.Rows[cellpl].Height = txtCellH;
                    }
                    // The closing count goes only after the box row that holds the last character,
                    // and only when the total is not a multiple of 100. For 850 characters at 20
                    // per row, it sits under row 43, column 10; for 820, under row 41, column 20.
                    if (i == (charSum - 1) / lineSum + 1 && (charSum) % 100 != 0)
                    {
                        //换行
                        int lastCol = (charSum - 1) % lineSum + 1;
                        // Uses the spacer row directly under the box row holding the last
                        // character.
                        table.Cell(i * 2, lastCol).Range.Select();
                        wdapp.Selection.HomeKey();
                        // A label on the last column has no cells to its right, so it grows
                        // leftward, the same rule the hundred markers follow.
                        if (lastCol == lineSum)
                        {
                            wdapp.Selection.MoveLeft(Unit: 1, Count: 2, Extend: 1);//左移两个单元格并合并。
                        }
                        else
                        {
                            wdapp.Selection.MoveRight(Unit: 1, Count: 2, Extend: 1);//右移两个单元格并合并。
                        }

                        wdapp.Selection.Cells.Merge();
                        wdapp.Selection.Font.Superscript = wdToggle;
                        wdapp.Selection.Font.Name = "楷体";
                        wdapp.Selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                        wdapp.Selection.Font.Size = 10;
                        if (lastCol == lineSum)
                        {
                            wdapp.Selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;
                            wdapp.Selection.TypeText(charSum + "字▲");
                        }
                        else
                        {
                            wdapp.Selection.TypeText("▲" + charSum + "字");
                        }
                        // Fixes the label row at txtHegith so the merged label cell does not keep
                        // the spacer row's smaller height.
                        table.Rows[i * 2].Height = wdapp.CentimetersToPoints(txtHegith);
                    }
                   
                }
                // Engineering-paper layout gets wider left padding, a 12 cm preferred width and a
                // small positive indent; the other layouts use symmetric 0.1 cm padding and a
                // negative indent.
                if (StaticPara.PgCircle == 6)//工程图 - 字数单元格在左边或右边
                {
                    table.LeftPadding = wdapp.CentimetersToPoints(0.24f);
                    table.PreferredWidth = wdapp.CentimetersToPoints(12f);
                    table.Rows.LeftIndent = wdapp.CentimetersToPoints(0.05f);
                }
                else
                {
                    table.LeftPadding = wdapp.CentimetersToPoints(0.1f);
                    table.RightPadding = wdapp.CentimetersToPoints(0.1f);
                    table.Rows.LeftIndent = wdapp.CentimetersToPoints(-0.1f);
                }
                table.TopPadding = wdapp.CentimetersToPoints(0.1f);
                table.BottomPadding = wdapp.CentimetersToPoints(0.1f);
                // Moves the cursor to the end of the document.
                wdapp.Selection.EndKey(WdUnits.wdStory);
                wdapp.Visible = true;
            }
            catch (Exception error)
            {
                // Any failure is only logged with the method name; nothing built before the
                // failure is removed, so a partial table can remain in the document.
                ThisAddIn.log.WirteLog(MessageType.Error, "\r\n插入字数提示出错：" + error.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

    }








}
