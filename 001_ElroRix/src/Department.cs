/*
 * Builds saved queries in an Access database through DAO that lay out one department's hours and
 * shift times per employee and day, plus helpers that turn dates into whole OLE Automation day
 * numbers. The constructors store the report dates, database path, export format and sort.
 * CreateDeptQueries then fills the DayJulian field with one day number per report day. It writes
 * DptHoursxTab and DptTimexTab, each a UNION of seven crosstab parts, and then DeptxTabUnionJoin,
 * which joins the two. Each write first deletes any saved query of the same name, and failures
 * show a message box and return false or an empty value instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace ElroRix
{
    /// <summary>
    /// Holds the settings for one department report and writes the Access queries built from them;
    /// most properties just get and set the fields below, while SortString and DeviceInfo derive
    /// their values.
    /// </summary>
    public class Department
    {
        /// <summary>
        /// One whole day number per report day, from StartDate through EndDate; GetJulians fills it
        /// inside CreateDeptQueries, and all three query builders read it, so they depend on that
        /// call running first.
        /// </summary>
        int[] DayJulian;
        /// <summary>
        /// Whole day numbers of the constructor's dates, exposed through StartJulian and EndJulian;
        /// the query builders read DayJulian instead.
        /// </summary>
        int JulianStart;
        int JulianEnd;
        /// <summary>
        /// Report range that GetJulians expands into DayJulian when CreateDeptQueries runs.
        /// </summary>
        DateTime StartDate, EndDate;
        DateTime PeriodEndDate;
        /// <summary>
        /// Path of the Access database that each DAO call opens; the shorter constructors leave it
        /// empty, so it must be set before queries are written.
        /// </summary>
        string dbPath;
        string DeptName;
        int DeptNumber;
        bool IsReportAttachment;

        IXSATOSort sort;
        /// <summary>
        /// Last fragment built by SortString; it keeps its earlier value when sort matches no case.
        /// </summary>
        string sortstring;
        /// <summary>
        /// Device info XML per export format; only the PDF one gets content in the constructor, and
        /// the rest start empty.
        /// </summary>
        string DeviceInformationPDF;
        string DeviceInformationWord;
        string DeviceInformationExcel;
        string DeviceInformationHTML;

        ExportFormat ef;

        /// <summary>
        /// Defaults to six days back through now, which covers seven calendar days, with now as
        /// period end, PDF output, an empty database path and last-name sort.
        /// </summary>
        public Department()
            : this(DateTime.Now.AddDays(-6), DateTime.Now, DateTime.Now, ExportFormat.PDF, "", IXSATOSort.LastName)
        { }

        /// <summary>
        /// Same as the full constructor with an empty database path.
        /// </summary>
        public Department(DateTime StartJulian, DateTime EndJulian, DateTime ReportPeriodEndDate, ExportFormat ef, IXSATOSort Sort) :
            this(StartJulian, EndJulian, ReportPeriodEndDate, ef, "", Sort)
         { }

        /// <summary>
        /// Set The Environment for each Lot Department Report
        /// </summary>
        /// <param name="StartJulian">Julian Date Start</param>
        /// <param name="EndJulian">Julian Date End</param>
        public Department(DateTime StartJulian, DateTime EndJulian, DateTime ReportPeriodEndDate, ExportFormat exformat, string DatabasePath, IXSATOSort Sort)
        {

            // Any exception here is shown in a message box and swallowed, leaving the object only
            // partly set.
            try
            {
                // ToOADate counts days from 30 December 1899 and adds the time as a fraction; the
                // cast drops that fraction, so 10:00 and 23:59 on the same date give the same
                // number.
                JulianStart = (int)StartJulian.ToOADate();
                JulianEnd = (int)EndJulian.ToOADate();
                StartDate = StartJulian;
                EndDate = EndJulian;
                PeriodEndDate = ReportPeriodEndDate;
                dbPath = DatabasePath;
                sort = Sort;
                ef = exformat;
                // Landscape letter page, 11 by 8.5 inches, with half-inch margins, returned by
                // DeviceInfo when the format is PDF.
                DeviceInformationPDF = "<DeviceInfo>" +
                                        "<MarginTop>0.5in</MarginTop>" +
                                        "<MarginBottom>0.5in</MarginBottom>" +
                                        "<MarginLeft>0.5in</MarginLeft>" +
                                        "<MarginRight>0.5in</MarginRight>" +
                                        "<PageHeight>8.5in</PageHeight>" +
                                        "<PageWidth>11in</PageWidth>" +
                                        "</DeviceInfo>";
                DeviceInformationWord = "";
                DeviceInformationExcel = "";
                DeviceInformationHTML = "";
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show("Message: " + exc.Message + "\r\nData:" + exc.Data);
            }
        }


        /// <summary>
        /// Starting Julian Date
        /// </summary>
        public int StartJulian
        {
            get { return JulianStart; }
            set { JulianStart = value; }
        }

        /// <summary>
        /// Ending Julian Date
        /// </summary>
        public int EndJulian
        {
            get { return JulianEnd; }
            set { JulianEnd = value; }
        }

        /// <summary>
        /// Report Start Date
        /// </summary>
        public DateTime ReportStartDate
        {
            get { return StartDate; }
            set { StartDate = value; }
        }

        /// <summary>
        /// Report End Date
        /// </summary>
        public DateTime ReportEndDate
        {
            get { return EndDate; }
            set { EndDate = value; }
        }

        /// <summary>
        /// Period end Date
        /// </summary>
        public DateTime ReportPeriodEndDate
        {
            get { return PeriodEndDate; }
            set { PeriodEndDate = value; }
        }

        /// <summary>
        /// Database Path
        /// </summary>
        public string DatabasePath
        {
            get { return dbPath; }
            set { dbPath = value; }
        }

        /// <summary>
        /// Department Name
        /// </summary>
        public string DepartmentName
        {
            get { return DeptName; }
            set { DeptName = value; }
        }

        /// <summary>
        /// Department Number
        /// </summary>
        public int DepNumber
        {
            get { return DeptNumber; }
            set { DeptNumber = value; }
        }

        /// <summary>
        /// Is this email an attachment forward email
        /// </summary>
        public bool IsReportAttached
        {
            get { return IsReportAttachment; }
            set { IsReportAttachment = value; }
        }

        /// <summary>
        /// Sorting Order for the Reports
        /// </summary>
        public IXSATOSort SortBy
        {
            get { return sort; }
            set { sort = value; }
        }

        public string SortString
        {
            get
            {
                // Maps the sort choice to an ORDER BY field list with bracketed Access names; each
                // choice breaks ties by last name, and the last-name sort breaks ties by employee
                // name.
                switch (sort)
                {
                    case IXSATOSort.LastName:
                        sortstring = "[LastName], [EmployeeName]";
                        break;
                    case IXSATOSort.StartTime:
                        sortstring = "[Start1], [LastName]";
                        break;
                    case IXSATOSort.Assignment:
                        sortstring = "[Assignment], [LastName]";
                        break;
                    case IXSATOSort.LaborType:
                        sortstring = "[LaborType], [LastName]";
                        break;
                }
                return sortstring;
            }
        }

        /// <summary>
        /// Device Information for Report Builder Processing
        /// </summary>
        public string DeviceInfo
        {
            get
            {
                // Picks the XML for the export format given at construction; formats outside the
                // four cases get an empty string.
                switch (ef)
                {
                    case ExportFormat.PDF:
                        return DeviceInformationPDF;
                    case ExportFormat.Excel:
                        return DeviceInformationExcel;
                    case ExportFormat.Word:
                        return DeviceInformationWord;
                    case ExportFormat.HTML:
                        return DeviceInformationHTML;
                    default:
                        return "";
                }
            }
            // The setter replaces only the PDF string, so Word, Excel and HTML keep returning
            // their own strings.
            set { DeviceInformationPDF = value; }
        }

        /// <summary>
        /// Get the list of Julian Days in the department report from Start Date to End Date
        /// </summary>
        /// <param name="DayJulian">Array of days in the Report</param>
        public bool GetJulians(DateTime StartDate, DateTime EndDate, out int[] DayJulian)
        {
            // Assigned before the try so the out parameter holds an array even when the method
            // fails and returns false.
            DayJulian = new int[1];
            int js, je;

            try
            {
                js = (int)StartDate.ToOADate();
                je = (int)EndDate.ToOADate();

                // The count is inclusive: a Monday to the following Sunday gives je - js = 6 and
                // seven entries, and equal dates give one. An end two or more days before the
                // start makes a negative size, which throws and ends in the catch.
                DayJulian = new int[(je - js) + 1];
                for (int x = 0; x <= je - js; x++)
                    DayJulian[x] = (int)StartDate.AddDays(x).ToOADate();
                return true;
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show("Message: " + exc.Message + "\r\nData:" + exc.Data);
                return false;
            }
        }

        /// <summary>
        /// Returns the first day number of each seven-day step from StartDate to EndDate, as
        /// comma-separated text.
        /// </summary>
        public static string GetDayJulianList(DateTime StartDate, DateTime EndDate )
        {
            string djl = "";

            try
            {
                int js = (int)StartDate.ToOADate();
                int je = (int)EndDate.ToOADate();

                // With js 45000 and je 45013 the loop yields 45000 and 45007, and stops because
                // 45014 is past the end.
                for (int x = js; x <= je; x += 7)
                    djl += x.ToString() + ",";

                
                // Drops the trailing comma, giving "45000,45007". When the end is before the start
                // the string is empty, Substring gets length -1 and throws, and the catch returns
                // an empty string.
                return djl.Substring(0,djl.Length-1);
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show("Message: " + exc.Message + "\r\nData:" + exc.Data);
                return "";
            }
        }

        /// <summary>
        /// Uses the same weekly stepping as GetDayJulianList, but each row holds a week's first and
        /// last day number.
        /// </summary>
        public static DataTable GetDayJulianListTable(DateTime StartDate, DateTime EndDate)
        {
            DataTable dt = null;

            try
            {
                // The columns are added without a type, so they are string columns and the day
                // numbers are stored as text.
                dt = new DataTable();
                dt.Columns.Add("StartDate");
                dt.Columns.Add("EndDate");
                int js = (int)StartDate.ToOADate();
                int je = (int)EndDate.ToOADate();

                // With js 45000 and je 45013 the rows are (45000, 45006) and (45007, 45013); the
                // last row can end after EndDate when the range is not a whole number of weeks. An
                // end before the start gives a table with no rows.
                for (int x = js; x <= je; x += 7)
                    dt.Rows.Add(x, x + 6);

                    return dt;
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show("Message: " + exc.Message + "\r\nData:" + exc.Data);
                // dt is still null only when the failure came before the table was created.
                return dt;
            }
        }
        /// <summary>
        /// This function Creates the queries DptHoursxTab and DptTimexTab then
        /// it creates query DeptxTabUnionJoin that will join these 2 queries into 1 unique table of day/value pairs
        /// </summary>
        /// <param name="Assignments">List of assignments to filter on</param>
        public bool CreateDeptQueries(string Assignments)
        {
            // Order matters: GetJulians fills DayJulian, which every builder reads, and the join
            // query's SQL names the two crosstab queries, so they are written first. Assignments
            // is pasted into an IN list as is, so it must already be SQL list text, or empty for
            // no filter.
            try
            {
                if (!GetJulians(StartDate, EndDate, out DayJulian)) return false;

                if (!CreateHoursxTab(Assignments)) return false;

                if (!CreateTimexTab(Assignments)) return false;

                if (!CreatexTabJoin()) return false;

                return true;
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show("Message: " + exc.Message + "\r\nData:" + exc.Data);
                return false;
            }
        }

        /// <summary>
        /// Deletes the saved query with the given name if the database has one; a missing name is
        /// not an error and still returns true. Each builder calls this first so the name is free
        /// for CreateQueryDef.
        /// </summary>
        private bool DeleteQueries(string QueryName)
        {
            dao.QueryDef qdf = null;
            dao.Database db = null;
            dao.DBEngine dbEngine = null;

            try
            {
                dbEngine = new dao.DBEngine();
                // The false arguments open the file shared rather than exclusive, and writable
                // rather than read-only, so queries can be changed.
                db = dbEngine.OpenDatabase(dbPath, false, false, Type.Missing);

                for (int x = 0; x < db.QueryDefs.Count; x++)
                    if (db.QueryDefs[x].Name == QueryName)
                        db.QueryDefs.Delete(QueryName);

                db.Close();
                return true;
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show("Message: " + exc.Message + "\r\nData:" + exc.Data);
                return false;
            }
            finally
            {
                if (qdf != null) qdf = null;
                if (dbEngine != null) dbEngine = null;
                if (db != null) db = null;
            }
        }

        /// <summary>
        /// DptHoursxTab
        /// 
        /// Creates an pivot table of the hours worked where the fields names will be
        /// the Julian Dates of the report, one part per day slot 1-7 joined by UNION
        /// </summary>
        private bool CreateHoursxTab(string Assignments)
        {
            // Builds seven crosstab parts, one for each numbered pair StartN/EndN with N from 1 to
            // 7. Each part is wrapped in parentheses and joined by UNION, so one employee can
            // appear in up to seven rows told apart by SortOrder.
            dao.QueryDef qdf = null;
            dao.Database db = null;
            dao.DBEngine dbEngine = null;
            string SQLString = "";

            try
            {
                //Delete Query if it exsists
                if (!DeleteQueries("DptHoursxTab")) return false;

                //Create Query
                for (int x = 1; x <= 7; x++)
                {
                    // Each cell is the summed (EndN - StartN)/4; with End2 68 and Start2 36 the
                    // cell is 8. The WHERE clause also drops rows whose EndN is 0.
                    SQLString += "(TRANSFORM Sum(IIf([End" + x + "]=0,0,([End" + x + "]-[Start" + x + "])/4)) AS H ";
                    // SortOrder is the literal slot number and DayJulian is the earliest day in
                    // the group, and the join later matches on both. LineTotal sums the same
                    // quantity over all days of the group.
                    SQLString += "SELECT Min(DepartmentReport.[Day Julian]) as DayJulian, DepartmentReport.[Dep number], DepartmentReport.Employee, DepartmentReport.EmployeeName, DepartmentReport.Assignment, DepartmentReport.[LaborType], DepartmentReport.[Last Name] as LastName, " + x + " AS SortOrder, Sum(([End" + x + "]-[Start" + x + "])/4) AS LineTotal ";

                    SQLString += "FROM DepartmentReport ";

                    // Limits rows to the report range, using the first and last entries of
                    // DayJulian as inclusive bounds.
                    SQLString += "WHERE (((DepartmentReport.End" + x + ")<>0))  AND [Day Julian] BETWEEN " + DayJulian[0] + " AND " + DayJulian[DayJulian.Length - 1] + " ";

                    //If there are assignments then add to the Query
                    if (Assignments.Length > 0)
                        SQLString += " AND Assignment IN (" + Assignments + ") ";

                    SQLString += "GROUP BY DepartmentReport.[Dep number], DepartmentReport.Employee, DepartmentReport.EmployeeName, DepartmentReport.Assignment, DepartmentReport.[LaborType], DepartmentReport.[Last Name], " + x + " ";
                    // Lists each day number as a fixed, quoted pivot column, so every report day
                    // gets a column named by its number even when no row falls on it, and all
                    // UNION parts share the same columns. Days 45000 to 45006 give In
                    // ('45000',...,'45006').
                    SQLString += "PIVOT DepartmentReport.[Day Julian] In (";

                    for (int y = 0; y < DayJulian.Length; y++)
                    {
                        SQLString += "'" + DayJulian[y] + "'";
                        if (y < (DayJulian.Length - 1))
                            SQLString += ",";
                    }
                    SQLString += ")) ";

                    // No UNION follows the seventh part, so the text ends with its closing
                    // parenthesis before ORDER BY.
                    if (x < 7) SQLString += " UNION ";
                }


                // This ORDER BY applies to the whole union; with an assignment filter, rows are
                // grouped by assignment before employee and slot.
                if (Assignments.Length > 0)
                    SQLString += " ORDER BY Assignment, Employee, SortOrder";
                else
                    SQLString += " ORDER BY Employee, SortOrder";

                dbEngine = new dao.DBEngine();
                db = dbEngine.OpenDatabase(dbPath, false, false, Type.Missing);
                // Saves the SQL as a named query, which CreatexTabJoin then reads by name.
                qdf = db.CreateQueryDef("DptHoursxTab", SQLString);
                db.Close();
                return true;
            }
            catch (Exception exc)
            {
                // Closes the database if it was opened before the failure; returning false then
                // stops CreateDeptQueries.
                if (db != null) db.Close();
                System.Windows.Forms.MessageBox.Show("Message: " + exc.Message + "\r\nData:" + exc.Data);
                return false;
            }
            finally
            {
                if (qdf != null) qdf = null;
                if (dbEngine != null) dbEngine = null;
                if (db != null) db = null;
            }
        }


        /// <summary>
        /// DptTimexTab
        /// 
        /// Creates an pivot table of the start and end times where the fields names will be
        /// the Julian Dates of the report, one part per day slot 1-7 joined by UNION
        /// </summary>
        private bool CreateTimexTab(string Assignments)
        {
            // Writes the same seven-part UNION of crosstabs as CreateHoursxTab, with the same
            // grouping, filters and pivot list, but each cell holds a time range as text instead
            // of a number.
            dao.QueryDef qdf = null;
            dao.Database db = null;
            dao.DBEngine dbEngine = null;
            string SQLString = "";

            try
            {

                //Delete Query if it exists
                if (!DeleteQueries("DptTimexTab")) return false;

                
                //Create Query
                for (int x = 1; x <= 7; x++)
                {
                    // Start and end are divided by 96 and formatted as Access Medium Time, which
                    // reads the value as a fraction of a day. Start 36 gives 0.375, shown as 09:00
                    // AM, and End 68 gives 05:00 PM, so the cell reads "09:00 AM - 05:00 PM". An
                    // end of 0 yields an empty string.
                    SQLString += "(TRANSFORM First(IIf([End" + x + "]=0,\"\",Format(CSng([Start" + x + "]/96),\"Medium Time\") & \" - \" & Format(CSng([End" + x + "]/96),\"Medium Time\"))) AS T1 ";
                    // Uses the same SELECT list as the hours query, so DayJulian, SortOrder,
                    // Employee and Dep number line up for the join.
                    SQLString += "SELECT Min(DepartmentReport.[Day Julian]) as DayJulian, DepartmentReport.[Dep number], DepartmentReport.Employee, DepartmentReport.EmployeeName, DepartmentReport.Assignment, DepartmentReport.[LaborType], DepartmentReport.[Last Name] as LastName, " + x + " AS SortOrder, Sum(([End" + x + "]-[Start" + x + "])/4) AS LineTotal ";

                    SQLString += "FROM DepartmentReport ";

                    SQLString += "WHERE (((DepartmentReport.End" + x + ")<>0)) AND [Day Julian] BETWEEN " + DayJulian[0] + " AND " + DayJulian[DayJulian.Length - 1] + " ";

                    //If there are assignments then add to the Query
                    if (Assignments.Length > 0)
                        SQLString += " AND Assignment IN (" + Assignments + ") ";


                    SQLString += "GROUP BY DepartmentReport.[Dep number], DepartmentReport.Employee, DepartmentReport.EmployeeName, DepartmentReport.Assignment, DepartmentReport.[LaborType], DepartmentReport.[Last Name], " + x + " ";

                    SQLString += "ORDER BY DepartmentReport.[Dep number], DepartmentReport.Employee ";
                    SQLString += "PIVOT DepartmentReport.[Day Julian] In (";

                    //add the Julian Dates for each field 
                    for (int y = 0; y < DayJulian.Length; y++)
                    {
                        SQLString += "'" + DayJulian[y] + "'";
                        if (y < (DayJulian.Length - 1)) SQLString += ",";
                    }
                    SQLString += ")) ";

                    if (x < 7) SQLString += " UNION ";
                }


                if (Assignments.Length > 0)
                    SQLString += " ORDER BY Assignment, Employee, SortOrder";
                else
                    SQLString += " ORDER BY Employee, SortOrder";

                dbEngine = new dao.DBEngine();
                db = dbEngine.OpenDatabase(dbPath, false, false, Type.Missing);
                qdf = db.CreateQueryDef("DptTimexTab", SQLString);
                db.Close();
                return true;
            }
            catch (Exception exc)
            {
                if (db != null) db.Close();
                System.Windows.Forms.MessageBox.Show("Message: " + exc.Message + "\r\nData:" + exc.Data);
                return false;
            }
            finally
            {
                if (qdf != null) qdf = null;
                if (dbEngine != null) dbEngine = null;
                if (db != null) db = null;
            }

        }

    

        /// <summary>
        /// Creates the ultimate table by doing a Union then Join of the DptHoursxTab and DptTimexTab
        /// </summary>
        private bool CreatexTabJoin()
        {
            dao.QueryDef qdf = null;
            dao.Database db = null;
            dao.DBEngine dbEngine = null;
            string SQLString = "";
            try
            {
                if (!DeleteQueries("DeptxTabUnionJoin")) return false;

                //Build Query String
                SQLString += "SELECT DptTimexTab.[Dep number], DptTimexTab.Employee as EmployeeNumber, DptTimexTab.EmployeeName, DptTimexTab.SortOrder, DptTimexTab.LineTotal, DptTimexTab.[Assignment], DptTimexTab.[LaborType], DptTimexTab.LastName, ";
                // For each report day index x, takes the hours and time pivot columns named by
                // that day's number and renames them H(x+1) and T(x+1); seven days give H1, T1
                // through H7, T7 in day order.
                for (int x = 0; x < DayJulian.Length; x++)
                {
                    SQLString += "DptHoursxTab.[" + DayJulian[x] + "]" + " AS H" + (x + 1) + ", ";
                    SQLString += "DptTimexTab.[" + DayJulian[x] + "]" + " AS T" + (x + 1);
                    // Puts a comma between pairs and a space after the last pair, so FROM does not
                    // run into the last column name.
                    SQLString += (x < DayJulian.Length - 1) ? "," : " ";
                }

                // Rows pair up only when both queries have the same slot, employee, department and
                // earliest day.
                SQLString += "FROM DptHoursxTab INNER JOIN DptTimexTab ON (DptHoursxTab.SortOrder = DptTimexTab.SortOrder) AND (DptHoursxTab.Employee = DptTimexTab.Employee) AND (DptHoursxTab.[Dep number] = DptTimexTab.[Dep number]) AND (DptHoursxTab.[DayJulian] = DptTimexTab.[DayJulian])";

                dbEngine = new dao.DBEngine();
                db = dbEngine.OpenDatabase(dbPath, false, false, Type.Missing);
                qdf = db.CreateQueryDef("DeptxTabUnionJoin", SQLString);
                qdf.SQL = " " + qdf.SQL;
                db.Close();
                return true;
            }
            catch (Exception exc)
            {
                if (db != null) db.Close();
                System.Windows.Forms.MessageBox.Show("Message: " + exc.Message + "\r\nData:" + exc.Data);
                return false;
            }
            finally
            {
                if (qdf != null) qdf = null;
                if (dbEngine != null) dbEngine = null;
                if (db != null) db = null;
            }

        }

        private bool GetBaseReportRDLCXML()
        {
            try
            {

                XmlDocument xDoc = new XmlDocument();

                return true;
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show("Message: " + exc.Message + "\r\nData:" + exc.Data);
                return false;
            }
        }
    }
}
