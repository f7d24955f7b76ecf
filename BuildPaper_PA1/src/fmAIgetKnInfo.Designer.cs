namespace BuildPaper_PA1
{
    partial class fmAIgetKnInfo
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbl_info = new System.Windows.Forms.Label();
            this.proBar = new System.Windows.Forms.ProgressBar();
            this.btn_skip = new BuildPaper_PA1.BasiceButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lbl_info
            // 
            this.lbl_info.AutoSize = true;
            this.lbl_info.Location = new System.Drawing.Point(20, 18);
            this.lbl_info.Name = "lbl_info";
            this.lbl_info.Size = new System.Drawing.Size(113, 12);
            this.lbl_info.TabIndex = 0;
            this.lbl_info.Text = "正在获取知识点 . . .";
            // 
            // proBar
            // 
            this.proBar.Location = new System.Drawing.Point(20, 42);
            this.proBar.Name = "proBar";
            this.proBar.Size = new System.Drawing.Size(300, 18);
            this.proBar.TabIndex = 1;
            // 
            // btn_skip
            // 
            this.btn_skip.Location = new System.Drawing.Point(245, 72);
            this.btn_skip.Name = "btn_skip";
            this.btn_skip.Size = new System.Drawing.Size(75, 24);
            this.btn_skip.TabIndex = 2;
            this.btn_skip.Text = "跳过";
            this.btn_skip.UseVisualStyleBackColor = true;
            this.btn_skip.Click += new System.EventHandler(this.btn_skip_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // fmAIgetKnInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(340, 108);
            this.ControlBox = false;
            this.Controls.Add(this.btn_skip);
            this.Controls.Add(this.proBar);
            this.Controls.Add(this.lbl_info);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "fmAIgetKnInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "AI知识点识别";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.fmAIgetKnInfo_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbl_info;
        private System.Windows.Forms.ProgressBar proBar;
        private BasiceButton btn_skip;
        private System.Windows.Forms.Timer timer1;
    }
}
