using System;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 小题（或 "0.N" 大题）题型修改。确定时以 ctl 3、新题型、原题型通知（模式一由通知的接收方改题型，其他模式先把新题型写入该题）；取消以 ctl 5 通知。
    /// </summary>
    public partial class ucChangeTit2Sty : UserControl
    {
        public event DisposedUCEventHandler onDisposedChangeSubSty;
        public SubTitInfo thisSub;
        private int newSty = 0;

        public ucChangeTit2Sty()
        {
            InitializeComponent();
            ucSelStyle1.changeStyEvent += ChangeSty;
        }

        /// <summary>
        /// 按题号从 StaticPara.SubTitInfoDict 取题
        /// </summary>
        public void InitiaTit2Sty(string tit1tit2seri)
        {
            InitiaTit2Sty(StaticPara.SubTitInfoDict[tit1tit2seri], 0);
        }

        public void InitiaTit2Sty(SubTitInfo in_sub, int ctl)
        {
            thisSub = in_sub;
            newSty = in_sub.type;
            label1.Text = in_sub.tit1tit2seri.StartsWith("0.") ?
                "第" + in_sub.tit1seri + "大题题型修改" : "第" + in_sub.tit1tit2seri + "题题型修改";
            ucSelStyle1.initStyle(in_sub.type);
        }

        public void ChangeSty(int in_style)
        {
            newSty = in_style;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            int oldSty = thisSub.type;
            if (newSty == 0 || newSty == oldSty)
            {
                btnCancel_Click(sender, e);
                return;
            }
            if (RibbonX.ppmode == 0)
            {
                // 模式一由 M1ChangeType / M1Refresh 改题型并重排判分格；整个大题改题型时先检查各小题能否改成该题型
                if (thisSub.tit1tit2seri.StartsWith("0.") &&
                    !RibbonX.uc_Main.IfM1Refresh(thisSub.tit1seri, newSty, StaticPara.TitInfoDict[thisSub.tit1seri]))
                {
                    return;
                }
            }
            else
            {
                // 其他模式按已改的题型重排（ReformatT2 / ReFormatWord）
                if (thisSub.tit1tit2seri.StartsWith("0."))
                {
                    StaticPara.TitInfoDict[thisSub.tit1seri].tit1type = newSty;
                }
                thisSub.type = newSty;
            }
            if (onDisposedChangeSubSty != null)
            {
                onDisposedChangeSubSty(this, true, thisSub.tit1tit2seri, 3, newSty, oldSty);
            }
            this.Dispose();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (onDisposedChangeSubSty != null)
            {
                onDisposedChangeSubSty(this, false, thisSub.tit1tit2seri, 5, thisSub.type);
            }
            this.Dispose();
        }
    }
}
