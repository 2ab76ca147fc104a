using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace ElroRix
{
    /// <summary>
    /// Builds one report (department, employee or bar chart) in its ReportViewer, previews it, and
    /// emails it through a webmail account or through Outlook.
    /// </summary>
    public partial class ReportView : Form
    {
        private readonly ReportType reportType;
        private readonly DateTime startDate;
        private readonly DateTime endDate;
        private readonly string connectionString;
        private readonly Microsoft.Office.Interop.Outlook.Application outlookApp;
        private readonly DataTable reportData = new DataTable("ReportData");
        private string reportName = "";
        private string deviceInfo = "";
        private int employeeReportCount;
        private int employeeReportsSent;
        private bool departmentHasSchedules;
        private bool employeeLoaded;

        /// <summary>
        /// Department report: the DeptxTabUnionJoin rows of the department in Department.SortString's order.
        /// </summary>
        public ReportView(ReportType rt, DateTime StartDate, DateTime EndDate, ExportFormat ef, string Assignments, IXSATOSort Sort, string InstallDirectory, string DepartmentName, int DepNumber, Microsoft.Office.Interop.Outlook.Application OutlookApp, string ConnectionString, string jdList, bool IsPreview)
            : this(rt, StartDate, EndDate, Assignments, OutlookApp, ConnectionString)
        {
            Department dept = new Department(StartDate, EndDate, EndDate, ef, new OleDbConnection(ConnectionString).DataSource, Sort);
            dept.DepartmentName = DepartmentName;
            dept.DepNumber = DepNumber;
            this.deviceInfo = dept.DeviceInfo;
            this.reportName = "Department Report - " + DepartmentName;
            // When CreateDeptQueries returns false, no rows are loaded and ReportHasData is false.
            if (dept.CreateDeptQueries(Assignments))
            {
                // SortString is inserted as SQL text, while the department number is a bound
                // parameter.
                this.reportData.Merge(this.Query("SELECT * FROM DeptxTabUnionJoin WHERE [Dep number]=? ORDER BY " + dept.SortString, DepNumber));
            }
            this.SetParameters(new ReportParameter("DepartmentName", DepartmentName), new ReportParameter("WeekList", jdList));
        }

        /// <summary>
        /// Employee report: each employee is loaded in turn by LoadEmployeeReport.
        /// </summary>
        public ReportView(ReportType rt, int DepNumber, DateTime StartDate, DateTime EndDate, string Assignments, Microsoft.Office.Interop.Outlook.Application OutlookApp, string ConnectionString, bool IsPreview)
            : this(rt, StartDate, EndDate, Assignments, OutlookApp, ConnectionString)
        {
            // Dates bind as whole OLE Automation day numbers, matching [Day Julian]. The cast
            // drops the time of day, so 45000.75 becomes day 45000.
            this.departmentHasSchedules = (int)this.Query("SELECT Count(*) FROM DepartmentReport WHERE [Dep number]=? AND [Day Julian] BETWEEN ? AND ?",
                DepNumber, (int)StartDate.ToOADate(), (int)EndDate.ToOADate()).Rows[0][0] > 0;
        }

        /// <summary>
        /// Bar chart report: each day's shifts of the department's employees in the BarChartReport's sort order.
        /// </summary>
        public ReportView(ReportType rt, BarChartReport bcr, string Assignments, Microsoft.Office.Interop.Outlook.Application OutlookApp, string ConnectionString, bool IsPreview)
            : this(rt, bcr.ReportStartDate, bcr.ReportEndDate, Assignments, OutlookApp, ConnectionString)
        {
            this.deviceInfo = bcr.DeviceInfo;
            this.reportName = "Bar Chart Report - " + bcr.DepartmentName;
            // Parameter order: department, start day, end day, then one value per assignment in
            // the order of the IN list.
            List<object> values = new List<object> { bcr.DepNumber, (int)bcr.ReportStartDate.ToOADate(), (int)bcr.ReportEndDate.ToOADate() };
            string filter = "";
            // Assignments holds single-quoted names with '' for an embedded quote. "'Cook',
            // 'Chef''s Aide'" yields Cook and Chef's Aide. With no quoted name there is no filter,
            // and every assignment is included.
            foreach (Match m in Regex.Matches(Assignments, "'((?:[^']|'')*)'"))
            {
                filter += (filter.Length == 0 ? " AND Assignment IN (?" : ", ?");
                values.Add(m.Groups[1].Value.Replace("''", "'"));
            }
            DataTable schedules = this.Query("SELECT * FROM DepartmentReport WHERE [Dep number]=? AND [Day Julian] BETWEEN ? AND ?" + filter + (filter.Length > 0 ? ")" : ""), values.ToArray());
            // These columns come before the ones AddShifts adds, so the four leading values of
            // each row fill them.
            foreach (string column in new[] { "EmployeeName", "LastName", "Assignment", "LaborType" })
            {
                this.reportData.Columns.Add(column);
            }
            this.AddShifts(schedules, r => new object[] { r["EmployeeName"], r["Last Name"], r["Assignment"], r["LaborType"] });
            // The table is rebuilt from the sorted view so its rows are in day order, then in the
            // chosen sort.
            this.reportData.DefaultView.Sort = "DayJulian, " + bcr.SortString;
            DataTable sorted = this.reportData.DefaultView.ToTable();
            this.reportData.Clear();
            this.reportData.Merge(sorted);
            this.SetParameters(new ReportParameter("DepartmentName", bcr.DepartmentName));
        }

        private ReportView(ReportType rt, DateTime StartDate, DateTime EndDate, string Assignments, Microsoft.Office.Interop.Outlook.Application OutlookApp, string ConnectionString)
        {
            InitializeComponent();
            this.reportType = rt;
            this.startDate = StartDate;
            this.endDate = EndDate;
            this.outlookApp = OutlookApp;
            this.connectionString = ConnectionString;
            // This table instance stays the report's data source. Later loads change it in place
            // (Reset, Clear, Merge) and never replace it.
            this.reportViewer.LocalReport.DataSources.Add(new ReportDataSource("ReportData", this.reportData));
            this.SetParameters(new ReportParameter("StartDate", StartDate.ToShortDateString()), new ReportParameter("EndDate", EndDate.ToShortDateString()));
        }

        /// <summary>
        /// Whether the report has rows; for an employee report before any employee is loaded,
        /// whether the department has schedules between the dates.
        /// </summary>
        public bool ReportHasData
        {
            // An employee report has no rows until LoadEmployeeReport, so the department's
            // schedule check stands in until then.
            get { return this.reportType == ReportType.Employee && !this.employeeLoaded ? this.departmentHasSchedules : this.reportData.Rows.Count > 0; }
        }

        /// <summary>
        /// How many employee report emails are to be sent; when that many have gone, the user is told.
        /// </summary>
        public int EmployeeReportCount
        {
            get { return this.employeeReportCount; }
            // The count is checked on set as well, so the message still appears if the count is
            // set after the emails have gone.
            set
            {
                this.employeeReportCount = value;
                this.TellEmployeeReportsSent();
            }
        }

        /// <summary>
        /// Loads one employee's day schedules between the report dates, each shift with its times and hours.
        /// </summary>
        public void LoadEmployeeReport(Employee emp)
        {
            // Reset drops the columns too. AddShifts adds them again, and keeping them would throw
            // on a duplicate column.
            this.reportData.Reset();
            this.employeeLoaded = true;
            this.deviceInfo = emp.DeviceInfo ?? "";
            this.reportName = "Employee Report - " + emp.EmployeeFullName;
            this.AddShifts(this.Query("SELECT * FROM [Day Schedule] WHERE Employee=? AND [Day Julian] BETWEEN ? AND ? ORDER BY [Day Julian]",
                emp.EmployeeID, (int)this.startDate.ToOADate(), (int)this.endDate.ToOADate()), r => new object[0]);
            this.SetParameters(new ReportParameter("EmployeeName", emp.EmployeeFullName), new ReportParameter("DepartmentName", emp.DepartmentName),
                new ReportParameter("Assignment", emp.Assignment), new ReportParameter("LaborType", emp.LaborType));
        }

        /// <summary>
        /// Shows the report window (modeless).
        /// </summary>
        public void Preview()
        {
            this.reportViewer.LocalReport.DisplayName = this.Subject;
            this.reportViewer.RefreshReport();
            this.Show();
        }

        /// <summary>
        /// Emails the report, rendered in the chosen format, from the webmail account to the
        /// comma-separated lists, through the SMTP server of the account type (appSettings "Smtp" + type).
        /// </summary>
        public void GenerateEmail(int ReportIndex, ExportFormat ef, string To, string CC, string BCC, string Account, string Password, SMTPType smtpType, string FromName)
        {
            string fileName;
            byte[] report = this.Render(ef, out fileName);
            // The appSettings value is "host:port:ssl", for example "host:587:true". A missing key
            // makes this throw.
            string[] server = ConfigurationManager.AppSettings["Smtp" + smtpType].Split(':');
            using (MailMessage message = new MailMessage())
            {
                message.From = new MailAddress(Account, FromName);
                AddAddresses(message.To, To);
                AddAddresses(message.CC, CC);
                AddAddresses(message.Bcc, BCC);
                message.Subject = this.Subject;
                message.Body = "Please find the " + this.Subject + " attached.";
                // Disposing the message also disposes the attachment and its stream.
                message.Attachments.Add(new Attachment(new MemoryStream(report), fileName));
                SmtpClient client = new SmtpClient(server[0], Convert.ToInt32(server[1]));
                client.EnableSsl = Convert.ToBoolean(server[2]);
                client.Credentials = new NetworkCredential(Account, Password);
                client.Send(message);
            }
            // Only employee reports count toward the sent message.
            if (this.reportType == ReportType.Employee)
            {
                this.employeeReportsSent++;
                this.TellEmployeeReportsSent();
            }
        }

        /// <summary>
        /// Emails the report through Outlook to the ";"-separated lists: the HTML format goes into
        /// the body, the others are attached. With Display the item is shown for review instead of sent.
        /// </summary>
        public void GenerateOutlookEmail(int ReportIndex, ExportFormat ef, string To, string CC, string BCC, bool Display)
        {
            string fileName;
            byte[] report = this.Render(ef, out fileName);
            Microsoft.Office.Interop.Outlook.MailItem item = (Microsoft.Office.Interop.Outlook.MailItem)this.outlookApp.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olMailItem);
            item.To = To;
            item.CC = CC;
            item.BCC = BCC;
            item.Subject = this.Subject;
            if (ef == ExportFormat.HTML)
            {
                // The HTML render becomes the body, and no file is written.
                item.HTMLBody = Encoding.UTF8.GetString(report);
            }
            else
            {
                // A later report with the same file name overwrites this file.
                string path = Path.Combine(Path.GetTempPath(), fileName);
                File.WriteAllBytes(path, report);
                item.Body = "Please find the " + this.Subject + " attached.";
                item.Attachments.Add(path);
            }
            if (Display)
            {
                // False shows the item without blocking this window.
                item.Display(false);
            }
            else
            {
                item.Send();
            }
        }

        private string Subject
        {
            get { return this.reportName + " - " + this.startDate.ToShortDateString() + " to " + this.endDate.ToShortDateString(); }
        }

        private void TellEmployeeReportsSent()
        {
            if (this.employeeReportsSent > 0 && this.employeeReportsSent == this.employeeReportCount)
            {
                MessageBox.Show(this.employeeReportsSent + " employee report email(s) were sent.", "Employee Report", MessageBoxButtons.OK);
            }
        }

        private byte[] Render(ExportFormat ef, out string fileName)
        {
            string mimeType, encoding, extension;
            string[] streams;
            Warning[] warnings;
            // Any other format, including None, renders PDF.
            string format = ef == ExportFormat.Word ? "WORD" : ef == ExportFormat.Excel ? "EXCEL" : ef == ExportFormat.HTML ? "HTML4.0" : "PDF";
            this.reportViewer.LocalReport.DisplayName = this.Subject;
            byte[] report = this.reportViewer.LocalReport.Render(format, this.deviceInfo, out mimeType, out encoding, out extension, out streams, out warnings);
            // Anything other than letters, digits, underscores, hyphens and spaces is removed, so
            // "A/B" becomes "AB". The extension comes from the renderer.
            fileName = Regex.Replace(this.reportName + " " + this.startDate.ToString("yyyy-MM-dd"), @"[^\w\- ]", "") + "." + extension;
            return report;
        }

        private static void AddAddresses(MailAddressCollection list, string addresses)
        {
            // An empty list adds no one, and blank entries are skipped. A malformed address makes
            // Add throw.
            foreach (string address in addresses.Split(','))
            {
                if (address.Trim().Length > 0)
                {
                    list.Add(address.Trim());
                }
            }
        }

        private void SetParameters(params ReportParameter[] parameters)
        {
            this.reportViewer.LocalReport.SetParameters(parameters);
        }

        private DataTable Query(string sql, params object[] values)
        {
            DataTable dt = new DataTable();
            // Each query opens its own connection and closes it on dispose.
            using (OleDbConnection cn = new OleDbConnection(this.connectionString))
            using (OleDbCommand cmd = new OleDbCommand(sql, cn))
            {
                foreach (object value in values)
                {
                    cmd.Parameters.AddWithValue("?", value);
                }
                new OleDbDataAdapter(cmd).Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Adds a row per shift (Start1..7 and End1..7 in quarter hours, End 0 for no shift) of each day schedule.
        /// </summary>
        private void AddShifts(DataTable schedules, Func<DataRow, object[]> leading)
        {
            // These columns are added on every call, so the table must not have them yet.
            foreach (string column in new[] { "DayJulian", "Shift", "Start", "Hours" })
            {
                this.reportData.Columns.Add(column, typeof(double));
            }
            this.reportData.Columns.Add("Date");
            this.reportData.Columns.Add("StartTime");
            this.reportData.Columns.Add("EndTime");
            foreach (DataRow r in schedules.Rows)
            {
                for (int x = 1; x <= 7; x++)
                {
                    int start = Convert.ToInt32(r["Start" + x]);
                    int end = Convert.ToInt32(r["End" + x]);
                    // End 0 means no shift, whatever Start holds.
                    if (end != 0)
                    {
                        List<object> row = new List<object>(leading(r));
                        int day = Convert.ToInt32(r["Day Julian"]);
                        // Times are in quarter hours: start 32 and end 68 give 9.0 hours, 8:00 AM
                        // to 5:00 PM.
                        row.AddRange(new object[] { day, x, start, (end - start) / 4.0, DateTime.FromOADate(day).ToShortDateString(), Time(start), Time(end) });
                        this.reportData.Rows.Add(row.ToArray());
                    }
                }
            }
        }

        private static string Time(int quarterHours)
        {
            // There are 96 quarter hours in a day, so 34 / 96 of a day is 8:30 AM. Only the time
            // is printed, and the invariant culture keeps AM and PM in English.
            return DateTime.FromOADate(quarterHours / 96.0).ToString("h:mm tt", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
