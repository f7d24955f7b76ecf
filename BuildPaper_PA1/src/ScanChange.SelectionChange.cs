using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    partial class ScanChange
    {
        /// <summary>
        /// 添加小题时编辑面板（BasicUserControl，AddSubTit）设好分数的新小题，题号为 theSubtit；
        /// AddSubtit 把参照小题的题号暂记在它的 tit1name 中
        /// </summary>
        public static SubTitInfo theSubInfo = null;

        /// <summary>
        /// Word 选区改变：处于【添加小题】模式时，用户点击的位置即新小题的题目开始位置。
        /// 同一大题中题号不小于新小题的小题依次加 1（书签、标签、题号），新小题的题号书签 tit2_ 记在点击处，
        /// 新小题加入小题列表，重定小题范围并刷新表格。
        /// </summary>
        /// <param name="Sel">当前选区</param>
        public static void Application_WindowSelectionChange(Selection Sel)
        {
            if (!is_Add || Process != 0)
            {
                return;
            }
            Process = 1;
            ScanChange sc = new ScanChange();
            try
            {
                wdapp.ScreenUpdating = false;
                int tit1; int tit2; int tit3;
                sc.getIntSubtit(theSubtit, out tit1, out tit2, out tit3);
                SubTitInfo addsub = theSubInfo;
                addsub.tit1name = StaticPara.SubTitInfoDict[addsub.tit1name].tit1name;
                int titlast = 0;
                // 从后往前加 1，改名后的书签不会与尚未改名的重名
                for (int i = StaticPara.subTitLst.Count - 1; i >= 0; i--)
                {
                    SubTitInfo sub = StaticPara.subTitLst[i];
                    if (sub.tit1seri != tit1 || sub.tit1tit2seri.StartsWith("0."))
                    {
                        continue;
                    }
                    int s_tit1; int s_tit2; int s_tit3;
                    sc.getIntSubtit(sub.tit1tit2seri, out s_tit1, out s_tit2, out s_tit3);
                    if (s_tit2 < tit2)
                    {
                        continue;
                    }
                    if (titlast != s_tit2)
                    {
                        String theold = tit1 + "." + s_tit2;
                        sc.ChangeSubtitBookmark(theold, tit1 + "." + (s_tit2 + 1));
                        sc.RefredSubTag(theold, tit1 + "." + (s_tit2 + 1), 0);
                        sc.RefreshSubTitseri(theold, tit1 + "." + (s_tit2 + 1));
                    }
                    sc.RefreshSubtit(sub, (s_tit2 + 1) + (s_tit3 != 0 ? "." + s_tit3 : ""));
                    titlast = s_tit2;
                }
                object r = wddoc.Range(Sel.Start, Sel.Start);
                wddoc.Bookmarks.Add("tit2_" + tit1 + "_" + tit2, ref r);
                StaticPara.subTitLst.Add(addsub);
                RefreshTitInfo refrtitinfo = new RefreshTitInfo();
                refrtitinfo.ReFormSubTitDicSort();
                StaticPara.SubTitInfoDict = StaticPara.subTitLst.ToDictionary(i => i.tit1tit2seri);
                new ScanDoc().InitGetTitScope(wddoc);
                is_Add = false;
                theSubInfo = null;
                if (RibbonX.ppmode == 0 && RibbonX.uc_Main.btn_nxt.Text != "生成试卷")
                {
                    // 试卷已生成：新小题的判分格如改分数后一样，在“确认修改”时插入
                    StaticPara.ToBeRevised.Add(addsub.tit1tit2seri);
                    RibbonX.uc_Main.btn_nxt.Text = "确认修改";
                }
                //刷新datagridview表格
                RibbonX.uc_Main.ucDataGrid.dGridView.ClearSelection();
                RibbonX.uc_Main.ucDataGrid.dGridView.DataSource = null;
                RibbonX.uc_Main.ucDataGrid.BindData();
                RibbonX.uc_Main.ucDataGrid.UpdateNumSco();
                RibbonX.uc_Main.ucDataGrid.UpdateFormat();
                StaticPara.UpdateProBar();
                RibbonX.uc_Main.DisposedUCEvent(null, false, theSubtit, 5);
                RibbonX.uc_Main.uc_MsgTit.writeMsg(MessageType.Pass, theSubtit + "小题添加完成", Color.Black);
                wdapp.ScreenUpdating = true;
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "添加小题出错：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
