namespace BuildPaper_PA1
{
    partial class ucMultiselRulesControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.panel_MultiselRules = new System.Windows.Forms.Panel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.rbtnRule4 = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtGrade3 = new System.Windows.Forms.TextBox();
            this.txtGrade1 = new System.Windows.Forms.TextBox();
            this.txtGrade2 = new System.Windows.Forms.TextBox();
            this.rbtnRule3 = new System.Windows.Forms.RadioButton();
            this.rbtnRule1 = new System.Windows.Forms.RadioButton();
            this.rbtnRule2 = new System.Windows.Forms.RadioButton();
            this.panel9 = new System.Windows.Forms.Panel();
            this.txtsumGrade = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.btnCancelRules = new BasiceButton();
            this.btnSaveRules = new BasiceButton();
            this.panelBtn = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbl_name = new System.Windows.Forms.Label();
            this.tab_SelConf = new System.Windows.Forms.TabControl();
            this.Tab_MultiAnsConf = new System.Windows.Forms.TabPage();
            this.dataGridView_ans = new System.Windows.Forms.DataGridView();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.txtScore = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel10 = new System.Windows.Forms.Panel();
            this.btn_delete = new BasiceButton();
            this.btn_add = new BasiceButton();
            this.Tab_MultiselRule = new System.Windows.Forms.TabPage();
            this.panelSelStyle = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ListSel = new System.Windows.Forms.RadioButton();
            this.oneSel = new System.Windows.Forms.RadioButton();
            this.panel5 = new System.Windows.Forms.Panel();
            this.tab_selspace = new System.Windows.Forms.TabPage();
            this.txt_space = new System.Windows.Forms.TextBox();
            this.txt_A = new System.Windows.Forms.TextBox();
            this.lbl_space = new System.Windows.Forms.Label();
            this.lbl_A = new System.Windows.Forms.Label();
            this.lbl_pagew = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel_MultiselRules.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panelBtn.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tab_SelConf.SuspendLayout();
            this.Tab_MultiAnsConf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_ans)).BeginInit();
            this.panel3.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel10.SuspendLayout();
            this.Tab_MultiselRule.SuspendLayout();
            this.panelSelStyle.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tab_selspace.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_MultiselRules
            // 
            this.panel_MultiselRules.BackColor = System.Drawing.Color.White;
            this.panel_MultiselRules.Controls.Add(this.groupBox4);
            this.panel_MultiselRules.Controls.Add(this.panel9);
            this.panel_MultiselRules.Controls.Add(this.panel7);
            this.panel_MultiselRules.Controls.Add(this.panel6);
            this.panel_MultiselRules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_MultiselRules.Location = new System.Drawing.Point(3, 60);
            this.panel_MultiselRules.Margin = new System.Windows.Forms.Padding(2);
            this.panel_MultiselRules.Name = "panel_MultiselRules";
            this.panel_MultiselRules.Size = new System.Drawing.Size(323, 275);
            this.panel_MultiselRules.TabIndex = 50;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.rbtnRule4);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.txtGrade3);
            this.groupBox4.Controls.Add(this.txtGrade1);
            this.groupBox4.Controls.Add(this.txtGrade2);
            this.groupBox4.Controls.Add(this.rbtnRule3);
            this.groupBox4.Controls.Add(this.rbtnRule1);
            this.groupBox4.Controls.Add(this.rbtnRule2);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox4.Location = new System.Drawing.Point(14, 41);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox4.Size = new System.Drawing.Size(295, 234);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "判分规则";
            // 
            // rbtnRule4
            // 
            this.rbtnRule4.AutoSize = true;
            this.rbtnRule4.Location = new System.Drawing.Point(25, 199);
            this.rbtnRule4.Margin = new System.Windows.Forms.Padding(2);
            this.rbtnRule4.Name = "rbtnRule4";
            this.rbtnRule4.Size = new System.Drawing.Size(95, 16);
            this.rbtnRule4.TabIndex = 9;
            this.rbtnRule4.Tag = "3";
            this.rbtnRule4.Text = "多种答案组合";
            this.rbtnRule4.UseVisualStyleBackColor = true;
            this.rbtnRule4.Click += new System.EventHandler(this.rbtnRules_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(132, 162);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(17, 12);
            this.label8.TabIndex = 8;
            this.label8.Text = "分";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(133, 50);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(17, 12);
            this.label7.TabIndex = 7;
            this.label7.Text = "分";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(133, 107);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(17, 12);
            this.label6.TabIndex = 6;
            this.label6.Text = "分";
            // 
            // txtGrade3
            // 
            this.txtGrade3.Location = new System.Drawing.Point(50, 158);
            this.txtGrade3.Margin = new System.Windows.Forms.Padding(2);
            this.txtGrade3.Name = "txtGrade3";
            this.txtGrade3.ReadOnly = true;
            this.txtGrade3.Size = new System.Drawing.Size(76, 21);
            this.txtGrade3.TabIndex = 5;
            this.txtGrade3.TextChanged += new System.EventHandler(this.txtGrade_TextChanged);
            this.txtGrade3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtGrade_KeyPress);
            // 
            // txtGrade1
            // 
            this.txtGrade1.Location = new System.Drawing.Point(50, 47);
            this.txtGrade1.Margin = new System.Windows.Forms.Padding(2);
            this.txtGrade1.Name = "txtGrade1";
            this.txtGrade1.ReadOnly = true;
            this.txtGrade1.Size = new System.Drawing.Size(76, 21);
            this.txtGrade1.TabIndex = 4;
            // 
            // txtGrade2
            // 
            this.txtGrade2.Location = new System.Drawing.Point(50, 103);
            this.txtGrade2.Margin = new System.Windows.Forms.Padding(2);
            this.txtGrade2.Name = "txtGrade2";
            this.txtGrade2.ReadOnly = true;
            this.txtGrade2.Size = new System.Drawing.Size(76, 21);
            this.txtGrade2.TabIndex = 3;
            this.txtGrade2.TextChanged += new System.EventHandler(this.txtGrade_TextChanged);
            this.txtGrade2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtGrade_KeyPress);
            // 
            // rbtnRule3
            // 
            this.rbtnRule3.AutoSize = true;
            this.rbtnRule3.Location = new System.Drawing.Point(25, 139);
            this.rbtnRule3.Margin = new System.Windows.Forms.Padding(2);
            this.rbtnRule3.Name = "rbtnRule3";
            this.rbtnRule3.Size = new System.Drawing.Size(143, 16);
            this.rbtnRule3.TabIndex = 2;
            this.rbtnRule3.Tag = "2";
            this.rbtnRule3.Text = "按选项得分，一个选项";
            this.rbtnRule3.UseVisualStyleBackColor = true;
            this.rbtnRule3.Click += new System.EventHandler(this.rbtnRules_Click);
            // 
            // rbtnRule1
            // 
            this.rbtnRule1.AutoSize = true;
            this.rbtnRule1.Location = new System.Drawing.Point(25, 25);
            this.rbtnRule1.Margin = new System.Windows.Forms.Padding(2);
            this.rbtnRule1.Name = "rbtnRule1";
            this.rbtnRule1.Size = new System.Drawing.Size(203, 16);
            this.rbtnRule1.TabIndex = 1;
            this.rbtnRule1.Tag = "0";
            this.rbtnRule1.Text = "全选对才得分，少选错选均不得分";
            this.rbtnRule1.UseVisualStyleBackColor = true;
            this.rbtnRule1.Click += new System.EventHandler(this.rbtnRules_Click);
            // 
            // rbtnRule2
            // 
            this.rbtnRule2.AutoSize = true;
            this.rbtnRule2.Location = new System.Drawing.Point(25, 81);
            this.rbtnRule2.Margin = new System.Windows.Forms.Padding(2);
            this.rbtnRule2.Name = "rbtnRule2";
            this.rbtnRule2.Size = new System.Drawing.Size(107, 16);
            this.rbtnRule2.TabIndex = 0;
            this.rbtnRule2.Tag = "1";
            this.rbtnRule2.Text = "选对但不全，得";
            this.rbtnRule2.UseVisualStyleBackColor = true;
            this.rbtnRule2.Click += new System.EventHandler(this.rbtnRules_Click);
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.txtsumGrade);
            this.panel9.Controls.Add(this.label4);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel9.Location = new System.Drawing.Point(14, 0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(295, 41);
            this.panel9.TabIndex = 9;
            // 
            // txtsumGrade
            // 
            this.txtsumGrade.Enabled = false;
            this.txtsumGrade.ForeColor = System.Drawing.Color.Black;
            this.txtsumGrade.Location = new System.Drawing.Point(68, 11);
            this.txtsumGrade.Margin = new System.Windows.Forms.Padding(2);
            this.txtsumGrade.Name = "txtsumGrade";
            this.txtsumGrade.ReadOnly = true;
            this.txtsumGrade.Size = new System.Drawing.Size(76, 21);
            this.txtsumGrade.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(13, 15);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 1;
            this.label4.Text = "小题分数";
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel7.Location = new System.Drawing.Point(309, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(14, 275);
            this.panel7.TabIndex = 55;
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(14, 275);
            this.panel6.TabIndex = 54;
            // 
            // btnCancelRules
            // 
            this.btnCancelRules.Location = new System.Drawing.Point(3, 15);
            this.btnCancelRules.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancelRules.Name = "btnCancelRules";
            this.btnCancelRules.Size = new System.Drawing.Size(75, 24);
            this.btnCancelRules.TabIndex = 5;
            this.btnCancelRules.Text = "取消";
            this.btnCancelRules.UseVisualStyleBackColor = true;
            this.btnCancelRules.Click += new System.EventHandler(this.btnCancelRules_Click);
            // 
            // btnSaveRules
            // 
            this.btnSaveRules.Location = new System.Drawing.Point(91, 15);
            this.btnSaveRules.Margin = new System.Windows.Forms.Padding(2);
            this.btnSaveRules.Name = "btnSaveRules";
            this.btnSaveRules.Size = new System.Drawing.Size(75, 24);
            this.btnSaveRules.TabIndex = 4;
            this.btnSaveRules.Text = "确定";
            this.btnSaveRules.UseVisualStyleBackColor = true;
            this.btnSaveRules.Click += new System.EventHandler(this.btnSaveRules_Click);
            // 
            // panelBtn
            // 
            this.panelBtn.Controls.Add(this.panel8);
            this.panelBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBtn.Location = new System.Drawing.Point(10, 415);
            this.panelBtn.Margin = new System.Windows.Forms.Padding(2);
            this.panelBtn.Name = "panelBtn";
            this.panelBtn.Size = new System.Drawing.Size(337, 51);
            this.panelBtn.TabIndex = 54;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.btnSaveRules);
            this.panel8.Controls.Add(this.btnCancelRules);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel8.Location = new System.Drawing.Point(156, 0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(181, 51);
            this.panel8.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbl_name);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(10, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(337, 51);
            this.panel1.TabIndex = 55;
            // 
            // lbl_name
            // 
            this.lbl_name.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_name.Font = new System.Drawing.Font("宋体", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbl_name.Location = new System.Drawing.Point(0, 0);
            this.lbl_name.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbl_name.Name = "lbl_name";
            this.lbl_name.Size = new System.Drawing.Size(337, 51);
            this.lbl_name.TabIndex = 7;
            this.lbl_name.Text = "第*题选择题设置";
            this.lbl_name.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tab_SelConf
            // 
            this.tab_SelConf.Controls.Add(this.Tab_MultiAnsConf);
            this.tab_SelConf.Controls.Add(this.Tab_MultiselRule);
            this.tab_SelConf.Controls.Add(this.tab_selspace);
            this.tab_SelConf.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab_SelConf.Location = new System.Drawing.Point(10, 51);
            this.tab_SelConf.Name = "tab_SelConf";
            this.tab_SelConf.SelectedIndex = 0;
            this.tab_SelConf.Size = new System.Drawing.Size(337, 364);
            this.tab_SelConf.TabIndex = 56;
            // 
            // Tab_MultiAnsConf
            // 
            this.Tab_MultiAnsConf.Controls.Add(this.dataGridView_ans);
            this.Tab_MultiAnsConf.Controls.Add(this.panel3);
            this.Tab_MultiAnsConf.Location = new System.Drawing.Point(4, 22);
            this.Tab_MultiAnsConf.Name = "Tab_MultiAnsConf";
            this.Tab_MultiAnsConf.Padding = new System.Windows.Forms.Padding(3);
            this.Tab_MultiAnsConf.Size = new System.Drawing.Size(329, 338);
            this.Tab_MultiAnsConf.TabIndex = 1;
            this.Tab_MultiAnsConf.Text = "选择题答案设置";
            this.Tab_MultiAnsConf.UseVisualStyleBackColor = true;
            // 
            // dataGridView_ans
            // 
            this.dataGridView_ans.AllowUserToAddRows = false;
            this.dataGridView_ans.AllowUserToDeleteRows = false;
            this.dataGridView_ans.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView_ans.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView_ans.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_ans.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_ans.Location = new System.Drawing.Point(3, 48);
            this.dataGridView_ans.Name = "dataGridView_ans";
            this.dataGridView_ans.RowTemplate.Height = 23;
            this.dataGridView_ans.Size = new System.Drawing.Size(323, 287);
            this.dataGridView_ans.TabIndex = 13;
            this.dataGridView_ans.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_ans_CellClick);
            this.dataGridView_ans.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_ans_CellEndEdit);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel11);
            this.panel3.Controls.Add(this.panel10);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(323, 45);
            this.panel3.TabIndex = 12;
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.txtScore);
            this.panel11.Controls.Add(this.label1);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(0, 0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(166, 45);
            this.panel11.TabIndex = 14;
            // 
            // txtScore
            // 
            this.txtScore.Enabled = false;
            this.txtScore.ForeColor = System.Drawing.Color.Black;
            this.txtScore.Location = new System.Drawing.Point(60, 11);
            this.txtScore.Margin = new System.Windows.Forms.Padding(2);
            this.txtScore.Name = "txtScore";
            this.txtScore.ReadOnly = true;
            this.txtScore.Size = new System.Drawing.Size(76, 21);
            this.txtScore.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "小题分数";
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.btn_delete);
            this.panel10.Controls.Add(this.btn_add);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel10.Location = new System.Drawing.Point(166, 0);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(157, 45);
            this.panel10.TabIndex = 14;
            // 
            // btn_delete
            // 
            this.btn_delete.BackColor = System.Drawing.Color.White;
            this.btn_delete.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_delete.Location = new System.Drawing.Point(83, 7);
            this.btn_delete.Name = "btn_delete";
            this.btn_delete.Size = new System.Drawing.Size(70, 28);
            this.btn_delete.TabIndex = 5;
            this.btn_delete.Text = "－减少";
            this.btn_delete.UseVisualStyleBackColor = false;
            this.btn_delete.Click += new System.EventHandler(this.btn_delete_Click);
            // 
            // btn_add
            // 
            this.btn_add.BackColor = System.Drawing.Color.White;
            this.btn_add.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_add.ForeColor = System.Drawing.Color.Black;
            this.btn_add.Location = new System.Drawing.Point(6, 7);
            this.btn_add.Name = "btn_add";
            this.btn_add.Size = new System.Drawing.Size(70, 28);
            this.btn_add.TabIndex = 4;
            this.btn_add.Text = "＋增加";
            this.btn_add.UseVisualStyleBackColor = false;
            this.btn_add.Click += new System.EventHandler(this.btn_add_Click);
            // 
            // Tab_MultiselRule
            // 
            this.Tab_MultiselRule.Controls.Add(this.panel_MultiselRules);
            this.Tab_MultiselRule.Controls.Add(this.panelSelStyle);
            this.Tab_MultiselRule.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Tab_MultiselRule.Location = new System.Drawing.Point(4, 22);
            this.Tab_MultiselRule.Name = "Tab_MultiselRule";
            this.Tab_MultiselRule.Padding = new System.Windows.Forms.Padding(3);
            this.Tab_MultiselRule.Size = new System.Drawing.Size(329, 338);
            this.Tab_MultiselRule.TabIndex = 0;
            this.Tab_MultiselRule.Text = "多选题规则设置";
            this.Tab_MultiselRule.UseVisualStyleBackColor = true;
            // 
            // panelSelStyle
            // 
            this.panelSelStyle.Controls.Add(this.groupBox1);
            this.panelSelStyle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSelStyle.Location = new System.Drawing.Point(3, 3);
            this.panelSelStyle.Margin = new System.Windows.Forms.Padding(2);
            this.panelSelStyle.Name = "panelSelStyle";
            this.panelSelStyle.Size = new System.Drawing.Size(323, 57);
            this.panelSelStyle.TabIndex = 54;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ListSel);
            this.groupBox1.Controls.Add(this.oneSel);
            this.groupBox1.Controls.Add(this.panel5);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(323, 57);
            this.groupBox1.TabIndex = 53;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "选择题题型";
            // 
            // ListSel
            // 
            this.ListSel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListSel.Location = new System.Drawing.Point(103, 16);
            this.ListSel.Margin = new System.Windows.Forms.Padding(2);
            this.ListSel.Name = "ListSel";
            this.ListSel.Size = new System.Drawing.Size(218, 39);
            this.ListSel.TabIndex = 52;
            this.ListSel.TabStop = true;
            this.ListSel.Text = "多选题";
            this.ListSel.Click += new System.EventHandler(this.ListSel_Click);
            // 
            // oneSel
            // 
            this.oneSel.Dock = System.Windows.Forms.DockStyle.Left;
            this.oneSel.Location = new System.Drawing.Point(22, 16);
            this.oneSel.Margin = new System.Windows.Forms.Padding(2);
            this.oneSel.Name = "oneSel";
            this.oneSel.Size = new System.Drawing.Size(81, 39);
            this.oneSel.TabIndex = 51;
            this.oneSel.TabStop = true;
            this.oneSel.Text = "单选题";
            this.oneSel.UseVisualStyleBackColor = true;
            this.oneSel.Click += new System.EventHandler(this.ListSel_Click);
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel5.Location = new System.Drawing.Point(2, 16);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(20, 39);
            this.panel5.TabIndex = 53;
            // 
            // tab_selspace
            // 
            this.tab_selspace.BackColor = System.Drawing.Color.White;
            this.tab_selspace.Controls.Add(this.txt_space);
            this.tab_selspace.Controls.Add(this.txt_A);
            this.tab_selspace.Controls.Add(this.lbl_space);
            this.tab_selspace.Controls.Add(this.lbl_A);
            this.tab_selspace.Controls.Add(this.lbl_pagew);
            this.tab_selspace.Location = new System.Drawing.Point(4, 22);
            this.tab_selspace.Name = "tab_selspace";
            this.tab_selspace.Padding = new System.Windows.Forms.Padding(3);
            this.tab_selspace.Size = new System.Drawing.Size(329, 338);
            this.tab_selspace.TabIndex = 2;
            this.tab_selspace.Text = "选项距离设置";
            // 
            // txt_space
            // 
            this.txt_space.Location = new System.Drawing.Point(92, 150);
            this.txt_space.Name = "txt_space";
            this.txt_space.Size = new System.Drawing.Size(100, 21);
            this.txt_space.TabIndex = 4;
            this.txt_space.TextChanged += new System.EventHandler(this.txt_A_TextChanged);
            this.txt_space.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtGrade_KeyPress);
            // 
            // txt_A
            // 
            this.txt_A.Location = new System.Drawing.Point(92, 91);
            this.txt_A.Name = "txt_A";
            this.txt_A.Size = new System.Drawing.Size(100, 21);
            this.txt_A.TabIndex = 3;
            this.txt_A.TextChanged += new System.EventHandler(this.txt_A_TextChanged);
            this.txt_A.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtGrade_KeyPress);
            // 
            // lbl_space
            // 
            this.lbl_space.AutoSize = true;
            this.lbl_space.Location = new System.Drawing.Point(21, 153);
            this.lbl_space.Name = "lbl_space";
            this.lbl_space.Size = new System.Drawing.Size(65, 12);
            this.lbl_space.TabIndex = 2;
            this.lbl_space.Text = "选项间距：";
            // 
            // lbl_A
            // 
            this.lbl_A.AutoSize = true;
            this.lbl_A.Location = new System.Drawing.Point(21, 94);
            this.lbl_A.Name = "lbl_A";
            this.lbl_A.Size = new System.Drawing.Size(65, 12);
            this.lbl_A.TabIndex = 1;
            this.lbl_A.Text = "开始位置：";
            // 
            // lbl_pagew
            // 
            this.lbl_pagew.AutoSize = true;
            this.lbl_pagew.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbl_pagew.Location = new System.Drawing.Point(20, 40);
            this.lbl_pagew.Name = "lbl_pagew";
            this.lbl_pagew.Size = new System.Drawing.Size(241, 16);
            this.lbl_pagew.TabIndex = 0;
            this.lbl_pagew.Text = "页面宽度：xx cm 选项个数：4";
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(10, 466);
            this.panel2.TabIndex = 57;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(347, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(10, 466);
            this.panel4.TabIndex = 58;
            // 
            // ucMultiselRulesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.tab_SelConf);
            this.Controls.Add(this.panelBtn);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel4);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ucMultiselRulesControl";
            this.Size = new System.Drawing.Size(357, 466);
            this.SizeChanged += new System.EventHandler(this.ucMultiselRulesControl_SizeChanged);
            this.panel_MultiselRules.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panelBtn.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tab_SelConf.ResumeLayout(false);
            this.Tab_MultiAnsConf.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_ans)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.Tab_MultiselRule.ResumeLayout(false);
            this.panelSelStyle.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tab_selspace.ResumeLayout(false);
            this.tab_selspace.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_MultiselRules;
        private BasiceButton btnCancelRules;
        private BasiceButton btnSaveRules;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtGrade3;
        private System.Windows.Forms.TextBox txtGrade1;
        private System.Windows.Forms.TextBox txtGrade2;
        private System.Windows.Forms.RadioButton rbtnRule3;
        private System.Windows.Forms.RadioButton rbtnRule1;
        private System.Windows.Forms.RadioButton rbtnRule2;
        private System.Windows.Forms.TextBox txtsumGrade;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panelBtn;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lbl_name;
        private System.Windows.Forms.TabControl tab_SelConf;
        private System.Windows.Forms.TabPage Tab_MultiselRule;
        private System.Windows.Forms.TabPage Tab_MultiAnsConf;
        private System.Windows.Forms.DataGridView dataGridView_ans;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox txtScore;
        private System.Windows.Forms.Label label1;
        private BasiceButton btn_add;
        private BasiceButton btn_delete;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panelSelStyle;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton ListSel;
        private System.Windows.Forms.RadioButton oneSel;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.RadioButton rbtnRule4;
        private System.Windows.Forms.TabPage tab_selspace;
        private System.Windows.Forms.TextBox txt_space;
        private System.Windows.Forms.TextBox txt_A;
        private System.Windows.Forms.Label lbl_space;
        private System.Windows.Forms.Label lbl_A;
        private System.Windows.Forms.Label lbl_pagew;
    }
}
