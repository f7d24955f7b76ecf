using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    public partial class RefreshTitInfo : BaseModule
    {
        /// <summary>
        /// 重排一个小题：小题所在的大题按新数据删去旧版面后重建（ReFormatWord 修改方式）。
        /// 解答题在重建前先保存原作答区内容，重建时由 ReadOldCalc 填回。
        /// </summary>
        public void ReformatT2(string tit1tit2seri, int oldSty, int titSty, int ctl)
        {
            int tit1 = int.Parse(tit1tit2seri.Split('.')[0]);
            ThisAddIn.log.WirteLog(MessageType.Pass, "重排小题" + tit1tit2seri + "：" + oldSty + "→" + titSty, MethodBase.GetCurrentMethod().Name);
            foreach (SubTitInfo sub in FindSubTitList(tit1, false).Values)
            {
                if (s_Between(sub.type, 4000, 6000) || s_Between(sub.oritype, 4000, 6000))
                {
                    SaveOldCalc(sub);
                }
            }
            ReFormatWord(tit1, ctl == 3 ? 3 : 1, StaticPara.TitInfoDict[tit1].tit1type);
        }

        /// <summary>
        /// 大题标题所在的范围：标题内容控件 "TitN"，否则标题书签（tit1_N_ / tit1_N）所在段落（不含段落标记）
        /// </summary>
        private Word.Range Tit1NameRange(int tit1num)
        {
            foreach (Word.ContentControl cc in wddoc.ContentControls)
            {
                if (cc.Title == "Tit" + tit1num)
                {
                    return cc.Range;
                }
            }
            foreach (string bk in new[] { "tit1_" + tit1num + "_", "tit1_" + tit1num })
            {
                if (wddoc.Bookmarks.Exists(bk))
                {
                    object name = bk;
                    Word.Range para = wddoc.Bookmarks.get_Item(ref name).Range.Paragraphs[1].Range;
                    return wddoc.Range(para.Start, para.End - 1);
                }
            }
            return null;
        }

        /// <summary>
        /// 大题标题中的总分改为 score：替换“（共X分）”，没有时在标题后加上。
        /// </summary>
        public void UpdateWordNumSco(int tit1num, float score)
        {
            try
            {
                Word.Range rng = Tit1NameRange(tit1num);
                if (rng == null)
                {
                    return;
                }
                string text = rng.Text ?? "";
                string newSco = "（共" + score + "分）";
                Match m = Regex.Match(text, "[（(]共[0-9.]*分[）)]");
                if (m.Success)
                {
                    if (m.Value != newSco)
                    {
                        wddoc.Range(rng.Start + m.Index, rng.Start + m.Index + m.Length).Text = newSco;
                    }
                }
                else
                {
                    rng.InsertAfter(newSco);
                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "更新第" + tit1num + "大题分数出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 不显示大题分数时：去掉大题标题中的“（共X分）”，标题内容控件保持锁定。
        /// </summary>
        public void LockTit1Name(int tit1num)
        {
            try
            {
                Word.Range rng = Tit1NameRange(tit1num);
                if (rng == null)
                {
                    return;
                }
                Match m = Regex.Match(rng.Text ?? "", "[（(]共[0-9.]*分[）)]");
                if (m.Success)
                {
                    wddoc.Range(rng.Start + m.Index, rng.Start + m.Index + m.Length).Text = "";
                }
                foreach (Word.ContentControl cc in wddoc.ContentControls)
                {
                    if (cc.Title == "Tit" + tit1num)
                    {
                        cc.LockContentControl = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "锁定第" + tit1num + "大题标题出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 锁定答题卡上小题的判分格：书签 j_大题_小题（多行判分为 j_大题_小题_k）所在范围加锁定的组合内容控件。
        /// </summary>
        public void LookCardSco(SubTitInfo si)
        {
            if (si.tit1tit2seri.StartsWith("0."))
            {
                return;
            }
            string bk = "j_" + si.tit1seri + "_" + si.tit2seri.Replace('.', 'd');
            List<string> names = new List<string> { bk };
            if (si.mutilscoreLst != null)
            {
                for (int k = 0; k < si.mutilscoreLst.Count; k++)
                {
                    names.Add(bk + "_" + k);
                }
            }
            foreach (string n in names)
            {
                if (!wddoc.Bookmarks.Exists(n))
                {
                    continue;
                }
                try
                {
                    object name = n;
                    Word.Range rng = wddoc.Bookmarks.get_Item(ref name).Range;
                    if (rng.ContentControls.Count == 0)
                    {
                        rng.ContentControls.Add(Word.WdContentControlType.wdContentControlGroup).LockContentControl = true;
                    }
                }
                catch (Exception ex)
                {
                    ThisAddIn.log.WirteLog(MessageType.Error, n + "判分格锁定出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// 答题卡上小题的范围：该小题各书签（题号 tit1_、表格 form_、作答区 scope_start_/scope_end_、
        /// 判分 j_、步进 stpend_、AIPOS_、作文 Article_、SAT_MATH_）所覆盖的整段。
        /// 只有一个位置书签且在表格中时为题号格到最后一个选项格；没有任何书签时为所在大题的表格或标题。
        /// </summary>
        public Word.Range selTit2Range(string tit1tit2seri, int type)
        {
            string[] t = tit1tit2seri.Split('.');
            string key = t[0] + "_" + string.Join("d", t.Skip(1));
            string[] prefixes = { "tit1_", "form_", "scope_start_", "scope_end_", "j_", "stpend_", "AIPOS_", "Article_", "SAT_MATH_" };
            int start = -1, end = -1;
            foreach (Word.Bookmark bk in wddoc.Bookmarks)
            {
                string n = bk.Name;
                bool mine = prefixes.Any(p => n == p + key || (n.StartsWith(p + key + "_") && (p == "j_" || s_Between(type, 4000, 6000))));
                if (!mine)
                {
                    continue;
                }
                Word.Range r = bk.Range;
                if (start < 0 || r.Start < start) start = r.Start;
                if (end < 0 || r.End > end) end = r.End;
            }
            if (start < 0)
            {
                foreach (string bk in new[] { "form_" + t[0] + "_", "tit1_" + t[0] + "_" })
                {
                    if (wddoc.Bookmarks.Exists(bk))
                    {
                        object name = bk;
                        return wddoc.Bookmarks.get_Item(ref name).Range;
                    }
                }
                return wddoc.Range(0, 0);
            }
            Word.Range rng = wddoc.Range(start, end);
            // 只有一个位置书签（选择题的 j_ 在第一个选项格）且在表格中时，取题号格到最后一个选项格
            if (start == end && rng.Tables.Count > 0)
            {
                int count = StaticPara.SubTitInfoDict.ContainsKey(tit1tit2seri) ? Math.Max(StaticPara.SubTitInfoDict[tit1tit2seri].selcount, 1) : 1;
                foreach (Word.Row row in rng.Tables[1].Rows)
                {
                    List<Word.Cell> cells = row.Cells.Cast<Word.Cell>().ToList();
                    int k = cells.FindIndex(c => start >= c.Range.Start && start <= c.Range.End);
                    if (k > -1)
                    {
                        return wddoc.Range(cells[Math.Max(k - 1, 0)].Range.Start, cells[Math.Min(k + count - 1, cells.Count - 1)].Range.End);
                    }
                }
            }
            return rng;
        }

        /// <summary>
        /// 第 tit1num 大题原版面的终点：下一大题标题所在段落之前，否则 end 书签或文末
        /// </summary>
        private int OriEnd(int tit1num, int start)
        {
            Word.Range next = Tit1NameRange(tit1num + 1);
            if (next != null && next.Start > start)
            {
                return next.Paragraphs[1].Range.Start;
            }
            if (wddoc.Bookmarks.Exists("end"))
            {
                object e = "end";
                int endBk = wddoc.Bookmarks.get_Item(ref e).Range.Start;
                if (endBk > start) return endBk;
            }
            return Math.Max(start, wddoc.Content.End - 1);
        }

        /// <summary>
        /// 删去第 tit1num 大题原有的版面：从其标题所在段落起，到下一大题标题（或 end 书签、文末）之前；
        /// 其中的内容控件先解锁。光标停在删去处，新版面从这里插入。
        /// </summary>
        public void DeleteOri(int tit1num, int titsty)
        {
            try
            {
                int start = -1;
                Word.Range head = Tit1NameRange(tit1num);
                if (head != null)
                {
                    start = head.Paragraphs[1].Range.Start;
                    // 标题紧接在上一大题的表格之后时，段首落在表格内，只从标题起删
                    if (Convert.ToBoolean(wddoc.Range(start, start).Information[Word.WdInformation.wdWithInTable]))
                    {
                        start = head.Start;
                    }
                }
                else if (wddoc.Bookmarks.Exists("form_" + tit1num + "_"))
                {
                    object f = "form_" + tit1num + "_";
                    start = wddoc.Bookmarks.get_Item(ref f).Range.Start;
                }
                if (start < 0)
                {
                    ThisAddIn.log.WirteLog(MessageType.Pass, "第" + tit1num + "大题（题型" + titsty + "）无原版面", MethodBase.GetCurrentMethod().Name);
                    return;
                }
                Word.Range rng = wddoc.Range(start, OriEnd(tit1num, start));
                foreach (Word.ContentControl cc in rng.ContentControls)
                {
                    cc.LockContentControl = false;
                    cc.LockContents = false;
                }
                // 整张表格先删去，其余文字再删
                foreach (Word.Table t in rng.Tables.Cast<Word.Table>().ToList())
                {
                    if (t.Range.Start >= rng.Start && t.Range.End <= rng.End)
                    {
                        t.Delete();
                    }
                }
                wddoc.Range(start, OriEnd(tit1num, start)).Delete();
                wddoc.Range(start, start).Select();
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "删除第" + tit1num + "大题原版面出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 把 SaveOldCalc 保存的原作答区内容（{saveFolder}\Sub\{qrID}_{题号}_old.doc，Word XML）填回表格最后一行。
        /// 有保存内容并已填回时返回 true。
        /// </summary>
        public bool ReadOldCalc(SubTitInfo theSub, Word.Table table)
        {
            string filepath = StaticPara.saveFolder + @"\Sub\" + StaticPara.qrID + "_" + theSub.tit1tit2seri + "_old.doc";
            if (!File.Exists(filepath))
            {
                return false;
            }
            try
            {
                string xml = File.ReadAllText(filepath);
                if (xml.Trim() == "")
                {
                    return false;
                }
                Word.Range cell = table.Rows[table.Rows.Count].Cells[1].Range;
                Word.Range rng = wddoc.Range(cell.Start, cell.End - 1);
                rng.InsertXML(xml);
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, theSub.tit1tit2seri + "读取原作答内容出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// 在单元格内插入汉字书写格：一行 chars 个方格（每格 0.5 cm × 0.6 cm），
        /// 首格加书签 tblAI_大题d小题，供人工智能识别框格定位。
        /// </summary>
        public void InsertCNChar(Word.Range cellRange, string tit1tit2, int chars)
        {
            if (chars <= 0)
            {
                return;
            }
            Word.Range at = wddoc.Range(cellRange.Start, cellRange.Start);
            Word.Table grid = wddoc.Tables.Add(at, 1, chars);
            grid.AllowAutoFit = false;
            grid.Borders.OutsideLineStyle = Word.WdLineStyle.wdLineStyleSingle;
            grid.Borders.InsideLineStyle = Word.WdLineStyle.wdLineStyleSingle;
            grid.Borders.OutsideColor = Word.WdColor.wdColorBlack;
            grid.Borders.InsideColor = Word.WdColor.wdColorBlack;
            grid.Columns.Width = wdapp.CentimetersToPoints(0.5f);
            grid.Rows.HeightRule = Word.WdRowHeightRule.wdRowHeightExactly;
            grid.Rows.Height = wdapp.CentimetersToPoints(0.6f);
            string[] t = tit1tit2.Split('_');
            string name = "tblAI_" + t[0] + "d" + t[1].Replace('.', 'd');
            wddoc.Bookmarks.Add(name, grid.Cell(1, 1).Range);
            grid.Cell(1, chars).Range.Select();
        }
    }
}
