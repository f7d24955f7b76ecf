namespace BuildPaper_PA1
{
    partial class BasicUserControl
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
            this.panel_edit = new System.Windows.Forms.Panel();
            this.panel_btn = new System.Windows.Forms.Panel();
            this.btnSave = new BuildPaper_PA1.BasiceButton();
            this.btnCancel = new BuildPaper_PA1.BasiceButton();
            this.panel_paper = new System.Windows.Forms.Panel();
            this.label_jud = new System.Windows.Forms.Label();
            this.cBox_Jud = new System.Windows.Forms.ComboBox();
            this.label_sel = new System.Windows.Forms.Label();
            this.cBox_SelMode = new System.Windows.Forms.ComboBox();
            this.chk_ScoTag = new System.Windows.Forms.CheckBox();
            this.label_name = new System.Windows.Forms.Label();
            this.txt_PaperName = new System.Windows.Forms.TextBox();
            this.label_head = new System.Windows.Forms.Label();
            this.cBox_head = new System.Windows.Forms.ComboBox();
            this.chk_absence = new System.Windows.Forms.CheckBox();
            this.panel_sco = new System.Windows.Forms.Panel();
            this.label_sco = new System.Windows.Forms.Label();
            this.num_score = new System.Windows.Forms.NumericUpDown();
            this.panel_btn.SuspendLayout();
            this.panel_paper.SuspendLayout();
            this.panel_sco.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_score)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
            this.label1.Size = new System.Drawing.Size(397, 30);
            this.label1.TabIndex = 0;
            this.label1.Text = "设置";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel_edit
            // 
            this.panel_edit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_edit.Location = new System.Drawing.Point(0, 30);
            this.panel_edit.Name = "panel_edit";
            this.panel_edit.Padding = new System.Windows.Forms.Padding(8);
            this.panel_edit.Size = new System.Drawing.Size(397, 200);
            this.panel_edit.TabIndex = 1;
            // 
            // panel_btn
            // 
            this.panel_btn.Controls.Add(this.btnSave);
            this.panel_btn.Controls.Add(this.btnCancel);
            this.panel_btn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_btn.Location = new System.Drawing.Point(0, 230);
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
            // panel_paper
            // 
            this.panel_paper.Controls.Add(this.label_jud);
            this.panel_paper.Controls.Add(this.cBox_Jud);
            this.panel_paper.Controls.Add(this.label_sel);
            this.panel_paper.Controls.Add(this.cBox_SelMode);
            this.panel_paper.Controls.Add(this.chk_ScoTag);
            this.panel_paper.Controls.Add(this.label_name);
            this.panel_paper.Controls.Add(this.txt_PaperName);
            this.panel_paper.Controls.Add(this.label_head);
            this.panel_paper.Controls.Add(this.cBox_head);
            this.panel_paper.Controls.Add(this.chk_absence);
            this.panel_paper.Location = new System.Drawing.Point(0, 0);
            this.panel_paper.Name = "panel_paper";
            this.panel_paper.Size = new System.Drawing.Size(380, 190);
            this.panel_paper.TabIndex = 0;
            this.panel_paper.Visible = false;
            // 
            // label_jud
            // 
            this.label_jud.AutoSize = true;
            this.label_jud.Location = new System.Drawing.Point(12, 13);
            this.label_jud.Name = "label_jud";
            this.label_jud.Size = new System.Drawing.Size(77, 12);
            this.label_jud.TabIndex = 0;
            this.label_jud.Text = "判断题标记：";
            // 
            // cBox_Jud
            // 
            this.cBox_Jud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cBox_Jud.Items.AddRange(new object[] { "T / F", "A / B" });
            this.cBox_Jud.Location = new System.Drawing.Point(95, 10);
            this.cBox_Jud.Name = "cBox_Jud";
            this.cBox_Jud.Size = new System.Drawing.Size(120, 20);
            this.cBox_Jud.TabIndex = 1;
            // 
            // label_sel
            // 
            this.label_sel.AutoSize = true;
            this.label_sel.Location = new System.Drawing.Point(12, 43);
            this.label_sel.Name = "label_sel";
            this.label_sel.Size = new System.Drawing.Size(77, 12);
            this.label_sel.TabIndex = 2;
            this.label_sel.Text = "选择题识别：";
            // 
            // cBox_SelMode
            // 
            this.cBox_SelMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cBox_SelMode.Items.AddRange(new object[] { "自动", "手动" });
            this.cBox_SelMode.Location = new System.Drawing.Point(95, 40);
            this.cBox_SelMode.Name = "cBox_SelMode";
            this.cBox_SelMode.Size = new System.Drawing.Size(120, 20);
            this.cBox_SelMode.TabIndex = 3;
            // 
            // chk_ScoTag
            // 
            this.chk_ScoTag.AutoSize = true;
            this.chk_ScoTag.Location = new System.Drawing.Point(14, 72);
            this.chk_ScoTag.Name = "chk_ScoTag";
            this.chk_ScoTag.Size = new System.Drawing.Size(96, 16);
            this.chk_ScoTag.TabIndex = 4;
            this.chk_ScoTag.Text = "显示小题分值";
            this.chk_ScoTag.UseVisualStyleBackColor = true;
            // 
            // label_name
            // 
            this.label_name.AutoSize = true;
            this.label_name.Location = new System.Drawing.Point(12, 103);
            this.label_name.Name = "label_name";
            this.label_name.Size = new System.Drawing.Size(65, 12);
            this.label_name.TabIndex = 5;
            this.label_name.Text = "试卷名称：";
            // 
            // txt_PaperName
            // 
            this.txt_PaperName.Location = new System.Drawing.Point(95, 100);
            this.txt_PaperName.Name = "txt_PaperName";
            this.txt_PaperName.Size = new System.Drawing.Size(260, 21);
            this.txt_PaperName.TabIndex = 6;
            // 
            // label_head
            // 
            this.label_head.AutoSize = true;
            this.label_head.Location = new System.Drawing.Point(12, 133);
            this.label_head.Name = "label_head";
            this.label_head.Size = new System.Drawing.Size(65, 12);
            this.label_head.TabIndex = 7;
            this.label_head.Text = "考号方式：";
            // 
            // cBox_head
            // 
            this.cBox_head.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cBox_head.Items.AddRange(new object[] { "学号", "二维码" });
            this.cBox_head.Location = new System.Drawing.Point(95, 130);
            this.cBox_head.Name = "cBox_head";
            this.cBox_head.Size = new System.Drawing.Size(120, 20);
            this.cBox_head.TabIndex = 8;
            // 
            // chk_absence
            // 
            this.chk_absence.AutoSize = true;
            this.chk_absence.Location = new System.Drawing.Point(14, 162);
            this.chk_absence.Name = "chk_absence";
            this.chk_absence.Size = new System.Drawing.Size(72, 16);
            this.chk_absence.TabIndex = 9;
            this.chk_absence.Text = "缺考标记";
            this.chk_absence.UseVisualStyleBackColor = true;
            // 
            // panel_sco
            // 
            this.panel_sco.Controls.Add(this.label_sco);
            this.panel_sco.Controls.Add(this.num_score);
            this.panel_sco.Location = new System.Drawing.Point(0, 0);
            this.panel_sco.Name = "panel_sco";
            this.panel_sco.Size = new System.Drawing.Size(380, 40);
            this.panel_sco.TabIndex = 0;
            this.panel_sco.Visible = false;
            // 
            // label_sco
            // 
            this.label_sco.AutoSize = true;
            this.label_sco.Location = new System.Drawing.Point(12, 13);
            this.label_sco.Name = "label_sco";
            this.label_sco.Size = new System.Drawing.Size(41, 12);
            this.label_sco.TabIndex = 0;
            this.label_sco.Text = "分数：";
            // 
            // num_score
            // 
            this.num_score.DecimalPlaces = 1;
            this.num_score.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            this.num_score.Location = new System.Drawing.Point(60, 9);
            this.num_score.Maximum = new decimal(new int[] { 995, 0, 0, 65536 });
            this.num_score.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            this.num_score.Name = "num_score";
            this.num_score.Size = new System.Drawing.Size(70, 21);
            this.num_score.TabIndex = 1;
            this.num_score.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // BasicUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panel_edit);
            this.Controls.Add(this.panel_btn);
            this.Controls.Add(this.label1);
            this.Name = "BasicUserControl";
            this.Size = new System.Drawing.Size(399, 268);
            this.panel_btn.ResumeLayout(false);
            this.panel_paper.ResumeLayout(false);
            this.panel_paper.PerformLayout();
            this.panel_sco.ResumeLayout(false);
            this.panel_sco.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_score)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel_edit;
        private System.Windows.Forms.Panel panel_btn;
        private BasiceButton btnSave;
        private BasiceButton btnCancel;
        private System.Windows.Forms.Panel panel_paper;
        private System.Windows.Forms.Label label_jud;
        private System.Windows.Forms.ComboBox cBox_Jud;
        private System.Windows.Forms.Label label_sel;
        private System.Windows.Forms.ComboBox cBox_SelMode;
        private System.Windows.Forms.CheckBox chk_ScoTag;
        private System.Windows.Forms.Label label_name;
        private System.Windows.Forms.TextBox txt_PaperName;
        private System.Windows.Forms.Label label_head;
        private System.Windows.Forms.ComboBox cBox_head;
        private System.Windows.Forms.CheckBox chk_absence;
        private System.Windows.Forms.Panel panel_sco;
        private System.Windows.Forms.Label label_sco;
        private System.Windows.Forms.NumericUpDown num_score;
    }
}
