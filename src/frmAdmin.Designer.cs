namespace elriLix
{
    partial class frmAdmin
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
            this.cmdX = new System.Windows.Forms.Button();
            this.cmdCheck = new System.Windows.Forms.Button();
            this.cmdUp = new System.Windows.Forms.Button();
            this.cmdDown = new System.Windows.Forms.Button();
            this.cmdQRCode = new System.Windows.Forms.Button();
            this.numTimeout = new System.Windows.Forms.NumericUpDown();
            this.cmdTimeout = new System.Windows.Forms.Button();
            this.cmdUserProg = new System.Windows.Forms.Button();
            this.lblResult = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdX
            // 
            this.cmdX.Location = new System.Drawing.Point(12, 12);
            this.cmdX.Name = "cmdX";
            this.cmdX.Size = new System.Drawing.Size(72, 24);
            this.cmdX.Tag = elriLix.VEXIQCDCLibWrapper.BrainButtons.X;
            this.cmdX.Text = "X";
            this.cmdX.Click += new System.EventHandler(this.cmdButton_Click);
            // 
            // cmdCheck
            // 
            this.cmdCheck.Location = new System.Drawing.Point(90, 12);
            this.cmdCheck.Name = "cmdCheck";
            this.cmdCheck.Size = new System.Drawing.Size(72, 24);
            this.cmdCheck.Tag = elriLix.VEXIQCDCLibWrapper.BrainButtons.Check;
            this.cmdCheck.Text = "Check";
            this.cmdCheck.Click += new System.EventHandler(this.cmdButton_Click);
            // 
            // cmdUp
            // 
            this.cmdUp.Location = new System.Drawing.Point(168, 12);
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.Size = new System.Drawing.Size(72, 24);
            this.cmdUp.Tag = elriLix.VEXIQCDCLibWrapper.BrainButtons.Up;
            this.cmdUp.Text = "Up";
            this.cmdUp.Click += new System.EventHandler(this.cmdButton_Click);
            // 
            // cmdDown
            // 
            this.cmdDown.Location = new System.Drawing.Point(246, 12);
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.Size = new System.Drawing.Size(72, 24);
            this.cmdDown.Tag = elriLix.VEXIQCDCLibWrapper.BrainButtons.Down;
            this.cmdDown.Text = "Down";
            this.cmdDown.Click += new System.EventHandler(this.cmdButton_Click);
            // 
            // cmdQRCode
            // 
            this.cmdQRCode.Location = new System.Drawing.Point(12, 44);
            this.cmdQRCode.Name = "cmdQRCode";
            this.cmdQRCode.Size = new System.Drawing.Size(150, 24);
            this.cmdQRCode.Text = "Set QR Code";
            this.cmdQRCode.Click += new System.EventHandler(this.cmdQRCode_Click);
            // 
            // numTimeout
            // 
            this.numTimeout.Location = new System.Drawing.Point(12, 78);
            this.numTimeout.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numTimeout.Name = "numTimeout";
            this.numTimeout.Size = new System.Drawing.Size(72, 20);
            this.numTimeout.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // cmdTimeout
            // 
            this.cmdTimeout.Location = new System.Drawing.Point(90, 76);
            this.cmdTimeout.Name = "cmdTimeout";
            this.cmdTimeout.Size = new System.Drawing.Size(228, 24);
            this.cmdTimeout.Text = "Set Idle Shutdown (minutes)";
            this.cmdTimeout.Click += new System.EventHandler(this.cmdTimeout_Click);
            // 
            // cmdUserProg
            // 
            this.cmdUserProg.Location = new System.Drawing.Point(12, 110);
            this.cmdUserProg.Name = "cmdUserProg";
            this.cmdUserProg.Size = new System.Drawing.Size(150, 24);
            this.cmdUserProg.Text = "Download User Program";
            this.cmdUserProg.Click += new System.EventHandler(this.cmdUserProg_Click);
            // 
            // lblResult
            // 
            this.lblResult.Location = new System.Drawing.Point(12, 144);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(306, 20);
            // 
            // frmAdmin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 172);
            this.Controls.Add(this.cmdX);
            this.Controls.Add(this.cmdCheck);
            this.Controls.Add(this.cmdUp);
            this.Controls.Add(this.cmdDown);
            this.Controls.Add(this.cmdQRCode);
            this.Controls.Add(this.numTimeout);
            this.Controls.Add(this.cmdTimeout);
            this.Controls.Add(this.cmdUserProg);
            this.Controls.Add(this.lblResult);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmAdmin";
            this.Text = "Admin";
            ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button cmdX;
        private System.Windows.Forms.Button cmdCheck;
        private System.Windows.Forms.Button cmdUp;
        private System.Windows.Forms.Button cmdDown;
        private System.Windows.Forms.Button cmdQRCode;
        private System.Windows.Forms.Button cmdTimeout;
        private System.Windows.Forms.Button cmdUserProg;
        private System.Windows.Forms.NumericUpDown numTimeout;
        private System.Windows.Forms.Label lblResult;
    }
}
