namespace BuildPaper_PA1
{
    partial class ucParamConfig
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
            this.label_size = new System.Windows.Forms.Label();
            this.cBox_size = new System.Windows.Forms.ComboBox();
            this.label_head = new System.Windows.Forms.Label();
            this.cBox_head = new System.Windows.Forms.ComboBox();
            this.chk_LineSeal = new System.Windows.Forms.CheckBox();
            this.chk_absence = new System.Windows.Forms.CheckBox();
            this.chk_Online = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(20, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "试卷设置";
            // 
            // label_size
            // 
            this.label_size.AutoSize = true;
            this.label_size.Location = new System.Drawing.Point(21, 46);
            this.label_size.Name = "label_size";
            this.label_size.Size = new System.Drawing.Size(65, 12);
            this.label_size.TabIndex = 1;
            this.label_size.Text = "纸张版面：";
            // 
            // cBox_size
            // 
            this.cBox_size.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cBox_size.FormattingEnabled = true;
            this.cBox_size.Location = new System.Drawing.Point(93, 43);
            this.cBox_size.Name = "cBox_size";
            this.cBox_size.Size = new System.Drawing.Size(150, 20);
            this.cBox_size.TabIndex = 2;
            // 
            // label_head
            // 
            this.label_head.AutoSize = true;
            this.label_head.Location = new System.Drawing.Point(21, 76);
            this.label_head.Name = "label_head";
            this.label_head.Size = new System.Drawing.Size(65, 12);
            this.label_head.TabIndex = 3;
            this.label_head.Text = "考号方式：";
            // 
            // cBox_head
            // 
            this.cBox_head.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cBox_head.FormattingEnabled = true;
            this.cBox_head.Location = new System.Drawing.Point(93, 73);
            this.cBox_head.Name = "cBox_head";
            this.cBox_head.Size = new System.Drawing.Size(150, 20);
            this.cBox_head.TabIndex = 4;
            // 
            // chk_LineSeal
            // 
            this.chk_LineSeal.AutoSize = true;
            this.chk_LineSeal.Location = new System.Drawing.Point(23, 106);
            this.chk_LineSeal.Name = "chk_LineSeal";
            this.chk_LineSeal.Size = new System.Drawing.Size(60, 16);
            this.chk_LineSeal.TabIndex = 5;
            this.chk_LineSeal.Text = "密封线";
            this.chk_LineSeal.UseVisualStyleBackColor = true;
            // 
            // chk_absence
            // 
            this.chk_absence.AutoSize = true;
            this.chk_absence.Location = new System.Drawing.Point(103, 106);
            this.chk_absence.Name = "chk_absence";
            this.chk_absence.Size = new System.Drawing.Size(72, 16);
            this.chk_absence.TabIndex = 6;
            this.chk_absence.Text = "缺考标记";
            this.chk_absence.UseVisualStyleBackColor = true;
            // 
            // chk_Online
            // 
            this.chk_Online.AutoSize = true;
            this.chk_Online.Location = new System.Drawing.Point(195, 106);
            this.chk_Online.Name = "chk_Online";
            this.chk_Online.Size = new System.Drawing.Size(48, 16);
            this.chk_Online.TabIndex = 7;
            this.chk_Online.Text = "网阅";
            this.chk_Online.UseVisualStyleBackColor = true;
            // 
            // ucParamConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.chk_Online);
            this.Controls.Add(this.chk_absence);
            this.Controls.Add(this.chk_LineSeal);
            this.Controls.Add(this.cBox_head);
            this.Controls.Add(this.label_head);
            this.Controls.Add(this.cBox_size);
            this.Controls.Add(this.label_size);
            this.Controls.Add(this.label1);
            this.Name = "ucParamConfig";
            this.Size = new System.Drawing.Size(300, 136);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label_size;
        private System.Windows.Forms.ComboBox cBox_size;
        private System.Windows.Forms.Label label_head;
        private System.Windows.Forms.ComboBox cBox_head;
        private System.Windows.Forms.CheckBox chk_LineSeal;
        private System.Windows.Forms.CheckBox chk_absence;
        private System.Windows.Forms.CheckBox chk_Online;
    }
}
