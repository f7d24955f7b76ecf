using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Word;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;

namespace BuildPaper_PA1
{
    partial class ScanCardDoc
    {
        #region PDF 文字行
        /// <summary>
        /// 最近一次导出的 PDF 中的文字行（SaveAllModel.SaveOnePDF 读入）：键为卷面序号（份 × 每份面数 + 面），
        /// 值为该面的各行，以行底（像素）为键。
        /// </summary>
        internal static Dictionary<int, Dictionary<int, PDFLineMsg>> PdfTextLines = new Dictionary<int, Dictionary<int, PDFLineMsg>>();

        /// <summary>
        /// 卷面图上的文字行，见 PdfTextLines
        /// </summary>
        Dictionary<int, Dictionary<int, PDFLineMsg>> textLineDic = PdfTextLines;

        /// <summary>
        /// 每份试卷的卷面图数：A3 三栏或两栏不切分时每面一张（2 张），否则每页一张
        /// </summary>
        internal static int ImagesPerPaper(bool split)
        {
            return (StaticPara.PgCircle == 6 || (StaticPara.PgCircle == 4 && !split)) ? 2 : StaticPara.PgCircle;
        }

        /// <summary>
        /// 读出 PDF 每个字的位置，按卷面图归行：坐标换算为卷面图像素（该页在卷面上的偏移 PageX 加页内位置，乘 zoom），
        /// 每字一个 TextPoint [面, x起, y止, x止, y起]；选项字母另记入 SelDic[字母]。
        /// </summary>
        internal static void ReadPdfTextLines(string pdf, bool split, bool sides)
        {
            ScanCardDoc sc = new ScanCardDoc();
            Dictionary<int, Dictionary<int, PDFLineMsg>> lines = new Dictionary<int, Dictionary<int, PDFLineMsg>>();
            int per = ImagesPerPaper(split);
            // sides：已拼成 A3 多栏版面，PDF 每页即一面卷面图
            int ppi = sides ? 1 : StaticPara.PgCircle / per;
            int pc = sides ? per : StaticPara.PgCircle;
            using (PdfDocument document = PdfDocument.Open(pdf))
            {
                foreach (Page page in document.GetPages())
                {
                    int p = page.Number - 1;
                    int img = (p % pc) / ppi;
                    int key = (p / pc) * per + img;
                    float offX = ppi > 1 ? sc.PageX(p) : 0;
                    if (!lines.ContainsKey(key))
                    {
                        lines.Add(key, new Dictionary<int, PDFLineMsg>());
                    }
                    Dictionary<int, PDFLineMsg> pageLines = lines[key];
                    foreach (Letter l in page.Letters.OrderBy(l => Math.Round(page.Height - l.StartBaseLine.Y)).ThenBy(l => l.GlyphRectangle.Left))
                    {
                        int yBase = (int)((page.Height - l.StartBaseLine.Y) * sc.zoom + 0.5);
                        // 行底相差 3 像素以内算同一行
                        int lineKey = pageLines.Keys.Where(k => Math.Abs(k - yBase) <= 3).DefaultIfEmpty(yBase).First();
                        if (!pageLines.ContainsKey(lineKey))
                        {
                            pageLines.Add(lineKey, new PDFLineMsg());
                        }
                        PDFLineMsg line = pageLines[lineKey];
                        TextPoint tp = new TextPoint();
                        tp.strT = l.Value;
                        tp.pointT = new int[] {
                            img,
                            (int)((offX + l.GlyphRectangle.Left) * sc.zoom),
                            (int)((page.Height - l.GlyphRectangle.Bottom) * sc.zoom),
                            (int)((offX + l.GlyphRectangle.Right) * sc.zoom),
                            (int)((page.Height - l.GlyphRectangle.Top) * sc.zoom) };
                        line.textLst.Add(tp);
                        line.Lstr += l.Value;
                        if (l.Value.Length == 1 && BaseModule.SelAns.IndexOf(l.Value[0]) > -1)
                        {
                            if (!line.SelDic.ContainsKey(l.Value))
                            {
                                line.SelDic.Add(l.Value, new List<TextPoint>());
                            }
                            line.SelDic[l.Value].Add(tp);
                        }
                        else if (l.Value.Length > 1 && l.Value.Any(c => BaseModule.SelAns.IndexOf(c) > -1))
                        {
                            line.SelDic["other"].Add(tp);
                        }
                    }
                }
            }
            PdfTextLines = lines;
        }
        #endregion

