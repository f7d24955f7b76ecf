namespace BuildPaper_PA1
{
    partial class fmTitListManage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelBtn = new System.Windows.Forms.Panel();
            this.button4 = new BasiceButton();
            this.button3 = new BasiceButton();
            this.panelMain = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPaperAttribute = new System.Windows.Forms.TabPage();
            this.tabPageTitManage = new System.Windows.Forms.TabPage();
            this.splitCMain = new System.Windows.Forms.SplitContainer();
            this.tabSubTitListData1 = new tabSubTitListData();
            this.button2 = new BasiceButton();
            this.tabTitInfoData1 = new tabTitInfoData();
            this.button1 = new BasiceButton();
            this.goxTitChange = new System.Windows.Forms.GroupBox();
            this.ucSelStyle1 = new ucSelStyle();
            this.panelBtn.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageTitManage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitCMain)).BeginInit();
            this.splitCMain.Panel1.SuspendLayout();
            this.splitCMain.Panel2.SuspendLayout();
            this.splitCMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabSubTitListData1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabTitInfoData1)).BeginInit();
            this.goxTitChange.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBtn
            // 
            this.panelBtn.Controls.Add(this.button4);
            this.panelBtn.Controls.Add(this.button3);
            this.panelBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBtn.Location = new System.Drawing.Point(0, 619);
            this.panelBtn.Name = "panelBtn";
            this.panelBtn.Size = new System.Drawing.Size(973, 61);
            this.panelBtn.TabIndex = 2;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(886, 26);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 1;
            this.button4.Text = "button4";
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(796, 26);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 0;
            this.button3.Text = "button3";
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.tabControl1);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(973, 619);
            this.panelMain.TabIndex = 3;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPaperAttribute);
            this.tabControl1.Controls.Add(this.tabPageTitManage);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(973, 619);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPaperAttribute
            // 
            this.tabPaperAttribute.Location = new System.Drawing.Point(4, 22);
            this.tabPaperAttribute.Name = "tabPaperAttribute";
            this.tabPaperAttribute.Padding = new System.Windows.Forms.Padding(3);
            this.tabPaperAttribute.Size = new System.Drawing.Size(965, 593);
            this.tabPaperAttribute.TabIndex = 0;
            this.tabPaperAttribute.Text = "试卷属性";
            this.tabPaperAttribute.UseVisualStyleBackColor = false;
            // 
            // tabPageTitManage
            // 
            this.tabPageTitManage.Controls.Add(this.splitCMain);
            this.tabPageTitManage.Location = new System.Drawing.Point(4, 22);
            this.tabPageTitManage.Name = "tabPageTitManage";
            this.tabPageTitManage.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTitManage.Size = new System.Drawing.Size(965, 593);
            this.tabPageTitManage.TabIndex = 1;
            this.tabPageTitManage.Text = "题目修改";
            this.tabPageTitManage.UseVisualStyleBackColor = false;
            // 
            // splitCMain
            // 
            this.splitCMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitCMain.Location = new System.Drawing.Point(3, 3);
            this.splitCMain.Name = "splitCMain";
            // 
            // splitCMain.Panel1
            // 
            this.splitCMain.Panel1.Controls.Add(this.tabSubTitListData1);
            this.splitCMain.Panel1.Controls.Add(this.button2);
            this.splitCMain.Panel1.Controls.Add(this.tabTitInfoData1);
            this.splitCMain.Panel1.Controls.Add(this.button1);
            // 
            // splitCMain.Panel2
            // 
            this.splitCMain.Panel2.Controls.Add(this.goxTitChange);
            this.splitCMain.Size = new System.Drawing.Size(959, 587);
            this.splitCMain.SplitterDistance = 541;
            this.splitCMain.TabIndex = 1;
            // 
            // tabSubTitListData1
            // 
            this.tabSubTitListData1.AllowUserToAddRows = false;
            this.tabSubTitListData1.AllowUserToDeleteRows = false;
            this.tabSubTitListData1.AllowUserToResizeColumns = false;
            this.tabSubTitListData1.BackgroundColor = System.Drawing.Color.White;
            this.tabSubTitListData1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tabSubTitListData1.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.tabSubTitListData1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tabSubTitListData1.ColumnHeadersVisible = false;
            this.tabSubTitListData1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabSubTitListData1.Location = new System.Drawing.Point(0, 270);
            this.tabSubTitListData1.Name = "tabSubTitListData1";
            this.tabSubTitListData1.RowHeadersVisible = false;
            this.tabSubTitListData1.RowTemplate.Height = 23;
            this.tabSubTitListData1.Size = new System.Drawing.Size(541, 317);
            this.tabSubTitListData1.TabIndex = 3;
            this.tabSubTitListData1.Visible = false;
            // 
            // button2
            // 
            this.button2.Dock = System.Windows.Forms.DockStyle.Top;
            this.button2.Location = new System.Drawing.Point(0, 247);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(541, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "▼小题信息";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // tabTitInfoData1
            // 
            this.tabTitInfoData1.AllowUserToResizeColumns = false;
            this.tabTitInfoData1.BackgroundColor = System.Drawing.Color.White;
            this.tabTitInfoData1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tabTitInfoData1.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.tabTitInfoData1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tabTitInfoData1.ColumnHeadersVisible = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.tabTitInfoData1.DefaultCellStyle = dataGridViewCellStyle2;
            this.tabTitInfoData1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabTitInfoData1.Location = new System.Drawing.Point(0, 23);
            this.tabTitInfoData1.Name = "tabTitInfoData1";
            this.tabTitInfoData1.RowHeadersVisible = false;
            this.tabTitInfoData1.RowTemplate.Height = 23;
            this.tabTitInfoData1.Size = new System.Drawing.Size(541, 224);
            this.tabTitInfoData1.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Top;
            this.button1.Location = new System.Drawing.Point(0, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(541, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "▲大题信息";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // goxTitChange
            // 
            this.goxTitChange.Controls.Add(this.ucSelStyle1);
            this.goxTitChange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.goxTitChange.Location = new System.Drawing.Point(0, 0);
            this.goxTitChange.Name = "goxTitChange";
            this.goxTitChange.Size = new System.Drawing.Size(414, 587);
            this.goxTitChange.TabIndex = 0;
            this.goxTitChange.TabStop = false;
            this.goxTitChange.Text = "题目信息修改";
            // 
            // ucSelStyle1
            // 
            this.ucSelStyle1.BackColor = System.Drawing.Color.Transparent;
            this.ucSelStyle1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ucSelStyle1.Location = new System.Drawing.Point(3, 17);
            this.ucSelStyle1.Name = "ucSelStyle1";
            this.ucSelStyle1.Size = new System.Drawing.Size(408, 119);
            this.ucSelStyle1.TabIndex = 0;
            // 
            // fmTitListManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(973, 680);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "fmTitListManage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "试卷管理";
            this.panelBtn.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageTitManage.ResumeLayout(false);
            this.splitCMain.Panel1.ResumeLayout(false);
            this.splitCMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitCMain)).EndInit();
            this.splitCMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabSubTitListData1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabTitInfoData1)).EndInit();
            this.goxTitChange.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
