using System;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 导出前的答案确认面板：列出有答案的小题供核对（答案在题目表中修改）；两栏 A3（PgCircle 4）时在 panel_pdf 中选择导出 PDF 的页面大小（StaticPara.split）。
    /// </summary>
    public partial class ucAnschkControl : UserControl
    {
        public ucAnschkControl()
        {
            InitializeComponent();
            panel_pdf.Visible = StaticPara.PgCircle == 4;
            rbtn_A4.Checked = StaticPara.split;
            rbtn_A3.Checked = !StaticPara.split;
        }

        /// <summary>
        /// 列出有答案的小题。返回 "" 表示已列出，"0" 表示没有可列的答案，其他为出错信息
        /// </summary>
        public string BindAnsData()
        {
            try
            {
                dGrid_ans.Rows.Clear();
                foreach (SubTitInfo sub in StaticPara.subTitLst)
                {
                    if (sub.tit1tit2seri.StartsWith("0.") || string.IsNullOrEmpty(sub.rightans))
                    {
                        continue;
                    }
                    dGrid_ans.Rows.Add(sub.tit1tit2seri, sub.rightans);
                }
                return dGrid_ans.Rows.Count > 0 ? "" : "0";
            }
            catch (Exception e)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, e.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                return "答案加载出错，请检查小题答案。";
            }
        }

        private void rbtn_pdf_CheckedChanged(object sender, EventArgs e)
        {
            StaticPara.split = rbtn_A4.Checked;
        }
    }
}
