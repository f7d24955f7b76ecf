/*
 * Turns a Word document of numbered dictation items into an answer-sheet exam paper and exports
 * its grading model, working through Word interop on the shared wdapp/wddoc. ScanPaper saves
 * working copies and a PDF, then ScanWrite walks the paragraphs, bookmarks each section heading
 * (tit1_N) and item (tit2_N_M), and fills StaticPara.subTitLst and TitInfoDict. CreatePaper reads
 * that list to insert a student-number header and, per item, either a writing grid or an underline
 * blank at its blk_ bookmark; InsertAll builds one grid for a whole-scored section.
 * ExportWriteChinese then saves, rescans and calls GetJson, which finds the grid and blank
 * bookmarks again to write each answer cell's page and pixel box into JSON.txt. Bookmark names are
 * the link between these steps, so a name built in one method must match the name read in another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using System.IO;
using DocumentFormat.OpenXml;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Drawing;
using System.Xml.Linq;
using System.Drawing.Imaging;

namespace BuildPaper_PA1
{
    internal partial class WriteChinese : BaseModule
    {
        /// <summary>
        /// Used by ScanPaper to save the document before scanning and by ScanWrite to adjust its
        /// content before paragraphs are read.
        /// </summary>
        ScanDoc scan = new ScanDoc();
        /// <summary>
        /// Character class of full-width Chinese punctuation and bracket marks.
        /// </summary>
        Regex regex = new Regex("[，。；？~！：‘“”’【】（）]");

        /// <summary>
        /// Returns false if any item lacks its blk_ bookmark or if anything throws; otherwise
        /// rebuilds SubTitInfoDict and returns true.
        /// </summary>
        public bool CreatePaper()
        {
            try
            {
                // Screen updating is turned off so the many selection moves and table edits below
                // are not redrawn one by one.
                wdapp.ScreenUpdating = false;
                wdapp.Selection.HomeKey(WdUnits.wdStory);   // 卷头在试卷开头
                // The student-number block goes at the very start of the document, using the
                // qr0.png image in the save folder.
                Insert4StuNum(StaticPara.docName, StaticPara.saveFolder + "qr0.png", StaticPara.stuNums, 0, wddoc);  // 新增学生学号 
                BaseModule.Delay(100);  // 等100毫秒
                StaticPara.UpdateProBar();

                // Holds section numbers whose whole passage has already been turned into one grid,
                // so their items are skipped later.
                List<int> checklst = new List<int>();
                for (int i = 0; i < StaticPara.subTitLst.Count; i++)
                {
                    SubTitInfo subTit = StaticPara.subTitLst[i];
                    // Section-header entries are the ones ScanWrite stores as "0." plus the
                    // section number; they carry no blank of their own.
                    if (subTit.tit1tit2seri.StartsWith("0."))   // 大题 如：0.1  题型默写2字段
                    {
                        // A section with tit2scotag 1 is scored as a whole, so InsertAll replaces
                        // its full text with one grid rather than one box per item.
                        if (StaticPara.TitInfoDict[subTit.tit1seri].tit2scotag == 1)
                        {
                            InsertAll(StaticPara.TitInfoDict[subTit.tit1seri]);
                            checklst.Add(subTit.tit1seri);
                        }
                        continue;
                    }
                    else if (checklst.Contains(subTit.tit1seri)) continue;   //无分小题
                    // Builds the blank's bookmark name. Item "2.3" with tit2seri "3" gets the "_1"
                    // suffix and becomes blk_2_3_1; blank "2.3.2" with tit2seri "3.2" has two
                    // parts, so no suffix, and becomes blk_2_3_2.
                    string topic = "blk_" + subTit.tit1tit2seri.Replace(".", "_") + (subTit.tit2seri.Split('.').Count() == 1 ? "_1" : "");   // 获取该题的书签名
                    if (wddoc.Bookmarks.Exists(topic))   // 如果存在该书签
                    {
                        // Type 6005 items get a writing box; type 6010 items get an underline
                        // sized to the answer.
                        if (subTit.type == 6005)  InsertWriteBox(subTit, topic);    // 插入默写框子（默认格子）
                        else if (subTit.type == 6010)
                        {
                            // The underline starts at 15 underscores and gains two for each answer
                            // character beyond 8. An answer of 12 characters gives 15 + 8 = 23; an
                            // answer of 8 or fewer keeps 15 because the loop does not run.
                            string theChar = "_______________";
                            for (int j = 0; j < subTit.AIanswer[0][0].Length - 8; j++) theChar += "__";
                            SelectBM(topic);
                            // The underline replaces the bookmarked text, and the bookmark is
                            // added again over the new underline so GetJson can find it under the
                            // same name.
                            wdapp.Selection.Text = theChar; wddoc.Bookmarks.Add(topic, wdapp.Selection);
                            wdapp.Selection.ParagraphFormat.LineSpacing = 20;
                            // An exact 20-point line spacing keeps the underline line at a fixed
                            // height whatever the font.
                            wdapp.Selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;//指定行间距为固定值
                        }
                    }
                    else
                    {
                        // One missing bookmark stops the whole paper build, because later steps
                        // look up every item by this name.
                        ThisAddIn.log.WirteLog(MessageType.Error, subTit.tit1tit2seri + "没有书签", MethodBase.GetCurrentMethod().Name);
                        return false;
                    }
                    StaticPara.UpdateProBar();
                }

                // Rebuilds the lookup from the final list. A repeated tit1tit2seri makes
                // ToDictionary throw, which the catch turns into false.
                StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);

                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }


        /// <summary>
        /// Replaces the passage text of a whole-scored section with a 16-column grid of 1 cm cells.
        /// Characters go into odd rows, and even rows become thin spacers. Text inside 【】 leaves
        /// empty answer cells, and each bracket group gets bookmarks that GetJson reads back.
        /// Errors are only logged, so the caller carries on.
        /// </summary>
        private void InsertAll(TitInfo thetit)
        {
            try
            {
                // The text to replace starts at the line below the section heading's bookmark.
                string theTopic = "tit1_" + thetit.tit1seri;
                SelectBM(theTopic);
                Selection tstsel = wdapp.Selection;
                tstsel.MoveDown(ref Nothing, ref Nothing, ref Nothing);
                tstsel.HomeKey(ref Nothing, ref Nothing);
                Range rngCut = wddoc.Range();
                rngCut.Start = wdapp.Selection.Start;
                // Unless this is the last section (section numbers run from 1 to the dictionary's
                // count), the range ends just before the paragraph above the next section's
                // heading. For the last section the End stays at the document's end.
                if (StaticPara.TitInfoDict.Count() != thetit.tit1seri)
                {
                    SelectBM("tit1_" + (thetit.tit1seri + 1));
                    wdapp.Selection.MoveUp(4, Nothing, Nothing);
                    rngCut.End = wdapp.Selection.Start - 1;
                }
                // Strips ASCII and full-width spaces, so only visible characters are counted and
                // laid into cells.
                string shortAns = rngCut.Text.Replace(" ", "").Replace("　", "");
                // Drops a trailing paragraph mark and line feed, and any leading slashes.
                shortAns = shortAns.TrimEnd('\r').TrimEnd('\n').TrimStart('/');
                // The count includes characters inside brackets, because those still take cells as
                // empty answer boxes. Only the bracket marks and line breaks are excluded.
                int total = shortAns.Replace("【", "").Replace("】", "").Replace("\r", "").Replace("\n", "").Length;
                // The original passage text is removed before the grid is inserted in its place.
                rngCut.Delete();
                wdapp.Selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;

                // The row count allows one character row per 16 characters plus a spacer row
                // between them. For 40 characters, 40/16.01 truncates to 2, so (1+2)*2-1 = 5 rows:
                // rows 1, 3 and 5 for characters and rows 2 and 4 as spacers. Dividing by 16.01
                // keeps exactly 32 characters at 3 rows instead of 5.
                int rows = (1 + (int)(total / 16.01)) * 2 - 1;
                int columns = 16;
                SelectBM(theTopic);
                wdapp.Selection.MoveDown();
                // An empty paragraph is typed below the heading so the table has its own paragraph
                // to be inserted into.
                wdapp.Selection.TypeParagraph();
                wdapp.Selection.HomeKey();
                Table addTable = wddoc.Tables.Add(wdapp.Selection.Range, rows, columns);
                addTable.Columns.Width = wdapp.CentimetersToPoints(1f);
                addTable.Rows.Height = wdapp.CentimetersToPoints(1f);
                addTable.Rows.Alignment = WdRowAlignment.wdAlignRowCenter;
                addTable.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                addTable.Range.Cells.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;
                // The COM value -1 is true: the paragraphs ignore the document grid, so the 1 cm
                // row height holds.
                addTable.Range.ParagraphFormat.DisableLineHeightGrid = -1;
                addTable.Range.Font.Name = "楷体";

                // Writing starts in column 3 of row 1, which leaves two indent cells on the first
                // line. n is true while inside 【…】, and n0 counts the bracket groups seen so far.
                int x = 3, y = 1;
                bool n = false;
                int n0 = 0;
                foreach (char item in shortAns)
                {
                    if (item == '】' || item == '【')
                    {
                        // 【 opens a blank group and 】 closes it. Neither mark takes a cell.
                        n = item == '【';
                        if (n)
                        {
                            n0++;  // 括号数
                            // Bookmarks the first cell of the group as tblAI_{section}d1d{group}.
                            // GetJson builds "tblAI_" from tit1tit2seri with dots turned into "d",
                            // so item "2.1.3" finds tblAI_2d1d3 here. The Topic bookmark covers
                            // the whole row.
                            wddoc.Bookmarks.Add("tblAI_" + thetit.tit1seri + "d1d" + n0, addTable.Cell(y, x).Range);  // 中括号放入书签
                            wddoc.Bookmarks.Add("Topic" + thetit.tit1seri + "d1d" + n0, addTable.Rows[y].Range);
                        }
                        continue;
                    }
                    if (item == '\r')
                    {
                        // A paragraph break moves to the next character row (two table rows down),
                        // and two more rows are added when the grid runs out.
                        x = 0; y = y + 2;
                        if (y > addTable.Rows.Count)
                        {
                            addTable.Rows.Add(ref Nothing);
                            addTable.Rows.Add(ref Nothing);
                        }
                    }
                    // Inside brackets the cell is left empty but x still advances, so the blank is
                    // as many cells long as the hidden answer.
                    if (!n && item != '\r')  // 如果在【里面，不进行填空
                    {
                        addTable.Cell(y, x).Range.Text = item.ToString();
                    }
                    // Wraps after column 16. Because a paragraph break has just set x to 0, this
                    // also fires after a break, so a break moves down two character rows and
                    // leaves one empty character row between paragraphs.
                    if (x % 16 == 0)
                    {
                        x = 0; y = y + 2;
                        if (y > addTable.Rows.Count)
                        {
                            addTable.Rows.Add(ref Nothing);
                            addTable.Rows.Add(ref Nothing);
                        }
                    }
                    // x is raised after each character, so after a wrap or break that set it to 0,
                    // the next character lands in column 1.
                    x++;  // 如果不是在【里面，写完循环，横坐标才++
                }
                // columns is the constant 16, so the inside borders are set here.
                if (columns > 1)
                {
                    addTable.Borders.InsideLineStyle = WdLineStyle.wdLineStyleSingle;
                    addTable.Borders.InsideLineWidth = WdLineWidth.wdLineWidth075pt;
                    addTable.Borders.InsideColor = WdColor.wdColorBlack;
                }
                addTable.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
                addTable.Borders.OutsideLineWidth = WdLineWidth.wdLineWidth075pt;
                addTable.Borders.OutsideColor = WdColor.wdColorBlack;
                // Every even row becomes a 0.07 cm spacer with no left, right or vertical borders,
                // so each character row reads as a separate line of boxes.
                for (int i = 2; i <= addTable.Rows.Count; i += 2)
                {
                    addTable.Rows[i].HeightRule = WdRowHeightRule.wdRowHeightExactly;//i行的行高设置为固定值
                    addTable.Rows[i].Height = wdapp.CentimetersToPoints(0.07f);//i行的行高为0.07
                    addTable.Rows[i].Borders[WdBorderType.wdBorderLeft].LineStyle = WdLineStyle.wdLineStyleNone;//i行的左边框设置为消失
                    addTable.Rows[i].Borders[WdBorderType.wdBorderRight].LineStyle = WdLineStyle.wdLineStyleNone;//i行的右边框设置为消失
                    addTable.Rows[i].Borders[WdBorderType.wdBorderVertical].LineStyle = WdLineStyle.wdLineStyleNone;  //i行的垂直内部框线设置为消失
                }
            }
            catch (Exception ex)
            {
                // Grid errors are logged as MessageType.Pass and swallowed, so CreatePaper goes on
                // with the next entry.
                ThisAddIn.log.WirteLog(MessageType.Pass, "全篇默写生成：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Runs the export in order: save and write files, scan marking cells, remap pages, write
        /// the scope JSON, build JSON.txt in GetJson, generate and recalibrate card axes, resave
        /// the paper JSON and Word file, then lock the document. A false from ScanPaper, GetJson,
        /// GenCardPicAxisJson or ReSaveWord stops the chain early.
        /// </summary>
        public void ExportWriteChinese()
        {
            try
            {
                // The progress bar gets 10 steps for this export.
                StaticPara.setProbMaximum(10);
                SaveAllModel saveall = new SaveAllModel();
                wddoc.Save();
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Remind, "准备数据 . . .", Color.Black);
                StaticPara.UpdateProBar();
                saveall.SaveFiles(false);
                StaticPara.UpdateProBar();
                // 判分格题目范围定义
                try
                {
                    ScanCardDoc scandoc = new ScanCardDoc();
                    // A false result from the card scan ends the export. An exception from it is
                    // only logged, and the export continues.
                    if (!scandoc.ScanPaper()) return;
                }
                catch (Exception ex)
                {
                    ThisAddIn.log.WirteLog(MessageType.Pass, "扫描判分格和题目范围出错：" + ex, MethodBase.GetCurrentMethod().Name);
                }
                // In the four-pages-per-sheet layout without splitting, each slice's page is
                // recomputed from where its item actually starts.
                if (StaticPara.PgCircle == 4 && !StaticPara.split)    // (A4横版1张4页)
                {
                    foreach (SlicingInfo info in StaticPara.SlicingInfoDict.Values)
                    {
                        // Keeps the first two dotted parts of the slice's number, so "3.2.1"
                        // becomes "3.2", the key of scoPage.
                        string seri = info.titseri.Split('.')[0] + "." + info.titseri.Split('.')[1];
                        for (int i = 0; i < info.scope4pic.Count(); i++)
                        {
                            SlicingLocation loc = info.scope4pic[i];
                            // The start page plus the slice index, wrapped by 4. With X = 2 and i
                            // = 3 this gives 5 % 4 = 1, and 1 / 2 = 0, so pages 0–1 map to 0 and
                            // pages 2–3 map to 1.
                            int coverpgn = (StaticPara.scoPage[seri].X + i) % StaticPara.PgCircle;    // 实际出现的页号
                            loc.pgn = coverpgn / 2;  // 分页草稿，一行两页
                        }
                    }
                }
                saveall.GenScopeJson();  // 保存题目范围
                StaticPara.UpdateProBar();

                // GetJson needs the grid and underline bookmarks made by CreatePaper and
                // InsertAll; it returns false if one is missing.
                bool bl1 = GetJson();   // 转换Json格式并保存
                if (!bl1) return;

                if (!saveall.GenCardPicAxisJson()) return;
                saveall.AxisReCalibrate();  // 调整坐标重复
                ReSavePaper rs = new ReSavePaper();
                rs.ReSavePaperJson(false);   // 重新确定页码
                // A failed Word resave reports an error and skips the protection step.
                if (!rs.ReSaveWord(false))
                {
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "保存文档失败！\n请返回上一步重试", Color.Black);
                    return;
                }
                // The finished paper is locked read-only with the module password, and
                // editable-range shading is turned off.
                wddoc.Protect(WdProtectionType.wdAllowOnlyReading, ref Nothing, BaseModule.DocPassword, ref Nothing, ref Nothing);
                wdapp.ActiveWindow.View.ShadeEditableRanges = 0;
            }
            catch (Exception ex) { ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name); }
        }

        /// <summary>
        /// Bookmarks each item's text range as Topic_{section}d{item}..., running from the
        /// paragraph above its tit2 heading to just before the next heading. ScanDoc.ScanBkMk then
        /// checks each range, and a count of 1 makes the method return false.
        /// </summary>
        private bool GetScope()         // 获取文档中的空答案行信息
        {
            try
            {
                ScanDoc scandoc = new ScanDoc();
                wddoc.Select();
                // Clears highlighting across the whole document before the ranges are scanned.
                wdapp.Selection.Range.HighlightColorIndex = WdColorIndex.wdAuto;
                wdapp.Selection.EndKey(Unit: 6);
                // Unit 6 is the whole story, so the "end" bookmark sits at the document's end and
                // serves as the last range's end point.
                BaseModule.InsertBkMk("end", wddoc);
                StaticPara.TitScopeStr.Clear();
                for (int i = 0; i < StaticPara.subTitLst.Count; i++)
                {
                    var subTit = StaticPara.subTitLst[i];
                    if (subTit.tit1tit2seri.StartsWith("0.")) continue;

                    // 获取扫描范围*************
                    ScanSubtit(subTit);  // 只获取大小题序号
                    // Reduces the entry to section.item; section 2 with tit2seri "3.1" becomes
                    // "2.3".
                    string theSubTit = subTit.tit1seri + "." + subTit.tit2seri.Split('.')[0];
                    // Blank entries of the same item share one range, so only the last entry of a
                    // group goes on; the bookmark carries that entry's tit1tit2seri.
                    if (i != StaticPara.subTitLst.Count - 1)
                        if (StaticPara.subTitLst[i + 1].tit1seri + "." + StaticPara.subTitLst[i + 1].tit2seri.Split('.')[0] == theSubTit) continue;
                    string caseTopic = "tit2_" + theSubTit.Replace(".", "_");
                    string overTopic = "";
                    if (wddoc.Bookmarks.Exists(caseTopic))
                    {
                        // SubTitInfoDict's values are indexed with the same i as subTitLst, so
                        // both must hold entries in the same order.
                        if (StaticPara.SubTitInfoDict.Values.Count() == i + 1) overTopic = "end";
                        else
                        {
                            if (StaticPara.SubTitInfoDict.Values.ToList()[i + 1].tit1seri != subTit.tit1seri)
                                overTopic = "tit1_" + (subTit.tit1seri + 1);
                            else
                                overTopic = ("tit2_" + StaticPara.subTitLst[i + 1].tit1seri + "_" + StaticPara.subTitLst[i + 1].tit2seri.Split('.')[0]);
                        }
                    }
                    else
                    {
                        // Without an item heading, the range covers the whole section up to the
                        // next section heading, or to the document end when there is none.
                        caseTopic = "tit1_" + subTit.tit1seri;
                        overTopic = wddoc.Bookmarks.Exists("tit1_" + (subTit.tit1seri + 1)) ? "tit1_" + (subTit.tit1seri + 1) : "end";
                    }
                    Range selrng = wddoc.Range();
                    SelectBM(caseTopic);
                    // Unit 4 is a paragraph: the range starts one paragraph above the heading
                    // bookmark so it includes the item's first line.
                    wdapp.Selection.MoveUp(Unit: 4);
                    selrng.Start = wdapp.Selection.Start;  // 重新定义起点
                    SelectBM(overTopic);
                    // Other end points are moved up a paragraph so the next heading's line is
                    // excluded; "end" has nothing after it and stays as is.
                    if (overTopic != "end") wdapp.Selection.MoveUp(Unit: 4);
                    selrng.End = wdapp.Selection.Start - 1;
                    wddoc.Bookmarks.Add("Topic_" + subTit.tit1tit2seri.Replace(".", "d"), selrng);  // 题目范围书签

                    int nClrCount = scandoc.ScanBkMk(theSubTit, "Topic_" + subTit.tit1tit2seri.Replace(".", "d"), wddoc);   // 扫描小题以下是否存在彩色
                    if (nClrCount == 1) return false;
                }
                return true;
            }
            catch (Exception ex) { ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name); return false; }
        }

        /// <summary>
        /// Writes JSON.txt in UTF-8 without a byte-order mark. Each non-header item becomes a
        /// QuesJson with its score and the page and pixel box of every answer cell. All questions
        /// go into the first paper's list, and the result is wrapped with section and title data
        /// from SaveAllModel. Returns false on a missing bookmark or a write error.
        /// </summary>
        private bool GetJson()        // 转换Json格式并保存
        {
            SaveAllModel sa = new SaveAllModel();
            UTF8Encoding ecod = new UTF8Encoding(false);
            ScanCardDoc scandoc = new ScanCardDoc();

            Dictionary<string, SubTitInfo> alldic = new Dictionary<string, SubTitInfo>();

            // A repeated tit1tit2seri throws here, before the inner try, so the exception reaches
            // ExportWriteChinese's handler instead of returning false.
            alldic = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);       // 带0.的题
            ThisAddIn.log.WirteLog(MessageType.Pass, "总题量：" + alldic.Count, MethodBase.GetCurrentMethod().Name);

            try
            {
                // Any earlier JSON.txt is deleted so the file holds only this run's model.
                if (File.Exists(StaticPara.saveFolder + "JSON.txt"))
                    File.Delete(StaticPara.saveFolder + "JSON.txt");
                try
                {
                    using (StreamWriter sw = new StreamWriter(StaticPara.saveFolder + "JSON.txt", false, ecod))
                    {
                        // 创建questions
                        List<QuesJson>[] Qalllist = new List<QuesJson>[StaticPara.PaperNum];
                        QuesJson json = new QuesJson();
                        for (int m2 = 0; m2 < StaticPara.PaperNum; m2++) Qalllist[m2] = new List<QuesJson>();
                        int tit1 = 0, type = 0;
                        string titseri = "";
                        foreach (SubTitInfo subtit in alldic.Values)
                        {
                            ThisAddIn.log.WirteLog(MessageType.Pass, "datagridview 题名：" + subtit.tit1tit2seri, MethodBase.GetCurrentMethod().Name);
                            if (subtit.tit1tit2seri.StartsWith("0.")) continue;

                            json = new QuesJson();
                            titseri = subtit.tit1tit2seri;
                            json.number = titseri;
                            tit1 = subtit.tit1seri;
                            type = subtit.type;
                            json.question_type = subtit.type;
                            json.check_cells_fill_w = 1;  // 网格图像的宽和高不变
                            json.check_cells_fill_h = 1;
                            json.char_cn = "";

                            json.check_cells_axis = new List<int>();
                            json.ai_answer_axis = new List<int[]>();
                            // The score string comes from ScanWrite in "F1" form such as "1.0".
                            json.score = float.Parse(subtit.score);
                            json.check_cells_score = new float[0];  // 默写题题目应该空的
                            // The marking cell scores are the full item score followed by 0.
                            json.check_cells_score = new float[] { float.Parse(subtit.score), 0 };

                            json.ai_answer = subtit.AIanswer;
                            // Grid items are found by their first answer cell; "2.1.3" becomes
                            // tblAI_2d1d3, the name InsertAll gives that bracket group.
                            string theTopic = "tblAI_" + subtit.tit1tit2seri.Replace(".", "d");  // "aiTable" 每个字默写框的书签名
                            // Underline items use the same blk_ name that CreatePaper built and
                            // bookmarked again.
                            if (subtit.type == 6010) theTopic = "blk_" + subtit.tit1tit2seri.Replace(".", "_") + (subtit.tit2seri.Split('.').Count() == 1 ? "_1" : "");   // 获取该题的书签名

                            if (wddoc.Bookmarks.Exists(theTopic))   // 使用坐标
                            {
                                ThisAddIn.log.WirteLog(MessageType.Pass, "获取：" + theTopic, MethodBase.GetCurrentMethod().Name);
                                SelectBM(theTopic);
                            }
                            else
                            {
                                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "获取" + subtit.tit1tit2seri + "题默写框出错，请重试。", Color.Black);
                                return false;
                            }
                            // Five integers per answer character: page, x, y, width and height.
                            int[] ainfolst = new int[subtit.AIchars * 5];  // 获得默写框坐标；有几个默写框，就分别获得坐标
                            SaveAllModel saveall = new SaveAllModel();
                            if (subtit.type == 6005)  // 默写框题
                            {
                                if (StaticPara.TitInfoDict[subtit.tit1seri].tit2scotag == 1)   // 默写框是整体记分
                                {
                                    SelectBM(theTopic);
                                    // Word page numbers start at 1, so 1 is subtracted, and the
                                    // result is wrapped by PgCircle to a position within one
                                    // printed sheet.
                                    int theNum = wdapp.Selection.Information[WdInformation.wdActiveEndAdjustedPageNumber] - 1;
                                    float horPos = wdapp.Selection.Information[WdInformation.wdHorizontalPositionRelativeToPage];
                                    float verPos = wdapp.Selection.Information[WdInformation.wdVerticalPositionRelativeToPage];
                                    theNum = theNum % StaticPara.PgCircle;
                                    SelectBM(theTopic);
                                    float cellHeight = 0;
                                    // The row and column where the bookmark ends are where the
                                    // first answer cell sits in InsertAll's 16-column grid.
                                    int tr = wdapp.Selection.Information[WdInformation.wdEndOfRangeRowNumber];  // 选择部分最后一位所在的行
                                    int tc = wdapp.Selection.Information[WdInformation.wdEndOfRangeColumnNumber];
                                    for (int i = 0; i < subtit.AIchars; i++)
                                    {
                                        // Walks forward through the answer cells and wraps at
                                        // column 16, moving down two rows to skip the spacer. With
                                        // tc = 15: i = 1 gives column 16 on row tr, and i = 3
                                        // gives (18 % 16) = column 2 on row tr + 17/16*2 = tr + 2.
                                        int c = (tc + i) % 16 == 0 ? 16 : (tc + i) % 16;
                                        int r = tr + (tc + i - 1) / 16 * 2;
                                        wdapp.Selection.Tables[1].Cell(r, c).Range.Select();
                                        // The cell is selected and collapsed to its start, so the
                                        // positions read below are the cell's top-left corner.
                                        wdapp.Selection.HomeKey();
                                        theNum = wdapp.Selection.Information[WdInformation.wdActiveEndAdjustedPageNumber] - 1;
                                        theNum = theNum % StaticPara.PgCircle;
                                        verPos = wdapp.Selection.Information[WdInformation.wdVerticalPositionRelativeToPage];
                                        horPos = wdapp.Selection.Information[WdInformation.wdHorizontalPositionRelativeToPage];
                                        // The cell height in points, scaled by zoom, is used as
                                        // the cell size in both directions.
                                        cellHeight = wdapp.Selection.Tables[1].Cell(r, c).Height * zoom;
                                        ainfolst[i * 5 + 0] = theNum;
                                        // The +2 and -2 cancel, so x is the scaled left edge plus
                                        // 0.5, minus half a cell. With horPos 100, zoom 2 and
                                        // cellHeight 56.7, (int)(200.5 - 28.35) = 172; the box is
                                        // then 57 wide and 63 high.
                                        ainfolst[i * 5 + 1] = (int)(2 + horPos * zoom + 0.5 - 2 - cellHeight / 2);  // x方向不用非常精确，
                                        ainfolst[i * 5 + 2] = (int)(verPos * zoom + 0.6 - 5);                  // y方向和页面边缘精确
                                        ainfolst[i * 5 + 3] = (int)(cellHeight + 1);
                                        ainfolst[i * 5 + 4] = (int)(cellHeight + 7);
                                    }
                                }
                                else  // 扫描模型出来的默写框没有坐标信息
                                {
                                    // Boxes not scored as a whole take their coordinates from
                                    // ScanCardDoc instead.
                                    ainfolst = scandoc.GetAnswerInfo(titseri);
                                }
                            }
                            else if (subtit.type == 6010)  // 文本题目默写
                            {
                                // Underline items take their coordinate list from
                                // SaveAllModel.blkRange.
                                ainfolst = saveall.blkRange(subtit).ToArray();
                            }
                            json.ai_answer_axis.Add(ainfolst);
                            json.ai_answer_match = subtit.AImatch;

                            // Every dictation question in this model gets judge_type 7.
                            json.judge_type = 7;
                            // Every question is stored in the first paper's list; the other
                            // papers' lists stay empty.
                            Qalllist[0].Add(json);
                        }
                        List<SecJson> seclist = new List<SecJson>();
                        // stuAxisDict is cleared before GenSecJson runs for each paper, which is
                        // numbered from 1.
                        sa.stuAxisDict.Clear();
                        for (int m3 = 1; m3 <= StaticPara.PaperNum; m3++)
                        {
                            SecJson secjson;
                            sa.GenSecJson(out secjson, m3);
                            secjson.questions = Qalllist[m3 - 1];
                            seclist.Add(secjson);
                        }
                        TitJson titjson = new TitJson();
                        sa.GenTitJson(titjson, true);
                        titjson.sections = seclist;
                        // The full title object is serialised once and written as a single line.
                        string alljson = JsonHelper.ToJsJson(titjson);
                        sw.WriteLine(alljson);
                    }
                }
                catch (Exception ex)
                {
                    // A failure while building the model is logged and shown to the user, and
                    // false stops the export.
                    ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n生成模型出错" + ex.ToString() + "\r\n", MethodBase.GetCurrentMethod().Name);
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "生成模型出错，请重试。" + ex.Message, Color.Black);
                    return false;
                }
            }
            finally { }
            return true;
        }


        /// <summary>
        /// Prepares the active document for scanning and runs the two scan stages. It saves working
        /// .docx copies to the temp folder, exports a PDF and records the page count, then calls
        /// ScanWrite and ChangeWrite. Returns false if either stage fails or anything throws.
        /// </summary>
        public bool ScanPaper()
        {
            try
            {
                wddoc = wdapp.ActiveDocument;

                // The document is saved before scanning changes its text.
                scan.SaveOriDoc();  // 保存扫描之前的版本
                wdapp.ScreenUpdating = false;
                StaticPara.infotxt = "";
                // Switches to print layout before the saves and the page count.
                wdapp.ActiveWindow.View.Type = WdViewType.wdPrintView;
                wddoc = wdapp.ActiveDocument;
                // A .doc source is also saved twice more as .docx, in Word 2003 and Word 2010
                // compatibility modes, as _source1 and _source2.
                if (wddoc.Name.EndsWith(".doc"))
                {
                    ThisAddIn.log.WirteLog(MessageType.Pass, "1. doc开始保存word2003", MethodBase.GetCurrentMethod().Name);
                    wddoc.SaveAs2(tempFolder + StaticPara.qrID + "_source1", WdSaveFormat.wdFormatXMLDocument,
                                                      Missing.Value, Missing.Value, Missing.Value,
                                                      Missing.Value, Missing.Value, Missing.Value,
                                                      Missing.Value, Missing.Value, Missing.Value,
                                                      Missing.Value, Missing.Value, Missing.Value,
                                                      Missing.Value, Missing.Value,
                                                      WdCompatibilityMode.wdWord2003);

                    ThisAddIn.log.WirteLog(MessageType.Pass, "2. doc开始保存word2010", MethodBase.GetCurrentMethod().Name);
                    wddoc.SaveAs2(tempFolder + StaticPara.qrID + "_source2", WdSaveFormat.wdFormatXMLDocument,
                                                      Missing.Value, Missing.Value, Missing.Value,
                                                      Missing.Value, Missing.Value, Missing.Value,
                                                      Missing.Value, Missing.Value, Missing.Value,
                                                      Missing.Value, Missing.Value, Missing.Value,
                                                      Missing.Value, Missing.Value,
                                                      WdCompatibilityMode.wdWord2010);
                }

                ThisAddIn.log.WirteLog(MessageType.Pass, "3. docx开始保存word2010", MethodBase.GetCurrentMethod().Name);
                wddoc.SaveAs2(tempFolder + StaticPara.qrID + "_source", WdSaveFormat.wdFormatXMLDocument,
                                                      Missing.Value, Missing.Value, Missing.Value,
                                                      Missing.Value, Missing.Value, Missing.Value,
                                                      Missing.Value, Missing.Value, Missing.Value,
                                                      Missing.Value, Missing.Value, Missing.Value,
                                                      Missing.Value, Missing.Value,
                                                      WdCompatibilityMode.wdWord2010);
                // ActiveDocument is read again after SaveAs2 has moved the open document to the
                // new path.
                wddoc = wdapp.ActiveDocument;
                // The whole document is exported to PDF as {qrID}_KL.pdf in the temp folder.
                wddoc.ExportAsFixedFormat(StaticPara.tempFolder + StaticPara.qrID + "_KL.pdf",
                                    WdExportFormat.wdExportFormatPDF, false, WdExportOptimizeFor.wdExportOptimizeForPrint,
                                    WdExportRange.wdExportAllDocument, 1, 1, WdExportItem.wdExportDocumentContent);

                StaticPara.totalpgs = wddoc.ComputeStatistics(WdStatistic.wdStatisticPages);
                StaticPara.UpdateProBar();

                // SubTitInfoDict is rebuilt from the freshly scanned list before ChangeWrite runs.
                if (!ScanWrite()) return false;
                StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);
                StaticPara.UpdateProBar();

                wdapp.ScreenUpdating = false;
                if (!ChangeWrite()) return false;
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }

        }

        #region 试卷格式与内容要求   
        // 1、大题：一、；要求第几题序号不连续时停止扫描；暂时不要求题型中包括小题数

        public bool ScanWrite()
        {
            // Walks every paragraph outside tables. Headings that GetTitOneNum accepts become
            // sections and are bookmarked tit1_N; paragraphs opening with a 1–3 digit number and a
            // SepratorChar become items and are bookmarked tit2_N_M. Each item is added to
            // subTitLst with score 1 and type 6005, and each section is closed into TitInfoDict
            // when the next one starts or at the end. Broken numbering calls RestoreEnv and
            // returns false.
            try
            {
                TitInfo titinfo = new TitInfo();
                SubTitInfo subTitInfo = new SubTitInfo();
                wddoc.Select();
                Range rngReplaced = wddoc.Range();

                // nTit1Num2 is the current section number, nSubNum2 the previous item number in
                // the section, nSubTit1 the last item number of any section, nSubCount the item
                // count, and nScorePer the per-item score.
                int nParaCount, nTitType, nSubCount, nSubTit1 = 0, nSubNum1 = 0, nSubNum2 = 0, nTit1Num2 = 0;
                float nScore, nScorePer;
                Range nParaRange, rngTemp;
                bool RCflag1, bTFlag = false;
                string paraText = "";
                int nStart;

                // The document content is adjusted first, so the paragraph count below is taken
                // after those changes.
                scan.AdjustDocContent();  //进行所有题目扫描前，进行检测替换一些内容
                nParaCount = wddoc.Paragraphs.Count;
                StaticPara.subTitLst.Clear();
                StaticPara.TitInfoDict.Clear();  //扫描大题信息数据清零

                try
                {
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Remind, "扫描试卷 ...", Color.Black);
                    wdapp.Selection.HomeKey(Unit: 6);   //定位查找起位置从文档开头
                    nTit1Num2 = 0;                  //记录大题序号
                    // Every section scanned here is given type 6005.
                    nTitType = 6005;                      //记录大题类型
                    nSubCount = 0;                        //记录大题内小题数
                    nScorePer = 1;
                    nScore = 0;
                    nSubNum2 = 0;
                    nSubTit1 = 0;
                    bTFlag = false;
                    int flag = 0;
                    StaticPara.setProbMaximum(17);
                    for (int i = 1; i <= nParaCount; i++)   //在段落范围中扫描
                    {
                        RCflag1 = false;//段落标识 
                        nParaRange = wddoc.Paragraphs[i].Range;
                        paraText = nParaRange.Text.TrimStart();
                        // Leading U+0015 (character code 21, which marks a field), U+0002 and
                        // U+0019 are stripped before number checks.
                        paraText = paraText.TrimStart('\u0015').TrimStart('\u0002').TrimStart('\u0019');
                        // Leading slashes are removed from the document paragraph itself; paraText
                        // keeps them for this pass.
                        if (paraText.StartsWith("///")) nParaRange.Text = nParaRange.Text.TrimStart('/');

                        // The progress bar advances five times over the scan. With 100 paragraphs
                        // it moves at i = 1, 21, 41, 61 and 81.
                        if (i - 1 == flag * nParaCount / 5)
                        {
                            StaticPara.UpdateProBar();       //进度条数值增加
                            flag++;
                        }
                        if (paraText == "") continue;

                        if (nParaRange.get_Information(WdInformation.wdWithInTable) == true) continue;   //表格中文字不扫描

                        // For a paragraph that starts with a field whose code contains "NUM", the
                        // two characters from the field's start are copied as plain text in front
                        // of the field. The field itself is then turned white and squeezed to 0.1
                        // cm, so the numbering checks below read the typed copy.
                        if (nParaRange.Fields.Count > 0)//判断是否是域
                        {
                            string c = paraText.Substring(0, 1);
                            char[] s = c.ToCharArray();
                            switch (s[0])
                            {
                                case (char)21:  //判断是否存在域代码，域字符unicode值为21
                                    if (nParaRange.Fields[1].Code.Text.Contains("NUM"))
                                    {
                                        try
                                        {
                                            System.Windows.Forms.Application.DoEvents();
                                            // The clipboard is seeded with a space before the
                                            // copy; a failure here is only logged.
                                            Clipboard.SetText(" ");
                                        }
                                        catch (Exception ex2) { ThisAddIn.log.WirteLog(MessageType.Error, ex2.ToString(), MethodBase.GetCurrentMethod().Name); }
                                        try
                                        {
                                            nParaRange.Fields[1].Select();
                                            wdapp.Selection.MoveLeft();
                                            // Unit 1 is a character and 1 extends, so this selects
                                            // two characters from the field's start.
                                            wdapp.Selection.MoveRight(1, 2, 1);
                                            wdapp.Selection.Copy();

                                            nParaRange.Fields[1].Select();
                                            wdapp.Selection.MoveLeft();
                                            wdapp.Selection.PasteAndFormat(WdRecoveryType.wdFormatPlainText);

                                            nParaRange.Fields[1].Select();
                                            wdapp.Selection.MoveLeft();
                                            wdapp.Selection.MoveRight(1, 2, 1);
                                            wdapp.Selection.Font.Color = WdColor.wdColorWhite;
                                            wdapp.Selection.FitTextWidth = wdapp.CentimetersToPoints(0.1f);
                                            // paraText is read again so it contains the pasted
                                            // plain-text number.
                                            paraText = wddoc.Paragraphs[i].Range.Text.TrimStart();

                                            wdapp.ScreenRefresh();

                                            try
                                            {
                                                System.Windows.Forms.Application.DoEvents();
                                            }
                                            catch (Exception ex1) { ThisAddIn.log.WirteLog(MessageType.Error, ex1.ToString(), MethodBase.GetCurrentMethod().Name); }
                                        }
                                        catch (Exception ex) { ThisAddIn.log.WirteLog(MessageType.Pass, "粘贴出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name); }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                        //如果定义不是记录为0，且输入标题中含有序号为下一个大题，则检查大题序号并标记
                        int nTit1Num1 = GetTitOneNum(paraText, nTit1Num2);
                        // GetTitOneNum returns more than -1 for a heading; paragraphs of 3
                        // characters or fewer are not taken as headings.
                        if (nTit1Num1 > -1 && paraText.Length > 3)
                        {
                            rngTemp = wddoc.Range();
                            rngTemp.Start = nParaRange.Start;
                            rngTemp.End = nParaRange.End;
                            rngTemp.Find.ClearFormatting();
                            // A heading whose numeral is underlined is skipped; it does not start
                            // a section.
                            if (rngTemp.Find.Execute(titNum[nTit1Num1].ToString()) && rngTemp.Font.Underline != WdUnderline.wdUnderlineNone) continue;
                            nSubNum2 = 0;//用于记录上1次题号--判断题号是否自增长

                            // Any heading after the first closes the previous section. A section
                            // with no numbered items first gets one default item "1" scored "1".
                            if (nTit1Num1 > 0)
                            {
                                if (nSubCount == 0)
                                {
                                    BaseModule.InitSubTitInfo(subTitInfo, nTit1Num2, "1", "1", null, nTitType);
                                    StaticPara.subTitLst.Add(subTitInfo);
                                    subTitInfo = new SubTitInfo();
                                }
                                titinfo.tit1seri = nTit1Num2;
                                titinfo.tit1type = nTitType;
                                titinfo.tit2nums = nSubCount;
                                titinfo.totscores = nScore;
                                titinfo.tit2score = nScorePer;
                                titinfo.tit2scotag = bTFlag ? 1 : 0;
                                StaticPara.TitInfoDict.Add(nTit1Num2, titinfo);
                                titinfo = new TitInfo();
                                nSubCount = 0;                          //记录大题内小题数
                                nScore = 0;
                                bTFlag = false;                           //记录大题内是否存在T字段
                            }
                            // The returned value must equal the current section count, so the
                            // first heading returns 0 and makes section 1, and the next must
                            // return 1. Anything else stops the scan.
                            if (nTit1Num1 == nTit1Num2)
                                nTit1Num2 = nTit1Num1 + 1;
                            else
                            {
                                RestoreEnv("第" + (nTit1Num2 + 1).ToString() + "大题序号不连续", 1);
                                return false;
                            }

                            //记录大题信息
                            subTitInfo.tit1seri = nTit1Num2;
                            // The section's own entry is stored with a "0." prefix, which
                            // CreatePaper and GetJson use to tell headers from items.
                            subTitInfo.tit1tit2seri = "0." + nTit1Num2;
                            // When SpecialTest is 4, the section name uses the shorter "默写"
                            // suffix.
                            if (StaticPara.SpecialTest == 4) subTitInfo.tit1name = titChineseSeq(nTit1Num2) + "、默写";
                            else subTitInfo.tit1name = titChineseSeq(nTit1Num2) + "、古文默写";
                            string theTopic = "tit1_" + nTit1Num2;
                            subTitInfo.type = nTitType;
                            StaticPara.subTitLst.Add(subTitInfo);
                            subTitInfo = new SubTitInfo();
                            // tit1_N is placed at the end of the heading's line, where InsertAll
                            // and GetScope start their ranges.
                            nParaRange.Select();
                            wdapp.Selection.EndKey();
                            BaseModule.InsertBkMk(theTopic, wddoc);
                        }

                        //如果上一次主题不为空
                        if (nTit1Num2 > 0)
                        {
                            try
                            {
                                // Tries a 1-, 2- and then 3-digit number followed by a
                                // SepratorChar. For "12" plus a separator, the one-digit test
                                // fails on "2" and the two-digit test matches. Text too short for
                                // Substring throws, and that paragraph is skipped.
                                if (isNumeric(paraText.Substring(0, 1), out nSubNum1) && SepratorChar.IndexOf(paraText.Substring(1, 1)) > -1) RCflag1 = true;
                                else if (isNumeric(paraText.Substring(0, 2), out nSubNum1) && SepratorChar.IndexOf(paraText.Substring(2, 1)) > -1) RCflag1 = true;
                                else if (isNumeric(paraText.Substring(0, 3), out nSubNum1) && SepratorChar.IndexOf(paraText.Substring(3, 1)) > -1) RCflag1 = true;
                            }
                            catch { RCflag1 = false; continue; }
                        }

                        // A number of 0 does not count as an item.
                        if (RCflag1 == true && nSubNum1 != 0)   // 如果 题号查询失败 或 题号为'0'    跳过这次循环
                        {

                            // A paragraph holding only the number, its separator and the paragraph
                            // mark gets a trailing space so the item has content to scan.
                            if (nParaRange.Text.Length == nSubNum1.ToString().Length + 2)
                            {
                                nParaRange.Select();
                                wdapp.Selection.EndKey();
                                wdapp.Selection.TypeText(" ");
                            }   //解决只有题号时扫描出错

                            nStart = nParaRange.Start;
                            int start = nStart + (nParaRange.Text.IndexOf(nSubNum1.ToString()));
                            // Limits the search to the number and one following character, so only
                            // the number at the start is matched.
                            rngReplaced.Start = start; rngReplaced.End = rngReplaced.Start + nSubNum1.ToString().Length + 1;
                            rngReplaced.Find.ClearFormatting();
                            RCflag1 = rngReplaced.Find.Execute(nSubNum1.ToString());

                            // An underlined item number is skipped; it does not start an item.
                            if (rngReplaced.Font.Underline != WdUnderline.wdUnderlineNone) continue;

                            nParaRange.Select();
                            int nSubItmIndx = nParaRange.Text.IndexOf(nSubNum1.ToString());
                            wdapp.Selection.HomeKey();
                            // The cursor moves past the number and its separator, and tit2_N_M is
                            // bookmarked there.
                            wdapp.Selection.MoveRight(Count: (nSubItmIndx + nSubNum1.ToString().Length + 1));

                            string theTopic = "tit2_" + nTit1Num2 + "_" + nSubNum1;
                            BaseModule.InsertBkMk(theTopic, wddoc);

                            // Within a section each item must be the previous one plus 1; a gap
                            // stops the scan.
                            if (nSubNum2 != 0 && nSubNum1 != nSubNum2 + 1)   //判断小题号 如果题型号不等于0 并且扫描题号不等于题型号顺延1则停止扫描
                            {
                                RestoreEnv("第" + nTit1Num2 + "大题内，第" + nSubNum2 + "小题之后序号不连续。请修改后点击“下一步”重新制作。", 1);
                                return false;
                            }
                            // For the first item of any section after the first, a number above
                            // the previous section's last item + 1 asks whether to continue. If
                            // the previous section ended at 5, starting at 8 asks, while starting
                            // at 1 or 6 does not.
                            if (nTit1Num2 != 1 && nSubNum2 == 0 && nSubNum1 != nSubTit1 + 1 && nSubTit1 < nSubNum1)
                            {
                                if (MessageBox.Show("第" + nTit1Num2 + "大题内，第" + nSubNum1 + "小题序号与上一大题最后一小题第" + nSubTit1 + "小题序号不连续，是否继续扫描？", "提示", MessageBoxButtons.YesNo) == DialogResult.No)
                                {
                                    RestoreEnv("第" + nTit1Num2 + "大题内，第" + nSubNum1 + "小题序号与上一大题最后一小题第" + nSubTit1 + "小题序号不连续。请修改后点击“下一步”重新制作。", 1);
                                    return false;
                                }
                            }

                            nSubNum2 = nSubNum1;
                            nSubTit1 = nSubNum1;//记录排除主题语句影响
                            nSubCount++;

                            if (subTitInfo.score == null)
                                subTitInfo.score = nScorePer.ToString("F1");
                            // The section total adds the per-item score, which stays 1 in this
                            // method.
                            nScore += nScorePer;
                            BaseModule.InitSubTitInfo(subTitInfo, nTit1Num2, nSubNum1.ToString(), nScorePer.ToString("F1"), null, nTitType);
                            StaticPara.subTitLst.Add(subTitInfo);
                            subTitInfo = new SubTitInfo();
                        }

                    }
                    // No heading found at all stops the scan.
                    if (nTit1Num2 < 1)
                    {
                        RestoreEnv("未找到大题。修改文档后重新扫描制作试卷。", 1);
                        return false;
                    }
                    // The last section is closed the same way as in the loop, with one default
                    // item if it had none.
                    if (nSubCount == 0)
                    {
                        BaseModule.InitSubTitInfo(subTitInfo, nTit1Num2, "1", "1", null, nTitType);
                        StaticPara.subTitLst.Add(subTitInfo);
                        subTitInfo = new SubTitInfo();
                        nSubCount = 1;
                        nScorePer = 1;
                        nScore = 1;
                    }
                    titinfo.tit1seri = nTit1Num2;
                    titinfo.tit1type = nTitType;
                    titinfo.tit2nums = nSubCount;
                    titinfo.totscores = nScore;
                    titinfo.tit2score = nScorePer;
                    titinfo.tit2scotag = bTFlag ? 1 : 0;
                    StaticPara.TitInfoDict.Add(nTit1Num2, titinfo);
                }
                catch (Exception ex)
                {
                    ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        #endregion


        /// <summary>
        /// Replaces every subTitLst entry of one item with fresh entries built from its AI answers:
        /// one entry for a single blank, or one numbered entry per blank. The new entries go where
        /// the old group stood.
        /// </summary>
        private void RefreshBlanks(SubTitInfo theSub)
        {
            // The group key is section.item; "2.3.1" gives "2.3".
            string theTopic = theSub.tit1seri + "." + theSub.tit1tit2seri.Split('.')[1];
            int rightplace = 0;
            for (int i = 0; i < StaticPara.subTitLst.Count; i++)
            {
                // Matches the key itself and every blank under it. After RemoveAt, i is stepped
                // back so the next entry, now at the same index, is checked; for a contiguous
                // group rightplace ends at the group's first position.
                if (StaticPara.subTitLst[i].tit1tit2seri.StartsWith(theTopic + ".") || StaticPara.subTitLst[i].tit1tit2seri == theTopic)
                {
                    rightplace = i;
                    StaticPara.subTitLst.RemoveAt(i);
                    i--;
                }
            }
            if (theSub.AIblanks == 1)
            {
                SubTitInfo sub = new SubTitInfo();
                BaseModule.InitSubTitInfo(sub, theSub, true); // 把theSub的各个字段都赋给sub;
                BaseModule.InitSubTitInfo(sub, sub.tit1seri, sub.tit2seri.Split('.')[0]);
                // Alternative answers are split on "\", and that mark is shown as "//" in
                // rightans. More than one alternative sets AImatch to 1.
                sub.rightans = theSub.AIanswer[0][0].Replace("\\", "//");
                if (theSub.AIanswer[0][0].Split('\\').Count() > 1) sub.AImatch = 1;
                // An answer made only of Latin letters becomes type 6010, which CreatePaper turns
                // into an underline instead of a grid.
                if (Regex.IsMatch(theSub.AIanswer[0][0].Trim().Replace("\\", ""), @"^[A-Za-z]+$")) sub.type = 6010;
                sub.blankstyle = null;
                sub.AIanswer = new List<string[]> { theSub.AIanswer[0][0].Split('\\') };
                // The character count comes from the source item's first blankstyle value; the new
                // entry's blankstyle is left null.
                sub.AIchars = theSub.blankstyle[0];
                StaticPara.subTitLst.Insert(rightplace, sub);
            }
            else
            {
                // Each blank j becomes entry "item.j", numbered from 1, and is inserted in order
                // from rightplace so the group keeps its place in the list.
                for (int j = 0; j < theSub.AIblanks; j++)
                {
                    SubTitInfo newsub = new SubTitInfo();
                    BaseModule.InitSubTitInfo(newsub, theSub, true);// 这个要注意，不能用subTit，要不然subTit就变了，里面也加上了小括号
                    BaseModule.InitSubTitInfo(newsub, newsub.tit1seri, newsub.tit2seri.Split('.')[0] + "." + (j + 1));
                    newsub.rightans = theSub.AIanswer[0][j].Replace("\\", "//");
                    if (theSub.AIanswer[0][j].Split('\\').Count() > 1) newsub.AImatch = 1;
                    newsub.AIblanks = 1;
                    newsub.blankstyle = null;
                    // Spaces are also removed before the letters-only test, so a phrase of several
                    // English words counts as letters only.
                    if (Regex.IsMatch(theSub.AIanswer[0][j].Trim().Replace("\\", "").Replace(" ", ""), @"^[A-Za-z]+$")) newsub.type = 6010;
                    newsub.AIanswer = new List<string[]> { theSub.AIanswer[0][j].Split('\\') };
                    newsub.AIchars = theSub.blankstyle[j];
                    StaticPara.subTitLst.Insert(rightplace + j, newsub);
                }
            }
        }

    }
}
