namespace elriLix
{
    partial class frmProxySettings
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdSave = new System.Windows.Forms.Button();
            this.txtProxyURI = new System.Windows.Forms.TextBox();
            this.lblProxyURI = new System.Windows.Forms.Label();
            this.chkAutoProxy = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::elriLix.Properties.Resources.vexupdater_gray_box_3;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.cmdCancel);
            this.panel1.Controls.Add(this.cmdSave);
            this.panel1.Controls.Add(this.txtProxyURI);
            this.panel1.Controls.Add(this.lblProxyURI);
            this.panel1.Controls.Add(this.chkAutoProxy);
            this.panel1.Location = new System.Drawing.Point(2, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(303, 92);
            this.panel1.TabIndex = 1;
            // 
            // cmdCancel
            // 
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdCancel.Location = new System.Drawing.Point(218, 56);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(76, 24);
            this.cmdCancel.TabIndex = 15;
            this.cmdCancel.TabStop = false;
            this.cmdCancel.Text = "_Cancel";
            this.cmdCancel.UseVisualStyleBackColor = false;
            // 
            // cmdSave
            // 
            this.cmdSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdSave.Location = new System.Drawing.Point(136, 56);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(76, 24);
            this.cmdSave.TabIndex = 14;
            this.cmdSave.TabStop = false;
            this.cmdSave.Text = "_Save";
            this.cmdSave.UseVisualStyleBackColor = false;
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // txtProxyURI
            // 
            this.txtProxyURI.Enabled = false;
            this.txtProxyURI.Location = new System.Drawing.Point(122, 31);
            this.txtProxyURI.Name = "txtProxyURI";
            this.txtProxyURI.Size = new System.Drawing.Size(172, 20);
            this.txtProxyURI.TabIndex = 9;
            // 
            // lblProxyURI
            // 
            this.lblProxyURI.AutoSize = true;
            this.lblProxyURI.BackColor = System.Drawing.Color.Transparent;
            this.lblProxyURI.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblProxyURI.Location = new System.Drawing.Point(13, 32);
            this.lblProxyURI.Name = "lblProxyURI";
            this.lblProxyURI.Size = new System.Drawing.Size(90, 17);
            this.lblProxyURI.TabIndex = 8;
            this.lblProxyURI.Text = "__Proxy URI:";
            // 
            // chkAutoProxy
            // 
            this.chkAutoProxy.AutoSize = true;
            this.chkAutoProxy.BackColor = System.Drawing.Color.Transparent;
            this.chkAutoProxy.Location = new System.Drawing.Point(16, 8);
            this.chkAutoProxy.Name = "chkAutoProxy";
            this.chkAutoProxy.Size = new System.Drawing.Size(114, 17);
            this.chkAutoProxy.TabIndex = 6;
            this.chkAutoProxy.Text = "__Automatic Proxy";
            this.chkAutoProxy.UseVisualStyleBackColor = false;
            this.chkAutoProxy.CheckedChanged += new System.EventHandler(this.chkAutoProxy_CheckedChanged);
            // 
            // frmProxySettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(308, 98);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmProxySettings";
            this.Text = "__Proxy Settings";
            this.Load += new System.EventHandler(this.frmProxySettings_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtProxyURI;
        private System.Windows.Forms.Label lblProxyURI;
        private System.Windows.Forms.CheckBox chkAutoProxy;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdSave;
    }
}
