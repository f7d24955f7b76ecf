namespace BuildPaper_PA1
{
    partial class ucSAT_ans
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
            this.lbl_name = new System.Windows.Forms.Label();
            this.button1 = new BuildPaper_PA1.BasiceButton();
            this.button2 = new BuildPaper_PA1.BasiceButton();
            this.numsty1 = new System.Windows.Forms.RadioButton();
            this.numsty3 = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtAns = new System.Windows.Forms.TextBox();
            this.txtSty1 = new System.Windows.Forms.TextBox();
            this.txtSty3_1 = new System.Windows.Forms.TextBox();
            this.txtSty3_2 = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panelSet = new System.Windows.Forms.Panel();
            this.panelOpenClose = new System.Windows.Forms.Panel();
            this.rbtnClose = new System.Windows.Forms.RadioButton();
            this.rbtnOpen = new System.Windows.Forms.RadioButton();
            this.btnRemove = new BuildPaper_PA1.BasiceButton();
            this.btnAddans = new BuildPaper_PA1.BasiceButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbtnArray = new System.Windows.Forms.RadioButton();
            this.rbtnInterval = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panelAnsSet = new System.Windows.Forms.Panel();
            this.tabInterval = new System.Windows.Forms.TabControl();
            this.tablow = new System.Windows.Forms.TabPage();
            this.tabhigh = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.groupBox1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panelSet.SuspendLayout();
            this.panelOpenClose.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panelAnsSet.SuspendLayout();
            this.tabInterval.SuspendLayout();
            this.tabhigh.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_name
            // 
            this.lbl_name.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_name.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbl_name.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbl_name.Location = new System.Drawing.Point(0, 0);
            this.lbl_name.Name = "lbl_name";
            this.lbl_name.Size = new System.Drawing.Size(386, 37);
            this.lbl_name.TabIndex = 0;
            this.lbl_name.Text = "答案区间设置";
            this.lbl_name.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(4, 6);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 29);
            this.button1.TabIndex = 4;
            this.button1.Text = "取消";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(85, 6);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 29);
            this.button2.TabIndex = 5;
            this.button2.Text = "确定";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // numsty1
            // 
            this.numsty1.AutoSize = true;
            this.numsty1.Location = new System.Drawing.Point(15, 14);
            this.numsty1.Name = "numsty1";
            this.numsty1.Size = new System.Drawing.Size(71, 16);
            this.numsty1.TabIndex = 8;
            this.numsty1.TabStop = true;
            this.numsty1.Text = "数字形式";
            this.numsty1.UseVisualStyleBackColor = true;
            this.numsty1.Click += new System.EventHandler(this.numsty1_Click);
            // 
            // numsty3
            // 
            this.numsty3.AutoSize = true;
            this.numsty3.Location = new System.Drawing.Point(15, 67);
            this.numsty3.Name = "numsty3";
            this.numsty3.Size = new System.Drawing.Size(71, 16);
            this.numsty3.TabIndex = 10;
            this.numsty3.TabStop = true;
            this.numsty3.Text = "分数形式";
            this.numsty3.UseVisualStyleBackColor = true;
            this.numsty3.Click += new System.EventHandler(this.numsty1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtAns);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(10, 323);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(386, 76);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "答案";
            // 
            // txtAns
            // 
            this.txtAns.BackColor = System.Drawing.Color.White;
            this.txtAns.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAns.Location = new System.Drawing.Point(3, 17);
            this.txtAns.Multiline = true;
            this.txtAns.Name = "txtAns";
            this.txtAns.ReadOnly = true;
            this.txtAns.Size = new System.Drawing.Size(380, 56);
            this.txtAns.TabIndex = 0;
            this.txtAns.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSty1
            // 
            this.txtSty1.Location = new System.Drawing.Point(97, 12);
            this.txtSty1.Name = "txtSty1";
            this.txtSty1.Size = new System.Drawing.Size(100, 21);
            this.txtSty1.TabIndex = 12;
            this.txtSty1.TextChanged += new System.EventHandler(this.txtSty1_TextChanged);
            this.txtSty1.Leave += new System.EventHandler(this.txtSty1_Leave);
            // 
            // txtSty3_1
            // 
            this.txtSty3_1.Location = new System.Drawing.Point(116, 50);
            this.txtSty3_1.Name = "txtSty3_1";
            this.txtSty3_1.Size = new System.Drawing.Size(57, 21);
            this.txtSty3_1.TabIndex = 14;
            this.txtSty3_1.TextChanged += new System.EventHandler(this.txtSty1_TextChanged);
            this.txtSty3_1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSty3_2_KeyPress);
            // 
            // txtSty3_2
            // 
            this.txtSty3_2.Location = new System.Drawing.Point(116, 83);
            this.txtSty3_2.Name = "txtSty3_2";
            this.txtSty3_2.Size = new System.Drawing.Size(57, 21);
            this.txtSty3_2.TabIndex = 15;
            this.txtSty3_2.TextChanged += new System.EventHandler(this.txtSty1_TextChanged);
            this.txtSty3_2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSty3_2_KeyPress);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(109, 77);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(71, 1);
            this.panel1.TabIndex = 16;
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(396, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(10, 446);
            this.panel3.TabIndex = 18;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(10, 446);
            this.panel4.TabIndex = 19;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.lbl_name);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(10, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(386, 37);
            this.panel5.TabIndex = 20;
            // 
            // panelSet
            // 
            this.panelSet.Controls.Add(this.panelOpenClose);
            this.panelSet.Controls.Add(this.panel7);
            this.panelSet.Controls.Add(this.panel6);
            this.panelSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSet.Location = new System.Drawing.Point(3, 3);
            this.panelSet.Name = "panelSet";
            this.panelSet.Size = new System.Drawing.Size(366, 170);
            this.panelSet.TabIndex = 22;
            // 
            // panelOpenClose
            // 
            this.panelOpenClose.Controls.Add(this.rbtnClose);
            this.panelOpenClose.Controls.Add(this.rbtnOpen);
            this.panelOpenClose.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOpenClose.Location = new System.Drawing.Point(0, 117);
            this.panelOpenClose.Name = "panelOpenClose";
            this.panelOpenClose.Size = new System.Drawing.Size(183, 53);
            this.panelOpenClose.TabIndex = 21;
            // 
            // rbtnClose
            // 
            this.rbtnClose.AutoSize = true;
            this.rbtnClose.Location = new System.Drawing.Point(109, 13);
            this.rbtnClose.Name = "rbtnClose";
            this.rbtnClose.Size = new System.Drawing.Size(59, 16);
            this.rbtnClose.TabIndex = 18;
            this.rbtnClose.TabStop = true;
            this.rbtnClose.Text = "闭区间";
            this.rbtnClose.UseVisualStyleBackColor = true;
            this.rbtnClose.Click += new System.EventHandler(this.rbtnClose_Click);
            // 
            // rbtnOpen
            // 
            this.rbtnOpen.AutoSize = true;
            this.rbtnOpen.Location = new System.Drawing.Point(15, 13);
            this.rbtnOpen.Name = "rbtnOpen";
            this.rbtnOpen.Size = new System.Drawing.Size(59, 16);
            this.rbtnOpen.TabIndex = 19;
            this.rbtnOpen.TabStop = true;
            this.rbtnOpen.Text = "开区间";
            this.rbtnOpen.UseVisualStyleBackColor = true;
            this.rbtnOpen.Click += new System.EventHandler(this.rbtnClose_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(98, 13);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 20;
            this.btnRemove.Text = "删除";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAddans
            // 
            this.btnAddans.Location = new System.Drawing.Point(12, 13);
            this.btnAddans.Name = "btnAddans";
            this.btnAddans.Size = new System.Drawing.Size(75, 23);
            this.btnAddans.TabIndex = 17;
            this.btnAddans.Text = "添加";
            this.btnAddans.UseVisualStyleBackColor = true;
            this.btnAddans.Click += new System.EventHandler(this.btnAddans_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbtnInterval);
            this.groupBox2.Controls.Add(this.rbtnArray);
            this.groupBox2.Controls.Add(this.panel8);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(10, 37);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(386, 64);
            this.groupBox2.TabIndex = 23;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "答案样式";
            // 
            // rbtnArray
            // 
            this.rbtnArray.Dock = System.Windows.Forms.DockStyle.Left;
            this.rbtnArray.Location = new System.Drawing.Point(50, 17);
            this.rbtnArray.Name = "rbtnArray";
            this.rbtnArray.Size = new System.Drawing.Size(98, 44);
            this.rbtnArray.TabIndex = 1;
            this.rbtnArray.TabStop = true;
            this.rbtnArray.Text = "数字样式";
            this.rbtnArray.UseVisualStyleBackColor = true;
            this.rbtnArray.Click += new System.EventHandler(this.rbtnInterval_Click);
            // 
            // rbtnInterval
            // 
            this.rbtnInterval.Dock = System.Windows.Forms.DockStyle.Left;
            this.rbtnInterval.Location = new System.Drawing.Point(148, 17);
            this.rbtnInterval.Name = "rbtnInterval";
            this.rbtnInterval.Size = new System.Drawing.Size(77, 44);
            this.rbtnInterval.TabIndex = 0;
            this.rbtnInterval.TabStop = true;
            this.rbtnInterval.Text = "区间样式";
            this.rbtnInterval.UseVisualStyleBackColor = true;
            this.rbtnInterval.Click += new System.EventHandler(this.rbtnInterval_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.panelAnsSet);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox3.Location = new System.Drawing.Point(10, 101);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(386, 222);
            this.groupBox3.TabIndex = 25;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "答案设置";
            // 
            // panelAnsSet
            // 
            this.panelAnsSet.Controls.Add(this.tabInterval);
            this.panelAnsSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAnsSet.Location = new System.Drawing.Point(3, 17);
            this.panelAnsSet.Name = "panelAnsSet";
            this.panelAnsSet.Size = new System.Drawing.Size(380, 202);
            this.panelAnsSet.TabIndex = 0;
            // 
            // tabInterval
            // 
            this.tabInterval.Controls.Add(this.tablow);
            this.tabInterval.Controls.Add(this.tabhigh);
            this.tabInterval.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabInterval.Location = new System.Drawing.Point(0, 0);
            this.tabInterval.Name = "tabInterval";
            this.tabInterval.SelectedIndex = 0;
            this.tabInterval.Size = new System.Drawing.Size(380, 202);
            this.tabInterval.TabIndex = 0;
            this.tabInterval.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabInterval_Selected);
            // 
            // tablow
            // 
            this.tablow.Location = new System.Drawing.Point(4, 22);
            this.tablow.Name = "tablow";
            this.tablow.Padding = new System.Windows.Forms.Padding(3);
            this.tablow.Size = new System.Drawing.Size(372, 204);
            this.tablow.TabIndex = 0;
            this.tablow.Text = "下限";
            this.tablow.UseVisualStyleBackColor = true;
            // 
            // tabhigh
            // 
            this.tabhigh.Controls.Add(this.panelSet);
            this.tabhigh.Location = new System.Drawing.Point(4, 22);
            this.tabhigh.Name = "tabhigh";
            this.tabhigh.Padding = new System.Windows.Forms.Padding(3);
            this.tabhigh.Size = new System.Drawing.Size(372, 176);
            this.tabhigh.TabIndex = 1;
            this.tabhigh.Text = "上限";
            this.tabhigh.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.button2);
            this.panel2.Controls.Add(this.button1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(233, 399);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(163, 47);
            this.panel2.TabIndex = 26;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.txtSty1);
            this.panel6.Controls.Add(this.numsty1);
            this.panel6.Controls.Add(this.numsty3);
            this.panel6.Controls.Add(this.txtSty3_2);
            this.panel6.Controls.Add(this.panel1);
            this.panel6.Controls.Add(this.txtSty3_1);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(366, 117);
            this.panel6.TabIndex = 22;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.btnRemove);
            this.panel7.Controls.Add(this.btnAddans);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel7.Location = new System.Drawing.Point(183, 117);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(183, 53);
            this.panel7.TabIndex = 1;
            // 
            // panel8
            // 
            this.panel8.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel8.Location = new System.Drawing.Point(3, 17);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(47, 44);
            this.panel8.TabIndex = 2;
            // 
            // ucSAT_ans
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel4);
            this.Name = "ucSAT_ans";
            this.Size = new System.Drawing.Size(406, 446);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panelSet.ResumeLayout(false);
            this.panelOpenClose.ResumeLayout(false);
            this.panelOpenClose.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.panelAnsSet.ResumeLayout(false);
            this.tabInterval.ResumeLayout(false);
            this.tabhigh.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lbl_name;
        private BasiceButton button1;
        private BasiceButton button2;
        private System.Windows.Forms.RadioButton numsty1;
        private System.Windows.Forms.RadioButton numsty3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtSty1;
        private System.Windows.Forms.TextBox txtSty3_1;
        private System.Windows.Forms.TextBox txtSty3_2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panelSet;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbtnArray;
        private System.Windows.Forms.RadioButton rbtnInterval;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Panel panelAnsSet;
        private BasiceButton btnAddans;
        private System.Windows.Forms.TabControl tabInterval;
        private System.Windows.Forms.TabPage tablow;
        private System.Windows.Forms.TabPage tabhigh;
        private System.Windows.Forms.RadioButton rbtnClose;
        private System.Windows.Forms.RadioButton rbtnOpen;
        private BasiceButton btnRemove;
        private System.Windows.Forms.TextBox txtAns;
        private System.Windows.Forms.Panel panelOpenClose;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel2;


    }
}
