using BuildPaper_PA1;

namespace BuildPaper_PA1
{
    partial class ucChangeName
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
            this.txtNewName = new System.Windows.Forms.TextBox();
            this.btnSaveRules = new BasiceButton();
            this.btnCancelRules = new BasiceButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label_prefix = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // txtNewName
            // 
            this.txtNewName.Location = new System.Drawing.Point(93, 69);
            this.txtNewName.Name = "txtNewName";
            this.txtNewName.Size = new System.Drawing.Size(260, 21);
            this.txtNewName.TabIndex = 0;
            // 
            // btnSaveRules
            // 
            this.btnSaveRules.Location = new System.Drawing.Point(278, 114);
            this.btnSaveRules.Margin = new System.Windows.Forms.Padding(2);
            this.btnSaveRules.Name = "btnSaveRules";
            this.btnSaveRules.Size = new System.Drawing.Size(75, 24);
            this.btnSaveRules.TabIndex = 6;
            this.btnSaveRules.Text = "确定";
            this.btnSaveRules.UseVisualStyleBackColor = true;
            this.btnSaveRules.Click += new System.EventHandler(this.btnSaveRules_Click);
            // 
            // btnCancelRules
            // 
            this.btnCancelRules.Location = new System.Drawing.Point(190, 114);
            this.btnCancelRules.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancelRules.Name = "btnCancelRules";
            this.btnCancelRules.Size = new System.Drawing.Size(75, 24);
            this.btnCancelRules.TabIndex = 7;
            this.btnCancelRules.Text = "取消";
            this.btnCancelRules.UseVisualStyleBackColor = true;
            this.btnCancelRules.Click += new System.EventHandler(this.btnCancelRules_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(20, 21);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 16);
            this.label1.TabIndex = 8;
            this.label1.Text = "名称修改";
            // 
            // label_prefix
            // 
            this.label_prefix.AutoSize = true;
            this.label_prefix.Location = new System.Drawing.Point(21, 72);
            this.label_prefix.Name = "label_prefix";
            this.label_prefix.Size = new System.Drawing.Size(71, 12);
            this.label_prefix.TabIndex = 9;
            this.label_prefix.Text = "新试卷名称:";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Location = new System.Drawing.Point(17, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(250, 2);
            this.panel1.TabIndex = 10;
            // 
            // ucChangeName
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label_prefix);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnSaveRules);
            this.Controls.Add(this.btnCancelRules);
            this.Controls.Add(this.txtNewName);
            this.Name = "ucChangeName";
            this.Size = new System.Drawing.Size(399, 181);
            this.Load += new System.EventHandler(this.ucChangeName_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TextBox txtNewName;
        private BasiceButton btnSaveRules;
        private BasiceButton btnCancelRules;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label_prefix;
        private System.Windows.Forms.Panel panel1;
    }
}