        #region 位置
        /// <summary>
        /// Word 的页（从0起）与页内 x 换算为单栏页序与卷面图上的 x（磅）：单栏版面时 x 加该页的偏移 PageX；
        /// 已拼成 A3 多栏版面（ExchangeLayout）时 Word 的一页为一面，单栏页序为 面 × 栏数 + 所在栏，x 已含栏位。
        /// </summary>
        internal int ColumnPage(int page, float x, out float xImg)
        {
            PageSetup ps = BaseModule.wddoc.PageSetup;
            int cols = ps.TextColumns.Count;
            if (cols < 2)
            {
                xImg = x + PageX(page);
                return page;
            }
            xImg = x;
            float colW = (ps.PageWidth - ps.LeftMargin - ps.RightMargin) / cols;
            // 栏从其左边距左侧 20 像素起（同 ScanCardAxis 的区域起点）：答题卡的表格左缩进 0.19 cm，栏顶的表格在栏左边距之左
            return page * cols + Math.Min(cols - 1, Math.Max(0, (int)((x - ps.LeftMargin + 20 / zoom) / colW)));
        }

        /// <summary>
        /// 文档位置在卷面图上的坐标 {页(从0起), x, y}（像素）；x 含该页在卷面上的偏移
        /// </summary>
        private int[] PosXY(int pos)
        {
            Range r = BaseModule.wddoc.Range(pos, pos);
            float x;
            int page = ColumnPage(Convert.ToInt32(r.Information[WdInformation.wdActiveEndPageNumber]) - 1,
                Convert.ToSingle(r.Information[WdInformation.wdHorizontalPositionRelativeToPage]), out x);
            float y = Convert.ToSingle(r.Information[WdInformation.wdVerticalPositionRelativeToPage]);
            return new int[] { page, (int)(x * zoom), (int)(y * zoom) };
        }

        /// <summary>
        /// 小题的范围：试卷（ppmode 0）上为题目范围，答题卡上为该小题版面各书签覆盖的范围
        /// </summary>
        private Range SubTitRange(SubTitInfo subtit)
        {
            string key = subtit.tit1tit2seri;
            string parent = subtit.tit1seri + "." + subtit.tit2seri.Split('.')[0];
            if (RibbonX.ppmode == 0 || subtit.type == 6001)
            {
                if (StaticPara.TitScopeRng.ContainsKey(key)) return StaticPara.TitScopeRng[key];
                if (StaticPara.TitScopeRng.ContainsKey(parent)) return StaticPara.TitScopeRng[parent];
            }
            return new RefreshTitInfo().selTit2Range(key, subtit.type);
        }

        /// <summary>
        /// 记下小题的起止页（StaticPara.scoPage，同时记在所属二级小题下，以其第一个小题为准）
        /// </summary>
        private Point SetScoPage(SubTitInfo subtit, int startPage, int endPage)
        {
            Point pg = new Point(startPage, endPage < startPage ? startPage : endPage);
            StaticPara.scoPage[subtit.tit1tit2seri] = pg;
            string parent = subtit.tit1seri + "." + subtit.tit2seri.Split('.')[0];
            if (!StaticPara.scoPage.ContainsKey(parent) || parent == subtit.tit1tit2seri)
            {
                StaticPara.scoPage[parent] = pg;
            }
            return pg;
        }

