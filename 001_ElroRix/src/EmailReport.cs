/*
 * Lets a user choose a department, employee or bar chart report with its department, date range,
 * assignment filter and recipients, then previews it or sends it by email. Sending goes through
 * Outlook when OutlookApp is set, and otherwise through one of the SMTP accounts stored in
 * Application row 0 of the typed dataset. The constructor starts bwDepts, whose completion binds
 * lstDepts. A department selection starts bwEmployees, whose completion binds lstEmployees,
 * clbEmployeeRecipients and clbAssignments. Just before each email is built, GenerateEmailList or
 * GenerateEmployeeReportEmailList rebuilds the shared ToRecipients, CCRecipients and BCCRecipients
 * fields. Most handlers finish by recomputing IsValidForm and IsPreviewForm to enable Send and
 * Preview.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;

namespace ElroRix
{
    public partial class EmailReport : Form
    {
        /// <summary>
        /// Runs InitializeComponent first, because every control, table adapter and OleDb object
        /// used below must exist before it is configured. It then wires the two hand-made commands,
        /// reads the install directory and connection string, starts the department load and points
        /// two typed adapters at the same database.
        /// </summary>
        public EmailReport()
        {
            InitializeComponent();

            // cmdDepts runs on its own connection, cnDepts, through daDepts. bwDepts_DoWork only
            // sets its CommandText and calls Fill.
            cmdDepts.CommandType = CommandType.Text;
            cmdDepts.Connection = cnDepts;
            daDepts.SelectCommand = cmdDepts;

            // The employee query gets a separate command, connection and adapter, so bwEmployees
            // never reuses the department worker's objects.
            cmdEmployees.CommandType = CommandType.Text;
            cmdEmployees.Connection = cnEmployees;
            daEmployees.SelectCommand = cmdEmployees;

            Utilities MyUtilities = new Utilities();
            this.installdir = MyUtilities.IXSATOInstallationDirectory;
            this.ConnectionString = MyUtilities.IXSATOConnectionString;
            // The connection strings are copied only when an install directory was found. With an
            // empty directory both connections keep no connection string, and the workers' Fill
            // calls fail into their catch blocks, which show the error.
            if (this.installdir != "")
            {
                this.cnDepts.ConnectionString = this.ConnectionString;
                this.cnEmployees.ConnectionString = this.ConnectionString;
            }
            // The designer never binds lstDepts, so right after InitializeComponent its DataSource
            // is null and this call starts the department query.
            if (this.lstDepts.DataSource == null)
            {
                this.bwDepts.RunWorkerAsync();
            }

            // These adapters are filled in EmailReport_Load, which runs after the constructor, so
            // they must point at the database here. The assignments adapter gets its connection
            // string later, in bwEmployees_RunWorkerCompleted.
            emailRecipientsTableAdapter.Connection.ConnectionString = this.ConnectionString;
            applicationTableAdapter.Connection.ConnectionString = this.ConnectionString;
        }

        /// <summary>
        /// Builds only the designer controls. Command wiring, connection strings and the department
        /// load are set up by the parameterless constructor.
        /// </summary>
        public EmailReport(EmailMode mode)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both the Close menu item and the Close button are wired to this handler. It closes the
        /// form and shows any exception raised while closing.
        /// </summary>
        private void miExit_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();

            } 
            catch (Exception ex)
            {
                MessageBox.Show("Message: "+ex.Message+"\r\nData:"+ex.Data.ToString());
            }
        }

        /// <summary>
        /// Shows the options dialog and reloads the recipients and application settings afterwards
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void miOptions_Click(object sender, EventArgs e)
        {
            // The dialog is modal, so the code after ShowDialog runs only once the user has closed
            // Options.
            try
            {
                // The dialog receives the form's install directory, connection string and Outlook
                // instance instead of reading them itself.
                Options OptionDialog = new Options();
                OptionDialog.InstallationDirectory = this.installdir;
                OptionDialog.ConnectionString = this.ConnectionString;
                OptionDialog.OutlookApp = this.OutlookApp;
                OptionDialog.ShowDialog(this);

                // The recipient list is refilled only when the dialog reports a change.
                // ClearBeforeFill is true on this adapter, so Fill replaces the rows and does not
                // append to them.
                if (OptionDialog.RecipientsHaveChanged)
                {
                    this.emailRecipientsTableAdapter.Fill(this.ixsatoDataSet2.EmailRecipients);

                    // Rebinds by table name and sets the same display and value members as
                    // EmailReport_Load, so the checked list keeps showing RecipientName.
                    clbRecipients.DataSource = ixsatoDataSet2.Tables["EmailRecipients"];
                    clbRecipients.DisplayMember = "RecipientName";
                    clbRecipients.ValueMember = "EmailRecipientID";
                }

                // Application is reloaded every time the dialog closes, so later sends read the
                // current CopySender, account and preview settings from row 0.
                this.applicationTableAdapter.Fill(this.ixsatoDataSet2.Application);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        /// <summary>
        /// Sets the form's starting state: a seven-day date range, Outlook-only or SMTP-only
        /// controls, loaded recipient and application tables, the export-format list and the
        /// account list. Any failure is shown in one message box, and the controls set up before
        /// the failure keep their values.
        /// </summary>
        private void EmailReport_Load(object sender, EventArgs e)
        {
            DataTable DT = null;
            try
            {
                // Overrides the designer's MultiSimple mode so lstDepts.SelectedValue is a single
                // department number. Every report constructor casts that value to int.
                this.lstDepts.SelectionMode = SelectionMode.One;
                // The default range is seven days inclusive. A start on the 3rd gives an end on
                // the 9th, the same spacing dtpStart_ValueChanged enforces for the department
                // report.
                dtpStart.Value = DateTime.Today;
                dtpEnd.Value = DateTime.Today.AddDays(6);
                // With Outlook, the user can review each email before it is sent. Without Outlook,
                // the account picker, its label and the Email Account Settings menu are shown
                // instead.
                chkReview.Visible = OutlookApp != null;
                cmbAccount.Visible = OutlookApp == null;
                lblAccount.Visible = OutlookApp == null;
                chkAll.Enabled = false;
                lstEmployees.Enabled = false;
                miEmailAccounts.Visible = OutlookApp == null;

                // Load the Distribution List
                this.emailRecipientsTableAdapter.Fill(this.ixsatoDataSet2.EmailRecipients);
                
                // Load the application table so that account settings can be displayed
                this.applicationTableAdapter.Fill(this.ixsatoDataSet2.Application);

                // Bind the report recipient checkbox and enable if necessary
                clbRecipients.DataSource = ixsatoDataSet2.EmailRecipients;
                clbRecipients.DisplayMember = "RecipientName";
                clbRecipients.ValueMember = "EmailRecipientID";
                // The recipient and assignment lists start disabled unless their enabling
                // checkboxes are already checked. Their CheckedChanged handlers keep the two in
                // step after that.
                clbRecipients.Enabled = chkAdditionalRecipients.Checked;
                clbAssignments.Enabled = chkAssignments.Checked;


                // Now create a table with value and display labels for export formats
                DT = new DataTable();
                // Both columns are added without a type, so they hold strings and the Value column
                // stores "1" to "4". cmdSend_Click does not read this value: it derives the format
                // from the list position, so rows must stay in this order.
                DT.Columns.Add("Value");
                DT.Columns.Add("Display");
                DT.Rows.Add(1, "Adobe PDF Attachment");
                DT.Rows.Add(2, "Microsoft Word Attachment");
                DT.Rows.Add(3, "Microsoft Excel Attachment");
                // The HTML body option exists only with Outlook. As the fourth row it has position
                // 3, which cmdSend_Click turns into format 4.
                if (OutlookApp != null)
                {
                    DT.Rows.Add(4, "HTML Email (Body)");
                }
                // DisplayMember and ValueMember are set before DataSource, so the list shows the
                // labels as soon as it is bound. After this, BindEmailAccounts fills the account
                // list, and DefaultEmailFormat from the Application row is bound to SelectedValue
                // once the rows exist.
                cmbExportFormat.DisplayMember = "Display";
                cmbExportFormat.ValueMember = "Value";
                cmbExportFormat.DataSource = DT;

                // Bind the Account CheckBox 
                BindEmailAccounts();

                // Now, let's set the default value once the list has been loaded.
                cmbExportFormat.DataBindings.Add("SelectedValue", this.applicationbindingSource, "DefaultEmailFormat", true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        /// <summary>
        /// When a new department is selected, load the employees into the employees listbox. Using a background worker in order to have better response time.
        ///     Use case:   User clicks on a new department and expects a new list of employees to appear in the listbox
        ///     Problem:    Depending upon network traffic credentials for the database and the number of employees and departments the database, the
        ///                 Visual Studio Design Tool Window may freeze
        ///     Solution:   Execute the database code on a background thread and return the results
        /// </summary>
        private void lstDepts_SelectedValueChanged(object sender, EventArgs e)
        {
            // Records the chosen department, starts the employee reload and refreshes the Send and
            // Preview buttons.
            try
            {
                // SelectedValue is null while the list is unbound or empty. In that case
                // currentDept keeps its earlier value, which is the first department set by
                // bwDepts_DoWork, or 0.
                if (lstDepts.SelectedValue != null)
                {
                    // The cast requires the boxed Dep Number to be an Int32. Any other column type
                    // throws, and the catch below shows the error.
                    this.currentDept = (int)lstDepts.SelectedValue;
                }
                // RunWorkerAsync throws while the worker is running, so a reload is started only
                // when the worker is idle; a department chosen meanwhile is loaded when it completes.
                if (!this.bwEmployees.IsBusy)
                {
                    this.bwEmployees.RunWorkerAsync();
                }
                // Send and Preview are recomputed right away, before the employee lists reload.
                // Checks that depend on those lists are recomputed when their own handlers fire.
                cmdSend.Enabled = IsValidForm();
                cmdPreview.Enabled = IsPreviewForm();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }


        // Execute this code on a background thread
        private void bwDepts_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. It fills dtDepts, which bwDepts_RunWorkerCompleted binds
            // once this method returns.
            try
            {
                // Ordering by name makes the first row the alphabetically first department. That
                // row becomes the default department below.
                this.cmdDepts.CommandText = "SELECT [Dep Number], [Department Name] FROM Department ORDER BY [Department Name]";
                this.dtDepts = new DataTable();
                this.daDepts.Fill(this.dtDepts);
                // With no departments, currentDept keeps its value (0 for a fresh form), and the
                // employee query then asks for department 0.
                if (this.dtDepts.Rows.Count > 0)
                {
                    // Setting currentDept here means bwEmployees has a department to query even
                    // before any selection event has arrived.
                    this.currentDept = (int)this.dtDepts.Rows[0]["Dep Number"];
                }
            }
            catch (OleDbException oleex)
            {
                // A failed Fill leaves dtDepts as the new, possibly empty table. The completion
                // handler still binds it.
                System.Windows.Forms.MessageBox.Show("Error Code: " + oleex.ErrorCode + "\r\nError Message: " + oleex.Message, "Show Department List", System.Windows.Forms.MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Show Department List", System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        // Populate the Departments List box only when the database work is complete
        private void bwDepts_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after DoWork has finished, so dtDepts is complete before it is bound.
            try
            {
                // The display and value members are set before DataSource, so binding shows
                // department names and SelectedValue returns Dep Number. Any selection change the
                // binding makes goes through lstDepts_SelectedValueChanged, which starts the
                // employee load.
                this.lstDepts.DisplayMember = "Department Name";
                this.lstDepts.ValueMember = "Dep Number";
                this.lstDepts.DataSource = this.dtDepts;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Department Background Worker Completed", System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// This is the Send button and will place the email(s) in the outbox when complete
        /// </summary>
        private void cmdSend_Click(object sender, EventArgs e)
        {
            // Builds one ReportView for the chosen report type, then emails it in one of four
            // ways: department or bar chart report through SMTP or Outlook, or per-employee
            // reports through SMTP or Outlook. If there is no data, it shows a message instead.
            // The finally block closes the view on every exit, including early returns and a
            // cancelled confirmation.
            string strAssignments = "";
            ReportView rvReport = null;

            try
            {
                // Nothing is sent until both a report type and an export format are chosen.
                // IsValidForm normally keeps the button disabled before then.
                if (cmbExportFormat.SelectedIndex < 0 || cmbReports.SelectedIndex < 0) { return; }
                
                // The format comes from the list position, not from SelectedValue. Position 0
                // (PDF) becomes 1, and position 3 (HTML, Outlook only) becomes 4.
                ExportFormat ef = (ExportFormat)(cmbExportFormat.SelectedIndex + 1);
 
                // Department and bar chart reports are mailed once, so their recipient list is
                // built here a single time. Employee reports rebuild the list for each employee
                // inside the loops below.
                if (cmbReports.SelectedIndex != 1)  // Generate the report tho, populate recipients with TO, CC, and BCC 
                {
                    // Check to see whether there are email addresses to send to
                    if (!GenerateEmailList()) { return; }

                    // If there are assignments to filter by, include them
                    if (clbAssignments.CheckedItems.Count > 0 && chkAssignments.Checked)
                    {
                        // Produces a quoted, comma-separated list such as 'Cook', 'Server'. The
                        // report view uses it to filter by assignment.
                        strAssignments = GetAssignments();
                    }
                }

                switch (cmbReports.SelectedIndex)
                {
                    case 0: // Department Report
                        // Both the report and the preview build the department report from a day
                        // list covering the chosen start and end dates.
                        string jdList = Department.GetDayJulianList(this.dtpStart.Value, this.dtpEnd.Value);

                        // ReportType is the list position plus one: department 1, employee 2, bar
                        // chart 3. The final false is the argument that cmdPreview_Click passes as
                        // true.
                        rvReport = new ReportView((ReportType)(cmbReports.SelectedIndex+1), this.dtpStart.Value, this.dtpEnd.Value, ef, strAssignments, Sort, this.installdir, this.lstDepts.Text, (int)this.lstDepts.SelectedValue, this.OutlookApp, ConnectionString, jdList, false);
                        break;

                    case 1: // Employee Report
                        // The employee report view is created once without a specific employee.
                        // LoadEmployeeReport then swaps in each employee before that employee's
                        // email is generated.
                        rvReport = new ReportView((ReportType)(cmbReports.SelectedIndex+1), (int)this.lstDepts.SelectedValue, this.dtpStart.Value, this.dtpEnd.Value, strAssignments, OutlookApp, ConnectionString, false);
                        break;

                    case 2: // Bar Chart Report
                        // The bar chart is built with the export format and sort order and then
                        // handed to the view. DepartmentName is also set on the object after
                        // construction.
                        BarChartReport bcr = new BarChartReport(this.dtpStart.Value, this.dtpEnd.Value, this.lstDepts.Text, (int)this.lstDepts.SelectedValue, ef, Sort);
                        bcr.DepartmentName = this.lstDepts.Text;

                        rvReport = new ReportView((ReportType)(cmbReports.SelectedIndex + 1), bcr, strAssignments, OutlookApp, ConnectionString, false);
                        break;
                }

                // Department Report 
                if (OutlookApp == null && rvReport.ReportHasData && cmbReports.SelectedIndex != 1)
                {
                    // Convert.ToInt32 of a null SelectedValue gives 0, a value GenerateEmail has
                    // no case for, so nothing is sent and no error is shown.
                    SMTPType SelectedOutgoingAccount = (SMTPType)Convert.ToInt32(cmbAccount.SelectedValue);
                    // Export to attachment
                    GenerateEmail(SelectedOutgoingAccount, ef, ref rvReport);
                }
                else
                    if (OutlookApp != null && rvReport.ReportHasData && cmbReports.SelectedIndex != 1)
                    {
                        // The Outlook path passes DisplayOutlookEmail, which chkReview sets, so
                        // the user can inspect each message before it goes out.
                        rvReport.GenerateOutlookEmail(cmbReports.SelectedIndex, ef, ToRecipients, CCRecipients, BCCRecipients, DisplayOutlookEmail);
                    }
                    else
                    {
                        // Employee Report
                        if (OutlookApp == null && rvReport.ReportHasData && cmbReports.SelectedIndex == 1)
                        {
                            // Check to see whether the employee reports have additional email recipients
                            // and if they do, ask whether you want to continue
                            bool HasAdditionalRecipients = false;
                            // The flag turns true when some checked recipient is not one of the
                            // employees being reported on. Such recipients are copied on every
                            // employee email, so the user is asked to confirm first.
                            DoesEmployeeReportHaveAdditionalRecipients(ref HasAdditionalRecipients);
                            if (HasAdditionalRecipients)
                            {
                                DialogResult DlgResult = MessageBox.Show("You have selected additional email recipients beyond " +
                                    "the employees whose reports are being generated.  These additional recipients will be CC on " + 
                                    "EACH employee report email.  To continue, click OK.  To cancel this send operation and change recipients " + 
                                    "please press Cancel.", "Employee Report", MessageBoxButtons.OKCancel);
                                // Cancelling returns before any email is built. The finally block
                                // still closes rvReport.
                                if (DlgResult == DialogResult.Cancel) { return; }
                            }

                            // The account is read once and reused for every employee email in this
                            // send.
                            SMTPType SelectedOutgoingAccount = (SMTPType)Convert.ToInt32(cmbAccount.SelectedValue);
                            // Employees come from either the listbox selection or the assignment
                            // filter. The selection wins whenever anything is selected, which is
                            // why chkAssignments_CheckedChanged clears the selection.
                            if (lstEmployees.SelectedIndices.Count > 0)
                            {
                                // The count starts at the number of selected employees and drops
                                // by one for each employee skipped because no To address resulted.
                                rvReport.EmployeeReportCount = lstEmployees.SelectedIndices.Count; // only count the selected employees

                             
                                //
                                // ---------------      LISTBOX ENABLED   ---------------
                                // all individual employees selected in the listbox
                                //
                                foreach (object item in lstEmployees.SelectedItems)
                                {
                                    // Each row has the columns from the employee query in
                                    // bwEmployees_DoWork: 0 EmployeeName, 1 Employee id, 2 Email,
                                    // 3 Assignment, 4 LaborType.
                                    System.Data.DataRowView EmployeeData = (System.Data.DataRowView)item;
                                    // Rows with an empty display name are skipped, and they do not
                                    // change EmployeeReportCount.
                                    if (EmployeeData[0].ToString() != string.Empty)
                                    {
                                        // Rebuilds the shared To, CC and BCC fields for this one
                                        // employee. A false result means an exception was already
                                        // shown, and the remaining employees are abandoned.
                                        if (!GenerateEmployeeReportEmailList((int)EmployeeData[1])) { return; }
                                        // To is empty only when this employee's own address is not
                                        // checked and there was no CC list to move into To.
                                        if (ToRecipients.Length > 0)
                                        {
                                            // The employee object is built from the row columns:
                                            // name, id, the selected department's text, assignment
                                            // and labor type.
                                            Employee emp = new Employee(this.dtpStart.Value, this.dtpEnd.Value,
                                                EmployeeData[0].ToString(), (int)EmployeeData[1], this.lstDepts.Text,
                                                EmployeeData[3].ToString(), EmployeeData[4].ToString());
                                            // The same view is reused, so each LoadEmployeeReport
                                            // replaces the previous employee's data before the
                                            // email is exported.
                                            rvReport.LoadEmployeeReport(emp);
                                            // Export to attachment
                                            GenerateEmail(SelectedOutgoingAccount, ef, ref rvReport);
                                        }
                                        else
                                        {
                                            rvReport.EmployeeReportCount -= 1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without a listbox selection, employees are taken from the
                                // assignment filter. The check also requires at least one checked
                                // assignment, matching the IsValidForm rule for employee reports.
                                if (chkAssignments.Checked && clbAssignments.CheckedItems.Count > 0)
                                {
                                    // Adds up the integer in column 1 of each checked assignment
                                    // row. For example, checked rows holding 3 and 2 give an
                                    // expected report count of 5.
                                    int selectedItemsCount = 0;
                                    foreach (object item in clbAssignments.CheckedItems)
                                    {
                                        System.Data.DataRowView AssignmentData = (System.Data.DataRowView)item;
                                        selectedItemsCount += (int)AssignmentData[1];
                                    }
                                    rvReport.EmployeeReportCount = selectedItemsCount;

                                    // Walks every employee in the department list, selected or
                                    // not. An employee is emailed when its column 3 equals the
                                    // name in column 0 of a checked assignment.
                                    foreach (System.Data.DataRowView EmployeeData in this.lstEmployees.Items)
                                    {
                                        foreach (object item in clbAssignments.CheckedItems)
                                        {
                                            System.Data.DataRowView AssignmentData = (System.Data.DataRowView)item;
                                            if (AssignmentData[0].ToString() == EmployeeData[3].ToString())
                                            {
                                                // As in the listbox path, the recipients are rebuilt
                                                // for this employee, and an exception stops the
                                                // remaining sends.
                                                if (!GenerateEmployeeReportEmailList((int)EmployeeData[1])) { return; }
                                                if (ToRecipients.Length > 0)
                                                {
                                                    Employee emp = new Employee(this.dtpStart.Value, this.dtpEnd.Value,
                                                        EmployeeData[0].ToString(), (int)EmployeeData[1], this.lstDepts.Text,
                                                        EmployeeData[3].ToString(), EmployeeData[4].ToString());
                                                    rvReport.LoadEmployeeReport(emp);
                                                    // Export to attachment
                                                    GenerateEmail(SelectedOutgoingAccount, ef, ref rvReport);
                                                }
                                                else
                                                {
                                                    // Employees with no resulting To address are dropped
                                                    // from the expected count instead of being mailed.
                                                    rvReport.EmployeeReportCount -= 1;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                            // Employee/Outlook
                            if (OutlookApp != null && rvReport.ReportHasData && cmbReports.SelectedIndex == 1)
                            {
                                // Check to see whether the employee reports have additional email recipients
                                // and if they do, ask whether you want to continue
                                bool HasAdditionalRecipients = false;
                                // The Outlook employee path repeats the SMTP one: the same
                                // confirmation, the same two ways of choosing employees and the
                                // same per-employee recipient build. It does not keep
                                // EmployeeReportCount.
                                DoesEmployeeReportHaveAdditionalRecipients(ref HasAdditionalRecipients);
                                if (HasAdditionalRecipients)
                                {
                                    DialogResult DlgResult = MessageBox.Show("You have selected additional email recipients beyond " +
                                        "the employees whose reports are being generated.  These additional recipients will be CC on " +
                                        "EACH employee report email.  To continue, click OK.  To cancel this send operation and change recipients " +
                                        "please press Cancel.", "Employee Report", MessageBoxButtons.OKCancel);
                                    if (DlgResult == DialogResult.Cancel) { return; }
                                }

                                if (lstEmployees.SelectedIndices.Count > 0)
                                {
                                    //
                                    // ---------------      LISTBOX ENABLED   ---------------
                                    // all individual employees selected in the listbox
                                    //
                                    foreach (object item in lstEmployees.SelectedItems)
                                    {
                                        System.Data.DataRowView EmployeeData = (System.Data.DataRowView)item;
                                        if (EmployeeData[0].ToString() != string.Empty)
                                        {
                                            if (!GenerateEmployeeReportEmailList((int)EmployeeData[1])) { return; }
                                            if (ToRecipients.Length > 0)
                                            {
                                                Employee emp = new Employee(this.dtpStart.Value, this.dtpEnd.Value,
                                                    EmployeeData[0].ToString(), (int)EmployeeData[1], this.lstDepts.Text, 
                                                    EmployeeData[3].ToString(), EmployeeData[4].ToString());
                                                rvReport.LoadEmployeeReport(emp);
                                                // Each employee gets a separate Outlook item built
                                                // from the shared recipient fields that were just
                                                // rebuilt. Employees with no To address are skipped
                                                // silently.
                                                rvReport.GenerateOutlookEmail(cmbReports.SelectedIndex, ef, ToRecipients, CCRecipients, BCCRecipients, DisplayOutlookEmail);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (chkAssignments.Checked && clbAssignments.CheckedItems.Count > 0)
                                    {
                                        foreach (System.Data.DataRowView EmployeeData in this.lstEmployees.Items)
                                        {
                                            foreach (object item in clbAssignments.CheckedItems)
                                            {
                                                System.Data.DataRowView AssignmentData = (System.Data.DataRowView)item;
                                                // The match is on the assignment text: employee
                                                // column 3 against the checked assignment's column
                                                // 0.
                                                if (AssignmentData[0].ToString() == EmployeeData[3].ToString())
                                                {
                                                    if (!GenerateEmployeeReportEmailList((int)EmployeeData[1])) { return; }
                                                    if (ToRecipients.Length > 0)
                                                    {
                                                        Employee emp = new Employee(this.dtpStart.Value, this.dtpEnd.Value,
                                                            EmployeeData[0].ToString(), (int)EmployeeData[1], this.lstDepts.Text,
                                                             EmployeeData[3].ToString(), EmployeeData[4].ToString());
                                                        rvReport.LoadEmployeeReport(emp);
                                                        rvReport.GenerateOutlookEmail(cmbReports.SelectedIndex, ef, ToRecipients, CCRecipients, BCCRecipients, DisplayOutlookEmail);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // This branch is reached when the built report has no data. The
                                // message names the department or the employees depending on the
                                // report type.
                                switch (cmbReports.SelectedIndex)
                                {
                                    case 0:
                                    case 2:
                                        System.Windows.Forms.MessageBox.Show("There is no data for the department, time period and " +
                                            "assignments chosen.  Please check the report parameters and try again.",
                                            "Department Report", System.Windows.Forms.MessageBoxButtons.OK,
                                            System.Windows.Forms.MessageBoxIcon.Asterisk);
                                        break;
                                    case 1:
                                        System.Windows.Forms.MessageBox.Show("There is no data for the employees, time period and " +
                                            "assignments chosen.  Please check the report parameters and try again.",
                                            "Department Report", System.Windows.Forms.MessageBoxButtons.OK,
                                            System.Windows.Forms.MessageBoxIcon.Asterisk);
                                        break;
                                }
                            }
                    }
            }
            catch (Exception ex)
            {
                // Errors from building the report or sending are shown here. Emails already
                // generated earlier in the loop are not undone.
                MessageBox.Show(ex.Message, "Send Emails", MessageBoxButtons.OK);
            }
            finally
            {
                // rvReport stays null only if an exception happened before a view was built.
                // Otherwise it is closed whatever path was taken.
                if (rvReport != null)
                {
                    rvReport.Close();
                }
            }
        }

        /// <summary>
        /// Chooses the account name and encrypted password columns of Application row 0 by account
        /// type, decrypts the password and hands everything to ReportView.GenerateEmail together
        /// with the current shared recipient fields. A type with no case (such as 0 when no account
        /// is selected) sends nothing and returns true. An exception is shown and returns false,
        /// and the callers in cmdSend_Click do not read the result.
        /// </summary>
        private bool GenerateEmail(SMTPType smtptype, ExportFormat ef, ref ReportView rv)
        {
            try
            {
                string strDecrypt = "";
                
                switch (smtptype)
                {
                    case SMTPType.Gmail:
                        // DecryptString writes the plain password into strDecrypt through its ref
                        // parameter. The value is used only for this one call.
                        CSEncryptDecrypt.DecryptString(this.ixsatoDataSet2.Application.Rows[0]["GmailPWD"].ToString(), ref strDecrypt);
                        rv.GenerateEmail(cmbReports.SelectedIndex, ef, ToRecipients, CCRecipients, BCCRecipients, this.ixsatoDataSet2.Application.Rows[0]["GMailAccount"].ToString(), strDecrypt, smtptype, this.ixsatoDataSet2.Application.Rows[0]["FromName"].ToString());
                        break;

                    case SMTPType.Hotmail:
                        CSEncryptDecrypt.DecryptString(this.ixsatoDataSet2.Application.Rows[0]["HotmailPWD"].ToString(), ref strDecrypt);
                        rv.GenerateEmail(cmbReports.SelectedIndex, ef, ToRecipients, CCRecipients, BCCRecipients, this.ixsatoDataSet2.Application.Rows[0]["HotmailAccount"].ToString(), strDecrypt, smtptype, this.ixsatoDataSet2.Application.Rows[0]["FromName"].ToString());
                        break;

                    case SMTPType.Yahoo:
                    // Yahoo and Yahoo Plus share the Yahoo account and password columns. Only
                    // smtptype, passed on to the view, tells them apart.
                    case SMTPType.YahooPlus:
                        CSEncryptDecrypt.DecryptString(this.ixsatoDataSet2.Application.Rows[0]["YahooPWD"].ToString(), ref strDecrypt);
                        rv.GenerateEmail(cmbReports.SelectedIndex, ef, ToRecipients, CCRecipients, BCCRecipients, this.ixsatoDataSet2.Application.Rows[0]["YahooAccount"].ToString(), strDecrypt,smtptype, this.ixsatoDataSet2.Application.Rows[0]["FromName"].ToString());
                        break;
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
                return false;
            }
        }

        /// <summary>
        /// Changing the format can complete or break the Send conditions, so both buttons are
        /// recomputed.
        /// </summary>
        private void cmbExportFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmdSend.Enabled = IsValidForm();
            cmdPreview.Enabled = IsPreviewForm();
        }

        /// <summary>
        /// This section promotes code for multi-threading so that the database application doesn't
        /// needlessly lock up when department selections are changed quickly
        /// 
        /// This event runs on a background thread
        /// </summary>
        private void bwEmployees_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. It reads currentDept, fills dtEmployees and returns the
            // department it queried through e.Result.
            try
            {
                // Spins until the department worker is no longer busy, so the department query and
                // its setting of currentDept have finished before this query runs.
                do
                {

                } while (this.bwDepts.IsBusy);
                // The query returns the active employees of one department ordered by last name.
                // Labor Type codes 0, 1, 2 and 4 are turned into text, and any other code becomes
                // an empty string. Code elsewhere reads these columns by position, so their order
                // must not change.
                this.cmdEmployees.CommandText = "SELECT [First Name] & \" \" & [Last Name] as EmployeeName, [Employee].[Employee], Email, Assignment, IIF([Labor Type]=0,\"Fulltime\",IIF([Labor Type]=1,\"Part-time\",IIF([Labor Type]=2,\"Student\",IIF([Labor Type]=4,\"Other\",\"\")))) as LaborType FROM Employee WHERE [Employee].[Dep Number]=? AND Active=True ORDER BY [Last Name]";
                // The command object is reused on every run, so the old parameter is removed
                // before the single positional ? parameter is added again.
                this.cmdEmployees.Parameters.Clear();
                this.cmdEmployees.Parameters.AddWithValue("?", this.currentDept);
                // The queried department is recorded before Fill, so the completion handler can
                // compare it with the department selected by then.
                e.Result = this.currentDept;
                this.dtEmployees = new DataTable();
                this.daEmployees.Fill(this.dtEmployees);
            }
            catch (OleDbException oleex)
            {
                System.Windows.Forms.MessageBox.Show("Error Code: " + oleex.ErrorCode + "\r\nError Message: " + oleex.Message, "Get Employee List", System.Windows.Forms.MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Get Employee List", System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Bind the employee selection listbox when the data is loaded
        /// </summary>
        private void bwEmployees_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            System.Data.DataTable dtCELRecipients = null;

            try
            {
                // If the user picked another department while this query ran, the stale result is
                // discarded and the query is rerun. For example, a query for department 5 finishes
                // after the user chose 8: the Equals check sees 5 against 8, and the worker
                // restarts for 8.
                if (lstDepts.SelectedValue != null && !lstDepts.SelectedValue.Equals(e.Result))
                {
                    this.bwEmployees.RunWorkerAsync();
                    return;
                }

                // Bind the list of Employees for selecting individual employee reports
                this.lstEmployees.DisplayMember = "EmployeeName";
                // Employee id is the list value. The send and preview code reads the rows
                // themselves through DataRowView rather than through SelectedValue.
                this.lstEmployees.ValueMember = "Employee";
                // Binding replaces the listbox contents, which also drops any earlier employee
                // selection.
                this.lstEmployees.DataSource = this.dtEmployees;

                // Bind the list of Employee Email Recipients only when the employee data is loaded
                dtCELRecipients = this.dtEmployees.Copy();
                // The recipient list is bound to a copy, so it has its own rows and current
                // position, separate from lstEmployees. Its column order matches dtEmployees, so
                // index 1 is the id, 2 the email and 3 the assignment.
                clbEmployeeRecipients.DataSource = dtCELRecipients;
                clbEmployeeRecipients.DisplayMember = "EmployeeName";
                // ValueMember is Email, but the recipient-building code reads the address from
                // column 2 of each row view.
                clbEmployeeRecipients.ValueMember = "Email";

                // Now, set all values to unchecked
                for (int i = 0; i < clbEmployeeRecipients.Items.Count; i++)
                {
                    // A freshly bound list starts with nothing checked, so no recipient is carried
                    // over from the previous department.
                    clbEmployeeRecipients.SetItemChecked(i, false);
                }

                // Perform Department Specific Queries
                if (lstDepts.SelectedIndex>=0)
                {
                    // currentDept is synced with the visible selection before the assignments for
                    // that department are loaded.
                    this.currentDept = (int)lstDepts.SelectedValue;

                    // Now, load the assignments associated with the selected depts
                    this.assignmentsTableAdapter.Connection.ConnectionString = this.ConnectionString;
                    // The assignments adapter takes an Int16 department, so department numbers
                    // must fit in the range −32768 to 32767.
                    this.assignmentsTableAdapter.Fill(this.ixsatoDataSet2.Assignments,(Int16)this.currentDept);

                    // Bind the Assignments checkbox
                    clbAssignments.DataSource = ixsatoDataSet2.Assignments;
                    // Display and value are both the Assignment column. GetAssignments and
                    // SetEmployeeRecipients use the displayed text as the assignment name.
                    clbAssignments.DisplayMember = "Assignment";
                    clbAssignments.ValueMember = "Assignment";
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Bind Employee List", System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Handler wired to the form's Activated event. It does nothing.
        /// </summary>
        private void EmailReport_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Joins the display text of every checked assignment as quoted items. Checked A and B give
        /// "'A', 'B', ", and removing the last two characters leaves "'A', 'B'". With nothing
        /// checked the result is an empty string. On an exception the result is also empty.
        /// </summary>
        private string GetAssignments()
        {
            string assignments = "";
            try
            {
                foreach (object item in this.clbAssignments.CheckedItems)
                {
                    assignments += "'" + this.clbAssignments.GetItemText(item) + "', ";
                }
                if (assignments.Length > 0)
                {
                    assignments = assignments.Substring(0, assignments.Length - 2);
                }
                return assignments;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Form Activated", MessageBoxButtons.OK);
                return "";
            }
            }

        /// <summary>
        /// This is for development testing code
        /// </summary>
        private void cmdTest_Click(object sender, EventArgs e)
        {
            // Handler for a button the designer hides. It encrypts a fixed string, stores the
            // result in the YahooPWD column of Application row 0 and saves it to the database,
            // which replaces the stored Yahoo password. It then reads the value back and decrypts
            // it, showing both strings.
            try
            {
                string output = "";
                CSEncryptDecrypt.EncryptString("WeHoldTheseTruths", ref output);

                this.ixsatoDataSet2.Application.Rows[0]["YahooPWD"] = output;
                this.applicationTableAdapter.Update(this.ixsatoDataSet2.Application);

                MessageBox.Show("Encrypted String: " + output);
                // After the Update, the row is marked unchanged so the read that follows sees it
                // as committed.
                this.ixsatoDataSet2.Application.AcceptChanges();

                string outputdecrypt = "";
                string cypher = this.ixsatoDataSet2.Application.Rows[0]["YahooPWD"].ToString();

                CSEncryptDecrypt.DecryptString(cypher, ref outputdecrypt);
                MessageBox.Show("Decrypted String: " + outputdecrypt);
                
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Test Button", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// For the department report the range is pinned to seven days: a start on the 10th moves
        /// the end to the 16th. For the other reports the end moves only when the start passes it,
        /// and then it equals the start. IsValidForm and IsPreviewForm do not read the dates, so
        /// recomputing the buttons first does not matter.
        /// </summary>
        private void dtpStart_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                cmdSend.Enabled = IsValidForm();
                cmdPreview.Enabled = IsPreviewForm();
                if (cmbReports.SelectedIndex == 0)
                {
                    dtpEnd.Value = dtpStart.Value.AddDays(6);
                }
                else
                {
                    if (dtpStart.Value > dtpEnd.Value)
                    {
                        dtpEnd.Value = dtpStart.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        private void cmbReports_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Clearing every recipient check on a type change means recipients chosen for one
                // report type are never mailed with another.
                ClearRecipients();

                switch (cmbReports.SelectedIndex)
                {
                    // The department report disables individual employee selection and the All
                    // box, and offers the employee recipient presets. Start Time sorting is
                    // disabled, and dtpEnd is left in its current state.
                    case 0: // Department Report
                        frmSchedules.Text = "Please select the Department(s) reports to generate";
                        lstEmployees.Enabled = false;

                        // Allow the selection of Employee recipients only if the report has one
                        cmbEmployeeRecipients.Enabled = true;

                        miSort.Enabled = true;
                        chkAll.Enabled = false;
                        miStartTime.Enabled = false;
                        break;
                    // The employee report allows individual employees unless the assignment filter
                    // is on. Presets and sorting are disabled, because recipients follow the
                    // chosen employees through SetEmployeeReportRecipients.
                    case 1: // Employee Report
                        frmSchedules.Text = "Please select the individual Employee reports to generate";
                        lstEmployees.Enabled = !chkAssignments.Checked;
                        dtpEnd.Enabled = true;
                        cmbEmployeeRecipients.Enabled = false;
                        miSort.Enabled = false;
                        chkAll.Enabled = !chkAssignments.Checked;
                        // Check the employee recipients
                        SetEmployeeReportRecipients();
                        break;
                    // The bar chart uses whole departments like the department report, but it
                    // re-enables dtpEnd and Start Time sorting.
                    case 2: // Bar Chart Report
                        frmSchedules.Text = "Please select the Bar Chart departments to generate";
                        lstEmployees.Enabled = false;
                        dtpEnd.Enabled = true;
                        miSort.Enabled = true;
                        cmbEmployeeRecipients.Enabled = true;
                        chkAll.Enabled = false;
                        miStartTime.Enabled = true;
                        break;
                }
                // Both buttons are recomputed after the type-specific setup, because the rules
                // differ per report type.
                cmdSend.Enabled = IsValidForm();
                cmdPreview.Enabled = IsPreviewForm();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Report Changed", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// The extra recipient list is usable only while its box is checked. Checked entries still
        /// count in IsValidForm only while the box stays checked.
        /// </summary>
        private void chkAdditionalRecipients_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                clbRecipients.Enabled = chkAdditionalRecipients.Checked;
                cmdSend.Enabled = IsValidForm();
                cmdPreview.Enabled = IsPreviewForm();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Additional Recipients Checkbox", MessageBoxButtons.OK);
            }
        }


        /// <summary>
        /// Returns true when the chosen report can be sent. All types need a department, a format
        /// and at least one recipient, either a checked employee recipient or, with its box
        /// checked, an extra recipient. The employee report also needs a selected employee or a
        /// checked assignment with the filter on. For example, a department report with a
        /// department and a format, no employee recipients and two checked extras returns true.
        /// Without a report type it returns false.
        /// </summary>
        private bool IsValidForm()
        {
            try
            {
                if (cmbReports.SelectedIndex == 0)
                {
                    if (lstDepts.SelectedIndex >= 0 && 
                        (clbEmployeeRecipients.CheckedItems.Count > 0 || 
                        (chkAdditionalRecipients.Checked && clbRecipients.CheckedItems.Count > 0)) && 
                        cmbExportFormat.SelectedIndex >= 0)
                    {
                        return true;
                    }
                }else
                    if (cmbReports.SelectedIndex == 1)
                {
                    if (lstDepts.SelectedIndex >= 0 && (lstEmployees.SelectedIndex >= 0 || 
                        (chkAssignments.Checked && clbAssignments.CheckedItems.Count > 0)) &&
                        (clbEmployeeRecipients.CheckedItems.Count > 0 || 
                        (chkAdditionalRecipients.Checked && clbRecipients.CheckedItems.Count > 0)) && 
                        cmbExportFormat.SelectedIndex >= 0)
                    {
                        return true;
                    }
                }
                else
                {
                    if (cmbReports.SelectedIndex == 2)
                {
                    // && binds tighter than ||, so this groups the same way as the department rule
                    // above: an employee recipient, or additional-on and an extra recipient
                    // checked.
                    if (lstDepts.SelectedIndex >= 0 && 
                        (clbEmployeeRecipients.CheckedItems.Count > 0 || 
                        chkAdditionalRecipients.Checked && 
                        clbRecipients.CheckedItems.Count > 0) && 
                        cmbExportFormat.SelectedIndex >= 0)
                    {
                        return true;
                    }
                }
                }
                    
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
                return false;
            }
        }

        /// <summary>
        /// The preview needs no recipients or format. It needs a department, and for the employee
        /// report either a selected employee or a checked assignment under the filter.
        /// </summary>
        private bool IsPreviewForm()
        {
            try
            {
                if (cmbReports.SelectedIndex == 0)
                {
                    if (lstDepts.SelectedIndex >= 0)
                    {
                        return true;
                    }
                }
                else
                    if (cmbReports.SelectedIndex == 1)
                    {
                        if (lstEmployees.SelectedIndex >= 0 || 
                            (chkAssignments.Checked && clbAssignments.CheckedItems.Count>0))
                        {
                            if (lstDepts.SelectedIndex >= 0)
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        if (cmbReports.SelectedIndex == 2)
                        {
                            if (lstDepts.SelectedIndex >= 0)
                            {
                                return true;
                            }
                        }
                    }
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
                return false;
            }
        }

        /// <summary>
        /// Builds the single recipient set for a department or bar chart email. Checked employee
        /// recipients whose address contains "@" go to To. Checked extras go to BCC when their
        /// column 3 is true and to To otherwise. Then the sender is copied according to CopySender.
        /// Separators are "," for SMTP and ";" for Outlook. On an exception the user sees a message
        /// and the method returns false, and cmdSend_Click then stops.
        /// </summary>
        private bool GenerateEmailList()
        {
            // Reset the recipient strings
            this.ToRecipients = "";
            this.CCRecipients = "";
            this.BCCRecipients = "";
            string AccountField = "";

            try
            {
                // Application row 0 must already be loaded. A missing row or a non-numeric
                // CopySender throws, which makes this return false.
                CopySender cs = (CopySender)Convert.ToInt32(this.ixsatoDataSet2.Application.Rows[0]["CopySender"].ToString());

                if (clbEmployeeRecipients.CheckedItems.Count > 0)
                {
                    foreach (int indexChecked in this.clbEmployeeRecipients.CheckedIndices)
                    {
                        // This can be improved
                        System.Data.DataRowView RecData = (System.Data.DataRowView)this.clbEmployeeRecipients.Items[indexChecked];
                        // Column 2 is the Email column of the employee query. Blank addresses and
                        // addresses without "@" are skipped silently.
                        if (RecData[2].ToString() != string.Empty && RecData[2].ToString().IndexOf("@") >= 0)
                        {
                            ToRecipients += RecData[2].ToString();
                            ToRecipients += OutlookApp == null ? "," : ";";
                        }
                    }
                }

                if (chkAdditionalRecipients.Checked && clbRecipients.CheckedItems.Count > 0)
                {
                    // Now, create the email string for the recipients
                    foreach (int indexChecked in this.clbRecipients.CheckedIndices)
                    {
                        // This can be improved
                        System.Data.DataRowView RecData = (System.Data.DataRowView)this.clbRecipients.Items[indexChecked];
                        if (RecData[2].ToString() != string.Empty && RecData[2].ToString().IndexOf("@") >= 0)
                        {
                            // Column 3 of an EmailRecipients row is cast to bool, and a DBNull
                            // there throws. For example, with SMTP, employees a@x and b@x checked
                            // and extra c@x flagged for BCC, the result is To "a@x,b@x" and BCC
                            // "c@x".
                            if ((bool)RecData[3])
                            {
                                BCCRecipients += RecData[2].ToString();
                                BCCRecipients += OutlookApp == null ? "," : ";";
                            }
                            else
                            {
                                ToRecipients += RecData[2].ToString();
                                ToRecipients += OutlookApp == null ? "," : ";";
                            }
                        }
                    }

                    // Each address was added with a trailing separator, so only the last character
                    // needs trimming.
                    if (ToRecipients.Length > 0)
                    {
                        if (ToRecipients.Substring(ToRecipients.Length - 1, 1) == ";" ||
                            ToRecipients.Substring(ToRecipients.Length - 1, 1) == ",")
                        {
                            ToRecipients = ToRecipients.Substring(0, ToRecipients.Length - 1);
                        }
                    }
                    if (BCCRecipients.Length > 0)
                    {
                        if (BCCRecipients.Substring(BCCRecipients.Length - 1, 1) == ";" ||
                            BCCRecipients.Substring(BCCRecipients.Length - 1, 1) == ",")
                        {
                            BCCRecipients = BCCRecipients.Substring(0, BCCRecipients.Length - 1);
                        }
                    }
                }
                else
                {
                    // Without extras BCC is still empty, so only To needs its trailing separator
                    // removed.
                    if (ToRecipients.Length > 0)
                    {
                        if (ToRecipients.Substring(ToRecipients.Length - 1, 1) == ";" ||
                            ToRecipients.Substring(ToRecipients.Length - 1, 1) == ",")
                        {
                            ToRecipients = ToRecipients.Substring(0, ToRecipients.Length - 1);
                        }
                    }
                }

                // The account field is empty when no known account type is selected. In that case
                // no sender copy is added at all.
                AccountField = GetAccountField();
                if (AccountField.Length > 0) // We don't want to do anything unless there's a valid email, i.e., yahoo, hotmail, gmail
                {
                   switch(cs)
                    {
                        case CopySender.DoNotCopy: break;
                        case CopySender.CCSender:
                            // CC is never filled earlier in this method, so CCSender makes the
                            // sender's address the whole CC list.
                            CCRecipients = this.ixsatoDataSet2.Application.Rows[0][AccountField].ToString();
                            break;
                        case CopySender.BCCSender:
                            if (BCCRecipients.Length > 0)
                            {
                                BCCRecipients += (OutlookApp == null ? "," : ";") + this.ixsatoDataSet2.Application.Rows[0][AccountField].ToString();
                            }
                            else
                            {
                                BCCRecipients = this.ixsatoDataSet2.Application.Rows[0][AccountField].ToString();
                            }
                            break;
                        // Moves the current To list to the end of BCC and makes the sender the
                        // only To. In the example above BCC becomes "c@x,a@x,b@x" and To becomes
                        // the sender's address.
                        case CopySender.ToSenderBCCRecipients:
                            if (BCCRecipients.Length > 0)
                            {
                                BCCRecipients += (OutlookApp == null ? "," : ";") + ToRecipients;
                            }
                            else
                            {
                                BCCRecipients = ToRecipients;
                            }
                            ToRecipients = this.ixsatoDataSet2.Application.Rows[0][AccountField].ToString();
                            break;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
                return false;
            }
        }

        /// <summary>
        /// Builds the recipients for one employee's report. To gets only that employee's own
        /// checked address. CC gets the other checked employee recipients who are not among the
        /// employees being reported on. Extras go to CC, or to BCC when flagged, and a CC list is
        /// moved into To when To would otherwise be empty. It returns false only after an exception
        /// has been shown.
        /// </summary>
        private bool GenerateEmployeeReportEmailList(int employeeid)
        {
            // Reset the recipient strings
            this.ToRecipients = "";
            this.CCRecipients = "";
            this.BCCRecipients = "";
            bool RecipientFound = false;
            string AccountField = "";

            try
            {
                CopySender cs = (CopySender)Convert.ToInt32(this.ixsatoDataSet2.Application.Rows[0]["CopySender"].ToString());

                if (clbEmployeeRecipients.CheckedItems.Count > 0)
                {
                    foreach (int indexChecked in this.clbEmployeeRecipients.CheckedIndices)
                    {
                        // This can be improved
                        System.Data.DataRowView RecData = (System.Data.DataRowView)this.clbEmployeeRecipients.Items[indexChecked];
                        if (RecData[2].ToString() != string.Empty && RecData[2].ToString().IndexOf("@") >= 0)
                        {
                            // The match is by Employee id in column 1. Employees whose address is
                            // not checked in clbEmployeeRecipients end up with no address in To.
                            if ((int)RecData[1] == employeeid)
                            {
                                ToRecipients += RecData[2].ToString();
                                ToRecipients += OutlookApp == null ? "," : ";";
                            }
                        }
                    }

                    // Now, if no employees are checked or no assignments are checked, send the report to any recipients in the selection list
                    if (!chkAssignments.Checked)
                    {
                        // In listbox mode, CC is built only when employees are selected. With the
                        // filter off and nothing selected, no checked employee recipient lands in
                        // CC.
                        if (lstEmployees.SelectedIndices.Count > 0)
                        {
                            for (int index = 0; index < this.clbEmployeeRecipients.CheckedItems.Count; index++)
                            {
                                System.Data.DataRowView RecData = (System.Data.DataRowView)this.clbEmployeeRecipients.CheckedItems[index];
                                if (RecData[2].ToString() != string.Empty && RecData[2].ToString().IndexOf("@") >= 0)
                                {
                                    foreach (object itemEmployee in lstEmployees.SelectedItems)
                                    {
                                        System.Data.DataRowView EmployeeData = (System.Data.DataRowView)itemEmployee;
                                        // A checked recipient counts as reported on when its id
                                        // equals the id of any selected employee. Ids are compared
                                        // as strings.
                                        if (RecData[1].ToString() == EmployeeData[1].ToString())
                                        {
                                            RecipientFound = true;
                                        }
                                    }
                                    // Example: selected employees 7 and 9, and checked recipients
                                    // 7 (a@), 9 (b@) and 12 (c@). Only 12 is outside the
                                    // selection, so c@ is added to CC on both the email for 7 and
                                    // the email for 9.
                                    if (!RecipientFound)
                                    {
                                        CCRecipients += RecData[2].ToString();
                                        CCRecipients += OutlookApp == null ? "," : ";";
                                    }
                                    // The flag is reset for each recipient, so one match does not
                                    // carry over to the next row.
                                    RecipientFound = false;
                                }
                            }
                            if (CCRecipients.Length > 0)
                            {
                                if (CCRecipients.Substring(CCRecipients.Length - 1, 1) == ";" ||
                                    CCRecipients.Substring(CCRecipients.Length - 1, 1) == ",")
                                {
                                    CCRecipients = CCRecipients.Substring(0, CCRecipients.Length - 1);
                                }
                            }
                        }
                    }
                    else
                    {
                        // In assignment mode a recipient is reported on when its assignment,
                        // column 3, equals a checked assignment name.
                        if (clbAssignments.CheckedIndices.Count > 0)
                        {
                            for (int index = 0; index < this.clbEmployeeRecipients.CheckedItems.Count; index++)
                            {
                                System.Data.DataRowView RecData = (System.Data.DataRowView)this.clbEmployeeRecipients.CheckedItems[index];
                                if (RecData[2].ToString() != string.Empty && RecData[2].ToString().IndexOf("@") >= 0)
                                {
                                    foreach (object itemAssignment in clbAssignments.CheckedItems)
                                    {
                                        System.Data.DataRowView AssignmentData = (System.Data.DataRowView)itemAssignment;
                                        if (RecData[3].ToString() == AssignmentData[0].ToString())
                                        {
                                            RecipientFound = true;
                                        }
                                    }
                                }
                                // Rows without "@" never set the flag, so the address test is
                                // repeated here to keep them out of CC.
                                if (!RecipientFound && RecData[2].ToString().IndexOf("@") >= 0)
                                {
                                    CCRecipients += RecData[2].ToString();
                                    CCRecipients += OutlookApp == null ? "," : ";";
                                }
                                RecipientFound = false;
                            }
                            if (CCRecipients.Length > 0)
                            {
                                if (CCRecipients.Substring(CCRecipients.Length - 1, 1) == ";" ||
                                    CCRecipients.Substring(CCRecipients.Length - 1, 1) == ",")
                                {
                                    CCRecipients = CCRecipients.Substring(0, CCRecipients.Length - 1);
                                }
                            }
                        }
                    }
                }

                if (chkAdditionalRecipients.Checked && clbRecipients.CheckedItems.Count>0)
                {
                    // The employee CC list was trimmed above, so the next address needs its separator.
                    if (CCRecipients.Length > 0)
                    {
                        CCRecipients += OutlookApp == null ? "," : ";";
                    }
                    // Now, create the email string for the recipients
                    foreach (int checkedIndex in this.clbRecipients.CheckedIndices)
                    {
                        // This can be improved
                        System.Data.DataRowView RecData = (System.Data.DataRowView)this.clbRecipients.Items[checkedIndex];
                        if (RecData[2].ToString() != string.Empty && RecData[2].ToString().IndexOf("@") >= 0)
                        {
                            // The column 3 flag splits extras as in GenerateEmailList, except that
                            // unflagged extras go to CC here instead of To.
                            if ((bool)RecData[3])
                            {
                                BCCRecipients += RecData[2].ToString();
                                BCCRecipients += OutlookApp == null ? "," : ";";
                            }
                            else
                            {
                                CCRecipients += RecData[2].ToString();
                                CCRecipients += OutlookApp == null ? "," : ";";
                            }
                        }
                    }

                    if (CCRecipients.Length > 0)
                    {
                        if (CCRecipients.Substring(CCRecipients.Length - 1, 1) == ";" ||
                            CCRecipients.Substring(CCRecipients.Length - 1, 1) == ",")
                        {
                            CCRecipients = CCRecipients.Substring(0, CCRecipients.Length - 1);
                        }
                    }
                    if (BCCRecipients.Length > 0)
                    {
                        if (BCCRecipients.Substring(BCCRecipients.Length - 1, 1) == ";" ||
                            BCCRecipients.Substring(BCCRecipients.Length - 1, 1) == ",")
                        {
                            BCCRecipients = BCCRecipients.Substring(0, BCCRecipients.Length - 1);
                        }
                    }
                }
                else
                {
                    // With no extras, only To still carries a trailing separator. CC was already
                    // trimmed above.
                    if (ToRecipients.Length > 0)
                    {
                        if (ToRecipients.Substring(ToRecipients.Length - 1, 1) == ";" ||
                            ToRecipients.Substring(ToRecipients.Length - 1, 1) == ",")
                        {
                            ToRecipients = ToRecipients.Substring(0, ToRecipients.Length - 1);
                        }
                    }
                }
                // Example: the employee's own address is not checked but c@ is in CC. To becomes
                // "c@" and CC is cleared, so the caller still sends this employee's report.
                if (ToRecipients.Length == 0 && CCRecipients.Length > 0)
                {
                    ToRecipients = this.CCRecipients;
                    this.CCRecipients = "";
                }

                AccountField = GetAccountField();
                if (AccountField.Length > 0) // We don't want to do anything unless there's a valid email, i.e., yahoo, hotmail, gmail
                {
                    // Unlike GenerateEmailList, both CCSender and ToSenderBCCRecipients add the
                    // sender to CC here, leaving To as the employee.
                    switch (cs)
                    {
                        case CopySender.DoNotCopy: break;
                        case CopySender.CCSender:
                        case CopySender.ToSenderBCCRecipients:
                            if (CCRecipients.Length > 0)
                            {
                                CCRecipients += (OutlookApp == null ? "," : ";") + this.ixsatoDataSet2.Application.Rows[0][AccountField].ToString();
                            }
                            else
                            {
                                CCRecipients = this.ixsatoDataSet2.Application.Rows[0][AccountField].ToString();
                            }
                            break;
                        case CopySender.BCCSender:
                            if (BCCRecipients.Length > 0)
                            {
                                BCCRecipients += (OutlookApp == null ? "," : ";") + this.ixsatoDataSet2.Application.Rows[0][AccountField].ToString();
                            }
                            else
                            {
                                BCCRecipients = this.ixsatoDataSet2.Application.Rows[0][AccountField].ToString();
                            }
                            break;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
                return false;
            }
        }

        private void chkAssignments_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                clbAssignments.Enabled = chkAssignments.Checked;
                // The listbox also follows the filter: it is usable only for the employee report
                // with the filter off.
                chkAll.Enabled = chkAssignments.Checked == false && cmbReports.SelectedIndex == 1;  // this checkbox is only for employee reports
                lstEmployees.Enabled = chkAssignments.Checked == false && cmbReports.SelectedIndex == 1;
                if (cmbReports.SelectedIndex == 1)
                {
                    if (chkAssignments.Checked)
                    {
                        // The send and preview code picks the listbox path whenever anything is
                        // selected, so the selection is cleared to let the assignment filter take
                        // effect.
                        this.lstEmployees.ClearSelected();  // Clear the listbox selections
                    }
                    // The employee recipient checks are redone to follow either the selection or
                    // the checked assignments, whichever now applies.
                    this.SetEmployeeReportRecipients(); // Fill in the employee recipients
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        private void lstEmployees_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The recipients follow the selection first, so that Send sees them.
                SetEmployeeReportRecipients();

                // Buttons are recomputed after the recipients change, because IsValidForm counts
                // checked employee recipients.
                cmdSend.Enabled = IsValidForm();
                cmdPreview.Enabled = IsPreviewForm();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        private void chkSchedules_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Recomputes the Send and Preview buttons.
                cmdSend.Enabled = IsValidForm();
                cmdPreview.Enabled = IsPreviewForm();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        private void chkNoSchedules_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Recomputes the Send and Preview buttons.
                cmdSend.Enabled = IsValidForm();
                cmdPreview.Enabled = IsPreviewForm();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        private void clbRecipients_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // A click in the extra recipient list can change whether an extra recipient is
                // checked, which IsValidForm depends on.
                cmdSend.Enabled = IsValidForm();
                cmdPreview.Enabled = IsPreviewForm();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        private void chkReview_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The field is read by every GenerateOutlookEmail call in cmdSend_Click. The box
                // is visible only when Outlook is in use.
                DisplayOutlookEmail = chkReview.Checked;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        /// <summary>
        /// Builds and shows report views without emailing. It uses ExportFormat.None and true as
        /// the last ReportView argument. Any view with no data is closed here after a message. The
        /// employee report is previewed one view per employee, either from the listbox selection or
        /// from the assignment filter.
        /// </summary>
        private void cmdPreview_Click(object sender, EventArgs e)
        {
            string strAssignments = "";

            try
            {
                if (clbAssignments.CheckedItems.Count > 0 && chkAssignments.Checked)
                {
                    strAssignments = GetAssignments();
                }

                switch (cmbReports.SelectedIndex)
                {
                    case 0: // Department Report
                        System.String jdList = Department.GetDayJulianList(dtpStart.Value, dtpEnd.Value);
                        // Each view is built with the current sort order, dates and assignment
                        // filter. A view with data is handed to Preview and is not closed by this
                        // method.
                        ReportView rv = new ReportView((ReportType)(cmbReports.SelectedIndex + 1), this.dtpStart.Value, this.dtpEnd.Value, ExportFormat.None, strAssignments, Sort, this.installdir, this.lstDepts.Text, (int)this.lstDepts.SelectedValue, this.OutlookApp, ConnectionString, jdList, true);
                    
                        if (rv.ReportHasData)
                        {
                            rv.Preview();
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("There is no data for the department, time period, and assignments chosen.  Please check the report parameters and try again.", "Department Report", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                            rv.Close();
                        }
                        break;

                    case 1: // Employee Report
                        // Counts employees whose report had no data, so a single message covers
                        // all of them after the loop.
                        int missingEmployees = 0;
                        if (lstEmployees.SelectedIndices.Count > 0)
                        {
                            //
                            // ---------------      LISTBOX ENABLED   ---------------
                            // all individual employees selected in the listbox
                            //
                            foreach (object item in lstEmployees.SelectedItems)
                            {
                                System.Data.DataRowView EmployeeData = (System.Data.DataRowView)item;
                                if (EmployeeData[0].ToString() != string.Empty)
                                {
                                    Employee emp = new Employee(this.dtpStart.Value, this.dtpEnd.Value,
                                        EmployeeData[0].ToString(), (int)EmployeeData[1], this.lstDepts.Text,
                                        EmployeeData[3].ToString(), EmployeeData[4].ToString());
                                    rv = new ReportView((ReportType)(cmbReports.SelectedIndex + 1), (int)this.lstDepts.SelectedValue, this.dtpStart.Value, this.dtpEnd.Value, strAssignments, this.OutlookApp, ConnectionString, true);
                                    rv.LoadEmployeeReport(emp);

                                    if (rv.ReportHasData)
                                    {
                                        rv.Preview();
                                        // When the ReportPreview setting in Application row 0 is
                                        // "1", only the first employee with data is previewed. For
                                        // example, with three selected employees and data for the
                                        // first, one preview opens. This early return also skips
                                        // the missing-data message.
                                        if (this.ixsatoDataSet2.Application.Rows[0]["ReportPreview"].ToString() == "1")
                                        {
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        missingEmployees++;
                                        rv.Close();
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (chkAssignments.Checked && clbAssignments.CheckedItems.Count>0)
                            {
                                int selectedItemsCount = 0;
                                foreach (object item in clbAssignments.CheckedItems)
                                {
                                    System.Data.DataRowView AssignmentData = (System.Data.DataRowView)item;
                                    selectedItemsCount += (int)AssignmentData[1];
                                }

                                //
                                // ---------------      LISTBOX DISABLED   ---------------
                                //
                                foreach (System.Data.DataRowView EmployeeData in this.lstEmployees.Items)
                                {
                                    foreach (object item in clbAssignments.CheckedItems)
                                    {
                                        System.Data.DataRowView AssignmentData = (System.Data.DataRowView)item;
                                        // Same assignment match as the send path: employee column
                                        // 3 against checked assignment column 0. This path has no
                                        // ReportPreview early stop.
                                        if (AssignmentData[0].ToString() == EmployeeData[3].ToString())
                                        {
                                            Employee emp = new Employee(this.dtpStart.Value, this.dtpEnd.Value, EmployeeData[0].ToString(), (int)EmployeeData[1], this.lstDepts.Text, EmployeeData[3].ToString(), EmployeeData[4].ToString());
                                            rv = new ReportView((ReportType)(cmbReports.SelectedIndex + 1), (int)this.lstDepts.SelectedValue, this.dtpStart.Value, this.dtpEnd.Value, strAssignments, this.OutlookApp, ConnectionString, true);
                                            rv.LoadEmployeeReport(emp);
                                            if (rv.ReportHasData)
                                            {
                                                rv.Preview();
                                            }
                                            else
                                            {
                                                missingEmployees++;
                                                rv.Close();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (missingEmployees > 0)
                        {
                            System.Windows.Forms.MessageBox.Show("There is no data for one or more Employee(s), for the time period and/or assignments chosen.", "Department Report", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                        }
                        break;

                    case 2: // Bar Chart Report
                        // The preview bar chart constructor takes no export format, unlike the one
                        // in cmdSend_Click.
                        BarChartReport bcr = new BarChartReport(this.dtpStart.Value, this.dtpEnd.Value, this.lstDepts.Text, (int)this.lstDepts.SelectedValue, Sort);
                        rv = new ReportView((ReportType)(cmbReports.SelectedIndex + 1), bcr, strAssignments, this.OutlookApp, ConnectionString, true);
                        if (rv.ReportHasData)
                        {
                            rv.Preview();
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("There is no data for the department, time period and assignments chosen.  Please check the report parameters and try again.", "Department Report", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                            rv.Close();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        /// <summary>
        /// Applies the chosen employee recipient preset. OleDb errors are reported separately with
        /// their error code.
        /// </summary>
        private void cmbEmployeeRecipients_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                SetEmployeeRecipients();
            }
            catch (OleDbException oleex)
            {
                System.Windows.Forms.MessageBox.Show("Error Code: " + oleex.ErrorCode + "\r\nError Message: " + oleex.Message, "Show Department List", System.Windows.Forms.MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        /// <summary>
        /// Applies a preset to clbEmployeeRecipients. Index 0 checks employees scheduled in the
        /// range in this department, limited to checked assignments when the filter is on. Index 1
        /// checks scheduled employees without the filter, and 2 checks employees with no schedule
        /// in the range. Index 3 checks all, 4 clears all, and -1 does nothing. Query results are
        /// matched to list items by display name, so two employees with the same name are checked
        /// together.
        /// </summary>
        private bool SetEmployeeRecipients()
        {
            string dtSQL = "";
            OleDbCommand CmdEmailPop = null;
            OleDbDataAdapter DaEmailPop = null;
            List<object> sqlParameters = new List<object>();

            try
            {
                switch (cmbEmployeeRecipients.SelectedIndex)
                {
                    case -1:
                        return true;
                    case 0:
                        // Parameters are positional, so they are added in the order the ? marks
                        // appear: start, end, department. Dates are passed as OLE Automation
                        // doubles for comparison with [Day Julian].
                        sqlParameters.Add(this.dtpStart.Value.ToOADate());
                        sqlParameters.Add(this.dtpEnd.Value.ToOADate());
                        sqlParameters.Add(this.lstDepts.SelectedValue);
                        if (chkAssignments.Checked && clbAssignments.CheckedItems.Count>0)
                        {
                            string assignmentParameters = "";
                            foreach (object item in this.clbAssignments.CheckedItems)
                            {
                                // One placeholder per checked assignment, trimmed at the end:
                                // three assignments give "?, ?, ?" inside IN (...).
                                assignmentParameters += "?, ";
                                sqlParameters.Add(this.clbAssignments.GetItemText(item));
                            }
                            dtSQL = "SELECT Distinct [First Name] & \" \" & [Last Name] as EmployeeName, Email FROM Employee INNER JOIN [Day Schedule] ON Employee.Employee=[Day Schedule].Employee WHERE [Day Julian] BETWEEN ? AND ? AND [Dep Number]=? AND Assignment IN (" + assignmentParameters.Substring(0, assignmentParameters.Length - 2) + ")";
                        }
                        else
                        {
                            dtSQL = "SELECT Distinct [First Name] & \" \" & [Last Name] as EmployeeName, Email FROM Employee INNER JOIN [Day Schedule] ON Employee.Employee=[Day Schedule].Employee WHERE [Day Julian] BETWEEN ? AND ? AND [Dep Number]=?";
                        }
                        break;
                    case 1:
                        sqlParameters.Add(this.dtpStart.Value.ToOADate());
                        sqlParameters.Add(this.dtpEnd.Value.ToOADate());
                        sqlParameters.Add(this.lstDepts.SelectedValue);
                        dtSQL = "SELECT Distinct [First Name] & \" \" & [Last Name] as EmployeeName, Email FROM Employee INNER JOIN [Day Schedule] ON Employee.Employee=[Day Schedule].Employee WHERE [Day Julian] BETWEEN ? AND ? AND [Dep Number]=?";
                        break;
                    // The department ? comes first in this SQL, so the department parameter is
                    // added before the dates.
                    case 2:
                        sqlParameters.Add(this.lstDepts.SelectedValue);
                        sqlParameters.Add(this.dtpStart.Value.ToOADate());
                        sqlParameters.Add(this.dtpEnd.Value.ToOADate());
                        dtSQL = "SELECT Distinct [First Name] & \" \" & [Last Name] as EmployeeName, Email FROM Employee WHERE [Dep Number]=? AND Employee.Employee NOT IN (SELECT Distinct [Day Schedule].[Employee] FROM [Day Schedule] WHERE [Day Julian] BETWEEN ? AND ?)";
                        break;
                    case 3:
                        for (int i = 0; i < clbEmployeeRecipients.Items.Count; i++)
                        {
                            clbEmployeeRecipients.SetItemChecked(i, true);
                        }
                        // The check-all and clear-all presets need no query. The finally block
                        // still resets the change flag and recomputes Send.
                        return true;
                    case 4:
                        for (int i = 0; i < clbEmployeeRecipients.Items.Count; i++)
                        {
                            clbEmployeeRecipients.SetItemChecked(i, false);
                        }
                        return true;
                }

                // This uses its own connection, not the employee worker's. The adapter opens a closed
                // connection for Fill and closes it again, so no Open call is needed.
                CmdEmailPop = new OleDbCommand(dtSQL, new OleDbConnection(this.ConnectionString));
                CmdEmailPop.CommandType = CommandType.Text;
                // Parameter values are added in list order, which must match the order of the ?
                // marks in dtSQL.
                foreach (object value in sqlParameters)
                {
                    CmdEmailPop.Parameters.AddWithValue("?", value);
                }
                DaEmailPop = new OleDbDataAdapter(CmdEmailPop);
                this.dtEmails = new DataTable();

                DaEmailPop.Fill(dtEmails);

                // New code to Email Checkboxes
                for (int dtRows = 0; dtRows < clbEmployeeRecipients.Items.Count; dtRows++)
                {
                    // Everything is unchecked first, so only employees returned by the query end
                    // up checked.
                    clbEmployeeRecipients.SetItemChecked(dtRows, false);
                }
                for (int dtRows = 0; dtRows < clbEmployeeRecipients.Items.Count; dtRows++)
                {
                    for (int dtItems = 0; dtItems <dtEmails.Rows.Count; dtItems++)
                    {
                        // A list item is checked as soon as its display text equals a returned
                        // EmployeeName. The break stops scanning further rows for that item.
                        if (clbEmployeeRecipients.GetItemText(clbEmployeeRecipients.Items[dtRows]) == dtEmails.Rows[dtItems]["EmployeeName"].ToString())
                        {
                            clbEmployeeRecipients.SetItemChecked(dtRows, true);
                            break;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
                return false;
            }
            finally
            {
                // The change flag is cleared after every run, including early returns, so
                // clbAssignments_SelectedValueChanged reruns the preset only after a new
                // assignment change. Only Send is recomputed here, not Preview.
                this.HaveAssignmentsChanged = false;
                this.cmdSend.Enabled = IsValidForm();
                if (CmdEmailPop != null) { CmdEmailPop.Dispose(); }
                if (DaEmailPop != null) { DaEmailPop.Dispose(); }
            }
        }

        private void clbAssignments_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                // ItemCheck fires before the new state is applied, so the flag only notes that a
                // real change is pending. clbAssignments_SelectedValueChanged acts on it.
                if (e.NewValue != e.CurrentValue)
                {
                    this.HaveAssignmentsChanged = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        private void clbEmployeeRecipients_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Checked employee recipients count toward IsValidForm, so Send is recomputed
                // after a click in the list.
                this.cmdSend.Enabled = IsValidForm();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        private void clbAssignments_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The employee report recipients are set first. When a preset query then runs, it
                // unchecks the list and re-checks by its own rule, so its result is what remains.
                if (cmbReports.SelectedIndex == 1)
                {
                    this.SetEmployeeReportRecipients();
                }
                if (this.HaveAssignmentsChanged)
                {
                    this.SetEmployeeRecipients();
                }
                this.cmdSend.Enabled = IsValidForm();
                this.cmdPreview.Enabled = IsPreviewForm();
                
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        private void miEmailAccounts_Click(object sender, EventArgs e)
        {
            try
            {
                // The settings dialog is modal. The account list is rebuilt only after it closes.
                AccountSettings AS = new AccountSettings();
                AS.ShowDialog();

                // now reload the application table
                this.ixsatoDataSet2.Application.Clear();
                // Clearing before Fill leaves row 0 holding only the freshly saved account
                // settings that BindEmailAccounts reads.
                this.applicationTableAdapter.Fill(this.ixsatoDataSet2.Application);

                // Load the application table so that account settings can be displayed
                BindEmailAccounts();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
            
        }

        /// <summary>
        /// The four sort items behave like radio items: the clicked one is checked and the other
        /// three unchecked. The Sort field is read by the next send or preview.
        /// </summary>
        private void miLastName_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.miLastName.Checked)
                {
                    this.miLastName.Checked = true;
                }
                this.miStartTime.Checked = false;
                this.miAssignment.Checked = false;
                this.miLaborType.Checked = false;
                Sort = IXSATOSort.LastName;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        /// <summary>
        /// Selects sorting by start time. This item is enabled for the bar chart report and
        /// disabled for the department report.
        /// </summary>
        private void miStartTime_Click(object sender, EventArgs e)
        {
            try
            {
                this.miLastName.Checked = false;
                if (!this.miStartTime.Checked)
                {
                    this.miStartTime.Checked = true;
                }
                this.miAssignment.Checked = false;
                this.miLaborType.Checked = false;
                Sort = IXSATOSort.StartTime;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        /// <summary>
        /// Selects sorting by assignment.
        /// </summary>
        private void miAssignment_Click(object sender, EventArgs e)
        {
            try
            {
                this.miLastName.Checked = false;
                this.miStartTime.Checked = false;
                if (!this.miAssignment.Checked)
                {
                    this.miAssignment.Checked = true;
                }
                this.miLaborType.Checked = false;
                Sort = IXSATOSort.Assignment;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        /// <summary>
        /// Selects sorting by labor type.
        /// </summary>
        private void miLaborType_Click(object sender, EventArgs e)
        {
            try
            {
                this.miLastName.Checked = false;
                this.miStartTime.Checked = false;
                this.miAssignment.Checked = false;
                if (!this.miLaborType.Checked)
                {
                    this.miLaborType.Checked = true;
                }
                Sort = IXSATOSort.LaborType;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        private void miERHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // The help file path is the install directory concatenated directly with the file
                // name, so installdir must end with a path separator.
                ElroRix.HTMLHelp.HtmlHelp((int)this.Handle, this.installdir + "IXSATOHelp.chm", 15, 240);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        /// <summary>
        /// Makes the employee recipient checks mirror the employee report's subject. With the
        /// filter off, the selected employees are matched by id in column 1. With the filter on,
        /// employees are matched when column 3 equals a checked assignment name. For example,
        /// selecting employees 7 and 9 leaves exactly those two rows checked. With neither a
        /// selection nor a checked assignment, everything stays unchecked.
        /// </summary>
        private bool SetEmployeeReportRecipients()
        {
            try
            {
                for (int i = 0; i < clbEmployeeRecipients.Items.Count; i++)
                {
                    // Every row is unchecked first, so a deselected employee or an unchecked
                    // assignment also drops its recipient.
                    clbEmployeeRecipients.SetItemCheckState(i, CheckState.Unchecked);
                }

                // Then, loop through the employee recipients
                //
                if (chkAssignments.Checked == false)
                {
                    if (lstEmployees.SelectedIndices.Count > 0)
                    {
                        foreach (object item in lstEmployees.SelectedItems)
                        {
                            System.Data.DataRowView EmployeeData = (System.Data.DataRowView)item;
                            if (EmployeeData[0].ToString() != string.Empty)
                            {
                                for (int i = 0; i < clbEmployeeRecipients.Items.Count; i++)
                                {
                                    System.Data.DataRowView EmployeeEmailData = (System.Data.DataRowView)clbEmployeeRecipients.Items[i];
                                    if (EmployeeEmailData[1].ToString() == EmployeeData[1].ToString())
                                    {
                                        clbEmployeeRecipients.SetItemCheckState(i, CheckState.Checked);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (clbAssignments.CheckedIndices.Count > 0)
                    {
                        foreach (object item in clbAssignments.CheckedItems)
                        {
                            System.Data.DataRowView AssignmentData = (System.Data.DataRowView)item;
                            if (AssignmentData[0].ToString() != string.Empty)
                            {
                                for (int i = 0; i < clbEmployeeRecipients.Items.Count; i++)
                                {
                                    System.Data.DataRowView EmployeeEmailData = (System.Data.DataRowView)clbEmployeeRecipients.Items[i];
                                    if (EmployeeEmailData[3].ToString() == AssignmentData[0].ToString())
                                    {
                                        clbEmployeeRecipients.SetItemCheckState(i, CheckState.Checked);
                                    }
                                }
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
                return false;
            }

        }

        /// <summary>
        /// Sets the ref flag when any extra recipient is checked, or when a checked employee
        /// recipient with "@" falls outside the selected employees or the checked assignments.
        /// These are the same rules GenerateEmployeeReportEmailList uses to fill CC. The caller
        /// must start the flag at false, because it is only ever set to true. The return value is
        /// true unless an exception was shown.
        /// </summary>
        private bool DoesEmployeeReportHaveAdditionalRecipients(ref bool HasAdditionalRecipients) 
        {
            bool RecipientFound = false;

            try
            {
                if (chkAdditionalRecipients.Checked && clbRecipients.CheckedItems.Count > 0)
                {
                    HasAdditionalRecipients = true;
                }
                else
                {
                    if (chkAssignments.Checked == false)
                    {
                        if (lstEmployees.SelectedIndices.Count > 0)
                        {
                            for (int index = 0; index < this.clbEmployeeRecipients.CheckedItems.Count; index++)
                            {
                                System.Data.DataRowView RecData = (System.Data.DataRowView)this.clbEmployeeRecipients.CheckedItems[index];
                                if (RecData[2].ToString() != string.Empty && RecData[2].ToString().IndexOf("@") >= 0)
                                {
                                    foreach (object itemEmployee in lstEmployees.SelectedItems)
                                    {
                                        System.Data.DataRowView EmployeeData = (System.Data.DataRowView)itemEmployee;
                                        if (RecData[1].ToString() == EmployeeData[1].ToString())
                                        {
                                            RecipientFound = true;
                                        }
                                    }
                                    if (!RecipientFound)
                                    {
                                        // The first outside recipient is enough, so the method
                                        // returns without scanning further.
                                        HasAdditionalRecipients = true;
                                        return true;
                                    }
                                    RecipientFound = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (clbAssignments.CheckedIndices.Count > 0)
                        {
                            for (int index = 0; index < this.clbEmployeeRecipients.CheckedItems.Count; index++)
                            {
                                System.Data.DataRowView RecData = (System.Data.DataRowView)this.clbEmployeeRecipients.CheckedItems[index];
                                if (RecData[2].ToString() != string.Empty && RecData[2].ToString().IndexOf("@") >= 0)
                                {
                                    foreach (object itemAssignment in clbAssignments.CheckedItems)
                                    {
                                        System.Data.DataRowView AssignmentData = (System.Data.DataRowView)itemAssignment;
                                        if (RecData[3].ToString() == AssignmentData[0].ToString())
                                        {
                                            RecipientFound = true;
                                        }
                                    }
                                    if (!RecipientFound)
                                    {
                                        HasAdditionalRecipients = true;
                                        return true;
                                    }
                                    RecipientFound = false;
                                }
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
                return false;
            }
        }

        private void chkAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Checking All selects every employee and then checks their recipients. Unchecking
                // deselects everyone, clears all employee recipient checks and reselects the first
                // employee.
                if (chkAll.Checked)
                {
                    for (int i = 0; i < this.lstEmployees.Items.Count; i++)
                    {
                       this.lstEmployees.SetSelected(i, true);
                    }
                    SetEmployeeReportRecipients();
                }
                else
                {
                    for (int i = 0; i < this.lstEmployees.Items.Count; i++)
                    {
                        this.lstEmployees.SetSelected(i, false);
                    }
                    for (int i = 0; i < clbEmployeeRecipients.Items.Count; i++)
                    {
                        clbEmployeeRecipients.SetItemChecked(i,false);
                    }
                    // With an empty employee list, index 0 does not exist, so this throws and the
                    // catch shows the error.
                    this.lstEmployees.SetSelected(0, true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        /// <summary>
        /// Unchecks every employee recipient and every extra recipient. Called when the report type
        /// changes.
        /// </summary>
        private bool ClearRecipients()
        {
            try
            {
                for (int i = 0; i < clbEmployeeRecipients.Items.Count; i++)
                {
                    clbEmployeeRecipients.SetItemCheckState(i, CheckState.Unchecked);
                }

                for (int i = 0; i < clbRecipients.Items.Count; i++)
                {
                    clbRecipients.SetItemCheckState(i, CheckState.Unchecked);
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the account list from the accounts in Application row 0 that have both an
        /// account name and a password, and binds it to DefaultAccount. The previous choice is
        /// restored when it was above 0. Values 1 to 4 are later cast to SMTPType by
        /// GetAccountField and cmdSend_Click. For example, with only Hotmail configured the list
        /// holds a single row with value "2".
        /// </summary>
        private bool BindEmailAccounts()
        {
            DataTable DT = null;
            int AccountSelectedValue = 0;

            try
            {
                if (cmbAccount.DataBindings.Count > 0)
                {
                    // The old DefaultAccount binding is removed first so it is not left attached
                    // while DataSource is replaced.
                    cmbAccount.DataBindings.Clear();
                }

                // The current choice is read before the list is replaced. It is null on the first
                // call from EmailReport_Load, which leaves 0, so nothing is restored.
                if (cmbAccount.SelectedValue != null) { AccountSelectedValue = Convert.ToInt32(cmbAccount.SelectedValue); }

                // Clear the old account binding list
                //
                DT = new DataTable();
                DT.Columns.Add("Value");
                DT.Columns.Add("Display");

                // Gmail Account
                //
                if (this.ixsatoDataSet2.Application.Rows[0]["GmailAccount"].ToString().Length > 0 && this.ixsatoDataSet2.Application.Rows[0]["GmailPWD"].ToString().Length > 0)
                {
                    DT.Rows.Add(1, "Gmail");
                }

                // Hotmail Account
                //
                if (this.ixsatoDataSet2.Application.Rows[0]["HotmailAccount"].ToString().Length > 0 && this.ixsatoDataSet2.Application.Rows[0]["HotmailPWD"].ToString().Length > 0)
                {
                    DT.Rows.Add(2, "Hotmail");
                }

                // Yahoo! Mail Account and not Yahoo! Plus
                //
                if (this.ixsatoDataSet2.Application.Rows[0]["YahooAccount"].ToString().Length > 0 && this.ixsatoDataSet2.Application.Rows[0]["YahooPWD"].ToString().Length > 0 && this.ixsatoDataSet2.Application.Rows[0]["YahooPWD"] != null && (bool)this.ixsatoDataSet2.Application.Rows[0]["IsYahooPlus"] == false)
                {
                    DT.Rows.Add(3, "Yahoo! Mail");
                }

                // Yahoo! Mail Plus Account
                //
                if (this.ixsatoDataSet2.Application.Rows[0]["YahooAccount"].ToString().Length > 0 && this.ixsatoDataSet2.Application.Rows[0]["YahooPWD"].ToString().Length > 0 && this.ixsatoDataSet2.Application.Rows[0]["YahooPWD"] != null && (bool)this.ixsatoDataSet2.Application.Rows[0]["IsYahooPlus"] == true)
                {
                    DT.Rows.Add(4, "Yahoo! Mail Plus");
                }

                // Now, create the email account labels for the account checkboxes
                cmbAccount.DisplayMember = "Display";
                cmbAccount.ValueMember = "Value";
                cmbAccount.DataSource = DT;

                // Binding to DefaultAccount makes the stored default the selection.
                cmbAccount.DataBindings.Add("SelectedValue", this.applicationbindingSource, "DefaultAccount", true);

                // Select the item that was there before
                if (AccountSelectedValue > 0)
                {
                    // Selecting the earlier value after binding keeps the user's choice across an
                    // account-settings edit.
                    cmbAccount.SelectedValue = AccountSelectedValue;
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
                return false;
            }
        }

        /// <summary>
        /// Maps the selected account to the Application column that holds its address: 1 to
        /// GmailAccount, 2 to HotmailAccount, 3 or 4 to YahooAccount. A null selection converts to
        /// 0 and gives an empty string, which makes both recipient builders skip the sender copy.
        /// </summary>
        private string GetAccountField()
        {
            string result = "";
            SMTPType smtpType;
            try
            {
                smtpType = (SMTPType)Convert.ToInt32(cmbAccount.SelectedValue);
                switch (smtpType)
                {
                    case SMTPType.Gmail:
                        result = "GmailAccount";
                        break;
                    case SMTPType.Hotmail:
                        result = "HotmailAccount";
                        break;
                    case SMTPType.Yahoo:
                    case SMTPType.YahooPlus:
                        result = "YahooAccount";
                        break;
                }
                return result;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
                return "";
            }
        }
    }
}
