/*
 * Drives the EmailReport form's report preview through reflection and checks the rows of the
 * ReportView windows it opens. Each test opens a form through EmailReportTests.Open, passing extra
 * SQL, and picks a report in cmbReports. It then sets sort menu items, assignment filters or the
 * start date and calls Preview. Preview clicks the preview handler, turns each open ReportView's
 * reportData table into pipe-joined strings of the requested columns, and closes that window.
 * Modal messages shown during the click are appended as one last list, so a missing-data message
 * counts as an extra entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ElroRix;
using Xunit;

namespace Tests
{
    public class ReportTests
    {
        /// <summary>Clicks Preview Report and gives the report windows it opened, each as its rows' values.</summary>
        private static List<List<string>> Preview(EmailReport form, params string[] columns)
        {
            // Answering closes each modal box the click raises and returns its caption and text,
            // so a message box cannot stall the test.
            List<string> seen = Ui.Answering(() => Ui.Click(form, "cmdPreview_Click"));
            List<List<string>> reports = new List<List<string>>();
            // ToList takes a snapshot first, so closing a window does not change the collection
            // being walked.
            foreach (Form f in Ui.OpenForms().Where(f => f is ReportView).ToList())
            {
                Assert.True(f.Visible);
                DataTable data = Ui.Get<DataTable>(f, "reportData");
                // Each row becomes its column values joined by '|', and an empty cell gives an
                // empty field: "Bob Baker|1|8|9:00 AM - 5:00 PM||" has no second day.
                reports.Add(data.Rows.Cast<DataRow>().Select(r => string.Join("|", columns.Select(c => r[c]))).ToList());
                f.Close();
            }
            // Messages are added last and only when there were any, so a click with no window and
            // one message returns a single one-item list.
            if (seen.Count > 0)
            {
                reports.Add(seen);
            }
            return reports;
        }

        [Fact]
        public void DepartmentReportShowsHoursAndTimesPerDayInEachSort()
        {
            string dir;
            // Renaming employee 1 to Zed makes the default order put Bob Baker before Ann, and the
            // unsorted check below depends on that.
            EmailReport form = EmailReportTests.Open("UPDATE Employee SET [Last Name]='Zed' WHERE Employee=1;", out dir);
            Ui.Get<ComboBox>(form, "cmbReports").SelectedIndex = 0;

            List<List<string>> reports = Preview(form, "EmployeeName", "SortOrder", "H1", "T1", "H2", "T2");
            // One row per employee and shift slot, with the days as columns.
            Assert.Equal(new[] { "Bob Baker|1|8|9:00 AM - 5:00 PM||", "Ann Zed|1|8|7:00 AM - 3:00 PM|8|8:00 AM - 4:00 PM", "Ann Zed|2|||3|5:00 PM - 8:00 PM" }.OrderBy(s => s), Assert.Single(reports).OrderBy(s => s));
            // Without OrderBy this checks row order, not just the row set.
            Assert.Equal(new[] { "Bob Baker", "Ann Zed", "Ann Zed" }, Preview(form, "EmployeeName")[0]);

            // Each sort menu item changes the order of the next preview: Fulltime before
            // Part-time, then LPN before RN.
            Ui.Get<ToolStripMenuItem>(form, "miLaborType").PerformClick();
            Assert.Equal(new[] { "Fulltime", "Fulltime", "Part-time" }, Preview(form, "LaborType")[0]);
            Ui.Get<ToolStripMenuItem>(form, "miAssignment").PerformClick();
            Assert.Equal(new[] { "LPN", "RN", "RN" }, Preview(form, "Assignment")[0]);

            // Checking the first assignment narrows the report to Bob Baker's rows.
            Ui.Get<CheckBox>(form, "chkAssignments").Checked = true;
            Ui.Get<CheckedListBox>(form, "clbAssignments").SetItemChecked(0, true);
            Assert.Equal(new[] { "Bob Baker" }, Preview(form, "EmployeeName")[0]);
            form.Close();
        }

        [Fact]
        public void EmployeeReportsPreviewEachSelectedEmployeeOrOnlyTheFirst()
        {
            string dir;
            EmailReport form = EmailReportTests.Open("", out dir);
            Ui.Get<ComboBox>(form, "cmbReports").SelectedIndex = 1;
            ListBox employees = Ui.Get<ListBox>(form, "lstEmployees");
            employees.SetSelected(0, true);
            employees.SetSelected(1, true);

            // The windows come back in no set order, so each one is matched with Contains.
            List<List<string>> reports = Preview(form, "Date", "Shift", "StartTime", "EndTime", "Hours");
            string today = DateTime.Today.ToShortDateString(), tomorrow = DateTime.Today.AddDays(1).ToShortDateString();
            Assert.Equal(2, reports.Count);
            Assert.Contains(new List<string> { today + "|1|7:00 AM|3:00 PM|8", tomorrow + "|1|8:00 AM|4:00 PM|8", tomorrow + "|2|5:00 PM|8:00 PM|3" }, reports);
            Assert.Contains(new List<string> { today + "|1|9:00 AM|5:00 PM|8" }, reports);

            // Cy has no schedule: the missing-data message.
            employees.SetSelected(2, true);
            reports = Preview(form, "Shift");
            // Two report windows plus the message list make three entries, and the message is last
            // because Preview appends it.
            Assert.Equal(3, reports.Count);
            Assert.StartsWith("Department Report: There is no data for one or more Employee(s)", reports[2].Single());

            Ui.Exec(dir, "UPDATE Application SET ReportPreview='1'");
            // The setting is changed in the file, so the form's Application table is refilled
            // before the next preview can see it.
            Ui.Get<ElroRix.IXSATODataSet2TableAdapters.ApplicationTableAdapter>(form, "applicationTableAdapter").Fill(Ui.Get<IXSATODataSet2>(form, "ixsatoDataSet2").Application);
            Assert.Single(Preview(form, "Shift"));

            // Under the assignment filter, each employee of the checked assignments.
            Ui.Get<CheckBox>(form, "chkAssignments").Checked = true;
            Ui.Get<CheckedListBox>(form, "clbAssignments").SetItemChecked(0, true);
            Assert.Equal(new[] { today + "|1|9:00 AM|5:00 PM|8" }, Assert.Single(Preview(form, "Date", "Shift", "StartTime", "EndTime", "Hours")));
            form.Close();
        }

        [Fact]
        public void BarChartReportListsEachDaysShiftsInStartTimeOrder()
        {
            string dir;
            // Adds a schedule for employee 3 today, so Cy has the earliest shift.
            EmailReport form = EmailReportTests.Open("INSERT INTO [Day Schedule] (Employee, [Day Julian], Start1, End1) VALUES (3, " + EmailReportTests.Today + ", 20, 40);", out dir);
            Ui.Get<ComboBox>(form, "cmbReports").SelectedIndex = 2;
            Ui.Get<ToolStripMenuItem>(form, "miStartTime").PerformClick();

            // Rows follow start time within each day, today's before tomorrow's, so Ann's 8:00 AM
            // comes after Bob's 9:00 AM.
            Assert.Equal(new[] { "Cy Cole|5:00 AM|10:00 AM", "Ann Able|7:00 AM|3:00 PM", "Bob Baker|9:00 AM|5:00 PM", "Ann Able|8:00 AM|4:00 PM", "Ann Able|5:00 PM|8:00 PM" },
                Assert.Single(Preview(form, "EmployeeName", "StartTime", "EndTime")));
            form.Close();
        }

        [Fact]
        public void AWeekWithoutSchedulesSaysThereIsNoData()
        {
            string dir;
            EmailReport form = EmailReportTests.Open("", out dir);
            Ui.Get<ComboBox>(form, "cmbReports").SelectedIndex = 0;
            // A week starting fourteen days ahead has no schedule, so no window opens and the
            // message is the only entry.
            Ui.Get<DateTimePicker>(form, "dtpStart").Value = DateTime.Today.AddDays(14);

            Assert.StartsWith("Department Report: There is no data for the department", Assert.Single(Assert.Single(Preview(form, "EmployeeName"))));
            form.Close();
        }
    }
}
