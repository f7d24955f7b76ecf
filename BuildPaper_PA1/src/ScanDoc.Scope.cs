using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MSWord = Microsoft.Office.Interop.Word;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace BuildPaper_PA1
{
    partial class ScanDoc : BaseModule
    {
        /// <summary>
        /// 扫描时标出识别区域（空格、选项）所用的突出显示颜色
        /// </summary>
        private MSWord.WdColorIndex zoneMark = MSWord.WdColorIndex.wdBrightGreen;

        #region 小题范围
        /// <summary>
        /// 书签所在段落的起点；书签不存在时 -1
        /// </summary>
        private int ParaStart(MSWord.Document doc, params string[] names)
        {
            foreach (string n in names)
            {
                if (doc.Bookmarks.Exists(n))
                {
                    object name = n;
                    return doc.Bookmarks.get_Item(ref name).Range.Paragraphs[1].Range.Start;
                }
            }
            return -1;
        }

        /// <summary>
        /// 书签的起点；书签不存在时 -1
        /// </summary>
        private int BkStart(MSWord.Document doc, string n)
        {
            if (!doc.Bookmarks.Exists(n))
            {
                return -1;
            }
            object name = n;
            return doc.Bookmarks.get_Item(ref name).Range.Start;
        }

        /// <summary>
        /// 确定每个小题在文档中的范围（StaticPara.TitScopeRng）并加范围书签 Topic_：
        /// 二级小题从其题号（tit2_）所在段落起，到同一大题下一小题的题号段落、下一大题标题（tit1_）或文末之前；
        /// 三级小题从其 tit3_ 书签起到下一个同级小题之前，没有 tit3_ 书签时与所属二级小题相同。
        /// </summary>
        public bool InitGetTitScope(MSWord.Document doc)
        {
            try
            {
                StaticPara.TitScopeRng.Clear();
                int docEnd = doc.Content.End - 1;
                int endBk = BkStart(doc, "end");
                List<SubTitInfo> subs = StaticPara.subTitLst.Where(s => !s.tit1tit2seri.StartsWith("0.")).ToList();
                // 二级小题，按文档顺序
                List<string> parents = new List<string>();
                foreach (SubTitInfo s in subs)
                {
                    string p = s.tit1seri + "." + s.tit2seri.Split('.')[0];
                    if (!parents.Contains(p)) parents.Add(p);
                }
                Dictionary<string, int[]> span = new Dictionary<string, int[]>();
                for (int i = 0; i < parents.Count; i++)
                {
                    string[] t = parents[i].Split('.');
                    int start = ParaStart(doc, "tit2_" + t[0] + "_" + t[1]);
                    if (start < 0)
                    {
                        RestoreEnv("第" + t[0] + "大题第" + t[1] + "小题题号标记不存在，请重新扫描", 1);
                        return false;
                    }
                    int end = -1;
                    if (i + 1 < parents.Count)
                    {
                        string[] n = parents[i + 1].Split('.');
                        end = n[0] == t[0] ? ParaStart(doc, "tit2_" + n[0] + "_" + n[1]) : ParaStart(doc, "tit1_" + n[0], "tit1_" + n[0] + "_", "tit2_" + n[0] + "_" + n[1]);
                    }
                    else
                    {
                        end = ParaStart(doc, "tit1_" + (int.Parse(t[0]) + 1), "tit1_" + (int.Parse(t[0]) + 1) + "_");
                        if (end < 0) end = endBk > start ? endBk + 1 : docEnd + 1;
                    }
                    if (end <= start) end = docEnd + 1;
                    span[parents[i]] = new int[] { start, end - 1 };
                }
                foreach (string p in parents)
                {
                    SetScope(doc, p, span[p][0], span[p][1]);
                }
                // 三级小题
                foreach (SubTitInfo s in subs)
                {
                    string[] t2 = s.tit2seri.Split('.');
                    if (t2.Length < 2)
                    {
                        continue;
                    }
                    string p = s.tit1seri + "." + t2[0];
                    int start = BkStart(doc, "tit3_" + s.tit1seri + "_" + t2[0] + "d" + t2[1]);
                    int end = span[p][1];
                    if (start < 0 || start < span[p][0] || start > end)
                    {
                        SetScope(doc, s.tit1tit2seri, span[p][0], span[p][1]);
                        continue;
                    }
                    int next = BkStart(doc, "tit3_" + s.tit1seri + "_" + t2[0] + "d" + (int.Parse(t2[1]) + 1));
                    if (next > start && next <= end)
                    {
                        end = next - 1;
                    }
                    SetScope(doc, s.tit1tit2seri, start, end);
                }
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "获取题目范围出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// 记下小题范围，并加（或移动）范围书签 Topic_大题d小题
        /// </summary>
        private void SetScope(MSWord.Document doc, string key, int start, int end)
        {
            MSWord.Range rng = doc.Range(start, end);
            StaticPara.TitScopeRng[key] = rng;
            object r = rng;
            doc.Bookmarks.Add("Topic_" + key.Replace('.', 'd'), ref r);
        }

        /// <summary>
        /// 范围在版面上的位置串：" 块数 页 x1 y1 x2 y2 …"，页从0起，坐标为页面上 100 dpi 的像素（磅 × 100/72）。
        /// 跨页时每页一块：首页从起点所在行起，末页到终点所在行的行底，其间各页取整个版心。
        /// </summary>
        private string ScopeStr(MSWord.Document doc, MSWord.Range rng)
        {
            float k = 100f / 72f;
            MSWord.Range s = doc.Range(rng.Start, rng.Start);
            MSWord.Range e = doc.Range(rng.End, rng.End);
            int ps = Convert.ToInt32(s.Information[MSWord.WdInformation.wdActiveEndPageNumber]) - 1;
            int pe = Convert.ToInt32(e.Information[MSWord.WdInformation.wdActiveEndPageNumber]) - 1;
            float ys = Convert.ToSingle(s.Information[MSWord.WdInformation.wdVerticalPositionRelativeToPage]);
            float ye = Convert.ToSingle(e.Information[MSWord.WdInformation.wdVerticalPositionRelativeToPage]) + e.ParagraphFormat.LineSpacing;
            MSWord.PageSetup ps0 = doc.PageSetup;
            float left = ps0.LeftMargin, right = ps0.PageWidth - ps0.RightMargin;
            float top = ps0.TopMargin, bottom = ps0.PageHeight - ps0.BottomMargin;
            if (pe < ps) pe = ps;
            string str = " " + (pe - ps + 1);
            for (int p = ps; p <= pe; p++)
            {
                float y1 = p == ps ? ys : top;
                float y2 = p == pe ? Math.Min(ye, ps0.PageHeight) : bottom;
                if (y2 <= y1) y2 = y1 + e.ParagraphFormat.LineSpacing;
                str += " " + p + " " + (int)(left * k) + " " + (int)(y1 * k) + " " + (int)(right * k) + " " + (int)(y2 * k);
            }
            return str;
        }

        /// <summary>
        /// 重新取得小题范围。ctl：1 只定范围（TitScopeRng，按范围书签 Topic_ 刷新，没有时按题号重定），2 只算位置串（TitScopeStr），3 两者。
        /// 成功返回 true。
        /// </summary>
        public bool GetTitScopeNew(MSWord.Document doc, int ctl)
        {
            try
            {
                if ((ctl & 1) != 0 || StaticPara.TitScopeRng.Count == 0)
                {
                    // 已有范围书签 Topic_（扫描时加，调整范围后随之更新）时按书签取，保留调整过的范围；否则按题号重定
                    bool marked = false;
                    foreach (string key in StaticPara.TitScopeRng.Keys.ToList())
                    {
                        string bk = "Topic_" + key.Replace('.', 'd');
                        if (doc.Bookmarks.Exists(bk))
                        {
                            object name = bk;
                            StaticPara.TitScopeRng[key] = doc.Bookmarks.get_Item(ref name).Range;
                            marked = true;
                        }
                    }
                    if (!marked && !InitGetTitScope(doc))
                    {
                        return false;
                    }
                }
                if ((ctl & 2) != 0)
                {
                    StaticPara.TitScopeStr.Clear();
                    foreach (KeyValuePair<string, MSWord.Range> item in StaticPara.TitScopeRng)
                    {
                        StaticPara.TitScopeStr[item.Key] = ScopeStr(doc, item.Value);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "获取题目位置出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// 同 GetTitScopeNew，不返回结果（失败已记入日志）
        /// </summary>
        public void GetTitScope(MSWord.Document doc, int ctl)
        {
            GetTitScopeNew(doc, ctl);
        }

        /// <summary>
        /// 调整小题范围之后：按现有范围（TitScopeRng）重算位置串，并记下每个大题题干（标题到第一小题之前）的位置串 StaticPara.TitStemSco。
        /// </summary>
        public void GetTitStemScope(MSWord.Document doc)
        {
            try
            {
                StaticPara.TitScopeStr.Clear();
                foreach (KeyValuePair<string, MSWord.Range> item in StaticPara.TitScopeRng)
                {
                    StaticPara.TitScopeStr[item.Key] = ScopeStr(doc, item.Value);
                }
                StaticPara.TitStemSco.Clear();
                foreach (int t1 in StaticPara.TitInfoDict.Keys)
                {
                    int start = ParaStart(doc, "tit1_" + t1, "tit1_" + t1 + "_");
                    if (start < 0)
                    {
                        continue;
                    }
                    int first = StaticPara.TitScopeRng.Where(r => r.Key.StartsWith(t1 + ".")).Select(r => r.Value.Start).DefaultIfEmpty(-1).Min();
                    int end = first > start ? first - 1 : doc.Range(start, start).Paragraphs[1].Range.End - 1;
                    StaticPara.TitStemSco[t1] = ScopeStr(doc, doc.Range(start, end));
                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "获取题干范围出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Open XML 段落
        /// <summary>
        /// 段落是否以大题序号开头（如“三、”），按段首文字判断：prefix 加上段中各文字块，去掉段首空白与域标记后，
        /// 返回 titNum 中从 expectedIdx 起的序号，不是大题时 -1。带下划线的文字（填空横线）不算。
        /// </summary>
        public int GetTitOneNumOxml(W.Paragraph para, string prefix, int expectedIdx)
        {
            string paratemp = prefix;
            foreach (var child in para.ChildElements)
            {
                if (child.LocalName != "r")
                {
                    continue;
                }
                W.Run run = (W.Run)child;
                if (run.RunProperties != null && run.RunProperties.Underline != null && paratemp.Trim() == "")
                {
                    return -1;
                }
                foreach (var t in run.ChildElements)
                {
                    if (t.LocalName == "t")
                    {
                        paratemp += t.InnerText;
                    }
                }
                paratemp = paratemp.TrimStart().TrimStart('\u0015').TrimStart('\u0002').TrimStart('\u0019');
                if (paratemp.Length > 6) break;
            }
            if (paratemp == "")
            {
                return -1;
            }
            return GetTitOneNum(paratemp, expectedIdx);
        }
        #endregion

        #region 书签
        /// <summary>
        /// 小题范围（书签 bkmk）内是否有彩色（非自动、非黑色）文字：有则提示并返回 1，没有返回 0。
        /// </summary>
        public int ScanBkMk(string titseri, string bkmk, MSWord.Document doc)
        {
            if (!doc.Bookmarks.Exists(bkmk))
            {
                return 0;
            }
            object name = bkmk;
            MSWord.Range rng = doc.Bookmarks.get_Item(ref name).Range;
            foreach (MSWord.Range w in rng.Words)
            {
                MSWord.WdColor c = w.Font.Color;
                if (c != MSWord.WdColor.wdColorAutomatic && c != MSWord.WdColor.wdColorBlack && (w.Text ?? "").Trim() != "")
                {
                    w.Select();
                    RestoreEnv("第" + titseri.Split('.')[0] + "大题第" + titseri.Split('.')[1] + "小题中有彩色文字“" + w.Text.Trim() + "”，请改为黑色后重试", 1);
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// 删除文档中全部书签（重新扫描前）
        /// </summary>
        private void RemoveAllBkMk()
        {
            List<MSWord.Bookmark> all = new List<MSWord.Bookmark>();
            foreach (MSWord.Bookmark bk in wddoc.Bookmarks)
            {
                all.Add(bk);
            }
            foreach (MSWord.Bookmark bk in all)
            {
                bk.Delete();
            }
        }

        /// <summary>
        /// 所选空格所在段落：ctl 为 1 时取消标点溢出边界与西文单词中间断行，使空格横线不被拆开；否则恢复。
        /// </summary>
        private void NoHanging(int ctl)
        {
            int v = ctl == 1 ? 0 : -1;
            wdapp.Selection.ParagraphFormat.HangingPunctuation = v;
            wdapp.Selection.ParagraphFormat.WordWrap = v;
        }
        #endregion
    }
}
