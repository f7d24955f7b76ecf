namespace BuildPaper_PA1
{
    partial class MainInterface
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel_flow = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.button1 = new BasiceButton();
            this.panel_card = new System.Windows.Forms.Panel();
            this.btn_card = new BasiceButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel_nxt_back = new System.Windows.Forms.Panel();
            this.btn_nxt = new BasiceButton();
            this.btn_back = new BasiceButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel_Main = new System.Windows.Forms.Panel();
            this.panel_data = new System.Windows.Forms.Panel();
            this.panel_msg = new System.Windows.Forms.Panel();
            this.panel_docmsg = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lb_totsco = new System.Windows.Forms.Label();
            this.cbox_TitGrade = new System.Windows.Forms.CheckBox();
            this.btn_AIKn = new BasiceButton();
            this.checkBox_AIKn = new System.Windows.Forms.CheckBox();
            this.btn_axisconfirm = new BasiceButton();
            this.btn_changeName = new BasiceButton();
            this.proBar = new System.Windows.Forms.ProgressBar();
            this.btn_add = new BasiceButton();
            this.tb_totsco = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMS_List = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItemDel = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemAddUp = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemAddDown = new System.Windows.Forms.ToolStripMenuItem();
            this.ScanLev2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ScanSub = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMS_object = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_object1 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_object2 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_object3 = new System.Windows.Forms.ToolStripMenuItem();
            this.panel_flow.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel_card.SuspendLayout();
            this.panel_nxt_back.SuspendLayout();
            this.panel_Main.SuspendLayout();
            this.panel_msg.SuspendLayout();
            this.panel_docmsg.SuspendLayout();
            this.panel2.SuspendLayout();
            this.contextMS_List.SuspendLayout();
            this.contextMS_object.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_flow
            // 
            this.panel_flow.Controls.Add(this.panel5);
            this.panel_flow.Controls.Add(this.panel_card);
            this.panel_flow.Controls.Add(this.panel3);
            this.panel_flow.Controls.Add(this.panel_nxt_back);
            this.panel_flow.Controls.Add(this.panel1);
            this.panel_flow.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_flow.Location = new System.Drawing.Point(0, 692);
            this.panel_flow.Name = "panel_flow";
            this.panel_flow.Size = new System.Drawing.Size(480, 68);
            this.panel_flow.TabIndex = 50;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.button1);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(126, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(160, 68);
            this.panel5.TabIndex = 48;
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.Transparent;
            this.button1.Location = new System.Drawing.Point(43, 22);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // panel_card
            // 
            this.panel_card.Controls.Add(this.btn_card);
            this.panel_card.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_card.Location = new System.Drawing.Point(10, 0);
            this.panel_card.Name = "panel_card";
            this.panel_card.Size = new System.Drawing.Size(116, 68);
            this.panel_card.TabIndex = 47;
            // 
            // btn_card
            // 
            this.btn_card.BackColor = System.Drawing.Color.Transparent;
            this.btn_card.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_card.Location = new System.Drawing.Point(3, 16);
            this.btn_card.Name = "btn_card";
            this.btn_card.Size = new System.Drawing.Size(110, 35);
            this.btn_card.TabIndex = 30;
            this.btn_card.Text = "返回";
            this.btn_card.UseVisualStyleBackColor = false;
            this.btn_card.Visible = false;
            this.btn_card.Click += new System.EventHandler(this.btn_card_Click);
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(10, 68);
            this.panel3.TabIndex = 46;
            // 
            // panel_nxt_back
            // 
            this.panel_nxt_back.Controls.Add(this.btn_nxt);
            this.panel_nxt_back.Controls.Add(this.btn_back);
            this.panel_nxt_back.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_nxt_back.Location = new System.Drawing.Point(286, 0);
            this.panel_nxt_back.Name = "panel_nxt_back";
            this.panel_nxt_back.Size = new System.Drawing.Size(184, 68);
            this.panel_nxt_back.TabIndex = 45;
            // 
            // btn_nxt
            // 
            this.btn_nxt.BackColor = System.Drawing.Color.Transparent;
            this.btn_nxt.Location = new System.Drawing.Point(94, 17);
            this.btn_nxt.Name = "btn_nxt";
            this.btn_nxt.Size = new System.Drawing.Size(85, 35);
            this.btn_nxt.TabIndex = 24;
            this.btn_nxt.Text = "下一步";
            this.btn_nxt.UseVisualStyleBackColor = true;
            this.btn_nxt.TextChanged += new System.EventHandler(this.btn_nxt_TextChanged);
            this.btn_nxt.Click += new System.EventHandler(this.btn_nxt_Click);
            // 
            // btn_back
            // 
            this.btn_back.BackColor = System.Drawing.Color.Transparent;
            this.btn_back.Location = new System.Drawing.Point(5, 17);
            this.btn_back.Name = "btn_back";
            this.btn_back.Size = new System.Drawing.Size(85, 35);
            this.btn_back.TabIndex = 43;
            this.btn_back.Text = "上一步";
            this.btn_back.UseVisualStyleBackColor = true;
            this.btn_back.Click += new System.EventHandler(this.btn_back_Click);
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(470, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(10, 68);
            this.panel1.TabIndex = 44;
            // 
            // panel_Main
            // 
            this.panel_Main.AutoScroll = true;
            this.panel_Main.Controls.Add(this.panel_data);
            this.panel_Main.Controls.Add(this.panel_msg);
            this.panel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Main.Location = new System.Drawing.Point(0, 0);
            this.panel_Main.Name = "panel_Main";
            this.panel_Main.Size = new System.Drawing.Size(480, 692);
            this.panel_Main.TabIndex = 51;
            // 
            // panel_data
            // 
            this.panel_data.AutoScroll = true;
            this.panel_data.BackColor = System.Drawing.Color.Transparent;
            this.panel_data.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_data.Location = new System.Drawing.Point(0, 144);
            this.panel_data.Name = "panel_data";
            this.panel_data.Size = new System.Drawing.Size(480, 548);
            this.panel_data.TabIndex = 50;
            // 
            // panel_msg
            // 
            this.panel_msg.Controls.Add(this.panel_docmsg);
            this.panel_msg.Controls.Add(this.tb_totsco);
            this.panel_msg.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_msg.Location = new System.Drawing.Point(0, 0);
            this.panel_msg.Name = "panel_msg";
            this.panel_msg.Size = new System.Drawing.Size(480, 144);
            this.panel_msg.TabIndex = 49;
            // 
            // panel_docmsg
            // 
            this.panel_docmsg.BackColor = System.Drawing.Color.Transparent;
            this.panel_docmsg.Controls.Add(this.panel2);
            this.panel_docmsg.Controls.Add(this.btn_AIKn);
            this.panel_docmsg.Controls.Add(this.checkBox_AIKn);
            this.panel_docmsg.Controls.Add(this.btn_axisconfirm);
            this.panel_docmsg.Controls.Add(this.btn_changeName);
            this.panel_docmsg.Controls.Add(this.proBar);
            this.panel_docmsg.Controls.Add(this.btn_add);
            this.panel_docmsg.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_docmsg.Location = new System.Drawing.Point(0, 88);
            this.panel_docmsg.Name = "panel_docmsg";
            this.panel_docmsg.Size = new System.Drawing.Size(480, 56);
            this.panel_docmsg.TabIndex = 16;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lb_totsco);
            this.panel2.Controls.Add(this.cbox_TitGrade);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(380, 10);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(100, 46);
            this.panel2.TabIndex = 13;
            // 
            // lb_totsco
            // 
            this.lb_totsco.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_totsco.ForeColor = System.Drawing.Color.Black;
            this.lb_totsco.Location = new System.Drawing.Point(0, 0);
            this.lb_totsco.Name = "lb_totsco";
            this.lb_totsco.Size = new System.Drawing.Size(100, 22);
            this.lb_totsco.TabIndex = 12;
            this.lb_totsco.Text = "总分：";
            this.lb_totsco.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbox_TitGrade
            // 
            this.cbox_TitGrade.Checked = true;
            this.cbox_TitGrade.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbox_TitGrade.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cbox_TitGrade.Location = new System.Drawing.Point(0, 22);
            this.cbox_TitGrade.Name = "cbox_TitGrade";
            this.cbox_TitGrade.Size = new System.Drawing.Size(100, 24);
            this.cbox_TitGrade.TabIndex = 0;
            this.cbox_TitGrade.Text = "显示大题分数";
            this.cbox_TitGrade.UseVisualStyleBackColor = true;
            this.cbox_TitGrade.CheckedChanged += new System.EventHandler(this.cbox_TitGrade_CheckedChanged);
            // 
            // btn_AIKn
            // 
            this.btn_AIKn.AutoSize = true;
            this.btn_AIKn.BackColor = System.Drawing.Color.White;
            this.btn_AIKn.ForeColor = System.Drawing.Color.Black;
            this.btn_AIKn.Location = new System.Drawing.Point(327, 14);
            this.btn_AIKn.Name = "btn_AIKn";
            this.btn_AIKn.Size = new System.Drawing.Size(27, 30);
            this.btn_AIKn.TabIndex = 18;
            this.btn_AIKn.Text = "AI";
            this.btn_AIKn.UseVisualStyleBackColor = false;
            this.btn_AIKn.Visible = false;
            this.btn_AIKn.Click += new System.EventHandler(this.btn_AIKn_Click);
            // 
            // checkBox_AIKn
            // 
            this.checkBox_AIKn.AutoSize = true;
            this.checkBox_AIKn.BackColor = System.Drawing.Color.White;
            this.checkBox_AIKn.Checked = true;
            this.checkBox_AIKn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_AIKn.ForeColor = System.Drawing.Color.Black;
            this.checkBox_AIKn.Location = new System.Drawing.Point(327, 22);
            this.checkBox_AIKn.Name = "checkBox_AIKn";
            this.checkBox_AIKn.Size = new System.Drawing.Size(36, 16);
            this.checkBox_AIKn.TabIndex = 17;
            this.checkBox_AIKn.Text = "AI";
            this.checkBox_AIKn.UseVisualStyleBackColor = false;
            this.checkBox_AIKn.Visible = false;
            // 
            // btn_axisconfirm
            // 
            this.btn_axisconfirm.BackColor = System.Drawing.Color.White;
            this.btn_axisconfirm.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_axisconfirm.ForeColor = System.Drawing.Color.Black;
            this.btn_axisconfirm.Location = new System.Drawing.Point(222, 14);
            this.btn_axisconfirm.Name = "btn_axisconfirm";
            this.btn_axisconfirm.Size = new System.Drawing.Size(99, 30);
            this.btn_axisconfirm.TabIndex = 16;
            this.btn_axisconfirm.Text = "坐标检查";
            this.btn_axisconfirm.UseVisualStyleBackColor = false;
            this.btn_axisconfirm.Visible = false;
            this.btn_axisconfirm.Click += new System.EventHandler(this.btn_axisconfirm_Click);
            // 
            // btn_changeName
            // 
            this.btn_changeName.BackColor = System.Drawing.Color.White;
            this.btn_changeName.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn_changeName.Location = new System.Drawing.Point(116, 14);
            this.btn_changeName.Name = "btn_changeName";
            this.btn_changeName.Size = new System.Drawing.Size(100, 30);
            this.btn_changeName.TabIndex = 15;
            this.btn_changeName.Text = "修改试卷信息";
            this.btn_changeName.UseVisualStyleBackColor = false;
            this.btn_changeName.Visible = false;
            this.btn_changeName.Click += new System.EventHandler(this.btn_changeName_Click);
            // 
            // proBar
            // 
            this.proBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.proBar.Location = new System.Drawing.Point(0, 0);
            this.proBar.Name = "proBar";
            this.proBar.Size = new System.Drawing.Size(480, 10);
            this.proBar.TabIndex = 14;
            // 
            // btn_add
            // 
            this.btn_add.BackColor = System.Drawing.Color.White;
            this.btn_add.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn_add.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_add.ForeColor = System.Drawing.Color.Black;
            this.btn_add.Location = new System.Drawing.Point(5, 14);
            this.btn_add.Name = "btn_add";
            this.btn_add.Size = new System.Drawing.Size(99, 30);
            this.btn_add.TabIndex = 11;
            this.btn_add.Text = "＋添加新大题";
            this.btn_add.UseVisualStyleBackColor = false;
            this.btn_add.VisibleChanged += new System.EventHandler(this.btn_add_VisibleChanged);
            this.btn_add.Click += new System.EventHandler(this.btn_add_Click);
            // 
            // tb_totsco
            // 
            this.tb_totsco.BackColor = System.Drawing.Color.White;
            this.tb_totsco.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_totsco.Enabled = false;
            this.tb_totsco.ForeColor = System.Drawing.Color.Black;
            this.tb_totsco.Location = new System.Drawing.Point(414, 112);
            this.tb_totsco.Name = "tb_totsco";
            this.tb_totsco.ReadOnly = true;
            this.tb_totsco.Size = new System.Drawing.Size(44, 14);
            this.tb_totsco.TabIndex = 13;
            // 
            // contextMS_List
            // 
            this.contextMS_List.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemDel,
            this.MenuItemAddUp,
            this.MenuItemAddDown,
            this.ScanLev2,
            this.ScanSub});
            this.contextMS_List.Name = "contextMS_List";
            this.contextMS_List.Size = new System.Drawing.Size(161, 114);
            // 
            // MenuItemDel
            // 
            this.MenuItemDel.Name = "MenuItemDel";
            this.MenuItemDel.Size = new System.Drawing.Size(160, 22);
            this.MenuItemDel.Tag = "Del";
            this.MenuItemDel.Text = "删除";
            this.MenuItemDel.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // MenuItemAddUp
            // 
            this.MenuItemAddUp.Name = "MenuItemAddUp";
            this.MenuItemAddUp.Size = new System.Drawing.Size(160, 22);
            this.MenuItemAddUp.Tag = "AddUp";
            this.MenuItemAddUp.Text = "在上方添加小题";
            this.MenuItemAddUp.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // MenuItemAddDown
            // 
            this.MenuItemAddDown.Name = "MenuItemAddDown";
            this.MenuItemAddDown.Size = new System.Drawing.Size(160, 22);
            this.MenuItemAddDown.Tag = "AddDown";
            this.MenuItemAddDown.Text = "在下方添加小题";
            this.MenuItemAddDown.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // ScanLev2
            // 
            this.ScanLev2.Name = "ScanLev2";
            this.ScanLev2.Size = new System.Drawing.Size(160, 22);
            this.ScanLev2.Tag = "Lev2";
            this.ScanLev2.Text = "识别二级小题";
            this.ScanLev2.Visible = false;
            this.ScanLev2.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // ScanSub
            // 
            this.ScanSub.Name = "ScanSub";
            this.ScanSub.Size = new System.Drawing.Size(160, 22);
            this.ScanSub.Tag = "Scan";
            this.ScanSub.Text = "重新识别";
            this.ScanSub.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // contextMS_object
            // 
            this.contextMS_object.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_object1,
            this.m_object2,
            this.m_object3});
            this.contextMS_object.Name = "contextMS_object";
            this.contextMS_object.Size = new System.Drawing.Size(108, 70);
            // 
            // m_object1
            // 
            this.m_object1.Name = "m_object1";
            this.m_object1.Size = new System.Drawing.Size(107, 22);
            this.m_object1.Text = "学科1";
            this.m_object1.Click += new System.EventHandler(this.m_object1_Click);
            // 
            // m_object2
            // 
            this.m_object2.Name = "m_object2";
            this.m_object2.Size = new System.Drawing.Size(107, 22);
            this.m_object2.Text = "学科2";
            this.m_object2.Click += new System.EventHandler(this.m_object1_Click);
            // 
            // m_object3
            // 
            this.m_object3.Name = "m_object3";
            this.m_object3.Size = new System.Drawing.Size(107, 22);
            this.m_object3.Text = "学科3";
            this.m_object3.Click += new System.EventHandler(this.m_object1_Click);
            // 
            // MainInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel_Main);
            this.Controls.Add(this.panel_flow);
            this.Name = "MainInterface";
            this.Size = new System.Drawing.Size(480, 760);
            this.panel_flow.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel_card.ResumeLayout(false);
            this.panel_nxt_back.ResumeLayout(false);
            this.panel_Main.ResumeLayout(false);
            this.panel_msg.ResumeLayout(false);
            this.panel_msg.PerformLayout();
            this.panel_docmsg.ResumeLayout(false);
            this.panel_docmsg.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.contextMS_List.ResumeLayout(false);
            this.contextMS_object.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public BasiceButton btn_card;
        public BasiceButton btn_nxt;
        public BasiceButton btn_back;
        public System.Windows.Forms.Panel panel_Main;
        public System.Windows.Forms.ProgressBar proBar;
        public BasiceButton btn_add;
        private System.Windows.Forms.TextBox tb_totsco;
        public BasiceButton btn_changeName;
        public System.Windows.Forms.Label lb_totsco;
        public System.Windows.Forms.Panel panel_data;
        public System.Windows.Forms.Panel panel_docmsg;
        public System.Windows.Forms.Panel panel_msg;
        private System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.Panel panel_flow;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel_card;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Panel panel_nxt_back;
        public BasiceButton btn_axisconfirm;
        private System.Windows.Forms.ContextMenuStrip contextMS_List;
        private System.Windows.Forms.ToolStripMenuItem MenuItemDel;
        private System.Windows.Forms.ToolStripMenuItem MenuItemAddUp;
        private System.Windows.Forms.ToolStripMenuItem MenuItemAddDown;
        private BasiceButton button1;
        public BasiceButton btn_AIKn;
        public System.Windows.Forms.CheckBox checkBox_AIKn;
        private System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.CheckBox cbox_TitGrade;
        private System.Windows.Forms.ToolStripMenuItem ScanLev2;
        private System.Windows.Forms.ToolStripMenuItem ScanSub;
        private System.Windows.Forms.ContextMenuStrip contextMS_object;
        private System.Windows.Forms.ToolStripMenuItem m_object1;
        private System.Windows.Forms.ToolStripMenuItem m_object2;
        private System.Windows.Forms.ToolStripMenuItem m_object3;
    }
}
