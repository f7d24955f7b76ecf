using System;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 答题框长度设置：填空题的空长（blankstyle[0]）、AI 作答框与默写框的字数（AIchars），按题型经 BaseModule.RefreshCharnums 写入。
    /// 确定后以 ctl 6 通知重画该题的框，取消以 ctl 5 通知。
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
            // 与 RefreshCharnums 写入的字段对应
            int len = theSub.AIchars;
            if (BaseModule.s_Between(theSub.type, 3000, 4000) || BaseModule.s_Between(theSub.type, 5500, 6000))
            {
                len = theSub.selcount;
            }
            else if (BaseModule.s_Between(theSub.type, 1000, 2000) && theSub.type != 1101 && theSub.type != 1111)
            {
                len = theSub.blankstyle != null && theSub.blankstyle.Length > 0 ? theSub.blankstyle[0] : 1;
            }
            num_chars.Value = Math.Max(num_chars.Minimum, Math.Min(num_chars.Maximum, len));
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (BaseModule.s_Between(theSub.type, 6000, 7000))
            {
                // 默写框个数
                theSub.AIchars = (int)num_chars.Value;
            }
            else
            {
                BaseModule.RefreshCharnums(theSub, (int)num_chars.Value);
            }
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
