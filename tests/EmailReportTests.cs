using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElroRix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the e-mail report form, and the account and options dialogs, through their named
    /// controls and handlers. It then checks what the lists, buttons and date pickers show, and
    /// what the database rows hold, against what the seeded data should give. The Data script sets
    /// up two departments, five employees, schedules keyed by today's day number and two
    /// recipients. Open runs that script with each test's extra SQL, shows the form, selects the
    /// second department and waits until its employee and assignment lists are filled. Items and
    /// Checked turn list entries into their display text, so assertions compare plain strings.
    /// </summary>
    public class EmailReportTests
    {
        /// <summary>
        /// ToOADate counts whole days from the OLE Automation base date, and Today is at midnight,
        /// so the cast drops no fraction. The schedule rows key on this number and the next one.
        /// </summary>
        public static readonly int Today = (int)DateTime.Today.ToOADate();

        /// <summary>Two departments; Surgery has Ann and Bob with schedules this week, Cy without, and Dee inactive.</summary>
        public static readonly string Data =
            "UPDATE Application SET FromName='Sched Office', CopySender=0, ReportPreview='0';" +
            "INSERT INTO Department VALUES (1, 'Surgery'), (2, 'Radiology');" +
            "INSERT INTO Employee VALUES (1, 'Ann', 'Able', 'ann@x.test', 'RN', 0, 1, 1), (2, 'Bob', 'Baker', 'bob@x.test', 'LPN', 1, 1, 1)," +
            " (3, 'Cy', 'Cole', 'cy@x.test', 'RN', 2, 1, 1), (4, 'Dee', 'Dunn', 'dee@x.test', 'RN', 0, 1, 0), (5, 'Eve', 'Ewing', 'eve@x.test', 'Tech', 0, 2, 1);" +
            "INSERT INTO [Day Schedule] (Employee, [Day Julian], Start1, End1, Start2, End2) VALUES" +
            " (1, " + Today + ", 28, 60, 0, 0), (1, " + (Today + 1) + ", 32, 64, 68, 80), (2, " + Today + ", 36, 68, 0, 0), (5, " + Today + ", 28, 60, 0, 0);" +
            "INSERT INTO EmailRecipients (RecipientName, EmailAddress, BCC) VALUES ('Manager', 'mgr@x.test', 0), ('Auditor', 'aud@x.test', 1);";

        /// <summary>Starts EmailReport on a new installation, with Outlook where asked, and selects Surgery.</summary>
        public static EmailReport Open(string sql, out string dir, bool outlook = false)
        {
            dir = Ui.Install(11, Data + sql);
            EmailReport form = new EmailReport();
            if (outlook)
            {
                form.OutlookApp = new Microsoft.Office.Interop.Outlook.Application();
            }
            form.Show();
            ListBox depts = Ui.Get<ListBox>(form, "lstDepts");
            Ui.WaitFor(() => depts.Items.Count == 2);
            // Departments are expected in name order, Radiology then Surgery, so index 1 is
            // Surgery.
            depts.SelectedIndex = 1;
            ListBox employees = Ui.Get<ListBox>(form, "lstEmployees");
            // Surgery gives three employees and two assignments (LPN and RN), so both counts
            // together show that its data, not a partly filled list, has arrived.
            Ui.WaitFor(() => employees.Items.Count == 3 && Ui.Get<CheckedListBox>(form, "clbAssignments").Items.Count == 2);
            return form;
        }

        public static List<string> Items(ListControl list)
        {
            // CheckedListBox derives from ListBox and takes the first branch; a list that is
            // neither a ListBox nor a ComboBox fails the cast. GetItemText gives each entry as it
            // is shown, so data-bound rows compare as their display text.
            IEnumerable<object> items = list is ListBox ? ((ListBox)list).Items.Cast<object>() : ((ComboBox)list).Items.Cast<object>();
            return items.Select(list.GetItemText).ToList();
        }

        public static List<string> Checked(CheckedListBox list)
        {
            // CheckedItems keeps list order, so the expected arrays follow the order shown, not
            // the order in which items were checked.
            return list.CheckedItems.Cast<object>().Select(list.GetItemText).ToList();
        }

        [Fact]
        public void DepartmentSelectionFillsItsActiveEmployeesRecipientsAndAssignments()
        {
            string dir;
            EmailReport form = Open("", out dir);

            Assert.Equal(new[] { "Radiology", "Surgery" }, Items(Ui.Get<ListBox>(form, "lstDepts")));
            Assert.Equal(new[] { "Ann Able", "Bob Baker", "Cy Cole" }, Items(Ui.Get<ListBox>(form, "lstEmployees")));
            Assert.Equal(new[] { "Ann Able", "Bob Baker", "Cy Cole" }, Items(Ui.Get<CheckedListBox>(form, "clbEmployeeRecipients")));
            Assert.Equal(new[] { "LPN", "RN" }, Items(Ui.Get<CheckedListBox>(form, "clbAssignments")));
            Assert.Equal(new[] { "Auditor", "Manager" }, Items(Ui.Get<CheckedListBox>(form, "clbRecipients")));
            // Assignments are listed LPN then RN. The 2 in the second row matches Surgery's two
            // active RNs, employees 1 and 3, with inactive employee 4 left out.
            Assert.Equal(2, Ui.Get<IXSATODataSet2>(form, "ixsatoDataSet2").Assignments.Rows[1][1]);

            // A department chosen while the employee list is loading is loaded after it.
            BackgroundWorker worker = Ui.Get<BackgroundWorker>(form, "bwEmployees");
            Ui.Get<ListBox>(form, "lstDepts").SelectedIndex = 0;
            // SpinUntil returns false after 5000 ms instead of failing, so the Surgery selection
            // below is made whether or not the Radiology load has finished. The single row is
            // Radiology's only employee, employee 5.
            System.Threading.SpinWait.SpinUntil(() => Ui.Get<DataTable>(form, "dtEmployees").Rows.Count == 1, 5000);
            Ui.Get<ListBox>(form, "lstDepts").SelectedIndex = 1;
            // The test waits for the worker to go idle rather than for a count, so a late
            // Radiology result would show up as a one-name list in the assertion.
            Ui.WaitFor(() => !worker.IsBusy);
            Assert.Equal(new[] { "Ann Able", "Bob Baker", "Cy Cole" }, Items(Ui.Get<ListBox>(form, "lstEmployees")));
            form.Close();
        }

        [Fact]
        public void NetworkPathFileLeadsToTheNetworkDatabase()
        {
            string dir = Ui.Install(11, null);
            // A sibling folder of the installation stands for the network location; an empty
            // database file is enough for the expected result.
            string network = Directory.CreateDirectory(dir + "-network").FullName;
            File.WriteAllText(Path.Combine(network, "IXSATO.mdb"), "");
            // The path is tried both quoted and with a trailing CRLF, and both forms are expected
            // to yield the bare folder in the connection string.
            foreach (string text in new[] { "\"" + network + "\"", network + "\r\n" })
            {
                File.WriteAllText(Path.Combine(dir, "NetworkPath.dat"), text);
                Utilities found = null;
                Assert.Empty(Ui.Answering(() => found = new Utilities()));
                // The expected string ends in an upper-case file name even though the file written
                // here has a lower-case extension.
                Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + network + "\\IXSATO.MDB", found.IXSATOConnectionString);
            }
        }

        [Fact]
        public void StartWithoutAnInstallationShowsTheNoticeAndStaysOpen()
        {
            // CreateSubKey opens the key or creates it, and DeleteValue with false does not throw
            // when InstallDir is already absent, so the test starts without the value either way.
            using (Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\Mellarex International\\IXSATO"))
            {
                rk.DeleteValue("InstallDir", false);
            }
            EmailReport form = null;
            List<string> seen = Ui.Answering(() =>
            {
                form = new EmailReport();
                // The department worker's message is answered before Show: Mono can hang with two threads' message boxes open.
                Ui.WaitFor(() => Ui.Get<ListBox>(form, "lstDepts").DataSource != null);
                form.Show();
            });
            Assert.StartsWith(": Unable to determine the IXSATO application installation directory.", seen[0]);
            Assert.Contains(form, Ui.OpenForms());
            Assert.Empty(Ui.Get<ListBox>(form, "lstDepts").Items);
            form.Close();
        }

        [Fact]
        public void EmployeeRecipientSelectorChecksWhatItsQueryPicks()
        {
            string dir;
            EmailReport form = Open("", out dir);
            Ui.Get<ComboBox>(form, "cmbReports").SelectedIndex = 0;
            ComboBox selector = Ui.Get<ComboBox>(form, "cmbEmployeeRecipients");
            CheckedListBox recipients = Ui.Get<CheckedListBox>(form, "clbEmployeeRecipients");

            // Measured against the Data rows: index 1 checks the employees with a schedule this
            // week (1 and 2), index 2 those without one (3), index 3 all three, index 4 none, and
            // index 0 gives the same pair as index 1.
            selector.SelectedIndex = 1;
            Assert.Equal(new[] { "Ann Able", "Bob Baker" }, Checked(recipients));
            selector.SelectedIndex = 2;
            Assert.Equal(new[] { "Cy Cole" }, Checked(recipients));
            selector.SelectedIndex = 3;
            Assert.Equal(3, recipients.CheckedItems.Count);
            selector.SelectedIndex = 4;
            Assert.Empty(recipients.CheckedItems);
            selector.SelectedIndex = 0;
            Assert.Equal(new[] { "Ann Able", "Bob Baker" }, Checked(recipients));

            Ui.Get<CheckBox>(form, "chkAssignments").Checked = true;
            Ui.Get<CheckedListBox>(form, "clbAssignments").SetItemChecked(1, true);
            // Going through index 4 makes the return to 0 a real change, because setting 0 while
            // the index is already 0 raises no SelectedIndexChanged. With RN (item 1) checked
            // under the filter, index 0 then keeps only employee 1, the one scheduled RN.
            selector.SelectedIndex = 4;
            selector.SelectedIndex = 0;
            Assert.Equal(new[] { "Ann Able" }, Checked(recipients));
            form.Close();
        }

        [Fact]
        public void SendAndPreviewEnableByTheFormRules()
        {
            string dir;
            EmailReport form = Open("", out dir);
            Button send = Ui.Get<Button>(form, "cmdSend");
            Button preview = Ui.Get<Button>(form, "cmdPreview");
            ComboBox reports = Ui.Get<ComboBox>(form, "cmbReports");
            ListBox employees = Ui.Get<ListBox>(form, "lstEmployees");

            // With report 0, preview needs nothing more, but send stays off until an export format
            // and a recipient choice are made; recipient index 3 checks all employees.
            reports.SelectedIndex = 0;
            Assert.True(preview.Enabled);
            Assert.False(send.Enabled);
            Ui.Get<ComboBox>(form, "cmbExportFormat").SelectedIndex = 0;
            Ui.Get<ComboBox>(form, "cmbEmployeeRecipients").SelectedIndex = 3;
            Assert.True(send.Enabled);

            // The employee report needs an employee, or a checked assignment under the filter.
            reports.SelectedIndex = 1;
            employees.ClearSelected();
            Ui.Click(form, "lstEmployees_SelectedValueChanged");
            Assert.False(preview.Enabled);
            // Selecting employee index 1 is expected to narrow the employee recipients to that one
            // employee and to turn preview and send back on.
            employees.SetSelected(1, true);
            Assert.True(preview.Enabled);
            Assert.Equal(new[] { "Bob Baker" }, Checked(Ui.Get<CheckedListBox>(form, "clbEmployeeRecipients")));
            Assert.True(send.Enabled);

            // All selects the employee list, so it is off under the assignment filter.
            Ui.Get<CheckBox>(form, "chkAssignments").Checked = true;
            Assert.False(Ui.Get<CheckBox>(form, "chkAll").Enabled);
            Ui.Get<CheckBox>(form, "chkAssignments").Checked = false;
            Assert.True(Ui.Get<CheckBox>(form, "chkAll").Enabled);
            form.Close();
        }

        [Fact]
        public void DepartmentReportKeepsASevenDayRange()
        {
            string dir;
            EmailReport form = Open("", out dir);
            DateTimePicker start = Ui.Get<DateTimePicker>(form, "dtpStart");
            DateTimePicker end = Ui.Get<DateTimePicker>(form, "dtpEnd");

            // For report 0 the end follows the start at six days later, so the range spans seven
            // days counted inclusively.
            Ui.Get<ComboBox>(form, "cmbReports").SelectedIndex = 0;
            start.Value = new DateTime(2026, 3, 3);
            Assert.Equal(new DateTime(2026, 3, 9), end.Value.Date);

            // Report 2 leaves a later end alone and moves it up to the start only when the start
            // passes it.
            Ui.Get<ComboBox>(form, "cmbReports").SelectedIndex = 2;
            start.Value = new DateTime(2026, 3, 5);
            Assert.Equal(new DateTime(2026, 3, 9), end.Value.Date);
            start.Value = new DateTime(2026, 3, 12);
            Assert.Equal(new DateTime(2026, 3, 12), end.Value.Date);
            form.Close();
        }

        [Fact]
        public void AccountSettingsDecryptSaveEncryptedWarnAndFeedTheAccountList()
        {
            string secret = Encrypt("secret");
            string dir;
            EmailReport form = Open("UPDATE Application SET GmailAccount='me@gmail.test', GmailPWD='" + secret + "', DefaultAccount=1;", out dir);
            Assert.Equal(new[] { "Gmail" }, Items(Ui.Get<ComboBox>(form, "cmbAccount")));
            string shownPassword = null;

            // The second lambda returns null for any form other than AccountSettings. For that
            // dialog it reads the decrypted Gmail password, makes the Hotmail tab current, gives
            // Yahoo a password with no address and picks 3 as the default.
            List<string> seen = Ui.Answering(() => Ui.Click(form, "miEmailAccounts_Click"), f => !(f is AccountSettings) ? (Action)null : () =>
            {
                shownPassword = Ui.Get<TextBox>(f, "txtGmailPassword").Text;
                TabPage hotmail = Ui.Get<TabPage>(f, "tabHotmail");
                ((TabControl)hotmail.Parent).SelectedTab = hotmail;
                Ui.Get<TextBox>(f, "txtHotmailAccount").Text = "me@hotmail.test";
                Ui.Get<TextBox>(f, "txtHotmailPWD").Text = "hot";
                Ui.Get<TextBox>(f, "txtYahooPWD").Text = "yah";
                Ui.Get<ComboBox>(f, "cmbDefault").SelectedValue = "3";
                Ui.WriteBindings(f);
                Ui.Click(f, "cmdClose_Click");
                Ui.Click(f, "cmdCancel_Click");
            });

            Assert.Equal("secret", shownPassword);
            Assert.Equal(2, seen.Count);
            Assert.StartsWith("Email Account Validation", seen[1]);
            List<string> row = Ui.Rows(dir, "SELECT HotmailAccount, HotmailPWD, GmailPWD, DefaultAccount FROM Application");
            // For this comparison to hold, Encrypt must give the same text for the same input. The
            // new Hotmail password is stored encrypted, the Gmail one unchanged, and the default
            // is saved as 3.
            Assert.Equal("me@hotmail.test|" + Encrypt("hot") + "|" + secret + "|3", row[0]);
            // Yahoo has a password but no address, so it is not offered.
            Assert.Equal(new[] { "Gmail", "Hotmail" }, Items(Ui.Get<ComboBox>(form, "cmbAccount")));
            form.Close();
        }

        [Fact]
        public void OptionsSavesRecipientsAndSettingsAndTheRecipientListFollows()
        {
            string dir;
            EmailReport form = Open("", out dir);

            List<string> shown = null;
            Ui.Answering(() => Ui.Click(form, "miOptions_Click"), f => !(f is Options) ? (Action)null : () =>
            {
                // As the user edits the grid: Manager's address, Auditor's row deleted, Chief typed into the new row.
                DataGridView grid = Ui.Get<DataGridView>(f, "dgvRecipients");
                // Each row is flattened to Name|Address|BCC. The grid's empty new row gives ||,
                // and Auditor comes first because rows are in name order.
                shown = grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToList();
                // Manager, at index 1, is edited before the row at index 0 is removed, because the
                // removal shifts Manager down to index 0.
                grid.Rows[1].Cells[1].Value = "boss@x.test";
                grid.Rows.RemoveAt(0);
                grid.Rows.Add("Chief", "chief@x.test", true);
                // BCCSender is expected to be saved as CopySender 2, and checking preview-first to
                // be saved as 1 in ReportPreview.
                Ui.Get<ComboBox>(f, "cmbCopySender").SelectedValue = (int)CopySender.BCCSender;
                Ui.WriteBindings(f);
                Ui.Get<CheckBox>(f, "chkPreviewFirst").Checked = true;
                Ui.Click(f, "cmdOK_Click");
            });

            Assert.Equal(new[] { "Auditor|aud@x.test|True", "Manager|mgr@x.test|False", "||" }, shown);
            // The form's recipient list is expected to show the saved names at once, without the
            // form being reopened.
            Assert.Equal(new[] { "Chief", "Manager" }, Items(Ui.Get<CheckedListBox>(form, "clbRecipients")));
            Assert.Equal(new[] { "Chief|chief@x.test|True", "Manager|boss@x.test|False" }, Ui.Rows(dir, "SELECT RecipientName, EmailAddress, BCC FROM EmailRecipients ORDER BY RecipientName"));
            Assert.Equal(new[] { "2|1" }, Ui.Rows(dir, "SELECT CopySender, ReportPreview FROM Application"));
            Assert.Equal("2", Ui.Get<IXSATODataSet2>(form, "ixsatoDataSet2").Application.Rows[0]["CopySender"].ToString());
            form.Close();
        }

        [Fact]
        public void SortItemsActAsARadioGroupAndHelpReachesTheViewer()
        {
            string dir;
            EmailReport form = Open("", out dir);
            ToolStripMenuItem[] items = { Ui.Get<ToolStripMenuItem>(form, "miLastName"), Ui.Get<ToolStripMenuItem>(form, "miStartTime"), Ui.Get<ToolStripMenuItem>(form, "miAssignment"), Ui.Get<ToolStripMenuItem>(form, "miLaborType") };

            // Clicking any sort item leaves only that item checked and sets the form's Sort to
            // match.
            items[2].PerformClick();
            Assert.Equal(new[] { false, false, true, false }, items.Select(i => i.Checked));
            Assert.Equal(IXSATOSort.Assignment, Ui.Get<IXSATOSort>(form, "Sort"));
            items[3].PerformClick();
            Assert.Equal(new[] { false, false, false, true }, items.Select(i => i.Checked));

            // The test creates and shows an AccountSettings form itself, so that dialog's help
            // item is reached directly. Each of the two help clicks is expected to give one
            // message.
            List<string> seen = Ui.Answering(() =>
            {
                Ui.Get<ToolStripMenuItem>(form, "miERHelp").PerformClick();
                AccountSettings account = new AccountSettings();
                account.Show();
                Ui.Get<ToolStripMenuItem>(account, "miHelpAccountSettings").PerformClick();
                account.Close();
            });
            Assert.Equal(2, seen.Count);
            Assert.All(seen, s => Assert.StartsWith("IXSATO Help", s));
            form.Close();
        }

        public static string Encrypt(string text)
        {
            // CSEncryptDecrypt is looked up by name in the form's assembly. EncryptString returns
            // its result through its second, by-reference argument, which Invoke writes back into
            // args[1].
            object[] args = { text, "" };
            typeof(EmailReport).Assembly.GetType("ElroRix.CSEncryptDecrypt").GetMethod("EncryptString").Invoke(null, args);
            return (string)args[1];
        }
    }
}
