/*
 * Prepares an open Word document for question scanning and pulls per-question data out of it
 * through Word interop. SaveOriDoc copies the active document into the temp folder, and
 * AdjustDocContent flattens paragraph spacing and removes bookmarks before scanning starts.
 * SearchScore reads a per-item score from heading text. SearchTit3 walks numbered "(n)" markers
 * through SearchT3Txt, bookmarks each item and records SubTitInfo entries. JudgeBlanks counts
 * underlined blank runs, and GetSelTab finds or inserts an answer bracket for choice items. Nearly
 * every search goes through wdapp.Selection, so calls move the selection, and GetAllSelCount
 * compares option counts across StaticPara.subTitLst at the end.
 */
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools.Ribbon;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;

namespace BuildPaper_PA1
{
    partial class ScanDoc : BaseModule
    {
        /// <summary>
        /// 保存原始文档到缓存路径
        /// </summary>
        public void SaveOriDoc()
        {
            //保存原文副本  
            ThisAddIn.log.WirteLog(MessageType.Pass, "开始保存原始文档。", MethodBase.GetCurrentMethod().Name);
            // Scanning always works on whichever document is active when this runs.
            wddoc = wdapp.ActiveDocument;
            try
            {
                // Both copies are saved as .docx with Word 2010 compatibility and are named from
                // qrID. After SaveAs2 the open document takes the last saved path, so the live
                // document becomes the "_start" copy and "_ori" stays untouched.
                wddoc.SaveAs2(tempFolder + StaticPara.qrID + "_ori", WdSaveFormat.wdFormatXMLDocument, false, "",
                false, "", false, false, false, false, false,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                 WdCompatibilityMode.wdWord2010);
                wddoc.SaveAs2(tempFolder + StaticPara.qrID + "_start", WdSaveFormat.wdFormatXMLDocument, false, "",
                false, "", false, false, false, false, false,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                 WdCompatibilityMode.wdWord2010);
            }
            catch(Exception ex)
            {
                // After logging, both saves are attempted once more in the same order; a second
                // failure is not caught here and propagates to the caller.
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                wddoc.SaveAs2(tempFolder + StaticPara.qrID + "_ori", WdSaveFormat.wdFormatXMLDocument, false, "",
                false, "", false, false, false, false, false,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                 WdCompatibilityMode.wdWord2010);
                wddoc.SaveAs2(tempFolder + StaticPara.qrID + "_start", WdSaveFormat.wdFormatXMLDocument, false, "",
                false, "", false, false, false, false, false,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                 WdCompatibilityMode.wdWord2010);
            }
            // The active document is fetched again so that wddoc refers to the document under its
            // post-save name.
            wddoc = wdapp.ActiveDocument;

            ThisAddIn.log.WirteLog(MessageType.Pass, "原始文档保存完毕。", MethodBase.GetCurrentMethod().Name);

            // Screen updating is left off for the scanning steps that follow, which select and
            // highlight ranges repeatedly.
            wdapp.ScreenUpdating = false;
        }

        /// <summary>
        /// 整理排版格式，排版格式会影响题目识别
        /// </summary>
        public void AdjustDocContent()
        {
            // The whole document is selected so the spacing reset applies to every paragraph; any
            // interop error here is swallowed and formatting is left as it was.
            try
            {
                wddoc.Select();
                wdapp.Selection.ParagraphFormat.SpaceBeforeAuto = 0;
                wdapp.Selection.ParagraphFormat.SpaceBefore = 0f;
                wdapp.Selection.ParagraphFormat.SpaceAfterAuto = 0;
                wdapp.Selection.ParagraphFormat.SpaceAfter = 0f;
                wdapp.Selection.ParagraphFormat.LineUnitBefore = 0f;
                wdapp.Selection.ParagraphFormat.LineUnitAfter = 0f;
            }
            catch
            {
            }
            // Hides formatting marks, then clears bookmarks so the tit3_, blk_ and Sel_ bookmarks
            // added later start from an empty set.
            wdapp.ActiveWindow.ActivePane.View.ShowAll = false;
            RemoveAllBkMk();
        }

