namespace ElroRix
{
    partial class AccountSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountSettings));
            this.tcAccounts = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbDefault = new System.Windows.Forms.ComboBox();
            this.txtFrom = new System.Windows.Forms.TextBox();
            this.applicationBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ixsatoDataSet2 = new ElroRix.IXSATODataSet2();
            this.label5 = new System.Windows.Forms.Label();
            this.tabGmail = new System.Windows.Forms.TabPage();
            this.txtGmailPassword = new System.Windows.Forms.TextBox();
            this.txtGmailAddress = new System.Windows.Forms.TextBox();
            this.lblGmailPassword = new System.Windows.Forms.Label();
            this.lblGmailAddress = new System.Windows.Forms.Label();
            this.tabHotmail = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.txtHotmailPWD = new System.Windows.Forms.TextBox();
            this.txtHotmailAccount = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tabYahoo = new System.Windows.Forms.TabPage();
            this.chkPlus = new System.Windows.Forms.CheckBox();
            this.txtYahooPWD = new System.Windows.Forms.TextBox();
            this.txtYahooAccount = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblYahooAccount = new System.Windows.Forms.Label();
            this.cmdClose = new System.Windows.Forms.Button();
            this.applicationTableAdapter = new ElroRix.IXSATODataSet2TableAdapters.ApplicationTableAdapter();
            this.tableAdapterManager = new ElroRix.IXSATODataSet2TableAdapters.TableAdapterManager();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.miFile = new System.Windows.Forms.ToolStripMenuItem();
            this.miClose = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelpAccountSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.tcAccounts.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.applicationBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ixsatoDataSet2)).BeginInit();
            this.tabGmail.SuspendLayout();
            this.tabHotmail.SuspendLayout();
            this.tabYahoo.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcAccounts
            // 
            this.tcAccounts.Controls.Add(this.tabGeneral);
            this.tcAccounts.Controls.Add(this.tabGmail);
            this.tcAccounts.Controls.Add(this.tabHotmail);
            this.tcAccounts.Controls.Add(this.tabYahoo);
            this.tcAccounts.Location = new System.Drawing.Point(2, 23);
            this.tcAccounts.Name = "tcAccounts";
            this.tcAccounts.SelectedIndex = 0;
            this.tcAccounts.Size = new System.Drawing.Size(536, 204);
            this.tcAccounts.TabIndex = 0;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.label6);
            this.tabGeneral.Controls.Add(this.cmbDefault);
            this.tabGeneral.Controls.Add(this.txtFrom);
            this.tabGeneral.Controls.Add(this.label5);
            this.tabGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabGeneral.Size = new System.Drawing.Size(528, 178);
            this.tabGeneral.TabIndex = 3;
            this.tabGeneral.Text = "General";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(63, 67);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(112, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Default Email Account";
            // 
            // cmbDefault
            // 
            this.cmbDefault.FormattingEnabled = true;
            this.cmbDefault.Items.AddRange(new object[] {
            "Gmail",
            "Hotmail",
            "Yahoo! Mail"});
            this.cmbDefault.Location = new System.Drawing.Point(189, 67);
            this.cmbDefault.Name = "cmbDefault";
            this.cmbDefault.Size = new System.Drawing.Size(192, 21);
            this.cmbDefault.TabIndex = 5;
            // 
            // txtFrom
            // 
            this.txtFrom.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.applicationBindingSource, "FromName", true));
            this.txtFrom.Location = new System.Drawing.Point(189, 30);
            this.txtFrom.Name = "txtFrom";
            this.txtFrom.Size = new System.Drawing.Size(319, 20);
            this.txtFrom.TabIndex = 4;
            // 
            // applicationBindingSource
            // 
            this.applicationBindingSource.DataMember = "Application";
            this.applicationBindingSource.DataSource = this.ixsatoDataSet2;
            // 
            // ixsatoDataSet2
            // 
            this.ixsatoDataSet2.DataSetName = "IXSATODataSet2";
            this.ixsatoDataSet2.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(2, 30);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(176, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "Name to Appear on Email From Line";
            // 
            // tabGmail
            // 
            this.tabGmail.Controls.Add(this.txtGmailPassword);
            this.tabGmail.Controls.Add(this.txtGmailAddress);
            this.tabGmail.Controls.Add(this.lblGmailPassword);
            this.tabGmail.Controls.Add(this.lblGmailAddress);
            this.tabGmail.Location = new System.Drawing.Point(4, 22);
            this.tabGmail.Name = "tabGmail";
            this.tabGmail.Padding = new System.Windows.Forms.Padding(3);
            this.tabGmail.Size = new System.Drawing.Size(528, 178);
            this.tabGmail.TabIndex = 0;
            this.tabGmail.Text = "GMail";
            this.tabGmail.UseVisualStyleBackColor = true;
            // 
            // txtGmailPassword
            // 
            this.txtGmailPassword.Location = new System.Drawing.Point(165, 69);
            this.txtGmailPassword.Name = "txtGmailPassword";
            this.txtGmailPassword.PasswordChar = '•';
            this.txtGmailPassword.Size = new System.Drawing.Size(346, 20);
            this.txtGmailPassword.TabIndex = 3;
            // 
            // txtGmailAddress
            // 
            this.txtGmailAddress.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.applicationBindingSource, "GmailAccount", true));
            this.txtGmailAddress.Location = new System.Drawing.Point(165, 31);
            this.txtGmailAddress.Name = "txtGmailAddress";
            this.txtGmailAddress.Size = new System.Drawing.Size(346, 20);
            this.txtGmailAddress.TabIndex = 2;
            // 
            // lblGmailPassword
            // 
            this.lblGmailPassword.AutoSize = true;
            this.lblGmailPassword.Location = new System.Drawing.Point(41, 69);
            this.lblGmailPassword.Name = "lblGmailPassword";
            this.lblGmailPassword.Size = new System.Drawing.Size(110, 13);
            this.lblGmailPassword.TabIndex = 1;
            this.lblGmailPassword.Text = "Gmail Email Password";
            // 
            // lblGmailAddress
            // 
            this.lblGmailAddress.AutoSize = true;
            this.lblGmailAddress.Location = new System.Drawing.Point(30, 31);
            this.lblGmailAddress.Name = "lblGmailAddress";
            this.lblGmailAddress.Size = new System.Drawing.Size(121, 13);
            this.lblGmailAddress.TabIndex = 0;
            this.lblGmailAddress.Text = "Full Gmail Email Address";
            // 
            // tabHotmail
            // 
            this.tabHotmail.Controls.Add(this.label4);
            this.tabHotmail.Controls.Add(this.txtHotmailPWD);
            this.tabHotmail.Controls.Add(this.txtHotmailAccount);
            this.tabHotmail.Controls.Add(this.label1);
            this.tabHotmail.Controls.Add(this.label2);
            this.tabHotmail.Location = new System.Drawing.Point(4, 22);
            this.tabHotmail.Name = "tabHotmail";
            this.tabHotmail.Padding = new System.Windows.Forms.Padding(3);
            this.tabHotmail.Size = new System.Drawing.Size(528, 178);
            this.tabHotmail.TabIndex = 1;
            this.tabHotmail.Text = "Hotmail";
            this.tabHotmail.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 157);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(422, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "*May be your Hotmail email address, depending how your Hotmail account is configu" +
                "red.";
            // 
            // txtHotmailPWD
            // 
            this.txtHotmailPWD.Location = new System.Drawing.Point(165, 69);
            this.txtHotmailPWD.Name = "txtHotmailPWD";
            this.txtHotmailPWD.PasswordChar = '•';
            this.txtHotmailPWD.Size = new System.Drawing.Size(346, 20);
            this.txtHotmailPWD.TabIndex = 7;
            // 
            // txtHotmailAccount
            // 
            this.txtHotmailAccount.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.applicationBindingSource, "HotmailAccount", true));
            this.txtHotmailAccount.Location = new System.Drawing.Point(165, 31);
            this.txtHotmailAccount.Name = "txtHotmailAccount";
            this.txtHotmailAccount.Size = new System.Drawing.Size(346, 20);
            this.txtHotmailAccount.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(31, 69);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Windows Live Password";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(147, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "*Windows Live Email Address";
            // 
            // tabYahoo
            // 
            this.tabYahoo.Controls.Add(this.chkPlus);
            this.tabYahoo.Controls.Add(this.txtYahooPWD);
            this.tabYahoo.Controls.Add(this.txtYahooAccount);
            this.tabYahoo.Controls.Add(this.label3);
            this.tabYahoo.Controls.Add(this.lblYahooAccount);
            this.tabYahoo.Location = new System.Drawing.Point(4, 22);
            this.tabYahoo.Name = "tabYahoo";
            this.tabYahoo.Size = new System.Drawing.Size(528, 178);
            this.tabYahoo.TabIndex = 2;
            this.tabYahoo.Text = "Yahoo!";
            this.tabYahoo.UseVisualStyleBackColor = true;
            // 
            // chkPlus
            // 
            this.chkPlus.AutoSize = true;
            this.chkPlus.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkPlus.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.applicationBindingSource, "IsYahooPlus", true));
            this.chkPlus.Location = new System.Drawing.Point(10, 104);
            this.chkPlus.Name = "chkPlus";
            this.chkPlus.Size = new System.Drawing.Size(168, 17);
            this.chkPlus.TabIndex = 8;
            this.chkPlus.Text = "This is a Yahoo! Plus Account";
            this.chkPlus.UseVisualStyleBackColor = true;
            // 
            // txtYahooPWD
            // 
            this.txtYahooPWD.Location = new System.Drawing.Point(165, 69);
            this.txtYahooPWD.Name = "txtYahooPWD";
            this.txtYahooPWD.PasswordChar = '•';
            this.txtYahooPWD.Size = new System.Drawing.Size(346, 20);
            this.txtYahooPWD.TabIndex = 7;
            // 
            // txtYahooAccount
            // 
            this.txtYahooAccount.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.applicationBindingSource, "YahooAccount", true));
            this.txtYahooAccount.Location = new System.Drawing.Point(165, 31);
            this.txtYahooAccount.Name = "txtYahooAccount";
            this.txtYahooAccount.Size = new System.Drawing.Size(346, 20);
            this.txtYahooAccount.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(36, 70);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(118, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Yahoo! Email Password";
            // 
            // lblYahooAccount
            // 
            this.lblYahooAccount.AutoSize = true;
            this.lblYahooAccount.Location = new System.Drawing.Point(25, 31);
            this.lblYahooAccount.Name = "lblYahooAccount";
            this.lblYahooAccount.Size = new System.Drawing.Size(129, 13);
            this.lblYahooAccount.TabIndex = 4;
            this.lblYahooAccount.Text = "Full Yahoo! Email Address";
            // 
            // cmdClose
            // 
            this.cmdClose.Location = new System.Drawing.Point(366, 236);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 23);
            this.cmdClose.TabIndex = 1;
            this.cmdClose.Text = "OK";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // applicationTableAdapter
            // 
            this.applicationTableAdapter.ClearBeforeFill = true;
            // 
            // tableAdapterManager
            // 
            this.tableAdapterManager.ApplicationTableAdapter = this.applicationTableAdapter;
            this.tableAdapterManager.BackupDataSetBeforeUpdate = false;
            this.tableAdapterManager.EmailRecipientsTableAdapter = null;
            this.tableAdapterManager.UpdateOrder = ElroRix.IXSATODataSet2TableAdapters.TableAdapterManager.UpdateOrderOption.InsertUpdateDelete;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFile,
            this.miHelp});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(538, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // miFile
            // 
            this.miFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miClose});
            this.miFile.Name = "miFile";
            this.miFile.Size = new System.Drawing.Size(37, 20);
            this.miFile.Text = "File";
            // 
            // miClose
            // 
            this.miClose.Name = "miClose";
            this.miClose.Size = new System.Drawing.Size(103, 22);
            this.miClose.Text = "Close";
            this.miClose.Click += new System.EventHandler(this.miClose_Click);
            // 
            // miHelp
            // 
            this.miHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miHelpAccountSettings});
            this.miHelp.Name = "miHelp";
            this.miHelp.Size = new System.Drawing.Size(44, 20);
            this.miHelp.Text = "Help";
            // 
            // miHelpAccountSettings
            // 
            this.miHelpAccountSettings.Name = "miHelpAccountSettings";
            this.miHelpAccountSettings.Size = new System.Drawing.Size(201, 22);
            this.miHelpAccountSettings.Text = "Show Help on this Form";
            this.miHelpAccountSettings.Click += new System.EventHandler(this.miHelpAccountSettings_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(453, 236);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // AccountSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(538, 270);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.tcAccounts);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "AccountSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Email Account Settings";
            this.Load += new System.EventHandler(this.AccountSettings_Load);
            this.tcAccounts.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.applicationBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ixsatoDataSet2)).EndInit();
            this.tabGmail.ResumeLayout(false);
            this.tabGmail.PerformLayout();
            this.tabHotmail.ResumeLayout(false);
            this.tabHotmail.PerformLayout();
            this.tabYahoo.ResumeLayout(false);
            this.tabYahoo.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tcAccounts;
        private System.Windows.Forms.TabPage tabGmail;
        private System.Windows.Forms.TabPage tabHotmail;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.TextBox txtGmailPassword;
        private System.Windows.Forms.TextBox txtGmailAddress;
        private System.Windows.Forms.Label lblGmailPassword;
        private System.Windows.Forms.Label lblGmailAddress;
        private System.Windows.Forms.TabPage tabYahoo;
        private System.Windows.Forms.TextBox txtHotmailPWD;
        private System.Windows.Forms.TextBox txtHotmailAccount;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtYahooPWD;
        private System.Windows.Forms.TextBox txtYahooAccount;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblYahooAccount;
        private IXSATODataSet2 ixsatoDataSet2;
        private System.Windows.Forms.BindingSource applicationBindingSource;
        private IXSATODataSet2TableAdapters.ApplicationTableAdapter applicationTableAdapter;
        private IXSATODataSet2TableAdapters.TableAdapterManager tableAdapterManager;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbDefault;
        private System.Windows.Forms.TextBox txtFrom;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chkPlus;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem miFile;
        private System.Windows.Forms.ToolStripMenuItem miClose;
        private System.Windows.Forms.ToolStripMenuItem miHelp;
        private System.Windows.Forms.ToolStripMenuItem miHelpAccountSettings;
        private System.Windows.Forms.Button cmdCancel;
    }
}
