namespace elriLix
{
    partial class frmOfflineDownload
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
            this.progBar = new System.Windows.Forms.ProgressBar();
            this.cmdDownload = new System.Windows.Forms.Button();
            this.gbProducts = new System.Windows.Forms.GroupBox();
            this.chkEDR = new System.Windows.Forms.CheckBox();
            this.chkIQ = new System.Windows.Forms.CheckBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.gbProducts.SuspendLayout();
            this.SuspendLayout();
            // 
            // progBar
            // 
            this.progBar.ForeColor = System.Drawing.Color.SteelBlue;
            this.progBar.Location = new System.Drawing.Point(54, 118);
            this.progBar.Name = "progBar";
            this.progBar.Size = new System.Drawing.Size(246, 23);
            this.progBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progBar.TabIndex = 12;
            // 
            // cmdDownload
            // 
            this.cmdDownload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdDownload.Location = new System.Drawing.Point(131, 150);
            this.cmdDownload.Name = "cmdDownload";
            this.cmdDownload.Size = new System.Drawing.Size(93, 24);
            this.cmdDownload.TabIndex = 13;
            this.cmdDownload.TabStop = false;
            this.cmdDownload.Text = "_Download";
            this.cmdDownload.UseVisualStyleBackColor = false;
            this.cmdDownload.Click += new System.EventHandler(this.cmdDownload_Click);
            // 
            // gbProducts
            // 
            this.gbProducts.Controls.Add(this.chkEDR);
            this.gbProducts.Controls.Add(this.chkIQ);
            this.gbProducts.Location = new System.Drawing.Point(105, 288);
            this.gbProducts.Name = "gbProducts";
            this.gbProducts.Size = new System.Drawing.Size(159, 46);
            this.gbProducts.TabIndex = 14;
            this.gbProducts.TabStop = false;
            this.gbProducts.Text = "_Products";
            // 
            // chkEDR
            // 
            this.chkEDR.AutoSize = true;
            this.chkEDR.Enabled = false;
            this.chkEDR.Location = new System.Drawing.Point(87, 19);
            this.chkEDR.Name = "chkEDR";
            this.chkEDR.Size = new System.Drawing.Size(55, 17);
            this.chkEDR.TabIndex = 1;
            this.chkEDR.Text = "_EDR";
            this.chkEDR.UseVisualStyleBackColor = true;
            this.chkEDR.CheckedChanged += new System.EventHandler(this.product_CheckedChanged);
            // 
            // chkIQ
            // 
            this.chkIQ.AutoSize = true;
            this.chkIQ.Location = new System.Drawing.Point(21, 19);
            this.chkIQ.Name = "chkIQ";
            this.chkIQ.Size = new System.Drawing.Size(43, 17);
            this.chkIQ.TabIndex = 0;
            this.chkIQ.Text = "_IQ";
            this.chkIQ.UseVisualStyleBackColor = true;
            this.chkIQ.CheckedChanged += new System.EventHandler(this.product_CheckedChanged);
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblStatus.Location = new System.Drawing.Point(12, 9);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(329, 106);
            this.lblStatus.TabIndex = 15;
            this.lblStatus.Text = "All Current releases have been downloaded to this PC and will be available without an internet connection";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmOfflineDownload
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(353, 185);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.gbProducts);
            this.Controls.Add(this.cmdDownload);
            this.Controls.Add(this.progBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmOfflineDownload";
            this.Text = "_RenteRo Download";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmOfflineDownload_FormClosing);
            this.Load += new System.EventHandler(this.frmOfflineDownload_Load);
            this.gbProducts.ResumeLayout(false);
            this.gbProducts.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ProgressBar progBar;
        private System.Windows.Forms.Button cmdDownload;
        private System.Windows.Forms.GroupBox gbProducts;
        private System.Windows.Forms.CheckBox chkEDR;
        private System.Windows.Forms.CheckBox chkIQ;
        private System.Windows.Forms.Label lblStatus;
    }
}
