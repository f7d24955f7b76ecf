namespace BuildPaper_PA1
{
    partial class ucSubListManage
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
            this.label1 = new System.Windows.Forms.Label();
            this.label_num = new System.Windows.Forms.Label();
            this.num_Tit2Num = new System.Windows.Forms.NumericUpDown();
            this.panel_tab = new System.Windows.Forms.Panel();
            this.panel_btn = new System.Windows.Forms.Panel();
            this.btnSave = new BuildPaper_PA1.BasiceButton();
            this.btnCancel = new BuildPaper_PA1.BasiceButton();
            this.panel_top.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_Tit2Num)).BeginInit();
            this.panel_btn.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_top
            // 
            this.panel_top.Controls.Add(this.num_Tit2Num);
            this.panel_top.Controls.Add(this.label_num);
            this.panel_top.Controls.Add(this.label1);
            this.panel_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_top.Location = new System.Drawing.Point(0, 0);
            this.panel_top.Name = "panel_top";
            this.panel_top.Size = new System.Drawing.Size(397, 70);
            this.panel_top.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(20, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "小题设置";
            // 
            // label_num
            // 
            this.label_num.AutoSize = true;
            this.label_num.Location = new System.Drawing.Point(21, 44);
            this.label_num.Name = "label_num";
            this.label_num.Size = new System.Drawing.Size(53, 12);
            this.label_num.TabIndex = 1;
            this.label_num.Text = "小题数：";
            // 
            // num_Tit2Num
            // 
            this.num_Tit2Num.Location = new System.Drawing.Point(75, 40);
            this.num_Tit2Num.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.num_Tit2Num.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.num_Tit2Num.Name = "num_Tit2Num";
            this.num_Tit2Num.Size = new System.Drawing.Size(50, 21);
            this.num_Tit2Num.TabIndex = 2;
            this.num_Tit2Num.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.num_Tit2Num.ValueChanged += new System.EventHandler(this.num_Tit2Num_ValueChanged);
            // 
            // panel_tab
            // 
            this.panel_tab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_tab.Location = new System.Drawing.Point(0, 70);
            this.panel_tab.Name = "panel_tab";
            this.panel_tab.Size = new System.Drawing.Size(397, 140);
            this.panel_tab.TabIndex = 1;
            // 
            // panel_btn
            // 
            this.panel_btn.Controls.Add(this.btnSave);
            this.panel_btn.Controls.Add(this.btnCancel);
            this.panel_btn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_btn.Location = new System.Drawing.Point(0, 210);
            this.panel_btn.Name = "panel_btn";
            this.panel_btn.Size = new System.Drawing.Size(397, 36);
            this.panel_btn.TabIndex = 2;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(278, 6);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 24);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "确定";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(190, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ucSubListManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panel_tab);
            this.Controls.Add(this.panel_btn);
            this.Controls.Add(this.panel_top);
            this.Name = "ucSubListManage";
            this.Size = new System.Drawing.Size(399, 248);
            this.panel_top.ResumeLayout(false);
            this.panel_top.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_Tit2Num)).EndInit();
            this.panel_btn.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_top;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label_num;
        private System.Windows.Forms.NumericUpDown num_Tit2Num;
        private System.Windows.Forms.Panel panel_tab;
        private System.Windows.Forms.Panel panel_btn;
        private BasiceButton btnSave;
        private BasiceButton btnCancel;
    }
}
