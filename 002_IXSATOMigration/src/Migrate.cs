/*
 * Copies scheduling data and settings files from an older IXSATO installation's IXSATO.MDB into a
 * newer one, driven by one Windows form. Editing a path, ticking a box or changing the department
 * selection runs ValidateForm. ValidateForm checks the old database and starts a background load
 * of its departments into the list. The Migrate button then checks the new database and asks for
 * the old database's password when one is set. It runs MigrateTables, which fills SQL templates
 * from the new installation's Migration folder and executes them against the new database, and
 * then CopyFiles. Both steps share the progress window, the progress total and the path fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;
using System.IO;

namespace IXSATO_Migration
{
    /// <summary>
    /// Single form that checks the old and new IXSATO.MDB databases and copies the chosen departments
    /// from old to new through the query files in the new installation's Migration folder. It can
    /// also copy the settings files.
    /// </summary>
    public class Migrate : Form
    {
        private IContainer components = null;
        private Button cmdMigrate;
        private Button cmdClose;
        private FolderBrowserDialog fbd;
        private GroupBox groupBox1;
        private Label lblNew;
        private Label label2;
        private Button cmdBrowseNew;
        private TextBox txtPathNew;
        private Label lblOld;
        private Label label1;
        private Button cmdBrowseOld;
        private TextBox txtPathOld;
        private ListBox lstDepartments;
        private GroupBox frmMigrate;
        private Label label3;
        private CheckBox chkFiles;
        private CheckBox chkData;
        private BackgroundWorker bwDepts;

        /// <summary>
        /// Result of the background department query; it becomes the list's data source when the
        /// worker completes, and it is disposed when the form closes.
        /// </summary>
        private DataTable dtDepts;
        /// <summary>
        /// Progress window opened by ToggleProgressForm("open"); lblStatus and pb below point at
        /// controls found on it by name.
        /// </summary>
        private Progress pg;
        private ProgressBar pb;
        private Label lblStatus;

        /// <summary>
        /// Each adapter is given the command of the same side as its SelectCommand, so a Fill runs
        /// whatever text that shared command holds at that moment.
        /// </summary>
        OleDbDataAdapter daOld = new OleDbDataAdapter();
        OleDbDataAdapter daNew = new OleDbDataAdapter();

        /// <summary>
        /// One connection per database, reused by every query; each step opens it, runs one command
        /// and closes it again.
        /// </summary>
        OleDbConnection cnOld = new OleDbConnection();
        OleDbConnection cnNew = new OleDbConnection();

        OleDbCommand cmdOld = new OleDbCommand();
        OleDbCommand cmdNew = new OleDbCommand();

        /// <summary>
        /// After validation these hold full file paths ending in "\IXSATO.MDB", not directories;
        /// CopyFiles cuts them back to the directory part.
        /// </summary>
        string pathold = "";
        string pathnew = "";
        /// <summary>
        /// The new installation's directory plus "Migration\", set by ValidateNewDatabase and used
        /// to read the SQL template files.
        /// </summary>
        string pathmigration = "";
        /// <summary>
        /// Filled from the old database's BigBoss value during validation; an empty string means
        /// the Migrate button asks for no password.
        /// </summary>
        public string password = "";

        /// <summary>
        /// Running progress bar value shared by MigrateTables and CopyFiles; it is cast to int each
        /// time it is shown.
        /// </summary>
        double totalprogress;
        /// <summary>
        /// Read by cmdMigrate_Click after the password dialog closes; the migration continues only
        /// when it is true.
        /// </summary>
        public bool IsValidated;

        public Migrate()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires their events. The department list uses
        /// MultiSimple selection, so each click toggles a department without Ctrl. The old path box
        /// handles both TextChanged and Leave, and the new path box handles only Leave.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Migrate));
            this.cmdMigrate = new Button();
            this.cmdClose = new Button();
            this.fbd = new FolderBrowserDialog();
            this.groupBox1 = new GroupBox();
            this.lblNew = new Label();
            this.label2 = new Label();
            this.cmdBrowseNew = new Button();
            this.txtPathNew = new TextBox();
            this.lblOld = new Label();
            this.label1 = new Label();
            this.cmdBrowseOld = new Button();
            this.txtPathOld = new TextBox();
            this.lstDepartments = new ListBox();
            this.frmMigrate = new GroupBox();
            this.label3 = new Label();
            this.chkFiles = new CheckBox();
            this.chkData = new CheckBox();
            this.bwDepts = new BackgroundWorker();
            this.groupBox1.SuspendLayout();
            this.frmMigrate.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdMigrate
            // 
            this.cmdMigrate.Location = new Point(541, 286);
            this.cmdMigrate.Name = "cmdMigrate";
            this.cmdMigrate.Size = new Size(75, 23);
            this.cmdMigrate.TabIndex = 8;
            this.cmdMigrate.Text = "Migrate";
            this.cmdMigrate.UseVisualStyleBackColor = true;
            this.cmdMigrate.Click += new EventHandler(this.cmdMigrate_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Location = new Point(631, 286);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new Size(75, 23);
            this.cmdClose.TabIndex = 9;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new EventHandler(this.cmdClose_Click);
            // 
            // fbd
            // 
            this.fbd.RootFolder = Environment.SpecialFolder.MyComputer;
            this.fbd.ShowNewFolderButton = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblNew);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cmdBrowseNew);
            this.groupBox1.Controls.Add(this.txtPathNew);
            this.groupBox1.Controls.Add(this.lblOld);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cmdBrowseOld);
            this.groupBox1.Controls.Add(this.txtPathOld);
            this.groupBox1.Location = new Point(32, 19);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(674, 150);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Please select the IXSATO Program Directories:";
            // 
            // lblNew
            // 
            this.lblNew.AutoSize = true;
            this.lblNew.ForeColor = Color.Red;
            this.lblNew.Location = new Point(457, 88);
            this.lblNew.Name = "lblNew";
            this.lblNew.Size = new Size(126, 13);
            this.lblNew.TabIndex = 18;
            this.lblNew.Text = "(Directory does not exist.)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(17, 88);
            this.label2.Name = "label2";
            this.label2.Size = new Size(237, 13);
            this.label2.TabIndex = 17;
            this.label2.Text = "Please select the new IXSATO installation directory:";
            // 
            // cmdBrowseNew
            // 
            this.cmdBrowseNew.Location = new Point(590, 102);
            this.cmdBrowseNew.Name = "cmdBrowseNew";
            this.cmdBrowseNew.Size = new Size(75, 23);
            this.cmdBrowseNew.TabIndex = 16;
            this.cmdBrowseNew.Text = "Browse...";
            this.cmdBrowseNew.UseVisualStyleBackColor = true;
            this.cmdBrowseNew.Click += new EventHandler(this.cmdBrowseNew_Click);
            // 
            // txtPathNew
            // 
            this.txtPathNew.Location = new Point(20, 104);
            this.txtPathNew.Name = "txtPathNew";
            this.txtPathNew.Size = new Size(563, 20);
            this.txtPathNew.TabIndex = 15;
            this.txtPathNew.Leave += new EventHandler(this.txtPathNew_Leave);
            // 
            // lblOld
            // 
            this.lblOld.AutoSize = true;
            this.lblOld.ForeColor = Color.Red;
            this.lblOld.Location = new Point(458, 30);
            this.lblOld.Name = "lblOld";
            this.lblOld.Size = new Size(126, 13);
            this.lblOld.TabIndex = 14;
            this.lblOld.Text = "(Directory does not exist.)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(17, 25);
            this.label1.Name = "label1";
            this.label1.Size = new Size(257, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "Please select the previous IXSATO installation directory:";
            // 
            // cmdBrowseOld
            // 
            this.cmdBrowseOld.Location = new Point(591, 45);
            this.cmdBrowseOld.Name = "cmdBrowseOld";
            this.cmdBrowseOld.Size = new Size(75, 23);
            this.cmdBrowseOld.TabIndex = 12;
            this.cmdBrowseOld.Text = "Browse...";
            this.cmdBrowseOld.UseVisualStyleBackColor = true;
            this.cmdBrowseOld.Click += new EventHandler(this.cmdBrowseOld_Click);
            // 
            // txtPathOld
            // 
            this.txtPathOld.Location = new Point(20, 46);
            this.txtPathOld.Name = "txtPathOld";
            this.txtPathOld.Size = new Size(564, 20);
            this.txtPathOld.TabIndex = 11;
            this.txtPathOld.TextChanged += new EventHandler(this.txtPathOld_TextChanged);
            this.txtPathOld.Leave += new EventHandler(this.txtPathOld_Leave);
            // 
            // lstDepartments
            // 
            this.lstDepartments.FormattingEnabled = true;
            this.lstDepartments.Location = new Point(456, 15);
            this.lstDepartments.Name = "lstDepartments";
            this.lstDepartments.SelectionMode = SelectionMode.MultiSimple;
            this.lstDepartments.Size = new Size(204, 69);
            this.lstDepartments.TabIndex = 2;
            this.lstDepartments.SelectedIndexChanged += new EventHandler(this.lstDepartments_SelectedIndexChanged);
            // 
            // frmMigrate
            // 
            this.frmMigrate.Controls.Add(this.label3);
            this.frmMigrate.Controls.Add(this.lstDepartments);
            this.frmMigrate.Controls.Add(this.chkFiles);
            this.frmMigrate.Controls.Add(this.chkData);
            this.frmMigrate.Location = new Point(32, 180);
            this.frmMigrate.Name = "frmMigrate";
            this.frmMigrate.Size = new Size(674, 94);
            this.frmMigrate.TabIndex = 15;
            this.frmMigrate.TabStop = false;
            this.frmMigrate.Text = "Please select data to migrate: ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(297, 16);
            this.label3.Name = "label3";
            this.label3.Size = new Size(159, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Select Department(s) to Migrate:";
            // 
            // chkFiles
            // 
            this.chkFiles.AutoSize = true;
            this.chkFiles.Location = new Point(24, 41);
            this.chkFiles.Name = "chkFiles";
            this.chkFiles.Size = new Size(157, 17);
            this.chkFiles.TabIndex = 1;
            this.chkFiles.Text = "Migrate Application Settings";
            this.chkFiles.UseVisualStyleBackColor = true;
            this.chkFiles.CheckedChanged += new EventHandler(this.chkFiles_CheckedChanged);
            // 
            // chkData
            // 
            this.chkData.AutoSize = true;
            this.chkData.Location = new Point(24, 18);
            this.chkData.Name = "chkData";
            this.chkData.Size = new Size(143, 17);
            this.chkData.TabIndex = 0;
            this.chkData.Text = "Migrate Scheduling Data";
            this.chkData.UseVisualStyleBackColor = true;
            this.chkData.CheckedChanged += new EventHandler(this.chkData_CheckedChanged);
            // 
            // bwDepts
            // 
            this.bwDepts.DoWork += new DoWorkEventHandler(this.bwDepts_DoWork);
            this.bwDepts.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bwDepts_RunWorkerCompleted);
            // 
            // Migrate
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(719, 322);
            this.Controls.Add(this.frmMigrate);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.cmdMigrate);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Migrate";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "IXSATO Migration Tool";
            this.FormClosing += new FormClosingEventHandler(this.Migrate_FormClosing);
            this.Load += new EventHandler(this.Migrate_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.frmMigrate.ResumeLayout(false);
            this.frmMigrate.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// ValidateForm runs even when the dialog is cancelled, so the Migrate button also reflects
        /// a path that was typed by hand.
        /// </summary>
        private void cmdBrowseOld_Click(object sender, EventArgs e)
        {
            try
            {
                fbd.Description = "Select Previous IXSATO Install Folder";
                if (fbd.ShowDialog(this) == DialogResult.OK)
                {
                    txtPathOld.Text = fbd.SelectedPath;
                }
                cmdMigrate.Enabled = ValidateForm();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Browse Dialog Error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Same steps as the old-path browse, but the chosen folder goes into the new-path box.
        /// </summary>
        private void cmdBrowseNew_Click(object sender, EventArgs e)
        {
            try
            {
                fbd.Description = "Select Previous IXSATO Install Folder";
                if (fbd.ShowDialog(this) == DialogResult.OK)
                {
                    txtPathNew.Text = fbd.SelectedPath;
                }
                cmdMigrate.Enabled = ValidateForm();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Browse Dialog Error", MessageBoxButtons.OK);
            }
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "IXSATO Migration Tool", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Runs the whole migration in order: the new database check, then the optional password
        /// prompt, then the data, then the files. The first step that returns false stops the later
        /// ones.
        /// </summary>
        private void cmdMigrate_Click(object sender, EventArgs e)
        {
            try
            {
                // The new database is checked here rather than during form validation; this also
                // sets pathnew and pathmigration, which the later steps need.
                if (ValidateNewDatabase() == false) { return; }

                // password was set by ValidateOldDatabase while the form was validated, so this
                // relies on that earlier call having succeeded.
                if (password.Length > 0)
                {
                    Password pwinput = new Password();
                    pwinput.ShowDialog(this);
                    if (IsValidated == false)
                    {
                        return;
                    }
                }

                if (chkData.Checked == true)
                {
                    if (MigrateTables() != true) { return; }
                }

                // When data was also chosen, this runs only if MigrateTables returned true; a
                // failed data step leaves the files uncopied.
                if (chkFiles.Checked == true)
                {
                    if (CopyFiles() != true) { return; }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Browse Dialog Error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Starts with both paths empty and nothing ticked, so Migrate stays disabled until
        /// ValidateForm approves the entries.
        /// </summary>
        private void Migrate_Load(object sender, EventArgs e)
        {
            try
            {
                cmdMigrate.Enabled = false;
                lstDepartments.Enabled = false;

                txtPathNew.Text = "";
                txtPathOld.Text = "";
                chkData.Checked = false;
                chkFiles.Checked = false;

                lblOld.Visible = false;
                lblNew.Visible = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Browse Dialog Error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Confirms that the old directory holds an IXSATO.MDB at version 8 or 9 and that it has a
        /// Department Day table. It also reads the optional password. Any database or other error
        /// is shown in a message box and reported as false.
        /// </summary>
        private bool ValidateOldDatabase()
        {
            short dbver;

            try
            {
                pathold = txtPathOld.Text.Trim();
                // Appends a backslash when it is missing; for example "C:\Old" becomes
                // "C:\Old\IXSATO.MDB". An empty text would make Substring throw, but ValidateForm
                // calls this only for a non-empty path of an existing directory.
                if (pathold.Substring((pathold.Length - 1), 1) != "\\")
                {
                    pathold = (pathold + "\\");
                }

                pathold = (pathold + "IXSATO.MDB");
                if (File.Exists(pathold) == false)
                {
                    MessageBox.Show("The database for the previous version of IXSATO cannot be found in the directory specified.  Please check the directory and try again.", "IXSATO Database", MessageBoxButtons.OK);
                    return false;
                }
                this.cnOld.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + pathold;

                cmdOld.Connection = cnOld;
                cmdOld.CommandText = "SELECT [DB Version] FROM Application";
                cmdOld.CommandType = CommandType.Text;
                cnOld.Open();
                // The unboxing cast to short succeeds only if the column is a 16-bit integer; any
                // other type throws and falls into the general catch.
                dbver = (short)cmdOld.ExecuteScalar();
                cnOld.Close();

                // WHERE 0=1 returns no rows, so the Fill only confirms that the table exists; a
                // missing table throws an OleDbException. Fill opens and closes cnOld by itself.
                cmdOld.CommandText = "SELECT * FROM [Department Day] WHERE 0=1";
                daOld.SelectCommand = cmdOld;
                DataTable dtDays = new DataTable();
                daOld.Fill(dtDays);

                // Only versions 8 and 9 pass: 10 and above count as already migrated, and 7 and
                // below count as unsupported.
                if (dbver > 9)
                {
                    MessageBox.Show("The database version of the previous application indicates that this database does not need to be migrated.  Please check the previous version directory and try again.", "Previous IXSATO Database Validation", MessageBoxButtons.OK);
                    return false;
                }
                if (dbver < 8)
                {
                    MessageBox.Show("The database version of the previous application indicates that it is older and is not supported by this Migration Tool.  Please contact Mellarex International Technical Support to determine if this database can be upgraded.", "Previous IXSATO Database Validation", MessageBoxButtons.OK);
                    return false;
                }

                cmdOld.CommandText = "SELECT BigBoss FROM Application";
                cnOld.Open();
                // When BigBoss is not null it becomes the password that cmdMigrate_Click prompts
                // for; otherwise there is none.
                object bigBoss = cmdOld.ExecuteScalar();
                this.password = bigBoss != System.DBNull.Value ? (string)bigBoss : "";
                cnOld.Close();

                return true;
            }
            catch (OleDbException ex)
            {
                MessageBox.Show("Error Code: " + ex.ErrorCode + "\r\nError Message: " + ex.Message, "Browse Dialog Error", MessageBoxButtons.OK);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Browse Dialog Error", MessageBoxButtons.OK);
                return false;
            }
            finally
            {
                // The connection is closed on every exit, including the early returns and the
                // error paths.
                cnOld.Close();
            }
        }

        /// <summary>
        /// Requires the new IXSATO.MDB to report version 11 and its Department Day table to have at
        /// least 10 columns. Along the way it sets pathnew to the database file and pathmigration
        /// to the template folder.
        /// </summary>
        private bool ValidateNewDatabase()
        {
            short dbver;

            try
            {
                pathnew = txtPathNew.Text.Trim();
                if (pathnew.Substring((pathnew.Length - 1), 1) != "\\")
                {
                    pathnew = (pathnew + "\\");
                }

                // pathmigration is built before pathnew gets the file name added, so it stays a
                // directory path.
                pathmigration = (pathnew + "Migration\\");
                pathnew = (pathnew + "IXSATO.MDB");
                if (File.Exists(pathnew) == false)
                {
                    MessageBox.Show("The database for the new version of IXSATO cannot be found in the directory specified.  Please check the directory and try again.", "IXSATO Database", MessageBoxButtons.OK);
                    return false;
                }
                this.cnNew.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + pathnew;

                cmdNew.Connection = cnNew;
                cmdNew.CommandText = "SELECT [DB Version] FROM Application";
                cmdNew.CommandType = CommandType.Text;
                cnNew.Open();
                dbver = (short)cmdNew.ExecuteScalar();
                cnNew.Close();

                cmdNew.CommandText = "SELECT * FROM [Department Day] WHERE 0=1";
                daNew.SelectCommand = cmdNew;
                DataTable dtDays = new DataTable();
                daNew.Fill(dtDays);
                // Only the column count of the empty result is used; the template's rows are not
                // read.
                int iDays = dtDays.Columns.Count;

                if (dbver != 11 || iDays < 10)
                {
                    MessageBox.Show("The database version of the new application does not match.  Please check the new version directory and try again.", "New IXSATO Database Validation", MessageBoxButtons.OK);
                    return false;
                }

                return true;
            }
            catch (OleDbException ex)
            {
                MessageBox.Show("Error Code: " + ex.ErrorCode + "\r\nError Message: " + ex.Message, "Browse Dialog Error", MessageBoxButtons.OK);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Browse Dialog Error", MessageBoxButtons.OK);
                return false;
            }
            finally
            {
                cnNew.Close();
            }
        }

        /// <summary>
        /// Copies each selected department from the old database into the new one, together with
        /// its day types, productivity data, employees and their day schedules, and then the
        /// application settings. Every statement runs against the new connection, with the old
        /// database path placed in the SQL text. A failure shows a message, switches the progress
        /// window to its error state and returns false.
        /// </summary>
        private bool MigrateTables()
        {
            DataTable dtEmployeeList = null;

            try
            {
                int iDept;
                int iNewDept;
                int iEmpNum;
                string sql;

                // The progress window must exist first, because the steps below write to lblStatus
                // and pb.
                if (ToggleProgressForm("open") != true) { return false; }

                // Get Migration Queries from Files
                ListBox.SelectedObjectCollection lstSelectedDepartments = lstDepartments.SelectedItems;
                // All six templates are read before any data moves, so a missing file fails the
                // step before anything is changed.
                string migrateDept = File.ReadAllText(pathmigration + "Department.sql");
                string migrateDayType = File.ReadAllText(pathmigration + "DayTypes.sql");
                string migrateEmployee = File.ReadAllText(pathmigration + "Employee.sql");
                string migrateDaySchedule = File.ReadAllText(pathmigration + "DaySchedule.sql");
                string migrateDepartmentDay = File.ReadAllText(pathmigration + "DepartmentDay.sql");
                string migrateApp = File.ReadAllText(pathmigration + "Application.sql");

                // This is integer division before the conversion to double: with 3 departments, 95
                // / 3 gives 31. With the starting value of 5 (data only), the bar then ends at 5 +
                // 3 × 31 = 98.
                double deptprogress = 95 / lstSelectedDepartments.Count;
                if (chkFiles.Checked == true)
                {
                    totalprogress = 0;
                }
                else
                {
                    totalprogress = 5;
                }

                // Each row comes from the department list's source, so column 0 is [Dep Number]
                // and column 1 is [Department Name], the column order of the bwDepts_DoWork query.
                foreach (DataRowView rv in lstSelectedDepartments)
                {
                    // Old Department Number
                    iDept = (int)rv[0];

                    // Migrate Department
                    lblStatus.Text = "Migrating data for Department: " + rv[1];
                    totalprogress++;
                    pb.Value = (int)totalprogress;
                    System.Windows.Forms.Application.DoEvents();

                    // The old path goes in as a quoted SQL literal with single quotes doubled. For
                    // example, C:\O'Neil\IXSATO.MDB becomes 'C:\O''Neil\IXSATO.MDB'. The WHERE
                    // clause is appended to the end of the template text.
                    sql = migrateDept.Replace("[PreviousDatabase]", "'" + pathold.Replace("'", "''") + "'");
                    sql = sql + " WHERE [Dep Number]=" + iDept;

                    cmdNew.CommandText = sql;
                    cnNew.Open();
                    cmdNew.ExecuteNonQuery();
                    cnNew.Close();
                    // The largest department number after the insert is taken as the inserted
                    // department's new number, and the later templates use it as [NewDeptNumber].
                    cmdNew.CommandText = "SELECT Max([Dep Number]) FROM Department";
                    cnNew.Open();
                    iNewDept = (int)cmdNew.ExecuteScalar();
                    cnNew.Close();

                    // Migrate Day Type
                    lblStatus.Text = "Migrating Day types for Department: " + rv[1];
                    totalprogress++;
                    pb.Value = (int)totalprogress;
                    System.Windows.Forms.Application.DoEvents();

                    sql = migrateDayType.Replace("[PreviousDatabase]", "'" + pathold.Replace("'", "''") + "'");
                    sql = sql.Replace("[NewDeptNumber]", iNewDept.ToString());
                    sql = sql + " WHERE [Dep Number]=" + iDept;

                    cmdNew.CommandText = sql;
                    cnNew.Open();
                    cmdNew.ExecuteNonQuery();
                    cnNew.Close();

                    // Migrate Department Day (Productivity Data)
                    lblStatus.Text = "Migrating productivity data for Department: " + rv[1];
                    totalprogress++;
                    pb.Value = (int)totalprogress;
                    System.Windows.Forms.Application.DoEvents();

                    sql = migrateDepartmentDay.Replace("[PreviousDatabase]", "'" + pathold.Replace("'", "''") + "'");
                    sql = sql.Replace("[NewDeptNumber]", iNewDept.ToString());
                    sql = sql + " WHERE [Dep Number]=" + iDept;

                    cmdNew.CommandText = sql;
                    cnNew.Open();
                    cmdNew.ExecuteNonQuery();
                    cnNew.Close();

                    // This runs through daOld, whose SelectCommand is cmdOld, so the employee list
                    // comes from the old database.
                    cmdOld.CommandText = "SELECT [Employee], [Last Name] FROM Employee WHERE [Dep Number]=" +
                        iDept + " ORDER BY [Employee]";
                    dtEmployeeList = new DataTable();
                    daOld.Fill(dtEmployeeList);
                    // The three department-level steps have already used 3 of the department's
                    // share, and the rest is split evenly across its employees. For example, a
                    // share of 31 with 4 employees gives 7 per employee. With no employees the
                    // loop below does not run.
                    double empprogress = (deptprogress - 3) / dtEmployeeList.Rows.Count;

                    for (int p = 0; p < dtEmployeeList.Rows.Count; p++)
                    {
                        lblStatus.Text = "Migrating employee data for Department: " + rv[1] + " - Employee: " + dtEmployeeList.Rows[p]["Last Name"];
                        totalprogress = totalprogress + empprogress;
                        pb.Value = (int)totalprogress;
                        System.Windows.Forms.Application.DoEvents();

                        sql = migrateEmployee.Replace("[PreviousDatabase]", "'" + pathold.Replace("'", "''") + "'");
                        sql = sql.Replace("[NewDeptNumber]", iNewDept.ToString());
                        // Each employee is inserted by their old number, and the largest number in
                        // the new table is then read back as their new number.
                        sql = sql + " WHERE [Employee]=" + dtEmployeeList.Rows[p]["Employee"];

                        cmdNew.CommandText = sql;
                        cnNew.Open();
                        cmdNew.ExecuteNonQuery();
                        cnNew.Close();
                        cmdNew.CommandText = "SELECT Max([Employee]) FROM Employee";
                        cnNew.Open();
                        iEmpNum = (int)cmdNew.ExecuteScalar();
                        cnNew.Close();

                        // The schedule template receives the new employee number through
                        // [NewEmployeeNum] and is filtered by the old employee number.
                        sql = migrateDaySchedule.Replace("[PreviousDatabase]", "'" + pathold.Replace("'", "''") + "'");
                        sql = sql.Replace("[NewEmployeeNum]", iEmpNum.ToString());
                        sql = sql + " WHERE Employee=" + dtEmployeeList.Rows[p]["Employee"];

                        cmdNew.CommandText = sql;
                        cnNew.Open();
                        cmdNew.ExecuteNonQuery();
                        cnNew.Close();
                    }
                }


                // Migrate Application
                lblStatus.Text = "Migrating Application Settings...";
                System.Windows.Forms.Application.DoEvents();

                // The quoted [PreviousDatabase] token is replaced first. After that, the bare
                // tokens PreviousDB and NewDatabase get the unquoted file paths.
                sql = migrateApp.Replace("[PreviousDatabase]", "'" + pathold.Replace("'", "''") + "'");
                sql = sql.Replace("PreviousDB", pathold);
                sql = sql.Replace("NewDatabase", pathnew);

                cmdNew.CommandText = sql;
                cnNew.Open();
                cmdNew.ExecuteNonQuery();
                cnNew.Close();

                // When files are also being copied, the window stays open and CopyFiles marks it
                // completed.
                if (chkFiles.Checked == false)
                {
                    ToggleProgressForm("completed");
                }
                return true;
            }
            catch (OleDbException ex)
            {
                MessageBox.Show("Error Code: " + ex.ErrorCode + "\r\nError Message: " + ex.Message,
                    "Migrate Tables", MessageBoxButtons.OK);
                ToggleProgressForm("error");
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Migrate Tables", MessageBoxButtons.OK);
                ToggleProgressForm("error");
                return false;
            }
            finally
            {
                cnNew.Close();
                cnOld.Close();
                // The last employee table is disposed, whether the loop finished or was cut short
                // by an error.
                if (dtEmployeeList != null) { dtEmployeeList.Dispose(); }
            }
        }

        /// <summary>
        /// Copies every top-level file matching nine extension patterns from the old installation
        /// directory into the new one, replacing files of the same name. It finishes the progress
        /// window in either the completed or the error state.
        /// </summary>
        private bool CopyFiles()
        {
            string filename;
            string copyfile = "";

            try
            {
                // After a data migration the progress window is already open, and it is reused
                // here.
                if (chkData.Checked == false)
                {
                    if (ToggleProgressForm("open") != true) { return false; }
                }

                // Copy Files
                for (int f = 1; f <= 9; f++)
                {
                    // One pattern per pass, so a pass copies every matching file before the status
                    // moves on to the next pattern.
                    switch (f)
                    {
                        case 1:
                            copyfile = "*.dat"; break;
                        case 2:
                            copyfile = "*.sft"; break;
                        case 3:
                            copyfile = "*.emp"; break;
                        case 4:
                            copyfile = "*.Lon"; break;
                        case 5:
                            copyfile = "*.sho"; break;
                        case 6:
                            copyfile = "*.one"; break;
                        case 7:
                            copyfile = "*.gra"; break;
                        case 8:
                            copyfile = "*.bar"; break;
                        case 9:
                            copyfile = "*.dep"; break;
                    }

                    lblStatus.Text = "Copying Files - " + copyfile;

                    // pathold and pathnew end in "\IXSATO.MDB", so cutting at the last backslash
                    // gives the installation directory (the target keeps its trailing backslash).
                    // Only top-level files matching the pattern are copied, and they replace files
                    // of the same name.
                    string[] filesToCopy = Directory.GetFiles(pathold.Substring(0, (pathold.LastIndexOf("\\"))),
                        copyfile);
                    foreach (string file in filesToCopy)
                    {
                        filename = (pathnew.Substring(0, (pathnew.LastIndexOf("\\") + 1)) +
                            Path.GetFileName(file));
                        File.Copy(file, filename, true);
                    }

                    // After a data migration the bar is not advanced. When only files are copied,
                    // each pattern adds 11, so from 0 the nine patterns reach 99.
                    if (chkData.Checked == true)
                    {
                        totalprogress = totalprogress + 0;
                    }
                    else
                    {
                        totalprogress = totalprogress + 11;
                    }
                    pb.Value = (int)totalprogress;
                    System.Windows.Forms.Application.DoEvents();
                }

                // Reached only after all nine patterns have been copied; any exception goes to the
                // error state instead.
                ToggleProgressForm("completed");
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Copy Files", MessageBoxButtons.OK);
                ToggleProgressForm("error");
                return false;
            }
        }

        /// <summary>
        /// Drives the progress window through three states: "open" creates and shows it,
        /// "completed" shows the finish controls, and "error" shows the failure text. Any other
        /// state does nothing and returns true. It returns false only if one of these steps throws.
        /// </summary>
        private bool ToggleProgressForm(string state)
        {
            try
            {
                switch (state)
                {
                    case "open":
                        this.pg = new Progress();
                        pg.StartPosition = FormStartPosition.CenterScreen;
                        pg.Show(this);
                        // The controls are looked up by name among the window's direct children;
                        // if a name is missing, the cast fails and the method returns false.
                        lblStatus = (Label)pg.Controls["lblStatus"];
                        lblStatus.Text = "Loading Migration Queries...";
                        lblStatus.Visible = true;
                        pb = (ProgressBar)pg.Controls["pbMigrate"];
                        System.Windows.Forms.Application.DoEvents();
                        break;
                    // Both end states use pg, lblStatus and pb, so they assume "open" ran earlier
                    // in the same migration.
                    case "completed":
                        pg.Controls["cmdClose"].Visible = true;
                        lblStatus.Visible = false;
                        pb.Visible = false;
                        pg.Controls["lblCompleted"].Visible = true;
                        pg.Controls["pbLogo"].Visible = true;
                        pg.Text = "Migration Completed";
                        pb.Value = 0;
                        System.Windows.Forms.Application.DoEvents();
                        break;
                    // The error state replaces the text of lblCompleted and does not show pbLogo.
                    case "error":
                        pg.Controls["cmdClose"].Visible = true;
                        lblStatus.Visible = false;
                        pb.Visible = false;
                        pg.Controls["lblCompleted"].Text = "The migration did not complete successfully.";
                        pg.Controls["lblCompleted"].Visible = true;
                        System.Windows.Forms.Application.DoEvents();
                        break;
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Progress Form", MessageBoxButtons.OK);
                return false;
            }
        }

        /// <summary>
        /// Returns whether Migrate may be enabled and updates the red labels for missing
        /// directories. Both paths must name existing directories, and they must differ. At least
        /// one kind of migration must be ticked. Data migration also needs at least one selected
        /// department.
        /// </summary>
        private bool ValidateForm()
        {
            bool bValid = true;

            try
            {
                // Three cases: a non-empty path that does not exist shows the label, an empty path
                // only makes the form invalid, and an existing path goes on to the database check.
                if (Directory.Exists(txtPathOld.Text.Trim()) == false && txtPathOld.Text.Length > 0)
                {
                    lblOld.Visible = true;
                    bValid = false;
                }
                else if (txtPathOld.Text.Length == 0)
                {
                    lblOld.Visible = false;
                    bValid = false;
                }
                else
                {
                    lblOld.Visible = false;
                    // The old database is checked on every validation but those made while the
                    // department list loads, when the worker uses cmdOld and cnOld (the list's
                    // binding validates again). The list loads only while it has no data source.
                    // txtPathOld_TextChanged clears it so that a new path reloads the list.
                    if (bwDepts.IsBusy) { return false; }
                    if (ValidateOldDatabase() != true) { return false; }
                    if (lstDepartments.DataSource == null) { bwDepts.RunWorkerAsync(); }
                }

                if (Directory.Exists(txtPathNew.Text.Trim()) == false && txtPathNew.Text.Length > 0)
                {
                    lblNew.Visible = true;
                    bValid = false;
                }
                else if (txtPathNew.Text.Length == 0)
                {
                    lblNew.Visible = false;
                    bValid = false;
                }
                else
                {
                    lblNew.Visible = false;
                }

                // The comparison uses the trimmed text, so "C:\A" and "C:\A " count as the same
                // directory; the message appears on every validation while they match.
                if (txtPathOld.Text.Trim() == txtPathNew.Text.Trim() & txtPathNew.Text.Length > 0)
                {
                    MessageBox.Show("The previous version directory and the new version directory cannot be the same.  Please check the directories and try again.",
                        "Validate Form", MessageBoxButtons.OK);
                    return false;
                }
                // Ticking only the settings box needs no department selection.
                if ((chkData.Checked == false & chkFiles.Checked == false) ||
                    (chkData.Checked == true && lstDepartments.SelectedItems.Count == 0))
                {
                    bValid = false;
                }
                return bValid;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Browse Dialog Error", MessageBoxButtons.OK);
                return false;
            }
        }

        private void chkData_CheckedChanged(object sender, EventArgs e)
        {
            cmdMigrate.Enabled = ValidateForm();
            // The list is enabled only when data migration is ticked, matching the rule in
            // ValidateForm that a department is needed only for data.
            lstDepartments.Enabled = chkData.Checked;
        }

        private void chkFiles_CheckedChanged(object sender, EventArgs e)
        {
            cmdMigrate.Enabled = ValidateForm();
        }

        private void txtPathOld_Leave(object sender, EventArgs e)
        {
            cmdMigrate.Enabled = ValidateForm();
        }

        private void txtPathNew_Leave(object sender, EventArgs e)
        {
            cmdMigrate.Enabled = ValidateForm();
        }

        private void lstDepartments_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmdMigrate.Enabled = ValidateForm();
        }

        /// <summary>
        /// Clearing the data source makes the next successful validation start the background load
        /// again for the new path.
        /// </summary>
        private void txtPathOld_TextChanged(object sender, EventArgs e)
        {
            lstDepartments.DataSource = null;
        }

        /// <summary>
        /// Runs on the worker thread and uses the shared cmdOld and daOld, which is why
        /// ValidateForm skips its database check while the worker is busy. On failure dtDepts still
        /// holds the new empty table, or the earlier one if creating it failed.
        /// </summary>
        private void bwDepts_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Display Old Departments
                cmdOld.CommandText = "SELECT [Dep Number], [Department Name] FROM Department ORDER BY [Department Name]";
                dtDepts = new DataTable();
                daOld.Fill(dtDepts);
            }
            catch (OleDbException ex)
            {
                MessageBox.Show("Error Code: " + ex.ErrorCode + "\r\nError Message: " + ex.Message,
                    "Show Department List", MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Show Department List", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Runs after the worker ends, even when it failed, so the list may be bound to an empty
        /// table.
        /// </summary>
        private void bwDepts_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Setting the data source can change the selection, and that runs ValidateForm
                // again through the list's SelectedIndexChanged handler.
                lstDepartments.DataSource = dtDepts;
                lstDepartments.DisplayMember = "Department Name";
                lstDepartments.ValueMember = "Dep Number";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Background Worker Completed", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Closes and releases the connections, commands, adapters and department table when the
        /// form closes; the designer components are released separately in Dispose.
        /// </summary>
        private void Migrate_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (cnOld != null) { cnOld.Close(); }
                if (cnNew != null) { cnNew.Close(); }
                if (cnOld != null) { cnOld.Dispose(); }
                if (cnNew != null) { cnNew.Dispose(); }
                if (cmdOld != null) { cmdOld.Dispose(); }
                if (cmdNew != null) { cmdNew.Dispose(); }
                if (daOld != null) { daOld.Dispose(); }
                if (daNew != null) { daNew.Dispose(); }
                if (dtDepts != null) { dtDepts.Dispose(); }
            }
            catch (OleDbException ex)
            {
                MessageBox.Show("Error Code: " + ex.ErrorCode + "\r\nError Message: " + ex.Message, "Form Closing", MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Form Closing", MessageBoxButtons.OK);
            }
        }
    }
}
