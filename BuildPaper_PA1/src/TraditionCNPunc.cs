using System.Collections.Generic;
using System.Linq;
using System.Text;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 文言文断句（穿孔本，题型 6001）：试卷中每道小题是带标点的文言文，
    /// ScanPuncDoc 识别大题与小题，InsertPt 去掉标点并在每个字后插入一个填涂点。
    /// 填涂点书签 b_组_序号_分值_字（组即小题号，'.' 写作 d，'-' 写作 m）：原文此处有标点为 1 分，否则为 -1 分。
    /// </summary>
    public class TraditionCNPunc : BaseModule
    {
        /// <summary>填涂点</summary>
        private const string PtChar = "□";

        private static bool IsHan(char c)
        {
            return (c >= 0x4E00 && c <= 0x9FFF) || (c >= 0x3400 && c <= 0x4DBF);
        }

        private static bool IsPunc(char c)
        {
            return char.IsPunctuation(c) || "，。；？！：、‘’“”《》（）…—".IndexOf(c) > -1;
        }

        /// <summary>
        /// 段落开头的小题号（1-3 位数字加分隔符）：返回题号，没有为 0；len 为题号与分隔符的长度
        /// </summary>
        private static int ItemNum(string text, out int len)
        {
            int n;
            for (len = 1; len <= 3; len++)
            {
                if (text.Length > len && isNumeric(text.Substring(0, len), out n) && n.ToString().Length == len && SepratorChar.IndexOf(text[len]) > -1)
                {
                    len++;
                    return n;
                }
            }
            len = 0;
            return 0;
        }

        /// <summary>
        /// 扫描文档：大题"一、…"（没有时为"一、断句"），小题"1."…；每道小题记为 6001 题，分数为原文标点处的个数，
        /// 格数（selcount）为字数。书签：tit1_N（大题行末）、Topic_NdM（小题段落）、tit2_N_M（小题段首，小题范围由此取得）、end（文末）。总分记入 StaticPara.fullMark。返回空串或出错信息（操作提示由 PuncHandling 接上）
        /// </summary>
        public string ScanPuncDoc()
        {
            RefreshWord();
            StaticPara.subTitLst.Clear();
            StaticPara.SubTitInfoDict.Clear();
            StaticPara.TitInfoDict.Clear();
            TitInfo tit = null;
            int t2 = 0;
            int count = wddoc.Paragraphs.Count;
            for (int i = 1; i <= count; i++)
            {
                Word.Range pr = wddoc.Paragraphs[i].Range;
                string text = pr.Text.Replace("\r", "").Replace("\a", "").Trim();
                if (text == "") continue;
                int h = GetTitOneNum(text, tit == null ? 0 : tit.tit1seri);
                if (h > -1 && text.Length > 3)
                {
                    if (h != (tit == null ? 0 : tit.tit1seri))
                    {
                        return "第" + ((tit == null ? 0 : tit.tit1seri) + 1) + "大题序号不连续";
                    }
                    tit = AddSection(h + 1, text);
                    t2 = 0;
                    pr.Select();
                    wdapp.Selection.EndKey();
                    InsertBkMk("tit1_" + tit.tit1seri, wddoc);
                    continue;
                }
                int len;
                int n = ItemNum(text, out len);
                if (n == 0) continue;
                if (tit == null) tit = AddSection(1, titChineseSeq(1) + "、断句");
                if (n != t2 + 1)
                {
                    return "第" + tit.tit1seri + "大题，第" + t2 + "小题之后小题序号不连续";
                }
                t2 = n;
                string body = text.Substring(len);
                int chars = 0, breaks = 0;
                for (int j = 0; j < body.Length; j++)
                {
                    if (!IsHan(body[j])) continue;
                    chars++;
                    int k = j + 1;
                    while (k < body.Length && char.IsWhiteSpace(body[k])) k++;
                    if (k < body.Length && IsPunc(body[k])) breaks++;
                }
                if (breaks == 0)
                {
                    return "第" + tit.tit1seri + "大题，第" + n + "小题中没有标点，无法确定断句位置";
                }
                SubTitInfo sub = new SubTitInfo();
                InitSubTitInfo(sub, tit.tit1seri, n.ToString(), breaks.ToString(), "1", 6001);
                sub.selcount = chars;
                StaticPara.subTitLst.Add(sub);
                StaticPara.SubTitInfoDict.Add(sub.tit1tit2seri, sub);
                tit.tit2nums++;
                tit.totscores += breaks;
                StaticPara.SubTitInfoDict["0." + tit.tit1seri].score = tit.totscores.ToString();
                wddoc.Bookmarks.Add("Topic_" + sub.tit1tit2seri.Replace('.', 'd'), pr);
                wddoc.Bookmarks.Add("tit2_" + tit.tit1seri + "_" + n, wddoc.Range(pr.Start, pr.Start));
            }
            if (!StaticPara.subTitLst.Any(s => s.type == 6001))
            {
                return "没有找到断句小题。小题样式示例“1.学而时习之，不亦说乎？”";
            }
            wdapp.Selection.EndKey(Word.WdUnits.wdStory);
            InsertBkMk("end", wddoc);
            StaticPara.fullMark = StaticPara.TitInfoDict.Values.Sum(t => t.totscores);   // 没有分数表格，总分在此得出
            return "";
        }

        private TitInfo AddSection(int tit1seri, string name)
        {
            TitInfo tit = new TitInfo() { tit1seri = tit1seri, tit1type = 6001 };
            StaticPara.TitInfoDict.Add(tit1seri, tit);
            SubTitInfo head = new SubTitInfo();
            InitSubTitInfo(head, tit);
            head.tit1name = name;
            StaticPara.subTitLst.Add(head);
            StaticPara.SubTitInfoDict.Add(head.tit1tit2seri, head);
            return tit;
        }

        /// <summary>
        /// 在试卷开头插入卷头（二维码、学号），然后每道断句小题：去掉标点，每个字后插入填涂点并加书签 b_组_序号_分值_字。返回空串或出错信息
        /// </summary>
        public string InsertPt()
        {
            RefreshWord();
            wdapp.Selection.HomeKey(Word.WdUnits.wdStory);   // 卷头在试卷开头
            Insert4StuNum(StaticPara.docName, StaticPara.saveFolder + "qr0.png", StaticPara.stuNums, 0, wddoc);
            int group = 0;
            foreach (SubTitInfo sub in StaticPara.subTitLst.Where(s => s.type == 6001 && !s.tit1tit2seri.StartsWith("0.")).ToList())
            {
                group++;
                string bm = "Topic_" + sub.tit1tit2seri.Replace('.', 'd');
                if (!wddoc.Bookmarks.Exists(bm))
                {
                    return "第" + sub.tit1tit2seri + "小题范围书签不存在";
                }
                object name = bm;
                Word.Range pr = wddoc.Bookmarks.get_Item(ref name).Range;
                string text = pr.Text.TrimEnd('\r', '\a');
                int lead = text.Length - text.TrimStart().Length;
                int len;
                ItemNum(text.Substring(lead), out len);
                int bodyStart = pr.Start + lead + len;
                string body = text.Substring(lead + len);

                // 新文字：字后跟填涂点，标点与空白去掉
                StringBuilder sb = new StringBuilder();
                List<int> ptOffsets = new List<int>();
                List<string> ptNames = new List<string>();
                for (int j = 0; j < body.Length; j++)
                {
                    char c = body[j];
                    if (IsHan(c))
                    {
                        int k = j + 1;
                        while (k < body.Length && char.IsWhiteSpace(body[k])) k++;
                        bool brk = k < body.Length && IsPunc(body[k]);
                        sb.Append(c);
                        ptOffsets.Add(sb.Length);
                        sb.Append(PtChar);
                        ptNames.Add(string.Format("b_{0:D3}_{1:D4}_{2}_{3}", group, ptOffsets.Count, brk ? "1" : "m1", c));
                    }
                    else if (!IsPunc(c) && !char.IsWhiteSpace(c))
                    {
                        sb.Append(c);
                    }
                }
                Word.Range br = wddoc.Range();
                br.Start = bodyStart;
                br.End = bodyStart + body.Length;
                br.Text = sb.ToString();
                for (int p = 0; p < ptOffsets.Count; p++)
                {
                    Word.Range pt = wddoc.Range();
                    pt.Start = bodyStart + ptOffsets[p];
                    pt.End = pt.Start + 1;
                    pt.Font.Size = 7;
                    wddoc.Bookmarks.Add(ptNames[p], pt);
                }
                Word.Range all = wddoc.Range();
                all.Start = pr.Start;
                all.End = bodyStart + sb.Length;
                wddoc.Bookmarks.Add(bm, all);
            }
            return "";
        }
    }
}
