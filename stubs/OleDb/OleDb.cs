// Stand-in for the Jet OLE DB provider (System.Data.OleDb), which Mono does not implement.
// The connection string's Data Source names an SQLite file (built from stubs/IXSATO.sql) that
// stands in for IXSATO.MDB. Jet SQL is rewritten for SQLite, and values come back as Jet types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbException : DbException
    {
        public OleDbException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public sealed class OleDbConnection : DbConnection
    {
        private string connectionString = "";
        private SqliteConnection sqlite;
        private readonly Dictionary<string, string> attached = new Dictionary<string, string>();

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return this.connectionString; }
            set { this.connectionString = value; }
        }

        public override string DataSource
        {
            get
            {
                Match m = Regex.Match(this.connectionString, @"Data Source\s*=\s*([^;]*)", RegexOptions.IgnoreCase);
                return m.Success ? MapPath(m.Groups[1].Value) : "";
            }
        }

        public override string Database { get { return this.DataSource; } }

        /// <summary>
        /// This is a fixed string, returned even while the connection is closed. The real
        /// OleDbConnection reports the provider's version and throws InvalidOperationException when
        /// closed.
        /// </summary>
        public override string ServerVersion { get { return "04.00.0000"; } }

        public override ConnectionState State
        {
            get { return this.sqlite == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        internal SqliteConnection Sqlite { get { return this.sqlite; } }

        /// <summary>A Windows path of this system's database file, with backslashes mapped.</summary>
        private static string MapPath(string path)
        {
            return path.Trim().Trim('"').Replace('\\', Path.DirectorySeparatorChar);
        }

        public override void Open()
        {
            if (this.sqlite != null)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            string file = this.DataSource;
            if (!File.Exists(file))
            {
                throw new OleDbException("Could not find file '" + file + "'.", null);
            }
            SqliteConnection cn = new SqliteConnection("Data Source=" + file + ";Version=3;FailIfMissing=True");
            cn.Open();
            this.sqlite = cn;
        }

        public override void Close()
        {
            if (this.sqlite != null)
            {
                this.sqlite.Close();
                this.sqlite.Dispose();
                this.sqlite = null;
                this.attached.Clear();
            }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Transactions are refused here, while the real OleDbConnection begins one through the
        /// provider.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new NotSupportedException();
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OleDbCommand(null, this);
        }

        /// <summary>Attaches another database file once and gives its schema name.</summary>
        internal string Attach(string path)
        {
            string file = MapPath(path);
            string alias;
            if (!this.attached.TryGetValue(file, out alias))
            {
                if (!File.Exists(file))
                {
                    throw new OleDbException("Could not find file '" + file + "'.", null);
                }
                // Aliases run db1, db2 and so on in attach order. The map is keyed by the mapped
                // path, so naming one file twice attaches it only once.
                alias = "db" + (this.attached.Count + 1);
                using (SqliteCommand cmd = new SqliteCommand("ATTACH DATABASE ? AS " + alias, this.sqlite))
                {
                    cmd.Parameters.Add(new SqliteParameter { Value = file });
                    cmd.ExecuteNonQuery();
                }
                this.attached.Add(file, alias);
            }
            return alias;
        }

        protected override void Dispose(bool disposing)
        {
            this.Close();
            base.Dispose(disposing);
        }
    }

    public sealed class OleDbParameter : DbParameter
    {
        public OleDbParameter()
        {
            this.ParameterName = "";
            this.SourceColumn = "";
            this.SourceVersion = DataRowVersion.Current;
            this.Direction = ParameterDirection.Input;
        }

        public OleDbParameter(string name, object value) : this()
        {
            this.ParameterName = name;
            this.Value = value;
        }

        public OleDbParameter(string name, OleDbType dataType, int size, string sourceColumn) : this()
        {
            this.ParameterName = name;
            this.OleDbType = dataType;
            this.Size = size;
            this.SourceColumn = sourceColumn;
        }

        public OleDbType OleDbType { get; set; }
        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            this.DbType = DbType.Object;
        }
    }

    public enum OleDbType
    {
        /// <summary>
        /// This enum holds only Empty, while the real OleDbType names every OLE DB type. A type
        /// given to a parameter is stored but never used when the command runs.
        /// </summary>
        Empty = 0
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> items = new List<OleDbParameter>();

        public new OleDbParameter this[int index]
        {
            get { return this.items[index]; }
            set { this.items[index] = value; }
        }

        public OleDbParameter Add(OleDbParameter value)
        {
            this.items.Add(value);
            return value;
        }

        public OleDbParameter AddWithValue(string name, object value)
        {
            return this.Add(new OleDbParameter(name, value));
        }

        public override int Add(object value) { this.items.Add((OleDbParameter)value); return this.items.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) { this.Add(v); } }
        public override void Clear() { this.items.Clear(); }
        public override bool Contains(object value) { return this.items.Contains((OleDbParameter)value); }
        public override bool Contains(string value) { return this.IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)this.items).CopyTo(array, index); }
        public override int Count { get { return this.items.Count; } }
        public override IEnumerator GetEnumerator() { return this.items.GetEnumerator(); }
        public override int IndexOf(object value) { return this.items.IndexOf((OleDbParameter)value); }
        public override int IndexOf(string name) { return this.items.FindIndex(p => p.ParameterName == name); }
        public override void Insert(int index, object value) { this.items.Insert(index, (OleDbParameter)value); }
        public override bool IsFixedSize { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool IsSynchronized { get { return false; } }
        public override void Remove(object value) { this.items.Remove((OleDbParameter)value); }
        public override void RemoveAt(int index) { this.items.RemoveAt(index); }
        public override void RemoveAt(string name) { this.items.RemoveAt(this.IndexOf(name)); }
        public override object SyncRoot { get { return this.items; } }
        protected override DbParameter GetParameter(int index) { return this.items[index]; }
        protected override DbParameter GetParameter(string name) { return this.items[this.IndexOf(name)]; }
        protected override void SetParameter(int index, DbParameter value) { this.items[index] = (OleDbParameter)value; }
        protected override void SetParameter(string name, DbParameter value) { this.items[this.IndexOf(name)] = (OleDbParameter)value; }
    }

    public sealed class OleDbCommand : DbCommand
    {
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand()
        {
            this.CommandText = "";
            this.CommandType = CommandType.Text;
        }

        public OleDbCommand(string commandText, OleDbConnection connection) : this()
        {
            this.CommandText = commandText ?? "";
            this.Connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OleDbConnection Connection { get; set; }
        public new OleDbParameterCollection Parameters { get { return this.parameters; } }

        protected override DbConnection DbConnection
        {
            get { return this.Connection; }
            set { this.Connection = (OleDbConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection { get { return this.parameters; } }
        protected override DbTransaction DbTransaction { get; set; }

        /// <summary>
        /// This does nothing here, while the real Cancel asks the provider to stop a running
        /// command.
        /// </summary>
        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = this.CreateSqliteCommand())
            {
                return Run(() => cmd.ExecuteNonQuery());
            }
        }

        public override object ExecuteScalar()
        {
            using (SqliteCommand cmd = this.CreateSqliteCommand())
            {
                // A null scalar becomes DBNull.Value, while the real ExecuteScalar gives null when
                // the result has no rows. Integers come back as int, or as double when they fall
                // outside the int range.
                return ToJet(Run(() => cmd.ExecuteScalar()) ?? DBNull.Value);
            }
        }

        /// <summary>Reads the whole result into a table of Jet types and hands back its reader.</summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            DataTable dt = new DataTable();
            using (SqliteCommand cmd = this.CreateSqliteCommand())
            {
                using (SqliteDataReader rd = Run(() => cmd.ExecuteReader()))
                {
                    for (int i = 0; i < rd.FieldCount; i++)
                    {
                        string name = rd.GetName(i);
                        // Duplicate column names get a number, so a second "ID" becomes "ID1". The
                        // real reader keeps both names unchanged.
                        for (int n = 1; dt.Columns.Contains(name); n++)
                        {
                            name = rd.GetName(i) + n;
                        }
                        Type t = rd.GetFieldType(i);
                        // SQLite's 64-bit integer columns are declared as int, to match Jet's
                        // Long.
                        dt.Columns.Add(name, t == typeof(long) ? typeof(int) : t);
                    }
                    while (Run(() => rd.Read()))
                    {
                        object[] values = new object[rd.FieldCount];
                        for (int i = 0; i < values.Length; i++)
                        {
                            values[i] = ToJet(rd.GetValue(i));
                            Type t = dt.Columns[i].DataType;
                            if (values[i] != DBNull.Value && values[i].GetType() != t)
                            {
                                try
                                {
                                    values[i] = Convert.ChangeType(values[i], t);
                                }
                                catch (Exception)
                                {
                                    dt.Columns[i].DataType = typeof(object);
                                }
                            }
                        }
                        dt.Rows.Add(values);
                    }
                }
            }
            // Only CloseConnection is honoured among the behaviours. The whole result is read
            // before the reader is returned, while the real reader streams rows from the provider.
            if ((behavior & CommandBehavior.CloseConnection) != 0)
            {
                this.Connection.Close();
            }
            return dt.CreateDataReader();
        }

        private static object ToJet(object value)
        {
            if (value is long)
            {
                long l = (long)value;
                return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : (double)l;
            }
            return value;
        }

        private static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException ex)
            {
                throw new OleDbException(ex.Message, ex);
            }
        }

        private SqliteCommand CreateSqliteCommand()
        {
            if (this.Connection == null || this.Connection.Sqlite == null)
            {
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            }
            SqliteCommand cmd = new SqliteCommand(JetSql.Translate(this.CommandText, this.Connection), this.Connection.Sqlite);
            foreach (OleDbParameter p in this.parameters)
            {
                // Jet's Yes/No is stored as 1 or 0.
                object value = p.Value is bool ? ((bool)p.Value ? 1 : 0) : p.Value;
                cmd.Parameters.Add(new SqliteParameter { Value = value ?? DBNull.Value });
            }
            return cmd;
        }
    }

    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter()
        {
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            this.SelectCommand = selectCommand;
        }
    }

    /// <summary>Rewrites the Jet SQL that these programs write into SQL that SQLite runs.</summary>
    internal static class JetSql
    {
        private static readonly Regex Tokens = new Regex(
            @"\G(?:(?<s>'(?:[^']|'')*')|(?<d>""(?:[^""]|"""")*"")|(?<b>\[[^\]]*\])|(?<w>[A-Za-z_][A-Za-z_0-9]*)|(?<ws>\s+)|(?<o>.))",
            RegexOptions.Singleline);

        /// <summary>
        /// The text is split into quoted strings, bracketed names, words, whitespace and single
        /// characters, then rewritten token by token. An &amp; or / inside a string literal
        /// therefore stays as it is, while a / b outside one becomes a *1.0/ b.
        /// </summary>
        public static string Translate(string sql, OleDbConnection connection)
        {
            List<string> tokens = new List<string>();
            foreach (Match m in Tokens.Matches(sql))
            {
                tokens.Add(m.Value);
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < tokens.Count; i++)
            {
                string t = tokens[i];
                int next = NextToken(tokens, i);
                if (t[0] == '"')
                {
                    // A double-quoted Jet literal is a text value.
                    sb.Append("'" + t.Substring(1, t.Length - 2).Replace("\"\"", "\"").Replace("'", "''") + "'");
                }
                else if (t == "&")
                {
                    sb.Append("||");
                }
                else if (t == "/")
                {
                    // Jet's "/" always divides as real numbers.
                    sb.Append("*1.0/");
                }
                else if (t[0] == '[' && IsPath(t) && next >= 0 && tokens[next] == ".")
                {
                    // [path].Table names a table of another database.
                    sb.Append(connection.Attach(t.Substring(1, t.Length - 2)));
                }
                else if (string.Equals(t, "IN", StringComparison.OrdinalIgnoreCase) && next >= 0 && tokens[next][0] == '\'')
                {
                    // Table IN 'path' names a table of another database: the table name was the
                    // last thing written, so the schema goes in front of it.
                    string path = tokens[next].Substring(1, tokens[next].Length - 2).Replace("''", "'");
                    string written = sb.ToString().TrimEnd();
                    Match table = Regex.Match(written, @"(\[[^\]]*\]|[A-Za-z_0-9]+)$");
                    sb.Length = 0;
                    // For example, Items IN 'old.mdb' becomes db1.Items when old.mdb is the first
                    // file attached.
                    sb.Append(written.Substring(0, table.Index) + connection.Attach(path) + "." + table.Value);
                    i = next;
                }
                else
                {
                    sb.Append(t);
                }
            }
            return RewriteJoinedUpdate(sb.ToString());
        }

        private static int NextToken(List<string> tokens, int i)
        {
            for (int n = i + 1; n < tokens.Count; n++)
            {
                if (tokens[n].Trim().Length > 0)
                {
                    return n;
                }
            }
            return -1;
        }

        private static bool IsPath(string bracketed)
        {
            return bracketed.IndexOfAny(new[] { '\\', '/', ':' }) >= 0;
        }

        /// <summary>Jet's UPDATE A, B AS x SET A.c = x.c becomes SQLite's UPDATE A SET c = x.c FROM B AS x.</summary>
        private static string RewriteJoinedUpdate(string sql)
        {
            Match m = Regex.Match(sql, @"^\s*UPDATE\s+(\[[^\]]*\]|\w+)\s*,\s*(.+?)\s+SET\s+(.*?)(\s+WHERE\s+.*)?$",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success)
            {
                return sql;
            }
            string set = Regex.Replace(m.Groups[3].Value, @"(^|,)\s*" + Regex.Escape(m.Groups[1].Value) + @"\.", "$1 ");
            return "UPDATE " + m.Groups[1].Value + " SET " + set + " FROM " + m.Groups[2].Value + m.Groups[4].Value;
        }
    }
}
