using System;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;

namespace BuildPaper_PA1
{
    public partial class RibbonX
    {
        /// <summary>
        /// M1/M2/M3 按钮（以及“创建”握手、M T 重建）：按钮 Tag 为试卷模式 ppmode，
        /// 创建对应模式的操作区，作为任务窗格“智慧出卷…”显示。
        /// </summary>
        private void MBtn_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                RibbonButton btn = (RibbonButton)sender;
                ppmode = int.Parse(btn.Tag.ToString());
                BaseModule.wdapp = Globals.ThisAddIn.Application;
                BaseModule.wddoc = BaseModule.wdapp.ActiveDocument;
                ThisAddIn.log.WirteLog(MessageType.Pass, "打开操作区，模式：" + ppmode, System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (ctp1 != null)
                {
                    Globals.ThisAddIn.CustomTaskPanes.Remove(ctp1);
                }
                switch (ppmode)
                {
                    case 0:
                        uc_Main = new ModeOne();
                        break;
                    case 1:
                        uc_Main = new ModeTwo();
                        break;
                    default:
                        uc_Main = new ModeThree();
                        break;
                }
                uc_Main.Tag = btn.Tag;
                ctp1 = Globals.ThisAddIn.CustomTaskPanes.Add(uc_Main, "智慧出卷…");
                ctp1.Width = uc_Main.Width;
                ctp1.Visible = true;

                InitWordManage();
                BaseModule.wdapp.WindowActivate -= Application_WindowActivate;
                BaseModule.wdapp.WindowActivate += Application_WindowActivate;
                BaseModule.wdapp.WindowSelectionChange -= ScanChange.Application_WindowSelectionChange;
                BaseModule.wdapp.WindowSelectionChange += ScanChange.Application_WindowSelectionChange;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 选择题括号：切换选择题选项的括号样式（[A] 与 [ A ]），重新排版全部选择题
        /// </summary>
        private void btn_SelBrck_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                BaseModule.RefreshWord();
                BaseModule.wdapp.ScreenUpdating = false;
                InsertScoreCell insCells = new InsertScoreCell();
                var sels = StaticPara.SubTitInfoDict.Keys.Where(tit => !tit.StartsWith("0.") && BaseModule.s_Between(StaticPara.SubTitInfoDict[tit].type, 3000, 4000)).ToList();
                // 先按原样式还原选项标签，再换样式重新排版
                foreach (string tit in sels)
                {
                    insCells.RemoveFormatted(tit, true);
                }
                StaticPara.SelFontSize = StaticPara.SelFontSize == 0 ? 1 : 0;
                foreach (string tit in sels)
                {
                    insCells.InsertCellsAction(tit);
                }
                uc_Main.uc_MsgTit.writeMsg(MessageType.Pass, "选择题选项已改为" + (StaticPara.SelFontSize == 0 ? "[ A ]" : "[A]") + "样式。", System.Drawing.Color.Black);
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                BaseModule.wdapp.ScreenUpdating = true;
            }
        }

        /// <summary>
        /// 关闭 Word：不保存文档（试卷已另存到保存目录），退出程序
        /// </summary>
        public static void closeWord()
        {
            try
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "关闭Word", System.Reflection.MethodBase.GetCurrentMethod().Name);
                Globals.ThisAddIn.Application.Quit(false);
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
