// Stand-in for DAO (Microsoft's Data Access Objects, a COM library that is not on this system),
// on the same SQLite file as the OleDb stand-in: saved queries become views. A Jet crosstab
// (TRANSFORM ... PIVOT col In (...), parts joined by UNION) becomes SQL that SQLite runs, with
// one row per GROUP BY row and one column per PIVOT value, named by it. It adds the Jet
// functions First, CSng and Format.
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace dao
{
    public class DBEngine
    {
        static DBEngine()
        {
            SqliteFunction.RegisterFunction(typeof(JetFirst));
            SqliteFunction.RegisterFunction(typeof(JetCSng));
            SqliteFunction.RegisterFunction(typeof(JetFormat));
        }

        /// <summary>
        /// Options, ReadOnly and Connect are ignored here, while DAO uses them for exclusive,
        /// read-only and connect-string opening.
        /// </summary>
        public Database OpenDatabase(string Name, object Options, object ReadOnly, object Connect)
        {
            return new Database(Name);
        }
    }

    public class Database
    {
        internal Database(string name)
        {
            this.Connection = new OleDbConnection("Data Source=" + name);
            this.Connection.Open();
            this.QueryDefs = new QueryDefs(this);
        }

        public QueryDefs QueryDefs { get; private set; }

        internal OleDbConnection Connection { get; private set; }

        public QueryDef CreateQueryDef(string Name, string SQLText)
        {
            QueryDef qdf = new QueryDef(this, Name);
            qdf.SQL = SQLText;
            return qdf;
        }

        public void Close()
        {
            this.Connection.Close();
        }

        internal void Execute(string sql)
        {
            using (SqliteCommand cmd = new SqliteCommand(sql, this.Connection.Sqlite))
            {
                cmd.ExecuteNonQuery();
            }
        }

        internal List<string> ViewNames()
        {
            List<string> names = new List<string>();
            using (SqliteCommand cmd = new SqliteCommand("SELECT name FROM sqlite_master WHERE type='view' ORDER BY name", this.Connection.Sqlite))
            using (SqliteDataReader rd = cmd.ExecuteReader())
            {
                while (rd.Read())
                {
                    names.Add(rd.GetString(0));
                }
            }
            return names;
        }
    }

    public class QueryDefs
    {
        private readonly Database db;

        internal QueryDefs(Database db)
        {
            this.db = db;
        }

        public int Count
        {
            get { return this.db.ViewNames().Count; }
        }

        public QueryDef this[object Item]
        {
            // Only a position works as Item here, counted in view-name order; a query name, which
            // DAO accepts, fails in Convert.ToInt32. The QueryDef returned has an empty SQL,
            // unlike DAO, which gives the saved text.
            get { return new QueryDef(this.db, this.db.ViewNames()[Convert.ToInt32(Item)]); }
        }

        public void Delete(string Name)
        {
            this.db.Execute("DROP VIEW [" + Name + "]");
        }
    }

    public class QueryDef
    {
        private readonly Database db;
        private string sql = "";

        internal QueryDef(Database db, string name)
        {
            this.db = db;
            this.Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The query's Jet SQL; setting it saves the query again.</summary>
        public string SQL
        {
            get { return this.sql; }
            set
            {
                if (this.db.ViewNames().Contains(this.Name))
                {
                    this.db.Execute("DROP VIEW [" + this.Name + "]");
                }
                this.db.Execute("CREATE VIEW [" + this.Name + "] AS " + JetSql.Translate(Crosstab.ToSelect(value), this.db.Connection));
                this.sql = value;
            }
        }
    }

    /// <summary>Turns Jet crosstab queries into plain grouped SELECTs.</summary>
    internal static class Crosstab
    {
        /// <summary>
        /// The In (...) list is required here and only its quoted values become columns, whereas
        /// Jet also runs a TRANSFORM without In and makes a column for each value it finds.
        /// </summary>
        private static readonly Regex Part = new Regex(
            @"^\s*\(?\s*TRANSFORM\s+(?<agg>\w+)\((?<value>.*?)\)\s+AS\s+\w+\s+(?<select>SELECT\s.*?)\s+GROUP\s+BY\s+(?<group>.*?)(\s+ORDER\s+BY\s.*?)?\s+PIVOT\s+(?<pivot>.*?)\s+In\s*\((?<values>[^)]*)\)\s*\)?\s*(ORDER\s+BY\s+(?<order>.*))?$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public static string ToSelect(string sql)
        {
            if (!Regex.IsMatch(sql, @"^\s*\(?\s*TRANSFORM\s", RegexOptions.IgnoreCase))
            {
                return sql;
            }
            List<string> selects = new List<string>();
            string order = "";
            foreach (string part in Regex.Split(sql, @"\)\s*UNION\s*\(", RegexOptions.IgnoreCase))
            {
                Match m = Part.Match(part);
                if (!m.Success)
                {
                    throw new ArgumentException("Syntax error in TRANSFORM statement.");
                }
                string select = m.Groups["select"].Value;
                int from = Regex.Match(select, @"\sFROM\s", RegexOptions.IgnoreCase).Index;
                List<string> groups = new List<string>(Regex.Split(m.Groups["group"].Value, @"\s*,\s*"));
                foreach (string column in Regex.Split(select.Substring(6, from - 6), @",(?![^(]*\))"))
                {
                    // As in Jet, each row heading is grouped or aggregated.
                    string expression = Regex.Replace(column.Trim(), @"\s+AS\s+\w+$", "", RegexOptions.IgnoreCase);
                    if (!Regex.IsMatch(expression, @"^((Sum|Min|Max|Avg|Count|First|Last)\s*\(.*|\d+)$", RegexOptions.IgnoreCase) && !groups.Contains(expression))
                    {
                        throw new ArgumentException("You tried to execute a query that does not include the specified expression '" + expression + "' as part of an aggregate function.");
                    }
                }
                string columns = "";
                foreach (Match v in Regex.Matches(m.Groups["values"].Value, @"'([^']*)'"))
                {
                    columns += ", " + m.Groups["agg"].Value + "(CASE WHEN CAST(" + m.Groups["pivot"].Value + " AS TEXT) = '" + v.Groups[1].Value +
                        "' THEN " + m.Groups["value"].Value + " END) AS [" + v.Groups[1].Value + "]";
                }
                // A number in GROUP BY is a constant in Jet, but a column's position in SQLite.
                selects.Add(select.Substring(0, from) + columns + select.Substring(from) + " GROUP BY " + string.Join(", ", groups.FindAll(g => !Regex.IsMatch(g, @"^\d+$"))));
                order = m.Groups["order"].Success ? " ORDER BY " + m.Groups["order"].Value : "";
            }
            return string.Join(" UNION ", selects) + order;
        }
    }

    /// <summary>Jet's First over a crosstab cell: the rows of other PIVOT values give Null, and are passed over.</summary>
    [SqliteFunction(Name = "First", Arguments = 1, FuncType = FunctionType.Aggregate)]
    internal class JetFirst : SqliteFunction
    {
        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            if (contextData == null && !(args[0] is DBNull))
            {
                contextData = args[0];
            }
        }

        public override object Final(object contextData)
        {
            return contextData;
        }
    }

    [SqliteFunction(Name = "CSng", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class JetCSng : SqliteFunction
    {
        /// <summary>
        /// CSng here gives a Double with no rounding to single precision, whereas Jet's CSng
        /// returns a Single.
        /// </summary>
        public override object Invoke(object[] args)
        {
            return Convert.ToDouble(args[0], CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Jet's Format for the named format "Medium Time" (9:00 AM), and plain text otherwise.</summary>
    [SqliteFunction(Name = "Format", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal class JetFormat : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull)
            {
                return DBNull.Value;
            }
            if (string.Equals(Convert.ToString(args[1]), "Medium Time", StringComparison.OrdinalIgnoreCase))
            {
                return DateTime.FromOADate(Convert.ToDouble(args[0], CultureInfo.InvariantCulture)).ToString("h:mm tt", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(args[0], CultureInfo.InvariantCulture);
        }
    }
}
