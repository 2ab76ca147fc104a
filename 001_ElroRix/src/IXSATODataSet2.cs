using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;

namespace ElroRix
{
    /// <summary>
    /// The data set of the IXSATO tables that the forms bind to: the Application settings row,
    /// the additional email recipients, and the assignments of a department.
    /// </summary>
    public class IXSATODataSet2 : DataSet
    {
        public IXSATODataSet2()
        {
            this.DataSetName = "IXSATODataSet2";

            // Column names must match the database columns: "SELECT *" fills by name, and the
            // update parameters read these columns by name.
            this.Application = this.Tables.Add("Application");
            this.Application.Columns.Add("DB Version", typeof(short));
            foreach (string column in new[] { "BigBoss", "FromName", "GmailAccount", "GmailPWD", "HotmailAccount", "HotmailPWD", "YahooAccount", "YahooPWD" })
            {
                this.Application.Columns.Add(column, typeof(string));
            }
            this.Application.Columns.Add("IsYahooPlus", typeof(bool)).DefaultValue = false;
            // Text, as the Value columns of the account and format lists that bind to them.
            this.Application.Columns.Add("DefaultAccount", typeof(string));
            this.Application.Columns.Add("DefaultEmailFormat", typeof(string));
            this.Application.Columns.Add("CopySender", typeof(int)).DefaultValue = 0;
            this.Application.Columns.Add("ReportPreview", typeof(string));

            this.EmailRecipients = this.Tables.Add("EmailRecipients");
            // New rows get ids -1, -2, … until they are read back. The INSERT never sends the id,
            // so the database assigns its own.
            DataColumn id = this.EmailRecipients.Columns.Add("EmailRecipientID", typeof(int));
            id.AutoIncrement = true;
            id.AutoIncrementSeed = -1;
            id.AutoIncrementStep = -1;
            // With this key, two rows with the same id throw.
            this.EmailRecipients.PrimaryKey = new[] { id };
            this.EmailRecipients.Columns.Add("RecipientName", typeof(string));
            this.EmailRecipients.Columns.Add("EmailAddress", typeof(string));
            this.EmailRecipients.Columns.Add("BCC", typeof(bool)).DefaultValue = false;

            this.Assignments = this.Tables.Add("Assignments");
            this.Assignments.Columns.Add("Assignment", typeof(string));
            this.Assignments.Columns.Add("EmployeeCount", typeof(int));
        }

        public DataTable Application { get; private set; }

        public DataTable EmailRecipients { get; private set; }

        public DataTable Assignments { get; private set; }
    }
}

namespace ElroRix.IXSATODataSet2TableAdapters
{
    /// <summary>
    /// Fills and saves one table of IXSATODataSet2 through its own connection.
    /// </summary>
    public class TableAdapterBase : Component
    {
        /// <summary>
        /// One adapter per instance serves both Fill and Update, so Update uses the commands the
        /// subclass set up.
        /// </summary>
        protected readonly OleDbDataAdapter Adapter = new OleDbDataAdapter();

        public TableAdapterBase()
        {
            this.Connection = new OleDbConnection();
            this.ClearBeforeFill = true;
        }

        public OleDbConnection Connection { get; private set; }

        public bool ClearBeforeFill { get; set; }

