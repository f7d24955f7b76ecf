namespace BuildPaper_PA1
{
    partial class ucBlankLenConfg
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
            this.label_chars = new System.Windows.Forms.Label();
            this.num_chars = new System.Windows.Forms.NumericUpDown();
            this.btnSave = new BuildPaper_PA1.BasiceButton();
            this.btnCancel = new BuildPaper_PA1.BasiceButton();
            ((System.ComponentModel.ISupportInitialize)(this.num_chars)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(20, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "答题框设置";
            // 
            // label_chars
            // 
            this.label_chars.AutoSize = true;
            this.label_chars.Location = new System.Drawing.Point(21, 56);
            this.label_chars.Name = "label_chars";
            this.label_chars.Size = new System.Drawing.Size(65, 12);
            this.label_chars.TabIndex = 1;
            this.label_chars.Text = "空长/字数：";
            // 
            // num_chars
            // 
            this.num_chars.Location = new System.Drawing.Point(93, 52);
            this.num_chars.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.num_chars.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.num_chars.Name = "num_chars";
            this.num_chars.Size = new System.Drawing.Size(80, 21);
            this.num_chars.TabIndex = 2;
            this.num_chars.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(278, 90);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 24);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "确定";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(190, 90);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ucBlankLenConfg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.num_chars);
            this.Controls.Add(this.label_chars);
            this.Controls.Add(this.label1);
            this.Name = "ucBlankLenConfg";
            this.Size = new System.Drawing.Size(399, 130);
            ((System.ComponentModel.ISupportInitialize)(this.num_chars)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label_chars;
        private System.Windows.Forms.NumericUpDown num_chars;
        private BasiceButton btnSave;
        private BasiceButton btnCancel;
    }
}
