using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
	partial class AxisConfirm
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private BasiceButton btn_nextpg;
		private BasiceButton btn_lastpg;
		private BasiceButton btn_back;
		private BasiceButton btn_cfm;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel pictureBox_show;
		private System.Windows.Forms.CheckBox checkBox_option;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBox_scope;
		private System.Windows.Forms.Panel pImg;
		private BasiceButton btn_RefeshPaper;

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
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBox_scope = new System.Windows.Forms.CheckBox();
			this.checkBox_option = new System.Windows.Forms.CheckBox();
			this.btn_nextpg = new BasiceButton();
			this.btn_lastpg = new BasiceButton();
			this.btn_back = new BasiceButton();
			this.btn_cfm = new BasiceButton();
			this.panel4 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.pictureBox_show = new System.Windows.Forms.Panel();
			this.btn_RefeshPaper = new BasiceButton();
			this.pImg = new System.Windows.Forms.Panel();
			this.panel2.SuspendLayout();
			this.pictureBox_show.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Location = new System.Drawing.Point(0, 20);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(30, 761);
			this.panel1.TabIndex = 0;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.Transparent;
			this.panel2.Controls.Add(this.btn_RefeshPaper);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.checkBox_scope);
			this.panel2.Controls.Add(this.checkBox_option);
			this.panel2.Controls.Add(this.btn_nextpg);
			this.panel2.Controls.Add(this.btn_lastpg);
			this.panel2.Controls.Add(this.btn_back);
			this.panel2.Controls.Add(this.btn_cfm);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel2.Location = new System.Drawing.Point(591, 20);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(99, 761);
			this.panel2.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(31, 124);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 12);
			this.label1.TabIndex = 6;
			this.label1.Text = "判分格";
			// 
			// checkBox_scope
			// 
			this.checkBox_scope.AutoSize = true;
			this.checkBox_scope.Checked = true;
			this.checkBox_scope.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_scope.Location = new System.Drawing.Point(15, 149);
			this.checkBox_scope.Name = "checkBox_scope";
			this.checkBox_scope.Size = new System.Drawing.Size(72, 16);
			this.checkBox_scope.TabIndex = 5;
			this.checkBox_scope.Text = "题目区域";
			this.checkBox_scope.UseVisualStyleBackColor = true;
			this.checkBox_scope.CheckedChanged += new System.EventHandler(this.checkBox_scope_CheckedChanged);
			// 
			// checkBox_option
			// 
			this.checkBox_option.AutoSize = true;
			this.checkBox_option.Checked = true;
			this.checkBox_option.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_option.Location = new System.Drawing.Point(15, 105);
			this.checkBox_option.Name = "checkBox_option";
			this.checkBox_option.Size = new System.Drawing.Size(60, 16);
			this.checkBox_option.TabIndex = 4;
			this.checkBox_option.Text = "选项框";
			this.checkBox_option.UseVisualStyleBackColor = true;
			this.checkBox_option.CheckedChanged += new System.EventHandler(this.checkBox_option_CheckedChanged);
			// 
			// btn_nextpg
			// 
			this.btn_nextpg.Location = new System.Drawing.Point(12, 47);
			this.btn_nextpg.Name = "btn_nextpg";
			this.btn_nextpg.Size = new System.Drawing.Size(75, 35);
			this.btn_nextpg.TabIndex = 3;
			this.btn_nextpg.Text = "下一页";
			this.btn_nextpg.UseVisualStyleBackColor = true;
			this.btn_nextpg.Click += new System.EventHandler(this.btn_nextpg_Click);
			// 
			// btn_lastpg
			// 
			this.btn_lastpg.Location = new System.Drawing.Point(12, 6);
			this.btn_lastpg.Name = "btn_lastpg";
			this.btn_lastpg.Size = new System.Drawing.Size(75, 35);
			this.btn_lastpg.TabIndex = 2;
			this.btn_lastpg.Text = "上一页";
			this.btn_lastpg.UseVisualStyleBackColor = true;
			this.btn_lastpg.Click += new System.EventHandler(this.btn_lastpg_Click);
			// 
			// btn_back
			// 
			this.btn_back.Location = new System.Drawing.Point(12, 568);
			this.btn_back.Name = "btn_back";
			this.btn_back.Size = new System.Drawing.Size(75, 35);
			this.btn_back.TabIndex = 1;
			this.btn_back.Text = "返回修改";
			this.btn_back.UseVisualStyleBackColor = true;
			this.btn_back.Visible = false;
			this.btn_back.Click += new System.EventHandler(this.btn_back_Click);
			// 
			// btn_cfm
			// 
			this.btn_cfm.Location = new System.Drawing.Point(12, 609);
			this.btn_cfm.Name = "btn_cfm";
			this.btn_cfm.Size = new System.Drawing.Size(75, 35);
			this.btn_cfm.TabIndex = 0;
			this.btn_cfm.Text = "确认导出";
			this.btn_cfm.UseVisualStyleBackColor = true;
			this.btn_cfm.Visible = false;
			this.btn_cfm.Click += new System.EventHandler(this.btn_cfm_Click);
			// 
			// panel4
			// 
			this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel4.Location = new System.Drawing.Point(0, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(690, 20);
			this.panel4.TabIndex = 3;
			// 
			// panel5
			// 
			this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel5.Location = new System.Drawing.Point(0, 781);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(690, 20);
			this.panel5.TabIndex = 4;
			// 
			// pictureBox_show
			// 
			this.pictureBox_show.AutoScroll = true;
			this.pictureBox_show.Controls.Add(this.pImg);
			this.pictureBox_show.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox_show.Location = new System.Drawing.Point(30, 20);
			this.pictureBox_show.Name = "pictureBox_show";
			this.pictureBox_show.Size = new System.Drawing.Size(844, 770);
			this.pictureBox_show.TabIndex = 5;
			// 
			// btn_RefeshPaper
			// 
			this.btn_RefeshPaper.Location = new System.Drawing.Point(12, 709);
			this.btn_RefeshPaper.Name = "btn_RefeshPaper";
			this.btn_RefeshPaper.Size = new System.Drawing.Size(75, 35);
			this.btn_RefeshPaper.TabIndex = 7;
			this.btn_RefeshPaper.Text = "重新生成";
			this.btn_RefeshPaper.UseVisualStyleBackColor = true;
			this.btn_RefeshPaper.Click += new System.EventHandler(this.btn_RefeshPaper_Click);
			// 
			// pImg
			// 
			this.pImg.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pImg.Location = new System.Drawing.Point(0, 0);
			this.pImg.Name = "pImg";
			this.pImg.Size = new System.Drawing.Size(447, 376);
			this.pImg.TabIndex = 6;
			// 
			// AxisConfirm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(690, 801);
			this.Controls.Add(this.pictureBox_show);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.panel5);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AxisConfirm";
			this.Text = "坐标检查";
			this.FormClosed += new FormClosedEventHandler(this.AxisConfirm_FormClosed);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.pictureBox_show.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        #endregion
    }
}
