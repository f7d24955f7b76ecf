/*
 * Checks the numbering of big and small questions in the active Word document, highlights badly
 * formed or out-of-order numbers in yellow and collects a message for each. GetTitInfo first turns
 * list numbering into plain text. It then walks the paragraphs, skipping blank ones and those
 * inside tables, and may rewrite NUM fields. It reads a leading big-question number (matched
 * against titNum) or a numeric small-question number, and expects a SepratorChar character right
 * after it. A local map from big number to its small numbers holds the running sequence that each
 * new number is compared with. Any collected message is shown through the message panel and
 * RestoreEnv, and the method then returns false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using System.Linq;

namespace BuildPaper_PA1
{
    partial class ScanDoc : BaseModule
    {
        #region 试卷序号记录
        /// <summary>
        /// 大题下标，Value为小题下标集{key=大题下标，Value = list<小题下标>}
        /// </summary>
        private Dictionary<string, List<int>> SubExeScope = new Dictionary<string, List<int>>();
        /// <summary>
        /// 大题题型记录
        /// </summary>
        private Dictionary<string, int> SubExeBlkNum = new Dictionary<string, int>();
        /// <summary>
        /// 书签名后缀 递增
        /// </summary>
        private int bkmkIdx = 0;

        ScanChange schange = new ScanChange();

        /// <summary>
        /// 信息记录
        /// </summary>
        public string selInfo = "";
        /// <summary>
        /// 选择题自动编号有误
        /// </summary>
        public string selnull = "";
        public bool GetTitInfo(bool in_stop)
        {
            RefreshWord();
            wddoc.Select();
            Document doc = wddoc;
            Range tmpRg;
            // Missing.Value fills the optional by-ref COM parameters; bkFall is passed the same
            // way to ConvertNumbersToText.
            object miss = System.Reflection.Missing.Value;
            object bkFall = System.Reflection.Missing.Value;
            // Boxed as object because the Word interop movement methods take their arguments by
            // ref; they select two characters, extending the selection.
            object unitChar = WdUnits.wdCharacter, moveCnt = 2, extendSel = WdMovementType.wdExtend;
            tmpRg = doc.Range(ref miss, ref miss);
            // Read once, so the loop bound stays fixed even though the loop edits the document.
            int paraCount = wddoc.Paragraphs.Count;
            Dictionary<int, List<int>> ScanScale = new Dictionary<int, List<int>>();

            RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Remind, "扫描试卷 ...", System.Drawing.Color.Black);
            Lists wdLists = wddoc.Lists;
            // Automatic list numbers are not part of Range.Text, so they are converted to literal
            // text first; otherwise numbered paragraphs would not show their numbers to the checks
            // below.
            foreach (List list in wdLists)
            {
                list.ConvertNumbersToText(ref bkFall);
            }
            string info = "";
            int i = 1;
            while (i <= paraCount)
            {
                int PtnIndex = 0;
                tmpRg = wddoc.Paragraphs[i].Range;

                // Blank or whitespace-only paragraphs are skipped before any further work.
                if (string.IsNullOrEmpty(tmpRg.Text.Trim()))
                {
                    i++;
                    continue ;
                }
                //处理，排除开头  垫片图片
                string docTxt = tmpRg.Text.TrimStart();
                // Leading control characters in the listed set are stripped so the number check
                // sees the first visible character; a paragraph holding nothing else is skipped.
                docTxt = docTxt.TrimStart('\u0015').TrimStart('\u0002').TrimStart('\u0019');
                if (string.IsNullOrEmpty(docTxt))
                {
                    i++;
                    continue ;
                }
                // Paragraphs inside tables are never checked.
                bool isSpecArea = tmpRg.Information[WdInformation.wdWithInTable];
                if (isSpecArea)
                {
                    i++;
                    continue ;
                }
                if (tmpRg.Fields.Count > 0)
                {
                    string docTxt2 = docTxt.Substring(0, 1); //首个字符
                    char[] chars = docTxt2.ToCharArray();
                    int asciiCode = chars[0]; 

                    // Code 21 can still lead here, because each TrimStart only strips its own
                    // character and a different character may come before it.
                    if (asciiCode == 21)
                    {
                        //转换Automatic选项题型自动编号域
                        if (tmpRg.Fields[1].Code.Text.Contains("NUM"))
                        {
                            try
                            {
                                //先解决选项题输出OMl无法获取自动编号问题
                                System.Windows.Forms.Application.DoEvents();
                                // A single space is put on the clipboard first; failures here are
                                // only logged and the field handling goes on.
                                Clipboard.SetText(" ");
                            }
                            catch (Exception ex)
                            {
                                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                            }
                            try
                            {
                                // Collapses to the start of the first field, copies the two
                                // characters there and pastes them back as plain text. It then
                                // reselects those two characters, colours them white and squeezes
                                // them to 0.1 cm.
                                tmpRg.Fields[1].Select();
                                wdapp.Selection.MoveLeft(ref miss, ref miss, ref miss);
                                wdapp.Selection.MoveRight(ref unitChar, ref moveCnt, ref extendSel);
                                wdapp.Selection.Copy();
                                tmpRg.Fields[1].Select();
                                wdapp.Selection.MoveLeft(ref miss, ref miss, ref miss);
                                wdapp.Selection.PasteAndFormat(WdRecoveryType.wdFormatPlainText);
                                tmpRg.Fields[1].Select();
                                wdapp.Selection.MoveLeft(ref miss, ref miss, ref miss);
                                wdapp.Selection.MoveRight(ref unitChar, ref moveCnt, ref extendSel);
                                wdapp.Selection.Font.Color =WdColor.wdColorWhite;
                                wdapp.Selection.FitTextWidth=wdapp.CentimetersToPoints(0.1f);
                                // Text is re-read after the paste so the number checks see the
                                // pasted characters and not the stale docTxt.
                                docTxt = wddoc.Paragraphs[i].Range.Text.TrimStart();
                                wdapp.ScreenRefresh();
                                try
                                {
                                    System.Windows.Forms.Application.DoEvents();
                                }
                                catch (Exception ex)
                                {
                                    ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                                }
                            }
                            catch (Exception ex)
                            {
                                ThisAddIn.log.WirteLog(MessageType.Pass, "粘贴出错：" + ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                            }
                              

                        }

                    }
                    else//去掉题号域，自动编号域；
                    {
                        try
                        {
                            if (tmpRg.Fields[1].Code.Text.Contains("NUM"))
                            {
                                // Unlink runs on the whole document's Fields collection, not just
                                // this paragraph, so every field becomes plain result text on the
                                // first match. Errors are swallowed and the old docTxt is kept.
                                wddoc.Fields.Unlink();

                                docTxt = wddoc.Paragraphs[i].Range.Text.TrimStart();

                            }
                        }
                        catch { }
                    }


                }
                //判断大题01 或 一

                int bigTitleIndex = 0, smTitleIndex = 0;//题碰编号截图 
                // Prefixes are tried longest first, and the length test ensures at least one
                // character follows the prefix; bigTitleIndex is the 1-based position of the
                // prefix in titNum.
                if (docTxt.Length > 3 && titNum.Contains(docTxt.Substring(0, 3)))
                {
                    PtnIndex = 3;
                    bigTitleIndex = titNum.ToList().IndexOf(docTxt.Substring(0, 3)) + 1;
                }
                else if (docTxt.Length > 2 && titNum.Contains(docTxt.Substring(0, 2)))
                {
                    PtnIndex = 2;
                    bigTitleIndex = titNum.ToList().IndexOf(docTxt.Substring(0, 2)) + 1;
                }
                else if (docTxt.Length > 1 && titNum.Contains(docTxt[0].ToString()))
                {
                    PtnIndex = 1;
                    bigTitleIndex = titNum.ToList().IndexOf(docTxt.Substring(0, 1)) + 1;
                }
                //判断小题logic
                else if (docTxt.Length >= 3 && int.TryParse(docTxt.Substring(0, 3), out smTitleIndex))
                {
                    PtnIndex = 3;
                }
                else if (docTxt.Length >= 2 && int.TryParse(docTxt.Substring(0, 2), out smTitleIndex))
                {
                    PtnIndex = 2;
                }
                else if (docTxt.Length >= 1  && int.TryParse(docTxt.Substring(0, 1), out smTitleIndex))
                {
                    PtnIndex = 1;
                }
                // No number was found, or the number fills the whole text with nothing after it to
                // act as a separator.
                if (PtnIndex == 0 || PtnIndex >= docTxt.Length)
                {
                    i++;
                    continue ;
                }
                //匹配的格式序号 需要紧跟 SepratorChar 设置的分割符号
                char ch = docTxt[PtnIndex];
                // With the "12、" example, docTxt[2] is '、', and the paragraph counts as well
                // formed only if that character is in SepratorChar.
                if (SepratorChar.IndexOf(ch) < 0)
                {
                    //序号后没有分割符号，按格式不标准处理
                    tmpRg.Select();
                    // HomeKey collapses the selection to the paragraph start, so the later
                    // MoveRight extends from there over the number.
                    wdapp.Selection.HomeKey();
                    if (bigTitleIndex == 0 && ScanScale.Count == 0)
                    {
                        ScanScale.Add(0, new List<int> { });
                    }
                    // A badly formed big number is recorded only when it is next in sequence: 1
                    // when nothing is recorded yet, otherwise last key + 1. Other values give no
                    // message and no record.
                    if (bigTitleIndex != 0 && (ScanScale.Count == 0 ? bigTitleIndex == 1 : bigTitleIndex == ScanScale.Last().Key + 1))
                    {
                        ScanScale.Add(bigTitleIndex, new List<int> { });
                        info = info + "第" + bigTitleIndex + "大题序号格式不标准\r\n";
                        seriPos = tmpRg.Text.IndexOf(bigTitleIndex.ToString());
                        // Extends over the number plus one character. For "3题…", seriPos 0 and
                        // length 1 select two characters, and those are highlighted.
                        wdapp.Selection.MoveRight(ref miss, seriPos + bigTitleIndex.ToString().Length + 1, ref extendSel);
                        wdapp.Selection.Range.HighlightColorIndex = WdColorIndex.wdYellow;
                    }
                    else if (ScanScale.Count != 0 && (ScanScale.Last().Value.Count == 0 || smTitleIndex == ScanScale.Last().Value.Last() + 1))
                    {
                        ScanScale.Last().Value.Add(smTitleIndex);
                        info = info + "第" + ScanScale.Last().Key + "大题" + smTitleIndex + "小题序号格式不标准\r\n";
                        seriPos = tmpRg.Text.IndexOf(smTitleIndex.ToString());
                        wdapp.Selection.MoveRight(ref miss, seriPos + smTitleIndex.ToString().Length + 1, ref extendSel);
                        wdapp.Selection.Range.HighlightColorIndex = WdColorIndex.wdYellow;
                    }
                    i++;
                    continue ;
                }
                //如果是大题
                tmpRg.Select();
                wdapp.Selection.HomeKey();
                if (bigTitleIndex != 0)
                {

                    //判断是否是首大题01 或 一
                    if (ScanScale.Count == 1)
                    {
                        if (ScanScale.First().Key == 0)
                        {
                            if (bigTitleIndex != 1)
                            {
                                info = info + "没有找到第一大题\r\n";
                            }
                        }
                        else if (bigTitleIndex < ScanScale.First().Key && ScanScale.First().Value.Count == 0)
                        {
                            ScanScale.Remove(ScanScale.First().Key);
                        }
                    }
                    if (ScanScale.Count != 0)
                    {

                        // Gap check, e.g. last key 2 and new big number 4 gives "第4大题序号不连续".
                        if (bigTitleIndex != ScanScale.Last().Key + 1)
                        {
                            info = info + "第" + bigTitleIndex + "大题序号不连续\r\n";
                            seriPos = tmpRg.Text.IndexOf(bigTitleIndex.ToString());
                            wdapp.Selection.MoveRight(ref miss, seriPos + bigTitleIndex.ToString().Length + 1, ref extendSel);
                            wdapp.Selection.Range.HighlightColorIndex = WdColorIndex.wdYellow;

                        }
                    }
                    // A repeated big number is not added again, so the small questions after it
                    // keep going into whichever group Last() returns.
                    if (!ScanScale.ContainsKey(bigTitleIndex))
                    {
                        ScanScale.Add(bigTitleIndex, new List<int> { });
                    }
                }
                else//小题 小题需要在有大题之后 ，且列表最后一个小题列表的最后一项之后
                {
                    if (ScanScale.Count == 0)
                    {
                        ScanScale.Add(0, new List<int> { });//无大题 默认添加一个大0题
                    }
                    // Within a group, each small number must be the previous one + 1.
                    if (ScanScale.Last().Value.Count != 0)//已添加大题， 且判断小题顺序
                    {
                        if (smTitleIndex != ScanScale.Last().Value.Last() + 1)
                        {
                            info = info + "第" + ScanScale.Last().Key + "大题" + smTitleIndex + "小题序号不连续\r\n";
                            seriPos = tmpRg.Text.IndexOf(smTitleIndex.ToString());
                            wdapp.Selection.MoveRight(ref miss, seriPos + smTitleIndex.ToString().Length + 1, ref extendSel);
                            wdapp.Selection.Range.HighlightColorIndex = WdColorIndex.wdYellow;
                        }
                    }
                    else//未添加大题
                    {
                        // The first small number of a group may be 1, or may carry on from the
                        // previous group's last. For example, a group ending at 5 lets the next
                        // start at 6, while 7 is reported.
                        if (smTitleIndex != 1)//首小题为1开始，不判断是否相隔
                        {
                            if (ScanScale.Count >= 2)//不在第一个大题0
                            {
                                if (ScanScale.ElementAt(ScanScale.Count - 2).Value.Count != 0 && ScanScale.ElementAt(ScanScale.Count - 2).Value.Last() + 1 != smTitleIndex)
                                {
                                    info = info + "第" + ScanScale.Last().Key + "大题" + smTitleIndex + "小题序号与上一大题最后一小题不连续\r\n";
                                    seriPos = tmpRg.Text.IndexOf(smTitleIndex.ToString());
                                    wdapp.Selection.MoveRight(ref miss, seriPos + smTitleIndex.ToString().Length + 1, ref extendSel);
                                    wdapp.Selection.Range.HighlightColorIndex = WdColorIndex.wdYellow;
                                }
                            }
                            //第一题不判断顺序
                            else if (ScanScale.Count == 1)
                            {
                                // With no earlier group to carry on from, any first small number
                                // other than 1 is reported.
                                info = info + "第1大题初始小题序号为" + smTitleIndex + "\r\n";
                                seriPos = tmpRg.Text.IndexOf(smTitleIndex.ToString());
                                wdapp.Selection.MoveRight(ref miss, seriPos + smTitleIndex.ToString().Length + 1, ref extendSel);
                                wdapp.Selection.Range.HighlightColorIndex = WdColorIndex.wdYellow;
                            }

                        }
                    }

                    // The number is recorded even when reported, so later checks compare against
                    // it.
                    ScanScale.Last().Value.Add(smTitleIndex);
                }


                i++;
            }
            if (ScanScale.Count() == 0 || (ScanScale.Count == 1 && ScanScale.First().Key == 0))
            {
                info = info + "试卷没有大题\r\n";
            }


            if (info != ("")) 
            {
                // The message panel is made visible and docked at the top only if it is hidden,
                // before RestoreEnv gets the collected text.
                if (!RibbonX.uc_Main.panel_msg.Visible)
                {
                    RibbonX.uc_Main.panel_msg.Visible = true;
                    RibbonX.uc_Main.panel_msg.Dock = DockStyle.Top;
                    RibbonX.uc_Main.panel_msg.SendToBack();
                    RibbonX.uc_Main.panel_Main.Refresh();
                }
                RestoreEnv(info, 1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 解析试卷获取大小题类型
        /// </summary>
        private TitInfo titOneInfo = new TitInfo();
        /// <summary>
        /// 小题类型
        /// </summary>
        private SubTitInfo subTit = new SubTitInfo();

        private bool ifSel = false;
        private bool ifJud = false;
        private bool ifAI = false;
        private bool ifOutline = false;
        private bool eachBlk = true;
        private bool typContain = false;

        /// <summary>
        /// Scratch offset of the number's digits within the paragraph text, reset before each
        /// highlight to size the MoveRight.
        /// </summary>
        private int seriPos = 0;
        #endregion

        private string infoText = "";
    }
}