        /// <summary>
        /// 逐题取坐标之前备好所有小题的起止页：选择题的选项（SelOptionAxisNew）要用到下一小题的起始页
        /// </summary>
        private void ScoPages()
        {
            StaticPara.scoPage.Clear();
            foreach (SubTitInfo subtit in StaticPara.SubTitInfoDict.Values.Where(t => !t.tit1tit2seri.StartsWith("0.")))
            {
                Range rng = SubTitRange(subtit);
                SetScoPage(subtit, PosXY(rng.Start)[0], PosXY(rng.End)[0]);
            }
        }

        /// <summary>
        /// 小题的图片区域（scope4pic）：由小题范围的起止位置算出，记下起止页（StaticPara.scoPage，同时记在所属二级小题下），
        /// 再按版式分页分栏（ScanCardAxis）。
        /// </summary>
        private void PaperScoPic(SubTitInfo subtit, SlicingInfo slicInfo)
        {
            Range rng = SubTitRange(subtit);
            int[] s = PosXY(rng.Start);
            Range endRng = BaseModule.wddoc.Range(rng.End, rng.End);
            int[] e = PosXY(rng.End);
            // 范围止于段落或表格之后（答题卡上为下一小题的起点）时，终点所在行的顶边即范围的底边，否则到终点所在行的底边
            string last = rng.End > rng.Start ? BaseModule.wddoc.Range(rng.End - 1, rng.End).Text : "";
            int yEnd = e[2] + (last.EndsWith("\r") || last.EndsWith("\a") ? 0 : (int)(endRng.ParagraphFormat.LineSpacing * zoom));
            Point pg = SetScoPage(subtit, s[0], e[0]);
            slicInfo.paperIndex = s[0] / StaticPara.PgCircle;
            int xStart = (int)((s[0] % 2 == 0 ? BaseModule.basePage.LeftMargin : BaseModule.basePage.RightMargin) * zoom) - (StaticPara.PgCircle == 6 ? 0 : 20);
            int xEnd = xStart + (int)(BaseModule.wdapp.CentimetersToPoints(StaticPara.PaperWidth) * zoom) + 10;
            // 分栏版式（三栏、两栏不切分）中起点的栏位由 ScanCardAxis 按页算出（isCal），xStart 只是切分版式的半页位置
            bool columns = StaticPara.PgCircle == 6 || (StaticPara.PgCircle == 4 && !StaticPara.split);
            ScanCardAxis(slicInfo, StaticPara.split, s[0], xStart, s[2], pg.Y, xEnd, yEnd, s_Between(subtit.type, 4000, 6000) || columns);
        }

        /// <summary>
        /// 书签在卷面图上的区域 {页(从0起), x, y, w, h}：起点到终点，高为一行；跨行时宽到版心右侧
        /// </summary>
        private int[] BkBox(string bkmk)
        {
            object name = bkmk;
            Range r = BaseModule.wddoc.Bookmarks.get_Item(ref name).Range;
            int[] s = PosXY(r.Start);
            int[] e = PosXY(r.End);
            int h = (int)(r.ParagraphFormat.LineSpacing * zoom + 0.5);
            int w = e[1] - s[1];
            if (e[2] != s[2] || w <= 0)
            {
                w = (int)((BaseModule.basePage.LeftMargin + BaseModule.wdapp.CentimetersToPoints(StaticPara.PaperWidth)) * zoom) - s[1];
            }
            return new int[] { s[0], s[1], s[2], w, h };
        }

