/*
 * Reads a Word exam paper and turns its numbered questions into the question lists the rest of the
 * add-in uses. OxmlScanFlow first flattens list numbering and most fields in Word. It saves a
 * .docx copy to xmlDocPath and exports a PDF, then calls OxmlGetTitInfo. That method edits the
 * copy with Open XML: it finds the top-level questions, bookmarks them and records their paragraph
 * ranges, types and marks in the TopExe* dictionaries, and fills SubExeScope and SubExeBlkNum. It
 * then reopens the copy in Word and calls CreateDataTree, which turns those dictionaries into
 * StaticPara.TitInfoDict, subTitLst and SubTitInfoDict. JudSubESeri reads a leading Arabic
 * question number from a paragraph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using MSWord = Microsoft.Office.Interop.Word;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Reflection;

namespace BuildPaper_PA1
{
    partial class ScanDoc: BaseModule
    {
        #region [属性-字段]
        /// <summary>
        /// Path of the editable .docx copy; set in OxmlScanFlow and required by OxmlGetTitInfo,
        /// which edits it with Open XML and then reopens it as wddoc.
        /// </summary>
        string xmlDocPath;
        /// <summary>
        /// Keyed by zero-based top-question index. The code branches on ranges of the value:
        /// 1000–2000 counts blanks, 2000–3000 gets two options, 3000–4000 gets four options and
        /// sets ifSel, and 4000–6000 gets step scoring.
        /// </summary>
        Dictionary<int, int> TopExeTyp = new Dictionary<int, int>();                //每个大题的题型
        Dictionary<int, string> TopExeName = new Dictionary<int, string>();             //每个大题的名称
        /// <summary>
        /// Filled from JudTypScore's out value; it becomes TitInfo.tit2score and either each sub's
        /// score or its per-blank step in CreateDataTree.
        /// </summary>
        Dictionary<int, float> TopExeMark = new Dictionary<int, float>();               //一个大题中小题的分值，如{1: 1.5，2: 2，5: -1}
        /// <summary>
        /// Child indices are zero-based: they form the "top.child" keys of SubExeScope and
        /// SubExeBlkNum, and they are shown as child+1.
        /// </summary>
        Dictionary<int, List<int>> TopExeChilds = new Dictionary<int, List<int>>();     //一个大题里小题的json index，如{1: [2], 2: [3], 5: [4, 5]}
        #endregion
        /// <summary>
        /// Returns true at once when the AI-knowledge checkbox is off. Otherwise it exports the
        /// PDF, updates totalpgs and runs a new AIGetKnowledge. It returns false only when an
        /// exception is caught and logged.
        /// </summary>
        public bool AIgetKnFlow()
        {
            if (!RibbonX.uc_Main.checkBox_AIKn.Checked)
            {
                return true;
            }
            try
            {
                RefreshWord();
                if (RibbonX.uc_Main.uc_MsgTit.msg != 0)
                {
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Remind, "人工智能识别知识点 . . .", System.Drawing.Color.Black);
                }

                // Same _KL.pdf path that OxmlScanFlow writes, so whichever flow runs last leaves
                // its export there.
                wddoc.ExportAsFixedFormat(StaticPara.tempFolder + StaticPara.qrID + "_KL.pdf", MSWord.WdExportFormat.wdExportFormatPDF, false);
                StaticPara.totalpgs = wddoc.ComputeStatistics(MSWord.WdStatistic.wdStatisticPages);

                RibbonX.uc_Main.AIKnowledge = new AIGetKnowledge();
                RibbonX.uc_Main.AIKnowledge.GetKnowledge();
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "AI获取知识点出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns "" on success and message text otherwise; texts from exception paths start with
        /// "exception:". Each stage runs only if the stages before it succeeded: flatten the
        /// document, save the copy, export the PDF, OxmlGetTitInfo, subtitle tags, grid refresh,
        /// question scopes, option counts.
        /// </summary>
        public string OxmlScanFlow()
        {
            string errMsg = "";
            // Rejected before the document is touched at all.
            if (StaticPara.CalcLevel == 2)
            {
                return "exception:解答题二级小题";
            }
            try
            {
                wdapp.ScreenUpdating = false;
                StaticPara.infotxt = "";
                wdapp.ActiveWindow.View.Type = MSWord.WdViewType.wdPrintView;
                wdapp.ScreenUpdating = false;
                wddoc = wdapp.ActiveDocument;

                // Turns list numbering into literal text so that numbers like "一、" or "1." appear
                // in the w:t runs that the Open XML scan reads.
                wddoc.ConvertNumbersToText();                        //更正  xi. 序号问题
                wddoc.Range().ListFormat.ConvertNumbersToText();
                // The loop counts down because Unlink replaces a field with its result and drops
                // it from Fields. Counting up would skip entries after each removal. Quote,
                // IncludePicture and Embed fields stay as fields; all others become static text.
                wddoc.Fields.Locked = -1;
                int count = wddoc.Fields.Count;
                for (int i = count; i > 0; i--)
                {
                    wddoc.Fields[i].ShowCodes = false;
                    switch (wddoc.Fields[i].Type)
                    {
                        case MSWord.WdFieldType.wdFieldQuote:
                        case MSWord.WdFieldType.wdFieldIncludePicture:
                        case MSWord.WdFieldType.wdFieldEmbed:
                            break;
                        default:
                            wddoc.Fields[i].Unlink();
                            break;
                    }
                }

                // Word keeps _ori.docx open, while the separate _xml.docx copy is edited with Open
                // XML. The old copy is deleted first because File.Copy without overwrite throws if
                // the target exists. A failure here is only logged, and scanning goes on with
                // whatever _xml.docx is on disk.
                try
                {
                    ThisAddIn.log.WirteLog(MessageType.Pass, "2. docx开始保存word2010", MethodBase.GetCurrentMethod().Name);                    
                    wddoc.SaveAs2(tempFolder + StaticPara.qrID + "_ori", MSWord.WdSaveFormat.wdFormatXMLDocument);
                    xmlDocPath = tempFolder + StaticPara.qrID + "_xml.docx";
                    if (File.Exists(xmlDocPath))
                    {
                        File.Delete(xmlDocPath);
                    }
                    File.Copy(tempFolder + StaticPara.qrID + "_ori.docx", xmlDocPath);
                }
                catch (Exception e1)
                {
                    ThisAddIn.log.WirteLog(MessageType.Pass, "保存docx出错：" + e1.ToString(), MethodBase.GetCurrentMethod().Name);                    
                }

                ValidateWordDocument(tempFolder + StaticPara.qrID + "_xml.docx");
                try
                {
                    // If PDF export throws, printing to the "Microsoft Print to PDF" printer is
                    // tried with the same output path. Both failures are only logged, and the scan
                    // continues either way.
                    wddoc.ExportAsFixedFormat(StaticPara.tempFolder + StaticPara.qrID + "_KL.pdf", MSWord.WdExportFormat.wdExportFormatPDF);
                }
                catch (Exception eapdf)
                {
                    ThisAddIn.log.WirteLog(MessageType.Error, "另存为pdf failed : " + eapdf.ToString(),MethodBase.GetCurrentMethod().Name);
                    wdapp.ActivePrinter = "Microsoft Print to PDF";
                    try { wdapp.PrintOut(OutputFileName: StaticPara.tempFolder + StaticPara.qrID + "_KL.pdf"); }
                    catch (Exception eperf)
                    {
                        ThisAddIn.log.WirteLog(MessageType.Error, "打印pdf failed : " + eperf.ToString(), MethodBase.GetCurrentMethod().Name);
                    }
                }

                StaticPara.totalpgs = wddoc.ComputeStatistics(MSWord.WdStatistic.wdStatisticPages);
                
                ThisAddIn.log.WirteLog(MessageType.Pass, "开始获取小题信息。 。 。 ", MethodBase.GetCurrentMethod().Name);
                // A non-empty message ends the flow, skipping tag creation, grid binding and scope
                // detection.
                errMsg = OxmlGetTitInfo();
                if (errMsg != "")
                {
                    return errMsg;
                }
                schange.CreatSubTitTag();

                RibbonX.uc_Main.ucDataGrid.BindUpdate();

                // By this point wddoc is the reopened _xml.docx carrying the tit1_ bookmarks,
                // because OxmlGetTitInfo closed the original and opened the copy.
                bool rng = InitGetTitScope(wddoc);
                if (!rng)
                {
                    errMsg = "获取题目范围出错";
                }
                else if (!GetAllSelCount())
                {
                    errMsg = "选项数获取出错";
                }
            }
            catch (Exception e)
            {
                // Any exception restores the environment and reports "exception:" followed by the
                // exception text.
                ThisAddIn.log.WirteLog(MessageType.Error, "扫描失败:" + e.ToString(), MethodBase.GetCurrentMethod().Name);
                BaseModule.RestoreEnv("扫描失败", 1);
                errMsg = "exception:" + e.ToString();

            }
            return errMsg;

        }

        /// <summary>
        /// Resets all per-scan state, then opens xmlDocPath for editing. It strips divId and
        /// bookmark tags from the body XML and walks every body child. Paragraphs recognised as top
        /// questions get a tit1_n bookmark and a start/end range. Sub-questions are then read per
        /// top question, and blanks are counted for blank types. Finally, Word's document is
        /// swapped for the edited copy and CreateDataTree runs. Returns "" or an error text.
        /// </summary>
        public string OxmlGetTitInfo()
        {
            string errMsg = "";
            try
            {
                MSWord.Range rng;
                string paratemp;
                int paraIdx, startIndex;

                rng = wddoc.Range();
                startIndex = 0;
                rng = wddoc.Range();
                paraIdx = wddoc.Paragraphs.Count;
                StaticPara.subTitLst.Clear();
                StaticPara.TitInfoDict.Clear();

                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Remind, "扫描试卷 ...", System.Drawing.Color.Black);
                wdapp.Selection.HomeKey(MSWord.WdUnits.wdStory);
                ifOutline = false;
                eachBlk = true;
                int topExeTypLst;
                string topExeNameLst;
                float topExeMkLst;
                topExeTypLst = 0;
                topExeNameLst = "";
                topExeMkLst = 1;
                StaticPara.setProbMaximum(17);

                // Value is [first, last] body-child index. Example: top questions at children 3
                // and 10 of a 20-child body give {0:[3,9], 1:[10,19]}.
                Dictionary<int, List<int>> tit1SubTitPair = new Dictionary<int, List<int>>();      //每个大题的起止段落序号
                TopExeTyp = new Dictionary<int, int>();
                TopExeName = new Dictionary<int, string>();
                TopExeMark = new Dictionary<int, float>();
                TopExeChilds = new Dictionary<int, List<int>>();
                SubExeBlkNum.Clear();
                SubExeScope = new Dictionary<string, List<int>>();
                using (var wordDocument = WordprocessingDocument.Open(xmlDocPath, true))
                {
                    Body body = wordDocument.MainDocumentPart.Document.Body;
                    String docText = body.InnerXml;

                    bool validOK = true;
                    // divId tags are removed and written back first. Old bookmark start and end
                    // tags are stripped next, so the only bookmarks left are the tit1_ ones added
                    // below.
                    string reg = "<w:divId w:val=\"[0-9]*\"/>";
                    docText = ReplaceXml(docText, reg);
                    body.InnerXml = docText;
                    validOK = ValidateWordDocument(wordDocument);
                    reg = "<w:bookmarkStart .*?/>";
                    docText = ReplaceXml(docText, reg);
                    reg = "<w:bookmarkEnd .*?/>";
                    docText = ReplaceXml(docText, reg);
                    
                    body.InnerXml = docText;
                    validOK = ValidateWordDocument(wordDocument);
                    // Counts every body child, not just paragraphs, so the indices match positions
                    // in body.ChildElements as passed to GetSubExeInfo. Starting at -1 makes the
                    // first child 0.
                    int paracount = -1;

                    foreach (OpenXmlElement ele in body.ChildElements)
                    {
                        paracount++;//从前往后扫，用于标记起始小题html序号
                        if (ele.LocalName != "p")
                        {
                            continue;
                        }

                        typContain = false;
                        #region [识别大题]
                        // Passed how many top questions were found so far; a result of -1 means
                        // the paragraph is not a top question.
                        paraIdx = GetTitOneNumOxml((Paragraph)ele, "", tit1SubTitPair.Count);
                        if (paraIdx > -1)
                        {
                            // The index must equal the count found so far. Example: after 一 and 二
                            // (count 2), a paragraph read as index 3 stops the scan and tells the
                            // user to prefix a character to that number.
                            if (paraIdx != tit1SubTitPair.Count)
                            {
                                RestoreEnv("大题序号须连续，第" + titNum[tit1SubTitPair.Count - 1] + "大题之后应为第" + titNum[tit1SubTitPair.Count] + "大题" +
                                        "\r\n\r\n若有不需要的序号干扰，可在序号前加任意字符。例如“" + titNum[paraIdx] + "、”改为“*" + titNum[paraIdx] + "、”" +
                                        "\r\n\r\n修改后点击“下一步”重新扫描", 1);
                                return "序号不连续";
                            }

                            if (paraIdx >= 0)
                            {
                                // The bookmark is named with the one-based number, e.g. tit1_1 for
                                // index 0. Start and end are appended next to each other at the
                                // end of the paragraph, so the bookmark marks a point. bkmkIdx
                                // gives each bookmark its own id.
                                BookmarkStart markStart1 = new BookmarkStart();
                                markStart1.Name = "tit1_" + (paraIdx + 1);
                                markStart1.Id = bkmkIdx.ToString();

                                BookmarkEnd markEnd1 = new BookmarkEnd();
                                markEnd1.Id = markStart1.Id;
                                bkmkIdx++;

                                ele.AppendChild(markStart1);
                                markStart1.InsertAfterSelf(markEnd1);

                                // Because indices must be consecutive, the key is always new when
                                // this point is reached.
                                if (!tit1SubTitPair.ContainsKey(paraIdx))
                                {
                                    tit1SubTitPair.Add(paraIdx, new List<int>() { paracount });
                                }
                                else
                                {
                                    tit1SubTitPair[paraIdx] = new List<int>() { paracount };
                                }


                              // Closes the previous top question's range at the child just before
                              // this one. The Count==1 check keeps a range from getting two ends.
                              if (paraIdx > 0)
                                {
                                    if (tit1SubTitPair[paraIdx - 1].Count == 1)
                                    {
                                        tit1SubTitPair[paraIdx - 1].Add(paracount - 1);
                                    }
                                }

                                paratemp = ele.InnerText;
                                // JudTypScore yields the type code and, through its out values,
                                // the question name and per-sub mark.
                                topExeTypLst = JudTypScore(paratemp, paraIdx, out topExeNameLst, out topExeMkLst);
                                if (BaseModule.s_Between(topExeTypLst, 3000, 4000))
                                {
                                    ifSel = true;
                                }

                                TopExeTyp.Add(paraIdx, topExeTypLst);
                                TopExeName.Add(paraIdx, topExeNameLst);
                                TopExeMark.Add(paraIdx, topExeMkLst);
                            }
                        }
                        #endregion
                    }

                    // The last top question runs to the final body child. With no top question at
                    // all, the environment is restored and the scan stops.
                    if (tit1SubTitPair.Count > 0)
                    {
                        tit1SubTitPair.Last().Value.Add(paracount);
                    }
                    else
                    {
                        RestoreEnv("未找到大题。\r\n大题样式示例“一、选择题”", 1);
                        return "无大题";
                    }

                    #region [获取每一个大题的小题及小题内容]
                    // A false result from GetSubExeInfo for any top question aborts the whole
                    // scan. For blank types, the blanks of each child are counted within its
                    // SubExeScope range and stored under the same key, e.g. "0.2" for the first
                    // top question's child index 2.
                    for (int execc = 0; execc < tit1SubTitPair.Count; execc++)
                    {
                        bool judex = GetSubExeInfo(body, execc, TopExeTyp[execc], tit1SubTitPair[execc][0], tit1SubTitPair[execc][1]);
                        if (!judex)
                        {
                            return "未找到小题or不连续";
                        }
                        if (TopExeTyp[execc] > 1000 && TopExeTyp[execc] < 2000)
                        {
                            int childidx = 0, blankCount = 0;
                            for (int exchild = 0; exchild < TopExeChilds[execc].Count; exchild++)
                            {
                                childidx = TopExeChilds[execc][exchild];
                                blankCount = GetBlanks(body, execc, TopExeChilds[execc][exchild],
                                            SubExeScope[execc + "." + childidx][0], SubExeScope[execc + "." + childidx][1]);
                                SubExeBlkNum.Add(execc + "." + childidx, blankCount);
                            }
                        }
                    }
                    #endregion

                }//end using

                ((MSWord._Document)wddoc).Close(SaveChanges: false);
                // The Open XML package was saved when the using block disposed it. Word's original
                // is closed unsaved and the edited copy is reopened, so wddoc now holds the tit1_
                // bookmarks. The cast selects _Document.Close rather than the Close event.
                wddoc = wdapp.Documents.OpenNoRepairDialog(xmlDocPath);
                wddoc.Save();
                CreateDataTree();
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), "OxmlGetTitInfo");
                errMsg = "exception:" + e.ToString();
            }
            return errMsg;

        }

        /// <summary>
        /// Builds one TitInfo per top question, keyed one-based in TitInfoDict. Into subTitLst it
        /// adds a header row per top question plus one or more rows per sub-question. The type code
        /// picks the score, step, answer, option count and blankstyle defaults. Ends by publishing
        /// the flags and indexing the rows by tit1tit2seri.
        /// </summary>
        public bool CreateDataTree()
        {
            TitInfo curTit;
            int subidx = 0;
            int tag = 0;
            int tag1Copy = 0;
            SubTitInfo sub;

            for (int tagge = 0; tagge < TopExeName.Count(); tagge++)
            {
                curTit = new TitInfo();
                curTit.tit1seri = tagge + 1;
                curTit.tit1type = TopExeTyp[tagge];
                curTit.tit2nums = TopExeChilds[tagge].Count;
                curTit.totscores = 0;
                // 0 when there are no score tags. With tags, it is 1 only when ppmode is 0 and
                // BlankMode is not "2step"; otherwise 2.
                curTit.tit2scotag = StaticPara.IsExistScoTag ?
                                        (RibbonX.ppmode == 0 ? (StaticPara.BlankMode == "2step" ? 2 : 1) : 2) :
                                        0;
                curTit.tit2score = TopExeMark[tagge];
                    
                StaticPara.TitInfoDict.Add(tagge + 1, curTit);

                sub = new SubTitInfo();
                InitSubTitInfo(sub, curTit);
                // The header row is named with the Chinese numeral plus the first TypeDict key
                // whose value equals this type code.
                sub.tit1name = titNum[tagge] + "、" + StaticPara.TypeDict.FirstOrDefault(q => q.Value == TopExeTyp[tagge]).Key;
                StaticPara.subTitLst.Add(sub);

                List<int> exeChildScp = TopExeChilds[tagge];
                for (int subexecct = 0; subexecct < exeChildScp.Count; subexecct++)
                {
                    sub = new SubTitInfo();
                    sub.tit1seri = tagge + 1;
                    sub.tit2seri = (exeChildScp[subexecct] + 1).ToString();
                    sub.tit1tit2seri = (tagge + 1) + "." + (exeChildScp[subexecct] + 1);
                    tag = TopExeTyp[tagge];
                    tag1Copy = TopExeTyp[tagge];

                    // Blank questions score per blank: step is the mark and score is blanks ×
                    // mark. Example: 3 blanks at 1.5 give step "1.5" and score "4.5".
                    if (BaseModule.s_Between(TopExeTyp[tagge], 1000, 2000) && (eachBlk || StaticPara.BlankAI))
                    {
                        sub.AIblanks = SubExeBlkNum[tagge + "." + exeChildScp[subexecct]];
                        sub.step = TopExeMark[tagge] + "";
                        sub.score = SubExeBlkNum[tagge + "." + exeChildScp[subexecct]] * TopExeMark[tagge] + "";
                        // With BlankAI, each blank gets a "*" answer. Example: 3 blanks give
                        // rightans "* | * | *" and tag 1101; a sub with 0 blanks gets tag 1001
                        // instead.
                        if (StaticPara.BlankAI)
                        {
                            sub.AIchars = StaticPara.AI_chars["blank"];
                            if (sub.AIblanks > 0)
                            {
                                List<string[]> strLst = new List<string[]>();
                                string matchstr = "";
                                for (int ans = 0; ans < sub.AIblanks; ans++)
                                {
                                    strLst.Add(new string[] { "*" });
                                    matchstr += "*";
                                    if (ans < sub.AIblanks - 1)
                                        matchstr += " | ";
                                }
                                sub.AIanswer = strLst;
                                sub.AImatch = 0;
                                sub.rightans = matchstr;
                                tag = 1101;
                            }
                            else tag = 1001;
                        }
                    }
                    else
                        sub.score = TopExeMark[tagge] + "";


                    // A zero mark still yields a scorable row of 1 point.
                    if (sub.score == "0")
                        sub.score = "1";
                    // Step defaults to "1" for auto-mode blanks, calc types and codes below 1000.
                    // The exception is a calc question with calc score tags in "yn" style, whose
                    // step stays null.
                    if ((RibbonX.ppmode == 0 && BaseModule.s_Between(tag, 1000, 2000) && StaticPara.BlankMode == "auto") || BaseModule.s_Between(tag, 4000, 6000) || tag < 1000)
                    {
                        if (sub.step == null && !(StaticPara.IsExistCalcScoTag && BaseModule.s_Between(tag1Copy, 4000, 5500) && StaticPara.ScoresStyle == "yn"))
                            sub.step = "1";

                        if (BaseModule.s_Between(tag, 4000, 6000) && StaticPara.CalcAI)
                        {
                            sub.AIchars = StaticPara.AI_chars["calc"];
                            sub.AIblanks = 1;
                        }
                    }

                    // In auto selection mode, 3000–4000 defaults to four options with answer "A";
                    // 2000–3000 gets two options and the JudAns entry for true.
                    if (BaseModule.s_Between(tag, 2000, 4000))
                    {
                        if (StaticPara.SelectionMode == "auto")
                        {
                            if (BaseModule.s_Between(tag, 3000, 4000))
                            {
                                sub.selcount = 4;
                                sub.rightans = "A";
                            }
                            else
                            {
                                sub.rightans = StaticPara.JudAns[true];
                                sub.selcount = 2;
                            }
                        }
                    }

                    // tag1Copy keeps the original type, so later checks still see the 4000–5500
                    // range after tag becomes 4101.
                    if (BaseModule.s_Between(tag, 4000, 5500) && StaticPara.CalcAI)
                    {
                        sub.rightans = "*";
                        sub.AIanswer = new List<string[]> { new string[] { "*" } };
                        sub.AImatch = 0;
                        sub.AIchars = StaticPara.AI_chars["calc"];
                        tag = 4101;
                    }
                    if (tag == 7001)
                    {
                        sub.rightans = "*";     //SAT 答案待设置（IsNullAnswer）
                    }

                    sub.type = tag;
                    sub.oritype = tag;
                    sub.oriscore = "";
                    sub.oristep = "";
                    // Calc types get their own blankstyle. The "yn" case gives {2,0} with no step,
                    // and an empty step becomes "0". The "ten" style or absent calc tags are
                    // checked last and override both to {1,0} with step "1". RefreshScoStp then
                    // reconciles score and step.
                    sub.blankstyle = new int[] { 2, 1 }; //fill blank,write
                    if (BaseModule.s_Between(tag, 4000, 6000))
                    {

                        sub.blankstyle = new int[2];
                        if (StaticPara.IsExistCalcScoTag && BaseModule.s_Between(tag1Copy, 4000, 5500) && StaticPara.ScoresStyle == "yn")
                        {
                            sub.blankstyle = new int[] { 2, 0 };
                            sub.step = null;
                        }
                        else if (string.IsNullOrEmpty(sub.step))
                        {
                            sub.step = "0";
                        }
                        if (StaticPara.ScoresStyle == "ten" || !StaticPara.IsExistCalcScoTag)
                        {
                            sub.blankstyle = new int[] { 1, 0 };
                            sub.step = "1";
                        }
                        BaseModule.RefreshScoStp(sub, sub.score, sub.step);
                    }
                    else if (BaseModule.s_Between(tag, 1000, 2000) && StaticPara.IsExistScoTag && StaticPara.BlankMode == "2step" && RibbonX.ppmode == 0)
                    {
                        sub.step = null;
                    }
                    // With eachBlk, a blank question becomes one row per blank instead of the sub
                    // row itself. Example: first top question, child index 2, 3 blanks gives rows
                    // "1.3.1", "1.3.2" and "1.3.3"; 1 blank gives "1.3". A child with 0 blanks
                    // adds no row. Each row scores its step, or "1" when step is null.
                    if (RibbonX.ppmode == 1 || !StaticPara.IsExistScoTag)
                    {
                        if (BaseModule.s_Between(tag, 1000, 2000) && eachBlk)//每空分立分步显示，每空为一个小题，题目需要拆解
                        {
                            int blkNumber = SubExeBlkNum[tagge + "." + exeChildScp[subexecct]];
                            for (int blk = 1; blk <= blkNumber; blk++)
                            {
                                StaticPara.subTitLst.Add(new SubTitInfo
                                {
                                    tit1tit2seri = sub.tit1seri + "." + (blkNumber == 1 ? (exeChildScp[subexecct] + 1) : (exeChildScp[subexecct] + 1) + "." + blk),
                                    tit2seri = blkNumber == 1 ? (exeChildScp[subexecct] + 1).ToString() : (exeChildScp[subexecct] + 1) + "." + blk,
                                    score = sub.step == null ? "1" : sub.step,
                                    type = sub.type,
                                    oritype = sub.type,
                                    tit1seri = sub.tit1seri,
                                    blankstyle = new int[] { 2, 1 },
                                    AIchars = StaticPara.BlankAI ? sub.AIchars : 0,
                                    AIblanks = StaticPara.BlankAI ? sub.AIblanks : 0,
                                    AIanswer = StaticPara.BlankAI ? sub.AIanswer : null,
                                    AImatch = StaticPara.BlankAI ? sub.AImatch : 0,
                                    rightans = StaticPara.BlankAI ? sub.rightans : null
                                });
                            }
                        }
                        else
                            StaticPara.subTitLst.Add(sub); //每题不做分立，或其他题型
                    }
                    else if (RibbonX.ppmode == 0)
                    {
                        // 有判分标记时小题带判分格（同 GetTitInfo），网阅的填空题与无计算判分标记的解答题除外
                        sub.subscotag = (BaseModule.s_Between(tag, 1000, 2000) && StaticPara.MarkingStyle == "Online") || (BaseModule.s_Between(tag, 4000, 6000) && !StaticPara.IsExistCalcScoTag) ? 0 : 1;
                        // Here the sub is added whole, with subscotag as set on the line above.
                        StaticPara.subTitLst.Add(sub);
                    }
                }
            }

            // Publishes the flags set during type judging so that later steps read them from
            // StaticPara.
            StaticPara.ifSel = ifSel;
            StaticPara.ifJud = ifJud;
            StaticPara.ifAI = ifAI;
            // ToDictionary throws if two rows share a tit1tit2seri, so the serials built above
            // must be unique.
            StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);

            return true;
        }

        /// <summary>
        /// Gathers text only from w:t elements of the paragraph's direct runs. It stops once the
        /// trimmed text is longer than 5 characters. Returns the leading Arabic number followed by
        /// ".", "．" or "、", or -1. Example: "12．计算" matches "12．", which gives 12.
        /// </summary>
        public int JudSubESeri(Paragraph para, int startidx = 0)
        {
            string paratemp = "";
            for (int cldidx = 0; cldidx < para.ChildElements.Count; cldidx++)
            {
                if (para.ChildElements[cldidx].LocalName != "r")
                    continue;
                var run = (Run)para.ChildElements[cldidx];
                for (int r = 0; r < run.ChildElements.Count; r++)
                {
                    if (run.ChildElements[r].LocalName != "t")
                        continue;
                    else
                        paratemp += run.ChildElements[r].InnerText;
                }
                // Leading whitespace and these control characters are removed so that the number
                // sits at position 0 for the anchored pattern.
                paratemp = paratemp.TrimStart().TrimStart('\u0015').TrimStart('\u0002').TrimStart('\u0019');
                // More than 5 characters is enough, since any match of 6 or more characters is
                // rejected below.
                if (paratemp.Length > 5) break;
            }

            var titSeri = @"^[1-9]+[0-9]*[.．、]";
            Match match = Regex.Match(paratemp, titSeri);
            if (match.Success)
            {
                // The match includes the separator, so under 6 characters allows numbers of up to
                // four digits; the separator is removed before conversion.
                if (match.Value.Length < 6)
                {
                    return Convert.ToInt32(match.Value.Remove(match.Value.Length - 1, 1));
                }
                else
                    return -1;
            }
            return -1;
        }
    }
}
