using System;
using System.Linq;
using System.Reflection;
using wd = Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    partial class InsertScoreCell
    {
        /// <summary>
        /// 判分格与选项标签的文字颜色
        /// </summary>
        wd.WdColor insertColor = wd.WdColor.wdColorBlack;

        /// <summary>
        /// 为全部小题插入判分格（跳过大题表头 "0.N"），进度条随之前进。
        /// </summary>
        public bool InsertCellsFlow()
        {
            bool ret = true;
            wdapp.ScreenUpdating = false;
            RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Remind, "插入判分格 . . .", System.Drawing.Color.Black);
            foreach (string tit in StaticPara.SubTitInfoDict.Keys.ToList())
            {
                if (tit.StartsWith("0."))
                {
                    continue;
                }
                if (!InsertCellsAction(tit))
                {
                    ret = false;
                }
                StaticPara.UpdateProBar();
            }
            wdapp.ScreenUpdating = true;
            return ret;
        }

        /// <summary>
        /// 为一个小题插入判分格。"0.N" 表示整个大题：对该大题的每个小题插入。
        /// 自动识别的选择题只整理选项标签；其余要判分格的题在题号处插入判分格（Insert4Blank）；
        /// 解答题在人工智能批改时另加识别框。
        /// </summary>
        public bool InsertCellsAction(string tit)
        {
            if (tit.StartsWith("0."))
            {
                bool all = true;
                foreach (string sub in reftit.FindSubTitList(int.Parse(tit.Split('.')[1]), false).Keys)
                {
                    all = InsertCellsAction(sub) && all;
                }
                return all;
            }
            if (!StaticPara.SubTitInfoDict.ContainsKey(tit))
            {
                return false;
            }
            SubTitInfo temptit = StaticPara.SubTitInfoDict[tit];
            TitInfo titinfo = StaticPara.TitInfoDict[temptit.tit1seri];
            string[] t2 = temptit.tit2seri.Split('.');
            // 题号书签：二级 tit2_1_3，三级 tit3_1_3d1；判分格书签 j_1_3 / j_1_3d1
            string oriBkmk = t2.Length > 1 ? "tit3_" + temptit.tit1seri + "_" + t2[0] + "d" + t2[1] : "tit2_" + temptit.tit1seri + "_" + t2[0];
            string bkmk = "j_" + temptit.tit1seri + "_" + temptit.tit2seri.Replace('.', 'd');
            try
            {
                if (s_Between(temptit.type, 3000, 4000) && StaticPara.SelectionMode == "auto")
                {
                    if (StaticPara.TitScopeRng.ContainsKey(tit))
                    {
                        StaticPara.TitScopeRng[tit].Select();
                        wdapp.Selection.Collapse();
                    }
                    return Insert4Sel(bkmk, new float[0]);
                }
                if (StaticPara.MarkingStyle == "Online")
                {
                    return true;
                }
                // 与卷面坐标（ScanCardDoc）的读法一致：填空题有判分标记时、手动选择题有判分标记时、自动判断题、
                // 其余题型（解答题等）都有判分格；无判分格的填空题与选择题按空格横线与括号判分
                bool cells;
                if (s_Between(temptit.type, 1000, 2000))
                {
                    cells = titinfo.tit2scotag != 0 && temptit.subscotag != 0;
                }
                else if (s_Between(temptit.type, 2000, 4000))
                {
                    cells = StaticPara.SelectionMode == "auto" || titinfo.tit2scotag != 0 || titinfo.tit1type == 8001;
                }
                else
                {
                    cells = true;
                }
                if (cells)
                {
                    if (!wddoc.Bookmarks.Exists(oriBkmk))
                    {
                        oriBkmk = "tit2_" + temptit.tit1seri + "_" + t2[0];
                    }
                    // 光标放在题号所在段落的段首之后，Insert4Blank 由此回到段首或行尾定位判分格
                    object bk = oriBkmk;
                    wd.Range para = wddoc.Bookmarks.get_Item(ref bk).Range.Paragraphs[1].Range;
                    int pos = Math.Max(para.Start, Math.Min(para.Start + 1, para.End - 1));
                    wddoc.Range(pos, pos).Select();
                    Insert4Blank(oriBkmk, bkmk, temptit);
                }
                // 4101 的识别框由 Insert4Blank 加；其余解答题在人工智能批改时加在题目之后
                if (s_Between(temptit.type, 4000, 6000) && temptit.type != 4101)
                {
                    SaveScoresInsertAIBox(temptit);
                }
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, tit + "插入判分格出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                StaticPara.infotxt += "第" + temptit.tit1seri + "大题，第" + temptit.tit2seri + "小题判分格插入出错。\r\n";
                return false;
            }
        }

        /// <summary>
        /// 去掉一个小题已插入的内容：判分格文本框（tb_…，连同其锁定的内容控件）与书签 j_…；
        /// 选择题的 "[ A ]" 选项标签还原为 " A."，以便重新插入：单题重排（restoreSel 为真）由 InsertCellsAction 插入，
        /// 整卷重建（为假）由 ReObjectiveScan 重新识别选项、InsertCellsFlow 插入，两者都要原样的选项标签。
        /// </summary>
        public bool RemoveFormatted(string tit, bool restoreSel)
        {
            try
            {
                if (tit.StartsWith("0.") || !StaticPara.SubTitInfoDict.ContainsKey(tit))
                {
                    return true;
                }
                SubTitInfo temptit = StaticPara.SubTitInfoDict[tit];
                string tit2d = temptit.tit2seri.Replace('.', 'd');
                string bkmk = "j_" + temptit.tit1seri + "_" + tit2d;
                string shpName = "tb_" + temptit.tit1seri + "." + tit2d;

                if (wddoc.Bookmarks.Exists(bkmk))
                {
                    object name = bkmk;
                    wd.Range brng = wddoc.Bookmarks.get_Item(ref name).Range;
                    foreach (wd.ContentControl cc in brng.ContentControls.Cast<wd.ContentControl>().ToList())
                    {
                        cc.LockContentControl = false;
                        cc.Delete(false);
                    }
                    // 剪切粘贴后成为嵌入对象的判分格：书签在它的文字里，位置与它相同（相差文本框内边距）
                    float bx = Convert.ToSingle(brng.Information[wd.WdInformation.wdHorizontalPositionRelativeToPage]);
                    float by = Convert.ToSingle(brng.Information[wd.WdInformation.wdVerticalPositionRelativeToPage]);
                    int bp = Convert.ToInt32(brng.Information[wd.WdInformation.wdActiveEndPageNumber]);
                    foreach (wd.InlineShape ish in wddoc.InlineShapes.Cast<wd.InlineShape>().ToList())
                    {
                        wd.Range ir = ish.Range;
                        if (Convert.ToInt32(ir.Information[wd.WdInformation.wdActiveEndPageNumber]) == bp
                            && Math.Abs(Convert.ToSingle(ir.Information[wd.WdInformation.wdHorizontalPositionRelativeToPage]) - bx) < 6
                            && Math.Abs(Convert.ToSingle(ir.Information[wd.WdInformation.wdVerticalPositionRelativeToPage]) - by) < 2)
                        {
                            ish.Delete();
                        }
                    }
                    wddoc.Bookmarks.get_Item(ref name).Delete();
                }
                foreach (wd.Shape shp in wddoc.Shapes.Cast<wd.Shape>().ToList())
                {
                    if (shp.Name == shpName)
                    {
                        shp.Delete();
                    }
                }

                if (s_Between(temptit.type, 2000, 4000) && StaticPara.TitScopeRng.ContainsKey(tit))
                {
                    wd.Range rng = StaticPara.TitScopeRng[tit];
                    string pattern = StaticPara.SelFontSize == 0 ? "^t\\[ ([A-Z]) \\] " : "^t\\[([A-Z])\\] ";
                    rng.Find.ClearFormatting();
                    rng.Find.Replacement.ClearFormatting();
                    rng.Find.Execute(FindText: pattern, MatchWildcards: true, ReplaceWith: " \\1.", Replace: wd.WdReplace.wdReplaceAll, Wrap: wd.WdFindWrap.wdFindStop);
                }
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, tit + "删除判分格出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// 选项排版。tabSet 为空时整理选项标签并按默认间距设置制表位（Insert4Sel(string)）；
        /// tabSet = [间距, 起始位置]（厘米）时，只按该间距重设题目范围内的制表位，每个选项一个。
        /// </summary>
        public bool Insert4Sel(string bkmk, float[] tabSet)
        {
            if (tabSet == null || tabSet.Length < 2)
            {
                return Insert4Sel(bkmk);
            }
            string[] tt = bkmk.Replace(".", "d").Split('_');
            string tit = tt[1] + "." + tt[2].Replace('d', '.');
            try
            {
                SubTitInfo temptit = StaticPara.SubTitInfoDict[tit];
                StaticPara.TitScopeRng[tit].Select();
                wd.TabStops tabs = wdapp.Selection.ParagraphFormat.TabStops;
                tabs.ClearAll();
                for (int i = 0; i < Math.Max(temptit.selcount, 1); i++)
                {
                    tabs.Add(wdapp.CentimetersToPoints(tabSet[1] + tabSet[0] * i), wd.WdTabAlignment.wdAlignTabLeft, wd.WdTabLeader.wdTabLeaderSpaces);
                }
                return true;
            }
            catch (Exception ex)
            {
                RestoreEnv(tit + "选项间距设置出错：" + ex.ToString(), 1);
                return false;
            }
        }
    }
}
