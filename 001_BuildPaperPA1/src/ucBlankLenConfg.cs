using System;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 答题框长度设置：题目答题框（默写框、AI 作答框）的字数 AIchars。确定后以 ctl 6 通知重画该题的框，取消以 ctl 5 通知。
    /// </summary>
    public partial class ucBlankLenConfg : UserControl
    {
        public event DisposedUCEventHandler onDisposedCfgCtl;
        private SubTitInfo theSub;

        public ucBlankLenConfg()
        {
            InitializeComponent();
        }

        public void InitiaTitMessage(string tit1tit2seri)
        {
            theSub = StaticPara.SubTitInfoDict[tit1tit2seri];
            label1.Text = "第" + tit1tit2seri + "题答题框设置";
            num_chars.Value = Math.Max(num_chars.Minimum, Math.Min(num_chars.Maximum, theSub.AIchars));
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            theSub.AIchars = (int)num_chars.Value;
            if (onDisposedCfgCtl != null)
            {
                onDisposedCfgCtl(this, true, theSub.tit1tit2seri, 6, theSub.type);
            }
            this.Dispose();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (onDisposedCfgCtl != null)
            {
                onDisposedCfgCtl(this, false, theSub.tit1tit2seri, 5, theSub.type);
            }
            this.Dispose();
        }
    }
}
