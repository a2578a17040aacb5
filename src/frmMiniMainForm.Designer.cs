namespace elriLix
{
    partial class frmMiniMainForm
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pbBrainIcon = new System.Windows.Forms.PictureBox();
            this.lblRobotBrainName = new System.Windows.Forms.Label();
            this.txtRobotname = new System.Windows.Forms.TextBox();
            this.pbBotName = new System.Windows.Forms.PictureBox();
            this.lblTetherRequired = new System.Windows.Forms.Label();
            this.pnMainPanel = new System.Windows.Forms.Panel();
            this.lblScreen = new System.Windows.Forms.Label();
            this.pbMainImage = new System.Windows.Forms.PictureBox();
            this.pbLeftScreenShot = new System.Windows.Forms.PictureBox();
            this.pbRightScreenShot = new System.Windows.Forms.PictureBox();
            this.cmdTextUI = new System.Windows.Forms.Button();
            this.cmdGraphicalUI = new System.Windows.Forms.Button();
            this.cmdMainButton = new System.Windows.Forms.Button();
            this.cmdContinue = new System.Windows.Forms.Button();
            this.progBrainUpdate = new elriLix.NewProgressBar();
            this.pnAdvanced = new System.Windows.Forms.Panel();
            this.lblAdvancedScreen = new System.Windows.Forms.Label();
            this.pbAdvBrain = new System.Windows.Forms.PictureBox();
            this.pbController = new System.Windows.Forms.PictureBox();
            this.progAdvBrainUpdate = new elriLix.NewProgressBar();
            this.cmdAdvMainButton = new System.Windows.Forms.Button();
            this.pnInfo = new System.Windows.Forms.Panel();
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.progBar = new elriLix.NewProgressBar();
            this.llReleaseNotes = new System.Windows.Forms.LinkLabel();
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.cmdInfoButton = new System.Windows.Forms.Button();
            this.pnAdvancedInfo = new System.Windows.Forms.Panel();
            this.pnPublicBetas = new System.Windows.Forms.Panel();
            this.lblPublicBetas = new System.Windows.Forms.Label();
            this.tblPublicBetas = new System.Windows.Forms.TableLayoutPanel();
            this.pnPrivateBetas = new System.Windows.Forms.Panel();
            this.lblPrivateBetas = new System.Windows.Forms.Label();
            this.lblUnlock = new System.Windows.Forms.LinkLabel();
            this.pnPrivateBetaScroll = new System.Windows.Forms.Panel();
            this.tblPrivateBetas = new System.Windows.Forms.TableLayoutPanel();
            this.pnChooseOSFile = new System.Windows.Forms.Panel();
            this.txtRenteRoPath = new System.Windows.Forms.TextBox();
            this.cmdBrowse = new System.Windows.Forms.Button();
            this.chkForceInstall = new System.Windows.Forms.CheckBox();
            this.cmdInstallRenteRo = new System.Windows.Forms.Button();
            this.cmdAdvCancel = new System.Windows.Forms.Button();
            this.cmdProxy = new System.Windows.Forms.Button();
            this.llHelp = new System.Windows.Forms.LinkLabel();
            this.lblIQForumlink = new System.Windows.Forms.LinkLabel();
            this.lblEDRForum = new System.Windows.Forms.LinkLabel();
            this.lblMainSite = new System.Windows.Forms.LinkLabel();
            this.cboLanguages = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.lblState = new System.Windows.Forms.Label();
            this.cmsPortmMenus = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miUpdateDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.miBootload = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Name = "panel1";
            this.panel1.Location = new System.Drawing.Point(7, 7);
            this.panel1.Size = new System.Drawing.Size(610, 44);
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panel1);
            // 
            // pbBrainIcon
            // 
            this.pbBrainIcon.Name = "pbBrainIcon";
            this.pbBrainIcon.Location = new System.Drawing.Point(6, 4);
            this.pbBrainIcon.Size = new System.Drawing.Size(36, 36);
            this.pbBrainIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbBrainIcon.Image = global::elriLix.Properties.Resources.brain_greenwhite;
            this.panel1.Controls.Add(this.pbBrainIcon);
            // 
            // lblRobotBrainName
            // 
            this.lblRobotBrainName.Name = "lblRobotBrainName";
            this.lblRobotBrainName.Location = new System.Drawing.Point(48, 13);
            this.lblRobotBrainName.Size = new System.Drawing.Size(110, 20);
            this.lblRobotBrainName.Text = "Robot Name:";
            this.lblRobotBrainName.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.lblRobotBrainName);
            // 
            // txtRobotname
            // 
            this.txtRobotname.Name = "txtRobotname";
            this.txtRobotname.Location = new System.Drawing.Point(160, 10);
            this.txtRobotname.Size = new System.Drawing.Size(200, 20);
            this.txtRobotname.MaxLength = 20;
            this.panel1.Controls.Add(this.txtRobotname);
            // 
            // pbBotName
            // 
            this.pbBotName.Name = "pbBotName";
            this.pbBotName.Location = new System.Drawing.Point(366, 10);
            this.pbBotName.Size = new System.Drawing.Size(20, 20);
            this.pbBotName.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbBotName.Image = global::elriLix.Properties.Resources.check;
            this.panel1.Controls.Add(this.pbBotName);
            // 
            // lblTetherRequired
            // 
            this.lblTetherRequired.Name = "lblTetherRequired";
            this.lblTetherRequired.Location = new System.Drawing.Point(400, 13);
            this.lblTetherRequired.Size = new System.Drawing.Size(200, 20);
            this.lblTetherRequired.Text = "Tether Required";
            this.lblTetherRequired.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.lblTetherRequired);
            // 
            // pnMainPanel
            // 
            this.pnMainPanel.Name = "pnMainPanel";
            this.pnMainPanel.Location = new System.Drawing.Point(7, 7);
            this.pnMainPanel.Size = new System.Drawing.Size(610, 337);
            this.pnMainPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.pnMainPanel);
            // 
            // lblScreen
            // 
            this.lblScreen.Name = "lblScreen";
            this.lblScreen.Location = new System.Drawing.Point(5, 5);
            this.lblScreen.Size = new System.Drawing.Size(600, 64);
            this.lblScreen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblScreen.BackColor = System.Drawing.Color.Transparent;
            this.lblScreen.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.pnMainPanel.Controls.Add(this.lblScreen);
            // 
            // pbMainImage
            // 
            this.pbMainImage.Name = "pbMainImage";
            this.pbMainImage.Location = new System.Drawing.Point(180, 70);
            this.pbMainImage.Size = new System.Drawing.Size(250, 150);
            this.pbMainImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbMainImage.BackColor = System.Drawing.Color.Transparent;
            this.pbMainImage.Image = global::elriLix.Properties.Resources.computer_connect_internet;
            this.pnMainPanel.Controls.Add(this.pbMainImage);
            // 
            // pbLeftScreenShot
            // 
            this.pbLeftScreenShot.Name = "pbLeftScreenShot";
            this.pbLeftScreenShot.Location = new System.Drawing.Point(40, 70);
            this.pbLeftScreenShot.Size = new System.Drawing.Size(240, 150);
            this.pbLeftScreenShot.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbLeftScreenShot.Image = global::elriLix.Properties.Resources.computer_connect_internet;
            this.pnMainPanel.Controls.Add(this.pbLeftScreenShot);
            // 
            // pbRightScreenShot
            // 
            this.pbRightScreenShot.Name = "pbRightScreenShot";
            this.pbRightScreenShot.Location = new System.Drawing.Point(330, 70);
            this.pbRightScreenShot.Size = new System.Drawing.Size(240, 150);
            this.pbRightScreenShot.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbRightScreenShot.Image = global::elriLix.Properties.Resources.computer_connect_internet;
            this.pnMainPanel.Controls.Add(this.pbRightScreenShot);
            // 
            // cmdTextUI
            // 
            this.cmdTextUI.Name = "cmdTextUI";
            this.cmdTextUI.Location = new System.Drawing.Point(100, 229);
            this.cmdTextUI.Size = new System.Drawing.Size(150, 30);
            this.cmdTextUI.Text = "Text";
            this.cmdTextUI.Click += new System.EventHandler(this.cmdTextUI_Click);
            this.pnMainPanel.Controls.Add(this.cmdTextUI);
            // 
            // cmdGraphicalUI
            // 
            this.cmdGraphicalUI.Name = "cmdGraphicalUI";
            this.cmdGraphicalUI.Location = new System.Drawing.Point(360, 229);
            this.cmdGraphicalUI.Size = new System.Drawing.Size(150, 30);
            this.cmdGraphicalUI.Text = "Graphical";
            this.cmdGraphicalUI.Click += new System.EventHandler(this.cmdGraphicalUI_Click);
            this.pnMainPanel.Controls.Add(this.cmdGraphicalUI);
            // 
            // cmdMainButton
            // 
            this.cmdMainButton.Name = "cmdMainButton";
            this.cmdMainButton.Location = new System.Drawing.Point(245, 292);
            this.cmdMainButton.Size = new System.Drawing.Size(120, 30);
            this.cmdMainButton.Click += new System.EventHandler(this.cmdMainButton_Click);
            this.pnMainPanel.Controls.Add(this.cmdMainButton);
            // 
            // cmdContinue
            // 
            this.cmdContinue.Name = "cmdContinue";
            this.cmdContinue.Location = new System.Drawing.Point(450, 292);
            this.cmdContinue.Size = new System.Drawing.Size(120, 30);
            this.cmdContinue.Click += new System.EventHandler(this.cmdContinue_Click);
            this.pnMainPanel.Controls.Add(this.cmdContinue);
            // 
            // progBrainUpdate
            // 
            this.progBrainUpdate.Name = "progBrainUpdate";
            this.progBrainUpdate.Location = new System.Drawing.Point(105, 265);
            this.progBrainUpdate.Size = new System.Drawing.Size(400, 20);
            this.pnMainPanel.Controls.Add(this.progBrainUpdate);
            // 
            // pnAdvanced
            // 
            this.pnAdvanced.Name = "pnAdvanced";
            this.pnAdvanced.Location = new System.Drawing.Point(7, 54);
            this.pnAdvanced.Size = new System.Drawing.Size(610, 340);
            this.pnAdvanced.Visible = false;
            this.Controls.Add(this.pnAdvanced);
            // 
            // lblAdvancedScreen
            // 
            this.lblAdvancedScreen.Name = "lblAdvancedScreen";
            this.lblAdvancedScreen.Location = new System.Drawing.Point(5, 5);
            this.lblAdvancedScreen.Size = new System.Drawing.Size(600, 30);
            this.lblAdvancedScreen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblAdvancedScreen.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.pnAdvanced.Controls.Add(this.lblAdvancedScreen);
            // 
            // pbAdvBrain
            // 
            this.pbAdvBrain.Name = "pbAdvBrain";
            this.pbAdvBrain.Location = new System.Drawing.Point(205, 90);
            this.pbAdvBrain.Size = new System.Drawing.Size(200, 150);
            this.pbAdvBrain.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbAdvBrain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbAdvBrain_MouseClick);
            this.pnAdvanced.Controls.Add(this.pbAdvBrain);
            // 
            // pbController
            // 
            this.pbController.Name = "pbController";
            this.pbController.Location = new System.Drawing.Point(455, 250);
            this.pbController.Size = new System.Drawing.Size(120, 80);
            this.pbController.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pnAdvanced.Controls.Add(this.pbController);
            // 
            // progAdvBrainUpdate
            // 
            this.progAdvBrainUpdate.Name = "progAdvBrainUpdate";
            this.progAdvBrainUpdate.Location = new System.Drawing.Point(205, 245);
            this.progAdvBrainUpdate.Size = new System.Drawing.Size(200, 16);
            this.pnAdvanced.Controls.Add(this.progAdvBrainUpdate);
            // 
            // cmdAdvMainButton
            // 
            this.cmdAdvMainButton.Name = "cmdAdvMainButton";
            this.cmdAdvMainButton.Location = new System.Drawing.Point(245, 300);
            this.cmdAdvMainButton.Size = new System.Drawing.Size(120, 30);
            this.cmdAdvMainButton.Click += new System.EventHandler(this.cmdAdvMainButton_Click);
            this.pnAdvanced.Controls.Add(this.cmdAdvMainButton);
            // 
            // pnInfo
            // 
            this.pnInfo.Name = "pnInfo";
            this.pnInfo.Location = new System.Drawing.Point(7, 350);
            this.pnInfo.Size = new System.Drawing.Size(610, 203);
            this.Controls.Add(this.pnInfo);
            // 
            // lblInfo1
            // 
            this.lblInfo1.Name = "lblInfo1";
            this.lblInfo1.Location = new System.Drawing.Point(5, 5);
            this.lblInfo1.Size = new System.Drawing.Size(600, 40);
            this.lblInfo1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblInfo1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.pnInfo.Controls.Add(this.lblInfo1);
            // 
            // lblInfo2
            // 
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Location = new System.Drawing.Point(5, 45);
            this.lblInfo2.Size = new System.Drawing.Size(600, 60);
            this.lblInfo2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.pnInfo.Controls.Add(this.lblInfo2);
            // 
            // progBar
            // 
            this.progBar.Name = "progBar";
            this.progBar.Location = new System.Drawing.Point(105, 108);
            this.progBar.Size = new System.Drawing.Size(400, 20);
            this.pnInfo.Controls.Add(this.progBar);
            // 
            // llReleaseNotes
            // 
            this.llReleaseNotes.Name = "llReleaseNotes";
            this.llReleaseNotes.Location = new System.Drawing.Point(255, 132);
            this.llReleaseNotes.Size = new System.Drawing.Size(100, 18);
            this.llReleaseNotes.AutoSize = true;
            this.llReleaseNotes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llReleaseNotes_LinkClicked);
            this.pnInfo.Controls.Add(this.llReleaseNotes);
            // 
            // cmdAdvanced
            // 
            this.cmdAdvanced.Name = "cmdAdvanced";
            this.cmdAdvanced.Location = new System.Drawing.Point(9, 160);
            this.cmdAdvanced.Size = new System.Drawing.Size(90, 30);
            this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
            this.pnInfo.Controls.Add(this.cmdAdvanced);
            // 
            // cmdInfoButton
            // 
            this.cmdInfoButton.Name = "cmdInfoButton";
            this.cmdInfoButton.Location = new System.Drawing.Point(245, 160);
            this.cmdInfoButton.Size = new System.Drawing.Size(120, 30);
            this.cmdInfoButton.Click += new System.EventHandler(this.cmdInfoButton_Click);
            this.pnInfo.Controls.Add(this.cmdInfoButton);
            // 
            // pnAdvancedInfo
            // 
            this.pnAdvancedInfo.Name = "pnAdvancedInfo";
            this.pnAdvancedInfo.Location = new System.Drawing.Point(7, 401);
            this.pnAdvancedInfo.Size = new System.Drawing.Size(610, 152);
            this.pnAdvancedInfo.Visible = false;
            this.Controls.Add(this.pnAdvancedInfo);
            // 
            // pnPublicBetas
            // 
            this.pnPublicBetas.Name = "pnPublicBetas";
            this.pnPublicBetas.Location = new System.Drawing.Point(3, 3);
            this.pnPublicBetas.Size = new System.Drawing.Size(300, 110);
            this.pnPublicBetas.AutoScroll = true;
            this.pnAdvancedInfo.Controls.Add(this.pnPublicBetas);
            // 
            // lblPublicBetas
            // 
            this.lblPublicBetas.Name = "lblPublicBetas";
            this.lblPublicBetas.Location = new System.Drawing.Point(3, 3);
            this.lblPublicBetas.Size = new System.Drawing.Size(200, 18);
            this.pnPublicBetas.Controls.Add(this.lblPublicBetas);
            // 
            // tblPublicBetas
            // 
            this.tblPublicBetas.Name = "tblPublicBetas";
            this.tblPublicBetas.Location = new System.Drawing.Point(3, 24);
            this.tblPublicBetas.Size = new System.Drawing.Size(290, 80);
            this.pnPublicBetas.Controls.Add(this.tblPublicBetas);
            // 
            // pnPrivateBetas
            // 
            this.pnPrivateBetas.Name = "pnPrivateBetas";
            this.pnPrivateBetas.Location = new System.Drawing.Point(307, 3);
            this.pnPrivateBetas.Size = new System.Drawing.Size(300, 110);
            this.pnAdvancedInfo.Controls.Add(this.pnPrivateBetas);
            // 
            // lblPrivateBetas
            // 
            this.lblPrivateBetas.Name = "lblPrivateBetas";
            this.lblPrivateBetas.Location = new System.Drawing.Point(3, 3);
            this.lblPrivateBetas.Size = new System.Drawing.Size(150, 18);
            this.pnPrivateBetas.Controls.Add(this.lblPrivateBetas);
            // 
            // lblUnlock
            // 
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Location = new System.Drawing.Point(160, 3);
            this.lblUnlock.Size = new System.Drawing.Size(100, 18);
            this.lblUnlock.Text = "Unlock";
            this.lblUnlock.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblUnlock_LinkClicked);
            this.pnPrivateBetas.Controls.Add(this.lblUnlock);
            // 
            // pnPrivateBetaScroll
            // 
            this.pnPrivateBetaScroll.Name = "pnPrivateBetaScroll";
            this.pnPrivateBetaScroll.Location = new System.Drawing.Point(3, 24);
            this.pnPrivateBetaScroll.Size = new System.Drawing.Size(290, 80);
            this.pnPrivateBetaScroll.AutoScroll = true;
            this.pnPrivateBetaScroll.Visible = false;
            this.pnPrivateBetas.Controls.Add(this.pnPrivateBetaScroll);
            // 
            // tblPrivateBetas
            // 
            this.tblPrivateBetas.Name = "tblPrivateBetas";
            this.tblPrivateBetas.Location = new System.Drawing.Point(0, 0);
            this.tblPrivateBetas.Size = new System.Drawing.Size(280, 80);
            this.pnPrivateBetaScroll.Controls.Add(this.tblPrivateBetas);
            // 
            // pnChooseOSFile
            // 
            this.pnChooseOSFile.Name = "pnChooseOSFile";
            this.pnChooseOSFile.Location = new System.Drawing.Point(307, 3);
            this.pnChooseOSFile.Size = new System.Drawing.Size(300, 110);
            this.pnChooseOSFile.Visible = false;
            this.pnAdvancedInfo.Controls.Add(this.pnChooseOSFile);
            // 
            // txtRenteRoPath
            // 
            this.txtRenteRoPath.Name = "txtRenteRoPath";
            this.txtRenteRoPath.Location = new System.Drawing.Point(3, 10);
            this.txtRenteRoPath.Size = new System.Drawing.Size(200, 20);
            this.pnChooseOSFile.Controls.Add(this.txtRenteRoPath);
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Location = new System.Drawing.Point(208, 8);
            this.cmdBrowse.Size = new System.Drawing.Size(85, 24);
            this.cmdBrowse.Text = "Browse";
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            this.pnChooseOSFile.Controls.Add(this.cmdBrowse);
            // 
            // chkForceInstall
            // 
            this.chkForceInstall.Name = "chkForceInstall";
            this.chkForceInstall.Location = new System.Drawing.Point(3, 40);
            this.chkForceInstall.Size = new System.Drawing.Size(150, 20);
            this.chkForceInstall.Text = "Force";
            this.pnChooseOSFile.Controls.Add(this.chkForceInstall);
            // 
            // cmdInstallRenteRo
            // 
            this.cmdInstallRenteRo.Name = "cmdInstallRenteRo";
            this.cmdInstallRenteRo.Location = new System.Drawing.Point(208, 38);
            this.cmdInstallRenteRo.Size = new System.Drawing.Size(85, 24);
            this.cmdInstallRenteRo.Text = "Install";
            this.cmdInstallRenteRo.Click += new System.EventHandler(this.cmdInstallRenteRo_Click);
            this.pnChooseOSFile.Controls.Add(this.cmdInstallRenteRo);
            // 
            // cmdAdvCancel
            // 
            this.cmdAdvCancel.Name = "cmdAdvCancel";
            this.cmdAdvCancel.Location = new System.Drawing.Point(245, 118);
            this.cmdAdvCancel.Size = new System.Drawing.Size(120, 28);
            this.cmdAdvCancel.Text = "Cancel";
            this.cmdAdvCancel.Click += new System.EventHandler(this.cmdAdvCancel_Click);
            this.pnAdvancedInfo.Controls.Add(this.cmdAdvCancel);
            // 
            // cmdProxy
            // 
            this.cmdProxy.Name = "cmdProxy";
            this.cmdProxy.Location = new System.Drawing.Point(497, 560);
            this.cmdProxy.Size = new System.Drawing.Size(120, 28);
            this.cmdProxy.Click += new System.EventHandler(this.cmdProxy_Click);
            this.Controls.Add(this.cmdProxy);
            // 
            // llHelp
            // 
            this.llHelp.Name = "llHelp";
            this.llHelp.Location = new System.Drawing.Point(7, 566);
            this.llHelp.Size = new System.Drawing.Size(60, 18);
            this.llHelp.Text = "Help";
            this.llHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llHelp_LinkClicked);
            this.Controls.Add(this.llHelp);
            // 
            // lblIQForumlink
            // 
            this.lblIQForumlink.Name = "lblIQForumlink";
            this.lblIQForumlink.Location = new System.Drawing.Point(7, 600);
            this.lblIQForumlink.Size = new System.Drawing.Size(150, 18);
            this.lblIQForumlink.Text = "IQ Forum";
            this.lblIQForumlink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            this.Controls.Add(this.lblIQForumlink);
            // 
            // lblEDRForum
            // 
            this.lblEDRForum.Name = "lblEDRForum";
            this.lblEDRForum.Location = new System.Drawing.Point(170, 600);
            this.lblEDRForum.Size = new System.Drawing.Size(150, 18);
            this.lblEDRForum.Text = "Forum";
            this.lblEDRForum.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            this.Controls.Add(this.lblEDRForum);
            // 
            // lblMainSite
            // 
            this.lblMainSite.Name = "lblMainSite";
            this.lblMainSite.Location = new System.Drawing.Point(333, 600);
            this.lblMainSite.Size = new System.Drawing.Size(150, 18);
            this.lblMainSite.Text = "Main Site";
            this.lblMainSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            this.Controls.Add(this.lblMainSite);
            // 
            // cboLanguages
            // 
            this.cboLanguages.Name = "cboLanguages";
            this.cboLanguages.Location = new System.Drawing.Point(7, 630);
            this.cboLanguages.Size = new System.Drawing.Size(150, 21);
            this.cboLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLanguages.Visible = false;
            this.Controls.Add(this.cboLanguages);
            // 
            // button1
            // 
            this.button1.Name = "button1";
            this.button1.Location = new System.Drawing.Point(170, 630);
            this.button1.Size = new System.Drawing.Size(100, 24);
            this.button1.Text = "Download On";
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.Controls.Add(this.button1);
            // 
            // button2
            // 
            this.button2.Name = "button2";
            this.button2.Location = new System.Drawing.Point(280, 630);
            this.button2.Size = new System.Drawing.Size(100, 24);
            this.button2.Text = "Download Off";
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            this.Controls.Add(this.button2);
            // 
            // lblState
            // 
            this.lblState.Name = "lblState";
            this.lblState.Location = new System.Drawing.Point(587, 630);
            this.lblState.Size = new System.Drawing.Size(30, 18);
            this.lblState.Click += new System.EventHandler(this.lblState_Click);
            this.Controls.Add(this.lblState);
            // 
            // portImages
            // 
            this.portImages = new System.Windows.Forms.PictureBox[12];
            for (int i = 0; i < this.portImages.Length; i++)
            {
                this.portImages[i] = new System.Windows.Forms.PictureBox();
                this.portImages[i].Name = "pbPort" + (i + 1);
                this.portImages[i].Location = new System.Drawing.Point(i < 6 ? 10 + (i / 3) * 55 : 490 + ((i - 6) / 3) * 55, 40 + (i % 3) * 60);
                this.portImages[i].Size = new System.Drawing.Size(50, 50);
                this.portImages[i].SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                this.portImages[i].ContextMenuStrip = this.cmsPortmMenus;
                this.pnAdvanced.Controls.Add(this.portImages[i]);
            }
            // 
            // cmsPortmMenus
            // 
            this.cmsPortmMenus.Name = "cmsPortmMenus";
            this.cmsPortmMenus.Opening += new System.ComponentModel.CancelEventHandler(this.cmsPortmMenus_Opening);
            this.cmsPortmMenus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miUpdateDevice, this.miBootload });
            this.miUpdateDevice.Name = "miUpdateDevice";
            this.miUpdateDevice.Text = global::elriLix.Properties.Resources.strUpdateDevice;
            this.miUpdateDevice.Click += new System.EventHandler(this.miUpdateDevice_Click);
            this.miBootload.Name = "miBootload";
            this.miBootload.Text = global::elriLix.Properties.Resources.strBootloadMode;
            this.miBootload.Click += new System.EventHandler(this.miBootload_Click);
            this.txtRobotname.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRobotname_KeyPress);
            this.txtRobotname.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtRobotname_KeyDown);
            this.pbBotName.Click += new System.EventHandler(this.pbBotName_Click);
            this.pbBrainIcon.Click += new System.EventHandler(this.pbBrainIcon_Click);
            // 
            // frmMiniMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(624, 660);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMiniMainForm";
            this.Text = "RenteRo Utility";
            this.pnAdvancedInfo.BringToFront();
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMiniMainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMainWindow_FormClosed);
            this.Load += new System.EventHandler(this.frmMiniMainForm_Load);
            this.Shown += new System.EventHandler(this.frmMiniMainForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pbBrainIcon;
        private System.Windows.Forms.Label lblRobotBrainName;
        private System.Windows.Forms.TextBox txtRobotname;
        private System.Windows.Forms.PictureBox pbBotName;
        private System.Windows.Forms.Label lblTetherRequired;
        private System.Windows.Forms.Panel pnMainPanel;
        private System.Windows.Forms.Label lblScreen;
        private System.Windows.Forms.PictureBox pbMainImage;
        private System.Windows.Forms.PictureBox pbLeftScreenShot;
        private System.Windows.Forms.PictureBox pbRightScreenShot;
        private System.Windows.Forms.Button cmdTextUI;
        private System.Windows.Forms.Button cmdGraphicalUI;
        private System.Windows.Forms.Button cmdMainButton;
        private System.Windows.Forms.Button cmdContinue;
        private elriLix.NewProgressBar progBrainUpdate;
        private System.Windows.Forms.Panel pnAdvanced;
        private System.Windows.Forms.Label lblAdvancedScreen;
        private System.Windows.Forms.PictureBox pbAdvBrain;
        private System.Windows.Forms.PictureBox pbController;
        private elriLix.NewProgressBar progAdvBrainUpdate;
        private System.Windows.Forms.Button cmdAdvMainButton;
        private System.Windows.Forms.Panel pnInfo;
        private System.Windows.Forms.Label lblInfo1;
        private System.Windows.Forms.Label lblInfo2;
        private elriLix.NewProgressBar progBar;
        private System.Windows.Forms.LinkLabel llReleaseNotes;
        private System.Windows.Forms.Button cmdAdvanced;
        private System.Windows.Forms.Button cmdInfoButton;
        private System.Windows.Forms.Panel pnAdvancedInfo;
        private System.Windows.Forms.Panel pnPublicBetas;
        private System.Windows.Forms.Label lblPublicBetas;
        private System.Windows.Forms.TableLayoutPanel tblPublicBetas;
        private System.Windows.Forms.Panel pnPrivateBetas;
        private System.Windows.Forms.Label lblPrivateBetas;
        private System.Windows.Forms.LinkLabel lblUnlock;
        private System.Windows.Forms.Panel pnPrivateBetaScroll;
        private System.Windows.Forms.TableLayoutPanel tblPrivateBetas;
        private System.Windows.Forms.Panel pnChooseOSFile;
        private System.Windows.Forms.TextBox txtRenteRoPath;
        private System.Windows.Forms.Button cmdBrowse;
        private System.Windows.Forms.CheckBox chkForceInstall;
        private System.Windows.Forms.Button cmdInstallRenteRo;
        private System.Windows.Forms.Button cmdAdvCancel;
        private System.Windows.Forms.Button cmdProxy;
        private System.Windows.Forms.LinkLabel llHelp;
        private System.Windows.Forms.LinkLabel lblIQForumlink;
        private System.Windows.Forms.LinkLabel lblEDRForum;
        private System.Windows.Forms.LinkLabel lblMainSite;
        private System.Windows.Forms.ComboBox cboLanguages;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.PictureBox[] portImages;
        private System.Windows.Forms.ContextMenuStrip cmsPortmMenus;
        private System.Windows.Forms.ToolStripMenuItem miUpdateDevice;
        private System.Windows.Forms.ToolStripMenuItem miBootload;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
