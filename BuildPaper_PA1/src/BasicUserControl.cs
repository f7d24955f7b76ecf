using System;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 编辑面板的宿主。
    /// MainControl.InitPaper / ManagePaper：试卷信息设置（InitPaper 先把当前参数存入 StaticMedian，
    /// 确定后以 ctl 7 通知，is_Save 为真表示除名称外的设置有改动、需重建试卷；ManagePaper 修改试卷管理对话框的 StaticMedian）。
    /// 其余（AddSubTit 等）：按题型编辑传入小题的分数——填空题每空分数用 ucBlankScoManage，解答题打分条用 ucMultiScoManage，
    /// 其他题型为一个分数框；确定后写回该小题，AddSubTit 以 ctl 0 通知（再在 Word 中点选新小题位置），其余以 ctl 5 通知。取消一律 ctl 5。
    /// </summary>
    public partial class BasicUserControl : UserControl
    {
        public event DisposedUCEventHandler onDisposedUC;

        private SubTitInfo theSub;
        private MainControl mCtl;
        private ucBlankScoManage ucBlankSco = null;
        private ucMultiScoManage ucMultiSco = null;

        public BasicUserControl(SubTitInfo in_sub, MainControl ctl)
        {
            InitializeComponent();
            theSub = in_sub;
            mCtl = ctl;
            Control edit;
            if (ctl == MainControl.InitPaper || ctl == MainControl.ManagePaper)
            {
                if (ctl == MainControl.InitPaper)
                {
                    new AfreshBulid().InterimSave();
                    label1.Text = "试卷信息设置";
                }
                else
                {
                    label1.Text = "更多设置";
                }
                // 名称、考号方式、缺考标记只在 InitPaper 中设置（试卷管理对话框自有这几项）
                label_name.Visible = txt_PaperName.Visible = ctl == MainControl.InitPaper;
                label_head.Visible = cBox_head.Visible = ctl == MainControl.InitPaper;
                chk_absence.Visible = ctl == MainControl.InitPaper;
                if (ctl == MainControl.ManagePaper) panel_paper.Height = label_name.Top;
                txt_PaperName.Text = StaticMedian.docName;
                cBox_head.SelectedIndex = StaticMedian.StuNumMode == "qr" ? 1 : 0;
                chk_absence.Checked = StaticMedian.is_absence;
                cBox_Jud.SelectedIndex = StaticMedian.JudAns.ContainsKey(true) && StaticMedian.JudAns[true] == "A" ? 1 : 0;
                cBox_SelMode.SelectedIndex = StaticMedian.SelectionMode == "man" ? 1 : 0;
                chk_ScoTag.Checked = StaticMedian.IsExistScoTag;
                edit = panel_paper;
            }
            else
            {
                label1.Text = "第" + in_sub.tit1tit2seri + "题分数设置";
                if (BaseModule.s_Between(in_sub.type, 1000, 2000) && in_sub.AIblanks > 0)
                {
                    ucBlankSco = new ucBlankScoManage(in_sub);
                    ucBlankSco.onDisposedBlankSco += UcBlankSco_onDisposedBlankSco;
                    edit = ucBlankSco;
                }
                else if (BaseModule.s_Between(in_sub.type, 4000, 6000))
                {
                    ucMultiSco = new ucMultiScoManage(in_sub);
                    edit = ucMultiSco;
                }
                else
                {
                    float sco;
                    num_score.Value = float.TryParse(in_sub.score, out sco) ?
                        Math.Max(num_score.Minimum, Math.Min(num_score.Maximum, (decimal)sco)) : 1;
                    edit = panel_sco;
                }
            }
            this.Width = Math.Max(this.Width, edit.Width + panel_edit.Padding.Horizontal);
            this.Height = label1.Height + panel_edit.Padding.Vertical + edit.Height + panel_btn.Height;
            panel_edit.Controls.Add(edit);
            edit.Dock = DockStyle.Fill;
            edit.Visible = true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            switch (mCtl)
            {
                case MainControl.InitPaper:
                case MainControl.ManagePaper:
                    SavePaper();
                    return;
            }
            if (ucBlankSco != null)
            {
                // 合计超过 99.5 时 ucBlankScoManage 提示并不通知，面板保留
                ucBlankSco.SaveChange();
                return;
            }
            if (ucMultiSco != null)
            {
                ucMultiSco.RefrshScoLst(theSub);
            }
            else
            {
                theSub.score = num_score.Value.ToString();
                theSub.oriscore = theSub.score;
            }
            CloseUC(true);
        }

        private void UcBlankSco_onDisposedBlankSco(object sender, bool is_Save, string tit1tit2seri, int ctl, int titSty, int titOld = 0)
        {
            CloseUC(true);
        }

        private void CloseUC(bool is_Save)
        {
            if (mCtl == MainControl.AddSubTit) ScanChange.theSubInfo = theSub;
            if (onDisposedUC != null)
            {
                onDisposedUC(this, is_Save, theSub.tit1tit2seri, mCtl == MainControl.AddSubTit ? 0 : 5, theSub.type);
            }
            this.Dispose();
        }

        /// <summary>
        /// 试卷设置写入 StaticMedian
        /// </summary>
        private void SavePaper()
        {
            if (mCtl == MainControl.InitPaper)
            {
                if (txt_PaperName.Text == "")
                {
                    MessageBox.Show("名称不可为空！");
                    return;
                }
                StaticMedian.docName = txt_PaperName.Text;
                StaticMedian.StuNumMode = cBox_head.SelectedIndex == 1 ? "qr" : "mix";
                StaticMedian.is_absence = chk_absence.Checked;
            }
            StaticMedian.JudAns.Clear();
            StaticMedian.JudAns.Add(true, cBox_Jud.SelectedIndex == 1 ? "A" : "T");
            StaticMedian.JudAns.Add(false, cBox_Jud.SelectedIndex == 1 ? "B" : "F");
            StaticMedian.SelectionMode = cBox_SelMode.SelectedIndex == 1 ? "man" : "auto";
            StaticMedian.IsExistScoTag = chk_ScoTag.Checked;

            // 除名称外有改动时需要重建试卷，否则只改名称
            bool is_Rebuild = StaticMedian.StuNumMode != StaticPara.StuNumMode
                || StaticMedian.is_absence != StaticPara.is_absence
                || StaticMedian.JudAns[true] != StaticPara.JudAns[true]
                || StaticMedian.SelectionMode != StaticPara.SelectionMode
                || StaticMedian.IsExistScoTag != StaticPara.IsExistScoTag;
            if (onDisposedUC != null)
            {
                onDisposedUC(this, mCtl == MainControl.InitPaper ? is_Rebuild : true, "",
                    mCtl == MainControl.InitPaper ? 7 : 5, 0);
            }
            this.Dispose();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (onDisposedUC != null)
            {
                onDisposedUC(this, false, mCtl == MainControl.InitPaper || mCtl == MainControl.ManagePaper ? "" : theSub.tit1tit2seri, 5, theSub.type);
            }
            this.Dispose();
        }
    }
}
