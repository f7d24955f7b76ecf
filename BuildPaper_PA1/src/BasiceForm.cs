using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 承载一个设置控件的对话框（panel_Main）。控件确定或取消后自行释放，离开 panel_Main 时对话框随之关闭。
    /// </summary>
    public partial class BasiceForm : Form
    {
        public BasiceForm()
        {
            InitializeComponent();
        }

        private void panel_Main_ControlAdded(object sender, ControlEventArgs e)
        {
            // 窗体高度随承载的控件
            this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, e.Control.Height);
        }

        private void panel_Main_ControlRemoved(object sender, ControlEventArgs e)
        {
            if (panel_Main.Controls.Count == 0)
            {
                this.Close();
            }
        }
    }
}
