using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    // 大题信息表：每行一个大题（名称、题型、小题数、总分），选中时以大题号通知

    public class tabTitInfoData : DataGridView
    {
        public delegate void SelTitEventHandler(int in_tit, int ctl);
        public event SelTitEventHandler selTitEvent;

        public tabTitInfoData()
        {
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.ReadOnly = true;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.MultiSelect = false;
            this.ColumnCount = 5;
            this.Columns[0].Visible = false;
            this.Columns[1].HeaderText = "大题";
            this.Columns[2].HeaderText = "题型";
            this.Columns[3].HeaderText = "小题数";
            this.Columns[4].HeaderText = "总分";
            CellClick += new DataGridViewCellEventHandler(tabTitInfoData_CellClick);
            BindTitInfo();
        }

        /// <summary>
        /// 按大题字典（管理对话框打开时为 StaticMedian）填表
        /// </summary>
        public void BindTitInfo()
        {
            Dictionary<int, TitInfo> titDict = StaticMedian.is_Useing ? StaticMedian.TitInfoDict : StaticPara.TitInfoDict;
            Dictionary<string, SubTitInfo> subDict = StaticMedian.is_Useing ? StaticMedian.SubTitInfoDict : StaticPara.SubTitInfoDict;
            Rows.Clear();
            foreach (TitInfo ti in titDict.Values.OrderBy(t => t.tit1seri))
            {
                string name = subDict.ContainsKey("0." + ti.tit1seri) ? subDict["0." + ti.tit1seri].tit1name : BaseModule.titChineseSeq(ti.tit1seri);
                string sty = StaticPara.TypeDict.FirstOrDefault(q => q.Value == ti.tit1type).Key ?? ti.tit1type.ToString();
                Rows.Add(ti.tit1seri, name, sty, ti.tit2nums, ti.totscores);
            }
        }

        private void tabTitInfoData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || selTitEvent == null) return;
            selTitEvent(int.Parse(this[0, e.RowIndex].Value.ToString()), e.ColumnIndex);
        }
    }
}