        /// <summary>
        /// OleDb parameters are positional, so sourceColumns must be in the order of the "?" marks.
        /// A leading "~" binds the row's original value, so a WHERE on the key finds the row by the
        /// id it was read with.
        /// </summary>
        protected OleDbCommand Command(string sql, params string[] sourceColumns)
        {
            OleDbCommand cmd = new OleDbCommand(sql, this.Connection);
            foreach (string column in sourceColumns)
            {
                OleDbParameter p = new OleDbParameter("?", OleDbType.Empty, 0, column.TrimStart('~'));
                if (column.StartsWith("~"))
                {
                    p.SourceVersion = DataRowVersion.Original;
                }
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        protected int Fill(DataTable dataTable, string sql, params object[] values)
        {
            OleDbCommand cmd = new OleDbCommand(sql, this.Connection);
            foreach (object value in values)
            {
                // Values bind positionally, in the order of the "?" marks.
                cmd.Parameters.AddWithValue("?", value);
            }
            this.Adapter.SelectCommand = cmd;
            if (this.ClearBeforeFill)
            {
                // Without clearing, Fill adds to or refreshes the rows already in the table.
                dataTable.Clear();
            }
            return this.Adapter.Fill(dataTable);
        }

        /// <summary>
        /// Only row states that have a command can be saved. The Application adapter has only an
        /// update command, so an added or deleted Application row makes this throw.
        /// </summary>
        public int Update(DataTable dataTable)
        {
            return this.Adapter.Update(dataTable);
        }
    }

    public class ApplicationTableAdapter : TableAdapterBase
    {
        public ApplicationTableAdapter()
        {
            // The SET list and the parameters come from the same array, so the "?" marks and the
            // parameters always line up.
            string[] columns = { "BigBoss", "FromName", "GmailAccount", "GmailPWD", "HotmailAccount", "HotmailPWD", "YahooAccount", "YahooPWD", "IsYahooPlus", "DefaultAccount", "DefaultEmailFormat", "CopySender", "ReportPreview" };
            // The Application table holds the one settings row.
            this.Adapter.UpdateCommand = this.Command("UPDATE Application SET " + string.Join("=?, ", columns) + "=?", columns);
        }

        public int Fill(DataTable dataTable)
        {
            return this.Fill(dataTable, "SELECT * FROM Application");
        }
    }

    public class EmailRecipientsTableAdapter : TableAdapterBase
    {
        public EmailRecipientsTableAdapter()
        {
            this.Adapter.InsertCommand = this.Command("INSERT INTO EmailRecipients (RecipientName, EmailAddress, BCC) VALUES (?, ?, ?)", "RecipientName", "EmailAddress", "BCC");
            this.Adapter.UpdateCommand = this.Command("UPDATE EmailRecipients SET RecipientName=?, EmailAddress=?, BCC=? WHERE EmailRecipientID=?", "RecipientName", "EmailAddress", "BCC", "~EmailRecipientID");
            this.Adapter.DeleteCommand = this.Command("DELETE FROM EmailRecipients WHERE EmailRecipientID=?", "~EmailRecipientID");
        }

        public int Fill(DataTable dataTable)
        {
            return this.Fill(dataTable, "SELECT EmailRecipientID, RecipientName, EmailAddress, BCC FROM EmailRecipients ORDER BY RecipientName");
        }
    }

    public class AssignmentsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Each assignment among the department's active employees, with how many hold it.
        /// </summary>
        public int Fill(DataTable dataTable, short DepNumber)
        {
            // Only active employees are counted, and an assignment with none of them is not
            // listed.
            return this.Fill(dataTable, "SELECT Assignment, Count(*) AS EmployeeCount FROM Employee WHERE [Dep Number]=? AND Active=True GROUP BY Assignment ORDER BY Assignment", DepNumber);
        }
    }

    public class TableAdapterManager : Component
    {
        public enum UpdateOrderOption
        {
            InsertUpdateDelete = 0,
            UpdateInsertDelete = 1
        }

        public ApplicationTableAdapter ApplicationTableAdapter { get; set; }

        public EmailRecipientsTableAdapter EmailRecipientsTableAdapter { get; set; }

        public bool BackupDataSetBeforeUpdate { get; set; }

        public UpdateOrderOption UpdateOrder { get; set; }

        /// <summary>
        /// Saves the changes of every table that has an adapter.
        /// </summary>
        public int UpdateAll(IXSATODataSet2 dataSet)
        {
            int count = 0;
            if (this.ApplicationTableAdapter != null)
            {
                count += this.ApplicationTableAdapter.Update(dataSet.Application);
            }
            if (this.EmailRecipientsTableAdapter != null)
            {
                count += this.EmailRecipientsTableAdapter.Update(dataSet.EmailRecipients);
            }
            return count;
        }
    }
}
