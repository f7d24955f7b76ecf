using System;
using System.Linq;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 试卷管理对话框（fmManage）中的一个大题：大题名称、总分和小题表。Tag 为大题号。
    /// 所编辑的大题与小题均为 StaticMedian 中的对象，fmManage.SaveChange 从本控件取回。
    /// </summary>
    public partial class ucTitInfo : UserControl
    {
        /// <summary>
        /// 大题的表头行（"0.N"）
        /// </summary>
        public SubTitInfo theTitSub;

        public ucTitInfo()
        {
            InitializeComponent();
        }

        public void InitTitInfo(int tit1seri)
        {
            this.Tag = tit1seri;
            TitInfo titInfo = StaticMedian.TitInfoDict[tit1seri];
            if (StaticMedian.SubTitInfoDict.ContainsKey("0." + tit1seri))
            {
                theTitSub = StaticMedian.SubTitInfoDict["0." + tit1seri];
            }
            else
            {
                theTitSub = new SubTitInfo();
                BaseModule.InitSubTitInfo(theTitSub, titInfo);
            }
            if (string.IsNullOrEmpty(theTitSub.tit1name))
            {
                theTitSub.tit1name = BaseModule.titChineseSeq(tit1seri) + "、" +
                    StaticPara.TypeDict.FirstOrDefault(q => q.Value == titInfo.tit1type).Key;
            }
            txt_TitName.Text = theTitSub.tit1name;
            tabSubTitListData1.InitSubTitList(titInfo);
            this.Height = panel_top.Height + tabSubTitListData1.ColumnHeadersHeight +
                tabSubTitListData1.RowTemplate.Height * (tabSubTitListData1.RowCount + 1);
        }

        /// <summary>
        /// 大题改为第 new_tit1 题：大题、表头行和各小题一起改号
        /// </summary>
        public void changeTit(int new_tit1)
        {
            int old_tit1 = (int)this.Tag;
            string oldTitName = BaseModule.titChineseSeq(old_tit1);
            if (theTitSub.tit1name != null && theTitSub.tit1name.StartsWith(oldTitName))
            {
                theTitSub.tit1name = BaseModule.titChineseSeq(new_tit1) + theTitSub.tit1name.Substring(oldTitName.Length);
                txt_TitName.Text = theTitSub.tit1name;
            }
            theTitSub.tit1seri = new_tit1;
            theTitSub.tit1tit2seri = "0." + new_tit1;
            tabSubTitListData1.theTitInfo.tit1seri = new_tit1;
            foreach (SubTitInfo sub in tabSubTitListData1.subTitDic.Values)
            {
                BaseModule.InitSubTitInfo(sub, new_tit1, sub.tit2seri);
            }
            tabSubTitListData1.subTitDic = tabSubTitListData1.subTitDic.Values.ToDictionary(s => s.tit1tit2seri);
            tabSubTitListData1.BindSubTit();
            this.Tag = new_tit1;
        }

        private void txt_TitName_TextChanged(object sender, EventArgs e)
        {
            if (theTitSub != null)
            {
                theTitSub.tit1name = txt_TitName.Text;
            }
        }

        private void tabSubTitListData1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // 分数改动后刷新对话框中的各大题与总分
            fmManage fm = this.FindForm() as fmManage;
            if (fm != null)
            {
                fm.UpdateNumSco();
            }
        }
    }
}
