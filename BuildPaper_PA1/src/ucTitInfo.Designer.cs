namespace BuildPaper_PA1
{
    partial class ucTitInfo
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
            this.panel_top = new System.Windows.Forms.Panel();
            this.txt_TitName = new System.Windows.Forms.TextBox();
            this.lbl_sumsco = new System.Windows.Forms.Label();
            this.tabSubTitListData1 = new BuildPaper_PA1.tabSubTitListData();
            this.panel_top.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabSubTitListData1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel_top
            // 
            this.panel_top.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.panel_top.Controls.Add(this.lbl_sumsco);
            this.panel_top.Controls.Add(this.txt_TitName);
            this.panel_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_top.Location = new System.Drawing.Point(0, 0);
            this.panel_top.Name = "panel_top";
            this.panel_top.Size = new System.Drawing.Size(420, 30);
            this.panel_top.TabIndex = 0;
            // 
            // txt_TitName
            // 
            this.txt_TitName.Location = new System.Drawing.Point(6, 5);
            this.txt_TitName.Name = "txt_TitName";
            this.txt_TitName.Size = new System.Drawing.Size(280, 21);
            this.txt_TitName.TabIndex = 0;
            this.txt_TitName.TextChanged += new System.EventHandler(this.txt_TitName_TextChanged);
            // 
            // lbl_sumsco
            // 
            this.lbl_sumsco.AutoSize = true;
            this.lbl_sumsco.Location = new System.Drawing.Point(300, 9);
            this.lbl_sumsco.Name = "lbl_sumsco";
            this.lbl_sumsco.Size = new System.Drawing.Size(29, 12);
            this.lbl_sumsco.TabIndex = 1;
            this.lbl_sumsco.Text = "共0分";
            // 
            // tabSubTitListData1
            // 
            this.tabSubTitListData1.BackgroundColor = System.Drawing.Color.White;
            this.tabSubTitListData1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tabSubTitListData1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabSubTitListData1.Location = new System.Drawing.Point(0, 30);
            this.tabSubTitListData1.Name = "tabSubTitListData1";
            this.tabSubTitListData1.RowHeadersVisible = false;
            this.tabSubTitListData1.RowTemplate.Height = 23;
            this.tabSubTitListData1.Size = new System.Drawing.Size(420, 120);
            this.tabSubTitListData1.TabIndex = 1;
            this.tabSubTitListData1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.tabSubTitListData1_CellEndEdit);
            // 
            // ucTitInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.tabSubTitListData1);
            this.Controls.Add(this.panel_top);
            this.Name = "ucTitInfo";
            this.Size = new System.Drawing.Size(420, 150);
            this.panel_top.ResumeLayout(false);
            this.panel_top.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabSubTitListData1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_top;
        private System.Windows.Forms.TextBox txt_TitName;
        public System.Windows.Forms.Label lbl_sumsco;
        public tabSubTitListData tabSubTitListData1;
    }
}
