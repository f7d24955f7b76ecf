using System;
using System.IO;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 自动出卷测试：选一份试卷记录（JSON_History.txt），其参数存入 autoPapermsg；
    /// 之后创建试卷时 InitializeDocCfg 用 ReCreatPaper.setPaperMsgJson 套用这些参数。
    /// </summary>
    public partial class fmAutoPaper : Form
    {
        public static PaperMsgJson autoPapermsg = null;

        public fmAutoPaper()
        {
            InitializeComponent();
        }

        private void btn_browse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "试卷记录|JSON_History.txt|文本文件|*.txt";
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                txt_path.Text = ofd.FileName;
            }
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            try
            {
                autoPapermsg = JsonHelper.FromJsonTo<PaperMsgJson>(File.ReadAllText(txt_path.Text));
                this.Close();
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Error, ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                MessageBox.Show("试卷记录读取失败：" + txt_path.Text, "提示");
            }
        }
    }
}
