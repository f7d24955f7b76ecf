using BuildPaper_PA1;

namespace BuildPaper_PA1
{
    partial class ucBlankScoManage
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
            this.dataScoList = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbl_sco = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataScoList)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataScoList
            // 
            this.dataScoList.AllowUserToAddRows = false;
            this.dataScoList.AllowUserToDeleteRows = false;
            this.dataScoList.AllowUserToOrderColumns = true;
            this.dataScoList.AllowUserToResizeColumns = false;
            this.dataScoList.BackgroundColor = System.Drawing.Color.White;
            this.dataScoList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataScoList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataScoList.Location = new System.Drawing.Point(0, 36);
            this.dataScoList.Name = "dataScoList";
            this.dataScoList.RowTemplate.Height = 23;
            this.dataScoList.Size = new System.Drawing.Size(310, 280);
            this.dataScoList.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbl_sco);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(310, 36);
            this.panel1.TabIndex = 1;
            // 
            // lbl_sco
            // 
            this.lbl_sco.AutoSize = true;
            this.lbl_sco.Location = new System.Drawing.Point(18, 15);
            this.lbl_sco.Name = "lbl_sco";
            this.lbl_sco.Size = new System.Drawing.Size(41, 12);
            this.lbl_sco.TabIndex = 0;
            this.lbl_sco.Text = "分数：";
            // 
            // ucBlankScoManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.dataScoList);
            this.Controls.Add(this.panel1);
            this.Name = "ucBlankScoManage";
            this.Size = new System.Drawing.Size(310, 316);
            this.SizeChanged += new System.EventHandler(this.ucBlankScoManage_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.dataScoList)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataScoList;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lbl_sco;
    }
}
