using System.Collections.Generic;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 新试卷的版面设置（纸张与栏数、考号方式、密封线、缺考标记、评阅方式），读写 StaticPara。
    /// </summary>
    public partial class ucParamConfig : UserControl
    {
        public ucParamConfig()
        {
            InitializeComponent();
            List<ListItem> datasourceStyle = new List<ListItem>();
            datasourceStyle.Add(new ListItem("A4/16K 大边距", "A4_B"));
            datasourceStyle.Add(new ListItem("A4/16K 小边距", "A4_S"));
            datasourceStyle.Add(new ListItem("A3/8k 两栏", "A3_2"));
            datasourceStyle.Add(new ListItem("A3/8k 三栏", "A3_3"));
            cBox_size.Items.AddRange(datasourceStyle.ToArray());
            cBox_head.Items.AddRange(new string[] { "学号", "二维码" });
            InitConf();
        }

        /// <summary>
        /// 设置面板恢复为当前试卷参数
        /// </summary>
        public void InitConf()
        {
            ManageInit();
        }

        /// <summary>
        /// 按 StaticPara 的版面参数选中各控件
        /// </summary>
        public void ManageInit()
        {
            // PgCircle 2 为 A4（small 为小边距），4 为 A3 两栏，6 为 A3 三栏；未定时按纸张取 A4 大边距或 A3 两栏
            if (StaticPara.PgCircle == 2 || StaticPara.PgCircle == 0 && StaticPara.PaperSize == "A4")
            {
                cBox_size.SelectedIndex = StaticPara.PgBoundry == "small" ? 1 : 0;
            }
            else
            {
                cBox_size.SelectedIndex = StaticPara.PgCircle == 6 ? 3 : 2;
            }
            cBox_head.SelectedIndex = StaticPara.StuNumMode == "qr" ? 1 : 0;
            chk_LineSeal.Checked = StaticPara.LineSeal == 1;
            chk_absence.Checked = StaticPara.is_absence;
            chk_Online.Checked = StaticPara.MarkingStyle == "Online";
        }

        /// <summary>
        /// 把各控件的选择写入 StaticPara，并按版面算出卷面宽度
        /// </summary>
        public void GetConfiguration()
        {
            string datasource = (cBox_size.SelectedItem as ListItem).Value;
            StaticPara.PaperSize = datasource.Substring(0, 2);
            StaticPara.PgCircle = StaticPara.PaperSize == "A4" ? 2 : (datasource == "A3_2" ? 4 : 6);
            StaticPara.PgBoundry = datasource == "A4_S" ? "small" : "large";
            StaticPara.StuNumMode = cBox_head.SelectedIndex == 1 ? "qr" : "mix";
            StaticPara.LineSeal = chk_LineSeal.Checked ? 1 : 0;
            StaticPara.is_absence = chk_absence.Checked;
            StaticPara.MarkingStyle = chk_Online.Checked ? "Online" : "Onpaper";

            if (StaticPara.PgBoundry == "large" || StaticPara.PaperSize == "A3" || StaticPara.PaperSize == "8K")
            {
                StaticPara.PaperWidth = 15.4f;
                if (StaticPara.PgCircle == 4) StaticPara.PaperWidth = 16f;
                else if (StaticPara.PgCircle == 6) StaticPara.PaperWidth = 12f;
            }
            else if (StaticPara.PgBoundry == "small")
            {
                StaticPara.PaperWidth = StaticPara.LineSeal == 1 ? 16.4f : 17.4f;
            }
        }
    }
}