        /// <summary>
        /// 无判分格小题的作答区：选择题为括号处（SelScoAxis）；填空题为各空横线（书签 blk_大题_小题_n，
        /// 分空小题 n.k 只取第 k 空）。区域记入 answerScopeList。找不到作答区时提示并返回 false。
        /// </summary>
        private bool BlkScoAxis(SubTitInfo subtit, SlicingInfo slicInfo)
        {
            if (s_Between(subtit.type, 2000, 4000))
            {
                if (!SelScoAxis(subtit, slicInfo))
                {
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, subtit.tit1tit2seri + "小题未找到作答括号，请检查。", Color.Black);
                    return false;
                }
                return true;
            }
            string[] t2 = subtit.tit2seri.Split('.');
            string prefix = "blk_" + subtit.tit1seri + "_" + t2[0] + "_";
            List<string> names = new List<string>();
            if (t2.Length > 1)
            {
                names.Add(prefix + t2[1]);
            }
            else
            {
                foreach (Bookmark bk in BaseModule.wddoc.Bookmarks)
                {
                    if (bk.Name.StartsWith(prefix)) names.Add(bk.Name);
                }
            }
            int found = 0;
            foreach (string n in names)
            {
                if (!BaseModule.wddoc.Bookmarks.Exists(n))
                {
                    continue;
                }
                int[] box = BkBox(n);
                InsertAIAnswerItem(slicInfo, box[0], box[1], box[2], box[3], box[4]);
                found++;
            }
            if (found == 0)
            {
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, subtit.tit1tit2seri + "小题未找到作答横线，请检查。", Color.Black);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 人工智能识别框：书签 tblAI_题号 处起每字一个 41 × 47 的框，间隔 39.5（与 PaperBlaknkAxis 相同）
        /// </summary>
        private void AIBoxAxis(SubTitInfo tit, SlicingInfo slicInfo, int count)
        {
            string ai = "tblAI_" + tit.tit1tit2seri.Replace('.', 'd');
            if (!StaticPara.PDFbookmarks.ContainsKey(ai))
            {
                return;
            }
            int pg = (int)StaticPara.PDFbookmarks[ai][0] - 1;
            for (int i = 0; i < count; i++)
            {
                InsertAIAnswerItem(slicInfo, pg, (int)(StaticPara.PDFbookmarks[ai][1] * zoom + 0.5 + i * 39.5f), (int)(StaticPara.PDFbookmarks[ai][2] * zoom + 0.6 - 3), 41, 47);
            }
        }

