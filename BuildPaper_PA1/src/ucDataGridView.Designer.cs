namespace BuildPaper_PA1
{
    partial class ucDataGridView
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dGridView = new System.Windows.Forms.DataGridView();
            this.cms_Delete = new System.Windows.Forms.ContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dGridView
            // 
            this.dGridView.AllowUserToAddRows = false;
            this.dGridView.BackgroundColor = System.Drawing.Color.White;
            this.dGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dGridView.Location = new System.Drawing.Point(0, 0);
            this.dGridView.Name = "dGridView";
            this.dGridView.RowHeadersVisible = false;
            this.dGridView.Size = new System.Drawing.Size(355, 276);
            this.dGridView.TabIndex = 0;
            // 
            // cms_Delete
            // 
            this.cms_Delete.Name = "cms_Delete";
            this.cms_Delete.Size = new System.Drawing.Size(153, 26);
            this.cms_Delete.Text = "删除";
            // 
            // ucDataGridView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.dGridView);
            this.Name = "ucDataGridView";
            this.Size = new System.Drawing.Size(355, 276);
            ((System.ComponentModel.ISupportInitialize)(this.dGridView)).EndInit();
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.DataGridView dGridView;
        private System.Windows.Forms.ContextMenuStrip cms_Delete;
    }
}
