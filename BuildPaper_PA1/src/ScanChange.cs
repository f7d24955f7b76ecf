/*
 * Keeps the numbered sub-question list in StaticPara (subTitLst and SubTitInfoDict) in step with
 * the Word document's bookmarks, tag pictures and the data grid. Numbers are dotted strings such
 * as "1.2" or "1.2.3", and DeleteSubtit renumbers later entries after a removal, then rebuilds the
 * dictionary from the list. SaveScanChange turns sImg/eImg marker pictures into Start_Img/End_Img
 * bookmarks. It then walks the dictionary keys in order twice, first with SubScanChange and then
 * with DelSubTagn, before splitting and saving the document. CreatSubTitTag draws start/end PNG
 * tags under saveFolder\TagImg, and the right-click handler finds the sub-question under the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Office.Interop.Word;
using System.Drawing;
using Microsoft.Office.Core;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Reflection;
namespace BuildPaper_PA1
{
    partial class ScanChange : BaseModule
    {
        /// <summary>
        /// 是否处于【添加小题】模式
        /// </summary>
        public static Boolean is_Add = false;
        /// <summary>
        /// 新建小题的初始化进度数
        /// </summary>
        public static int Process = 0;
        public static String theSubtit = "";

        #region 修改（删除和添加）选区和标签切图
        /// <summary>
        /// 修改（删除和添加）选区（后续）和标签切图
        /// </summary>
        /// <param name="titnum">操作小题数</param>
        /// <param name="ctl">切割文件数</param>
        public void DeleteSubtit(String titnum, int ctl = 0)
        {
            try
            {
                // Screen updating is switched back on near the end of the try block, after the
                // grid refresh.
                wdapp.ScreenUpdating = false;
                int tit1; int tit2; int tit3;
                // For example, "1.2" gives 1, 2, 0 and "1.2.3" gives 1, 2, 3.
                getIntSubtit(titnum, out tit1, out tit2, out tit3);//获取操作的小题坐标{1,1}
                SubTitInfo addsub = null;
                int titlast = 0;
                // With ctl 1 the tag and bookmark of the second-level number tit1.tit2 are removed
                // before the loop, even when titnum has three levels; for "1.2.3" that is "1.2".
                if (ctl == 1)
                {
                    RefredSubTag(tit1 + "." + tit2, "", 2);
                    ChangeSubtitBookmark(tit1 + "." + tit2, "");
                }//删除小题书签和区域   
                for (int i = 0; i < StaticPara.subTitLst.Count; i++)
                {
                    // An entry matches when it is titnum itself or lies beneath it. For "1.2",
                    // both "1.2" and "1.2.1" match, but "1.20" does not, because the prefix test
                    // includes the dot.
                    SubTitInfo sub = StaticPara.subTitLst[i];
                    // 获取所有含titnum小题标签信息
                    if ((sub.tit1tit2seri.StartsWith(titnum + ".") || sub.tit1tit2seri == titnum) &&
                        (ctl != 2 || tit3 != 0 && ctl == 2 && sub.tit1tit2seri != tit1 + ".tit2"))
                    { //判断该小题是否是操作小题的小题（如{1,1,1}是{1,1}的小题）或等于本身的小题//是的话就删除所有匹配小题
                        if (addsub == null && ctl == 2)
                        { //当父级小题大于3级且修改编码不等于0时为第一个子小题生成新的小题
                            addsub = new SubTitInfo(); //修改后的小题的新对象，新增一个小题插入子小题前一格
                            InitSubTitInfo(addsub, sub, true);
                            InitSubTitInfo(addsub, tit1, tit2.ToString());//初始化为子小题的初始题号
                            StaticPara.subTitLst.Insert(i, addsub);
                            // Created at most once per call, from the first matching entry, and
                            // only when ctl is 2. It is inserted just before that entry and takes
                            // the number tit1.tit2.
                            i++;
                        }
                        StaticPara.subTitLst.Remove(sub);//移除符合{1,1,1}的小题
                        ChangeSubtitBookmark(sub.tit1tit2seri, "");//移除小题标签对应的书签
                        if (tit3 == 0 || s_Between(sub.type, 4000, 5500))
                        {//删除的是二级小题或类2类型小题时，需要删除其标签
                            RefredSubTag(sub.tit1tit2seri, "", 2);
                        }
                        // Remove shifted the next entry into slot i, so stepping back lets the
                        // loop's i++ land on it. After an insert, the earlier i++ already moved
                        // past addsub, so addsub is not visited again.
                        --i;
                    }
                    else if (sub.tit1seri == tit1)
                    {//判断该小题是否是操作小题的大题
                        // Entries numbered "0.x" are never renumbered.
                        if (!sub.tit1tit2seri.StartsWith("0."))
                        {
                            int s_tit2; int s_tit3;
                            getIntSubtit(sub.tit1tit2seri, out tit1, out s_tit2, out s_tit3);
                            // Deleting "1.2" (tit3 is 0) shifts every later second-level group
                            // down by one. "1.3" becomes "1.2", "1.3.1" becomes "1.2.1" and "1.4"
                            // becomes "1.3", while "1.1" is left alone.
                            if (s_tit2 > tit2 && tit3 == 0)
                            {//修改编码为0时，修改小题的题号从下一个小题开始依次减1（删除了一个）
                                // titlast holds the previous entry's s_tit2, so the group rename
                                // for tit1.s_tit2 runs once, on the first entry of each group.
                                // This holds as long as the group's entries sit together in
                                // ascending order in the list.
                                if (titlast < s_tit2)
                                {
                                    String theold = tit1 + "." + s_tit2;
                                    ChangeSubtitBookmark(theold, tit1 + "." + (s_tit2 - 1));
                                    RefredSubTag(theold, tit1 + "." + (s_tit2 - 1), 0);
                                    RefreshSubTitseri(theold, tit1 + "." + (s_tit2 - 1));
                                }
                                RefreshSubtit(sub, (s_tit2 - 1) + (s_tit3 != 0 ? "." + s_tit3 : ""));
                            }
                            else if (s_tit2 == tit2 && s_tit3 > tit3)
                            {//修改编码不为0表示修改父级小题的子小题，之后的子小题依次减1
                                RefreshSubtit(sub, tit2 + "." + (s_tit3 - 1));
                            }
                            titlast = s_tit2;
                        }
                    }
                }
                RefreshTitInfo refrtitinfo = new RefreshTitInfo();
                refrtitinfo.ReFormSubTitDicSort();//更新小题字典StaticPara.SubTitInfoDict
                // ToDictionary throws on a duplicate tit1tit2seri, and the catch below only logs
                // it. The save and tag passes walk this dictionary's keys in enumeration order.
                StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);//通知list更新字典索引
                //刷新datagridview表格
                RibbonX.uc_Main.ucDataGrid.dGridView.ClearSelection();
                // Clearing DataSource first makes BindData attach to the refreshed list rather
                // than keep the old binding.
                RibbonX.uc_Main.ucDataGrid.dGridView.DataSource = null;
                RibbonX.uc_Main.ucDataGrid.BindData();
                RibbonX.uc_Main.ucDataGrid.UpdateFormat();
                RibbonX.uc_Main.ucDataGrid.UpdateNumSco();
                StaticPara.UpdateProBar();
                RibbonX.uc_Main.DisposedUCEvent(null, false, titnum, 5);
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Pass, titnum + "小题删除完成", Color.Black);
                wdapp.ScreenUpdating = true;
            }
            catch (Exception e)
            {
                // On an error the grid refresh, the completion message and the restore of
                // ScreenUpdating are all skipped.
                ThisAddIn.log.WirteLog(MessageType.Pass, "删除小题出错：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Renames one entry in place. The old number is kept so its bookmark can be moved, for
        /// example from "1.3.1" to "1.2.1". The tag is regenerated for two-part numbers and for
        /// types in the 4000–5500 band. RefreshSubTitseri runs only when the new tit2 part has no
        /// dot, meaning the entry itself is second level.
        /// </summary>
        private void RefreshSubtit(SubTitInfo sub, string tit2)
        {
            String removeStr = sub.tit1tit2seri;//获取原小题数
            InitSubTitInfo(sub, sub.tit1seri, tit2);//修改顺序
            ChangeSubtitBookmark(removeStr, sub.tit1tit2seri);//替换小题书签
            if (sub.tit1tit2seri.Split('.').Count() == 2 || s_Between(sub.type, 4000, 5500))
            {//如果是二级的小题或类2类型小题需要从新生成标签
                RefredSubTag(removeStr, sub.tit1tit2seri, 0);
            }
            if (tit2.Split('.').Count() == 1)
            {
                RefreshSubTitseri(removeStr, sub.tit1tit2seri);
            }
        }

        /// <summary>
        /// 把小题号拆分为各级题号
        /// </summary>
        /// <param name="titnum">小题号，如1.2或1.2.3</param>
        /// <param name="tit1">大题号</param>
        /// <param name="tit2">小题号</param>
        /// <param name="tit3">子小题号，没有时为0</param>
        private void getIntSubtit(String titnum, out int tit1, out int tit2, out int tit3)
        {
            String[] tits = titnum.Split('.');
            tit1 = int.Parse(tits[0]);
            tit2 = int.Parse(tits[1]);
            if (tits.Count() == 3)
            {
                tit3 = int.Parse(tits[2]);
            }
            else
            {
                tit3 = 0;
            }
        }
        #endregion

        #region 保存小题选区范围
        /// <summary>
        ///保存小题范围
        /// </summary>
        /// <param name="ctl">修改编码：=0表示不保存暂时生成的文档，=1表示要人其保存成试卷</param>
        /// <returns>返回调整异常反馈信息</returns>
        public String SaveScanChange(int ctl = 0)
        {
            // Holds the key being processed, so the catch message can name the sub-question that
            // failed.
            String titnum = "";
            try
            {
                BaseModule.RefreshWord();
                // The loop walks a copied list rather than the live Shapes collection, which
                // ConvertToInlineShape changes. A failure on one shape is swallowed and the loop
                // moves on.
                foreach (Microsoft.Office.Interop.Word.Shape shape in wddoc.Shapes.Cast<Microsoft.Office.Interop.Word.Shape>().ToList())
                {
                    try
                    {
                        if (shape.Title.StartsWith("sImg"))
                        {
                            // The picture is made inline, and the new bookmark spans its inline
                            // range; a title "sImg…" yields a bookmark "Start_Img…".
                            shape.WrapFormat.Type = Microsoft.Office.Interop.Word.WdWrapType.wdWrapInline;
                            object r = shape.ConvertToInlineShape().Range;
                            wddoc.Bookmarks.Add(shape.Title.Replace("sImg", "Start_Img"), ref r);
                        }
                        else if (shape.Title.StartsWith("eImg"))
                        {
                            shape.WrapFormat.Type = Microsoft.Office.Interop.Word.WdWrapType.wdWrapInline;
                            object r = shape.ConvertToInlineShape().Range;
                            wddoc.Bookmarks.Add(shape.Title.Replace("eImg", "End_Img"), ref r);
                        }
                    }
                    catch
                    {
                    }
                }
                foreach (Microsoft.Office.Interop.Word.InlineShape shape in wddoc.InlineShapes)
                {
                    try
                    {
                        if (shape.Title.StartsWith("sImg"))
                        {
                            object r = shape.Range;
                            wddoc.Bookmarks.Add(shape.Title.Replace("sImg", "Start_Img"), ref r);
                        }

                        else if (shape.Title.StartsWith("eImg"))
                        {
                            object r = shape.Range;
                            // Dots are replaced here, so a title "eImg_1.2" becomes the bookmark
                            // "End_Img_1_2". SaveScanChangeEnd turns that name back into "1.2".
                            wddoc.Bookmarks.Add(shape.Title.Replace("eImg", "End_Img").Replace(".", "_"), ref r);
                        }
                    }
                    catch
                    {
                    }
                }
                String sReturn = "";
                for (int ii = 0; ii < StaticPara.SubTitInfoDict.Count(); ii++)//第一次整理顺序，
                {
                    String tit1tit2seri = StaticPara.SubTitInfoDict.Keys.ToList()[ii];
                    titnum = tit1tit2seri;
                    ThisAddIn.log.WirteLog(MessageType.Pass, "获取范围" + tit1tit2seri, MethodBase.GetCurrentMethod().Name);
                    String tempStr = "";
                    // tempStr is the next key. If that key is a "0." entry, the one after it is
                    // used instead, or "" when none is left.
                    if (ii < StaticPara.SubTitInfoDict.Count() - 1)
                    {
                        tempStr = StaticPara.SubTitInfoDict.Keys.ToList()[ii + 1];
                        if (tempStr.StartsWith("0."))
                        {
                            if (ii < StaticPara.SubTitInfoDict.Count() - 2)
                            {
                                tempStr = StaticPara.SubTitInfoDict.Keys.ToList()[ii + 2];
                            }
                            else
                            {
                                tempStr = "";
                            }
                        }
                    }
                    if (tit1tit2seri.StartsWith("0.")) continue;
                    string substr = tit1tit2seri;
                    // Entries with fewer than three parts, and entries whose type falls in the
                    // 4000–6000 band, are processed on their own. Other deeper entries are covered
                    // through their parent below.
                    if (substr.Split('.').Count() < 3 || s_Between(StaticPara.SubTitInfoDict[substr].type, 4000, 6000))//小4级以小题插入图片
                    {//插入小题题材图片
                        sReturn += SubScanChange(substr, tempStr);
                    }
                    // A parent is processed after its last child. For keys 1.2.1, 1.2.2, 1.3,
                    // "1.2" is handled at 1.2.2, because the next key starts "1.3".
                    if (substr.Split('.').Count() > 2 && ((tempStr == "") || substr.Split('.')[0] + "." + substr.Split('.')[1] != tempStr.Split('.')[0] + "." + tempStr.Split('.')[1]))//大3级以上的重新插入小题图片且为当前父级小题下一个
                    {
                        substr = substr.Split('.')[0] + "." + substr.Split('.')[1];
                        sReturn += SubScanChange(substr, tempStr);
                    }
                }
                ThisAddIn.log.WirteLog(MessageType.Pass, "开始保存切图" + wddoc.Name + "||" + sReturn, MethodBase.GetCurrentMethod().Name);
                // The second pass, the split and the save run only when every SubScanChange call
                // returned an empty string.
                if (sReturn == "")
                {
                    for (int i = 0; i < StaticPara.SubTitInfoDict.Count(); i++)//第二次按顺序切图
                    {
                        String tit1tit2seri = StaticPara.SubTitInfoDict.Keys.ToList()[i];
                        titnum = tit1tit2seri;
                        ThisAddIn.log.WirteLog(MessageType.Pass, "开始保存" + tit1tit2seri, MethodBase.GetCurrentMethod().Name);
                        if (tit1tit2seri.StartsWith("0.")) continue;

                        String tempStr = "";
                        if (i < StaticPara.SubTitInfoDict.Count() - 1)
                        {
                            tempStr = StaticPara.SubTitInfoDict.Keys.ToList()[i + 1];
                        }

                        string substr = tit1tit2seri;
                        // Besides the same rule as the first pass, every entry under a first-level
                        // number whose tit1type is 8001 is processed when ppmode is 1.
                        if (substr.Split('.').Count() < 3 || s_Between(StaticPara.SubTitInfoDict[substr].type, 4000, 6000) ||
                            (StaticPara.TitInfoDict[Int32.Parse(tit1tit2seri.Split('.')[0])].tit1type == 8001 && RibbonX.ppmode == 1))
                        {//小四级以小题插入
                            DelSubTagn(substr, 3);
                        }
                        // && binds before ||, so the inner test reads as (three parts and AIblanks
                        // 1) or IsExistScoTag or more than three parts. This applies only to types
                        // in the 1000–2000 band with ppmode 0.
                        if (substr.Split('.').Count() > 2 && (s_Between(StaticPara.SubTitInfoDict[substr].type, 1000, 2000)) &&
                            (RibbonX.ppmode == 0)) // 大于三级大题 并且是题目打回
                        {
                            //判断是否是AI组卷里批量打回的小题，并且打回所有大题下所有子题
                            if (substr.Split('.').Count() == 3 && StaticPara.SubTitInfoDict[substr].AIblanks == 1 ||
                                StaticPara.IsExistScoTag ||
                                substr.Split('.').Count() > 3
                                )
                                DelSubTagn(substr, 3);
                        }
                        // This uses the unfiltered next key, so a following "0." key also counts
                        // as a change of parent.
                        if (substr.Split('.').Count() > 2 && (tempStr == "" || substr.Split('.')[0] + "." + substr.Split('.')[1] != tempStr.Split('.')[0] + "." + tempStr.Split('.')[1]))
                        {//大三及其以上小题插入切图
                            substr = substr.Split('.')[0] + "." + substr.Split('.')[1];
                            DelSubTagn(substr, 3);
                        }
                    }
                    wddoc.Range().Select();

                    #region 移除暂时的批量打回或批量编码的高亮
                    wdapp.Selection.WholeStory();
                    wdapp.Options.DefaultHighlightColorIndex = WdColorIndex.wdAuto;
                    wdapp.Selection.Range.HighlightColorIndex = WdColorIndex.wdAuto;
                    wdapp.Selection.HomeKey();
                    wddoc.Range().HighlightColorIndex = WdColorIndex.wdAuto;
                    wddoc.Range().HighlightColorIndex = WdColorIndex.wdAuto;
                    BaseModule.removeHightLight();
                    #endregion

                    SplitPaperClass split = new SplitPaperClass();
                    // A failed split returns at once, so the document is neither scanned for stem
                    // scopes nor saved.
                    bool b = split.SplitPaper();
                    if (!b) return "切图失败";
                    ScanDoc scandoc = new ScanDoc();
                    scandoc.GetTitStemScope(wddoc);
                    // The name is built by plain concatenation, so tempFolder must already end
                    // with a path separator.
                    wddoc.SaveAs2(StaticPara.tempFolder + StaticPara.qrID + "_source", AddToRecentFiles: false);
                }
                // An empty string means success; otherwise the text joins every message returned
                // by SubScanChange.
                return sReturn;
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "保存选区出错：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
                return "更新" + titnum + "小题区域出错！";
            }
        }
        /// <summary>
        /// Handles only end markers. Each eImg picture becomes an End_Img bookmark, then every
        /// End_Img bookmark is mapped back to its number and passed to DelSubTagn with mode 2.
        /// </summary>
        public String SaveScanChangeEnd()
        {
            String titnum = "";
            try
            {
                BaseModule.RefreshWord();
                foreach (Microsoft.Office.Interop.Word.Shape shape in wddoc.Shapes.Cast<Microsoft.Office.Interop.Word.Shape>().ToList())
                {
                    try
                    {
                        if (shape.Title.StartsWith("eImg"))
                        {
                            shape.WrapFormat.Type = Microsoft.Office.Interop.Word.WdWrapType.wdWrapInline;
                            object r = shape.ConvertToInlineShape().Range;
                            wddoc.Bookmarks.Add(shape.Title.Replace("eImg", "End_Img"), ref r);
                        }
                    }
                    catch
                    {
                    }
                }
                foreach (Microsoft.Office.Interop.Word.InlineShape shape in wddoc.InlineShapes)
                {
                    try
                    {
                        if (shape.Title.StartsWith("eImg"))
                        {
                            object r = shape.Range;
                            wddoc.Bookmarks.Add(shape.Title.Replace("eImg", "End_Img").Replace(".", "_"), ref r);
                        }
                    }
                    catch
                    {
                    }
                }
                foreach (Microsoft.Office.Interop.Word.Bookmark bk in wddoc.Bookmarks)
                {
                    if (bk.Name.StartsWith("End_Img"))
                    {
                        // "End_Img_1_2" becomes "1.2"; a name without the underscore after End_Img
                        // keeps its prefix text.
                        String tit2 = bk.Name.Replace("End_Img_", "").Replace("_", ".");
                        DelSubTagn(tit2, 2);
                    }
                }

                return "";
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "保存选区出错：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
                return "更新" + titnum + "小题区域出错！";
            }
        }

        /// <summary>
        /// 创建小题图片
        /// </summary>
        public void CreatSubTitTag()
        {
            // Any existing TagImg folder is deleted with its contents and created again, so each
            // run draws every tag from scratch.
            try
            {
                if (!Directory.Exists(StaticPara.saveFolder + "\\TagImg"))
                {
                    Directory.CreateDirectory(StaticPara.saveFolder + "\\TagImg");
                }
                else
                {
                    //删除TagImg文件夹
                    DirectoryInfo pdir = new DirectoryInfo(StaticPara.saveFolder + "\\TagImg");
                    pdir.Delete(true);
                    //重新创建TagImg文件夹
                    Directory.CreateDirectory(StaticPara.saveFolder + "\\TagImg");
                }
                foreach (string titstr in StaticPara.SubTitInfoDict.Keys)
                {
                    // The "0." entries get no tag.
                    if (titstr.StartsWith("0.")) continue;
                    DrawSubTag(titstr);
                }
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "绘制标签出错：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
            }

        }
        /// <summary>
        ///  根据标号绘制标签文件
        /// </summary>
        /// <param name="titnum">标号</param>
        public void DrawSubTag(String titnum)
        {
            //一级绘图
            Color penRGB = Color.GreenYellow;
            // First- and second-level tags use the green palette at size 14, and third-level tags
            // use dark red on pink at size 12.
            Color bmRGB = Color.Green;
            float txtSize = 14;
            String titSub = titnum;
            // For a number with three or more parts, the parent's green tag is drawn first when
            // missing. For 1.2.1 and 1.2.2, "1.2" is drawn once, because the second call finds its
            // start file.
            if (titnum.Split('.').Count() >= 3)
            {//大于3级的小题用小标签
                titSub = titnum.Split('.')[0] + "." + titnum.Split('.')[1];
                if (!File.Exists(StaticPara.saveFolder + "\\TagImg\\start" + titSub + ".png"))
                {
                    DrawSubtitTag(titSub, penRGB, bmRGB, txtSize);
                }

                //小题绘图
                penRGB = Color.DarkRed;
                bmRGB = Color.Pink;
                txtSize = 12f;
                titSub = titnum.Split('.')[0] + "." + titnum.Split('.')[1] + "." + titnum.Split('.')[2];
            }
            // Only the start file is checked; its end file is written in the same call.
            if (!File.Exists(StaticPara.saveFolder + "\\TagImg\\start" + titSub + ".png"))
            {
                DrawSubtitTag(titSub, penRGB, bmRGB, txtSize);
            }
        }

        /// <summary>
        /// Writes two 64×34 PNGs named start{titstr} and end{titstr}. Each holds the text in a
        /// filled, outlined five-point polygon.
        /// </summary>
        private void DrawSubtitTag(string titstr, Color penRGB, Color bmRGB, float txtSize)
        {
            // Its tip points right at x 63; this is the start tag.
            Point[] Tag1 = new Point[]{ 
                    new Point(1,1),
                    new Point(48,1),
                    new Point(63,16),
                    new Point(48,33),
                    new Point(1,33)
                       };
            // Its tip points left at x 1, and the body starts at x 16; this is the end tag.
            Point[] Tag2 = new Point[]{ 
                    new Point(16,1),
                    new Point(63,1),
                    new Point(63,33),
                    new Point(16,33),
                    new Point(1,16)
                       };
            Bitmap bitmap = new Bitmap(64, 34); //左边标记
            Graphics image = Graphics.FromImage(bitmap);
            Bitmap bitmap1 = new Bitmap(64, 34);//右边标记
            Graphics image1 = Graphics.FromImage(bitmap1);
            SolidBrush mybrush = new SolidBrush(bmRGB);
            Pen pen = new Pen(penRGB, 1f);

            image.SmoothingMode = SmoothingMode.AntiAlias;
            image.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            image.CompositingQuality = CompositingQuality.HighQuality;
            image.FillPolygon(mybrush, Tag1);
            image.DrawPolygon(pen, Tag1);
            // Text longer than four characters shrinks the font to 18 minus its length, so "1.2.3"
            // gets 13 and "12.10.3" gets 11. Text of 18 characters or more would give a size of 0
            // or below, which the Font constructor rejects.
            if (titstr.Length > 4)
            {
                txtSize = 18 - titstr.Length;
            }
            System.Drawing.Font font = new System.Drawing.Font("黑体", txtSize);
            Brush aBrush = new SolidBrush(Color.Black);
            image.DrawString(titstr, font, aBrush, 3, 7);

            bitmap.Save(StaticPara.saveFolder + "\\TagImg\\start" + titstr + ".png");

            image1.SmoothingMode = SmoothingMode.AntiAlias;
            image1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            image1.CompositingQuality = CompositingQuality.HighQuality;
            image1.FillPolygon(mybrush, Tag2);
            image1.DrawPolygon(pen, Tag2);
            // The text is shifted right to clear the left-pointing tip: x 10 for three-part
            // numbers and 14 otherwise.
            image1.DrawString(titstr, font, aBrush, titstr.Split('.').Count() == 3 ? 10 : 14, 7);
            bitmap1.Save(StaticPara.saveFolder + "\\TagImg\\end" + titstr + ".png");

            bitmap.Dispose();
            bitmap1.Dispose();
            image.Dispose();
            image1.Dispose();
        }

        /// <summary>
        /// 根据给定的名称返回他的的一个shape对象
        /// </summary>
        /// <param name="shapeName">shape的名称</param>
        /// <returns>找到的shape，没有找到时返回null</returns>
        private Microsoft.Office.Interop.Word.Shape getInlineShape(String shapeName)
        {
            // This searches the floating Shapes collection by Title, not InlineShapes, and returns
            // the first match. An exception is logged and gives null, the same as no match.
            try
            {
                foreach (Microsoft.Office.Interop.Word.Shape shape in wddoc.Shapes)
                {
                    if (shape.Title == shapeName)
                    {
                        return shape;
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "标签查找出错：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
                return null;
            }

        }
        #endregion

        #region 右键菜单
        /// <summary>
        /// 右键点击文档时，为所选的小题添加右键菜单
        /// </summary>
        /// <param name="Sel">当前选区</param>
        /// <param name="Cancel">是否取消默认操作</param>
        public void Application_WindowRightClick(Microsoft.Office.Interop.Word.Selection Sel, ref bool Cancel)
        {
            try
            {
                String bkName = "";
                // A bookmark whose Name throws is skipped, and the first name beginning "blk_"
                // wins.
                foreach (Microsoft.Office.Interop.Word.Bookmark bk in Sel.Bookmarks)
                {
                    String name;
                    try
                    {
                        name = bk.Name;
                    }
                    catch
                    {
                        continue;
                    }
                    if (name.StartsWith("blk_"))
                    {
                        bkName = name;
                        break;
                    }
                }
                if (bkName != "")
                {
                    AddRightMenu(bkName, 0, null);
                }
                else
                {
                    // With no blk_ bookmark, the handler looks for a type 1000–2000 sub-question
                    // whose stem range in TitScopeRng contains the selection. The key is the first
                    // number plus the first part of tit2seri, such as "1.2".
                    String titseri = "";
                    foreach (SubTitInfo sub in StaticPara.subTitLst)
                    {
                        if (!sub.tit1tit2seri.StartsWith("0.") && s_Between(sub.type, 1000, 2000))
                        {
                            String tit1tit2 = sub.tit1seri + "." + sub.tit2seri.Split('.')[0];
                            if (StaticPara.TitScopeRng.ContainsKey(tit1tit2))
                            {
                                // The start test is strict: a selection beginning exactly at the
                                // range start does not match, while one ending at the range end
                                // does.
                                if (Sel.Start > StaticPara.TitScopeRng[tit1tit2].Start && Sel.End <= StaticPara.TitScopeRng[tit1tit2].End)
                                {//选区位于小题题干范围内
                                    titseri = tit1tit2;
                                    break;
                                }
                            }
                        }
                    }
                    if (titseri != "")
                    {
                        // Cancel is not changed here.
                        AddRightMenu(titseri, 0, null);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only writes a line to the console.
        /// </summary>
        private void comBasiceButton_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Console.WriteLine("创建右键菜单成功");
        }
        #endregion
    }
}
