/*
 * Holds the parameters for one employee report: the date range, the employee's name and ID,
 * department, assignment, labor type and an export format. The export format decides which
 * device-information string DeviceInfo returns. Only the PDF string has content: half-inch margins
 * on an 11 by 8.5 inch page. The eight-argument constructor runs the seven-argument one first,
 * then sets the format and the device strings.
 */
using System;
namespace ElroRix
{
	public class Employee
	{
		
		private DateTime StartDate;
		private DateTime EndDate;
		private String DeptName;
		private String EmployeeName;
		private string Assign;
		private string LType;
		private string DeviceInformationPDF;
		private string DeviceInformationWord;
		private string DeviceInformationExcel;
		private string DeviceInformationHTML;
		private int employeeid;
		private ExportFormat ef;

		/// <summary>
		/// Leaves ef at the enum's zero value and all device strings null, so DeviceInfo may return
		/// null here.
		/// </summary>
		public Employee()
		{
		}

		/// <summary>
		/// Chaining sets the report fields before the format-specific strings are assigned; the
		/// Word, Excel and HTML strings start empty.
		/// </summary>
		public Employee(DateTime ReportBeginDate, DateTime ReportEndDate, string Employee, int EmployeeID, string Dept, string assign, string ltype, ExportFormat EF)
			:this(ReportBeginDate, ReportEndDate, Employee, EmployeeID, Dept, assign, ltype)
		{
			this.ef = EF;
			this.DeviceInformationPDF = "<DeviceInfo><MarginTop>0.5in</MarginTop><MarginBottom>0.5in</MarginBottom><MarginLeft>0.5in</MarginLeft><MarginRight>0.5in</MarginRight><PageHeight>8.5in</PageHeight><PageWidth>11in</PageWidth></DeviceInfo>";
			this.DeviceInformationWord = "";
			this.DeviceInformationExcel = "";
			this.DeviceInformationHTML = "";
		}
		
		public Employee(DateTime ReportBeginDate, DateTime ReportEndDate, string Employee, int EmployeeID, string Dept, string assign, string ltype)
		{
			StartDate = ReportBeginDate;
			EndDate = ReportEndDate;
			EmployeeName = Employee;
			DeptName = Dept;
			Assign = assign;
			LType = ltype;
			employeeid = EmployeeID;
		}

		public DateTime ReportStartDate
		{
			get
			{
				return StartDate;
			}
			set
			{
				StartDate = value;
			}
		}
		
		public DateTime ReportEndDate
		{
			get
			{
				return EndDate;
			}
			set
			{
				EndDate = value;
			}
		}
		
		public string DepartmentName
		{
			get
			{
				return DeptName;
			}
			set
			{
				DeptName = value;
			}
		}
		
		public string EmployeeFullName
		{
			get
			{
				return EmployeeName;
			}
			set
			{
				EmployeeName = value;
			}
		}

		public int EmployeeID
		{
			get
			{
				return employeeid;
			}
			set
			{
				employeeid = value;
			}
		}
		
		public string Assignment
		{
			get
			{
				return Assign;
			}
			set
			{
				Assign = value;
			}
		}
		
		public string LaborType
		{
			get
			{
				return LType;
			}
			set
			{
				LType = value;
			}
		}

		public string DeviceInfo
		{
			get
			{
				switch (ef)
				{
					case ExportFormat.PDF:
						{
							return DeviceInformationPDF;
						}
						
					case ExportFormat.Excel:
						{
							return DeviceInformationExcel;
						}
						
					case ExportFormat.Word:
						{
							return DeviceInformationWord;
						}
						
					case ExportFormat.HTML:
						{
							return DeviceInformationHTML;
						}
						
					// A format with no matching case gets an empty string rather than null.
					default:
						{
							return "";
						}
						
				}
			}
			
			// The setter always writes the PDF string, whatever ef holds, so under another format
			// the getter keeps returning that format's own string.
			set
			{
				DeviceInformationPDF = value;
			}
		}
	}
}
