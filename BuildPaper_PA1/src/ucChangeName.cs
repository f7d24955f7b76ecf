/*
 * A rename panel for either the paper (tit1 = 0) or a numbered big question. It reports the
 * outcome through changeName and then disposes itself. Cancel reports a null name. OK reports the
 * typed text only when the box is not empty; an empty box leaves the panel open with a message.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using System.Windows.Controls;
using System.Windows.Input;
using Label = System.Windows.Forms.Label;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;
using MessageBox = System.Windows.Forms.MessageBox;
using UserControl = System.Windows.Forms.UserControl;

namespace BuildPaper_PA1
{
    public partial class ucChangeName : UserControl
    {
        public delegate void CloseChangeName(string newName, int tit1 = 0);
        public event CloseChangeName changeName;
        /// <summary>
        /// Zero means the paper; any other value is the big-question number, handed back unchanged
        /// in changeName.
        /// </summary>
        int mTit = 0;

        public ucChangeName(string oldName, int tit1 = 0)
        {
            InitializeComponent();
            if (tit1 == 0)
            {
                this.label1.Text = "试卷名称修改";
                this.label_prefix.Text = "新试卷名称:";
            }
            else
            {
                mTit = tit1;
                this.label1.Text = "第" + tit1 + "大题名称修改";
                this.label_prefix.Text = "新大题名称:";
            }
            this.txtNewName.Text = oldName;
        }

        private void btnCancelRules_Click(object sender, EventArgs e)
        {
            // A null name tells the subscriber that nothing was changed; the panel is then
            // disposed and cannot be reused.
            changeName(null, mTit);
            this.Dispose();
        }

        private void btnSaveRules_Click(object sender, EventArgs e)
        {
            // Only an empty box is refused; text made only of spaces passes.
            if (this.txtNewName.Text != null && this.txtNewName.Text.ToString() != "")
            {

                changeName(this.txtNewName.Text.ToString(), mTit);
                this.Dispose();
            }
            else
            {
                MessageBox.Show("名称不可为空！");
            }
        }
        private void ucChangeName_Load(object sender, EventArgs e)
        {
        }
    }
}