        /// <summary>
        /// Returns the number written just before "分" after the first per-item marker found. It
        /// tries 4, 3, 2 and then 1 characters in front of "分" until one parses, rounds to one
        /// decimal, and returns 1 when nothing parses.
        /// </summary>
        public float SearchScore(string tit1)
        {
            int bse;
            string stest = "";
            int sindex = 0;
            // The markers are tried in this order, and only the first one found is used. If none
            // is present, the search starts at index 0 and covers the whole text.
            if (tit1.IndexOf("每空") > -1)
            {
                sindex = tit1.IndexOf("每空") + 2;
            }
            else if (tit1.IndexOf("每题") > -1)
            {
                sindex = tit1.IndexOf("每题") + 2;
            }
            else if (tit1.IndexOf("每小题") > -1)
            {
                sindex = tit1.IndexOf("每小题") + 2;
            }
            stest = tit1.Substring(sindex, tit1.Length - sindex);  //截取“每空”之后的字符串

            // If "分" is absent, bse is -1, every Substring below throws, and the method logs and
            // returns 1.
            bse = stest.IndexOf("分");

            float s_Score = 0;
            try
            {
                // Example "（每题1.5分）": stest is "1.5分）" and bse is 3, so Substring(-1,4) throws and
                // the 3-character try parses "1.5". Example "每空2分": the 4-, 3- and 2-character
                // tries fail on negative starts, and the 1-character try gives 2.
                s_Score = float.Parse(stest.Substring(bse - 4, 4));   //假设4位数字,如果截取的无法转换，则依次减少截取位数
            }
            catch
            {
                try
                {
                    s_Score = float.Parse(stest.Substring(bse - 3, 3));
                }
                catch
                {
                    try
                    {
                        // The 2- and 1-character windows are parsed as integers, so a decimal
                        // value must fit in the 4- or 3-character window.
                        s_Score = int.Parse(stest.Substring(bse - 2, 2));
                    }
                    catch
                    {
                        try
                        {
                            s_Score = int.Parse(stest.Substring(bse - 1, 1));
                        }
                        catch (Exception s_e)
                        {
                            ThisAddIn.log.WirteLog(MessageType.Error, s_e.ToString(), MethodBase.GetCurrentMethod().Name);
                            return 1;
                        }
                    }
                }
            }
            return (float)Math.Round( s_Score, 1);

        }

