/*
 * Scans the open Word exam paper paragraph by paragraph and builds the question tables later steps
 * use: one TitInfo per big question in StaticPara.TitInfoDict, and in StaticPara.subTitLst one
 * heading entry per big question plus one or more SubTitInfo entries per small question. A big
 * question is a paragraph whose leading label GetTitOneNum recognises; a later paragraph starting
 * with a 1-, 2- or 3-digit number and a separator is a small question of it, until the next
 * heading. Fields such as titOneInfo, subTit, eachBlk, ifSel, ifJud and ifAI carry state across
 * iterations, and the flags are published to StaticPara only after a successful scan. The document
 * is edited along the way: bookmarks are inserted at each heading and question number, field
 * numbers are copied out as text, and spaces may be typed. Every validation failure calls
 * RestoreEnv with a message and returns false.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    partial class ScanDoc:BaseModule
    {
        /// <summary>
        /// 读取大小题信息
        /// </summary>
        public bool GetTitInfo()
        {
            // Word is refreshed and the original document saved before AdjustDocContent or any
            // later edit in this method (pasted field text, typed spaces, bookmarks) changes it.
            RefreshWord();
            wddoc.Select();
            SaveOriDoc();
            // rg is reassigned to each paragraph's range inside the loop; the whole-document range
            // here is overwritten before it is read.
            Range rg = wddoc.Range();
            string text;
            int beginpos;
            // detseri is the last small-question number inside the current big question and is
            // reset to 0 at each heading; num99 keeps the last number across headings so
            // continuity between big questions can be checked.
            int detseri = 0;
            bool blnIsTit2 = false;
            // One Range object is reused for every small-question number check; its Start and End
            // are reset each time before Find runs.
            Range rgTit2 = wddoc.Range();

            AdjustDocContent();

            // The paragraph count is fixed here, after AdjustDocContent, and bounds both the main
            // loop and the look-ahead loops.
            int Clgs = wddoc.Paragraphs.Count;
            // Both result collections are emptied so a rescan starts fresh;
            // StaticPara.SubTitInfoDict is rebuilt from subTitLst only on success.
            StaticPara.subTitLst.Clear();
            StaticPara.TitInfoDict.Clear();
            RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Remind, "扫描试卷 ...", Color.Black);
            wdapp.Selection.HomeKey(Unit: WdUnits.wdStory);
            // ifOutline is set again when a calc-range heading is met; eachBlk is set again at
            // every heading.
            ifOutline = false; eachBlk = true;
            // itit1seri counts big questions found so far, so it is 1-based, while GetTitOneNum
            // returns a 0-based index into titNum; typcode, typename and score hold the current
            // heading's settings for every small question under it.
            int itit1seri = 0; int typcode = 0; string typename = ""; int typtmp = 0; int tit2num = 0;
            // totscores sums the current big question and is reset when that question is stored;
            // totscorestmp keeps accumulating across all big questions. score is the per-item
            // score parsed from the heading, default 1.
            float totscores = 0f; float score = 1; float totscorestmp = 0f;
            int num99 = 0; bool blnHasTit3 = false; string bkName = "";
            StaticPara.setProbMaximum(17);
            int spcoccur = 0;
            for (int i = 1; i <= Clgs; i++)
            {
                // Per-paragraph flags: whether this paragraph is a small question, whether its
                // heading matched a known type, and whether SearchTit3 found sub-parts.
                blnIsTit2 = false;
                typContain = false;
                blnHasTit3 = false;
                rg = wddoc.Paragraphs[i].Range;
                if (rg.Text == null) { continue; }
                text = rg.Text.TrimStart();
                // Leading characters with codes 21, 2 and 25 are stripped in that order, each as a
                // run, so the label checks see the visible text first.
                text = (text.TrimStart(new char[] { (char)21 })).TrimStart(new char[] { (char)2 }).TrimStart(new char[] { (char)25 });
                // With integer division the progress bar advances when i-1 equals 0, Clgs/5,
                // 2*Clgs/5 and so on; for Clgs = 12 that is at i = 1, 3, 5, 8 and 10.
                if (i - 1 == spcoccur * Clgs / 5)
                {
                    StaticPara.UpdateProBar();
                    spcoccur++;
                }
                // Empty paragraphs and paragraphs inside tables are never headings or questions.
                if (text == "") continue;
                if (rg.get_Information(WdInformation.wdWithInTable)) continue;
                // Paragraphs holding fields are rewritten so that a number produced by a field
                // whose code contains NUM becomes ordinary text before detection runs; the first
                // character's code chooses how.
                if (rg.Fields.Count > 0)
                {
                    string sType = text.Substring(0, 1);
                    char[] cType = sType.ToCharArray();
                    int intType = (int)cType[0];
                    if (intType == 21) //掩藏题号
                    {
                        if (rg.Fields[1].Code.Text.Contains("NUM"))
                        {
                            try
                            {
                                // Pending UI messages are processed and the clipboard is primed
                                // with a space before copying; a failure here is only logged and
                                // the copy still proceeds.
                                System.Windows.Forms.Application.DoEvents();
                                Clipboard.SetText(" ");
                            }
                            catch (Exception es)
                            {
                                ThisAddIn.log.WirteLog(MessageType.Error, es.ToString(), MethodInfo.GetCurrentMethod().Name);
                            }
                            try
                            {
                                // The two characters starting at the field are copied and pasted
                                // as plain text just in front of it, then the field's own two
                                // characters are coloured white and squeezed to 0.1 cm, so the
                                // label shows once and now exists as plain text.
                                rg.Fields[1].Select();
                                wdapp.Selection.MoveLeft(); wdapp.Selection.MoveRight(Count: 2, Unit: WdUnits.wdCharacter, Extend: WdMovementType.wdExtend);
                                wdapp.Selection.Copy();
                                rg.Fields[1].Select();
                                wdapp.Selection.MoveLeft();
                                wdapp.Selection.PasteAndFormat(WdRecoveryType.wdFormatPlainText);

                                rg.Fields[1].Select();
                                wdapp.Selection.MoveLeft();
                                wdapp.Selection.MoveRight(Count: 2, Unit: WdUnits.wdCharacter, Extend: WdMovementType.wdExtend);
                                wdapp.Selection.Font.Color = WdColor.wdColorWhite;
                                wdapp.Selection.FitTextWidth = wdapp.CentimetersToPoints(0.1f);
                                // The paragraph text is re-read so the pasted plain-text number is
                                // what the heading and question checks below see.
                                text = wddoc.Paragraphs[i].Range.Text.TrimStart();
                                wdapp.ScreenRefresh();
                                try
                                {
                                    System.Windows.Forms.Application.DoEvents();
                                }
                                catch (Exception em)
                                {
                                    ThisAddIn.log.WirteLog(MessageType.Error, em.ToString(), MethodInfo.GetCurrentMethod().Name);
                                }

                            }
                            catch (Exception ep)
                            {
                                // A failed copy or paste is logged at Pass level and the paragraph
                                // is still scanned with its earlier text.
                                ThisAddIn.log.WirteLog(MessageType.Pass, "粘贴出错：" + ep.ToString(), MethodInfo.GetCurrentMethod().Name);
                            }
                        }

                    }
                    else  //掩藏区分符.
                    {
                        try
                        {
                            // When the paragraph does not begin with code 21, every field in the
                            // whole document, not only this paragraph's, is unlinked into plain
                            // text once this paragraph's first field has a NUM code; exceptions
                            // are ignored.
                            if (rg.Fields[1].Code.Text.Contains("NUM"))
                            {
                                wddoc.Fields.Unlink();
                                text = wddoc.Paragraphs[i].Range.Text.TrimStart();
                            }
                        }
                        catch { }
                    }
                }
                
                // index first holds the 0-based heading index from GetTitOneNum, then is
                // overwritten by the small-question number parsed below.
                int index;
                if ((index = GetTitOneNum(text, 0)) > -1)
                {
                    // Headings must come in order: the heading at titNum position index is
                    // accepted only when index equals the count found so far. After the first
                    // heading (index 0) itit1seri is 1, so a heading at index 2 fails. Texts of 3
                    // characters or fewer are not treated as headings.
                    if (itit1seri != index && text.Length > 3)
                    {
                        if (itit1seri == 0) RestoreEnv("没有找到第一大题，请修改后点击“下一步”重新制作。", 1);
                        else
                        {
                            RestoreEnv($"第{itit1seri}大题{num99}小题后，大题序号不连续，请修改后点击“下一步”重新制作。", 1);
                        }
                        return false;
                    }
                    else if (index > -1 && text.Length > 3)
                    {
                        //检查该段落，如果有下划线则略过
                        Range rgcheck = wddoc.Range();
                        // The heading label is searched only inside this paragraph; on a match
                        // Find narrows rgcheck to the label, so an underlined label marks a
                        // fill-in line rather than a heading and the whole paragraph is skipped.
                        rgcheck.Start = rg.Start; rgcheck.End = rg.End;
                        rgcheck.Find.ClearFormatting();
                        bool blnFind = rgcheck.Find.Execute(FindText: titNum[index].ToString());
                        if (blnFind && (int)rgcheck.Font.Underline != 0)
                        {
                            continue; //略过该段落的大题识别，入会伪大题为。略过。
                        }
                        // A new heading restarts the in-question continuity check.
                        detseri = 0;
                        eachBlk = true;
                        // From the second heading on, the previous big question is closed and
                        // stored before this one starts; the first heading has nothing to close,
                        // and the last big question is closed after the loop.
                        if (index > 0)
                        {
                            if (tit2num == 0)
                            {
                                RestoreEnv("第" + itit1seri + "大题内，没有小题，请修改后点击“下一步”重新制作。", 1);
                                return false;
                            }
                            // The default tit2scotag is 0 without a score tag; with one it is 2 in
                            // ppmode other than 0, and in ppmode 0 it is 2 for BlankMode 2step and
                            // 1 otherwise.
                            titOneInfo.tit1seri = itit1seri;
                            titOneInfo.tit1type = typcode;
                            titOneInfo.tit2nums = tit2num;
                            titOneInfo.totscores = totscores;
                            titOneInfo.tit2score = score;
                            //有小题打分格,全是主观题,电子评卷,则在有分点答案时需要小题分，在无分点答案时不需要小题分
                            titOneInfo.tit2scotag = StaticPara.IsExistScoTag ? (RibbonX.ppmode == 0 ?
                               (StaticPara.BlankMode == "2step" ? 2 : 1) : 2) : 0; //有打分格,必须添加小题分.

                            // Choice and judgement types replace the default with 1 when a score
                            // tag exists or SelectionMode is not man, else 0; choice types also
                            // take the configured answer direction.
                            if (s_Between(titOneInfo.tit1type, 2000, 4000))
                            {
                                titOneInfo.tit2scotag = (StaticPara.IsExistScoTag || StaticPara.SelectionMode != "man") ? 1 : 0;  //有无打分格，选择题小题分一致性要求
                                if (s_Between(typcode, 3000, 4000))
                                {
                                    titOneInfo.seldirection = StaticPara.SelDirection;
                                }
                            }
                            else if (s_Between(typcode, 1000, 2000))
                            {
                                // Blank types keep the default tag rule and add the blank
                                // direction and a charnums of 2.
                                titOneInfo.tit2scotag = StaticPara.IsExistScoTag ? (RibbonX.ppmode == 0 ?
                                    (StaticPara.BlankMode == "2step" ? 2 : 1) : 2) : 0;
                                titOneInfo.seldirection = StaticPara.BlankDirection;
                                titOneInfo.charnums = 2;
                            }
                            else if (s_Between(typcode, 4000, 6000) || typcode == 0)
                            {
                                // Calc-range and untyped (0) headings depend on the calc score
                                // tag: 2 for yn style in the 4000–5500 range, 1 otherwise, 0
                                // without the tag.
                                titOneInfo.tit2scotag = StaticPara.IsExistCalcScoTag ? (s_Between(typcode, 4000, 5500) && StaticPara.ScoresStyle == "yn" ? 2 : 1) : 0;
                            }
                            else
                            {
                                ;
                            }
                            // AI-marked types 1101 and 4101 replace charnums with the configured
                            // AI character counts.
                            switch (typcode)
                            {
                                case 1101: titOneInfo.charnums = StaticPara.AI_chars["blank"]; break;
                                case 4101: titOneInfo.charnums = StaticPara.AI_chars["calc"]; break;
                                default: break;
                            }
                            // TitInfoDict is keyed by the 1-based big-question number; a fresh
                            // TitInfo is started and the per-question counters zeroed for the next
                            // heading.
                            StaticPara.TitInfoDict.Add(itit1seri, titOneInfo);
                            titOneInfo = new TitInfo();
                            tit2num = 0; totscores = 0f;
                        }
                        if (index == itit1seri)
                            itit1seri = index + 1;
                        else
                        {
                            RestoreEnv(string.Concat("第", itit1seri + 1, "大题序号不连续"), 1);
                            return false;
                        }
                        // The first TypeDict key found anywhere in the heading text decides the
                        // type, so when several keys occur the dictionary's enumeration order
                        // picks the winner.
                        foreach (string typ in StaticPara.TypeDict.Keys)
                        {
                            if (text.IndexOf(typ) > -1)
                            {
                                typcode = StaticPara.TypeDict[typ];
                                try
                                {
                                    typename = titNum[index] + "、" + typ;
                                }
                                catch (Exception et)
                                {
                                    ThisAddIn.log.WirteLog(MessageType.Error, et.ToString(), MethodInfo.GetCurrentMethod().Name);
                                }
                                typContain = true;
                                break;
                            }
                        }
                        // Unless the course code appears in the string "1,3", types in the
                        // 5500–6000 range are recoded as 4003.
                        if (!"1,3".Contains(StaticPara.sCourse.ToString()) && s_Between(typcode, 5500, 6000)) //高中文科数学的解答题程序按照非选择题处理
                        {
                            typcode = 4003;
                        }
                        // With no known type the heading text up to the (共 or （共 marker becomes
                        // its name; with one marker present the -1 from the other IndexOf cancels
                        // the +1, so for "综合题(共20分)" the marker is at 3 and the name is "综合题".
                        // Without a marker the whole text minus line breaks is used, and the type
                        // becomes 4501.
                        if (!typContain)
                        {
                            infoText = $"{infoText}第{itit1seri}大题题型未知，将按默认格式设置判分格。";

                            try
                            {
                                if (text.IndexOf("(共") > 0 || text.IndexOf("（共") > 0)
                                {
                                    typename = text.Substring(0, text.IndexOf("(共") + text.IndexOf("（共") + 1);
                                }
                                else
                                {
                                    typename = text.Replace("\r", "").Replace("\n", "");
                                }
                            }
                            catch (Exception ed)
                            {
                                ThisAddIn.log.WirteLog(MessageType.Error, ed.ToString(), MethodInfo.GetCurrentMethod().Name);
                            }
                            typcode = 4501;
                        }
                        // With BlankAI every blank heading becomes AI type 1101; with CalcAI calc
                        // headings become 4101, and calc headings switch outline mode on either
                        // way.
                        if (s_Between(typcode, 1000, 2000))
                        {
                            if (text.IndexOf("每空") > -1 || !StaticPara.IsExistScoTag)
                            {
                                eachBlk = true;
                            }
                            if (StaticPara.BlankAI) { eachBlk = true; typcode = 1101; ifAI = true; }
                        }
                        else if (s_Between(typcode, 4000, 5500))
                        {
                            if (StaticPara.CalcAI) { ifAI = true; typcode = 4101; }
                            ifOutline = true;
                        }
                        else { }
                        // The heading itself is listed in subTitLst under "0.N", which cannot
                        // clash with small-question keys of the form "N.M" when the dictionary is
                        // built at the end.
                        subTit.tit1seri = itit1seri; subTit.tit1tit2seri = "0." + itit1seri;
                        subTit.tit1name = typename;
                        bkName = "tit1_" + itit1seri;
                        subTit.type = typcode;
                        StaticPara.subTitLst.Add(subTit);
                        subTit = new SubTitInfo();
                        // A per-item score is parsed only when the heading mentions 每空, 每题 or 每小题
                        // together with 分; any parse error falls back to 1.
                        if ((text.IndexOf("每空") > -1 || text.IndexOf("每题") > -1 || text.IndexOf("每小题") > -1) && text.IndexOf("分") > -1)
                        {
                            try
                            {
                                score = SearchScore(text);
                            }
                            catch
                            {
                                score = 1;
                            }
                        }
                        else
                        {
                            score = 1;
                        }
                        // The caret moves to the end of the heading paragraph, where bookmark
                        // tit1_N is inserted.
                        rg.Select(); wdapp.Selection.EndKey();
                        InsertBkMk(bkName); //解答加入书签。
                        // In auto selection mode the scan records whether any choice (3000–4000)
                        // or judgement (2000–3000) heading exists; these flags reach StaticPara
                        // only on success.
                        if (StaticPara.SelectionMode == "auto")
                        {
                            if (s_Between(typcode, 3000, 4000))
                            {
                                ifSel = true;
                            }
                            if (s_Between(typcode, 2000, 3000))
                            {
                                ifJud = true;
                            }
                        }
                    }
                }

                // Small-question detection runs only after a heading. A 1-, 2- or 3-digit prefix
                // must be followed by a character from SepratorChar and must parse to exactly that
                // many digits, so a prefix like "05" fails the two-digit test. Text too short for
                // the Substring calls throws and the paragraph is skipped.
                if (itit1seri > 0)
                {
                    try
                    {
                        if (isNumeric(text.Substring(0, 1), out index) && index.ToString().Length == 1 && SepratorChar.IndexOf(text.Substring(1, 1)) > -1)
                            blnIsTit2 = true;
                        else if (isNumeric(text.Substring(0, 2), out index) && index.ToString().Length == 2 && SepratorChar.IndexOf(text.Substring(2, 1)) > -1)
                            blnIsTit2 = true;
                        else if (isNumeric(text.Substring(0, 3), out index) && index.ToString().Length == 3 && SepratorChar.IndexOf(text.Substring(3, 1)) > -1)
                            blnIsTit2 = true;
                        else { }
                    }
                    catch
                    {
                        blnIsTit2 = false;
                        continue;
                    }
                }
                // Number 0 is never a small question.
                if (blnIsTit2 && index != 0)
                {
                    // A paragraph holding only the number, its separator and the paragraph mark,
                    // such as "5.\r" (length 3 = 1 + 2), gets a space typed at its end.
                    if (rg.Text.Length == index.ToString().Length + 2) //为了解决有时候回加点总分,导致识别小题失败
                    {
                        rg.Select(); wdapp.Selection.EndKey();
                        wdapp.Selection.TypeText(" ");
                    }
                    // rgTit2 covers the number plus one character at its first occurrence in the
                    // paragraph; an underlined number belongs to a fill-in line, so the paragraph
                    // is skipped without counting a question.
                    beginpos = rg.Start;
                    int posindex = beginpos + rg.Text.IndexOf(index + "");
                    rgTit2.Start = posindex;
                    rgTit2.End = rgTit2.Start + index.ToString().Length + 1;
                    rgTit2.Find.ClearFormatting();
                    bool blnFind = rgTit2.Find.Execute(FindText: index + "");
                    if ((int)rgTit2.Font.Underline != 0)
                    {
                        continue; //略过该段落的大题识别，入会伪大题或小题。略过。
                    }
                    // Bookmark tit2_N_M goes right after the number and separator: for a paragraph
                    // starting "12" plus a separator at position 0 the caret moves 0 + 2 + 1 = 3
                    // characters.
                    rg.Select();
                    seriPos = rg.Text.IndexOf(index + "");
                    wdapp.Selection.HomeKey(); wdapp.Selection.MoveRight(Count: seriPos + (index + "").Length + 1);
                    bkName = "tit2_" + itit1seri + "_" + index + "";
                    InsertBkMk(bkName);

                    // Inside one big question numbers must rise by exactly one. For the first
                    // question of a later big question, a gap upward from the previous last
                    // number, such as 10 then 13, asks the user whether to continue; a restart at
                    // a lower or equal number, such as 10 then 1, passes silently.
                    if (detseri != 0 && index != detseri + 1)    //有效性检查 
                    {
                        RestoreEnv($"第{itit1seri}大题内，第{detseri}小题之后序号不连续。请修改后点击“下一步”重新制作。", 1);
                        return false;
                    }
                    else if (itit1seri != 1 && detseri == 0 && index != num99 + 1 
                        && num99 < index)// 当出现第二小题，或者大题之间之间时，需要检查题号是否连续
                    //大题之间小题号连续检查
                    {
                        if(MessageBox.Show($"第{itit1seri}大题内，第{index}小题序号与上一大题最后一小题第{num99}小题序号不连续，" +
                           $"是否继续扫描？","提示",MessageBoxButtons.YesNo)==DialogResult.No)
                        {
                            RestoreEnv($"第{itit1seri}大题内，第{index}小题序号与上一大题最后一小题第{num99}小题序号不连续。" +
                                $"请修改后点击“下一步”重新制作。", 1);
                            return false;
                        }
                    }
                    // tit2num counts small questions of the current big question; typtmp starts as
                    // the heading's type and may change per question below.
                    detseri = index;num99 = index;
                    tit2num++;
                    typtmp = typcode;
                    string textcont;
                    Range rgCont; int indexCont;
                    bool matched;
                    // Calc types with CalcLevel 2 look ahead for where this question ends so
                    // SearchTit3 can search that span for sub-parts.
                    if (s_Between(typtmp, 4000, 6000))     //多问题没空格
                    {
                        StaticPara.ifOutline = true;
                        if (StaticPara.CalcLevel == 2)
                        {
                            blnIsTit2 = false;
                            // rgCont refers to the same Range object as rg, so its Start and End
                            // edits also move rg; it starts at this question's number paragraph.
                            rgCont = rg;
                            rgCont.Start = beginpos;
                            indexCont = index;
                            // The look-ahead starts at the next paragraph, or the last one when i
                            // is last. A paragraph is examined when it is the last, or has at
                            // least 2 characters and lies outside a table; it ends the question
                            // when it starts with a 3-, 2- or 1-digit number plus separator, or
                            // when GetTitOneNum recognises it with itit1seri - 1 as second
                            // argument.
                            for (int k = ((i + 1 > Clgs) ? Clgs : i + 1);k <= Clgs; k++)
                            {
                                textcont = wddoc.Paragraphs[k].Range.Text.TrimStart();
                                if (!(k != Clgs && (textcont.Length < 2 
                                    || wddoc.Paragraphs[k].Range.get_Information(WdInformation.wdWithInTable))))
                                {
                                    try
                                    {
                                        if (isNumeric(textcont.Substring(0, 3), out index) && SepratorChar.IndexOf(textcont.Substring(3, 1)) > -1)
                                            blnIsTit2 = true;
                                        else if (isNumeric(textcont.Substring(0, 2), out index) && SepratorChar.IndexOf(textcont.Substring(2, 1)) > -1)
                                            blnIsTit2 = true;
                                        else if (isNumeric(textcont.Substring(0, 1), out index) && SepratorChar.IndexOf(textcont.Substring(1, 1)) > -1)
                                            blnIsTit2 = true;
                                        else if (GetTitOneNum(textcont, itit1seri - 1) > -1)
                                        {
                                            blnIsTit2 = true;
                                        }
                                        else { }
                                        // An underlined number there is a blank, not a new
                                        // question, so scanning continues past it; exceptions
                                        // leave blnIsTit2 as it was.
                                        if (blnIsTit2)
                                        {
                                            Range rgcheck = wddoc.Range();
                                            rgcheck.Start = wddoc.Paragraphs[k].Range.Start; rgcheck.End = wddoc.Paragraphs[k].Range.End;
                                            rgcheck.Find.ClearFormatting();
                                            matched = rgcheck.Find.Execute(FindText: index + "");
                                            if (matched)
                                            {
                                                if ((int)rgcheck.Font.Underline != 0)
                                                {
                                                    blnIsTit2 = false;
                                                    continue;
                                                }
                                            }
                                        }   //检查下一行段落是否包含小题，且为下划线             
                                    }
                                    catch { }
                                    // The span ends at the start of the ending paragraph, or at
                                    // the end of the last paragraph; SearchTit3 gets it with the
                                    // labels, type and per-item score, and both totals by
                                    // reference so it can update them.
                                    if (blnIsTit2 || k == Clgs)
                                    {
                                        if (k == Clgs) rgCont.End = wddoc.Paragraphs[k].Range.End;
                                        else rgCont.End = wddoc.Paragraphs[k].Range.Start;
                                        blnHasTit3 = SearchTit3(ref StaticPara.subTitLst, rgCont, itit1seri, indexCont, typcode, score, ref totscores, ref totscorestmp);
                                        break;
                                    }
                                }
                            }
                            // isNumeric's out parameter overwrote index during the look-ahead, so
                            // the question's own number is restored.
                            index = indexCont;
                        }
                    }
                    // Without sub-parts the question itself is recorded; blkcnt stays 1 unless
                    // blank counting below finds more.
                    if (!blnHasTit3)
                    {
                        int blkcnt = 1;
                        // For blanks, when the character after number and separator is an
                        // underlined space, a plain space is typed in front of it.
                        if (s_Between(typtmp, 1000, 2000) && (eachBlk || StaticPara.BlankAI))    //填空题没空格       
                        {
                            if (rg.Text.Substring(index.ToString().Length + 1, 1) == " ")
                            {
                                rg.Select(); wdapp.Selection.HomeKey(); wdapp.Selection.MoveRight(Count: index.ToString().Length + 1);
                                wdapp.Selection.MoveRight(Count: 1, Unit: WdUnits.wdCharacter, Extend: WdMovementType.wdExtend);
                                if (wdapp.Selection.Font.Underline == WdUnderline.wdUnderlineSingle)
                                {
                                    wdapp.Selection.MoveLeft(); wdapp.Selection.TypeText(" ");
                                }
                            }
                            // Up to 99 following paragraphs are walked to find where this blank
                            // question ends; if the document runs out first the loop stops with no
                            // result, subTit.score stays unset and is later filled from score.
                            for (int j = 1; j < 100; j++)
                            {
                                rgCont = wddoc.Range();
                                textcont = "";
                                if (i != Clgs && (j > 100 || i + j > Clgs))
                                {
                                    break;
                                }
                                else if (i != Clgs)
                                {
                                    rgCont = wddoc.Paragraphs[i + j].Range;
                                    textcont = rgCont.Text.TrimStart();
                                    textcont = (textcont.TrimStart(new char[] { (char)21 })).TrimStart(new char[] { (char)2 }).TrimStart(new char[] { (char)25 });
                                    // The current paragraph and each following paragraph are
                                    // logged at Pass level.
                                    ThisAddIn.log.WirteLog(MessageType.Pass, "当前段落内容：" + wddoc.Paragraphs[i].Range.Text, MethodInfo.GetCurrentMethod().Name);
                                    ThisAddIn.log.WirteLog(MessageType.Pass, "后续段落内容：" + j + "\t " + textcont, MethodInfo.GetCurrentMethod().Name);

                                    if (rgCont.get_Information(WdInformation.wdWithInTable))
                                    {
                                        continue;   //当段落是表格时,继续循环
                                    }
                                    // A following paragraph that starts with the next number but
                                    // has it underlined is part of this question's blanks, not the
                                    // next question.
                                    if (textcont.StartsWith(index + 1 + "")) //第二空开始了
                                    {
                                        Range rgcheck = wddoc.Range();
                                        rgcheck.Start = rgCont.Start; rgcheck.End = rgCont.End;
                                        rgcheck.Find.ClearFormatting();
                                        matched = rgcheck.Find.Execute(FindText: (index + 1) + "");
                                        if (matched)
                                        {
                                            if ((int)rgcheck.Font.Underline != 0)
                                            {
                                                continue;
                                            }
                                        }
                                    }         
                                }

                                // The question ends at the document's last paragraph, at the next
                                // number followed by a separator, or at the next heading's label
                                // followed by a separator; itit1seri is the 1-based count, so
                                // titNum[itit1seri] is the next heading's label. A longer number
                                // such as 60 after question 5 only matches if its second character
                                // is a separator.
                                if (i == Clgs || i + j == Clgs || (textcont.StartsWith(index + 1+"") && SepratorChar.IndexOf(textcont.Substring((index + 1 + "").ToString().Length, 1)) > -1)
                                    || textcont.StartsWith(titNum[itit1seri] + "" ) && SepratorChar.IndexOf(textcont.Substring(titNum[itit1seri].Length, 1)) > -1)
                                {
                                    // rg is cut at the start of the ending paragraph; when the
                                    // last paragraph is reached without a next-question marker it
                                    // is stretched to the end of the document.
                                    if ((i != Clgs && i + j != Clgs )||
                                       ( textcont.StartsWith(index + 1 + "") && SepratorChar.IndexOf(textcont.Substring((index + 1 + "").ToString().Length, 1)) > -1)
                                    )
                                    {
                                        rg.End = rgCont.Start;
                                    }
                                    else
                                    {
                                        rg.End = wddoc.Range().End;
                                    } //最后一个空格处理

                                    subTit.step = score.ToString();

                                    // JudgeBlankNum counts blanks in rg under the label N.M. Zero
                                    // blanks is an error when BlankAI is on or there is no score
                                    // tag; otherwise one blank is assumed. The question score is
                                    // per-item score times blanks, e.g. 2 × 3 gives "6".
                                    blkcnt = JudgeBlankNum(itit1seri + "." + index, rg, "tit2");
                                    if (blkcnt == 0)
                                    {
                                        if (StaticPara.BlankAI || !StaticPara.IsExistScoTag)
                                        {
                                            RestoreEnv($"第{itit1seri}大题，第{index}小题无带下划线空格。{"\r\n"}请添加shift+[-]下划符号或者将未识别出的空格替换为shift+[-];{"\r\n"}修改题目后点击“下一步”重新扫描。", 1);
                                            return false;
                                        }
                                        else
                                        {
                                            blkcnt = 1;
                                        }
                                    }
                                    subTit.AIblanks = blkcnt;
                                    subTit.step = score.ToString();
                                    subTit.score = (score * blkcnt).ToString();

                                    break;
                                }
                            }
                            // With BlankAI each blank gets the wildcard answer "*": three blanks
                            // give three one-item arrays and rightans "* | * | *", and the
                            // question becomes type 1101; with no blanks it becomes 1001.
                            if (StaticPara.BlankAI)
                            {
                                subTit.AIchars = StaticPara.AI_chars["blank"];
                                if (subTit.AIblanks > 0)
                                {
                                    List<string[]> lstans = new List<string[]>();
                                    string rightans = "";
                                    for (int z = 0; z < subTit.AIblanks; z++)
                                    {
                                        lstans.Add(new string[] { "*" });
                                        rightans += "*";
                                        if (z < subTit.AIblanks - 1) rightans += " | ";
                                    }
                                    subTit.AIanswer = lstans;
                                    subTit.AImatch = 0;
                                    subTit.rightans = rightans;
                                    typtmp = 1101;
                                }
                                else
                                {
                                    typtmp = 1001;
                                }
                            }
                        }
                        // Labels are N.M for small question M of big question N; when blank
                        // counting set no score, the per-item score is used.
                        subTit.tit1tit2seri = itit1seri + "." + index; subTit.tit2seri = index + "";
                        subTit.subobject = StaticPara.sCourse;
                        if (subTit.score == null) { subTit.score = score.ToString(); }
                        if (blkcnt == 0) blkcnt = 1;
                        // Both totals grow by per-item score times blanks, so 2 × 3 adds 6 to
                        // each.
                        totscores += score * blkcnt; totscorestmp += score * blkcnt;
                        if ((RibbonX.ppmode == 0 && s_Between(typtmp, 1000, 2000) && StaticPara.BlankMode == "auto") //阅卷一体机模式下，填空题自动算，每个空都不加
                            || s_Between(typtmp, 4000, 6000) || typtmp < 1000)
                            // ==阅卷一体机模式下填空题自动算，论文选理综文综高数全部处理为解答题
                        {
                            // The step defaults to "1", except for calc-range headings scored with
                            // a yn-style calc tag.
                            if (subTit.step == null && !(StaticPara.IsExistCalcScoTag && (s_Between(typcode, 4000, 5500)) && StaticPara.ScoresStyle == "yn")) { subTit.step = "1"; }
                            if (s_Between(typtmp, 4000, 6000) && StaticPara.CalcAI)
                            {
                                subTit.AIchars = StaticPara.AI_chars["calc"];
                                subTit.AIblanks = 1;
                            }
                            ///多问题无空格时最后一步数据处理阶段
                            if (StaticPara.BlankLevel == 2 && s_Between(typtmp, 1000, 2000))
                            {
                                blnIsTit2 = false;
                                rgCont = rg;
                                rgCont.Start = beginpos;
                                indexCont = index;
                                string textcont2;
                                for (int k = ((i + 1 > Clgs) ? Clgs : i + 1); k <= Clgs; k++)
                                {
                                    textcont2 = wddoc.Paragraphs[k].Range.Text.TrimStart();
                                    if (!(k != Clgs && (textcont2.Length < 2 
                                        || wddoc.Paragraphs[k].Range.get_Information(WdInformation.wdWithInTable))))
                                    {
                                        try
                                        {
                                            if (isNumeric(textcont2.Substring(0, 3), out index) && SepratorChar.IndexOf(textcont2.Substring(3, 1)) > -1)
                                                blnIsTit2 = true;
                                            else if (isNumeric(textcont2.Substring(0, 2), out index) && SepratorChar.IndexOf(textcont2.Substring(2, 1)) > -1)
                                                blnIsTit2 = true;
                                            else if (isNumeric(textcont2.Substring(0, 1), out index) && SepratorChar.IndexOf(textcont2.Substring(1, 1)) > -1)
                                                blnIsTit2 = true;
                                            else if (GetTitOneNum(textcont2, itit1seri - 1) > -1)
                                            {
                                                blnIsTit2 = true;
                                            }
                                            else { }
                                            if (blnIsTit2)
                                            {
                                                Range rgcheck = wddoc.Range();
                                                rgcheck.Start = wddoc.Paragraphs[k].Range.Start;
                                                rgcheck.End = wddoc.Paragraphs[k].Range.End;
                                                rgcheck.Find.ClearFormatting();
                                                matched = rgcheck.Find.Execute(FindText: index + "");
                                                if (matched)
                                                {
                                                    if ((int)rgcheck.Font.Underline != 0)
                                                    {
                                                        blnIsTit2 = false;
                                                        continue;
                                                    }
                                                }
                                            }   //检查下一行段落是否包含小题，且为下划线             
                                        }
                                        catch { }
                                        if (blnIsTit2 || k == Clgs)
                                        {
                                            if (k == Clgs) rgCont.End = wddoc.Paragraphs[k].Range.End;
                                            else rgCont.End = wddoc.Paragraphs[k].Range.Start;
                                            blnHasTit3 = SearchTit3(ref StaticPara.subTitLst, rgCont, itit1seri, indexCont, typcode, score, ref totscores, ref totscorestmp);
                                            break;
                                        }
                                    }
                                }
                                index = indexCont;
                            }
                            // When SearchTit3 found sub-parts, this question's own entry is
                            // dropped, leaving the list as SearchTit3 returned it, and the rest of
                            // the per-question handling is skipped.
                            if (blnHasTit3)
                            {
                                subTit = new SubTitInfo();
                                continue;
                            }
                        }
                        // In auto selection mode choice questions default to 4 options with answer
                        // A, judgement questions to 2 options with the JudAns value for true.
                        if (s_Between(typtmp, 2000, 4000))   //选择题判卷方式
                        {
                            if (StaticPara.SelectionMode == "auto")
                            {
                                if (s_Between(typtmp, 3000, 4000))
                                {
                                    subTit.selcount = 4;
                                    subTit.rightans = "A";
                                }
                                else
                                {
                                    subTit.rightans = StaticPara.JudAns[true];
                                    subTit.selcount = 2;
                                }
                            }


                        }
                        // AI calc questions get wildcard answer data and type 4101.
                        if (s_Between(typtmp, 4000, 5500) && StaticPara.CalcAI)
                        {
                            subTit.rightans = "*";
                            subTit.AIanswer = new List<string[]> { new string[] { "*" } };
                            subTit.AImatch = 0;
                            subTit.AIchars = StaticPara.AI_chars["calc"];
                            typtmp = 4101;
                        }
                        // type and oritype take the final per-question type; blankstyle defaults
                        // to {2, 1}.
                        subTit.type = typtmp; subTit.oritype = typtmp;
                        subTit.oriscore = ""; subTit.oristep = "";
                        subTit.tit1seri = itit1seri;
                        subTit.blankstyle = new int[]{ 2, 1};
                        // Calc-range questions start from {0, 0}. A yn-style calc tag on a
                        // 4000–5500 heading gives {2, 0} with no step; otherwise an empty step
                        // becomes "0". A ten style or a missing calc tag overrides both with {1,
                        // 0} and step "1", and RefreshScoStp then receives the final score and
                        // step.
                        if (s_Between(typtmp, 4000, 6000)) 
                        {
                            subTit.blankstyle = new int[2];
                            if (StaticPara.IsExistCalcScoTag && s_Between(typcode, 4000, 5500) && StaticPara.ScoresStyle == "yn"){
                                subTit.blankstyle = new int[] {2, 0 };
                                subTit.step = null;
                            }
                            else if  (String.IsNullOrEmpty(subTit.step))
                            {
                                subTit.step="0";
                            }
                            if (StaticPara.ScoresStyle == "ten" || !StaticPara.IsExistCalcScoTag)
                            {
                                subTit.blankstyle = new int[] { 1,0 };
                                subTit.step = "1";
                            }
                            RefreshScoStp(subTit, subTit.score, subTit.step);
                        }
                        else if (s_Between(typtmp, 1000, 2000) && StaticPara.IsExistScoTag && StaticPara.BlankMode == "2step" && RibbonX.ppmode == 0)
                        {
                            // Blanks marked in two steps on a score tag in ppmode 0 carry no step.
                            subTit.step = null;
                        }
                        else;

                        subTit.tit1seri = itit1seri;
                        // In ppmode 1 or without a score tag, blank questions with eachBlk set are
                        // split into one entry per blank: question 5 of big question 2 with 3
                        // blanks yields 2.5.1, 2.5.2 and 2.5.3, each scored by step or "1"; with
                        // one blank the label stays 2.5. Other questions are added whole.
                        if (RibbonX.ppmode == 1 || !StaticPara.IsExistScoTag)
                        {
                            if (s_Between(typtmp, 1000, 2000) && eachBlk)    //每个空单独生成一项
                            {
                                for (int blk = 1; blk <= blkcnt; blk++)
                                {
                                    string blkseri = blkcnt == 1 ? index + "" : index + "." + blk;
                                    SubTitInfo blkTit = new SubTitInfo();
                                    blkTit.tit1tit2seri = itit1seri + "." + blkseri;
                                    blkTit.tit2seri = blkseri;
                                    blkTit.score = subTit.step == null ? "1" : subTit.step;
                                    blkTit.type = subTit.type;
                                    blkTit.oritype = subTit.type;
                                    blkTit.tit1seri = itit1seri;
                                    blkTit.blankstyle = new int[] { 2, 1 };
                                    blkTit.AIblanks = subTit.AIblanks;
                                    if (StaticPara.BlankAI)
                                    {
                                        blkTit.AIchars = subTit.AIchars;
                                        blkTit.AIanswer = subTit.AIanswer;
                                        blkTit.AImatch = subTit.AImatch;
                                        blkTit.rightans = subTit.rightans;
                                    }
                                    StaticPara.subTitLst.Add(blkTit);
                                }
                            }
                            else
                            {
                                StaticPara.subTitLst.Add(subTit);
                            }
                        }
                        else if (RibbonX.ppmode == 0)
                        {
                            // In ppmode 0 the question is added whole with subscotag 1, or 0 for
                            // blanks without a score tag or with Online marking, manual choice or
                            // judgement without a score tag, and calc types without a calc tag.
                            subTit.subscotag = 1;
                            if ((s_Between(typtmp, 1000, 2000) && (!StaticPara.IsExistScoTag || StaticPara.MarkingStyle == "Online"))
                                || (s_Between(typtmp, 2000, 4000) && StaticPara.SelectionMode == "man" && !StaticPara.IsExistScoTag)
                                || (s_Between(typtmp, 4000, 6000) && !StaticPara.IsExistCalcScoTag))
                            {
                                subTit.subscotag = 0;
                            }
                            StaticPara.subTitLst.Add(subTit);
                        }
                        else
                        {
                            ;
                        }
                    }
                    // A fresh SubTitInfo is started for the next question.
                    subTit = new SubTitInfo();
                }
            }
            // After the last paragraph the scan fails if no heading was found or the last big
            // question has no small questions.
            if (itit1seri == 0)
            {
                RestoreEnv("未找到大题。修改文档后重新扫描制作试卷。", 1);
                return false;
            }
            else if (tit2num == 0)
            {
                RestoreEnv("第" + itit1seri + "大题内，没有小题，请修改后点击“下一步”重新制作。", 1);
                return false;
            }
            else
            {
                // The last big question is closed with the same rules used when a new heading
                // closes the previous one.
                titOneInfo.tit1seri = itit1seri;
                titOneInfo.tit1type = typcode;
                titOneInfo.tit2nums = tit2num;
                titOneInfo.totscores = totscores;
                titOneInfo.tit2score = score;
                //有小题打分格,全是主观题,电子评卷,则在有分点答案时需要小题分，在无分点答案时不需要小题分
                titOneInfo.tit2scotag = StaticPara.IsExistScoTag ? (RibbonX.ppmode == 0 ?
                   (StaticPara.BlankMode == "2step" ? 2 : 1) : 2) : 0; //有打分格,必须添加小题分.

                if (s_Between(titOneInfo.tit1type, 2000, 4000))
                {
                    titOneInfo.tit2scotag = ( StaticPara.IsExistScoTag || StaticPara.SelectionMode != "man")?1:0;  //有无打分格，选择题小题分一致性要求
                    if (s_Between(typcode, 3000, 4000))
                    {
                        titOneInfo.seldirection = StaticPara.SelDirection;
                    }
                }
                else if (s_Between(typcode, 1000, 2000))
                {
                    titOneInfo.tit2scotag = StaticPara.IsExistScoTag ? (RibbonX.ppmode == 0 ?
                        (StaticPara.BlankMode == "2step" ? 2 : 1) : 2) : 0;
                    titOneInfo.seldirection = StaticPara.BlankDirection;
                    titOneInfo.charnums = 2;
                }
                else if (s_Between(typcode, 4000, 6000) || typcode == 0)
                {
                    titOneInfo.tit2scotag = StaticPara.IsExistCalcScoTag ? (s_Between(typcode, 4000, 5500) && StaticPara.ScoresStyle == "yn" ? 2 : 1) : 0;
                }
                else
                {
                    ;
                }
                switch (typcode)
                {
                    case 1101: titOneInfo.charnums = StaticPara.AI_chars["blank"];break;
                    case 4101: titOneInfo.charnums = StaticPara.AI_chars["calc"];break;
                    default: break;
                }
                StaticPara.TitInfoDict.Add(itit1seri, titOneInfo);
                // Bookmark end is inserted at the end of the document, and the flags collected
                // during the scan are published.
                wdapp.Selection.EndKey(WdUnits.wdStory); InsertBkMk("end");
                StaticPara.ifSel = ifSel;
                StaticPara.ifJud = ifJud;
                StaticPara.ifAI = ifAI;
                // SubTitInfoDict is keyed by tit1tit2seri, covering heading entries (0.N),
                // questions (N.M) and per-blank entries (N.M.k); ToDictionary throws if two
                // entries share a key.
                StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);
                return true;
            }
        }
    }
}
