namespace BuildPaper_PA1
{
    partial class ucSelStyle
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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cBox_sty = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "题型：";
            // 
            // cBox_sty
            // 
            this.cBox_sty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cBox_sty.FormattingEnabled = true;
            this.cBox_sty.Location = new System.Drawing.Point(55, 8);
            this.cBox_sty.Name = "cBox_sty";
            this.cBox_sty.Size = new System.Drawing.Size(180, 20);
            this.cBox_sty.TabIndex = 1;
            this.cBox_sty.SelectedIndexChanged += new System.EventHandler(this.cBox_sty_SelectedIndexChanged);
            // 
            // ucSelStyle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cBox_sty);
            this.Controls.Add(this.label1);
            this.Name = "ucSelStyle";
            this.Size = new System.Drawing.Size(250, 36);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cBox_sty;
    }
}
