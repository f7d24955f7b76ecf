namespace BuildPaper_PA1
{
    partial class ucAnschkControl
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
            this.panel_pdf = new System.Windows.Forms.Panel();
            this.label_pdf = new System.Windows.Forms.Label();
            this.rbtn_A4 = new System.Windows.Forms.RadioButton();
            this.rbtn_A3 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.dGrid_ans = new System.Windows.Forms.DataGridView();
            this.col_seri = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_ans = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel_pdf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dGrid_ans)).BeginInit();
            this.SuspendLayout();
            // 
            // panel_pdf
            // 
            this.panel_pdf.Controls.Add(this.rbtn_A3);
            this.panel_pdf.Controls.Add(this.rbtn_A4);
            this.panel_pdf.Controls.Add(this.label_pdf);
            this.panel_pdf.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_pdf.Location = new System.Drawing.Point(0, 0);
            this.panel_pdf.Name = "panel_pdf";
            this.panel_pdf.Size = new System.Drawing.Size(300, 36);
            this.panel_pdf.TabIndex = 0;
            // 
            // label_pdf
            // 
            this.label_pdf.AutoSize = true;
            this.label_pdf.Location = new System.Drawing.Point(8, 12);
            this.label_pdf.Name = "label_pdf";
            this.label_pdf.Size = new System.Drawing.Size(89, 12);
            this.label_pdf.TabIndex = 0;
            this.label_pdf.Text = "导出PDF页面：";
            // 
            // rbtn_A4
            // 
            this.rbtn_A4.AutoSize = true;
            this.rbtn_A4.Location = new System.Drawing.Point(100, 10);
            this.rbtn_A4.Name = "rbtn_A4";
            this.rbtn_A4.Size = new System.Drawing.Size(35, 16);
            this.rbtn_A4.TabIndex = 1;
            this.rbtn_A4.Text = "A4";
            this.rbtn_A4.UseVisualStyleBackColor = true;
            this.rbtn_A4.CheckedChanged += new System.EventHandler(this.rbtn_pdf_CheckedChanged);
            // 
            // rbtn_A3
            // 
            this.rbtn_A3.AutoSize = true;
            this.rbtn_A3.Location = new System.Drawing.Point(150, 10);
            this.rbtn_A3.Name = "rbtn_A3";
            this.rbtn_A3.Size = new System.Drawing.Size(35, 16);
            this.rbtn_A3.TabIndex = 2;
            this.rbtn_A3.Text = "A3";
            this.rbtn_A3.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(0, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(300, 24);
            this.label1.TabIndex = 1;
            this.label1.Text = " 小题答案确认";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dGrid_ans
            // 
            this.dGrid_ans.AllowUserToAddRows = false;
            this.dGrid_ans.AllowUserToDeleteRows = false;
            this.dGrid_ans.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dGrid_ans.BackgroundColor = System.Drawing.Color.White;
            this.dGrid_ans.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_seri,
            this.col_ans});
            this.dGrid_ans.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dGrid_ans.Location = new System.Drawing.Point(0, 60);
            this.dGrid_ans.Name = "dGrid_ans";
            this.dGrid_ans.ReadOnly = true;
            this.dGrid_ans.RowHeadersVisible = false;
            this.dGrid_ans.RowTemplate.Height = 23;
            this.dGrid_ans.Size = new System.Drawing.Size(300, 240);
            this.dGrid_ans.TabIndex = 2;
            // 
            // col_seri
            // 
            this.col_seri.FillWeight = 40F;
            this.col_seri.HeaderText = "小题";
            this.col_seri.Name = "col_seri";
            // 
            // col_ans
            // 
            this.col_ans.HeaderText = "答案";
            this.col_ans.Name = "col_ans";
            // 
            // ucAnschkControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.dGrid_ans);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel_pdf);
            this.Name = "ucAnschkControl";
            this.Size = new System.Drawing.Size(300, 300);
            this.panel_pdf.ResumeLayout(false);
            this.panel_pdf.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dGrid_ans)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.Panel panel_pdf;
        private System.Windows.Forms.Label label_pdf;
        private System.Windows.Forms.RadioButton rbtn_A4;
        private System.Windows.Forms.RadioButton rbtn_A3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView dGrid_ans;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_seri;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_ans;
    }
}
