using System;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 一个大题的小题表（小题数、各小题分值与步进等），由 Tit2DataTab 编辑。
    /// 确定时写回题目字典并以 "0.N"、ctl 3（按原位置重排该大题）、题型通知；取消以 ctl 5 通知。
    /// </summary>
    public partial class ucSubListManage : UserControl
    {
        public event DisposedUCEventHandler onDisposedSubMan;

        private TitInfo titInfo = new TitInfo();
        private Tit2DataTab tit2Tab;
        private bool is_Init = true;

        public ucSubListManage()
        {
            InitializeComponent();
        }

        public void setDataGridEdit(int tit1seri, int tit1type, int tit2nums)
        {
            BaseModule.InitTitInfo(titInfo, StaticPara.TitInfoDict[tit1seri]);
            label1.Text = "第" + tit1seri + "大题小题设置";
            num_Tit2Num.Value = Math.Max(1, tit2nums);
            num_Tit2Num.Enabled = RibbonX.ppmode == 2;
            tit2Tab = new Tit2DataTab();
            tit2Tab.Dock = DockStyle.Fill;
            panel_tab.Controls.Add(tit2Tab);
            // 原有小题装入表格
            tit2Tab.InitTit2DataTab(tit1seri, tit1type, tit2nums);
            tit2Tab.ChangeTitDataTab(tit2nums, 0f);
            is_Init = false;
        }

        private void num_Tit2Num_ValueChanged(object sender, EventArgs e)
        {
            if (is_Init) return;
            tit2Tab.ChangeTitDataTab((int)num_Tit2Num.Value, 0f);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            tit2Tab.EndEdit();
            titInfo.tit2nums = tit2Tab.ColumnCount - 1;
            tit2Tab.OutputTit2Data(titInfo, StaticPara.SubTitInfoDict["0." + titInfo.tit1seri].tit1name,
                titInfo.tit2score.ToString(), 3);
            if (onDisposedSubMan != null)
            {
                onDisposedSubMan(this, true, "0." + titInfo.tit1seri, 3, titInfo.tit1type);
            }
            this.Dispose();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (onDisposedSubMan != null)
            {
                onDisposedSubMan(this, false, "0." + titInfo.tit1seri, 5, titInfo.tit1type);
            }
            this.Dispose();
        }
    }
}
