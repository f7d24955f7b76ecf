/*
 * Lays out item labels and their score cells in Word tables at the cursor, working through the
 * shared wdapp selection and wddoc. InsertTit2Blank builds one bordered table for a list of items
 * in two passes. The first pass sizes rows, writes each label and its bracketed scores, and stores
 * two points per item in dicPoint: the cell after the scores and the item's row span. The second
 * pass reads those points back to merge answer cells, fill underlined blank lines or call
 * InsertCNChar, and bookmark each span. Positions are kept as bookmarks prefixed tit1_, j_,
 * stpend_, scope_start_ and form_. InsertTit2Calc handles a single item through InsertCalcMark1
 * and selTit2Range, and layout depends on StaticPara.PgCircle, LineSeal, PaperWidth and
 * MarkingStyle.
 */
namespace BuildPaper_PA1
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using Microsoft.Office.Interop.Word;
    using Microsoft.Office.Tools.Word;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    using Word = Microsoft.Office.Interop.Word;
    using Office = Microsoft.Office.Core;


    public partial class RefreshTitInfo : BaseModule
    {
        #region 插入小标题及分数空
        /// <summary>
        /// 插入小标题及分数空
        /// </summary>
        private void InsertTit2Blank(List<SubTitInfo> subTitInfoLis)
        {
            // Online marking writes no score cells and sizes each item only by its blank style's
            // line count.
            bool isOnline = StaticPara.MarkingStyle == "Online";

            // Set to the AIchars of a type 1101 item just before InsertCNChar reads it, so it is
            // only used for that same item.
            int addAlpha = 0; //mod 20140122 计算边框用的计算量

            // rowH is 1 for the Tables.Add call and is recomputed per item; colW is both the
            // column count and the index of the last column.
            int rowH = 1; //插入表格的行高
            int colW = 21; //插入表格的列宽

            // With 16 columns the score wrap column and the blank-width limits below change too.
            if (StaticPara.PgCircle == 6)//基于联卷阅卷文件格式调整
            {
                colW = 16;
            }
            //光标如果在表格中，就下移一行，以免进入另一个已存在的表格中
            if (wdapp.Selection.Information[WdInformation.wdWithInTable])
            {
                wdapp.Selection.MoveDown();
                wdapp.Selection.HomeKey();
            }

            //如果前面有表格，回车隔开
            if (wdapp.Selection.Tables.Count > 0)
            {
                wdapp.Selection.TypeParagraph();
            }

            //为插入表格准备回车
            wdapp.Selection.MoveLeft();
            // Selects from just before the cursor back to the line start; if that holds anything
            // besides paragraph marks, a new paragraph is opened so the table starts on an empty
            // line.
            wdapp.Selection.HomeKey(WdUnits.wdLine, WdMovementType.wdExtend);
            if (wdapp.Selection.Text.Trim(new char[] { '\r' }) != "")
            {
                wdapp.Selection.EndKey();
                wdapp.Selection.TypeParagraph();
            }

            //20140108防止空行行距5倍行距
            wdapp.Selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
            // Exact 5 pt spacing keeps the paragraph carrying the table thin; the table itself is
            // reset to single spacing right after it is created.
            wdapp.Selection.ParagraphFormat.LineSpacing = 5;

            //向右移动一格
            wdapp.Selection.MoveRight();
            //插入一个表
            Word.Table m_table = wddoc.Tables.Add(wdapp.Selection.Range
                , rowH
                , colW
                , Type.Missing, Type.Missing);
            m_table.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; //解决行距82的问题
            //设置表中各列的宽为mod ?? PA1.1-2-9
            for (int i = 1; i < colW; i++)
            {
                // Every column except the last gets the same width in cm: 0.83 or 0.78 for
                // PgCircle 4 depending on LineSeal, PaperWidth / colW for PgCircle 2, otherwise
                // 0.75.
                m_table.Columns[i].Width = wdapp.CentimetersToPoints(StaticPara.PgCircle == 4 ? (StaticPara.LineSeal == 0 ? 0.83F : 0.78F) : (StaticPara.PgCircle == 2 ? StaticPara.PaperWidth / colW : 0.75F));
            }
            // The last column is 0.4 cm, except 0.75 cm for PgCircle 6 and the even PaperWidth
            // share for PgCircle 2.
            m_table.Columns[colW].Width = wdapp.CentimetersToPoints(StaticPara.PgCircle == 6 ? 0.75F : (StaticPara.PgCircle == 2 ? StaticPara.PaperWidth / colW : 0.4F));
            //设置整个表格的左边距和行高
            //针对第一列增加边距
            m_table.Rows.LeftIndent = 0;
            m_table.Rows.HeightRule = WdRowHeightRule.wdRowHeightExactly;
            // A negative indent of 0.19 cm pulls the whole table left; the indent is zeroed first
            // and then set.
            m_table.Rows.LeftIndent = wdapp.CentimetersToPoints(-0.19F);
            //设置表格的边距
            m_table.LeftPadding = 0;
            m_table.RightPadding = 0;
            m_table.TopPadding = 0;
            m_table.BottomPadding = 0;
            //设置第一个单元格的字体格式
            m_table.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
            m_table.Range.Cells.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;
            m_table.Range.ParagraphFormat.DisableLineHeightGrid = (int)WdTrueFalse.wdTrue;
            m_table.Range.Font.Size = 8;
            m_table.Range.Font.Name = "宋体";
            m_table.Range.Font.Color = WdColor.wdColorBlack;
            m_table.Range.Font.Italic = (int)WdTrueFalse.wdFalse;

            //生成空区域数组
            var dicPoint = new Dictionary<string, Point[]>();

            // nowrow and nowcol point at the next cell to fill; rowMax holds the current item's
            // first row.
            int nowrow = 1;
            int nowcol = 1;
            int rowMax = 1;
            int colMax = 1;
            foreach (var item in subTitInfoLis)
            {
                rowMax = nowrow;
                colMax = nowcol;
                rowH = 1;
                // Types that s_Between accepts for 2000 and 4000 use the fixed style {3, 1};
                // otherwise blankstyle is read as [layout, line count], with layout 1 the
                // horizontal arrangement.
                int[] blkStyle = s_Between(item.type, 2000, 4000) ? new int[] { 3, 1 } : item.blankstyle;

                int tarScoLen = item.scoreLst.Count();
                ThisAddIn.log.WirteLog(MessageType.Pass, "开始插入：" + item.tit1tit2seri + "\t" + item.type, System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (StaticPara.PgCircle == 6 && !isOnline) //如果是联卷阅卷的模式
                {
                    // For layout 1 the count is lines plus one, plus one per further 14 scores: 14
                    // scores give blkStyle[1] + 1 because 14 / 14.01 truncates to 0, and 15 give
                    // blkStyle[1] + 2.
                    if (blkStyle[0] == 1) //横排列
                    {
                        //和原来计算值+1 mod 20141228
                        rowH = blkStyle[1] + (int)(tarScoLen / 14.01) + 1;
                    }
                    else
                    {
                        // Example with layout 2: 8 scores give 8 + 8 = 16 > 14, so one extra row
                        // and rowH = 2; 5 scores give 13, so rowH stays 1; a leftover of 11 to 13
                        // always adds one row.
                        rowH += ((tarScoLen / 14) + (tarScoLen % 14 > 10 ? 1 : 0)) + (tarScoLen % 14 > 10 || tarScoLen % 14 + (4 - blkStyle[0]) * 4 <= 14 ? 0 : 1); //16列总奇数会导致换行时跳行 mod 20150325
                    }
                }
                else if (!isOnline)
                {
                    if (blkStyle[0] == 1) //横排列
                    {
                        // With 19 score cells per row, 5 scores and 2 lines give 2 + 0 + 1 = 3
                        // rows; a leftover of 1 or 2 scores adds no row.
                        rowH = blkStyle[1] + tarScoLen / (19) + (tarScoLen % (19) > 2 ? 1 : 0); //table在出现合并单元格的时候，行数不会自动计算，需要手动分次插入 mod ?? PA1.1-2-9 0 ?? 1
                    }
                    else
                    {
                        // One row plus full rows of 19, plus one more when over 10 scores are left
                        // over, e.g. 30 scores give 1 + 1 + 1 = 3.
                        rowH += tarScoLen / (19) + (tarScoLen % (19) > 10 ? 1 : 0); //table在出现合并单元格的时候，行数不会自动计算，需要手动分次插入 mod ?? PA1.1-2-9 0 ?? 1
                    }
                }
                else
                {
                    rowH = blkStyle[1]; //在线考试仅表格
                }

                if (rowH > 1)
                {
                    // The item already owns one row, so only rowH - 1 rows are added below the
                    // selection.
                    wdapp.Selection.InsertRowsBelow(rowH - 1);
                }
                //插入小标题1_2
                m_table.Cell(nowrow, nowcol).Range.Text = item.tit2seri;
                //设置单元格字体格式
                m_table.Cell(nowrow, nowcol).Range.Font.Name = "Calibri";
                m_table.Cell(nowrow, nowcol).Range.Font.Bold = (int)WdTrueFalse.wdTrue;
                m_table.Cell(nowrow, nowcol).Range.Font.Size = 7;
                m_table.Cell(nowrow, nowcol).Range.Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleNone;

                //单元格定位
                m_table.Cell(nowrow, nowcol).Select();
                // The cell is collapsed to its start before the bookmark is added; bookmark names
                // swap '.' for 'd' because Word bookmark names cannot contain periods.
                wdapp.Selection.HomeKey();
                //书签标记：小标题1_2的Cell位置
                wddoc.Bookmarks.Add("tit1_" + item.tit1seri + "_" + item.tit2seri.Replace('.', 'd'));

                //插入小标题1_2对应的分数空
                nowcol++;
                //单元格定位
                m_table.Cell(nowrow, nowcol).Select();
                wdapp.Selection.HomeKey();

                //书签标记：小标题1_2对应的分数空的Cell位置 
                wddoc.Bookmarks.Add("j_" + item.tit1seri + "_" + item.tit2seri.Replace('.', 'd'));

                if (!isOnline)
                {
                    // Scores are written from the last list element to the first, one per cell, as
                    // [score] at 10 pt fitted to 0.63 cm.
                    for (int i = tarScoLen - 1; i >= 0; i--)
                    {
                        // The last column is never filled: the next score wraps to column 2 of the
                        // next row, leaving column 1 of continuation rows empty.
                        if (nowcol == 21 || (StaticPara.PgCircle == 6 && nowcol == 16)) //撇开01,要插入边框
                        {
                            nowcol = 2;
                            nowrow++;
                        }
                        m_table.Rows[nowrow].Cells[nowcol].Range.Text = "[" + item.scoreLst[i] + "]";
                        m_table.Rows[nowrow].Cells[nowcol].Range.Font.Size = 10;
                        m_table.Rows[nowrow].Cells[nowcol].Range.FitTextWidth = wdapp.CentimetersToPoints(0.63f);
                        nowcol++;
                    }
                }
                //定位最后的分数单元格
                m_table.Rows[nowrow].Cells[nowcol - 1].Range.Select();
                // nowcol - 1 is the last score cell, or the label cell with online marking,
                // because nowcol then stopped on the j_ cell.
                wdapp.Selection.EndKey(WdUnits.wdLine);
                //Cell位置定位，对于扫描插入必要，挂接区域用
                wddoc.Bookmarks.Add("stpend_" + item.tit1seri + "_" + item.tit2seri.Replace('.', 'd'));

                var pgpint = new Point[2];
                // Point.X holds the row and Y the column of the first cell after the scores; the
                // second pass resumes there.
                pgpint[0] = new Point(nowrow, nowcol); //设定标记坐标（小标题1_2对应的分数空）
                // Every row from the item's first row to the table end gets 1.5 cm for type 1101,
                // 1.2 cm otherwise.
                for (int i = rowMax; i <= m_table.Rows.Count; i++)
                {
                    if (item.type == 1101) //选择题
                    {
                        m_table.Rows[i].Height = wdapp.CentimetersToPoints(1.5F);
                    }
                    else
                    {
                        m_table.Rows[i].Height = wdapp.CentimetersToPoints(1.2F);
                    }
                }
                // The second point stores the item's first and last row, used later for the form_
                // bookmark range.
                pgpint[1] = new Point(rowMax, m_table.Rows.Count); //设定标记坐标（绘制区域）
                dicPoint.Add(item.tit1tit2seri, pgpint);

                //插入一行
                wdapp.Selection.InsertRowsBelow(1);
                // The blank row inserted after each item becomes the next item's first row.
                rowMax = m_table.Rows.Count;
                nowrow = m_table.Rows.Count;
                nowcol = 1;
            }
            rowMax = m_table.Rows.Count;
            // The final item's span is stretched to the last row; Last throws on an empty list, so
            // at least one item is required. Value is an array, so this changes the stored Point
            // in place.
            dicPoint.Last().Value[1].Y = rowMax; //最后一个

            //插入大题空
            foreach (var item in subTitInfoLis)
            {
                // dicPoint is keyed by tit1tit2seri, so the Add above throws on a duplicate key
                // and each item here finds its own points.
                nowrow = dicPoint[item.tit1tit2seri][0].X;
                nowcol = dicPoint[item.tit1tit2seri][0].Y;

                int[] blkStyle = s_Between(item.type, 2000, 4000) ? new int[] { 3, 1 } : item.blankstyle;
                if (item.type == 1101) //选择题
                {
                    addAlpha = item.AIchars;
                }

                int tarScoLen = item.scoreLst.Count(); //得分点数组的长度

                int itemType = item.type;

                // Width of the merged answer cell in columns: 16 for layout 1 (14 with PgCircle
                // 6), otherwise (4 - layout) * 4, e.g. layout 3 gives 4 and layout 2 gives 8.
                int singleRowWidth = blkStyle[0] == 1 ? 16 : (4 - blkStyle[0]) * 4;
                if (blkStyle[0] == 1 && StaticPara.PgCircle == 6)
                {
                    singleRowWidth = 14;
                }

                // Wraps to column 2 of the next row when the blank would pass the usable columns
                // or over 10 scores are left beyond full rows of colW - 2; e.g. nowcol 8, width
                // 16, 21 columns gives 24 > 20.
                if (!isOnline && (nowcol + singleRowWidth > colW - (StaticPara.PgCircle == 6 ? 0 : 1) || tarScoLen % (colW - 2) > 10))
                {
                    nowrow++;
                    nowcol = 2;
                }

                //书签标记：计算题大题开始位置 小题1_2大题的定位，替换是需要
                if (itemType == 1111) //计算题
                {
                    m_table.Rows[nowrow].Cells[nowcol].Range.Select();
                    wdapp.Selection.EndKey(WdUnits.wdLine);
                    //书签标记，计算题大题开始位置
                    wddoc.Bookmarks.Add("scope_start_" + item.tit1seri + "_" + item.tit2seri.Replace('.', 'd'));
                }

                if (itemType == 1101) //选择题
                {
                    m_table.Rows[nowrow].Cells[nowcol].Range.Select();
                    // Extending the selection by singleRowWidth characters and merging joins that
                    // run of cells into one cell for InsertCNChar.
                    wdapp.Selection.MoveRight(WdUnits.wdCharacter, singleRowWidth, WdMovementType.wdExtend);
                    wdapp.Selection.Cells.Merge();
                    InsertCNChar(m_table.Rows[nowrow].Cells[nowcol].Range, item.tit1seri + "_" + item.tit2seri, addAlpha);
                    m_table.Rows[nowrow].Cells[nowcol].Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                }
                else
                {
                    //用于计算题的横线
                    for (int row = nowrow; row < blkStyle[1] + nowrow; row++)
                    {
                        if (nowcol == 2 && blkStyle[0] == 1)
                        {
                            // On continuation rows a horizontal blank spans colW - 2 cells, all
                            // columns but the first and last.
                            singleRowWidth = colW - 2; //表格长度减去边距
                        }
                        m_table.Rows[row].Cells[nowcol].Range.Select();
                        wdapp.Selection.MoveRight(WdUnits.wdCharacter, singleRowWidth, WdMovementType.wdExtend);
                        wdapp.Selection.Cells.Merge();
                        //线长度20140112修正
                        string tmpstr = "";
                        int blankcount;
                        // Space count is twice the whole number of font sizes in the cell width,
                        // minus 2: width 120 pt at 8 pt gives 15 * 2 - 2 = 28; a width under two
                        // font sizes gives no spaces.
                        blankcount = (int)(m_table.Rows[row].Cells[nowcol].Width / m_table.Rows[row].Cells[nowcol].Range.Font.Size) * 2 - 2; //存疑关键属性，原来为5
                        while (blankcount > 0)
                        {
                            tmpstr += " ";
                            blankcount--;
                        }
                        m_table.Rows[row].Cells[nowcol].Range.Text = tmpstr;
                        // Underlining the spaces draws the writing line, which sits at the cell
                        // bottom.
                        m_table.Rows[row].Cells[nowcol].Range.Font.Underline = WdUnderline.wdUnderlineSingle;
                        m_table.Rows[row].Cells[nowcol].VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalBottom;
                        m_table.Rows[row].Cells[nowcol].Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                        m_table.Rows[row].Cells[nowcol].Range.Select();
                        // Every later line of the same blank starts at column 2.
                        nowcol = 2;
                    }
                }

                //标记小标题（小标题1+小标题2）的范围
                Word.Range strTamp = wddoc.Range();
                // The form_ range runs from the start of the item's first row to the end of its
                // last row.
                strTamp.Start = m_table.Rows[dicPoint[item.tit1tit2seri][1].X].Range.Start;
                strTamp.End = m_table.Rows[dicPoint[item.tit1tit2seri][1].Y].Range.End;
                //书签：小标题（小标题1+小标题2）的范围
                wddoc.Bookmarks.Add("form_" + item.tit1seri + "_" + item.tit2seri.Replace('.', 'd'), strTamp);
            }

            //最后一行太高的问题
            if (subTitInfoLis.Last().type == 1111)
            {
                // The last row is the spacer added after the final item; it is kept at 0.5 cm
                // after a type 1111 item and shrunk to 0.1 cm otherwise.
                m_table.Rows[m_table.Rows.Count].Height = wdapp.CentimetersToPoints(0.5F);
            }
            else
            {
                m_table.Rows[m_table.Rows.Count].Height = wdapp.CentimetersToPoints(0.1F);
            }


            //ADD 20140109去除插入的表格的边框
            m_table.Borders.InsideLineStyle = WdLineStyle.wdLineStyleNone;
            // Inner borders are removed and a single 0.75 pt black outline is drawn around the
            // whole table.
            m_table.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
            m_table.Borders.OutsideLineWidth = WdLineWidth.wdLineWidth075pt;
            m_table.Borders.OutsideColor = WdColor.wdColorBlack;
        }
        #endregion

        #region 插入小标题及分数
        /// <summary>
        /// 插入小标题及分数
        /// </summary>
        public void InsertTit2Calc(SubTitInfo subTitInfo)
        {
            // float.Parse throws on a non-numeric score, before the document is changed.
            float subTitScore = float.Parse(subTitInfo.score);

            //光标如果在表格中，进入下一行开始录入
            if (wdapp.Selection.Information[WdInformation.wdWithInTable]
                && wdapp.Selection.Information[WdInformation.wdEndOfRangeRowNumber] != -1)
            {
                // Leaves the table only when Word reports a row number for the selection end,
                // which it gives as -1 outside a table.
                wdapp.Selection.MoveDown();
                wdapp.Selection.HomeKey();
            }

            //如果前面有表格，回车隔开
            if (wdapp.Selection.Tables.Count > 0 && wdapp.Selection.Information[WdInformation.wdStartOfRangeRowNumber] == -1 && string.IsNullOrEmpty(wdapp.Selection.Text.Trim()))
            {
                // A paragraph is typed only when the selection touches a table, has no row number
                // and holds only whitespace.
                wdapp.Selection.TypeParagraph();
            }

            //插入分数
            //选择答题的第一行，所以第一个参数部分要选择自动计算1，因为写数字不用位移一位
            InsertCalcMark1(subTitInfo, 5);

            //定位到当前节点的范围
            selTit2Range(subTitInfo.tit1tit2seri, subTitInfo.type).Select();
            // The item's range is collapsed to its end, so the spacing check below applies where
            // the cursor lands.
            wdapp.Selection.MoveEnd();

            //20140108防止空行行距5倍行距
            if (wdapp.Selection.Tables.Count == 0 && wdapp.Selection.Paragraphs[1].Range.Start == wdapp.Selection.Range.Start)
            {
                // Only a paragraph outside any table whose start is the cursor gets the exact 5 pt
                // spacing.
                wdapp.Selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                wdapp.Selection.ParagraphFormat.LineSpacing = 5;
            }

        }
        #endregion
    }
}
