using System;
using System.Linq;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// AI 批量获取知识点的进度窗口：AIGetKnowledge 在后台线程逐题上传，本窗口按已得知识点的小题数显示进度，
    /// 完成（StaticPara.AIgetKnDone）后关闭；“跳过”或超时置 StaticPara.AIgetKnTimeout，后台不再上传余下小题。
    /// </summary>
    public partial class fmAIgetKnInfo : Form
    {
        /// <summary>
        /// 等待上限（秒）
        /// </summary>
        private const int TimeoutSeconds = 120;
        private DateTime startTime;

        public fmAIgetKnInfo()
        {
            InitializeComponent();
            startTime = DateTime.Now;
            proBar.Maximum = Math.Max(1, StaticPara.subTitLst.Count(s => !s.tit1tit2seri.StartsWith("0.")));
            timer1.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            int done = StaticPara.subTitLst.Count(s => !s.tit1tit2seri.StartsWith("0.") && (s.knowledge ?? "") != "");
            proBar.Value = Math.Min(proBar.Maximum, done);
            lbl_info.Text = "正在获取知识点：" + done + "/" + proBar.Maximum;
            if (StaticPara.AIgetKnDone)
            {
                this.Close();
            }
            else if ((DateTime.Now - startTime).TotalSeconds > TimeoutSeconds)
            {
                StaticPara.AIgetKnTimeout = true;
                this.Close();
            }
        }

        private void btn_skip_Click(object sender, EventArgs e)
        {
            StaticPara.AIgetKnTimeout = true;
            this.Close();
        }

        private void fmAIgetKnInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            timer1.Stop();
            BaseModule.wdapp.ScreenUpdating = true;
            RibbonX.uc_Main.ucDataGrid.dGridView.Refresh();
            RibbonX.uc_Main.ucDataGrid.UpdateFormat();
        }
    }
}
