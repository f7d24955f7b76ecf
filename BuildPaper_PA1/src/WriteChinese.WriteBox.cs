using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    internal partial class WriteChinese
    {
        /// <summary>
        /// 识别默写区域：每道小题中用【】标出的答案即默写处。答案处加书签 blk_大题_小题_序号 并以黄色突出显示，
        /// 小题按答案个数拆分（RefreshBlanks）。可重复运行（重新扫描）。没有答案的小题使识别失败。
        /// </summary>
        public bool ChangeWrite()
        {
            try
            {
                // 每道小题（大题号.小题号）只取一次，已拆分的小题按原小题重新识别
                List<SubTitInfo> items = new List<SubTitInfo>();
                List<string> keys = new List<string>();
                foreach (SubTitInfo sub in StaticPara.subTitLst)
                {
                    if (sub.tit1tit2seri.StartsWith("0.")) continue;
                    if (StaticPara.TitInfoDict[sub.tit1seri].tit2scotag == 1) continue;   // 整体记分的大题由 InsertAll 生成
                    string key = sub.tit1seri + "." + sub.tit2seri.Split('.')[0];
                    if (keys.Contains(key)) continue;
                    keys.Add(key);
                    items.Add(sub);
                }

                for (int k = 0; k < items.Count; k++)
                {
                    SubTitInfo theSub = items[k];
                    string t2 = theSub.tit2seri.Split('.')[0];
                    string caseTopic = "tit2_" + theSub.tit1seri + "_" + t2;
                    if (!wddoc.Bookmarks.Exists(caseTopic)) continue;     // 大题内没有小题（占位小题）

                    // 小题范围：本小题书签至下一小题书签（或下一大题、文末）
                    Range itemRng = wddoc.Range();
                    SelectBM(caseTopic);
                    itemRng.Start = wdapp.Selection.Start;
                    string overTopic = "tit1_" + (theSub.tit1seri + 1);
                    if (k < items.Count - 1 && items[k + 1].tit1seri == theSub.tit1seri)
                    {
                        overTopic = "tit2_" + theSub.tit1seri + "_" + items[k + 1].tit2seri.Split('.')[0];
                    }
                    if (wddoc.Bookmarks.Exists(overTopic))
                    {
                        SelectBM(overTopic);
                        itemRng.End = wdapp.Selection.Start;
                    }
                    else
                    {
                        itemRng.End = wddoc.Content.End;
                    }

                    // 去掉上次识别的书签
                    string bkPrefix = "blk_" + theSub.tit1seri + "_" + t2 + "_";
                    List<string> oldBk = new List<string>();
                    foreach (Bookmark bk in wddoc.Bookmarks)
                    {
                        if (bk.Name.StartsWith(bkPrefix)) oldBk.Add(bk.Name);
                    }
                    foreach (string name in oldBk)
                    {
                        object bkName = name;
                        wddoc.Bookmarks.get_Item(ref bkName).Delete();
                    }

                    string text = itemRng.Text ?? "";
                    List<string> answers = new List<string>();
                    List<int> chars = new List<int>();
                    int p = text.IndexOf('【');
                    while (p > -1)
                    {
                        int q = text.IndexOf('】', p);
                        if (q < 0) break;
                        string ans = text.Substring(p + 1, q - p - 1).Trim();
                        Range ansRng = wddoc.Range();
                        ansRng.Start = itemRng.Start + p;
                        ansRng.End = itemRng.Start + q + 1;
                        answers.Add(ans);
                        chars.Add(ans.Split('\\').Max(a => a.Replace(" ", "").Length));
                        wddoc.Bookmarks.Add(bkPrefix + answers.Count, ansRng);
                        ansRng.HighlightColorIndex = WdColorIndex.wdYellow;
                        p = text.IndexOf('【', q);
                    }
                    if (answers.Count == 0)
                    {
                        ThisAddIn.log.WirteLog(MessageType.Error, "第" + theSub.tit1seri + "大题第" + t2 + "小题未设置答案", MethodBase.GetCurrentMethod().Name);
                        return false;
                    }

                    theSub.type = StaticPara.TitInfoDict[theSub.tit1seri].tit1type;
                    theSub.AIblanks = answers.Count;
                    theSub.AIanswer = new List<string[]> { answers.ToArray() };
                    theSub.blankstyle = chars.ToArray();
                    RefreshBlanks(theSub);
                    StaticPara.UpdateProBar();
                }
                StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);
                RibbonX.uc_Main.ucDataGrid.dGridView.DataSource = null;
                RibbonX.uc_Main.ucDataGrid.BindUpdate();
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// 在默写处（书签 topic）换上默写格：一格一字，共 AIchars 格，书签 tblAI_ 加题号
        /// </summary>
        private void InsertWriteBox(SubTitInfo subTit, string topic)
        {
            SelectBM(topic);
            wdapp.Selection.Text = "";
            wdapp.Selection.Range.HighlightColorIndex = WdColorIndex.wdAuto;
            wddoc.Bookmarks.Add(topic, wdapp.Selection.Range);
            InsertAIbox(subTit.tit1tit2seri, 0, subTit, wddoc);
        }

        /// <summary>
        /// 默写小题改为默写格（6005）或下划线（6010）后，重新生成该小题的作答处
        /// </summary>
        public void ChangeWriteBox(string tit1tit2seri)
        {
            try
            {
                wdapp.ScreenUpdating = false;
                SubTitInfo subTit = StaticPara.SubTitInfoDict[tit1tit2seri];
                string topic = "blk_" + subTit.tit1tit2seri.Replace(".", "_") + (subTit.tit2seri.Split('.').Count() == 1 ? "_1" : "");
                RemoveOriBox(tit1tit2seri, subTit.type);
                if (subTit.type == 6005)
                {
                    InsertWriteBox(subTit, topic);
                }
                else
                {
                    string theChar = "_______________";
                    for (int j = 0; j < subTit.AIanswer[0][0].Length - 8; j++) theChar += "__";
                    SelectBM(topic);
                    wdapp.Selection.Text = theChar; wddoc.Bookmarks.Add(topic, wdapp.Selection);
                    wdapp.Selection.ParagraphFormat.LineSpacing = 20;
                    wdapp.Selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                }
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Pass, "第" + tit1tit2seri + "小题作答区修改完成。", Color.Black);
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "第" + tit1tit2seri + "小题作答区修改出错。", Color.Black);
            }
            finally
            {
                wdapp.ScreenUpdating = true;
            }
        }

        /// <summary>
        /// 由题号键取得小题的大题序号和小题序号
        /// </summary>
        private void ScanSubtit(SubTitInfo subTit)
        {
            int tit1;
            string tit2;
            SplitTitseri(subTit.tit1tit2seri, out tit1, out tit2);
            subTit.tit1seri = tit1;
            subTit.tit2seri = tit2;
        }
    }
}
