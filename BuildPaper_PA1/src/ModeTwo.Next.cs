using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    public partial class ModeTwo
    {
        /// <summary>
        /// 扫描修改已保存（ScanSplitFinish 已运行），之后重建答题卡时不再保存扫描修改
        /// </summary>
        private bool scanSaved = false;

        /// <summary>
        /// 下一步按钮：按钮文字即流程状态。下一步扫描试卷 → 创建答题卡 → 导出答题卡 → 确认导出；
        /// 确认修改刷新答题卡，创建生成下一份答题卡。
        /// </summary>
        public override void btn_nxt_Click(object sender, EventArgs e)
        {
            try
            {
                if (!FindMainProcess()) return;
                if (ucDataGrid != null)
                {
                    ucDataGrid.Enabled = false;
                }
                panel_flow.Enabled = false;
                BaseModule.wddoc = BaseModule.wdapp.ActiveDocument;
                RemoveGridControls();
                BaseModule.wdapp.ScreenUpdating = false;
                BaseModule.ConvertCombination2Pic(BaseModule.wddoc);

                switch (btn_nxt.Text)
                {
                    case "下一步" when MsgForm.re_edit == 1 || MsgForm.re_edit == 2:
                        ReEditPaper();
                        scanSaved = true;
                        dGrid.CellMouseDown += new DataGridViewCellMouseEventHandler(dGrid_CellMouseDown);
                        break;

                    case "下一步":
                        uc_MsgTit.writeMsg(MessageType.Remind, "开始智能扫描试卷 . . .", Color.Black);
                        scanSaved = false;
                        if (!ScanDocChange())
                        {
                            btn_nxt.Text = "下一步";
                            break;
                        }
                        dGrid.CellMouseDown += new DataGridViewCellMouseEventHandler(dGrid_CellMouseDown);
                        dGrid.CellEndEdit += new DataGridViewCellEventHandler(dGrid_CellEndEdit);
                        dGrid.CellEnter += new DataGridViewCellEventHandler(dGrid_CellEnter);
                        dGrid.CellLeave += new DataGridViewCellEventHandler(dGrid_CellLeave);
                        break;

                    case "创建答题卡":
                        EnabledOperationalZone(false, false, true, false);
                        if (!scanSaved)
                        {
                            StaticPara.setProbMaximum(6);
                            if (!scanSource.ScanSplitFinish())
                            {
                                EnabledOperationalZone(true, false, true, true);
                                break;
                            }
                            scanSaved = true;
                            dGrid.CellMouseEnter += new DataGridViewCellEventHandler(dGrid_CellMouseEnter);
                            dGrid.CellDoubleClick += new DataGridViewCellEventHandler(dGrid_CellDoubleClick);
                            dGrid.CellMouseLeave += new DataGridViewCellEventHandler(dGrid_CellMouseLeave);
                        }
                        CreateCardFlow();
                        ucDataGrid.UpdateFormat();
                        ucDataGrid.UpdateNumSco();
                        break;

                    case "确认修改":
                        M2ConfirmTheChange();
                        uc_MsgTit.writeMsg(MessageType.Pass, "修改完成。", Color.Black);
                        break;

                    case "导出答题卡":
                        uc_MsgTit.writeMsg(MessageType.Remind, "准备导出答题卡 . . .", Color.Black);
                        //导出的是答题卡
                        if (btn_card.Text == "查看答题卡")
                        {
                            btn_card_Click(null, null);
                        }
                        if (!CheckQrBkmk())
                        {
                            EnabledOperationalZone(true, true, true, true);
                            break;
                        }
                        if (!IsSubTitRange(0))
                        {
                            break;
                        }
                        int pages = BaseModule.wddoc.ComputeStatistics(WdStatistic.wdStatisticPages);
                        if (pages > StaticPara.PgCircle * StaticPara.PaperNum)
                        {
                            JudNxtPaper = new JudCreateNxtPaper();
                            if (JudNxtPaper.IsCreatNext() && !IsSubTitRange(1))
                            {
                                StaticPara.PaperNum--;
                                btn_nxt.Text = "导出答题卡";
                            }
                            EnabledOperationalZone(true, true, true, true);
                            break;
                        }
                        if (!IsSubTitRange(1))
                        {
                            EnabledOperationalZone(true, true, true, true);
                            break;
                        }
                        DeleteAllJpg();
                        if (!AnswerConfirmation())
                        {
                            btn_nxt.Text = "确认导出";
                            btn_back_Click(null, null);
                            EnabledOperationalZone(true, false, true, true);
                            btn_nxt.Text = "导出答题卡";
                            return;
                        }
                        btn_axisconfirm.Visible = true;
                        btn_axisconfirm.Location = btn_add.Location;
                        btn_axisconfirm.Enabled = true;
                        btn_changeName.Visible = false;
                        EnabledOperationalZone(true, true, true, true);
                        btn_nxt.Text = "确认导出";
                        uc_MsgTit.writeMsg(MessageType.Remind, "请确认卷面格式。若需要调整，点击“重新编辑”回到编辑界面。\r\n若无需调整点击“确认导出”上传数据。", Color.Black);
                        break;

                    case "创建":
                        EnabledOperationalZone(false, false, true, false);
                        if (expPaper == null) { expPaper = new JudCreateNxtPaper(); }
                        expPaper.InsertNxtPaper(StaticPara.PaperNum - 1, BaseModule.wddoc);
                        if (StaticPara.PaperNum > 1)
                            ucDataGrid.LockPrePaper(expPaper.CheckScope(1));
                        String numStr = " ";
                        for (int i = 1; i < StaticPara.PaperNum; i++)
                            numStr += i + " ";
                        uc_MsgTit.writeMsg(MessageType.Pass, "创建第 " + StaticPara.PaperNum + " 份试卷完成。\r\n" + "第" + numStr + "份试卷已被保护，不可编辑", Color.Blue);
                        EnabledOperationalZone(true, true, true, true);
                        btn_nxt.Text = "导出答题卡";
                        break;

                    case "确认导出":
                    case "重新导出":
                        EnabledOperationalZone(false, false, true, false);
                        btn_axisconfirm.Enabled = false;
                        if (!jsonGenerated || btn_nxt.Text == "重新导出")
                        {
                            if (!M2M3PrepareUpload())
                            {
                                EnabledOperationalZone(true, false, true, false);
                                break;
                            }
                        }
                        UploadModel();
                        if (btn_nxt.Text == "重新导出" || uc_MsgTit.msg == MessageType.Error)
                        {
                            EnabledOperationalZone(true, false, true, false);
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (ucDataGrid != null && !ucDataGrid.Enabled) ucDataGrid.Enabled = true;
                BaseModule.wdapp.ScreenUpdating = true;
                if (btn_nxt.Text != "确认导出" && btn_nxt.Text != "重新导出")
                {
                    panel_flow.Enabled = true;
                    proBar.Value = 0;
                }
                else if (uc_MsgTit.msg == MessageType.Error)
                {
                    proBar.Value = 0;
                    EnabledOperationalZone(true, false, true, true);
                }
                // 扫描时 InitializeDocCfg 关闭了流程按钮，与模式一相同在每步之后恢复
                btn_nxt.Enabled = true;
                btn_back.Enabled = true;
                proBar.Refresh();
            }
        }
    }
}
