using System;
using System.Drawing;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// MainInterface 表格按钮的编辑面板：分数（填空题每空分数、解答题打分条）与数值题答案区间
    /// </summary>
    public partial class MainInterface
    {
        /// <summary>
        /// 分数按钮 edit_sco：BasicUserControl 按题型承载 ucBlankScoManage（填空题每空分数）或 ucMultiScoManage（打分条）
        /// </summary>
        private void btn_Sco_Click(object sender, EventArgs e)
        {
            string tit = ((Button)sender).Tag.ToString();
            RemoveGridControls();
            HighlightSub(tit);
            EnabledOperationalZone(false, false, false, true);
            uc_MsgTit.writeMsg(MessageType.Remind, "设置第" + tit + "题分数，点击“确定”保存，点击“取消”放弃。", Color.Black);
            BasicUserControl sco = new BasicUserControl(StaticPara.SubTitInfoDict[tit], MainControl.BlankSco);
            sco.onDisposedUC += ScoEditClosed;
            panel_data.Controls.Add(sco);
            sco.Dock = DockStyle.Top;
            sco.BringToFront();
        }

        /// <summary>
        /// 分数面板关闭：保存时与表格中改分数相同，判分格待“确认修改”重建，并重算总分
        /// </summary>
        private void ScoEditClosed(object sender, bool is_Save, string tit1tit2seri, int ctl, int titSty = 0, int titOld = 0)
        {
            if (is_Save && btn_nxt.Text != "生成试卷" && (BaseModule.s_Between(titSty, 1000, 2000) || BaseModule.s_Between(titSty, 4000, 6000)))
            {
                if (!StaticPara.ToBeRevised.Contains(tit1tit2seri))
                {
                    StaticPara.ToBeRevised.Add(tit1tit2seri);
                }
                btn_nxt.Text = "确认修改";
            }
            DisposedUCEvent(sender, is_Save, tit1tit2seri, ctl, titSty, titOld);
            ucDataGrid.UpdateNumSco();
        }

        /// <summary>
        /// 数值题（7001）答案按钮：ucSAT_ans 设置答案列表或区间
        /// </summary>
        private void btn_SATans_Click(object sender, EventArgs e)
        {
            string tit = ((Button)sender).Tag.ToString();
            RemoveGridControls();
            HighlightSub(tit);
            EnabledOperationalZone(false, false, false, true);
            ucSAT_ans sat = new ucSAT_ans();
            sat.InitParameters(tit);
            sat.onDisposedSATAns += DisposedUCEvent;
            panel_data.Controls.Add(sat);
            sat.Dock = DockStyle.Top;
            sat.BringToFront();
        }
    }
}
