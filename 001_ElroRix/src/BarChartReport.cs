using System;

namespace ElroRix
{
    /// <summary>
    /// Report parameters for the bar chart report of one department, plus the export device-info
    /// string that matches the chosen ExportFormat. StartTime sorts only this report.
    /// </summary>
    public class BarChartReport
    {
        private ExportFormat ef;
        private string DeviceInformationPDF;

        /// <summary>
        /// With no export format given, DeviceInfo is empty.
        /// </summary>
        public BarChartReport(DateTime StartDate, DateTime EndDate, string DepartmentName, int DepNumber, IXSATOSort Sort)
            : this(StartDate, EndDate, DepartmentName, DepNumber, ExportFormat.None, Sort)
        {
        }

        public BarChartReport(DateTime StartDate, DateTime EndDate, string DepartmentName, int DepNumber, ExportFormat EF, IXSATOSort Sort)
        {
            this.ReportStartDate = StartDate;
            this.ReportEndDate = EndDate;
            this.DepartmentName = DepartmentName;
            this.DepNumber = DepNumber;
            this.ef = EF;
            this.SortBy = Sort;
            // An 11 inch wide by 8.5 inch high page with half-inch margins, used only when
            // exporting to PDF.
            this.DeviceInformationPDF = "<DeviceInfo><MarginTop>0.5in</MarginTop><MarginBottom>0.5in</MarginBottom><MarginLeft>0.5in</MarginLeft><MarginRight>0.5in</MarginRight><PageHeight>8.5in</PageHeight><PageWidth>11in</PageWidth></DeviceInfo>";
        }

        public DateTime ReportStartDate { get; set; }

        public DateTime ReportEndDate { get; set; }

        public string DepartmentName { get; set; }

        public int DepNumber { get; set; }

        public IXSATOSort SortBy { get; set; }

        /// <summary>
        /// A column list used as the sort order of the report rows. LastName breaks ties, and any
        /// other sort value falls back to LastName, then EmployeeName.
        /// </summary>
        public string SortString
        {
            get
            {
                switch (this.SortBy)
                {
                    case IXSATOSort.StartTime:
                        return "[Start], [LastName]";
                    case IXSATOSort.Assignment:
                        return "[Assignment], [LastName]";
                    case IXSATOSort.LaborType:
                        return "[LaborType], [LastName]";
                    default:
                        return "[LastName], [EmployeeName]";
                }
            }
        }

        /// <summary>
        /// Device Information for Report Builder Processing
        /// </summary>
        public string DeviceInfo
        {
            // Every format other than PDF gets an empty device info string.
            get { return this.ef == ExportFormat.PDF ? this.DeviceInformationPDF : ""; }
        }
    }
}
