namespace BuildPaper_PA1
{
    partial class ucReplaceTitle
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
            this.label_name = new System.Windows.Forms.Label();
            this.txt_TitName = new System.Windows.Forms.TextBox();
            this.ucSelStyle1 = new BuildPaper_PA1.ucSelStyle();
            this.label_num = new System.Windows.Forms.Label();
            this.num_Tit2Num = new System.Windows.Forms.NumericUpDown();
            this.label_sco = new System.Windows.Forms.Label();
            this.num_Score = new System.Windows.Forms.NumericUpDown();
            this.label_sel = new System.Windows.Forms.Label();
            this.num_SelCount = new System.Windows.Forms.NumericUpDown();
            this.panel_tab = new System.Windows.Forms.Panel();
            this.panel_btn = new System.Windows.Forms.Panel();
            this.btnSave = new BuildPaper_PA1.BasiceButton();
            this.btnCancel = new BuildPaper_PA1.BasiceButton();
            this.panel_top.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_Tit2Num)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_Score)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_SelCount)).BeginInit();
            this.panel_btn.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_top
            // 
            this.panel_top.Controls.Add(this.num_SelCount);
            this.panel_top.Controls.Add(this.label_sel);
            this.panel_top.Controls.Add(this.num_Score);
            this.panel_top.Controls.Add(this.label_sco);
            this.panel_top.Controls.Add(this.num_Tit2Num);
            this.panel_top.Controls.Add(this.label_num);
            this.panel_top.Controls.Add(this.ucSelStyle1);
            this.panel_top.Controls.Add(this.txt_TitName);
            this.panel_top.Controls.Add(this.label_name);
            this.panel_top.Controls.Add(this.label1);
            this.panel_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_top.Location = new System.Drawing.Point(0, 0);
            this.panel_top.Name = "panel_top";
            this.panel_top.Size = new System.Drawing.Size(397, 150);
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
            this.label1.Text = "大题设置";
            // 
            // label_name
            // 
            this.label_name.AutoSize = true;
            this.label_name.Location = new System.Drawing.Point(21, 43);
            this.label_name.Name = "label_name";
            this.label_name.Size = new System.Drawing.Size(65, 12);
            this.label_name.TabIndex = 1;
            this.label_name.Text = "大题名称：";
            // 
            // txt_TitName
            // 
            this.txt_TitName.Location = new System.Drawing.Point(93, 40);
            this.txt_TitName.Name = "txt_TitName";
            this.txt_TitName.Size = new System.Drawing.Size(260, 21);
            this.txt_TitName.TabIndex = 2;
            // 
            // ucSelStyle1
            // 
            this.ucSelStyle1.Location = new System.Drawing.Point(13, 66);
            this.ucSelStyle1.Name = "ucSelStyle1";
            this.ucSelStyle1.Size = new System.Drawing.Size(250, 36);
            this.ucSelStyle1.TabIndex = 3;
            // 
            // label_num
            // 
            this.label_num.AutoSize = true;
            this.label_num.Location = new System.Drawing.Point(21, 114);
            this.label_num.Name = "label_num";
            this.label_num.Size = new System.Drawing.Size(53, 12);
            this.label_num.TabIndex = 4;
            this.label_num.Text = "小题数：";
            // 
            // num_Tit2Num
            // 
            this.num_Tit2Num.Location = new System.Drawing.Point(75, 110);
            this.num_Tit2Num.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.num_Tit2Num.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.num_Tit2Num.Name = "num_Tit2Num";
            this.num_Tit2Num.Size = new System.Drawing.Size(50, 21);
            this.num_Tit2Num.TabIndex = 5;
            this.num_Tit2Num.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.num_Tit2Num.ValueChanged += new System.EventHandler(this.num_Tit2Num_ValueChanged);
            // 
            // label_sco
            // 
            this.label_sco.AutoSize = true;
            this.label_sco.Location = new System.Drawing.Point(135, 114);
            this.label_sco.Name = "label_sco";
            this.label_sco.Size = new System.Drawing.Size(65, 12);
            this.label_sco.TabIndex = 6;
            this.label_sco.Text = "每题分值：";
            // 
            // num_Score
            // 
            this.num_Score.DecimalPlaces = 1;
            this.num_Score.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            this.num_Score.Location = new System.Drawing.Point(200, 110);
            this.num_Score.Maximum = new decimal(new int[] { 995, 0, 0, 65536 });
            this.num_Score.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            this.num_Score.Name = "num_Score";
            this.num_Score.Size = new System.Drawing.Size(55, 21);
            this.num_Score.TabIndex = 7;
            this.num_Score.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.num_Score.ValueChanged += new System.EventHandler(this.num_Score_ValueChanged);
            // 
            // label_sel
            // 
            this.label_sel.AutoSize = true;
            this.label_sel.Location = new System.Drawing.Point(265, 114);
            this.label_sel.Name = "label_sel";
            this.label_sel.Size = new System.Drawing.Size(53, 12);
            this.label_sel.TabIndex = 8;
            this.label_sel.Text = "选项数：";
            // 
            // num_SelCount
            // 
            this.num_SelCount.Location = new System.Drawing.Point(318, 110);
            this.num_SelCount.Maximum = new decimal(new int[] { 14, 0, 0, 0 });
            this.num_SelCount.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.num_SelCount.Name = "num_SelCount";
            this.num_SelCount.Size = new System.Drawing.Size(45, 21);
            this.num_SelCount.TabIndex = 9;
            this.num_SelCount.Value = new decimal(new int[] { 4, 0, 0, 0 });
            this.num_SelCount.ValueChanged += new System.EventHandler(this.num_Score_ValueChanged);
            // 
            // panel_tab
            // 
            this.panel_tab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_tab.Location = new System.Drawing.Point(0, 150);
            this.panel_tab.Name = "panel_tab";
            this.panel_tab.Size = new System.Drawing.Size(397, 130);
            this.panel_tab.TabIndex = 1;
            // 
            // panel_btn
            // 
            this.panel_btn.Controls.Add(this.btnSave);
            this.panel_btn.Controls.Add(this.btnCancel);
            this.panel_btn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_btn.Location = new System.Drawing.Point(0, 280);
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
            this.btnSave.Click += new System.EventHandler(this.button_preview_Click);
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
            // ucReplaceTitle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panel_tab);
            this.Controls.Add(this.panel_btn);
            this.Controls.Add(this.panel_top);
            this.Name = "ucReplaceTitle";
            this.Size = new System.Drawing.Size(399, 318);
            this.panel_top.ResumeLayout(false);
            this.panel_top.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_Tit2Num)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_Score)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_SelCount)).EndInit();
            this.panel_btn.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_top;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label_name;
        private System.Windows.Forms.TextBox txt_TitName;
        private ucSelStyle ucSelStyle1;
        private System.Windows.Forms.Label label_num;
        private System.Windows.Forms.NumericUpDown num_Tit2Num;
        private System.Windows.Forms.Label label_sco;
        private System.Windows.Forms.NumericUpDown num_Score;
        private System.Windows.Forms.Label label_sel;
        private System.Windows.Forms.NumericUpDown num_SelCount;
        private System.Windows.Forms.Panel panel_tab;
        private System.Windows.Forms.Panel panel_btn;
        private BasiceButton btnSave;
        private BasiceButton btnCancel;
    }
}