        /// <summary>
        /// 表格中的判分格（答题卡）：书签所在单元格及其左侧共 count 格，每格按单元格的实际位置与宽度记一个框（组号 index）。
        /// 书签不在表格中时返回 false。
        /// </summary>
        private bool TableCellAxis(SlicingInfo slicInfo, string bkm, int count, int index)
        {
            if (count <= 0 || !BaseModule.wddoc.Bookmarks.Exists(bkm))
            {
                return false;
            }
            object n = bkm;
            Range br = BaseModule.wddoc.Bookmarks.get_Item(ref n).Range;
            if (br.Tables.Count == 0)
            {
                return false;
            }
            foreach (Row row in br.Tables[1].Rows)
            {
                if (br.Start < row.Range.Start || br.Start >= row.Range.End)
                {
                    continue;
                }
                List<Cell> cells = row.Cells.Cast<Cell>().ToList();
                int at = cells.FindIndex(c => br.Start >= c.Range.Start && br.Start <= c.Range.End);
                if (at < 0)
                {
                    return false;
                }
                int h = row.Height > 0 ? (int)(row.Height * zoom) : 17;
                for (int c = Math.Max(0, at - count + 1); c <= at; c++)
                {
                    int[] p = PosXY(cells[c].Range.Start);
                    InsertAxisItem(slicInfo, p[0], p[1], p[2], (int)(cells[c].Width * zoom), h, index);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 解答题（4000~6000 等）的坐标：图片区域，判分格（j_ 书签：答题卡上为表格中的判分单元格，多行判分为 j_…_k，每行一组；试卷上为判分格文本框），
        /// 人工智能批改题再加识别框（tblAI_）。ctl 为扫描方式（三栏 0，其余 3），记入日志。
        /// </summary>
        private void T2PDFCalcAxis(SubTitInfo tit, int ctl, bool split)
        {
            try
            {
                SlicingInfo slicInfo = new SlicingInfo(tit.tit1tit2seri);
                slicInfo.titseri = tit.tit1tit2seri;
                slicInfo = GetSlicingInfo(slicInfo);
                PaperScoPic(tit, slicInfo);
                InitAxisItem(slicInfo);
                InitAIAnswerItem(slicInfo);
                string bkm = ("j_" + tit.tit1seri + "_" + tit.tit2seri).Replace('.', 'd');
                if (tit.mutilscoreLst != null && tit.mutilscoreLst.Count > 0 && BaseModule.wddoc.Bookmarks.Exists(bkm + "_0"))
                {
                    // 答题卡多行判分：每行一组（组号 k）
                    for (int k = 0; k < tit.mutilscoreLst.Count; k++)
                    {
                        TableCellAxis(slicInfo, bkm + "_" + k, tit.mutilscoreLst[k].Length, k);
                    }
                }
                else if (!TableCellAxis(slicInfo, bkm, tit.scoreLst == null ? 0 : tit.scoreLst.Length, 0) && StaticPara.PDFbookmarks.ContainsKey(bkm))
                {
                    CellScoAxis(tit, slicInfo);
                }
                if (tit.type == 4101 || tit.type == 4111)
                {
                    AIBoxAxis(tit, slicInfo, Math.Max(tit.AIchars, 1));
                }
                SetSlicingInfo(slicInfo);
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "小题" + tit.tit1tit2seri + "（方式" + ctl + "）解答题坐标出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 答题卡填空题（及手动排版选择题）的坐标：图片区域；有判分标记时为判分格（CellScoAxis），
        /// 否则为作答区（BlkScoAxis）；汉字书写题（1101）为每字一个识别框（tblAI_）。
        /// </summary>
        private void T2PDFBlankAxis(SubTitInfo tit, int ctl, bool split)
        {
            try
            {
                SlicingInfo slicInfo = new SlicingInfo(tit.tit1tit2seri);
                slicInfo.titseri = tit.tit1tit2seri;
                slicInfo = GetSlicingInfo(slicInfo);
                PaperScoPic(tit, slicInfo);
                InitAxisItem(slicInfo);
                InitAIAnswerItem(slicInfo);
                TitInfo titinfo = StaticPara.TitInfoDict[tit.tit1seri];
                if (tit.type == 1101)
                {
                    AIBoxAxis(tit, slicInfo, tit.AIchars);
                }
                // 答题卡上判分格随大题的判分标记画出（RefreshTitInfo.InsertBlank），与小题的 subscotag 无关
                if ((titinfo.tit2scotag != 0 && StaticPara.MarkingStyle != "Online") || titinfo.tit1type == 8001)
                {
                    CellScoAxis(tit, slicInfo);
                }
                else if (tit.type != 1101)
                {
                    BlkScoAxis(tit, slicInfo);
                }
                SetSlicingInfo(slicInfo);
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "小题" + tit.tit1tit2seri + "（方式" + ctl + "）填空题坐标出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 答题卡（ppmode 1/2）的扫描坐标：每个小题按题型取坐标（MixedAxis），SAT 数学题按大题取答题格。
        /// mode：PgCircle 6 时 0，其余 3。
        /// </summary>
        public bool ScanCard(int mode, bool split)
        {
            try
            {
                refTitInfo = new RefreshTitInfo();
                List<int> satDone = new List<int>();
                foreach (SubTitInfo tit in StaticPara.SubTitInfoDict.Values.ToList())
                {
                    if (tit.tit1tit2seri.StartsWith("0."))
                    {
                        continue;
                    }
                    if (StaticPara.TitInfoDict[tit.tit1seri].tit1type == 7001 || tit.type == 7001)
                    {
                        if (!satDone.Contains(tit.tit1seri))
                        {
                            satDone.Add(tit.tit1seri);
                            if (!JudSATMath(StaticPara.TitInfoDict[tit.tit1seri], split))
                            {
                                return false;
                            }
                        }
                        continue;
                    }
                    MixedAxis(tit, mode, split);
                    if (!StaticPara.SlicingInfoDict.ContainsKey(tit.tit1tit2seri))
                    {
                        RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, tit.tit1tit2seri + "小题坐标获取出错，请重试。", Color.Black);
                        return false;
                    }
                    StaticPara.UpdateProBar();
                }
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "答题卡坐标出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }
        #endregion

        #region 版面
        /// <summary>
        /// A3 试卷加装订密封线（LineSeal 为 1 时）：每份试卷第一页左侧页边加一个竖排文本框“密封线内不要答题”，
        /// 名为 SealLine_份。已有的同名密封线先删去。
        /// </summary>
        public void InsertA3SealLine(Document doc)
        {
            if (StaticPara.PaperSize != "A3" || StaticPara.LineSeal != 1)
            {
                return;
            }
            try
            {
                foreach (Microsoft.Office.Interop.Word.Shape shp in doc.Shapes.Cast<Microsoft.Office.Interop.Word.Shape>().ToList())
                {
                    if (shp.Name.StartsWith("SealLine_")) shp.Delete();
                }
                int pages = doc.ComputeStatistics(WdStatistic.wdStatisticPages);
                for (int i = 0; i * StaticPara.PgCircle < pages; i++)
                {
                    object what = WdGoToItem.wdGoToPage, which = WdGoToDirection.wdGoToFirst, count = i * StaticPara.PgCircle + 1, nm = Type.Missing;
                    Range anchor = doc.GoTo(ref what, ref which, ref count, ref nm);
                    PageSetup ps = doc.PageSetup;
                    float w = BaseModule.wdapp.CentimetersToPoints(1f);
                    object a = anchor;
                    Microsoft.Office.Interop.Word.Shape seal = doc.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationDownward,
                        Math.Max(ps.LeftMargin - w - BaseModule.wdapp.CentimetersToPoints(0.3f), 0), ps.TopMargin, w, ps.PageHeight - ps.TopMargin - ps.BottomMargin, ref a);
                    seal.Name = "SealLine_" + i;
                    seal.RelativeHorizontalPosition = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
                    seal.RelativeVerticalPosition = WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;
                    seal.TextFrame.TextRange.Text = "密　　封　　线　　内　　不　　要　　答　　题";
                    seal.TextFrame.TextRange.Font.Size = 10;
                    seal.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "插入密封线出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 版面互换。to 为 A3_2/A3_3：编辑时的单栏页面拼为 A3 横版两栏/三栏（页面与边距取 Base_PageSetup 的导出版式；
        /// split 时每半张一页，仍为一栏）。to 为 A4：还原为 from 版式编辑时的单栏页面。
        /// </summary>
        public bool ExchangeLayout(string from, string to, bool split)
        {
            try
            {
                Document doc = BaseModule.wddoc;
                if (to == "A4")
                {
                    return RibbonX.uc_Main.PageSetupFunc(from == "A4" ? "A4" : from, doc);
                }
                Base_PageSetup bp = new Base_PageSetup(split, true);
                BaseModule.basePage = bp;
                PageSetup ps = doc.PageSetup;
                ps.PageWidth = bp.Width;
                ps.PageHeight = bp.Height;
                ps.LeftMargin = bp.LeftMargin;
                ps.RightMargin = bp.RightMargin;
                ps.TopMargin = bp.TopMargin;
                ps.BottomMargin = bp.BottomMargin;
                int cols = split ? 1 : (to == "A3_3" ? 3 : 2);
                ps.TextColumns.SetCount(cols);
                BaseModule.wdapp.ActiveWindow.View.Type = WdViewType.wdPrintView;
                ThisAddIn.log.WirteLog(MessageType.Pass, "版面 " + from + " → " + to, MethodBase.GetCurrentMethod().Name);
                return true;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "版面互换出错：" + ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }
        #endregion
    }
}
