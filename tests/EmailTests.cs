/*
 * Exercises the report-emailing form end to end against a local SMTP listener and, on the Outlook
 * path, against message files written to the Outbox folder. SmtpServer is an xUnit class fixture
 * shared by every test in EmailTests. Each test first drains the mailbox with Take and deletes the
 * outbox. It then opens the form through EmailReportTests.Open with prepared account settings,
 * drives controls by name through Ui, and reads headers back with Header. The recipient-building
 * methods are also called directly, and their ToRecipients, CCRecipients and BCCRecipients fields
 * are compared with expected lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElroRix;
using Xunit;

namespace Tests
{
    /// <summary>Runs python3-aiosmtpd on 127.0.0.1:2526 (the tests' App.config), storing each message under a Maildir.</summary>
    public sealed class SmtpServer : IDisposable
    {
        /// <summary>
        /// A fresh Guid per instance keeps this fixture's mailbox apart from any other folder under
        /// the temp path.
        /// </summary>
        public readonly string Maildir = Path.Combine(Path.GetTempPath(), "ixsato-mail-" + Guid.NewGuid().ToString("N"));
        private readonly Process process;

        public SmtpServer()
        {
            // The aiosmtpd Mailbox handler takes the Maildir path as its argument, and
            // UseShellExecute false starts python3 itself, so Kill in Dispose ends the listener.
            this.process = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:2526 -c aiosmtpd.handlers.Mailbox " + this.Maildir) { UseShellExecute = false });
            // Blocks until the server has created the new subfolder, because Take lists it and
            // Directory.GetFiles throws on a missing folder.
            Ui.WaitFor(() => Directory.Exists(Path.Combine(this.Maildir, "new")));
            System.Threading.Thread.Sleep(500);
        }

        /// <summary>The messages received since the last call, as text.</summary>
        public List<string> Take()
        {
            // Sorting by write time returns mails in arrival order; the second listing deletes the
            // files in new, so a message read here is not returned again.
            List<string> mails = Directory.GetFiles(Path.Combine(this.Maildir, "new")).OrderBy(File.GetLastWriteTimeUtc).Select(File.ReadAllText).ToList();
            foreach (string f in Directory.GetFiles(Path.Combine(this.Maildir, "new")))
            {
                File.Delete(f);
            }
            return mails;
        }

        public void Dispose()
        {
            this.process.Kill();
        }
    }

    /// <summary>
    /// xUnit builds a new EmailTests for each test but passes the same SmtpServer to all of them,
    /// so the listener starts once for the class.
    /// </summary>
    public class EmailTests : IClassFixture<SmtpServer>
    {
        private const string Outbox = "/tmp/ixsato-tests-outbox";
        private readonly SmtpServer smtp;

        public EmailTests(SmtpServer smtp)
        {
            this.smtp = smtp;
            // Discards mail left by an earlier test and removes the outbox, so the Single and
            // file-count assertions below see only this test's messages.
            smtp.Take();
            if (Directory.Exists(Outbox))
            {
                Directory.Delete(Outbox, true);
            }
        }

        /// <summary>
        /// SQL prefix that ends at CopySender= so Open can complete the statement: Open(1, …, sql)
        /// yields the prefix, then 1;, then sql. The password is stored through
        /// EmailReportTests.Encrypt.
        /// </summary>
        private static readonly string Account = "UPDATE Application SET GmailAccount='me@gmail.test', GmailPWD='" + EmailReportTests.Encrypt("secret") + "', DefaultAccount=1, CopySender=";

        private static EmailReport Open(int copySender, bool outlook, out string dir, string sql = "")
        {
            return EmailReportTests.Open(Account + copySender + ";" + sql, out dir, outlook);
        }

        /// <summary>
        /// Picks the report and export format by list position, turns on additional recipients and
        /// ticks the first two entries of clbRecipients.
        /// </summary>
        private static void ChooseRecipients(EmailReport form, int report, int format)
        {
            Ui.Get<ComboBox>(form, "cmbReports").SelectedIndex = report;
            Ui.Get<ComboBox>(form, "cmbExportFormat").SelectedIndex = format;
            Ui.Get<CheckBox>(form, "chkAdditionalRecipients").Checked = true;
            CheckedListBox additional = Ui.Get<CheckedListBox>(form, "clbRecipients");
            additional.SetItemChecked(0, true);
            additional.SetItemChecked(1, true);
        }

        private static string Header(string mail, string name)
        {
            return mail.Split('\n').First(l => l.StartsWith(name + ": ")).Substring(name.Length + 2).Trim();
        }

        [Fact]
        public void SendsTheDepartmentReportInEachFormatThroughTheWebmailAccount()
        {
            string dir;
            EmailReport form = Open((int)CopySender.BCCSender, false, out dir);
            ChooseRecipients(form, 0, 0);
            Ui.Get<ComboBox>(form, "cmbEmployeeRecipients").SelectedIndex = 1;
            Assert.True(Ui.Get<Button>(form, "cmdSend").Enabled);

            foreach (string extension in new[] { "pdf", "doc", "xls" })
            {
                // The extension's position in the same array is its combo index: pdf 0, doc 1, xls
                // 2.
                Ui.Get<ComboBox>(form, "cmbExportFormat").SelectedIndex = Array.IndexOf(new[] { "pdf", "doc", "xls" }, extension);
                Assert.Empty(Ui.Answering(() => Ui.Click(form, "cmdSend_Click")));
                string mail = Assert.Single(this.smtp.Take());
                Assert.Equal("ann@x.test, bob@x.test, mgr@x.test, aud@x.test, me@gmail.test", Header(mail, "X-RcptTo"));
                Assert.Contains("\"Sched Office\" <me@gmail.test>", Header(mail, "From"));
                Assert.Contains("Department Report - Surgery " + DateTime.Today.ToString("yyyy-MM-dd") + "." + extension, mail);
                // The marker string must be present in the pdf round and absent from the doc and
                // xls rounds.
                Assert.Equal(extension == "pdf", mail.Contains("JVBERi0xLjQ"));
            }

            // Report index 2 is checked by its subject only; the employee recipient choice is set
            // again after the report changes.
            Ui.Get<ComboBox>(form, "cmbReports").SelectedIndex = 2;
            Ui.Get<ComboBox>(form, "cmbEmployeeRecipients").SelectedIndex = 1;
            Assert.Empty(Ui.Answering(() => Ui.Click(form, "cmdSend_Click")));
            Assert.Contains("Bar Chart Report - Surgery", Header(Assert.Single(this.smtp.Take()), "Subject"));
            form.Close();
        }

        [Fact]
        public void SendsOneEmailPerSelectedEmployeeAndTellsHowManyWent()
        {
            string dir;
            EmailReport form = Open((int)CopySender.CCSender, false, out dir);
            ChooseRecipients(form, 1, 0);
            ListBox employees = Ui.Get<ListBox>(form, "lstEmployees");
            employees.SetSelected(0, true);
            employees.SetSelected(1, true);

            // The second argument answers each dialog by setting its result to OK, so both the
            // warning and the count message are accepted and both mails go out.
            List<string> seen = Ui.Answering(() => Ui.Click(form, "cmdSend_Click"), f => () => f.DialogResult = DialogResult.OK);

            Assert.Equal(2, seen.Count);
            Assert.StartsWith("Employee Report: You have selected additional email recipients", seen[0]);
            Assert.Equal("Employee Report: 2 employee report email(s) were sent.", seen[1]);
            // Re-sorting by To makes ann's mail come first whatever order the two mails arrived
            // in.
            List<string> mails = this.smtp.Take().OrderBy(m => Header(m, "To")).ToList();
            Assert.Equal(2, mails.Count);
            Assert.Equal(new[] { "ann@x.test", "bob@x.test" }, mails.Select(m => Header(m, "To")));
            Assert.Equal("mgr@x.test, me@gmail.test", Header(mails[0], "Cc"));
            Assert.Equal("ann@x.test, mgr@x.test, me@gmail.test, aud@x.test", Header(mails[0], "X-RcptTo"));
            Assert.Contains("Employee Report - Bob Baker " + DateTime.Today.ToString("yyyy-MM-dd") + ".pdf", mails[1]);
            form.Close();
        }

        [Fact]
        public void SendsThroughOutlookWithTheHtmlBodyOrShowsTheItemForReview()
        {
            string dir;
            EmailReport form = Open((int)CopySender.DoNotCopy, true, out dir);
            // The Outlook path offers four export formats, and ChooseRecipients below picks index
            // 3.
            Assert.Equal(4, Ui.Get<ComboBox>(form, "cmbExportFormat").Items.Count);
            Assert.True(Ui.Get<CheckBox>(form, "chkReview").Visible);
            ChooseRecipients(form, 2, 3);
            Ui.Get<ComboBox>(form, "cmbEmployeeRecipients").SelectedIndex = 1;

            Assert.Empty(Ui.Answering(() => Ui.Click(form, "cmdSend_Click")));
            // Outlook output is read from the single file in Outbox, where X-Bcc carries the blind
            // recipient.
            string mail = File.ReadAllText(Assert.Single(Directory.GetFiles(Outbox)));
            Assert.Equal("ann@x.test, bob@x.test, mgr@x.test", Header(mail, "To"));
            Assert.Equal("aud@x.test", Header(mail, "X-Bcc"));
            Assert.Contains("text/html", Header(mail, "Content-Type"));
            Assert.Contains("Bar Chart Report - Surgery", Header(mail, "Subject"));

            Ui.Get<CheckBox>(form, "chkReview").Checked = true;
            // With review on, a form titled with the subject opens, and its first control lists
            // the To addresses joined by semicolons. After it closes, the outbox still holds only
            // the earlier file.
            Ui.Click(form, "cmdSend_Click");
            Form review = Assert.Single(Ui.OpenForms(), f => f.Text.StartsWith("Bar Chart Report - Surgery"));
            Assert.Contains("To: ann@x.test;bob@x.test;mgr@x.test", review.Controls[0].Text);
            review.Close();
            Assert.Single(Directory.GetFiles(Outbox));
            form.Close();
        }

        [Fact]
        public void StartedWithOutlookTheProgramSendsThroughOutlook()
        {
            string dir = Ui.Install(11, EmailReportTests.Data);
            EmailReport started = null;
            Timer timer = new Timer { Interval = 200 };
            // Polls every 200 ms for the EmailReport that Main opens, keeps it in started and
            // closes it; started is read after Main returns.
            timer.Tick += (s, e) =>
            {
                started = Ui.OpenForms().OfType<EmailReport>().FirstOrDefault();
                if (started != null)
                {
                    timer.Stop();
                    started.Close();
                }
            };
            timer.Start();

            // The /outlook argument is what the assertion ties to OutlookApp being set.
            Ui.Call(typeof(EmailReport).Assembly.GetType("ElroRix.Program"), "Main", new object[] { new[] { "/outlook" } });

            Assert.NotNull(started.OutlookApp);
        }

        [Theory]
        [InlineData(CopySender.DoNotCopy, "ann@x.test,mgr@x.test", "", "aud@x.test")]
        [InlineData(CopySender.CCSender, "ann@x.test,mgr@x.test", "me@gmail.test", "aud@x.test")]
        [InlineData(CopySender.BCCSender, "ann@x.test,mgr@x.test", "", "aud@x.test,me@gmail.test")]
        [InlineData(CopySender.ToSenderBCCRecipients, "me@gmail.test", "", "aud@x.test,ann@x.test,mgr@x.test")]
        public void EmailListsFollowTheCopySenderSetting(CopySender copy, string to, string cc, string bcc)
        {
            string dir;
            EmailReport form = Open((int)copy, false, out dir, "UPDATE Employee SET Email='' WHERE Employee=3;");
            ChooseRecipients(form, 0, 0);
            Ui.Get<CheckedListBox>(form, "clbEmployeeRecipients").SetItemChecked(0, true);
            Ui.Get<CheckedListBox>(form, "clbEmployeeRecipients").SetItemChecked(2, true);

            // GenerateEmailList must report success before the three fields are compared.
            Assert.True((bool)Ui.Call(form, "GenerateEmailList"));

            Assert.Equal(new[] { to, cc, bcc }, new[] { Ui.Get<string>(form, "ToRecipients"), Ui.Get<string>(form, "CCRecipients"), Ui.Get<string>(form, "BCCRecipients") });
            form.Close();
        }

        [Fact]
        public void EmployeeEmailListCopiesAdditionalRecipientsAndPromotesThemWithoutAnOwnAddress()
        {
            string dir;
            EmailReport form = Open((int)CopySender.DoNotCopy, false, out dir, "UPDATE Employee SET Email='' WHERE Employee=3;");
            ChooseRecipients(form, 1, 0);
            Ui.Get<ListBox>(form, "lstEmployees").SetSelected(0, true);
            CheckedListBox recipients = Ui.Get<CheckedListBox>(form, "clbEmployeeRecipients");
            recipients.SetItemChecked(1, true);
            recipients.SetItemChecked(2, true);

            // For employee 1, the employee's own address is To (its trailing comma trimmed), the
            // other ticked employees become CC, and the additional recipient stays BCC.
            Assert.True((bool)Ui.Call(form, "GenerateEmployeeReportEmailList", 1));
            Assert.Equal(new[] { "ann@x.test", "bob@x.test,mgr@x.test", "aud@x.test" }, new[] { Ui.Get<string>(form, "ToRecipients").TrimEnd(','), Ui.Get<string>(form, "CCRecipients"), Ui.Get<string>(form, "BCCRecipients") });
            // Without an address of the employee's own, the CC list becomes To.
            Assert.True((bool)Ui.Call(form, "GenerateEmployeeReportEmailList", 3));
            Assert.Equal(new[] { "bob@x.test,mgr@x.test", "" }, new[] { Ui.Get<string>(form, "ToRecipients"), Ui.Get<string>(form, "CCRecipients") });

            // Under the assignment filter, the checked employees outside it are copied, but not one without an address.
            Ui.Get<CheckBox>(form, "chkAssignments").Checked = true;
            Ui.Get<CheckedListBox>(form, "clbAssignments").SetItemChecked(0, true);
            // All three employees are ticked again, including employee 3, whose address is blank.
            for (int i = 0; i < 3; i++)
            {
                recipients.SetItemChecked(i, true);
            }
            Assert.True((bool)Ui.Call(form, "GenerateEmployeeReportEmailList", 2));
            Assert.Equal(new[] { "bob@x.test", "ann@x.test,mgr@x.test" }, new[] { Ui.Get<string>(form, "ToRecipients").TrimEnd(','), Ui.Get<string>(form, "CCRecipients") });
            form.Close();
        }
    }
}
