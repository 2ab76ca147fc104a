using System.Windows.Forms;

namespace ElroRix
{
    partial class EmailReport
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailReport));
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.miFile = new System.Windows.Forms.ToolStripMenuItem();
            this.miExit = new System.Windows.Forms.ToolStripMenuItem();
            this.miTools = new System.Windows.Forms.ToolStripMenuItem();
            this.miEmailAccounts = new System.Windows.Forms.ToolStripMenuItem();
            this.miOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.miSort = new System.Windows.Forms.ToolStripMenuItem();
            this.miLastName = new System.Windows.Forms.ToolStripMenuItem();
            this.miStartTime = new System.Windows.Forms.ToolStripMenuItem();
            this.miAssignment = new System.Windows.Forms.ToolStripMenuItem();
            this.miLaborType = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.miERHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.lstDepts = new System.Windows.Forms.ListBox();
            this.lstEmployees = new System.Windows.Forms.ListBox();
            this.cmbReports = new System.Windows.Forms.ComboBox();
            this.cmdClose = new System.Windows.Forms.Button();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.chkReview = new System.Windows.Forms.CheckBox();
            this.frmReport = new System.Windows.Forms.GroupBox();
            this.frmSchedules = new System.Windows.Forms.GroupBox();
            this.chkAll = new System.Windows.Forms.CheckBox();
            this.frmDates = new System.Windows.Forms.GroupBox();
            this.chkAssignments = new System.Windows.Forms.CheckBox();
            this.clbAssignments = new System.Windows.Forms.CheckedListBox();
            this.frmOptions = new System.Windows.Forms.GroupBox();
            this.lblAccount = new System.Windows.Forms.Label();
            this.cmbAccount = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbExportFormat = new System.Windows.Forms.ComboBox();
            this.cmdSend = new System.Windows.Forms.Button();
            this.bwDepts = new System.ComponentModel.BackgroundWorker();
            this.bwEmployees = new System.ComponentModel.BackgroundWorker();
            this.cmdTest = new System.Windows.Forms.Button();
            this.frmDistribution = new System.Windows.Forms.GroupBox();
            this.clbEmployeeRecipients = new System.Windows.Forms.CheckedListBox();
            this.cmbEmployeeRecipients = new System.Windows.Forms.ComboBox();
            this.clbRecipients = new System.Windows.Forms.CheckedListBox();
            this.chkAdditionalRecipients = new System.Windows.Forms.CheckBox();
            this.cmdPreview = new System.Windows.Forms.Button();
            this.ixsatoDataSet2 = new ElroRix.IXSATODataSet2();
            this.emailRecipientsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.emailRecipientsTableAdapter = new ElroRix.IXSATODataSet2TableAdapters.EmailRecipientsTableAdapter();
            this.assignmentsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.assignmentsTableAdapter = new ElroRix.IXSATODataSet2TableAdapters.AssignmentsTableAdapter();
            this.tableAdapterManager = new ElroRix.IXSATODataSet2TableAdapters.TableAdapterManager();
            this.applicationTableAdapter = new ElroRix.IXSATODataSet2TableAdapters.ApplicationTableAdapter();
            this.applicationbindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.mnuMain.SuspendLayout();
            this.frmReport.SuspendLayout();
            this.frmSchedules.SuspendLayout();
            this.frmDates.SuspendLayout();
            this.frmOptions.SuspendLayout();
            this.frmDistribution.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ixsatoDataSet2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emailRecipientsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.assignmentsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationbindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFile,
            this.miTools,
            this.miSort,
            this.miHelp});
            this.mnuMain.Location = new System.Drawing.Point(0, 0);
            this.mnuMain.Name = "mnuMain";
            this.mnuMain.Size = new System.Drawing.Size(512, 24);
            this.mnuMain.TabIndex = 0;
            this.mnuMain.Text = "menuStrip1";
            // 
            // miFile
            // 
            this.miFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miExit});
            this.miFile.Name = "miFile";
            this.miFile.Size = new System.Drawing.Size(37, 20);
            this.miFile.Text = "File";
            // 
            // miExit
            // 
            this.miExit.Name = "miExit";
            this.miExit.Size = new System.Drawing.Size(103, 22);
            this.miExit.Text = "Close";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // miTools
            // 
            this.miTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miEmailAccounts,
            this.miOptions});
            this.miTools.Name = "miTools";
            this.miTools.Size = new System.Drawing.Size(48, 20);
            this.miTools.Text = "Tools";
            // 
            // miEmailAccounts
            // 
            this.miEmailAccounts.Name = "miEmailAccounts";
            this.miEmailAccounts.Size = new System.Drawing.Size(205, 22);
            this.miEmailAccounts.Text = "Email Account Settings...";
            this.miEmailAccounts.Click += new System.EventHandler(this.miEmailAccounts_Click);
            // 
            // miOptions
            // 
            this.miOptions.Name = "miOptions";
            this.miOptions.Size = new System.Drawing.Size(205, 22);
            this.miOptions.Text = "Options...";
            this.miOptions.Click += new System.EventHandler(this.miOptions_Click);
            // 
            // miSort
            // 
            this.miSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miLastName,
            this.miStartTime,
            this.miAssignment,
            this.miLaborType});
            this.miSort.Name = "miSort";
            this.miSort.Size = new System.Drawing.Size(40, 20);
            this.miSort.Text = "Sort";
            // 
            // miLastName
            // 
            this.miLastName.Checked = true;
            this.miLastName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.miLastName.Name = "miLastName";
            this.miLastName.Size = new System.Drawing.Size(137, 22);
            this.miLastName.Text = "Last Name";
            this.miLastName.Click += new System.EventHandler(this.miLastName_Click);
            // 
            // miStartTime
            // 
            this.miStartTime.Name = "miStartTime";
            this.miStartTime.Size = new System.Drawing.Size(137, 22);
            this.miStartTime.Text = "Start Time";
            this.miStartTime.Click += new System.EventHandler(this.miStartTime_Click);
            // 
            // miAssignment
            // 
            this.miAssignment.Name = "miAssignment";
            this.miAssignment.Size = new System.Drawing.Size(137, 22);
            this.miAssignment.Text = "Assignment";
            this.miAssignment.Click += new System.EventHandler(this.miAssignment_Click);
            // 
            // miLaborType
            // 
            this.miLaborType.Name = "miLaborType";
            this.miLaborType.Size = new System.Drawing.Size(137, 22);
            this.miLaborType.Text = "Labor Type";
            this.miLaborType.Click += new System.EventHandler(this.miLaborType_Click);
            // 
            // miHelp
            // 
            this.miHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miERHelp});
            this.miHelp.Name = "miHelp";
            this.miHelp.Size = new System.Drawing.Size(44, 20);
            this.miHelp.Text = "Help";
            // 
            // miERHelp
            // 
            this.miERHelp.Name = "miERHelp";
            this.miERHelp.Size = new System.Drawing.Size(202, 22);
            this.miERHelp.Text = "Show Help for this Form";
            this.miERHelp.Click += new System.EventHandler(this.miERHelp_Click);
            // 
            // lstDepts
            // 
            this.lstDepts.FormattingEnabled = true;
            this.lstDepts.Location = new System.Drawing.Point(17, 23);
            this.lstDepts.Name = "lstDepts";
            this.lstDepts.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lstDepts.Size = new System.Drawing.Size(202, 82);
            this.lstDepts.TabIndex = 1;
            this.lstDepts.SelectedValueChanged += new System.EventHandler(this.lstDepts_SelectedValueChanged);
            // 
            // lstEmployees
            // 
            this.lstEmployees.FormattingEnabled = true;
            this.lstEmployees.Location = new System.Drawing.Point(262, 23);
            this.lstEmployees.Name = "lstEmployees";
            this.lstEmployees.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lstEmployees.Size = new System.Drawing.Size(188, 82);
            this.lstEmployees.TabIndex = 2;
            this.lstEmployees.SelectedValueChanged += new System.EventHandler(this.lstEmployees_SelectedValueChanged);
            // 
            // cmbReports
            // 
            this.cmbReports.FormattingEnabled = true;
            this.cmbReports.Items.AddRange(new object[] {
            "Department Report",
            "Employee Report",
            "Bar Chart Report"});
            this.cmbReports.Location = new System.Drawing.Point(14, 24);
            this.cmbReports.Name = "cmbReports";
            this.cmbReports.Size = new System.Drawing.Size(444, 21);
            this.cmbReports.TabIndex = 3;
            this.cmbReports.SelectedIndexChanged += new System.EventHandler(this.cmbReports_SelectedIndexChanged);
            // 
            // cmdClose
            // 
            this.cmdClose.Location = new System.Drawing.Point(423, 556);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 23);
            this.cmdClose.TabIndex = 5;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.miExit_Click);
            // 
            // dtpStart
            // 
            this.dtpStart.Location = new System.Drawing.Point(10, 21);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Size = new System.Drawing.Size(200, 20);
            this.dtpStart.TabIndex = 6;
            this.dtpStart.ValueChanged += new System.EventHandler(this.dtpStart_ValueChanged);
            // 
            // dtpEnd
            // 
            this.dtpEnd.Location = new System.Drawing.Point(252, 21);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(200, 20);
            this.dtpEnd.TabIndex = 7;
            // 
            // chkReview
            // 
            this.chkReview.AutoSize = true;
            this.chkReview.Location = new System.Drawing.Point(279, 26);
            this.chkReview.Name = "chkReview";
            this.chkReview.Size = new System.Drawing.Size(177, 17);
            this.chkReview.TabIndex = 8;
            this.chkReview.Text = "Review Email(s) Before Sending";
            this.chkReview.UseVisualStyleBackColor = true;
            this.chkReview.CheckedChanged += new System.EventHandler(this.chkReview_CheckedChanged);
            // 
            // frmReport
            // 
            this.frmReport.Controls.Add(this.cmbReports);
            this.frmReport.Location = new System.Drawing.Point(26, 25);
            this.frmReport.Name = "frmReport";
            this.frmReport.Size = new System.Drawing.Size(475, 54);
            this.frmReport.TabIndex = 9;
            this.frmReport.TabStop = false;
            this.frmReport.Text = "Please Select Report to Email ";
            // 
            // frmSchedules
            // 
            this.frmSchedules.Controls.Add(this.chkAll);
            this.frmSchedules.Controls.Add(this.lstEmployees);
            this.frmSchedules.Controls.Add(this.lstDepts);
            this.frmSchedules.Location = new System.Drawing.Point(27, 90);
            this.frmSchedules.Name = "frmSchedules";
            this.frmSchedules.Size = new System.Drawing.Size(473, 114);
            this.frmSchedules.TabIndex = 10;
            this.frmSchedules.TabStop = false;
            this.frmSchedules.Text = "Please select the Department(s) reports to generate";
            // 
            // chkAll
            // 
            this.chkAll.AutoSize = true;
            this.chkAll.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.chkAll.Location = new System.Drawing.Point(236, 25);
            this.chkAll.Name = "chkAll";
            this.chkAll.Size = new System.Drawing.Size(22, 31);
            this.chkAll.TabIndex = 3;
            this.chkAll.Text = "All";
            this.chkAll.UseVisualStyleBackColor = true;
            this.chkAll.CheckedChanged += new System.EventHandler(this.chkAll_CheckedChanged);
            // 
            // frmDates
            // 
            this.frmDates.Controls.Add(this.chkAssignments);
            this.frmDates.Controls.Add(this.clbAssignments);
            this.frmDates.Controls.Add(this.dtpEnd);
            this.frmDates.Controls.Add(this.dtpStart);
            this.frmDates.Location = new System.Drawing.Point(27, 219);
            this.frmDates.Name = "frmDates";
            this.frmDates.Size = new System.Drawing.Size(473, 123);
            this.frmDates.TabIndex = 11;
            this.frmDates.TabStop = false;
            this.frmDates.Text = "Please Select a Report Date Range and Assignment Filters";
            // 
            // chkAssignments
            // 
            this.chkAssignments.AutoSize = true;
            this.chkAssignments.Location = new System.Drawing.Point(10, 50);
            this.chkAssignments.Name = "chkAssignments";
            this.chkAssignments.Size = new System.Drawing.Size(123, 17);
            this.chkAssignments.TabIndex = 10;
            this.chkAssignments.Text = "Filter By Assignment:";
            this.chkAssignments.UseVisualStyleBackColor = true;
            this.chkAssignments.CheckedChanged += new System.EventHandler(this.chkAssignments_CheckedChanged);
            // 
            // clbAssignments
            // 
            this.clbAssignments.CheckOnClick = true;
            this.clbAssignments.FormattingEnabled = true;
            this.clbAssignments.Location = new System.Drawing.Point(139, 50);
            this.clbAssignments.Name = "clbAssignments";
            this.clbAssignments.Size = new System.Drawing.Size(171, 64);
            this.clbAssignments.TabIndex = 8;
            this.clbAssignments.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbAssignments_ItemCheck);
            this.clbAssignments.SelectedValueChanged += new System.EventHandler(this.clbAssignments_SelectedValueChanged);
            // 
            // frmOptions
            // 
            this.frmOptions.Controls.Add(this.lblAccount);
            this.frmOptions.Controls.Add(this.cmbAccount);
            this.frmOptions.Controls.Add(this.label1);
            this.frmOptions.Controls.Add(this.cmbExportFormat);
            this.frmOptions.Controls.Add(this.chkReview);
            this.frmOptions.Location = new System.Drawing.Point(28, 494);
            this.frmOptions.Name = "frmOptions";
            this.frmOptions.Size = new System.Drawing.Size(472, 51);
            this.frmOptions.TabIndex = 13;
            this.frmOptions.TabStop = false;
            this.frmOptions.Text = "Please Select Additional Options ";
            // 
            // lblAccount
            // 
            this.lblAccount.AutoSize = true;
            this.lblAccount.Location = new System.Drawing.Point(251, 25);
            this.lblAccount.Name = "lblAccount";
            this.lblAccount.Size = new System.Drawing.Size(78, 13);
            this.lblAccount.TabIndex = 16;
            this.lblAccount.Text = "Email Account:";
            // 
            // cmbAccount
            // 
            this.cmbAccount.FormattingEnabled = true;
            this.cmbAccount.Location = new System.Drawing.Point(335, 22);
            this.cmbAccount.Name = "cmbAccount";
            this.cmbAccount.Size = new System.Drawing.Size(131, 21);
            this.cmbAccount.TabIndex = 15;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "Email Format:";
            // 
            // cmbExportFormat
            // 
            this.cmbExportFormat.FormattingEnabled = true;
            this.cmbExportFormat.Location = new System.Drawing.Point(82, 22);
            this.cmbExportFormat.Name = "cmbExportFormat";
            this.cmbExportFormat.Size = new System.Drawing.Size(161, 21);
            this.cmbExportFormat.TabIndex = 13;
            this.cmbExportFormat.SelectedIndexChanged += new System.EventHandler(this.cmbExportFormat_SelectedIndexChanged);
            // 
            // cmdSend
            // 
            this.cmdSend.Location = new System.Drawing.Point(304, 556);
            this.cmdSend.Name = "cmdSend";
            this.cmdSend.Size = new System.Drawing.Size(107, 23);
            this.cmdSend.TabIndex = 14;
            this.cmdSend.Text = "Send Emails";
            this.cmdSend.UseVisualStyleBackColor = true;
            this.cmdSend.Click += new System.EventHandler(this.cmdSend_Click);
            // 
            // bwDepts
            // 
            this.bwDepts.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwDepts_DoWork);
            this.bwDepts.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwDepts_RunWorkerCompleted);
            // 
            // bwEmployees
            // 
            this.bwEmployees.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwEmployees_DoWork);
            this.bwEmployees.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwEmployees_RunWorkerCompleted);
            // 
            // cmdTest
            // 
            this.cmdTest.Location = new System.Drawing.Point(26, 555);
            this.cmdTest.Name = "cmdTest";
            this.cmdTest.Size = new System.Drawing.Size(75, 23);
            this.cmdTest.TabIndex = 15;
            this.cmdTest.Text = "Test";
            this.cmdTest.UseVisualStyleBackColor = true;
            this.cmdTest.Visible = false;
            this.cmdTest.Click += new System.EventHandler(this.cmdTest_Click);
            // 
            // frmDistribution
            // 
            this.frmDistribution.Controls.Add(this.clbEmployeeRecipients);
            this.frmDistribution.Controls.Add(this.cmbEmployeeRecipients);
            this.frmDistribution.Controls.Add(this.clbRecipients);
            this.frmDistribution.Controls.Add(this.chkAdditionalRecipients);
            this.frmDistribution.Location = new System.Drawing.Point(26, 348);
            this.frmDistribution.Name = "frmDistribution";
            this.frmDistribution.Size = new System.Drawing.Size(472, 140);
            this.frmDistribution.TabIndex = 16;
            this.frmDistribution.TabStop = false;
            this.frmDistribution.Text = "Please Select the Email Recipients for the Reports";
            // 
            // clbEmployeeRecipients
            // 
            this.clbEmployeeRecipients.CheckOnClick = true;
            this.clbEmployeeRecipients.FormattingEnabled = true;
            this.clbEmployeeRecipients.Location = new System.Drawing.Point(24, 48);
            this.clbEmployeeRecipients.Name = "clbEmployeeRecipients";
            this.clbEmployeeRecipients.Size = new System.Drawing.Size(216, 79);
            this.clbEmployeeRecipients.TabIndex = 15;
            this.clbEmployeeRecipients.SelectedValueChanged += new System.EventHandler(this.clbEmployeeRecipients_SelectedValueChanged);
            // 
            // cmbEmployeeRecipients
            // 
            this.cmbEmployeeRecipients.FormattingEnabled = true;
            this.cmbEmployeeRecipients.Items.AddRange(new object[] {
            "Select Employees in the Report(s)",
            "Select All Employees with Schedules",
            "Select Employees without Schedules",
            "Select All Employees in the Department",
            "Clear All Employee Recipients"});
            this.cmbEmployeeRecipients.Location = new System.Drawing.Point(24, 21);
            this.cmbEmployeeRecipients.Name = "cmbEmployeeRecipients";
            this.cmbEmployeeRecipients.Size = new System.Drawing.Size(216, 21);
            this.cmbEmployeeRecipients.TabIndex = 14;
            this.cmbEmployeeRecipients.SelectedIndexChanged += new System.EventHandler(this.cmbEmployeeRecipients_SelectedIndexChanged);
            // 
            // clbRecipients
            // 
            this.clbRecipients.CheckOnClick = true;
            this.clbRecipients.FormattingEnabled = true;
            this.clbRecipients.Location = new System.Drawing.Point(263, 48);
            this.clbRecipients.Name = "clbRecipients";
            this.clbRecipients.Size = new System.Drawing.Size(186, 79);
            this.clbRecipients.TabIndex = 9;
            this.clbRecipients.SelectedValueChanged += new System.EventHandler(this.clbRecipients_SelectedValueChanged);
            // 
            // chkAdditionalRecipients
            // 
            this.chkAdditionalRecipients.AutoSize = true;
            this.chkAdditionalRecipients.Location = new System.Drawing.Point(265, 23);
            this.chkAdditionalRecipients.Name = "chkAdditionalRecipients";
            this.chkAdditionalRecipients.Size = new System.Drawing.Size(153, 17);
            this.chkAdditionalRecipients.TabIndex = 6;
            this.chkAdditionalRecipients.Text = "Additional Email Recipients";
            this.chkAdditionalRecipients.UseVisualStyleBackColor = true;
            this.chkAdditionalRecipients.CheckStateChanged += new System.EventHandler(this.chkAdditionalRecipients_CheckStateChanged);
            // 
            // cmdPreview
            // 
            this.cmdPreview.Location = new System.Drawing.Point(191, 556);
            this.cmdPreview.Name = "cmdPreview";
            this.cmdPreview.Size = new System.Drawing.Size(101, 23);
            this.cmdPreview.TabIndex = 17;
            this.cmdPreview.Text = "Preview Report";
            this.cmdPreview.UseVisualStyleBackColor = true;
            this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
            // 
            // ixsatoDataSet2
            // 
            this.ixsatoDataSet2.DataSetName = "IXSATODataSet2";
            this.ixsatoDataSet2.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // emailRecipientsBindingSource
            // 
            this.emailRecipientsBindingSource.DataMember = "EmailRecipients";
            this.emailRecipientsBindingSource.DataSource = this.ixsatoDataSet2;
            // 
            // emailRecipientsTableAdapter
            // 
            this.emailRecipientsTableAdapter.ClearBeforeFill = true;
            // 
            // assignmentsBindingSource
            // 
            this.assignmentsBindingSource.DataMember = "Assignments";
            this.assignmentsBindingSource.DataSource = this.ixsatoDataSet2;
            // 
            // assignmentsTableAdapter
            // 
            this.assignmentsTableAdapter.ClearBeforeFill = true;
            // 
            // tableAdapterManager
            // 
            this.tableAdapterManager.ApplicationTableAdapter = null;
            this.tableAdapterManager.BackupDataSetBeforeUpdate = false;
            this.tableAdapterManager.EmailRecipientsTableAdapter = this.emailRecipientsTableAdapter;
            this.tableAdapterManager.UpdateOrder = ElroRix.IXSATODataSet2TableAdapters.TableAdapterManager.UpdateOrderOption.InsertUpdateDelete;
            // 
            // applicationTableAdapter
            // 
            this.applicationTableAdapter.ClearBeforeFill = true;
            // 
            // applicationbindingSource
            // 
            this.applicationbindingSource.DataMember = "Application";
            this.applicationbindingSource.DataSource = this.ixsatoDataSet2;
            // 
            // EmailReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 598);
            this.Controls.Add(this.cmdPreview);
            this.Controls.Add(this.frmDistribution);
            this.Controls.Add(this.cmdTest);
            this.Controls.Add(this.cmdSend);
            this.Controls.Add(this.frmOptions);
            this.Controls.Add(this.frmDates);
            this.Controls.Add(this.frmSchedules);
            this.Controls.Add(this.frmReport);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.mnuMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mnuMain;
            this.Name = "EmailReport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IXSATO Email Report Form";
            this.Activated += new System.EventHandler(this.EmailReport_Activated);
            this.Load += new System.EventHandler(this.EmailReport_Load);
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.frmReport.ResumeLayout(false);
            this.frmSchedules.ResumeLayout(false);
            this.frmSchedules.PerformLayout();
            this.frmDates.ResumeLayout(false);
            this.frmDates.PerformLayout();
            this.frmOptions.ResumeLayout(false);
            this.frmOptions.PerformLayout();
            this.frmDistribution.ResumeLayout(false);
            this.frmDistribution.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ixsatoDataSet2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emailRecipientsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.assignmentsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationbindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.MenuStrip mnuMain;
        private System.Windows.Forms.ToolStripMenuItem miFile;
        private System.Windows.Forms.ToolStripMenuItem miExit;
        private System.Windows.Forms.ListBox lstDepts;
        private System.Windows.Forms.ListBox lstEmployees;
        private System.Windows.Forms.ComboBox cmbReports;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        private System.Windows.Forms.CheckBox chkReview;
        private System.Windows.Forms.GroupBox frmReport;
        private System.Windows.Forms.GroupBox frmSchedules;
        private System.Windows.Forms.GroupBox frmDates;
        private System.Windows.Forms.GroupBox frmOptions;
        private System.Windows.Forms.ToolStripMenuItem miTools;
        private System.Windows.Forms.ToolStripMenuItem miEmailAccounts;
        private System.Windows.Forms.ToolStripMenuItem miOptions;
        private System.Windows.Forms.Button cmdSend;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbExportFormat;
        private System.ComponentModel.BackgroundWorker bwDepts;
        private System.ComponentModel.BackgroundWorker bwEmployees;
        private System.Windows.Forms.Button cmdTest;

        private int currentDept;    // This is the current department number
        
        private int eMode;
        
        private System.Data.DataTable dtDepts;
        private System.Data.DataTable dtEmployees;
        private System.Data.DataTable dtEmails;
        public Microsoft.Office.Interop.Outlook.Application OutlookApp;

        // Whether the Outlook email should be reviewed before sending
        private bool DisplayOutlookEmail;

        private string installdir = "";
        private string ConnectionString = "";
        private System.Data.OleDb.OleDbCommand cmdDepts = new System.Data.OleDb.OleDbCommand();
        private System.Data.OleDb.OleDbDataAdapter daDepts = new System.Data.OleDb.OleDbDataAdapter();
        private System.Data.OleDb.OleDbConnection cnDepts = new System.Data.OleDb.OleDbConnection();
        private System.Data.OleDb.OleDbCommand cmdEmployees = new System.Data.OleDb.OleDbCommand();
        private System.Data.OleDb.OleDbDataAdapter daEmployees = new System.Data.OleDb.OleDbDataAdapter();
        private System.Data.OleDb.OleDbConnection cnEmployees = new System.Data.OleDb.OleDbConnection();

        private string ToRecipients = "";
        private string CCRecipients = "";
        private string BCCRecipients = "";

        private CheckBox chkAdditionalRecipients;
        private CheckedListBox clbAssignments;
        private GroupBox frmDistribution;
        private Button cmdPreview;
        private CheckedListBox clbRecipients;

        private ElroRix.IXSATODataSet2 ixsatoDataSet2;
        private BindingSource emailRecipientsBindingSource;
        private ElroRix.IXSATODataSet2TableAdapters.EmailRecipientsTableAdapter emailRecipientsTableAdapter;
        private BindingSource assignmentsBindingSource;
        private ElroRix.IXSATODataSet2TableAdapters.AssignmentsTableAdapter assignmentsTableAdapter;
        private ElroRix.IXSATODataSet2TableAdapters.TableAdapterManager tableAdapterManager;
        private CheckBox chkAssignments;
        private ElroRix.IXSATODataSet2TableAdapters.ApplicationTableAdapter applicationTableAdapter;
        private BindingSource applicationbindingSource;
        private IXSATOSort Sort = IXSATOSort.LastName;
        
        private CheckedListBox clbEmployeeRecipients;
        private ComboBox cmbEmployeeRecipients;

        public enum EmailMode
        {
            Outlook2007 = 1,
            Outlook2010 = 2,
            InApplication = 3
        }
        private ComboBox cmbAccount;
        private Label lblAccount;
        private ToolStripMenuItem miSort;
        private ToolStripMenuItem miLastName;
        private ToolStripMenuItem miStartTime;
        private ToolStripMenuItem miAssignment;
        private ToolStripMenuItem miLaborType;
        private ToolStripMenuItem miHelp;
        private ToolStripMenuItem miERHelp;
        private bool HaveAssignmentsChanged;
        private CheckBox chkAll;
    }
}
