/*
 * Finds the blanks of fill-in sub-questions in the active Word document and keeps the sub-question
 * list in step with them. ScanSplitFlow runs the first scan: it saves the document as .docx, edits
 * its package XML, exports a PDF and builds the sub-question scopes. ScanSplitFinish runs after
 * the user's edits. It saves them and then calls ReObjectiveScan, which walks StaticPara.subTitLst
 * and counts each fill-in question's blanks with JudgeBlankNum. Where that count differs from the
 * number of list entries, RefreshBlanks rebuilds them. Both paths share wdapp/wddoc and StaticPara
 * state, and they rebuild StaticPara.SubTitInfoDict whenever the list changes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using Microsoft.Office.Interop.Word;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;


namespace BuildPaper_PA1
{
    partial class ScanDoc:BaseModule
    {
        /// <summary>
        /// Counts the underlined runs in ws that make up the blanks of sub-question ttnum. It
        /// highlights each run with zoneMark and bookmarks it as blk_&lt;ttnum with
        /// '_'&gt;_&lt;n&gt;, numbering from 1. ttnum must be dot-separated integers, for example
        /// "2.3" or "2.3.1". bmk selects which title bookmarks (tit2 or tit3) may cut the range
        /// short.
        /// </summary>
        public int JudgeBlankNum(string ttnum,Range ws, string bmk = "tit2",bool isTab=false,bool isAI=false)
        {
            // With blank sub-styling off, every fill-in question counts as exactly one blank and
            // nothing is bookmarked.
            if (!StaticPara.BlankSubStyle)
            {
                return 1;
            }
            else {

                #region 下划线有相邻情况
                #region 确定小题范围
                // Shrinks ws so that the scan never runs into a later sub-question's title inside
                // the same range.
                if (ws.Bookmarks.Count>0) {

                    int lim = ws.End;
                   
                    // int.Parse throws on any non-numeric part, and that exception is not caught
                    // here.
                    int[] ilim = ttnum.Split('.').Select(x => int.Parse(x)).ToArray();
                    //确定小题最大长度
                    foreach (Bookmark b in ws.Bookmarks)
                    {
                        
                        // Only bookmarks of the same level as bmk are compared, so a tit3 bookmark
                        // never limits a tit2 scan and the reverse.
                        if (b.Name.StartsWith("tit2") && bmk.StartsWith("tit2"))
                        {
                            // "tit2_2_4" becomes {2, 4}.
                            int[] i = b.Name.Replace("tit2_", "").Split('_').Select(x => int.Parse(x)).ToArray();
                            // A bookmark belongs to a later question when its first number is
                            // larger, or equal with a larger second number. Example: for ttnum
                            // "2.3", a tit2_2_4 bookmark ending at 500 with ws.End 800 sets lim to
                            // 500. The smallest such End wins.
                            if (i[0] > ilim[0] || (i[0]==ilim[0]&&i[1] > ilim[1])) { lim = lim > b.End ? b.End : lim; }
                        }
                        else if (b.Name.StartsWith("tit3") && bmk.StartsWith("tit3"))
                        {
                            // "tit3_2_3d1" becomes {2, 3, 1}, because the 'd' separates the third
                            // level.
                            int[] i = b.Name.Replace("tit3_", "").Replace("d", "_").Split('_').Select(x => int.Parse(x)).ToArray();
                            // The third number is compared only when the first two match and the
                            // bookmark has three parts.
                            if (i[0] > ilim[0] || (i[0] == ilim[0] && i[1] > ilim[1])
                                ||(i.Count()==3 && i[0]==ilim[0] && i[1]==ilim[1] && i[2] >ilim[2])) { lim = lim > b.End ? b.End : lim; }
                        }
                    }
                    // ws itself is narrowed, so the caller's Range object is changed as well.
                    ws.End = lim;
                }
                #endregion
                wdapp.ScreenUpdating = false;
                // Word wrap is switched off on the paragraphs before the character-by-character
                // walk.
                ws.ParagraphFormat.WordWrap = 0;

                int blanks = 0;
                int mk1 = 0;
                int mk2 = 0;
                // p marks where the scan ends.
                int p = ws.End;
                bool t = true;

                int cidx = 0;

                // Selecting ws and moving left collapses the selection to the start of the range.
                ws.Select();
                // From here the selection is advanced one character at a time.
                wdapp.Selection.MoveLeft();

                int l = 0;

                // The counter l caps the outer walk at 10000 steps in case the selection stops
                // advancing.
                while (wdapp.Selection.Start < p - 1)
                {
                    l++;
                    if (l>10000) { break; }//增加死循环保护     

                    try
                    {

                        // Extends the selection over the next character so that its text and
                        // underline can be tested.
                        wdapp.Selection.MoveRight(Type.Missing, Type.Missing, 1);
                        string selctxt = wdapp.Selection.Text;

                        // A blank starts at an underlined whitespace character, excluding
                        // paragraph and line breaks, or at a half-width or full-width underscore
                        // whatever its formatting.
                        if (!(selctxt == null || selctxt.Trim() != "" || selctxt == "\r" || selctxt == "\n" ||
                            wdapp.Selection.Font.Underline == 0) || selctxt == "_" || selctxt == "＿")
                        {
                            // mk1 is the blank's first character.
                            mk1 = wdapp.Selection.Start;
                            wdapp.Selection.MoveRight();

                            // Walks forward until the blank ends or the range end is reached,
                            // capped at 1000 steps.
                            for (int k = 0; wdapp.Selection.End < p; k++)
                            {
                                if (k > 1000) { break; }//增加死循环保护  
                                try
                                {
                                    // A table cell (unless isTab) or an inline picture ends the
                                    // blank early. The exception is a question whose oritype lies
                                    // in the 4000–6000 band, where the walk continues across them.
                                    if((wdapp.Selection.Cells != null && wdapp.Selection.Cells.Count > 0&&!isTab)||
                                        (wdapp.Selection.InlineShapes != null && wdapp.Selection.InlineShapes.Count >0))
                                    { if (StaticPara.SubTitInfoDict.ContainsKey(ttnum)&&s_Between(StaticPara.SubTitInfoDict[ttnum].oritype, 4000, 6000)) { }
                                       else { break; }
                                    }
                                }catch{}
                              
                                // Unit 1, count 1, extend 1: selects the next single character.
                                wdapp.Selection.MoveRight(1, 1, 1);
                                selctxt = wdapp.Selection.Text;

                                try
                                {
                                    if (selctxt != null)
                                    {
                                        try
                                        {
                                            // The first character's code point decides whether the
                                            // blank has ended. A null or empty selection is
                                            // treated as 13, a paragraph mark.
                                            cidx = Convert.ToInt32(selctxt.ToCharArray()[0]);
                                        }
                                        catch { cidx = 13; }
                                    }
                                    else
                                    {
                                        cidx = 13;
                                    }

                                    // A paragraph mark, a CJK ideograph (U+4E00–U+9FA5), an ASCII
                                    // letter or reaching p marks the character as ordinary text,
                                    // so the blank ends before it.
                                    if (cidx == 13 || (cidx >= 19968 && cidx <= 40869) || (cidx >= 97 && cidx <= 122) || (cidx >= 65 && cidx <= 90) || wdapp.Selection.End == p)
                                    {
                                        ThisAddIn.log.WirteLog(MessageType.Error, "\r\n判断当前字符是否为普通汉字，数字，字母"+ cidx, MethodInfo.GetCurrentMethod().Name);
                                        t = true;
                                    }
                                    else
                                    {
                                        t = false;
                                    }

                                    // An underscore never ends a blank, even though the code test
                                    // above may have matched.
                                    if (selctxt == "_" || selctxt == "＿")
                                    {
                                        t = false;
                                    }
                                }
                                catch
                                {
                                    t = true;
                                    selctxt = null;
                                }

                                // The blank also ends at any non-underlined character that is not
                                // an underscore.
                                if (wdapp.Selection.End == p | t || wdapp.Selection.Font.Underline == 0 && (selctxt != "_" && selctxt != "＿"))
                                {
                                    blanks = blanks + 1;
                                    // At the range end, the last character is kept inside the
                                    // blank when it is blank underlined text or a full-width
                                    // underscore. Otherwise the terminating character is left out.
                                    if (wdapp.Selection.End >= p && (!(selctxt != null && (selctxt.Trim() != "" | wdapp.Selection.Font.Underline == 0) && selctxt != "_") || selctxt == "＿"))
                                    {
                                        mk2 = wdapp.Selection.End;
                                    }
                                    else
                                    {
                                        // Drops the character that ended the blank, so the
                                        // bookmark covers only the underlined run.
                                        mk2 = wdapp.Selection.End - 1;
                                    }
                                    Range r = wddoc.Range();
                                    r.Start = mk1;
                                    r.End = mk2;
                                    r.Select();
                                    // The highlight makes each detected blank visible so the user
                                    // can check the result.
                                    wdapp.Selection.Range.HighlightColorIndex = zoneMark;
                                    // Example: ttnum "2.3", second blank gives the bookmark
                                    // blk_2_3_2.
                                    InsertBkMk("blk_"+ttnum.Replace(".","_") + "_" + blanks, wddoc);

                                    // AI bookmarks keep the dotted form, for example AI_2.3.2.
                                    if (isAI) { InsertBkMk("AI_"+ttnum + "." + blanks, wddoc); }
                                    
                                    // Resumes the outer walk right after this blank, so
                                    // consecutive blanks get separate numbers.
                                    wdapp.Selection.Start = r.End;
                                    break;
                                }
                                else
                                {
                                    wdapp.Selection.MoveRight();
                                }
                            }
                        }
                        else
                        {//排除非下划线
                            // t is reset whenever a character does not start a blank.
                            t = false;
                            wdapp.Selection.MoveRight();
                        }
                    }
                    catch (Exception)
                    {
                        // A COM error stops the scan but keeps the blanks counted so far.
                        break;
                    }
                }

                // In ppmode 1, a question with no detected blank still counts as one.
                if (RibbonX.ppmode == 1)
                {
                    if (blanks == 0)
                    {
                        blanks = 1;
                    }
                }

                return blanks;

                #endregion
            }
        }

        /// <summary>
        /// Performs the first document scan and returns false on any failure, after logging it and
        /// showing a retry message. Its later steps depend on the saved and reopened document, so
        /// they must run in this order.
        /// </summary>
        public bool ScanSplitFlow()
        {
            try
            {
                wdapp.ScreenUpdating = false;
                StaticPara.infotxt = "";
                wdapp.ActiveWindow.View.Type = WdViewType.wdPrintView;
                wdapp.ScreenUpdating = false;
                // wddoc is taken from the active document, and the rest of the scan uses it.
                wddoc = wdapp.ActiveDocument;

                //转换为xml对象
                if (wddoc.Name.EndsWith(".doc"))
                {
                    // A legacy .doc is first converted to XML format twice, in Word 2003 and then
                    // Word 2010 compatibility. The conversion is retried once against the freshly
                    // fetched active document if it throws.
                    try
                    {
                        ThisAddIn.log.WirteLog(MessageType.Pass, "1. doc开始保存word2003", MethodInfo.GetCurrentMethod().Name);

                        object temppath = tempFolder + StaticPara.qrID + "_source1";
                        object missing = System.Type.Missing;
                        wddoc.SaveAs2(ref temppath, WdSaveFormat.wdFormatXMLDocument, ref missing
                           , ref missing, ref missing, ref missing, ref missing, ref missing, ref missing
                              , ref missing, ref missing, ref missing, ref missing, ref missing, ref missing
                              , ref missing, WdCompatibilityMode.wdWord2003);


                        ThisAddIn.log.WirteLog(MessageType.Pass, "2. doc开始保存word2010", MethodInfo.GetCurrentMethod().Name);

                        temppath = tempFolder + StaticPara.qrID + "_source2";
                        wddoc.SaveAs2(ref temppath, WdSaveFormat.wdFormatXMLDocument, ref missing
                           , ref missing, ref missing, ref missing, ref missing, ref missing, ref missing
                              , ref missing, ref missing, ref missing, ref missing, ref missing, ref missing
                              , ref missing, WdCompatibilityMode.wdWord2010);


                    }
                    catch {
                        // An exception from this retry is not caught here; it reaches the outer
                        // handler, which logs it and returns false.
                        wddoc = wdapp.ActiveDocument;
                        if (wddoc.Name.EndsWith(".doc"))
                        {
                            ThisAddIn.log.WirteLog(MessageType.Pass, "1. 重新doc开始保存word2003", MethodInfo.GetCurrentMethod().Name);

                            object temppath = tempFolder + StaticPara.qrID + "_source1";
                            object missing = System.Type.Missing;
                            wddoc.SaveAs2(ref temppath, WdSaveFormat.wdFormatXMLDocument, ref missing
                               , ref missing, ref missing, ref missing, ref missing, ref missing, ref missing
                                  , ref missing, ref missing, ref missing, ref missing, ref missing, ref missing
                                  , ref missing, WdCompatibilityMode.wdWord2003);


                            ThisAddIn.log.WirteLog(MessageType.Pass, "2. 重新doc开始保存word2010", MethodInfo.GetCurrentMethod().Name);

                            temppath = tempFolder + StaticPara.qrID + "_source2";
                            wddoc.SaveAs2(ref temppath, WdSaveFormat.wdFormatXMLDocument, ref missing
                               , ref missing, ref missing, ref missing, ref missing, ref missing, ref missing
                                  , ref missing, ref missing, ref missing, ref missing, ref missing, ref missing
                                  , ref missing, WdCompatibilityMode.wdWord2010);
                        }
                    
                }

                }

                ThisAddIn.log.WirteLog(MessageType.Pass, "3. docx开始保存word2010", MethodInfo.GetCurrentMethod().Name);

                object missing1 = System.Type.Missing;
                
                object temppath1 = tempFolder + StaticPara.qrID + "_source";
                // Word appends .docx to this path, which the File.Copy below relies on.
                wddoc.SaveAs2(ref temppath1, WdSaveFormat.wdFormatXMLDocument, ref missing1
                   , ref missing1, ref missing1, ref missing1, ref missing1, ref missing1, ref missing1
                      , ref missing1, ref missing1, ref missing1, ref missing1, ref missing1, ref missing1
                      , ref missing1, WdCompatibilityMode.wdWord2010);

                // A .docx is a zip package, so a renamed copy can be extracted into a folder named
                // after qrID.
                File.Copy(tempFolder + StaticPara.qrID + "_source" + ".docx", tempFolder + StaticPara.qrID + "_source" + ".zip", true);

                CompressHelper c = new CompressHelper();

                c.UnZipFile(tempFolder + StaticPara.qrID + "_source" + ".zip", tempFolder + StaticPara.qrID);


                int myindex = 1;
                // The main body XML of the extracted package.
                string oldinfo = File.ReadAllText(tempFolder + StaticPara.qrID + "//word//document.xml");
                try
                {
                    myindex = oldinfo.IndexOf("w:divId");
                }
                catch (Exception ex) { ThisAddIn.log.WirteLog(MessageType.Error, "get xml failed : " + ex.ToString(), MethodInfo.GetCurrentMethod().Name); }

                // Only documents containing w:divId elements are rewritten and reopened. All
                // others go straight on with the document as saved.
                if (myindex > -1)
                {// 只有当存在交叉修改的情况下，才需要执行此操作
                    string replacetext = "<img src=\"file://c:\\abc.png\"></img>";
                    // Matches self-closing elements such as <w:divId w:val="12"/>, and every match
                    // is deleted.
                    string pattern = "<w:divId w:val=\\\"[0-9]*\\\"/>";
                    string replacement = "";

                    string newinfo = Regex.Replace(oldinfo, pattern, replacement);
                    File.WriteAllText(tempFolder + StaticPara.qrID + "//word//document.xml", newinfo.ToString());

                    // Re-zips the edited folder into a new package.
                    c.CreateZip(tempFolder + StaticPara.qrID, tempFolder + StaticPara.qrID + ".zip");
                    // The open document is closed without saving so that its file can be
                    // overwritten by the edited package.
                    wdapp.ActiveDocument.Close(false);

                    File.Copy(tempFolder + StaticPara.qrID + ".zip", tempFolder + StaticPara.qrID + "_source.docx", true);
                    // From here wddoc points to the reopened, edited copy instead of the user's
                    // original document.
                    wddoc = wdapp.Documents.OpenNoRepairDialog(StaticPara.tempFolder + StaticPara.qrID + "_source.docx", OpenAndRepair: true);
                    File.Delete(tempFolder + StaticPara.qrID + ".zip");
                }

                // Removes the extracted folder and the zip copy; the _source.docx file stays.
                Directory.Delete(tempFolder + StaticPara.qrID, true);
                File.Delete(tempFolder + StaticPara.qrID + "_source.zip");

                //新生成pdf文件
                wddoc.ExportAsFixedFormat(StaticPara.tempFolder + StaticPara.qrID + "_KL.pdf", WdExportFormat.wdExportFormatPDF,
                        false, WdExportOptimizeFor.wdExportOptimizeForPrint
                , WdExportRange.wdExportAllDocument, 1, 1, WdExportItem.wdExportDocumentContent
                , false, true, WdExportCreateBookmarks.wdExportCreateNoBookmarks
                , true, true, false, ref missing1);

                //获取页数
                StaticPara.totalpgs = wddoc.ComputeStatistics(WdStatistic.wdStatisticPages, ref missing1);


                ThisAddIn.log.WirteLog(MessageType.Pass, "开始获取小题信息。 。 。 ", MethodInfo.GetCurrentMethod().Name);

                // CreatSubTitTag runs even when GetTitInfo reports failure, and the failure is
                // checked only afterwards.
                bool o = GetTitInfo();
                schange.CreatSubTitTag();//将小题标题定义为tag大纲模式

                // The grid is refreshed only after sub-question info has been read, and scopes are
                // set up only after that. InitGetTitScope fills StaticPara.TitScopeRng, which
                // ReObjectiveScan later reads.
                if (!o) { return false; }
                RibbonX.uc_Main.ucDataGrid.BindUpdate();



                o = InitGetTitScope(wddoc);//文档，小题范围，选择题选项等范围确定
                if (!o) { return false; }

                if (!GetAllSelCount()) { return false; }//获取选项框

                return true;
               
            }
            catch (Exception ex)
            {
              ThisAddIn.log.WirteLog(MessageType.Error, "扫描失败"+ex.ToString(), MethodInfo.GetCurrentMethod().Name);
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "扫描失败\n请返回上一步重试", Color.Black);

                return false;
            
            }
        }


        /// <summary>
        /// Finishes scanning after the user's edits: saves the changes, re-counts choice options
        /// and blanks, and then rebinds the grid. It returns false when saving reports a message or
        /// the re-scan fails.
        /// </summary>
        public bool ScanSplitFinish()
        {
            wdapp.ScreenUpdating = false;
            bool o = true;

            if (RibbonX.uc_Main.AIKnowledge != null) {
                try
                {
                    // Stops any running knowledge-lookup thread; any exception from the abort is
                    // swallowed.
                    RibbonX.uc_Main.AIKnowledge.childThread.Abort();
                }
                catch { }
            }

            // A non-empty string from SaveScanChange is an error message to show. The method then
            // stops before re-scanning.
            string chgresult = schange.SaveScanChange();

            if (chgresult != "")
            {
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, chgresult, Color.Black);
                return false;
            }

            AIgetKnFlow();
            o = ReObjectiveScan();
            if (!o) { return false; }

            // The lookup is rebuilt from the possibly reshaped list. ToDictionary throws if two
            // entries share a tit1tit2seri.
            StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);


          
            // Clearing DataSource first makes BindData bind again from scratch.
            RibbonX.uc_Main.ucDataGrid.dGridView.DataSource = null;
            RibbonX.uc_Main.ucDataGrid.BindData();

            try
            {
                RibbonX.uc_Main.ucDataGrid.Refresh();
                RibbonX.uc_Main.ucDataGrid.UpdateFormat();

            }
            catch { }

            return true;            


        }

        /// <summary>
        /// Walks the sub-question list once. Choice questions have their options identified;
        /// fill-in questions have their blanks counted. Returns false at the first step that fails.
        /// </summary>
        public bool ReObjectiveScan() {

            int tmpblanks = 1;
            selInfo = "";
            selnull = "";
            // k can be moved forward by RefreshBlanks while the loop runs, so the list may change
            // length inside the loop.
            for (int k = 0; k < StaticPara.subTitLst.Count(); k++)
            {
                SubTitInfo i = StaticPara.subTitLst[k];
                // Serials starting with "0." are skipped by both branches.
                if (s_Between(i.type, 3000, 4000) && (!i.tit1tit2seri.StartsWith("0.")))
                {
                        // Option boxes are detected automatically unless the selection mode is
                        // manual. A manual-mode special options window is read only in ppmode 0
                        // with on-paper marking and no score tags.
                        if (StaticPara.SelectionMode != "man" && StaticPara.ifSel)
                        {

                            if (!GetSingleSelCount(i)) { return false; }//选项窗数识别

                        }
                        else if (StaticPara.SelectionMode == "man" && RibbonX.ppmode == 0 && !StaticPara.IsExistScoTag && StaticPara.MarkingStyle == "Onpaper")
                        {
                            if (!GetSelTab(i.tit1tit2seri, StaticPara.TitScopeRng[i.tit1tit2seri])) { return false; }//选择题特殊窗口选项识别
                        }

                }
                else if (s_Between(i.type, 1000, 2000) && (!i.tit1tit2seri.StartsWith("0.")))
                {
                    // Example: tit1seri "2" and tit2seri "3.1" give tagui "2.3" and bookmark
                    // tit2_2_3.
                    string tagui = i.tit1seri + "." + i.tit2seri.Split('.')[0];
                    string bkmk = "tit2_"+i.tit1seri+"_"+ i.tit2seri.Split('.')[0];

                    // Deeper serials, and three-part serials in ppmode 0 with one AI blank or with
                    // score tags, are grouped one level lower. With the example above that gives
                    // tagui "2.3.1" and tit3_2_3d1.
                    if ((i.tit1tit2seri.Split('.').Count()>3)||(RibbonX.ppmode==0&& i.tit1tit2seri.Split('.').Count() == 3 && (i.AIblanks==1|| StaticPara.IsExistScoTag)))
                    {
                        tagui = i.tit1seri + "." + i.tit2seri.Split('.')[0]+"."+i.tit2seri.Split('.')[1];
                        bkmk = "tit3_"+i.tit1seri + "_" + i.tit2seri.Split('.')[0]+ "d"+ i.tit2seri.Split('.')[1];
                    }

                    string tagui1 ="";

                    // The next entry's tag is worked out the same way. For the last entry it stays
                    // empty, which always closes the group.
                    if (k < StaticPara.subTitLst.Count() - 1)
                    {
                         tagui1 = StaticPara.subTitLst[k + 1].tit1seri + "." + StaticPara.subTitLst[k + 1].tit2seri.Split('.')[0];

                        if (StaticPara.subTitLst[k + 1].tit1tit2seri.Split('.').Count() > 3 
                            || (RibbonX.ppmode == 0 && StaticPara.subTitLst[k + 1].tit1tit2seri.Split('.').Count() == 3 && (StaticPara.subTitLst[k + 1].AIblanks == 1 || StaticPara.IsExistScoTag)))
                        {
                            tagui1 = StaticPara.subTitLst[k + 1].tit1seri + "." + StaticPara.subTitLst[k + 1].tit2seri.Split('.')[0] + "." + StaticPara.subTitLst[k + 1].tit2seri.Split('.')[1];
                        }
                    }

                    // Blanks are counted once per group, at its last entry. tmpblanks then holds
                    // how many consecutive list entries share this tag.
                    if (tagui != tagui1)
                    {
                        // TitScopeRng must hold a range for tagui.
                        int blankss = JudgeBlankNum(tagui, StaticPara.TitScopeRng[tagui], bkmk);
                        // A mismatch between the counted blanks and the existing entries reshapes
                        // the list, but only in ppmode 2 or when there are no score tags. A count
                        // of zero aborts with a message asking the user to add underscores.
                        if (blankss != tmpblanks && (RibbonX.ppmode==2 || !StaticPara.IsExistScoTag))
                        {
                            if (blankss == 0)
                            {  BaseModule.RestoreEnv("第" + tagui + "小题无带下划线空格。\r\n请添加shift+[-]下划符号或者将未识别出的空格替换为shift+[-];\r\n修改题目后点击“下一步”重新扫描。", 1); return false; }
                            else {k = RefreshBlanks(tagui, blankss, true); }
                        }
                        else {
                            // Without reshaping, the entry only records the blank count, treating
                            // zero as one.
                            i.AIblanks = blankss==0 ? 1: blankss; }
                       
                        // Restarts the count for the next group.
                        tmpblanks = 1;
                    }
                    else
                    {
                        // Same tag as the next entry: this entry is counted into the current
                        // group.
                        tmpblanks = tmpblanks + 1;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 当标题层序无法合并计算时使用
        /// </summary>
        public int RefreshBlanks(string titnum, int blanks,bool istitnum = false)
        {
            // Replaces all list entries of question titnum with one entry per blank and returns
            // the index of the last inserted entry. At least one entry must match titnum, because
            // the first removed entry is used as the template.
            List<SubTitInfo> blpls = new List<SubTitInfo>();
            string titnumN = titnum.Split('.')[0] + "." + titnum.Split('.')[1] + ".";
            string titnumNN = titnum.Split('.')[1];
            if (istitnum)
            {
                // With istitnum, titnum is a full question number. For "2.3", entries "2.3" and
                // "2.3.*" are replaced, and titnumNN is "3"; for "2.3.1" it is "3.1".
                titnumN = titnum + ".";
                if(titnum.Split('.').Count() == 3)
                {//使用3层序判断插入位置 1.1.1.1
                    titnumNN = titnumNN +"."+ titnum.Split('.')[2];
                }
            }
            int pl = 0;
            // Removing at j and then stepping j back keeps the index in place. A contiguous group
            // is removed entirely from the same position, and pl ends as that position.
            for (int j = 0; j < StaticPara.subTitLst.Count(); j++)
            {
                if (StaticPara.subTitLst[j].tit1tit2seri.StartsWith(titnumN) || StaticPara.subTitLst[j].tit1tit2seri == titnum)
                {
                    pl = j;
                    blpls.Add(StaticPara.subTitLst[j]);
                    // Matches are removed here and reinserted below, so the list changes length
                    // during this loop.
                    StaticPara.subTitLst.RemoveAt(j);
                    j--;
                }
            }

            // One or zero blanks: the first removed entry is reused as a single entry with the
            // plain serial.
            if (blanks == 1 || blanks == 0)
            {
                var st = blpls[0];
                InitSubTitInfo(st, st.tit1seri, titnumNN);
                st.AIblanks = 1;
                st.subscotag = 0;

                 StaticPara.subTitLst.Insert(pl, st);

            }
            else
            {
                // Example: pl 5 and 3 blanks insert new entries at indexes 5, 6 and 7 with serials
                // titnumNN + ".1" to ".3", each holding AIblanks 3.
                for (int c = 0; c < blanks; c++)
                {
                    SubTitInfo sbt = new SubTitInfo();
               
                    // Each new entry is set up from the first removed entry and then given its own
                    // serial.
                    InitSubTitInfo(sbt, blpls[0],true);
                    InitSubTitInfo(sbt, sbt.tit1seri, titnumNN + "." + (c+ 1));

                    sbt.AIblanks = blanks;
                    sbt.subscotag = 0;

                    StaticPara.subTitLst.Insert(pl + c, sbt);
                }
            }

            StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);


            // With pl 5 and 3 blanks this returns 7, the last inserted entry, so a caller's k++
            // moves past the group.
            return pl + blanks - 1;
        }




    }
}
