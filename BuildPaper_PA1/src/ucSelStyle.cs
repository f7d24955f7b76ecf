using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 题型选择：列出 StaticPara.TypeDict 中的题型（每个题型代码一项），选中后以题型代码通知。
    /// </summary>
    public partial class ucSelStyle : UserControl
    {
        public delegate void ChangeStyleEventHandler(int in_style);
        public event ChangeStyleEventHandler changeStyEvent;

        private bool is_Init = false;
        private List<ListItem> styles = new List<ListItem>();

        public ucSelStyle()
        {
            InitializeComponent();
            foreach (var g in StaticPara.TypeDict.GroupBy(t => t.Value).OrderBy(g => g.Key))
            {
                styles.Add(new ListItem(g.First().Key, g.Key.ToString()));
            }
            cBox_sty.Items.AddRange(styles.ToArray());
        }

        /// <summary>
        /// 当前选中的题型代码，未选为 0
        /// </summary>
        public int SelectedStyle
        {
            get { return cBox_sty.SelectedItem == null ? 0 : int.Parse((cBox_sty.SelectedItem as ListItem).Value); }
        }

        /// <summary>
        /// 显示题型 type：同代码的一项，没有时取同一千位段的第一项；不触发 changeStyEvent
        /// </summary>
        public void initStyle(int type)
        {
            int idx = styles.FindIndex(s => int.Parse(s.Value) == type);
            if (idx < 0)
            {
                idx = styles.FindIndex(s => int.Parse(s.Value) / 1000 == type / 1000);
            }
            is_Init = true;
            cBox_sty.SelectedIndex = idx;
            is_Init = false;
        }

        private void cBox_sty_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (is_Init || cBox_sty.SelectedItem == null) return;
            if (changeStyEvent != null)
            {
                changeStyEvent(SelectedStyle);
            }
        }
    }
}
