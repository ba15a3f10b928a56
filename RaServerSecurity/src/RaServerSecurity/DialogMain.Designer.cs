using System.Drawing;
using System.Windows.Forms;

namespace RaServerSecurity
{
    partial class DialogMain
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogMain));
            this.btnAdd = new System.Windows.Forms.Button();
            this.menuStripTop = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBoxDcom = new System.Windows.Forms.GroupBox();
            this.rbtnDomain = new System.Windows.Forms.RadioButton();
            this.rbtnManual = new System.Windows.Forms.RadioButton();
            this.rbtnWorkgroup = new System.Windows.Forms.RadioButton();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.cboDomain = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabConnection = new System.Windows.Forms.TabControl();
            this.tabRPC = new System.Windows.Forms.TabPage();
            this.groupBoxGRpc = new System.Windows.Forms.GroupBox();
            this.chkAllowLocal = new System.Windows.Forms.CheckBox();
            this.chkAllowRemote = new System.Windows.Forms.CheckBox();
            this.lblPortRemote = new System.Windows.Forms.Label();
            this.txtPortRemote = new System.Windows.Forms.TextBox();
            this.lblPortLocal = new System.Windows.Forms.Label();
            this.txtPortLocal = new System.Windows.Forms.TextBox();
            this.tabDCOM = new System.Windows.Forms.TabPage();
            this.lblAllowed = new System.Windows.Forms.Label();
            this.lblDomainCombo = new System.Windows.Forms.Label();
            this.lstAllowed = new IconListBox();
            this.imgIcons = new System.Windows.Forms.ImageList(this.components);
            this.lstAccounts = new IconListBox();
            this.lblServiceInfo = new System.Windows.Forms.Label();
            this.menuStripTop.SuspendLayout();
            this.groupBoxDcom.SuspendLayout();
            this.tabConnection.SuspendLayout();
            this.tabRPC.SuspendLayout();
            this.groupBoxGRpc.SuspendLayout();
            this.tabDCOM.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(330, 247);
            this.btnAdd.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 27);
            this.btnAdd.TabIndex = 10;
            this.btnAdd.Text = "Add >";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // menuStripTop
            // 
            this.menuStripTop.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStripTop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuHelp});
            this.menuStripTop.Location = new System.Drawing.Point(0, 0);
            this.menuStripTop.Name = "menuStripTop";
            this.menuStripTop.Padding = new System.Windows.Forms.Padding(4, 2, 0, 2);
            this.menuStripTop.Size = new System.Drawing.Size(772, 24);
            this.menuStripTop.TabIndex = 1;
            this.menuStripTop.Text = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(37, 20);
            this.mnuFile.Text = "File";
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Size = new System.Drawing.Size(92, 22);
            this.mnuExit.Text = "Exit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAbout});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(44, 20);
            this.mnuHelp.Text = "Help";
            // 
            // mnuAbout
            // 
            this.mnuAbout.Name = "mnuAbout";
            this.mnuAbout.Size = new System.Drawing.Size(187, 22);
            this.mnuAbout.Text = "About Server Security";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // groupBoxDcom
            // 
            this.groupBoxDcom.Controls.Add(this.rbtnDomain);
            this.groupBoxDcom.Controls.Add(this.rbtnManual);
            this.groupBoxDcom.Controls.Add(this.rbtnWorkgroup);
            this.groupBoxDcom.Location = new System.Drawing.Point(12, 12);
            this.groupBoxDcom.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBoxDcom.Name = "groupBoxDcom";
            this.groupBoxDcom.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBoxDcom.Size = new System.Drawing.Size(388, 133);
            this.groupBoxDcom.TabIndex = 2;
            this.groupBoxDcom.TabStop = false;
            this.groupBoxDcom.Text = "DCOM Security";
            // 
            // rbtnDomain
            // 
            this.rbtnDomain.AutoSize = true;
            this.rbtnDomain.Location = new System.Drawing.Point(22, 91);
            this.rbtnDomain.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.rbtnDomain.Name = "rbtnDomain";
            this.rbtnDomain.Size = new System.Drawing.Size(150, 17);
            this.rbtnDomain.TabIndex = 7;
            this.rbtnDomain.TabStop = true;
            this.rbtnDomain.Text = "Domain (User and Groups)";
            this.rbtnDomain.UseVisualStyleBackColor = true;
            this.rbtnDomain.CheckedChanged += new System.EventHandler(this.rbtnDomain_CheckedChanged);
            // 
            // rbtnManual
            // 
            this.rbtnManual.AutoSize = true;
            this.rbtnManual.Location = new System.Drawing.Point(22, 61);
            this.rbtnManual.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.rbtnManual.Name = "rbtnManual";
            this.rbtnManual.Size = new System.Drawing.Size(130, 17);
            this.rbtnManual.TabIndex = 6;
            this.rbtnManual.TabStop = true;
            this.rbtnManual.Text = "Manual (DCOMCNFG)";
            this.rbtnManual.UseVisualStyleBackColor = true;
            this.rbtnManual.CheckedChanged += new System.EventHandler(this.rbtnManual_CheckedChanged);
            // 
            // rbtnWorkgroup
            // 
            this.rbtnWorkgroup.AutoSize = true;
            this.rbtnWorkgroup.Location = new System.Drawing.Point(22, 30);
            this.rbtnWorkgroup.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.rbtnWorkgroup.Name = "rbtnWorkgroup";
            this.rbtnWorkgroup.Size = new System.Drawing.Size(142, 17);
            this.rbtnWorkgroup.TabIndex = 5;
            this.rbtnWorkgroup.TabStop = true;
            this.rbtnWorkgroup.Text = "Workgroup (Anonymous)";
            this.rbtnWorkgroup.UseVisualStyleBackColor = true;
            this.rbtnWorkgroup.CheckedChanged += new System.EventHandler(this.rbtnWorkgroup_CheckedChanged);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(330, 305);
            this.btnRemove.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(90, 27);
            this.btnRemove.TabIndex = 11;
            this.btnRemove.Text = "< Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(590, 456);
            this.btnSave.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(82, 27);
            this.btnSave.TabIndex = 13;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // cboDomain
            // 
            this.cboDomain.FormattingEnabled = true;
            this.cboDomain.Location = new System.Drawing.Point(181, 157);
            this.cboDomain.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cboDomain.Name = "cboDomain";
            this.cboDomain.Size = new System.Drawing.Size(141, 21);
            this.cboDomain.TabIndex = 8;
            this.cboDomain.SelectedIndexChanged += new System.EventHandler(this.cboDomain_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(685, 456);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(76, 27);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tabConnection
            // 
            this.tabConnection.Controls.Add(this.tabRPC);
            this.tabConnection.Controls.Add(this.tabDCOM);
            this.tabConnection.Location = new System.Drawing.Point(9, 25);
            this.tabConnection.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabConnection.Name = "tabConnection";
            this.tabConnection.SelectedIndex = 0;
            this.tabConnection.Size = new System.Drawing.Size(755, 425);
            this.tabConnection.TabIndex = 0;
            this.tabConnection.SelectedIndexChanged += new System.EventHandler(this.tabConnection_SelectedIndexChanged);
            // 
            // tabRPC
            // 
            this.tabRPC.Controls.Add(this.groupBoxGRpc);
            this.tabRPC.Location = new System.Drawing.Point(4, 22);
            this.tabRPC.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabRPC.Name = "tabRPC";
            this.tabRPC.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabRPC.Size = new System.Drawing.Size(747, 399);
            this.tabRPC.TabIndex = 0;
            this.tabRPC.Text = "RPC";
            this.tabRPC.UseVisualStyleBackColor = true;
            // 
            // groupBoxGRpc
            // 
            this.groupBoxGRpc.Controls.Add(this.chkAllowLocal);
            this.groupBoxGRpc.Controls.Add(this.chkAllowRemote);
            this.groupBoxGRpc.Controls.Add(this.lblPortRemote);
            this.groupBoxGRpc.Controls.Add(this.txtPortRemote);
            this.groupBoxGRpc.Controls.Add(this.lblPortLocal);
            this.groupBoxGRpc.Controls.Add(this.txtPortLocal);
            this.groupBoxGRpc.Location = new System.Drawing.Point(12, 12);
            this.groupBoxGRpc.Name = "groupBoxGRpc";
            this.groupBoxGRpc.Size = new System.Drawing.Size(723, 194);
            this.groupBoxGRpc.TabIndex = 0;
            this.groupBoxGRpc.TabStop = false;
            this.groupBoxGRpc.Text = "RPC Properties";
            // 
            // chkAllowLocal
            // 
            this.chkAllowLocal.AutoSize = true;
            this.chkAllowLocal.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAllowLocal.Checked = true;
            this.chkAllowLocal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAllowLocal.Enabled = false;
            this.chkAllowLocal.Location = new System.Drawing.Point(25, 35);
            this.chkAllowLocal.Name = "chkAllowLocal";
            this.chkAllowLocal.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkAllowLocal.Size = new System.Drawing.Size(137, 17);
            this.chkAllowLocal.TabIndex = 1;
            this.chkAllowLocal.Text = "Allow local connections";
            this.chkAllowLocal.UseVisualStyleBackColor = true;
            this.chkAllowLocal.CheckedChanged += new System.EventHandler(this.chkAllowLocal_CheckedChanged);
            // 
            // chkAllowRemote
            // 
            this.chkAllowRemote.AutoSize = true;
            this.chkAllowRemote.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAllowRemote.Location = new System.Drawing.Point(25, 109);
            this.chkAllowRemote.Name = "chkAllowRemote";
            this.chkAllowRemote.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkAllowRemote.Size = new System.Drawing.Size(147, 17);
            this.chkAllowRemote.TabIndex = 3;
            this.chkAllowRemote.Text = "Allow remote connections";
            this.chkAllowRemote.UseVisualStyleBackColor = true;
            this.chkAllowRemote.CheckedChanged += new System.EventHandler(this.chkAllowRemote_CheckedChanged);
            // 
            // lblPortRemote
            // 
            this.lblPortRemote.AutoSize = true;
            this.lblPortRemote.Location = new System.Drawing.Point(37, 129);
            this.lblPortRemote.Name = "lblPortRemote";
            this.lblPortRemote.Size = new System.Drawing.Size(125, 13);
            this.lblPortRemote.TabIndex = 6;
            this.lblPortRemote.Text = "Remote TCP Port server:";
            // 
            // txtPortRemote
            // 
            this.txtPortRemote.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPortRemote.Location = new System.Drawing.Point(40, 145);
            this.txtPortRemote.Name = "txtPortRemote";
            this.txtPortRemote.Size = new System.Drawing.Size(70, 20);
            this.txtPortRemote.TabIndex = 4;
            this.txtPortRemote.Text = "5321";
            this.txtPortRemote.TextChanged += new System.EventHandler(this.txtPortRemote_TextChanged);
            // 
            // lblPortLocal
            // 
            this.lblPortLocal.AutoSize = true;
            this.lblPortLocal.Location = new System.Drawing.Point(37, 55);
            this.lblPortLocal.Name = "lblPortLocal";
            this.lblPortLocal.Size = new System.Drawing.Size(114, 13);
            this.lblPortLocal.TabIndex = 4;
            this.lblPortLocal.Text = "Local TCP Port server:";
            // 
            // txtPortLocal
            // 
            this.txtPortLocal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPortLocal.Location = new System.Drawing.Point(40, 71);
            this.txtPortLocal.Name = "txtPortLocal";
            this.txtPortLocal.Size = new System.Drawing.Size(70, 20);
            this.txtPortLocal.TabIndex = 2;
            this.txtPortLocal.Text = "5320";
            this.txtPortLocal.TextChanged += new System.EventHandler(this.txtPortLocal_TextChanged);
            // 
            // tabDCOM
            // 
            this.tabDCOM.Controls.Add(this.lblAllowed);
            this.tabDCOM.Controls.Add(this.lblDomainCombo);
            this.tabDCOM.Controls.Add(this.btnAdd);
            this.tabDCOM.Controls.Add(this.cboDomain);
            this.tabDCOM.Controls.Add(this.groupBoxDcom);
            this.tabDCOM.Controls.Add(this.btnRemove);
            this.tabDCOM.Controls.Add(this.lstAllowed);
            this.tabDCOM.Controls.Add(this.lstAccounts);
            this.tabDCOM.Location = new System.Drawing.Point(4, 22);
            this.tabDCOM.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabDCOM.Name = "tabDCOM";
            this.tabDCOM.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabDCOM.Size = new System.Drawing.Size(747, 399);
            this.tabDCOM.TabIndex = 1;
            this.tabDCOM.Text = "DCOM";
            this.tabDCOM.UseVisualStyleBackColor = true;
            // 
            // lblAllowed
            // 
            this.lblAllowed.AutoSize = true;
            this.lblAllowed.Location = new System.Drawing.Point(428, 160);
            this.lblAllowed.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblAllowed.Name = "lblAllowed";
            this.lblAllowed.Size = new System.Drawing.Size(54, 13);
            this.lblAllowed.TabIndex = 10;
            this.lblAllowed.Text = "lblAllowed";
            // 
            // lblDomainCombo
            // 
            this.lblDomainCombo.AutoSize = true;
            this.lblDomainCombo.Location = new System.Drawing.Point(12, 160);
            this.lblDomainCombo.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDomainCombo.Name = "lblDomainCombo";
            this.lblDomainCombo.Size = new System.Drawing.Size(86, 13);
            this.lblDomainCombo.TabIndex = 9;
            this.lblDomainCombo.Text = "lblDomainCombo";
            // 
            // lstAllowed
            // 
            this.lstAllowed.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstAllowed.FormattingEnabled = true;
            this.lstAllowed.ImageList = this.imgIcons;
            this.lstAllowed.ItemHeight = 16;
            this.lstAllowed.Items.AddRange(new object[] {
            "Allowed"});
            this.lstAllowed.Location = new System.Drawing.Point(428, 192);
            this.lstAllowed.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.lstAllowed.Name = "lstAllowed";
            this.lstAllowed.Size = new System.Drawing.Size(310, 180);
            this.lstAllowed.TabIndex = 12;
            // 
            // imgIcons
            // 
            this.imgIcons.Images.Add((System.Drawing.Image)(resources.GetObject("imgIcons.index-0.png")));
            this.imgIcons.Images.Add((System.Drawing.Image)(resources.GetObject("imgIcons.group.png")));
            this.imgIcons.Images.Add((System.Drawing.Image)(resources.GetObject("imgIcons.user.png")));
            this.imgIcons.Images.Add((System.Drawing.Image)(resources.GetObject("imgIcons.everyone.png")));
            this.imgIcons.Images.Add((System.Drawing.Image)(resources.GetObject("imgIcons.interactive.png")));
            this.imgIcons.Images.Add((System.Drawing.Image)(resources.GetObject("imgIcons.network.png")));
            this.imgIcons.Images.Add((System.Drawing.Image)(resources.GetObject("imgIcons.restricted.png")));
            this.imgIcons.Images.Add((System.Drawing.Image)(resources.GetObject("imgIcons.system.png")));
            this.imgIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imgIcons.Images.SetKeyName(0, "index-0.png");
            this.imgIcons.Images.SetKeyName(1, "group.png");
            this.imgIcons.Images.SetKeyName(2, "user.png");
            this.imgIcons.Images.SetKeyName(3, "everyone.png");
            this.imgIcons.Images.SetKeyName(4, "interactive.png");
            this.imgIcons.Images.SetKeyName(5, "network.png");
            this.imgIcons.Images.SetKeyName(6, "restricted.png");
            this.imgIcons.Images.SetKeyName(7, "system.png");
            // 
            // lstAccounts
            // 
            this.lstAccounts.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstAccounts.FormattingEnabled = true;
            this.lstAccounts.ImageList = this.imgIcons;
            this.lstAccounts.ItemHeight = 16;
            this.lstAccounts.Items.AddRange(new object[] {
            "Account"});
            this.lstAccounts.Location = new System.Drawing.Point(12, 192);
            this.lstAccounts.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.lstAccounts.Name = "lstAccounts";
            this.lstAccounts.Size = new System.Drawing.Size(310, 180);
            this.lstAccounts.TabIndex = 9;
            // 
            // lblServiceInfo
            // 
            this.lblServiceInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServiceInfo.Location = new System.Drawing.Point(13, 460);
            this.lblServiceInfo.Name = "lblServiceInfo";
            this.lblServiceInfo.Size = new System.Drawing.Size(572, 20);
            this.lblServiceInfo.TabIndex = 11;
            this.lblServiceInfo.Text = "Information";
            this.lblServiceInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblServiceInfo.Visible = false;
            // 
            // DialogMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(772, 489);
            this.Controls.Add(this.lblServiceInfo);
            this.Controls.Add(this.tabConnection);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.menuStripTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStripTop;
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "R-CARD M5 Server Security";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DialogMain_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DialogMain_HelpRequested);
            this.menuStripTop.ResumeLayout(false);
            this.menuStripTop.PerformLayout();
            this.groupBoxDcom.ResumeLayout(false);
            this.groupBoxDcom.PerformLayout();
            this.tabConnection.ResumeLayout(false);
            this.tabRPC.ResumeLayout(false);
            this.groupBoxGRpc.ResumeLayout(false);
            this.groupBoxGRpc.PerformLayout();
            this.tabDCOM.ResumeLayout(false);
            this.tabDCOM.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button btnAdd;
        private MenuStrip menuStripTop;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuHelp;
        private ToolStripMenuItem mnuAbout;
        private ToolStripMenuItem mnuExit;
        private GroupBox groupBoxDcom;
        private RadioButton rbtnWorkgroup;
        private RadioButton rbtnDomain;
        private RadioButton rbtnManual;
        private IconListBox lstAccounts;
        private IconListBox lstAllowed;
        private Button btnRemove;
        private Button btnSave;
        private ComboBox cboDomain;
        private Button btnCancel;
        private TabControl tabConnection;
        private TabPage tabRPC;
        private TabPage tabDCOM;
        private Label lblDomainCombo;
        private Label lblAllowed;
        private ImageList imgIcons;
        private GroupBox groupBoxGRpc;
        private Label lblPortLocal;
        private TextBox txtPortLocal;
        private CheckBox chkAllowRemote;
        private Label lblPortRemote;
        private TextBox txtPortRemote;
        private CheckBox chkAllowLocal;
        private Label lblServiceInfo;
    }
}