        /// <summary>
        /// 扫描第三级标题对应的括弧
        /// </summary>
        /// <param name="titlist"></param>
        /// <param name="rg"></param>
        /// <param name="tit1"></param>
        /// <param name="tit2"></param>
        /// <param name="t1type"></param>
        /// <param name="score"></param>
        /// <param name="tit2sco"></param>
        /// <param name="totSco"></param>
        /// <returns></returns>
        public bool SearchTit3(ref BindingList<SubTitInfo> titlist, Microsoft.Office.Interop.Word.Range rg, Int32 tit1, Int32 tit2, int t1type, Single score,
            ref Single tit2sco, ref Single totSco)
        {
            // Finds "(1)", "(2)", … in rg in order, up to 100, and stops at the first number that
            // is missing. For each hit it bookmarks the text up to the next marker and either
            // expands blank items into subTitLst or adds one scored entry to titlist. It returns
            // false when no "(1)" exists, after bookmarking the whole rg instead.
            bool ifFind = false;
            bool tit3find = false;
            Int32 psnum;
            string bkname = "";
            SubTitInfo subtiti = new SubTitInfo();
            int wzh = 1;
            for (wzh = 1; wzh <= 100; wzh++)
            {
                ifFind = SearchT3Txt(rg, wzh);

                if (ifFind)
                {
                    tit3find = true;
                    Microsoft.Office.Interop.Word.Range tmpRg = wddoc.Range();
                    // SearchT3Txt leaves the selection on the found marker, so the item text
                    // starts at that marker.
                    tmpRg.Start = wdapp.Selection.Start;


                    // The item ends at the next marker, with a trailing paragraph mark trimmed
                    // off; the last item ends one character before rg ends. This second search
                    // moves the selection, which is why tmpRg is selected again below.
                    if (SearchT3Txt(rg, wzh + 1))
                    {
                        tmpRg.End = wdapp.Selection.Start;
                        if (tmpRg.Text != null && tmpRg.Text.EndsWith("\r"))
                            tmpRg.End = tmpRg.End - 1;
                    }
                    else
                        tmpRg.End = rg.End - 1;
                    tmpRg.Select();
                    subtiti = new SubTitInfo();
                    // For example, tit1 3, tit2 2 and wzh 4 give "tit3_3_2.4"; the name is passed
                    // to InsertBkMk.
                    bkname = "tit3_" + tit1 + "_" + tit2 + "." + wzh.ToString();
                    InsertBkMk(bkname, wddoc);
                    // This branch handles fill-in-blank types (1000–2000) when the paper has no
                    // score tags.
                    if (s_Between(t1type, 1000, 2000) && !StaticPara.IsExistScoTag)
                    {
                        psnum = JudgeBlankNum(tit1.ToString() + "." + tit2.ToString() + "." + wzh.ToString(), tmpRg, "tit2", false, false);
                        // In this branch IsExistScoTag is false, so an item with no underlined
                        // blank always restores the environment, shows the message naming the
                        // item, and returns false.
                        if (psnum == 0)
                        {
                            if (StaticPara.BlankAI || !StaticPara.IsExistScoTag)
                            {
                                BaseModule.RestoreEnv("第" + tit1.ToString() + "大题，第" + tit2.ToString() + "." + wzh.ToString() + "小题无带下划线空格。\r\n请添加shift+[-]下划符号或者将未识别出的空格替换为shift+[-];\r\n修改题目后点击“下一步”重新扫描。", 1);
                                return false;
                            }
                            psnum = 1;
                        }
                        else
                        {
                            // subTit is shared state outside this method; its blank count is set
                            // before the loop, and with BlankAI on its AI fields are copied into
                            // every per-blank entry.
                            subTit.AIblanks = psnum;
                            for (int subi = 1; subi <= psnum; subi++)
                            {
                                subtiti = new SubTitInfo();
                                subtiti.tit1tit2seri = tit1.ToString() + "." + ((psnum == 1) ? tit2.ToString() + "." + wzh.ToString() : tit2.ToString() + "." + wzh.ToString() + "." + subi);
                                subtiti.tit2seri = ((psnum == 1) ? tit2.ToString() + "." + wzh.ToString() : tit2.ToString() + "." + wzh.ToString() + "." + subi);
                                subtiti.score = score.ToString();
                                subtiti.type = t1type;
                                subtiti.oritype = t1type;
                                subtiti.tit1seri = tit1;
                                subtiti.blankstyle = new int[] { 2, 1 };
                                subtiti.AIblanks = psnum;
                                if (StaticPara.BlankAI)
                                {
                                    subtiti.AIchars = subTit.AIchars;
                                    subtiti.AIblanks = subTit.AIblanks;
                                    subtiti.AIanswer = subTit.AIanswer;
                                    subtiti.AImatch = subTit.AImatch;
                                    subtiti.rightans = subTit.rightans;
                                }
                                StaticPara.subTitLst.Add(subtiti);
                            }
                            // Items expanded into per-blank entries go only to subTitLst; they are
                            // not added to titlist and not counted in tit2sco or totSco.
                            continue;
                        }
                        subTit.AIblanks = psnum;
                        subTit.step = score.ToString();
                        subTit.score = (score * psnum).ToString();
                    }
                    // The score text uses "G3", so it has at most three significant digits; the
                    // per-item score is then added to both running totals that the caller passes
                    // in.
                    InitSubTitInfo(subtiti, tit1, tit2 + "." + wzh, score.ToString("G3"), "1", t1type);

                    tit2sco = tit2sco + score;
                    totSco = totSco + score;

                    // With AI marking on for calculation or blank types, the item gets a "*" right
                    // answer and the matching AI character set for that type.
                    if (s_Between(t1type, 4000, 6000) && StaticPara.CalcAI)
                    {
                        subtiti.rightans = "*";
                        subtiti.AIanswer = new List<string[]>() { new string[] { "*" } };
                        subtiti.AImatch = 0;
                        subtiti.AIchars = StaticPara.AI_chars["calc"];
                        subtiti.AIblanks = 1;
                    }
                    else if(s_Between(t1type, 1000, 2000) && StaticPara.BlankAI)
                    {
                        subtiti.rightans = "*";
                        subtiti.AIanswer = new List<string[]>() { new string[] { "*" } };
                        subtiti.AImatch = 0;
                        subtiti.AIchars = StaticPara.AI_chars["blank"];
                        subtiti.AIblanks = 1;
                    }

                    titlist.Add(subtiti);
                }
                else
                {
                    break;
                }
            }
            if (!tit3find)
            {
                // When no numbered marker is found, the whole range is bookmarked under a name
                // without the ".wzh" suffix.
                rg.Select();
                bkname = "tit3_" + tit1 + "_" + tit2 ;
                InsertBkMk(bkname, wddoc);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 搜索（n）类括弧，输入n。返回是否搜索到括弧
        /// </summary>
        /// <param name="rg"></param>
        /// <param name="ix"></param>
        /// <returns></returns>
        public bool SearchT3Txt(Microsoft.Office.Interop.Word.Range rg, int ix)
        {
            // Selecting rg first limits the search to rg. A successful Find leaves the selection
            // on the match, and SearchTit3 reads its position from there.
            rg.Select();
            bool ifFind;
            // Clear the current formatting settigns in the Find object.
            wdapp.Selection.Find.ClearFormatting();
            wdapp.Selection.Find.Font.Underline = WdUnderline.wdUnderlineNone;
            // Executes with case matching, whole-word matching and wildcards on. For ix 3 the
            // pattern "[(（]3[)）]" matches half-width or full-width brackets in any mix.
            ifFind = wdapp.Selection.Find.Execute(@"[(（]" + ix + "[)）]", true, true, true);
            // A hit is rejected when it sits inside an image, equation, field or table, so such
            // numbered text is not taken as an item marker.
            if (ifFind && (wdapp.Selection.InlineShapes.Count > 0 || wdapp.Selection.OMaths.Count > 0 || wdapp.Selection.Fields.Count > 0 || wdapp.Selection.Information[WdInformation.wdWithInTable]))
            {
                return false;
            }
            return ifFind;
        }

        /// <summary>
        /// 试题中是否有表格或下划线空格
        /// </summary>
        /// <param name="ttnum"></param>
        /// <param name="ws"></param>
        /// <returns></returns>
        public int JudgeBlanks(string ttnum, Microsoft.Office.Interop.Word.Range ws, bool isAI = false)
        {
            // Counts underlined runs made only of half- or full-width spaces between ws.Start and
            // the point where EndKey leaves the selection. Each run can be bookmarked and
            // highlighted, and the method returns the count, or 1 when ppmode is 1 and no run is
            // found.
            int nEXIST = 0;
            string nTXT = "", nTrimNTxt = "";
            // Turns off WordWrap on ws's paragraphs as a side effect before searching.
            ws.ParagraphFormat.WordWrap = 0;
            Microsoft.Office.Interop.Word.Range rg_subtit = BaseModule.wddoc.Range();
            rg_subtit.Start = ws.Start;
            ws.Select();
            wdapp.Selection.EndKey();
            rg_subtit.End = BaseModule.wdapp.Selection.Range.Start;
            // rnd_end stays fixed as the search limit while rg_subtit.Start moves forward after
            // each hit.
            int rnd_end = rg_subtit.End;
            ThisAddIn.log.WirteLog(MessageType.Pass, nEXIST + "\r\n搜索区域：" + rg_subtit.Text, MethodBase.GetCurrentMethod().Name);
            int rdk = 0;
            // Stops after 21 blanks or 100 iterations, whichever comes first, so Find cannot loop
            // forever on the same hit.
            while (nEXIST <= 20)
            {
                rdk++;
                if (rdk > 100)
                    break;
                rg_subtit.Select();
                BaseModule.wdapp.Selection.Find.ClearFormatting();
                BaseModule.wdapp.Selection.Find.Forward = true;
                // Only single-underlined text with no ligatures is matched; the found selection
                // may include more than the space, such as neighbouring underlined characters.
                BaseModule.wdapp.Selection.Find.Font.Underline = WdUnderline.wdUnderlineSingle;
                BaseModule.wdapp.Selection.Find.Font.Ligatures = WdLigatures.wdLigaturesNone;
                ThisAddIn.log.WirteLog(MessageType.Pass, nEXIST + "\r\n搜索区域：" + rg_subtit.Text, MethodBase.GetCurrentMethod().Name);
                if (BaseModule.wdapp.Selection.Find.Execute(" "))
                {
                    if (BaseModule.wdapp.Selection.Start >= rnd_end)
                    {
                        break;
                    }
                    nTXT = BaseModule.wdapp.Selection.Text;
                    // A trailing "/" is dropped before the text is tested, so an underlined run
                    // ending in "/" can still count as a blank.
                    if (nTXT.EndsWith("/"))
                    {
                        nTXT = nTXT.Substring(0, nTXT.Length - 1);
                    }
                    nTrimNTxt = nTXT.Trim().Replace("　", "").Replace(" ", "").Replace("　", "").Replace("\r", "").Replace("\n", "");
                    // A run counts as a blank only when nothing but whitespace and line breaks
                    // remains after stripping and it contains at least one half- or full-width
                    // space.
                    if (nTrimNTxt == "" && (nTXT.Contains(" ") || nTXT.Contains("　")))
                    {
                        rg_subtit.Start = BaseModule.wdapp.Selection.Range.End;
                        rg_subtit.End = rnd_end;
                        nEXIST = nEXIST + 1;
                        // && binds tighter than ||, so bookmarking happens in ppmode 0 when the
                        // paper has no score tags at all, or when this big question's tit2scotag
                        // is 0. The big-question number is the part of ttnum before the first ".".
                        if (RibbonX.ppmode == 0 && (!StaticPara.IsExistScoTag || StaticPara.TitInfoDict.ContainsKey(int.Parse(ttnum.Split('.')[0])) && StaticPara.TitInfoDict[int.Parse(ttnum.Split('.')[0])].tit2scotag == 0))
                        {
                            // A run that ends in a paragraph or line break is shortened by one
                            // character so the bookmark and highlight do not cover the break.
                            if (nTXT.EndsWith("\r") || nTXT.EndsWith("\n"))
                            {
                                Microsoft.Office.Interop.Word.Range rgTmp = wddoc.Range();
                                rgTmp.Start = wdapp.Selection.Range.Start;
                                rgTmp.End = wdapp.Selection.Range.End - 1;
                                rgTmp.Select();
                            }
                            // For example, ttnum "2.5" and the 3rd blank give "blk_2_5_3".
                            InsertBkMk("blk_" + ttnum.Replace(".", "_") + "_" + nEXIST, wddoc);
                            wdapp.Selection.Range.HighlightColorIndex = zoneMark;
                        }
                        if (isAI)
                        {
                            if (nTXT.EndsWith("\r") || nTXT.EndsWith("\n"))
                            {
                                Microsoft.Office.Interop.Word.Range rgTmp = wddoc.Range();
                                rgTmp.Start = wdapp.Selection.Range.Start;
                                rgTmp.End = wdapp.Selection.Range.End - 1;
                                rgTmp.Select();
                            }
                            InsertBkMk("AI_" + ttnum + "." + nEXIST, wddoc);
                        }
                    }
                    else
                    {
                        // For underlined text that is not a blank, the search moves past it. If
                        // the reselected range text does not match the selection, the start is
                        // pushed one more character so the next Find does not land on the same
                        // spot.
                        rg_subtit.Start = BaseModule.wdapp.Selection.Range.End;
                        rg_subtit.Select();
                        if (rg_subtit.Text != BaseModule.wdapp.Selection.Text)
                        {
                            rg_subtit.Start = rg_subtit.Start + 1;
                        }
                    }
                    // Stops once the start passes the end of ws, even if rnd_end lies further on.
                    if (rg_subtit.Start >= ws.End)
                    {
                        break;
                    }
                    rg_subtit.End = rnd_end;
                }
                else
                {
                    break;
                }
            }
            if (RibbonX.ppmode == 1 && nEXIST == 0)
            {
                nEXIST = 1;
            }
            return nEXIST;
        }

        /// <summary>
        /// 选择题，选项扫描
        /// </summary>
        /// <param name="ttnum"></param>
        /// <param name="ws"></param>
        /// <returns></returns>
        public bool GetSelTab(string ttnum, Microsoft.Office.Interop.Word.Range ws)
        {
            try
            {
                string s1 = "", s2 = "";
                Microsoft.Office.Interop.Word.Range rg_subtit = BaseModule.wddoc.Range();
                // One character past ws is allowed so that a bracket ending exactly at ws.End is
                // still accepted.
                int rnd_end = ws.End + 1;

                rg_subtit.Start = ws.Start;
                rg_subtit.End = ws.End;
                int rdk = 0;
                int lststart = 0;
                // The loop keeps going only while each Find moves the start forward; lststart
                // records the previous start to detect a stall.
                while (rg_subtit.Start < rnd_end && rg_subtit.Start > lststart)
                {
                    if (rdk > 100)
                        break;
                    rdk++;
                    lststart = rg_subtit.Start;
                    rg_subtit.Find.ClearFormatting();
                    rg_subtit.Find.MatchWildcards = true;
                    // The wildcard matches the shortest text from an opening bracket to the next
                    // closing bracket, in half- or full-width form.
                    if (rg_subtit.Find.Execute(@"[(（]*[)）]"))
                    {
                        if (rg_subtit.Start >= rnd_end)
                        {
                            break;
                        }
                        s1 = rg_subtit.Text;
                        s2 = s1.Replace(" ", "").Replace("　", "").Replace("\r", "").Replace("\n", "");
                        // Only an empty bracket pair, once spaces and breaks are removed, is taken
                        // as the answer slot; it is bookmarked as "Sel_a_b" and highlighted.
                        if (s2 == "（）" || s2 == "()" || s2 == "（)" || s2 == "(）")
                        {
                            BaseModule.wddoc.Bookmarks.Add("Sel_" + ttnum.Replace(".", "_"), rg_subtit);
                            rg_subtit.HighlightColorIndex = zoneMark;
                            return true;
                        }
                        else
                        {
                            // Other bracketed text such as "(2)" is skipped by restarting the
                            // search just after it.
                            rg_subtit.Start = rg_subtit.End;
                            rg_subtit.End = rnd_end;
                            if (lststart == rg_subtit.Start)
                                break;
                            continue;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                // When no empty pair is found, one is inserted after the item number instead.
                string[] tssplit = ttnum.Split('.');
                if (tssplit.Count() > 2)
                {
                    // For a three-part number a.b.c, the cursor moves right c's length plus 2
                    // characters from the start of its tit3 bookmark, past a marker such as
                    // "(12)".
                    SelectBM("tit3_" + tssplit[0] + "_" + tssplit[1] + "d" + tssplit[2]);
                    wdapp.Selection.HomeKey();
                    wdapp.Selection.MoveRight(1, 3 + tssplit[2].Length - 1);
                }
                else
                {
                    ws.Select();
                    wdapp.Selection.HomeKey();
                    // For two-part numbers: if ws starts with b, the cursor moves past b plus one
                    // character, e.g. 2 characters for "5.". Otherwise it moves just past the
                    // first "b." found, or falls back to the start of ws.
                    if (ws.Text.StartsWith((ttnum.Split('.')[1]).ToString()))
                    {
                        wdapp.Selection.MoveRight(1, (ttnum.Split('.')[1]).Length + 1);
                    }
                    else if (ws.Text.Contains((ttnum.Split('.')[1]).ToString() + "."))
                    {
                        wdapp.Selection.MoveRight(1, ws.Text.IndexOf((ttnum.Split('.')[1]).ToString() + ".") + (ttnum.Split('.')[1]).Length + 1);
                    }
                    else
                    {
                        ws.Select();
                        wdapp.Selection.MoveLeft();
                    }
                }

                // Replaces the collapsed selection with a full-width bracket pair, which is then
                // bookmarked and highlighted like a found one.
                wdapp.Selection.Text = "（      ）";
                wddoc.Bookmarks.Add("Sel_" + ttnum.Replace(".", "_"), wdapp.Selection.Range);
                wdapp.Selection.Range.HighlightColorIndex = zoneMark;
                return true;
            }
            catch (Exception)
            {
                // Any interop or parsing failure, for example a missing bookmark or a ttnum
                // without a ".", makes this return false.
                return false;
            }

        }
    
        public bool GetAllSelCount()
        {
            // Groups choice items (types 3000–4000) by big question and by option count, then
            // builds a message listing the items whose option count differs from the most common
            // count in their big question. It returns false only when GetSingleSelCount fails for
            // an item.
            selnull = "";
            if (StaticPara.SelectionMode != "man" && StaticPara.ifSel)
            {
                Dictionary<int, Dictionary<int, List<string>>> selCount = new Dictionary<int, Dictionary<int, List<string>>>();
                foreach (SubTitInfo subInfo in StaticPara.subTitLst)
                {
                    // An entry whose serial starts with "0." opens the group for its big question.
                    // Later items of that big question index the group directly, so the opening
                    // entry must come earlier in subTitLst.
                    if (subInfo.tit1tit2seri.StartsWith("0.") && s_Between(subInfo.type, 3000, 4000))
                    {
                        selCount.Add(subInfo.tit1seri, new Dictionary<int, List<string>>());
                    }
                    else if (s_Between(subInfo.type, 3000, 4000) && !subInfo.tit1tit2seri.StartsWith("0."))
                    {
                        if (!GetSingleSelCount(subInfo))
                        {
                            return false;
                        }
                        if (selCount[subInfo.tit1seri].ContainsKey(subInfo.selcount))
                        {
                            selCount[subInfo.tit1seri][subInfo.selcount].Add(subInfo.tit1tit2seri);
                        }
                        else
                        {
                            selCount[subInfo.tit1seri].Add(subInfo.selcount, new List<string> { subInfo.tit1tit2seri });
                        }
                    }
                }
                string info = "";
                foreach (KeyValuePair<int, Dictionary<int, List<string>>> tit1 in selCount)
                {
                    int maxCount = 0;
                    if (tit1.Value.Count > 1)
                    {
                        info += "第" + tit1.Key + "大题中:";
                        //找出小题数最多的选项个数
                        foreach (KeyValuePair<int, List<string>> seltitsin in tit1.Value)
                        {
                            // The first key seeds maxCount. After that the current key wins unless
                            // the held count has strictly more items, so a tie goes to the key
                            // seen later. Example: 4 options on 9 items and 3 options on 1 item
                            // gives 4, and the 3-option item is reported.
                            maxCount = (maxCount == 0) ? seltitsin.Key : (tit1.Value[maxCount].Count > seltitsin.Value.Count ? maxCount : seltitsin.Key);
                        }
                        foreach (KeyValuePair<int, List<string>> seltits in tit1.Value)
                        {
                            if (maxCount != seltits.Key)
                            {
                                foreach (string tits in seltits.Value)
                                {
                                    info += tits + " ";
                                }
                                info += "小题选项个数为" + seltits.Key + "个；";
                            }
                        }
                        info += "\r\n";
                    }
                }
                // selInfo is set only when at least one mismatch was found; otherwise it keeps its
                // previous value.
                if (info != "")
                {
                    info += "请检查选项格式是否为:“ A.”、“(A)”、“A ”。\r\n";
                    selInfo = info;
                }
            }
            return true;
        }
    }
}
