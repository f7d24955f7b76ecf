using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    // 一个大题的小题表：小题号与分值，分值可改；选中一行时通知该小题

    public class tabSubTitListData : DataGridView
    {
        public delegate void SelSubtitEventHandler(SubTitInfo subtit);
        public event SelSubtitEventHandler selSubEvent;

        public TitInfo theTitInfo;
        /// <summary>
        /// 本大题的小题，键为 tit1tit2seri
        /// </summary>
        public Dictionary<string, SubTitInfo> subTitDic = new Dictionary<string, SubTitInfo>();

        public tabSubTitListData()
        {
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.MultiSelect = false;
            this.ColumnCount = 2;
            this.Columns[0].HeaderText = "小题";
            this.Columns[0].ReadOnly = true;
            this.Columns[1].HeaderText = "分数";
            CellClick += new DataGridViewCellEventHandler(tabSubTitListData_CellClick);
            CellEndEdit += new DataGridViewCellEventHandler(tabSubTitListData_CellEndEdit);
        }

        /// <summary>
        /// 装入大题 in_titInfo 的小题（管理对话框打开时取 StaticMedian）。大题还没有小题时按小题数、每题分值新建。
        /// </summary>
        public void InitSubTitList(TitInfo in_titInfo)
        {
            theTitInfo = in_titInfo;
            Dictionary<string, SubTitInfo> subDict = StaticMedian.is_Useing ? StaticMedian.SubTitInfoDict : StaticPara.SubTitInfoDict;
            subTitDic = subDict.Where(s => s.Key.StartsWith(in_titInfo.tit1seri + "."))
                .ToDictionary(s => s.Key, s => s.Value);
            if (subTitDic.Count == 0)
            {
                for (int i = 1; i <= in_titInfo.tit2nums; i++)
                {
                    SubTitInfo sub = new SubTitInfo();
                    BaseModule.InitSubTitInfo(sub, in_titInfo.tit1seri, i.ToString(), in_titInfo.tit2score.ToString(), null,
                        in_titInfo.tit1type, in_titInfo.charnums, in_titInfo);
                    subTitDic.Add(sub.tit1tit2seri, sub);
                }
            }
            BindSubTit();
        }

        /// <summary>
        /// 按 subTitDic 重填表格
        /// </summary>
        public void BindSubTit()
        {
            Rows.Clear();
            foreach (SubTitInfo sub in subTitDic.Values)
            {
                int r = Rows.Add(sub.tit1tit2seri, sub.score);
                Rows[r].Tag = sub.tit1tit2seri;
            }
        }

        private void tabSubTitListData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || selSubEvent == null) return;
            selSubEvent(subTitDic[Rows[e.RowIndex].Tag.ToString()]);
        }

        private void tabSubTitListData_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            SubTitInfo sub = subTitDic[Rows[e.RowIndex].Tag.ToString()];
            float sco;
            // 分值按 0.5 取整，0.5 到 99.5 之间；不是数字时恢复原值
            if (this[1, e.RowIndex].Value != null && float.TryParse(this[1, e.RowIndex].Value.ToString(), out sco))
            {
                sco = (float)Math.Round(sco * 2) / 2f;
                sco = Math.Max(0.5f, Math.Min(99.5f, sco));
                sub.score = sco.ToString();
            }
            this[1, e.RowIndex].Value = sub.score;
        }
    }
}
