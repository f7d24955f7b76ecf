/*
 * Shows a status line in a group box: a read-only text box for the message and a small picture box
 * whose icon depends on the MessageType. writeMsg sets text, colour and icon together and keeps
 * the type in msg; ChangeImg swaps only the icon. An Error message also resets the progress bar on
 * RibbonX.uc_Main.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BuildPaper_PA1 {
    public partial class ucMessageTitle : UserControl {
        /// <summary>
        /// Last type passed to writeMsg; starts as Pass and ChangeImg does not change it.
        /// </summary>
        public MessageType msg = MessageType.Pass;
        /// <summary>
        /// The four icons are loaded from project resources once per control so each switch just
        /// assigns one.
        /// </summary>
        private Image passImg = Properties.Resources.scan_pass;
        private Image infoImg = Properties.Resources.scan_info;
        private Image warnImg = Properties.Resources.scan_error;
        private Image remindImg = Properties.Resources.scan_remind;

        public ucMessageTitle() {
            InitializeComponent();
        }

        /// <summary>
        /// 写入消息
        /// </summary>
        /// <param name="in_type">消息类型</param>
        /// <param name="in_msg">消息内容</param>
        /// <param name="txtColor">消息内容显示颜色</param>
        public void writeMsg(MessageType in_type, string in_msg, Color txtColor) {
            msg = in_type;
            warni.Text = in_msg;
            warni.ForeColor = txtColor;
            // A MessageType not named in the switch leaves the previous icon in place while the
            // text and colour still change.
            switch (in_type) {
                case MessageType.Error:
                    picBox_warni1.Image = warnImg;
                    RibbonX.uc_Main.proBar.Value = 0;
                    break;
                case MessageType.Info:
                    picBox_warni1.Image = infoImg;
                    break;
                case MessageType.Pass:
                    picBox_warni1.Image = passImg;
                    break;
                case MessageType.Remind:
                    picBox_warni1.Image = remindImg;
                    break;
            }
            // Refresh repaints at once so the message shows even while a longer job holds the UI
            // thread.
            this.Refresh();
        }

        /// <summary>
        /// 更改消息提示栏图片
        /// </summary>
        /// <param name="in_type">消息类型</param>
        /// <remarks>资源中加载的图片才可以使用Ribbon.Image更改，引用的图片不可以</remarks>
        public void ChangeImg(MessageType in_type) {
            switch (in_type) {
                case MessageType.Error:
                    picBox_warni1.Image = warnImg;
                    break;
                case MessageType.Info:
                    picBox_warni1.Image = infoImg;
                    break;
                case MessageType.Pass:
                    picBox_warni1.Image = passImg;
                    break;
                case MessageType.Remind:
                    picBox_warni1.Image = remindImg;
                    break;
            }
            // Only the picture box is repainted because the text is unchanged.
            picBox_warni1.Refresh();
        }
    }
}
