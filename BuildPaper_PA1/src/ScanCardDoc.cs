/*
 * Computes, for each sub-question of an answer card, pixel rectangles on the rendered page images
 * and keeps them in StaticPara.SlicingInfoDict keyed by question serial: scope4pic holds the
 * picture region, axisList the option or score boxes, and answerScopeList the AI answer boxes.
 * ScanPaper walks StaticPara.SubTitInfoDict in order and sends each entry, by type range and
 * settings, to a builder. Each builder loads the stored record with GetSlicingInfo, empties a list
 * with an Init method, appends with the Insert methods and writes back with SetSlicingInfo.
 * Positions start from PDF bookmark entries (one-based page, x, y) multiplied by zoom and are
 * refined against text located on the page images through textLineDic or SelAxis. Page numbers are
 * folded into per-paper image indices according to PgCircle and split, and the Get methods hand
 * the results out as flat integer lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Office.Interop.Word;
using System.Drawing;
using O2S.Components.PDFRender4NET;
using System.Diagnostics;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using ZXing;
using System.Drawing.Imaging;
using Gma.QrCodeNet.Encoding;

namespace BuildPaper_PA1
{
    partial class ScanCardDoc : BaseModule
    {
    
        /// <summary>
        /// Used by JudSATMath to list the sub-questions of one big question through FindSubTitList.
        /// </summary>
        RefreshTitInfo refTitInfo;

        SaveAllModel smode = new SaveAllModel();

        #region 坐标计算计算
        /// <summary>
        /// Pixel offsets from a SAT math bookmark origin, used by GetSATAxisFromOrigin. SAT_Math_X
        /// gives four column offsets and SAT_Math_Y gives twelve row offsets; each (column, row)
        /// pair places one 24x17 box. For example, column 2 and row 3 put a box at origin + (38,
        /// 49).
        /// </summary>
        List<int> SAT_Math_X = new List<int>() { 15, 38, 62, 85 };
        List<int> SAT_Math_Y = new List<int>() { 17, 33, 49, 65, 82, 98, 114, 129, 146, 162, 178, 194 };

        /// <summary>
        /// 计算T2_PDF坐标-新
        /// </summary>
        /// <param name="tit">数据源</param>
        /// <param name="split">是否切分</param>
        private void T2PDFSelAxisNew(SubTitInfo tit, bool split)
        {
            // These are local layout constants. pagePix times zoom scales a width in PaperWidth
            // units to image pixels, and startWidth and startHeight nudge the bookmark position.
            // pic_W and pic_H are reassigned below before they are used.
            float pagePix = 28.35f; //页面像素
            int startWidth = -6;
            int startHeight = 1;
            float pic_W = 30.44444f;
            float pic_H = 25f;
            int top = 0;
            int selCount = 4;
            int butY = 0;
            // GetSlicingInfo returns the stored record for this serial, or a fresh one if there is
            // none. The object built here only supplies the key, so any stored scope and boxes are
            // reused and then overwritten below.
            SlicingInfo slicInfo = new SlicingInfo(tit.tit1tit2seri);
            slicInfo.titseri = tit.tit1tit2seri;
            slicInfo = GetSlicingInfo(slicInfo);
            string tit2seri = tit.tit2seri;
            int tit1seri = tit.tit1seri;


            string titTit = tit.tit1tit2seri;
            try
            {
                int butw = 0;

                // Horizontal/vertical layouts use a fixed option width. In the other branch the
                // paper width is split into 15 parts (after taking 0.45 off) when PgCircle is 6,
                // or into 20 parts otherwise. For example, with PaperWidth 20, PgCircle 4 and zoom
                // 1, each part is 20/20*28.35 = 28.35 px, so butw is 28.
                if (s_Between(StaticPara.TitInfoDict[tit.tit1seri].tit1type, 2000, 3000))  //判断为横竖式
                {
                    butw = (int)(0.89f * pagePix * zoom);
                    pic_W = 0.89f * pagePix * zoom;
                }
                else
                {
                    butw = StaticPara.PgCircle == 6 ? (int)((StaticPara.PaperWidth - 0.45f) / 15 * pagePix * zoom) : (int)(StaticPara.PaperWidth / 20 * pagePix * zoom);
                    pic_W = StaticPara.PgCircle == 6 ? (StaticPara.PaperWidth - 0.45f) / 15 * pagePix * zoom : StaticPara.PaperWidth / 20 * pagePix * zoom;
                }

                pic_H = 26f;
                // The bookmark key joins "j_", the big-question number and the sub-number with
                // dots turned into 'd'; for example, tit1seri 3 and tit2seri "2.1" give "j_3_2d1".
                // Entry [0] is the one-based page, [1] is x and [2] is y. Subtracting startWidth
                // (-6) moves left 6 px to the right.
                int left = (int)(StaticPara.PDFbookmarks[String.Concat("j_", tit1seri, "_", tit2seri.Replace('.', 'd'))][1] * zoom) - startWidth;
                int y = (int)(StaticPara.PDFbookmarks[String.Concat("j_", tit1seri, "_", tit2seri.Replace('.', 'd'))][2] * zoom) - startHeight;
                int paperPage = (int)StaticPara.PDFbookmarks[String.Concat("j_", tit1seri, "_", tit2seri.Replace('.', 'd'))][0] - 1;
                // pgdiv is the number of page images per paper: PgCircle for split layouts other
                // than 6, otherwise 2 (one image per side). paperIndex*pgdiv+top is the global
                // image index used for textLineDic.
                int pgdiv = StaticPara.split && StaticPara.PgCircle != 6 ? StaticPara.PgCircle : 2;
                slicInfo.paperIndex = paperPage / StaticPara.PgCircle;
                // top is the page image of the bookmark, folded as InsertAxisItem does. Example with
                // PgCircle 4 and paperPage 5 (paper 1, right column of the front side): unsplit
                // gives side (5/2)%2 = 0, split gives page 5%4 = 1. paperIndex is 5/4 = 1 in both cases.
                top = (paperPage / (!StaticPara.split || StaticPara.PgCircle == 6 ? StaticPara.PgCircle / 2 : 1)) % pgdiv;

                // The letter searched for on the page is "A" for types 3000 to 4000, or when
                // JudAns[true] is "A"; otherwise it is "T".
                string judstr = (s_Between(tit.type, 3000, 4000) || StaticPara.JudAns[true] == "A") ? "A" : "T";
                List<TextPoint> tpoints = new List<TextPoint>();
                // textLineDic maps each image to its text lines keyed by line y. Only lines
                // between y and y+pic_H are read. A token counts when it is under the "A"
                // selection key, its text equals judstr, and its left x (pointT[1]) lies within
                // half a box width of the bookmark x.
                foreach (int key in textLineDic[slicInfo.paperIndex * pgdiv + top].Keys)
                {
                    if (key >= y && key <= y + pic_H)
                    {
                        if (textLineDic[slicInfo.paperIndex * pgdiv + top][key].SelDic.ContainsKey("A"))
                        {
                            foreach (TextPoint tp in textLineDic[slicInfo.paperIndex * pgdiv + top][key].SelDic["A"])
                            {
                                if (tp.strT == judstr && tp.pointT[1] >= left - butw / 2 && tp.pointT[1] <= left + butw / 2)
                                {
                                    tpoints.Add(tp);
                                }
                            }
                        }
                    }
                }

                // Only an unambiguous single match moves the box. The box is centred on the token,
                // using pointT[1] and [3] as the horizontal bounds and [2] and [4] as the vertical
                // bounds. With zero or several matches the bookmark position stays.
                if (tpoints.Count() == 1)
                {
                    left = (tpoints[0].pointT[3] + tpoints[0].pointT[1]) / 2 - butw / 2;
                    y = (tpoints[0].pointT[2] + tpoints[0].pointT[4]) / 2 - (int)(pic_H / 2);
                }
                selCount = tit.selcount;
                InitScopeItem(slicInfo);
                // The scope starts one box width left of the first option and spans selCount boxes
                // plus one extra box. For example, with selCount 4, pic_W 28.35 and butw 28, the
                // width is (int)(113.4+0.5)+28 = 141. The last argument replaces any previous
                // scope with this single piece.
                InsertScopeItem(slicInfo, true, top, left - butw, y, (int)(pic_W * selCount + 0.5) + 0 + butw, (int)(pic_H + 0.5 + 1), 0, true);

                InitAxisItem(slicInfo);
                // This places one box per option in a row, stepping by pic_W. The unfolded
                // paperPage is passed so that InsertAxisItem folds it to an image index.
                for (int i = 0; i < selCount; i++)
                {
                    InsertAxisItem(slicInfo, paperPage, (int)(left + pic_W * i + 0.5), y, (int)pic_W, (int)(pic_H + 0.5 + 1), 0);
                }
                // When an exception is thrown above, this store is skipped and only a debugger
                // message is written, so the dictionary keeps whatever record it already had.
                SetSlicingInfo(slicInfo);
            }
            catch (Exception ex)
            {
                Debugger.Log(0, null, "小题" + tit.tit1seri + "大题" + tit.tit2seri + "获取坐标出错：" + ex.ToString());
            }
        }

        /// <summary>
        /// 计算选择题坐标
        /// </summary>
        public List<int> CalManAxis(string bkm, SlicingInfo slicInfo)
        {
            // This returns the five integers of the "空" entry in SelAxis that belongs to the
            // bookmark, or an empty list when none qualifies. xE is the right limit for
            // candidates; by default it is 200 px right of the bookmark.
            List<int> lstResult = new List<int>();
            int yS = (int)(StaticPara.PDFbookmarks[bkm][2] * zoom);
            int intpg = (int)(StaticPara.PDFbookmarks[bkm][0]) - 1;
            int xE = (int)(StaticPara.PDFbookmarks[bkm][1] * zoom + 200);

            int paperIndex = 0;
            
            paperIndex = intpg / StaticPara.PgCircle;
            int pgCircle = StaticPara.split && StaticPara.PgCircle != 6 ? StaticPara.PgCircle : 2;
            // intpg becomes a page index within the paper's image set, the same form as scope4pic
            // pgn and SelAxis entry [0]. paperIndex is taken from the unfolded page before this
            // line.
            intpg = (intpg / (StaticPara.split && StaticPara.PgCircle != 6 ? StaticPara.PgCircle / 2 : 1)) % pgCircle;

            // The first scope piece on the same image narrows the right limit to 30 px past that
            // piece. The PgCircle 4 unsplit layout keeps the bookmark-based limit instead.
            foreach (SlicingLocation sl in slicInfo.scope4pic)
            {
                if (sl.pgn == intpg)
                {
                    xE = sl.x + sl.width + 30;
                    if (StaticPara.PgCircle == 4 && !StaticPara.split)
                    {
                        xE = (int)(StaticPara.PDFbookmarks[bkm][1] * zoom + 200);
                    }
                    break;
                }
            }
            float pic_W = 31f;
            float pic_H = 9f;
            int ansIndex = 0;
            List<KeyValuePair<string, int[]>> butlist = new List<KeyValuePair<string, int[]>>();
            int y_Butboffset1 = 28;
            int y_Butboffset4 = 21;

            // SelAxis entries for this paper carry [0] page, [2] y and [3] right x. A candidate
            // must be non-blank, end left of xE, have y between yS-10 and yS+55, and sit on the
            // same image. Only entries whose text is exactly "空" are kept.
            foreach (KeyValuePair<string, int[]> sras in BaseModule.SelAxis[paperIndex])
            {
                if (sras.Key.Trim() != "" && sras.Value[3] < xE && sras.Value[2] < yS + 55 && sras.Value[2] > yS - 10 && intpg % StaticPara.PgCircle == sras.Value[0])
                {
                    if (sras.Key == "空")
                    {
                        butlist.Add(sras);
                    }
                }
            }

            // A single candidate is taken as is. With several, the method keeps the one with the
            // largest right edge among those ending right of the bookmark x. If no candidate
            // passes, the result stays empty.
            if (butlist.Count == 1)
            {
                lstResult = new List<int>(butlist[0].Value);
            }
            else
            {
                int xS = (int)(StaticPara.PDFbookmarks[bkm][1] * zoom);
                foreach (KeyValuePair<string, int[]> manSel in butlist)
                {
                    if (manSel.Value[3] > xS && (lstResult.Count() == 0 || (lstResult.Count > 0 && manSel.Value[3] > lstResult[3])))
                    {
                        lstResult = new List<int>(manSel.Value);

                    } 
                }
            }
            return lstResult;
        }

        /// <summary>
        /// 扫描坐标
        /// </summary>
        /// <param name="pgStart"></param>
        /// <param name="xStart"></param>
        /// <param name="yStart"></param>
        /// <param name="pgEnd"></param>
        /// <param name="xEnd"></param>
        /// <param name="yEnd"></param>
        /// <param name="isCal"></param>
        private void ScanCardAxis(SlicingInfo slicInfo, bool split, int pgStart, int xStart, int yStart, int pgEnd, int xEnd, int yEnd, bool isCal = false)
        {
            // This rebuilds scope4pic so it runs from (pgStart, xStart, yStart) to (pgEnd, xEnd,
            // yEnd), with one rectangle per page image crossed. paperIndex here comes from the
            // incoming pgStart and is written into every piece.
            ThisAddIn.log.WirteLog(MessageType.Pass, "小题" + slicInfo.titseri + "获取坐标： " + pgStart + " " + xStart + " " + yStart + " " + pgEnd + " " + xEnd + " " + yEnd, System.Reflection.MethodBase.GetCurrentMethod().Name);
            int paperIndex = pgStart / StaticPara.PgCircle;
            int pgWidth = 0;
            int pgC = pgEnd - pgStart;
            // This sets the default left x of the start and end pages: even pages use LeftMargin
            // and odd pages use RightMargin, scaled by zoom, minus 20 px unless PgCircle is 6. top
            // and bottom bound the text area of a Word page in image pixels.
            int initStartX = (int)((pgStart % 2 == 0 ? BaseModule.basePage.LeftMargin : BaseModule.basePage.RightMargin) * zoom) - (StaticPara.PgCircle == 6 ? 0 : 20);
            int initEndX = (int)((pgEnd % 2 == 0 ? BaseModule.basePage.LeftMargin : BaseModule.basePage.RightMargin) * zoom) - (StaticPara.PgCircle == 6 ? 0 : 20);
            int top = (int)(BaseModule.wddoc.PageSetup.TopMargin * zoom);
            int bottom = (int)((BaseModule.wddoc.PageSetup.PageHeight - BaseModule.wddoc.PageSetup.BottomMargin) * zoom);
            if (StaticPara.PgCircle == 6 || (StaticPara.PgCircle == 4 && !split))
            {
                // Column stride in image pixels: a card laid out in text columns steps by the
                // column width (Mid), single-column pages by their offset on the side (PageX).
                pgWidth = (int)((BaseModule.wddoc.PageSetup.TextColumns.Count > 1 ? BaseModule.basePage.Mid : PageX(1) - PageX(0)) * zoom);
                // In these layouts the page range comes from StaticPara.scoPage (X start, Y end)
                // instead of the arguments. It uses the serial itself, or else its first two
                // segments; for example, "2.3.1" falls back to "2.3".
                if (StaticPara.scoPage.ContainsKey(slicInfo.titseri))
                {
                    pgStart = StaticPara.scoPage[slicInfo.titseri].X;
                    pgEnd = StaticPara.scoPage[slicInfo.titseri].Y;
                }
                else
                {
                    string bigTitseri = slicInfo.titseri.Split('.')[0] + "." + slicInfo.titseri.Split('.')[1];
                    pgStart = StaticPara.scoPage[bigTitseri].X;
                    pgEnd = StaticPara.scoPage[bigTitseri].Y;
                }
                slicInfo.paperIndex = pgStart / StaticPara.PgCircle;
                // An end at most 10 px below the top margin is treated as the bottom of the
                // previous page, never earlier than pgStart. For example, with yEnd = top+5, pgEnd
                // 3 and pgStart 2, the end becomes page 2 at bottom.
                if (yEnd <= 10 + top)
                {
                    pgEnd = pgEnd - 1 <= pgStart ? pgStart : pgEnd - 1;
                    yEnd = bottom;
                    initEndX = (int)((pgEnd % 2 == 0 ? BaseModule.basePage.LeftMargin : BaseModule.basePage.RightMargin) * zoom) - (StaticPara.PgCircle == 6 ? 0 : 20);
                }
                pgC = pgEnd - pgStart;
            }
            else
            {
                // This is the same pull-back for the other layouts. xEnd takes the margin x of the
                // original end page before pgEnd is decremented, and there is no clamp to pgStart.
                if (yEnd <= 10 + top)
                {
                    xEnd = initEndX;
                    pgEnd = pgEnd - 1;
                    yEnd = bottom;
                    initEndX = (int)((pgEnd % 2 == 0 ? BaseModule.basePage.LeftMargin : BaseModule.basePage.RightMargin) * zoom) - (StaticPara.PgCircle == 6 ? 0 : 20);
                }
            }
            // An end above the start on the same page makes the range reach the next page, so the
            // loop below emits a full-height piece down to bottom.
            if (pgStart == pgEnd && yStart > yEnd)
            {
                pgEnd = pgEnd + 1;
            }

            pgC = pgEnd - pgStart;

            InitScopeItem(slicInfo);
            int pgdiv = 0;
            // With isCal, xStart is recomputed from margins rather than trusted. In column layouts
            // a page in the first half of the cycle uses LeftMargin, otherwise RightMargin, then
            // adds (pgWidth-5) per column. For example, with PgCircle 6, pgStart 4 and pgWidth
            // 300: the right margin plus 295.
            if (isCal)
            {
                if (StaticPara.PgCircle == 6 || !split)
                {
                    xStart = pgStart % StaticPara.PgCircle < StaticPara.PgCircle / 2 ? (int)(BaseModule.basePage.LeftMargin * zoom) : (int)(BaseModule.basePage.RightMargin * zoom);
                    xStart = xStart + (pgWidth - 5) * (pgStart % (StaticPara.PgCircle / 2));
                }
                else
                {
                    xStart = (int)((pgStart % 2 == 0 ? BaseModule.basePage.LeftMargin : BaseModule.basePage.RightMargin) * zoom);
                }
                xStart = xStart - 10;
                xEnd = xStart + (int)(BaseModule.wdapp.CentimetersToPoints(StaticPara.PaperWidth) * zoom) + 10;
            }

            // Every page before the last gets a piece from yStart down to bottom with the full
            // paper width. The image index is the side ((p/3)%2) for PgCircle 6; for example, page
            // 4 gives 1. Otherwise it is p%PgCircle, halved for PgCircle 4 unsplit.
            for (int ip = 0; ip < pgC; ip++)
            {
                pgdiv = StaticPara.PgCircle == 6 ? ((pgStart + ip) / 3) % 2 : ((pgStart + ip) % StaticPara.PgCircle) / (StaticPara.PgCircle == 4 && !split ? 2 : 1);
                InsertScopeItem(slicInfo, true, pgdiv, xStart, yStart, (int)(BaseModule.wdapp.CentimetersToPoints(StaticPara.PaperWidth) * zoom) + 10, bottom - yStart, paperIndex, false);
                // In column layouts the next x steps right by pgWidth within a side. When the next
                // page starts a new side, x resets to RightMargin, or to LeftMargin when it also
                // starts a new paper. Other layouts alternate margins by parity. Later pages start
                // at the top margin.
                if (StaticPara.PgCircle == 6 || ((StaticPara.PgCircle == 4 && !split)))
                {
                    if ((pgStart + ip + 1) % (StaticPara.PgCircle / 2) == 0)
                    {
                        xStart = (pgStart + ip + 1) % StaticPara.PgCircle == 0 ? (int)(BaseModule.basePage.LeftMargin * zoom) : (int)(BaseModule.basePage.RightMargin * zoom);
                    }
                    else
                    {
                        xStart = xStart + pgWidth;
                    }
                }
                else
                {
                    xStart = (int)(((pgStart + ip + 1) % 2 == 0 ? BaseModule.basePage.LeftMargin : BaseModule.basePage.RightMargin) * zoom);
                }
                yStart = top;
                xStart = xStart - 10;
                xEnd = xStart + (int)(BaseModule.wdapp.CentimetersToPoints(StaticPara.PaperWidth) * zoom) + 10;
            }
            // The final piece is added only when the end lies more than 10 px below the top
            // margin. Its height is yEnd-yStart, measured from the top of that page when the range
            // spans pages.
            if (yEnd > 10 + top)
            {
                pgdiv = StaticPara.PgCircle == 6 ? ((pgStart + pgC) / 3) % 2 : (pgStart + pgC) % StaticPara.PgCircle / (StaticPara.PgCircle == 4 && !split ? 2 : 1);
                InsertScopeItem(slicInfo, true, pgdiv, xStart, yStart, xEnd - xStart, yEnd - yStart, paperIndex, false);
            }
            SetSlicingInfo(slicInfo);

        }

        /// <summary>
        /// This builds a selection question: the picture scope first, then the option or score
        /// boxes. It returns false without storing when auto option detection fails.
        /// </summary>
        private bool PaperSelAxis(SubTitInfo subtit)
        {
            SlicingInfo slicInfo = new SlicingInfo(subtit.tit1tit2seri);
            slicInfo.titseri = subtit.tit1tit2seri;
            slicInfo = GetSlicingInfo(slicInfo);
            // SelOptionAxisNew reads scope4pic, so the scope has to be filled before the option
            // search.
            PaperScoPic(subtit, slicInfo);

            InitAxisItem(slicInfo);
            if (StaticPara.SelectionMode == "auto")
            {
                if (!SelOptionAxisNew(subtit, slicInfo))
                {
                    return false;
                }
            }
            else
            {
                // In non-auto mode with non-Online marking, manual selection with a nonzero
                // tit2scotag or big-question type 8001 gets score cells. Other types, except 6005,
                // get blank boxes through BlkScoAxis after the AI answer list is cleared. Online
                // marking adds no boxes here.
                if (StaticPara.MarkingStyle != "Online")
                {
                    if (StaticPara.SelectionMode == "man" && (StaticPara.TitInfoDict[subtit.tit1seri].tit2scotag != 0 || StaticPara.TitInfoDict[subtit.tit1seri].tit1type == 8001))
                    {
                        CellScoAxis(subtit, slicInfo);
                    }
                    else if (subtit.type != 6005)
                    {
                        InitAIAnswerItem(slicInfo);
                        if (!BlkScoAxis(subtit, slicInfo))
                        {
                            return false;
                        }
                    }
                }
            }


            SetSlicingInfo(slicInfo);


            return true;
        }

        /// <summary>
        /// This locates selection options through SelAxis. The search band runs from the top of the
        /// first scope piece to the bottom of the last one. It is extended to the next question's
        /// bookmark when that bookmark falls on a later image page.
        /// </summary>
        private void SelOptionAxis(SubTitInfo subtit, SlicingInfo slicInfo)
        {
            int minY = slicInfo.scope4pic[0].y;
            int minP = slicInfo.scope4pic[0].pgn;

            int maxH = slicInfo.scope4pic.Last().y + slicInfo.scope4pic.Last().height;
            int maxP = slicInfo.scope4pic.Last().pgn;

            // tar is the bracket pattern for the option letter, chosen by SelFontSize. For
            // example, option B becomes "[ B ]" or "[B]".
            string tar = StaticPara.SelFontSize == 0 ? "[ A ]" : "[A]";
            int currInd = StaticPara.SubTitInfoDict.Keys.ToList().IndexOf(subtit.tit1tit2seri);
            string nextBM = "";
            SubTitInfo nextSubtit = null;
            if (StaticPara.SubTitInfoDict.Count > currInd + 1)
            {
                nextSubtit = StaticPara.SubTitInfoDict.ElementAt(currInd + 1).Value;

                // The next question's bookmark is "Topic_" with its big number, 'd' and the first
                // sub-number segment. If the next question belongs to another big question,
                // "tit1_" with that number is used instead.
                nextBM = "Topic_" + nextSubtit.tit1seri + "d" + nextSubtit.tit2seri.Split('.')[0];
                if (nextSubtit.tit1seri != subtit.tit1seri)
                {
                    nextBM = "tit1_" + nextSubtit.tit1seri;
                }
                if (StaticPara.PDFbookmarks.ContainsKey(nextBM))
                {
                    if ((StaticPara.PDFbookmarks[nextBM][0] - 1) % StaticPara.PgCircle > maxP)
                    {
                        maxH = (int)(StaticPara.PDFbookmarks[nextBM][2] * zoom);
                        maxP = ((int)StaticPara.PDFbookmarks[nextBM][0] - 1) % StaticPara.PgCircle;
                    }
                }
            }

            List<int> lstResult = new List<int>();
            float pic_W = 31f;
            float pic_H = 9f;
            int ansIndex = 0;
            List<KeyValuePair<string, int[]>> selButs = new List<KeyValuePair<string, int[]>>();
            Dictionary<int, string>[] lstBkmDic = new Dictionary<int, string>[0];
            //寻找题库中合适的A
            if (minP == maxP)
            {
                lstBkmDic = new Dictionary<int, string>[1];
                lstBkmDic[0] = new Dictionary<int, string>();

                // On a single page, entries within the band are collected and also grouped by y in
                // lstBkmDic, where texts sharing a y are concatenated. Across pages, entries are
                // taken below minY on the first page and above maxH+10 on the last page.
                foreach (KeyValuePair<string, int[]> sras in BaseModule.SelAxis[slicInfo.paperIndex])
                {
                    if (sras.Key.Trim() != "" && sras.Value[2] < maxH + 10 && sras.Value[2] > minY && minP % StaticPara.PgCircle == sras.Value[0])
                    {
                        selButs.Add(sras);
                        if (!lstBkmDic[0].Keys.Contains(sras.Value[2]))
                        {
                            lstBkmDic[0].Add(sras.Value[2], sras.Key);
                        }
                        else
                        {
                            lstBkmDic[0][sras.Value[2]] += sras.Key;
                        }
                    }
                }
            }
            else
            {
                lstBkmDic = new Dictionary<int, string>[maxP - minP + 1];
                foreach (KeyValuePair<string, int[]> sras in BaseModule.SelAxis[slicInfo.paperIndex])
                {
                    if (sras.Key.Trim() != "" && ((sras.Value[2] < maxH + 10 && sras.Value[0] == maxP % StaticPara.PgCircle) || sras.Value[2] > minY && minP % StaticPara.PgCircle == sras.Value[0]))
                    {
                        selButs.Add(sras);
                    }
                }
            }

            int[] useButLoc = new int[5];
            string useButStr = "";
            // Each option runs up to four passes, and each pass is tried only while the right x
            // ([3]) is still 0. The passes are: the entry contains the pattern; the trimmed entry
            // contains the trimmed pattern; the pattern contains an entry longer than one
            // character; or the letter appears right after an entry ending with "[".
            for (int k = 0; k < subtit.selcount; k++)
            {
                useButLoc = new int[5];
                string kA = tar.Replace('A', BaseModule.SelAns[k]);
                foreach (KeyValuePair<string, int[]> fl in selButs)
                {
                    if (fl.Key.IndexOf(kA) >= 0)
                    {
                        useButLoc = fl.Value;
                        useButStr = fl.Key;
                        break;
                    }
                }
                if (useButLoc[3] == 0)
                {
                    foreach (KeyValuePair<string, int[]> fl in selButs)
                    {
                        if (fl.Key.Trim().IndexOf(kA.Trim()) >= 0)
                        {
                            useButLoc = fl.Value;
                            useButStr = fl.Key;
                            break;
                        }
                    }
                }
                if (useButLoc[3] == 0)
                {
                    foreach (KeyValuePair<string, int[]> fl in selButs)
                    {
                        if (kA.Trim().IndexOf(fl.Key.Trim()) >= 0 && fl.Key.Trim().Length > 1)
                        {
                            useButLoc = fl.Value;
                            useButStr = fl.Key;
                            break;
                        }
                    }
                }
                if (useButLoc[3] == 0)
                {
                    string before = "";
                    foreach (KeyValuePair<string, int[]> fl in selButs)
                    {
                        if (fl.Key.Trim().IndexOf(BaseModule.SelAns[k]) >= 0 && before.EndsWith("["))
                        {
                            useButLoc = fl.Value;
                            useButStr = fl.Key;
                            break;
                        }
                        before = fl.Key.Trim();
                    }
                }

                ThisAddIn.log.WirteLog(MessageType.Pass, "小题" + slicInfo.titseri + "选项：" + BaseModule.SelAns[k] + ";文字" + useButStr + ";坐标： " + useButLoc[0] + " xS " + useButLoc[1] + " yE " + useButLoc[2] + " xE " + useButLoc[3] + " yS " + useButLoc[4] + "\n", System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The box is anchored at the entry's right edge, 17 px wide for SelFontSize 1 and
                // 31 px otherwise, with height 18 ending at entry y [2]. The entry page [0] is
                // folded by InsertAxisItem.
                InsertAxisItem(slicInfo, useButLoc[0], useButLoc[3] - (StaticPara.SelFontSize == 1 ? 17 : (int)(pic_W + 0.5)), useButLoc[2] - (int)(pic_H * 2 + 0.5), (int)(pic_W + 0.5), (int)(pic_H * 2 + 0.5), 0);
            }
            // If the last option box lies on a different page from the scope end, or reaches
            // within 20 px of the scope bottom, the scope is rebuilt to end 20 px below that
            // option.
            if (slicInfo.scope4pic.Last().pgn == useButLoc[0])
            {
                if (useButLoc[2] + 20 > slicInfo.scope4pic.Last().y + slicInfo.scope4pic.Last().height)
                {
                    int xEnd = (useButLoc[0] % 2 == 0 ? (int)(BaseModule.basePage.LeftMargin * zoom) : (int)(BaseModule.basePage.RightMargin * zoom)) + (int)(BaseModule.wdapp.CentimetersToPoints(StaticPara.PaperWidth) * zoom) - 10;
                    ScanCardAxis(slicInfo, StaticPara.split, slicInfo.scope4pic[0].pgn, slicInfo.scope4pic[0].x, slicInfo.scope4pic[0].y, useButLoc[0], xEnd, useButLoc[2] + 20);
                }
            }
            else
            {
                int xEnd = (useButLoc[0] % 2 == 0 ? (int)(BaseModule.basePage.LeftMargin * zoom) : (int)(BaseModule.basePage.RightMargin * zoom)) + (int)(BaseModule.wdapp.CentimetersToPoints(StaticPara.PaperWidth) * zoom) - 10;
                ScanCardAxis(slicInfo, StaticPara.split, slicInfo.scope4pic[0].pgn, slicInfo.scope4pic[0].x, slicInfo.scope4pic[0].y, useButLoc[0], xEnd, useButLoc[2] + 20);
            }

        }

        /// <summary>
        /// This finds each option letter on the page images through textLineDic and returns false
        /// when any letter is missing. endP is the question's end page from scoPage, folded by
        /// PgCircle.
        /// </summary>
        private bool SelOptionAxisNew(SubTitInfo subtit, SlicingInfo slicInfo)
        {
            int minY = slicInfo.scope4pic[0].y;
            int minP = slicInfo.scope4pic[0].pgn;

            int maxH = slicInfo.scope4pic.Last().y + slicInfo.scope4pic.Last().height;
            int endP = StaticPara.scoPage[subtit.tit1tit2seri].Y % StaticPara.PgCircle;
            int maxP = endP;

            string tar = StaticPara.SelFontSize == 0 ? "[ A ]" : "[A]";
            int currInd = StaticPara.SubTitInfoDict.Keys.ToList().IndexOf(subtit.tit1tit2seri);
            string nextBM = "";
            SubTitInfo nextSubtit = null;
            if (StaticPara.SubTitInfoDict.Count > currInd + 1)
            {
                nextSubtit = StaticPara.SubTitInfoDict.ElementAt(currInd + 1).Value;
                // Entries whose serial starts with "0." are not questions (ScanPaper skips them),
                // so one such neighbour is stepped over.
                if (nextSubtit.tit1tit2seri.StartsWith("0."))
                {
                    nextSubtit = StaticPara.SubTitInfoDict.ElementAt(currInd + 2).Value;
                }

                nextBM = "Topic_" + nextSubtit.tit1seri + "d" + nextSubtit.tit2seri.Split('.')[0];
                if (nextSubtit.tit1seri != subtit.tit1seri)
                {
                    nextBM = "tit1_" + nextSubtit.tit1seri;
                }
                if (StaticPara.PDFbookmarks.ContainsKey(nextBM))
                {
                    if ((int)(StaticPara.PDFbookmarks[nextBM][0] - 1) % StaticPara.PgCircle > maxP)
                    {
                        maxH = (int)(StaticPara.PDFbookmarks[nextBM][2] * zoom);
                        // maxP is replaced with the start page that scoPage holds for the next
                        // question's two-segment serial, folded by PgCircle.
                        maxP = StaticPara.scoPage[nextSubtit.tit1seri + "." + nextSubtit.tit2seri.Split('.')[0]].X;
                        maxP = maxP % StaticPara.PgCircle;
                    }
                }
            }

            List<int> lstResult = new List<int>();
            float pic_W = 31f;
            float pic_H = 19f;
            int ansIndex = 0;
            // This holds one dictionary per scope piece, mapping line y to line text. The y limits
            // apply only to the first piece (lines below minY on the start page) and to the last
            // piece (lines above maxH+10 unless the band was extended). Lines whose only selection
            // bucket is an empty "other" are dropped.
            Dictionary<int, string>[] lstBkmDic = new Dictionary<int, string>[slicInfo.scope4pic.Count()];
            int pcle = (StaticPara.split && StaticPara.PgCircle != 6) ? StaticPara.PgCircle : 2;
            for (int ii = 0; ii < slicInfo.scope4pic.Count(); ii++)
            {
                SlicingLocation sl = slicInfo.scope4pic[ii];
                int intpg = sl.pgn;
                lstBkmDic[ii] = new Dictionary<int, string>();
                foreach (KeyValuePair<int, PDFLineMsg> dd in textLineDic[slicInfo.paperIndex * pcle + intpg])
                {
                    if ((dd.Key < maxH + 10 || endP != maxP || ii != (slicInfo.scope4pic.Count() - 1)) && (dd.Key > minY || sl.pgn != minP || ii != 0))
                    {
                        if (dd.Value.SelDic.Count() == 1 && dd.Value.SelDic["other"].Count() == 0)
                        {
                            continue;
                        }
                        lstBkmDic[ii].Add(dd.Key, dd.Value.Lstr);
                    }
                }
            }

            int[] useButLoc = new int[5];
            string useButStr = "";
            // Candidates for the current letter are tokens in that letter's bucket, plus "other"
            // tokens whose text contains the letter. A token must lie horizontally inside the
            // scope piece. abc holds the line of each candidate at the same position.
            for (int k = 0; k < subtit.selcount; k++)
            {
                useButLoc = new int[5];
                string kA = tar.Replace('A', BaseModule.SelAns[k]);
                int ABleft = 0;
                int ABright = 0;
                int ABleftX = 0;
                int ABrightX = 0;
                List<TextPoint> tps = new List<TextPoint>();
                List<PDFLineMsg> abc = new List<PDFLineMsg>();
                for (int ii = 0; ii < lstBkmDic.Count(); ii++)
                {
                    SlicingLocation sl = slicInfo.scope4pic[ii];
                    int xms = sl.x;
                    int intpg = sl.pgn;
                    foreach (KeyValuePair<int, string> fl in lstBkmDic[ii])
                    {
                        PDFLineMsg tempPLM = textLineDic[slicInfo.paperIndex * pcle + intpg][fl.Key];
                        Dictionary<string, List<TextPoint>> seldic = tempPLM.SelDic;
                        if (!seldic.ContainsKey(BaseModule.SelAns[k].ToString()) && seldic["other"].Count() == 0)
                        {
                            continue;
                        }
                        foreach (TextPoint tp in seldic.ContainsKey(BaseModule.SelAns[k].ToString()) ? seldic[BaseModule.SelAns[k].ToString()] : new List<TextPoint>())
                        {
                            if (tp.pointT[1] > xms && tp.pointT[3] < xms + sl.width)
                            {
                                tps.Add(tp);
                                abc.Add(tempPLM);
                            }
                        }
                        foreach (TextPoint tp in seldic["other"])
                        {
                            if (tp.strT.Contains(BaseModule.SelAns[k]) && tp.pointT[1] > xms && tp.pointT[3] < xms + sl.width)
                            {
                                tps.Add(tp);
                                abc.Add(tempPLM);
                            }
                        }
                    }
                }

                // A missing letter is reported to the user and the method returns false, so
                // PaperSelAxis skips SetSlicingInfo for this question.
                if (tps.Count() == 0)
                {
                   
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, slicInfo.titseri + "小题选项" + BaseModule.SelAns[k] + "未找到请点击“重新编辑”，右击该小题重新识别。", Color.Black);
                    return false;
                }
                TextPoint resultTP;
                if (tps.Count() == 1)
                {
                    resultTP = tps[0];
                }
                else
                {
                    // This breaks ties by context. It joins up to six tokens starting three before
                    // the candidate in its line and takes the first window that contains the
                    // bracket pattern. For example, a token at index 5 reads tokens 2 to 7, and
                    // one at index 1 reads tokens 0 to 5. If no window matches, the first
                    // candidate is used.
                    resultTP = null;
                    for (int tptp = 0; tptp < abc.Count(); tptp++)
                    {
                        PDFLineMsg ddd = abc[tptp];
                        int xp = ddd.textLst.IndexOf(tps[tptp]);
                        xp = (xp - 3) < 0 ? 0 : xp - 3;
                        string kkl = "";
                        for (int ikk = 0; ikk < 6 && (xp + ikk) < ddd.textLst.Count(); ikk++)
                        {
                            kkl = kkl + ddd.textLst[xp + ikk].strT;
                        }
                        if (kkl.Contains(tar.Replace('A', BaseModule.SelAns[k])))
                        {

                            resultTP = tps[tptp];
                            break;
                        }
                    }
                    if (resultTP == null)
                    {
                        resultTP = tps[0];
                    }
                }
                // useButLoc is the same array as resultTP.pointT. [3] and [2] are rewritten as the
                // box's right edge and bottom, half a box beyond the token centre. For example,
                // with [1]=100 and [3]=110 the centre is 105, so [3] becomes 121 and the box is x
                // 90 to 121.
                useButLoc = resultTP.pointT;
                useButLoc[3] = (useButLoc[3] + useButLoc[1]) / 2 + (int)(pic_W / 2 + 0.5);
                useButLoc[2] = (useButLoc[4] + useButLoc[2]) / 2 + (int)(pic_H / 2 + 0.5);
                // A left x of 0 is treated as an empty token position and fails the question like
                // a missing letter.
                if (useButLoc[1] == 0)
                {
                    RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, slicInfo.titseri + "小题选项" + BaseModule.SelAns[k] + "未找到请点击“重新编辑”，右击该小题重新识别。", Color.Black);
                    return false;
                }

                ThisAddIn.log.WirteLog(MessageType.Pass, "小题" + slicInfo.titseri + "选项：" + BaseModule.SelAns[k] + ";文字" + useButStr + ";坐标： " + useButLoc[0] + " xS " + useButLoc[1] + " yE " + useButLoc[2] + " xE " + useButLoc[3] + " yS " + useButLoc[4] + "\n", System.Reflection.MethodBase.GetCurrentMethod().Name);
                // isconvert is true because pointT[0] is already an image index. Folding it again
                // would change the index in layouts where (p/(PgCircle/2))%2 differs from p.
                InsertAxisItem(slicInfo, useButLoc[0], useButLoc[3] - (int)(pic_W + 0.5), useButLoc[2] - (int)(pic_H + 0.5), (int)(pic_W + 0.5), (int)(pic_H + 0.5), 0, true);
            }
            // The scope is extended to 20 px below the last option when that option is on another
            // page, or when it passes the scope bottom and sits right of the scope's left x. The
            // start page is halved for PgCircle 4 unsplit, and isCal recomputes x from the
            // margins.
            if (slicInfo.scope4pic.Last().pgn == useButLoc[0])
            {
                if (useButLoc[2] + 20 > slicInfo.scope4pic.Last().y + slicInfo.scope4pic.Last().height && slicInfo.scope4pic.Last().x < slicInfo.axisList.Last().Value.Last().x)
                {
                    int xP = (StaticPara.split || StaticPara.PgCircle != 4) ? slicInfo.scope4pic[0].pgn : slicInfo.scope4pic[0].pgn / 2;
                    int xEnd = (useButLoc[0] % 2 == 0 ? (int)(BaseModule.basePage.LeftMargin * zoom) : (int)(BaseModule.basePage.RightMargin * zoom)) + (int)(BaseModule.wdapp.CentimetersToPoints(StaticPara.PaperWidth) * zoom) - 10;
                    ScanCardAxis(slicInfo, StaticPara.split, xP, slicInfo.scope4pic[0].x, slicInfo.scope4pic[0].y, useButLoc[0], xEnd, useButLoc[2] + 20, true);
                }
            }
            else
            {
                int xP = (StaticPara.split || StaticPara.PgCircle != 4) ? slicInfo.scope4pic[0].pgn : slicInfo.scope4pic[0].pgn / 2;
                int xEnd = (useButLoc[0] % 2 == 0 ? (int)(BaseModule.basePage.LeftMargin * zoom) : (int)(BaseModule.basePage.RightMargin * zoom)) + (int)(BaseModule.wdapp.CentimetersToPoints(StaticPara.PaperWidth) * zoom) - 10;
                ScanCardAxis(slicInfo, StaticPara.split, xP, slicInfo.scope4pic[0].x, slicInfo.scope4pic[0].y, useButLoc[0], xEnd, useButLoc[2] + 20, true);
            }
            return true;
        }

        /// <summary>
        /// This builds a blank-filling or score question. When the picture belongs to a parent
        /// serial, the picture scope stays on the parent's record while the AI answer boxes go on
        /// the sub-question's own record.
        /// </summary>
        private bool PaperBlaknkAxis(SubTitInfo subtit)
        {
            SlicingInfo slicInfo = new SlicingInfo(subtit.tit1tit2seri);
            if (!s_Between(subtit.type, 4000, 6000) && subtit.type >= 1000 && StaticPara.SpecialTest != 2 && StaticPara.SpecialTest != 4 && !(StaticPara.BlankLevel == 2 && subtit.subscotag != 0))
            {
                // The parent key keeps three segments when there are several AI blanks and more
                // than three segments, or exactly one blank and three segments; otherwise it keeps
                // two. For example, "1.3.2" with one blank stays "1.3.2", but with three blanks it
                // becomes "1.3".
                if ((subtit.AIblanks > 1 && subtit.tit1tit2seri.Split('.').Count() > 3) || (subtit.AIblanks == 1 && subtit.tit1tit2seri.Split('.').Count() == 3))
                {
                    slicInfo.titseri = subtit.tit1seri + "." + subtit.tit2seri.Split('.')[0] + "." + subtit.tit2seri.Split('.')[1];
                }
                else
                {
                    slicInfo.titseri = subtit.tit1seri + "." + subtit.tit2seri.Split('.')[0];
                }
            }
            slicInfo = GetSlicingInfo(slicInfo);
            SlicingInfo sl = null;
            // The boxes are cleared and the scope is filled only when the loaded record is the
            // sub-question's own, or when it is the "x.y" parent of an "x.y.1" blank of type 1000
            // to 2000. Otherwise a separate record keyed by the sub-question gets a cleared answer
            // list.
            if (slicInfo.titseri == subtit.tit1tit2seri || (slicInfo.titseri + ".1" == subtit.tit1tit2seri && s_Between(subtit.type, 1000, 2000)))
            {
                InitAxisItem(slicInfo);
                InitAIAnswerItem(slicInfo);
                PaperScoPic(subtit, slicInfo);
                sl = slicInfo;
            }
            else
            {
                sl = new SlicingInfo(subtit.tit1tit2seri);
                sl.titseri = subtit.tit1tit2seri;
                sl = GetSlicingInfo(sl);
                InitAIAnswerItem(sl);
            }
            if (StaticPara.MarkingStyle != "Online")
            {
                if (subtit.type == 1101 || StaticPara.SpecialTest == 2 || StaticPara.SpecialTest == 4)     //添加大题下无小题的填空题型
                {
                    //1.3.1型板式定位套打标签是tit1d1.3，需要加上
                    //1.3型板式定位套打标签是tit1d1.3，不需要加
                    string titt = subtit.tit1tit2seri.Split('.').Count() == 2 ? subtit.tit1tit2seri + ".1" : subtit.tit1tit2seri;
                    // This looks for the tblAI_ bookmark (dots to 'd') in the Word document, first
                    // with ".1" appended for two-segment serials and then without it. If neither
                    // exists, an error is shown but the lookup below still runs.
                    if (!BaseModule.wddoc.Bookmarks.Exists(("tblAI_" + titt).Replace('.', 'd')))
                    {
                        titt = subtit.tit1tit2seri;
                        if (!BaseModule.wddoc.Bookmarks.Exists(("tblAI_" + titt).Replace('.', 'd')))
                        {
                            RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "获取人工智能识别框格出错，请重试。", Color.Black);
                        }
                    }
                    float butx = 0f;
                    float buty = 0f;
                    int pg = 0;
                    pg = (int)StaticPara.PDFbookmarks[("tblAI_" + titt).Replace('.', 'd')][0] - 1;
                    butx = StaticPara.PDFbookmarks[("tblAI_" + titt).Replace('.', 'd')][1];
                    buty = StaticPara.PDFbookmarks[("tblAI_" + titt).Replace('.', 'd')][2];

                    if (StaticPara.SpecialTest == 2 || StaticPara.SpecialTest == 4)
                    {
                        butx -= 2f;
                    }
                    pg = pg % StaticPara.PgCircle;
                    // AIchars cells of 41x47 px step right by 39.5 px from the bookmark. For
                    // example, with butx*zoom = 100, cell 2 starts at (int)(100+0.5+79) = 179. The
                    // page is folded by PgCircle here, and InsertAIAnswerItem folds it again by
                    // layout.
                    for (int i = 0; i < subtit.AIchars; i++)
                    {
                        InsertAIAnswerItem(sl, pg,
                           (int)(2 + butx * zoom + 0.5 - 2 + i * 39.5f), (int)(buty * zoom + 0.6 - 3), 41, 47);
                    }
                }
                else if (StaticPara.TitInfoDict[subtit.tit1seri].tit2scotag == 0 && s_Between(StaticPara.TitInfoDict[subtit.tit1seri].tit1type, 1000, 3000) || (subtit.subscotag == 0 && s_Between(subtit.type, 1000, 2000)))
                {
                    if (!BlkScoAxis(subtit, sl))
                    {
                        return false;
                    }
                }
                else
                {
                    CellScoAxis(subtit, sl);
                }
            }
            else
            {
                // Online marking drops the boxes of the loaded record. sl, which is the same
                // object when the record is the sub-question's own, is still stored below.
                slicInfo.axisList = new Dictionary<int, List<SlicingLocation>>();
            }
            SetSlicingInfo(sl);

            return true;
        }

        private bool PaperCalAxis(SubTitInfo subtit)
        {
            // The record is a new object, not loaded from the dictionary, so storing it replaces
            // any earlier boxes for this serial with the picture scope alone.
            SlicingInfo slicInfo = new SlicingInfo(subtit.tit1tit2seri);
            PaperScoPic(subtit, slicInfo);
            SetSlicingInfo(slicInfo);
            return true;
        }

        private void CellScoAxis(SubTitInfo subtit, SlicingInfo slicInfo)
        {
            // This lays out score cells to the right of the "j_" bookmark. There is one cell per
            // scoreLst entry, or 2 when the list is empty or for auto-mode selection types. Cells
            // are 34x17 px stepping 33.7; in auto selection mode they are 26 px wide stepping 29.
            // For example, with x*zoom = 100 the second default cell starts at (int)(136.2) = 136.
            string bkm = "j_" + subtit.tit1seri + "_" + subtit.tit2seri;
            bkm = bkm.Replace('.', 'd');
            float hei = 17;
            float wid = 33.7f;
            int offset = 0;
            int pg = (int)StaticPara.PDFbookmarks[bkm][0] - 1;
            float x = StaticPara.PDFbookmarks[bkm][1];
            float y = StaticPara.PDFbookmarks[bkm][2];
            if (s_Between(subtit.type, 2000, 4000) && StaticPara.SelectionMode == "auto")
            {
                wid = 25;
                offset = 4;
            }
            int dic = subtit.scoreLst != null && subtit.scoreLst.Count() != 0 && (!s_Between(subtit.type, 2000, 4000) || StaticPara.SelectionMode != "auto") ? subtit.scoreLst.Count() : 2;
            for (int k = 0; k < dic; k++)
            {
                InsertAxisItem(slicInfo, pg, (int)(x * zoom + 4 + 0.5 - 2 + (wid + offset) * k), (int)(y * zoom + 1), (int)wid + 1, (int)hei, 0);

            }
        }

        public bool SelScoAxis(SubTitInfo tempTit, SlicingInfo slicInfo)
        {
            // This finds the answer bracket behind a "Sel_" bookmark (dots to underscores). Lines
            // less than 30 px below the bookmark that contain an ASCII or full-width parenthesis
            // are scanned for closing-bracket tokens ending right of xS-40. The page is folded in
            // the same way as InsertAxisItem.
            string bkm = "Sel_" + tempTit.tit1tit2seri.Replace(".", "_");
            List<float> postX = StaticPara.PDFbookmarks[bkm];
            int yS = (int)(StaticPara.PDFbookmarks[bkm][2] * zoom);
            int intpg = (int)(StaticPara.PDFbookmarks[bkm][0]) - 1;
            int xS = (int)(StaticPara.PDFbookmarks[bkm][1] * zoom);


            int paperIndex = 0;
            paperIndex = intpg / StaticPara.PgCircle;
            if (StaticPara.PgCircle == 6 || (!StaticPara.split && StaticPara.PgCircle == 4))
            {
                intpg = (intpg / (StaticPara.PgCircle / 2)) % 2;
            }
            else
            {
                intpg = intpg % StaticPara.PgCircle;
            }
            int pgCircle = StaticPara.split && StaticPara.PgCircle != 6 ? StaticPara.PgCircle : 2;
            Dictionary<int, string> boarSel = new Dictionary<int, string>();
            foreach (KeyValuePair<int, PDFLineMsg> ff in textLineDic[slicInfo.paperIndex * pgCircle + intpg])
            {
                if (ff.Key < yS + 30 && ff.Key > yS)
                {
                    if (ff.Value.Lstr.Contains("(") || ff.Value.Lstr.Contains(")") || ff.Value.Lstr.Contains("（") || ff.Value.Lstr.Contains("）"))
                    {
                        boarSel.Add(ff.Key, ff.Value.Lstr);
                    }
                }
            }
            List<KeyValuePair<string, int[]>> bklft = new List<KeyValuePair<string, int[]>>();
            List<KeyValuePair<string, int[]>> bkrht = new List<KeyValuePair<string, int[]>>();
            foreach (int key in boarSel.Keys)
            {
                List<TextPoint> llt = textLineDic[slicInfo.paperIndex * pgCircle + intpg][key].textLst;
                foreach (TextPoint tk in llt)
                {
                    if (tk.strT.Trim() != "" && tk.pointT[3] > xS - 40)
                    {
                        if (tk.strT == ")" || tk.strT == "）")
                        {
                            bkrht.Add(new KeyValuePair<string, int[]>(tk.strT, tk.pointT));
                        }
                    }
                }
            }


            // Exactly one closing bracket gives an AI answer box of height 27 from xS+2 to that
            // bracket's right edge plus 1. None or several return false and add no box.
            if (bkrht.Count() == 1)
            {
                InsertAIAnswerItem(slicInfo, intpg, xS + 2, yS, bkrht[0].Value[3] - xS + 1, 27, true);
            }
            else
            {
                return false;
            }
            return true;


        }

        /// <summary>
        /// 获取一行中需要的信息
        /// </summary>
        /// <param name="slicInfo"></param>
        /// <param name="yS"></param>
        /// <param name="xS"></param>
        /// <param name="xE"></param>
        /// <param name="pg"></param>
        /// <returns></returns>
        private int BlkLineSoc(SlicingInfo slicInfo, float yS, float xS, float xE, int pg)
        {
            int ansIndex = 0;
            List<KeyValuePair<string, int[]>> butlist = new List<KeyValuePair<string, int[]>>();
            foreach (KeyValuePair<string, int[]> sras in BaseModule.SelAxis[slicInfo.paperIndex])
            {
                if (sras.Key.Trim() != "" && sras.Value[2] > yS && sras.Value[2] > yS + 50 && sras.Value[1] > xS && sras.Value[1] < xE && pg % StaticPara.PgCircle == sras.Value[0])
                {
                    butlist.Add(sras);
                }
            }

            return ansIndex;
        }
        #endregion
        /// <summary>
        /// 获取期望页码的x坐标
        /// </summary>
        /// <param name="pgn"></param>
        /// <returns></returns>
        public float PageX(int pgn)
        {
            // This returns the left x, in Word points, of page pgn's column. For A3 column layouts
            // it is the side's margin minus 0.5 cm plus the column index times (Mid + gap), where
            // the gap is 5 points for PgCircle 6 and 1.5 cm otherwise. Split PgCircle 4 alternates
            // margins by parity. Any other layout returns 0.
            float x = 0;
            if (StaticPara.PaperSize == "A3" && (StaticPara.PgCircle == 6 || !StaticPara.split))
            {
                x = pgn % StaticPara.PgCircle < StaticPara.PgCircle / 2 ? BaseModule.basePage.LeftMargin : BaseModule.basePage.RightMargin;
                x -= BaseModule.wdapp.CentimetersToPoints(0.5f);
                x += pgn % (StaticPara.PgCircle / 2) * (BaseModule.basePage.Mid + (StaticPara.PgCircle == 6 ? 5 : BaseModule.wdapp.CentimetersToPoints(1.5f)));
            }
            else if (StaticPara.PgCircle == 4)
            {
                x = pgn % 2 == 1 ? BaseModule.basePage.RightMargin : BaseModule.basePage.LeftMargin;
                x -= BaseModule.wdapp.CentimetersToPoints(0.5f);
            }
            return x;
        }
     
        /// <summary>
        /// This fills coordinates for every question in SubTitInfoDict order. The first selection
        /// or blank question that fails stops the walk and returns false, leaving records already
        /// stored in place. Exceptions are logged and also return false.
        /// </summary>
        public bool ScanPaper()
        {
            try
            {
                // ScoPages runs before any builder; ScanCardAxis and SelOptionAxisNew read
                // StaticPara.scoPage.
                ScoPages();
                foreach (SubTitInfo tit in StaticPara.SubTitInfoDict.Values)
                {
                    if (tit.tit1tit2seri.StartsWith("0."))
                    {
                        continue;
                    }
                    else if (s_Between(tit.type, 3000, 4000))
                    {
                        if(!PaperSelAxis(tit))
                        {
                            return false;
                        }
                    }
                    else if ((s_Between(tit.type, 4000, 6000) || tit.type < 1000) && tit.tit2seri.Split('.').Count() == 1)
                    {
                        if (StaticPara.MarkingStyle == "Online")
                        {
                            PaperCalAxis(tit);
                        }
                        else
                        {
                            T2PDFCalcAxis(tit, 3, StaticPara.split);
                        }
                    }
                    // A punctuation question and an underlined dictation answer (6010, no tblAI_ grid) get
                    // only their picture scope: GetJson reads the underline's box from its blk_ bookmark.
                    else if (tit.type == 6001 || tit.type == 6010)
                    {
                        SlicingInfo slicInfo = new SlicingInfo(tit.tit1tit2seri);
                        slicInfo.titseri = tit.tit1tit2seri;
                        slicInfo = GetSlicingInfo(slicInfo);
                        PaperScoPic(tit, slicInfo);
                    }
                    else
                    {
                        if (!PaperBlaknkAxis(tit))
                        {
                            return false;
                        }
                    }

                }

                return true;
            }
            catch(Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "M1切图异常：" + ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                return false;
            }
          
        }

        /// <summary>
        /// 计算题目事业编号
        /// subTitInfo对象,返回试卷序列
        /// </summary>
        /// <param name="subTitInfo"></param>
        /// <returns></returns>
        private int SubTitPaperIndex(SlicingInfo slicInfo, int in_page, bool split)
        {
            // This sets the zero-based paper of an unfolded page; for example, page 9 with
            // PgCircle 4 is paper 2.
            int paperIdx = in_page / StaticPara.PgCircle;
            slicInfo.paperIndex = paperIdx;
            return paperIdx;
        }

        #region 区域添加扫描坐标
        /// <summary>
        /// 小题计算题
        /// </summary>
        /// <param name="in_png"></param>
        /// <param name="in_X"></param>
        /// <param name="in_Y"></param>
        /// <param name="in_height"></param>
        /// <param name="in_width"></param>
        private void InsertAxisItem(SlicingInfo slicInfo, int in_png, int in_X, int in_Y, int in_width, int in_height, int index, bool isconvert = false)
        {

            // This folds an unfolded page into an image index unless isconvert says it is already
            // folded. Column layouts use the side: with PgCircle 6, page 7 gives (7/3)%2 = 0.
            // Others use p%PgCircle: split PgCircle 4, page 7 gives 3. The SlicingLocation
            // constructor takes height before width.
            if (!isconvert)
            {
                if (StaticPara.PgCircle == 6 || (!StaticPara.split && StaticPara.PgCircle == 4))
                {
                    in_png = (in_png / (StaticPara.PgCircle / 2)) % 2;
                }
                else
                {
                    in_png = in_png % StaticPara.PgCircle;
                }
            }
            SlicingLocation sl = new SlicingLocation(in_png, in_X, in_Y, in_height, in_width, 0);
            // Boxes are grouped by index, and a group is created on first use. GetAxisInfo reads
            // the groups as keys 0 to Count-1.
            if (!slicInfo.axisList.ContainsKey(index))
            {
                slicInfo.axisList.Add(index, new List<SlicingLocation>());
            }
            slicInfo.axisList[index].Add(sl);
        }

        private void InitAxisItem(SlicingInfo slicInfo)
        {
            // Clearing keeps the same dictionary object, so a record already stored in
            // SlicingInfoDict sees the change at once.
            if (slicInfo.axisList != null)
            {
                slicInfo.axisList.Clear();
            }
            else
            {
                slicInfo.axisList = new Dictionary<int, List<SlicingLocation>>();
            }
        }



        private void InsertAIAnswerItem(SlicingInfo slicInfo, int in_png, int in_X, int in_Y, int in_width, int in_height, bool isconvert = false)
        {
            // This uses the same page folding as InsertAxisItem. The box is appended to
            // answerScopeList, so that list must exist; the callers here run InitAIAnswerItem
            // first except in SelScoAxis.
            if (!isconvert)
            {
                if (StaticPara.PgCircle == 6 || (!StaticPara.split && StaticPara.PgCircle == 4))
                {
                    in_png = (in_png / (StaticPara.PgCircle / 2)) % 2;
                }
                else
                {
                    in_png = in_png % StaticPara.PgCircle;
                }
            }
            SlicingLocation sl = new SlicingLocation(in_png, in_X, in_Y, in_height, in_width, 0);
            slicInfo.answerScopeList.Add(sl);
        }
        private void InitAIAnswerItem(SlicingInfo slicInfo)
        {
            if (slicInfo.answerScopeList != null)
            {
                slicInfo.answerScopeList.Clear();
            }
            else
            {
                slicInfo.answerScopeList = new List<SlicingLocation>();
            }
        }

        /// <summary>
        /// 区域插入扫描
        /// </summary>
        /// <param name="is_Page"></param>
        /// <param name="in_png"></param>
        /// <param name="in_X"></param>
        /// <param name="in_Y"></param>
        /// <param name="in_width"></param>
        /// <param name="in_height"></param>
        /// <param name="in_paidx"></param>
        public void InsertScopeItem(SlicingInfo slicInfo, bool is_Page, int in_png, int in_X, int in_Y, int in_width, int in_height, int in_paidx = 0, bool is_Remove = false)
        {
            // The page is stored as given, without folding, so callers pass image indices.
            // is_Remove replaces the scope list with one holding only this piece; otherwise the
            // piece is appended to the existing list.
            ThisAddIn.log.WirteLog(MessageType.Pass, "小题" + slicInfo.titseri + "坐标： " + in_png + " " + in_X + " " + in_Y + " " + in_height + " " + in_width + " " + in_paidx, System.Reflection.MethodBase.GetCurrentMethod().Name);
            SlicingLocation sl = new SlicingLocation(in_png, in_X, in_Y, in_height, in_width, in_paidx);
            if (is_Remove)
            {
                slicInfo.scope4pic = new List<SlicingLocation>();
            }
            slicInfo.scope4pic.Add(sl);
        }

        private void InitScopeItem(SlicingInfo slicInfo)
        {
            if (slicInfo.scope4pic != null)
            {
                slicInfo.scope4pic.Clear();
            }
            else
            {
                slicInfo.scope4pic = new List<SlicingLocation>();
            }
        }

        #endregion

        #region 数据交换
        /// <summary>
        /// 存储坐标
        /// </summary>
        /// <param name="slicInfo"></param>
        private void SetSlicingInfo(SlicingInfo slicInfo)
        {
            // This inserts or replaces the record under its titseri.
            if (StaticPara.SlicingInfoDict.ContainsKey(slicInfo.titseri))
            {
                StaticPara.SlicingInfoDict[slicInfo.titseri] = slicInfo;
            }
            else
            {
                StaticPara.SlicingInfoDict.Add(slicInfo.titseri, slicInfo);
            }
        }
        /// <summary>
        /// 读坐标
        /// </summary>
        /// <param name="slicInfo"></param>
        public SlicingInfo GetSlicingInfo(SlicingInfo slicInfo)
        {
            // SlicingInfo is a reference type, so this returns the stored object itself, and edits
            // made before SetSlicingInfo already show in the dictionary. A missing key yields a
            // fresh record that is not yet stored.
            if (StaticPara.SlicingInfoDict.ContainsKey(slicInfo.titseri))
            {
                slicInfo = StaticPara.SlicingInfoDict[slicInfo.titseri];
            }
            else
            {
                slicInfo = new SlicingInfo(slicInfo.titseri);
            }
            return slicInfo;
        }


        /// <summary>
        /// 获取扫描坐标
        /// </summary>
        /// <param name="titseri"></param>
        /// <returns>页码/X/Y/width/height</returns>
        public Dictionary<int,List<int>> GetAxisInfo(string titseri)
        {
            // Each group becomes a list of five integers per box in the order pgn, x, y, width,
            // height. For example, a group of two boxes gives ten integers.
            SlicingInfo slicInfo = StaticPara.SlicingInfoDict[titseri];
            Dictionary<int, List<int>> dic = new Dictionary<int, List<int>>();
            if(slicInfo.axisList!=null)
            {
                for(int i = 0;i< slicInfo.axisList.Count();i++)
                {
                    dic.Add(i, new List<int>());
                    foreach (SlicingLocation sl in slicInfo.axisList[i])
                    {
                        dic[i].Add(sl.pgn);
                        dic[i].Add(sl.x);
                        dic[i].Add(sl.y);
                        dic[i].Add(sl.width);
                        dic[i].Add(sl.height);
                    }
                }
              
            }
            return dic;
        }

        public int[] GetAnswerInfo(string titseri)
        {
            // This returns the AI answer boxes as one flat array with five integers per box, in
            // the same order as GetAxisInfo.
            SlicingInfo slicInfo = StaticPara.SlicingInfoDict[titseri];
            List<int> dic = new List<int>();
            if (slicInfo.answerScopeList != null)
            {
                foreach (SlicingLocation sl in slicInfo.answerScopeList)
                {
                    dic.Add(sl.pgn);
                    dic.Add(sl.x);
                    dic.Add(sl.y);
                    dic.Add(sl.width);
                    dic.Add(sl.height);
                }
            }
            return dic.ToArray();
        }

        /// <summary>
        /// 单页使用
        /// </summary>
        /// <param name="titseri"></param>
        /// <returns></returns>
        public List<List<int>> GetBlankScan(string titseri)
        {
            SlicingInfo slicInfo = StaticPara.SlicingInfoDict[titseri];
            List<List<int>> lst = new List<List<int>>();
            if (slicInfo.answerScopeList != null)
            {
                // ppmode 0 packs all boxes into one list of 5n integers; other modes return one
                // five-integer list per box.
                if (RibbonX.ppmode == 0)
                {
                    lst.Add(new List<int>());
                    foreach (SlicingLocation sl in slicInfo.answerScopeList)
                    {
                        lst[0].AddRange(new List<int> { sl.pgn, sl.x, sl.y, sl.width, sl.height });
                    }
                }
                else
                {
                    foreach (SlicingLocation sl in slicInfo.answerScopeList)
                    {
                        lst.Add(new List<int> { sl.pgn, sl.x, sl.y, sl.width, sl.height });
                    }
                }
            }

            return lst;
        }

        public List<int> GetPaperIndex(string titseri)
        {
            // The record's own paperIndex comes first, followed by each other distinct nonzero
            // paper of the scope pieces. For example, paperIndex 1 with pieces on papers 1, 2 and
            // 2 gives [1, 2].
            List<int> lstResult = new List<int>();
            SlicingInfo slicInfo = StaticPara.SlicingInfoDict[titseri];
            lstResult.Add(slicInfo.paperIndex);
            foreach (SlicingLocation sl in slicInfo.scope4pic)
            {
                if (sl.paperIdx != 0 && sl.paperIdx != slicInfo.paperIndex && !lstResult.Contains(sl.paperIdx))
                {
                    lstResult.Add(sl.paperIdx);
                }
            }
            return lstResult;
        }
        #endregion

        private bool JudSATMath(TitInfo tit1Info, bool split)
        {
            int intpg = 0;
            float xpos = 0.0f;
            float ypos = 0.0f;
            try
            {
                // For each sub-question, this selects its "SAT_MATH_" bookmark in Word, moves the
                // selection with HomeKey, and reads the page-relative position and page number;
                // the page is made zero-based. The first failure, or any exception, returns false,
                // and an exception is also reported to the user.
                Dictionary<string, SubTitInfo> lstSub = refTitInfo.FindSubTitList(tit1Info.tit1seri, false);
                ThisAddIn.log.WirteLog(MessageType.Info, "SAT坐标获取,大题：" + tit1Info.tit1seri, System.Reflection.MethodBase.GetCurrentMethod().Name);
                ThisAddIn.log.WirteLog(MessageType.Info, "SAT坐标获取,小题量：" + lstSub.Count(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                string util_1 = "";
                foreach (SubTitInfo subt in lstSub.Values)
                {
                    List<int> iAxis = new List<int>();
                    util_1 = "SAT_MATH_" + subt.tit1seri + "_"+ subt.tit2seri.Replace(".", "d");
                    ThisAddIn.log.WirteLog(MessageType.Info, "SAT坐标获取,题号：" + subt.tit2seri, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    ThisAddIn.log.WirteLog(MessageType.Info, "SAT坐标获取,书签：" + util_1, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    BaseModule.SelectBM(util_1);
                    Microsoft.Office.Interop.Word.Selection select = BaseModule.wdapp.Selection;
                    object start = Type.Missing;
                    object end = Type.Missing;
                    select.HomeKey(ref start, ref end);
                    xpos = BaseModule.wdapp.Selection.get_Information(WdInformation.wdHorizontalPositionRelativeToPage);
                    ypos = BaseModule.wdapp.Selection.get_Information(WdInformation.wdVerticalPositionRelativeToPage);
                    intpg = BaseModule.wdapp.Selection.get_Information(WdInformation.wdActiveEndPageNumber) - 1;

                    if (!GetSATAxisFromOrigin(subt.tit1tit2seri, intpg, xpos, ypos, split))
                    {
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "SAT坐标获取出错" + ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Error, "第" + tit1Info.tit1seri + "大题，坐标获取出错，请重试。", Color.Black);
                return false;
            }
            return true;
        }



        private bool GetSATAxisFromOrigin(string tnum, int pgn, float xpos, float ypos, bool split)
        {
            //获取切片信息，如果之前数据库有切片信息则读取，没用重新生成并写入
            SlicingInfo slicInfo = new SlicingInfo(tnum);
            SlicingInfo sl = GetSlicingInfo(slicInfo);
            List<int> iAxis = new List<int>();
            // This rounds the bookmark origin to pixels and shifts it 2 px down. Questions whose
            // second serial segment is above 9 shift a further 3 px right.
            int x = (int)(xpos * zoom + 0.5);
            int y = (int)(ypos * zoom + 0.5) + 2;
            int pg = pgn % StaticPara.PgCircle;
            if (int.Parse(slicInfo.titseri.Split('.')[1]) > 9)
            {
                x = x + 3;
            }

            InitAxisItem(slicInfo);
            // The 4x12 grid skips three cells (column 1 rows 1 and 3, column 4 row 1), which
            // leaves 45 boxes. The record is a new object, so earlier boxes for this serial are
            // replaced.
            for (int j = 1; j <= 4; j++)
            {
                for (int k = 1; k <= 12; k++)
                {
                    if (j == 1 && (k == 1 || k == 3))
                    {
                        continue;
                    }
                    if (j == 4 && k == 1)
                    {
                        continue;
                    }
                    else
                    {

                        InsertAxisItem(slicInfo, pg, x + SAT_Math_X[j - 1], y + SAT_Math_Y[k - 1], 24, 17, 0);
                    }
                }
            }
            InitScopeItem(slicInfo);
            // The scope is a fixed 119x212 block starting 9 px left of and 1 px above the origin.
            InsertScopeItem(slicInfo, true, pg, x - 9, y - 1, 119, 212, 0);
            SubTitPaperIndex(slicInfo, pgn, split);
            SetSlicingInfo(slicInfo);
            return true;
        }


        /// <summary>
        /// 计算T2_PDF坐标
        /// </summary>
        /// <param name="tit">数据源</param>
        /// <param name="split">是否切分</param>
        private void MixedAxis(SubTitInfo subTitInfo, int ctl, bool split = false)
        {
            try
            {
                // This dispatches by type range: auto-mode selection types use T2PDFSelAxisNew,
                // blank types and manual selection types use T2PDFBlankAxis, and calculation types
                // use T2PDFCalcAxis. Any exception is logged and not rethrown.
                if (s_Between(subTitInfo.type, 2000, 4000) && StaticPara.SelectionMode == "auto")
                {
                    T2PDFSelAxisNew(subTitInfo, split);
                }
                else if (s_Between(subTitInfo.type, 1000, 2000) || (s_Between(subTitInfo.type, 2000, 4000) && StaticPara.SelectionMode == "man"))
                {
                    T2PDFBlankAxis(subTitInfo, ctl, split);
                }
                else if (s_Between(subTitInfo.type, 4000, 6000))
                {
                    T2PDFCalcAxis(subTitInfo, ctl, split);
                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, "小题" + subTitInfo.tit1tit2seri + "获取坐标出错：" + ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                return;
            }
        }

        private string WordV = "2010";
    }
}
