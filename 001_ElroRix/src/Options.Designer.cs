namespace ElroRix
{
    partial class Options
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
            this.frmRecipients = new System.Windows.Forms.GroupBox();
            this.dgvRecipients = new System.Windows.Forms.DataGridView();
            this.colRecipientName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEmailAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBCC = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ixsatoDataSet2 = new ElroRix.IXSATODataSet2();
            this.frmSettings = new System.Windows.Forms.GroupBox();
            this.lblCopySender = new System.Windows.Forms.Label();
            this.cmbCopySender = new System.Windows.Forms.ComboBox();
            this.lblEmailFormat = new System.Windows.Forms.Label();
            this.cmbEmailFormat = new System.Windows.Forms.ComboBox();
            this.chkPreviewFirst = new System.Windows.Forms.CheckBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.applicationBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.emailRecipientsTableAdapter = new ElroRix.IXSATODataSet2TableAdapters.EmailRecipientsTableAdapter();
            this.applicationTableAdapter = new ElroRix.IXSATODataSet2TableAdapters.ApplicationTableAdapter();
            this.tableAdapterManager = new ElroRix.IXSATODataSet2TableAdapters.TableAdapterManager();
            this.frmRecipients.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRecipients)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ixsatoDataSet2)).BeginInit();
            this.frmSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.applicationBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // frmRecipients
            // 
            this.frmRecipients.Controls.Add(this.dgvRecipients);
            this.frmRecipients.Location = new System.Drawing.Point(12, 12);
            this.frmRecipients.Name = "frmRecipients";
            this.frmRecipients.Size = new System.Drawing.Size(460, 200);
            this.frmRecipients.TabIndex = 0;
            this.frmRecipients.TabStop = false;
            this.frmRecipients.Text = "Additional Email Recipients";
            // 
            // dgvRecipients
            // 
            this.dgvRecipients.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colRecipientName,
            this.colEmailAddress,
            this.colBCC});
            this.dgvRecipients.Location = new System.Drawing.Point(6, 19);
            this.dgvRecipients.Name = "dgvRecipients";
            this.dgvRecipients.Size = new System.Drawing.Size(448, 175);
            this.dgvRecipients.TabIndex = 0;
            // 
            // colRecipientName
            // 
            this.colRecipientName.DataPropertyName = "RecipientName";
            this.colRecipientName.HeaderText = "Name";
            this.colRecipientName.Name = "colRecipientName";
            this.colRecipientName.Width = 150;
            // 
            // colEmailAddress
            // 
            this.colEmailAddress.DataPropertyName = "EmailAddress";
            this.colEmailAddress.HeaderText = "Email Address";
            this.colEmailAddress.Name = "colEmailAddress";
            this.colEmailAddress.Width = 180;
            // 
            // colBCC
            // 
            this.colBCC.DataPropertyName = "BCC";
            this.colBCC.HeaderText = "BCC";
            this.colBCC.Name = "colBCC";
            this.colBCC.Width = 50;
            // 
            // ixsatoDataSet2
            // 
            this.ixsatoDataSet2.DataSetName = "IXSATODataSet2";
            // 
            // frmSettings
            // 
            this.frmSettings.Controls.Add(this.lblCopySender);
            this.frmSettings.Controls.Add(this.cmbCopySender);
            this.frmSettings.Controls.Add(this.lblEmailFormat);
            this.frmSettings.Controls.Add(this.cmbEmailFormat);
            this.frmSettings.Controls.Add(this.chkPreviewFirst);
            this.frmSettings.Location = new System.Drawing.Point(12, 218);
            this.frmSettings.Name = "frmSettings";
            this.frmSettings.Size = new System.Drawing.Size(460, 105);
            this.frmSettings.TabIndex = 1;
            this.frmSettings.TabStop = false;
            this.frmSettings.Text = "Email Settings";
            // 
            // lblCopySender
            // 
            this.lblCopySender.AutoSize = true;
            this.lblCopySender.Location = new System.Drawing.Point(6, 22);
            this.lblCopySender.Name = "lblCopySender";
            this.lblCopySender.Size = new System.Drawing.Size(106, 13);
            this.lblCopySender.TabIndex = 0;
            this.lblCopySender.Text = "Copy the sender:";
            // 
            // cmbCopySender
            // 
            this.cmbCopySender.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCopySender.Location = new System.Drawing.Point(150, 19);
            this.cmbCopySender.Name = "cmbCopySender";
            this.cmbCopySender.Size = new System.Drawing.Size(300, 21);
            this.cmbCopySender.TabIndex = 1;
            // 
            // lblEmailFormat
            // 
            this.lblEmailFormat.AutoSize = true;
            this.lblEmailFormat.Location = new System.Drawing.Point(6, 49);
            this.lblEmailFormat.Name = "lblEmailFormat";
            this.lblEmailFormat.Size = new System.Drawing.Size(120, 13);
            this.lblEmailFormat.TabIndex = 2;
            this.lblEmailFormat.Text = "Default email format:";
            // 
            // cmbEmailFormat
            // 
            this.cmbEmailFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEmailFormat.Location = new System.Drawing.Point(150, 46);
            this.cmbEmailFormat.Name = "cmbEmailFormat";
            this.cmbEmailFormat.Size = new System.Drawing.Size(300, 21);
            this.cmbEmailFormat.TabIndex = 3;
            // 
            // chkPreviewFirst
            // 
            this.chkPreviewFirst.AutoSize = true;
            this.chkPreviewFirst.Location = new System.Drawing.Point(9, 76);
            this.chkPreviewFirst.Name = "chkPreviewFirst";
            this.chkPreviewFirst.Size = new System.Drawing.Size(300, 17);
            this.chkPreviewFirst.TabIndex = 4;
            this.chkPreviewFirst.Text = "Preview only the first employee report that has data";
            this.chkPreviewFirst.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(316, 333);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(397, 333);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // applicationBindingSource
            // 
            this.applicationBindingSource.DataMember = "Application";
            this.applicationBindingSource.DataSource = this.ixsatoDataSet2;
            // 
            // emailRecipientsTableAdapter
            // 
            this.emailRecipientsTableAdapter.ClearBeforeFill = true;
            // 
            // applicationTableAdapter
            // 
            this.applicationTableAdapter.ClearBeforeFill = true;
            // 
            // tableAdapterManager
            // 
            this.tableAdapterManager.ApplicationTableAdapter = this.applicationTableAdapter;
            this.tableAdapterManager.BackupDataSetBeforeUpdate = false;
            this.tableAdapterManager.EmailRecipientsTableAdapter = this.emailRecipientsTableAdapter;
            this.tableAdapterManager.UpdateOrder = ElroRix.IXSATODataSet2TableAdapters.TableAdapterManager.UpdateOrderOption.InsertUpdateDelete;
            // 
            // Options
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 368);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.frmSettings);
            this.Controls.Add(this.frmRecipients);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Options";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.Options_Load);
            this.frmRecipients.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvRecipients)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ixsatoDataSet2)).EndInit();
            this.frmSettings.ResumeLayout(false);
            this.frmSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.applicationBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox frmRecipients;
        private System.Windows.Forms.DataGridView dgvRecipients;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRecipientName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEmailAddress;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colBCC;
        private ElroRix.IXSATODataSet2 ixsatoDataSet2;
        private System.Windows.Forms.GroupBox frmSettings;
        private System.Windows.Forms.Label lblCopySender;
        private System.Windows.Forms.ComboBox cmbCopySender;
        private System.Windows.Forms.Label lblEmailFormat;
        private System.Windows.Forms.ComboBox cmbEmailFormat;
        private System.Windows.Forms.CheckBox chkPreviewFirst;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.BindingSource applicationBindingSource;
        private ElroRix.IXSATODataSet2TableAdapters.EmailRecipientsTableAdapter emailRecipientsTableAdapter;
        private ElroRix.IXSATODataSet2TableAdapters.ApplicationTableAdapter applicationTableAdapter;
        private ElroRix.IXSATODataSet2TableAdapters.TableAdapterManager tableAdapterManager;
    }
}
