namespace BuildPaper_PA1 {
    partial class ucMessageTitle {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.gBox_info = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.warni = new System.Windows.Forms.RichTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.picBox_warni1 = new System.Windows.Forms.PictureBox();
            this.gBox_info.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBox_warni1)).BeginInit();
            this.SuspendLayout();
            // 
            // gBox_info
            // 
            this.gBox_info.Controls.Add(this.panel2);
            this.gBox_info.Controls.Add(this.warni);
            this.gBox_info.Controls.Add(this.panel1);
            this.gBox_info.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBox_info.Location = new System.Drawing.Point(0, 0);
            this.gBox_info.Name = "gBox_info";
            this.gBox_info.Size = new System.Drawing.Size(484, 97);
            this.gBox_info.TabIndex = 24;
            this.gBox_info.TabStop = false;
            this.gBox_info.Text = "信息提示";
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(35, 89);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(446, 5);
            this.panel2.TabIndex = 21;
            // 
            // warni
            // 
            this.warni.BackColor = System.Drawing.Color.White;
            this.warni.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.warni.Dock = System.Windows.Forms.DockStyle.Fill;
            this.warni.Location = new System.Drawing.Point(35, 17);
            this.warni.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
            this.warni.Multiline = true;
            this.warni.Name = "warni";
            this.warni.ReadOnly = true;
            this.warni.Size = new System.Drawing.Size(446, 77);
            this.warni.TabIndex = 18;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.picBox_warni1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(3, 17);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(32, 77);
            this.panel1.TabIndex = 20;
            // 
            // picBox_warni1
            // 
            this.picBox_warni1.InitialImage = null;
            this.picBox_warni1.Location = new System.Drawing.Point(8, 0);
            this.picBox_warni1.Name = "picBox_warni1";
            this.picBox_warni1.Size = new System.Drawing.Size(18, 18);
            this.picBox_warni1.TabIndex = 19;
            this.picBox_warni1.TabStop = false;
            // 
            // ucMessageTitle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gBox_info);
            this.Name = "ucMessageTitle";
            this.Size = new System.Drawing.Size(484, 97);
            this.gBox_info.ResumeLayout(false);
            this.gBox_info.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBox_warni1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gBox_info;
        private System.Windows.Forms.PictureBox picBox_warni1;
        public System.Windows.Forms.RichTextBox warni;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
    }
}
