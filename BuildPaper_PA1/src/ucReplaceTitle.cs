using System;
using System.Linq;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 大题编辑（答题卡模式添加或修改一个大题）：名称、题型、小题数、每题分值，小题表由 Tit2DataTab 编辑。
    /// ctl 为交给 RefreshTitInfo.ReFormatWord 的方式：0 新增大题，3 修改原大题；tit1seri 为 0 时新增第 N+1 大题。
    /// 确定时 Tit2DataTab.OutputTit2Data 写回题目字典，再以 "0.N"、ctl、题型通知；取消以 ctl 5 通知。
    /// </summary>
    public partial class ucReplaceTitle : UserControl
    {
        public event DisposedUCEventHandler onDisposedCfgCtl;

        private int mCtl = 0;
        private TitInfo titInfo = new TitInfo();
        /// <summary>
        /// 小题表显示的是原有小题（未按默认值重建）
        /// </summary>
        private bool is_Stored = false;
        private bool is_Init = true;
        private Tit2DataTab tit2Tab;

        public ucReplaceTitle(int ctl, int tit1seri)
        {
            InitializeComponent();
            mCtl = ctl;
            var titDict = StaticMedian.is_Useing ? StaticMedian.TitInfoDict : StaticPara.TitInfoDict;
            var subDict = StaticMedian.is_Useing ? StaticMedian.SubTitInfoDict : StaticPara.SubTitInfoDict;
            if (tit1seri == 0)
            {
                // 新大题：单选题，一小题，每题 1 分，4 个选项
                titInfo.tit1seri = titDict.Count + 1;
                titInfo.tit1type = 3001;
                titInfo.charnums = 4;
                titInfo.tit2nums = 1;
                titInfo.tit2score = 1;
                // 判分标记与扫描所得的答题卡大题相同（ScanDoc.CreateDataTree，ppmode 非 0）
                titInfo.tit2scotag = StaticPara.IsExistScoTag ? 2 : 0;
                txt_TitName.Text = TypeName(titInfo.tit1type);
                label1.Text = "添加第" + titInfo.tit1seri + "大题";
            }
            else
            {
                BaseModule.InitTitInfo(titInfo, titDict[tit1seri]);
                txt_TitName.Text = subDict["0." + tit1seri].tit1name;
                label1.Text = "第" + tit1seri + "大题修改";
                is_Stored = true;
            }
            num_Tit2Num.Value = Math.Max(1, titInfo.tit2nums);
            num_Tit2Num.Enabled = RibbonX.ppmode == 2;
            num_Score.Value = (decimal)Math.Max(0.5f, titInfo.tit2score);
            num_SelCount.Value = Math.Max(2, Math.Min(14, titInfo.charnums == 0 ? 4 : titInfo.charnums));

            tit2Tab = new Tit2DataTab(StaticMedian.is_Useing ? 1 : 0);
            tit2Tab.Dock = DockStyle.Fill;
            panel_tab.Controls.Add(tit2Tab);

            ucSelStyle1.initStyle(titInfo.tit1type);
            ucSelStyle1.changeStyEvent += ChangeInterface;
            is_Init = false;
            ChangeInterface(titInfo.tit1type);
        }

        /// <summary>
        /// 按题型 in_style 重建小题表
        /// </summary>
        public void ChangeInterface(int in_style)
        {
            if (in_style != titInfo.tit1type)
            {
                is_Stored = false;
                // 名称仍是“序号、题型”时随题型改变
                if (txt_TitName.Text == TypeName(titInfo.tit1type))
                {
                    txt_TitName.Text = TypeName(in_style);
                }
            }
            titInfo.tit1type = in_style;
            bool is_Sel = BaseModule.s_Between(in_style, 3000, 4000);
            label_sel.Visible = is_Sel;
            num_SelCount.Visible = is_Sel;
            tit2Tab.InitTit2DataTab(titInfo.tit1seri, in_style, (int)num_Tit2Num.Value);
            RefreshTab();
        }

        private string TypeName(int style)
        {
            return BaseModule.titChineseSeq(titInfo.tit1seri) + "、" + StaticPara.TypeDict.FirstOrDefault(q => q.Value == style).Key;
        }

        private void RefreshTab()
        {
            if (is_Stored)
            {
                tit2Tab.ChangeTitDataTab((int)num_Tit2Num.Value, 0f);
            }
            else
            {
                tit2Tab.ChangeTitDataTab((int)num_Tit2Num.Value, (float)num_Score.Value,
                    BaseModule.s_Between(titInfo.tit1type, 3000, 4000) ? (int)num_SelCount.Value : 100);
            }
        }

        private void num_Tit2Num_ValueChanged(object sender, EventArgs e)
        {
            if (is_Init) return;
            RefreshTab();
        }

        private void num_Score_ValueChanged(object sender, EventArgs e)
        {
            if (is_Init) return;
            // 分值或选项数改动后各小题按默认值重建
            is_Stored = false;
            RefreshTab();
        }

        /// <summary>
        /// 确定：写回大题与小题信息并通知重排 Word
        /// </summary>
        public void button_preview_Click(object sender, EventArgs e)
        {
            tit2Tab.EndEdit();
            titInfo.tit2nums = tit2Tab.ColumnCount - 1;
            titInfo.tit2score = (float)num_Score.Value;
            if (BaseModule.s_Between(titInfo.tit1type, 3000, 4000))
            {
                titInfo.charnums = (int)num_SelCount.Value;
            }
            tit2Tab.OutputTit2Data(titInfo, txt_TitName.Text, num_Score.Value.ToString(), mCtl);
            if (onDisposedCfgCtl != null)
            {
                onDisposedCfgCtl(this, true, "0." + titInfo.tit1seri, mCtl, titInfo.tit1type);
            }
            this.Dispose();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (onDisposedCfgCtl != null)
            {
                onDisposedCfgCtl(this, false, "0." + titInfo.tit1seri, 5, titInfo.tit1type);
            }
            this.Dispose();
        }
    }
}
