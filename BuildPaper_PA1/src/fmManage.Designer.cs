namespace BuildPaper_PA1
{
    partial class fmManage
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
            this.panelBtn = new System.Windows.Forms.Panel();
            this.lbl_sumsco = new System.Windows.Forms.Label();
            this.button4 = new BuildPaper_PA1.BasiceButton();
            this.button3 = new BuildPaper_PA1.BasiceButton();
            this.panel_titList = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.rbtn_absence = new System.Windows.Forms.RadioButton();
            this.button1 = new BuildPaper_PA1.BasiceButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.rbtn_Online = new System.Windows.Forms.RadioButton();
            this.panel5 = new System.Windows.Forms.Panel();
            this.cBox_size = new System.Windows.Forms.ComboBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cBox_head = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.txt_PaperName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_addTit = new BuildPaper_PA1.BasiceButton();
            this.panelBtn.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBtn
            // 
            this.panelBtn.BackColor = System.Drawing.Color.Transparent;
            this.panelBtn.Controls.Add(this.lbl_sumsco);
            this.panelBtn.Controls.Add(this.button4);
            this.panelBtn.Controls.Add(this.button3);
            this.panelBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBtn.Location = new System.Drawing.Point(0, 551);
            this.panelBtn.Name = "panelBtn";
            this.panelBtn.Size = new System.Drawing.Size(934, 42);
            this.panelBtn.TabIndex = 3;
            // 
            // lbl_sumsco
            // 
            this.lbl_sumsco.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_sumsco.Location = new System.Drawing.Point(0, 0);
            this.lbl_sumsco.Name = "lbl_sumsco";
            this.lbl_sumsco.Size = new System.Drawing.Size(147, 42);
            this.lbl_sumsco.TabIndex = 2;
            this.lbl_sumsco.Text = "    总分：";
            this.lbl_sumsco.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(847, 10);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 1;
            this.button4.Text = "确定";
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(757, 10);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 0;
            this.button3.Text = "保存";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // panel_titList
            // 
            this.panel_titList.AutoScroll = true;
            this.panel_titList.BackColor = System.Drawing.Color.White;
            this.panel_titList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_titList.Location = new System.Drawing.Point(0, 42);
            this.panel_titList.Name = "panel_titList";
            this.panel_titList.Size = new System.Drawing.Size(934, 509);
            this.panel_titList.TabIndex = 4;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.panel6);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btn_addTit);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(934, 42);
            this.panel1.TabIndex = 4;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.rbtn_absence);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(528, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(89, 42);
            this.panel6.TabIndex = 1;
            // 
            // rbtn_absence
            // 
            this.rbtn_absence.AutoSize = true;
            this.rbtn_absence.Location = new System.Drawing.Point(5, 10);
            this.rbtn_absence.Name = "rbtn_absence";
            this.rbtn_absence.Size = new System.Drawing.Size(71, 16);
            this.rbtn_absence.TabIndex = 5;
            this.rbtn_absence.TabStop = true;
            this.rbtn_absence.Text = "缺考标记";
            this.rbtn_absence.UseVisualStyleBackColor = false;
            this.rbtn_absence.Click += new System.EventHandler(this.rbtn_absence_Click);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(727, 8);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(95, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "更多设置";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.rbtn_Online);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel4.Location = new System.Drawing.Point(469, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(59, 42);
            this.panel4.TabIndex = 0;
            // 
            // rbtn_Online
            // 
            this.rbtn_Online.AutoSize = true;
            this.rbtn_Online.Location = new System.Drawing.Point(5, 10);
            this.rbtn_Online.Name = "rbtn_Online";
            this.rbtn_Online.Size = new System.Drawing.Size(47, 16);
            this.rbtn_Online.TabIndex = 4;
            this.rbtn_Online.TabStop = true;
            this.rbtn_Online.Text = "网阅";
            this.rbtn_Online.UseVisualStyleBackColor = false;
            this.rbtn_Online.Click += new System.EventHandler(this.rbtn_Online_Click);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.cBox_size);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel5.Location = new System.Drawing.Point(370, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(99, 42);
            this.panel5.TabIndex = 3;
            // 
            // cBox_size
            // 
            this.cBox_size.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.cBox_size.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cBox_size.FormattingEnabled = true;
            this.cBox_size.Location = new System.Drawing.Point(5, 10);
            this.cBox_size.Name = "cBox_size";
            this.cBox_size.Size = new System.Drawing.Size(91, 20);
            this.cBox_size.TabIndex = 2;
            this.cBox_size.SelectedIndexChanged += new System.EventHandler(this.cBox_size_SelectedIndexChanged);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.cBox_head);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(290, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(80, 42);
            this.panel3.TabIndex = 0;
            // 
            // cBox_head
            // 
            this.cBox_head.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.cBox_head.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cBox_head.FormattingEnabled = true;
            this.cBox_head.Location = new System.Drawing.Point(10, 10);
            this.cBox_head.Name = "cBox_head";
            this.cBox_head.Size = new System.Drawing.Size(66, 20);
            this.cBox_head.TabIndex = 2;
            this.cBox_head.SelectedIndexChanged += new System.EventHandler(this.cBox_head_SelectedIndexChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txt_PaperName);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(54, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(236, 42);
            this.panel2.TabIndex = 2;
            // 
            // txt_PaperName
            // 
            this.txt_PaperName.Location = new System.Drawing.Point(0, 10);
            this.txt_PaperName.Name = "txt_PaperName";
            this.txt_PaperName.Size = new System.Drawing.Size(236, 21);
            this.txt_PaperName.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 42);
            this.label1.TabIndex = 1;
            this.label1.Text = "试卷名称";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btn_addTit
            // 
            this.btn_addTit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_addTit.Location = new System.Drawing.Point(828, 8);
            this.btn_addTit.Name = "btn_addTit";
            this.btn_addTit.Size = new System.Drawing.Size(95, 23);
            this.btn_addTit.TabIndex = 0;
            this.btn_addTit.Text = "+ 添加新大题";
            this.btn_addTit.Click += new System.EventHandler(this.btn_addTit_Click);
            // 
            // fmManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(934, 593);
            this.Controls.Add(this.panel_titList);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "fmManage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "试卷管理";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.fmManage_FormClosed);
            this.panelBtn.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel panelBtn;
        private BasiceButton button4;
        private BasiceButton button3;
        private System.Windows.Forms.Panel panel_titList;
        private System.Windows.Forms.Panel panel1;
        private BasiceButton btn_addTit;
        private System.Windows.Forms.Label lbl_sumsco;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox txt_PaperName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbtn_absence;
        private System.Windows.Forms.RadioButton rbtn_Online;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.ComboBox cBox_size;
        private System.Windows.Forms.ComboBox cBox_head;
        private BasiceButton button1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel6;

    }
}
