// Stand-in for Microsoft SQL Server, there to run this library where no SQL Server can run.
// T-SQL types and value conversions, and the T-SQL functions that SQLite lacks, registered on every connection.
using System;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>A T-SQL type such as int, decimal(18,2), varchar(50), nvarchar(max), datetime.</summary>
    public sealed class SqlType
    {
        public string Name;        // lower-case base name
        public int Length;         // char types: chars, -1 = max
        public byte Precision, Scale;

        public bool IsInteger { get { return Name == "int" || Name == "bigint" || Name == "smallint" || Name == "tinyint"; } }
        public bool IsExact { get { return Name == "decimal" || Name == "numeric" || Name == "money" || Name == "smallmoney"; } }
        public bool IsApprox { get { return Name == "float" || Name == "real"; } }
        public bool IsChar { get { return Name.EndsWith("char") || Name == "text" || Name == "ntext" || Name == "sysname"; } }
        public bool IsDate { get { return Name == "datetime" || Name == "smalldatetime" || Name == "date" || Name == "datetime2"; } }

        /// <summary>Parses "decimal(18,2)"; a char type without a length gets defaultLength (1 when declared, 30 in CAST).</summary>
        public static SqlType Parse(string text, int defaultLength = 1)
        {
            text = text.Trim().ToLowerInvariant().Replace(" ", "");
            var t = new SqlType { Name = text };
            int p = text.IndexOf('(');
            string[] args = new string[0];
            if (p >= 0)
            {
                t.Name = text.Substring(0, p);
                args = text.Substring(p + 1).TrimEnd(')').Split(',');
            }
            if (t.Name == "integer") t.Name = "int";
            if (t.Name == "sysname") { t.Name = "nvarchar"; t.Length = 128; }
            else if (t.IsChar) t.Length = args.Length > 0 ? (args[0] == "max" ? -1 : int.Parse(args[0])) : (t.Name.Contains("text") ? -1 : defaultLength);
            if (t.Name == "decimal" || t.Name == "numeric")
            {
                t.Precision = (byte)(args.Length > 0 ? int.Parse(args[0]) : 18);
                t.Scale = (byte)(args.Length > 1 ? int.Parse(args[1]) : 0);
            }
            if (t.Name == "money" || t.Name == "smallmoney") { t.Precision = 19; t.Scale = 4; }
            return t;
        }

        /// <summary>The column type written into SQLite DDL (affinity only; the T-SQL type stays in the catalog).</summary>
        public string SqliteType
        {
            get
            {
                if (IsInteger || Name == "bit") return "INTEGER";
                if (IsExact || IsApprox) return "REAL";
                if (Name == "varbinary" || Name == "binary" || Name == "image") return "BLOB";
                return IsChar || Name == "uniqueidentifier" ? "TEXT COLLATE NOCASE" : "TEXT";
            }
        }

        public ColumnInfo Column(string name)
        {
            return new ColumnInfo { Name = name, TypeName = Name == "datetime2" ? "datetime" : Name, MaxLength = Length, Precision = Precision, Scale = Scale };
        }

        /// <summary>A value as SQLite keeps it for this type: long, double, string, byte[] or null.</summary>
        public object ToStorage(object v)
        {
            v = SqlValues.ToSqlite(v);
            if (v == null) return null;
            try
            {
                if (Name == "bit")
                {
                    if (v is string s0)
                    {
                        if (s0.Trim().Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
                        if (s0.Trim().Equals("false", StringComparison.OrdinalIgnoreCase)) return 0L;
                    }
                    return SqlValues.ToDouble(v) != 0 ? 1L : 0L;
                }
                // Integers are truncated toward zero with no range check, so 3000000000 stored as
                // int, or 300 as tinyint, is kept whole. SQL Server raises an arithmetic overflow
                // error instead.
                if (IsInteger) return v is long ? v : (long)Math.Truncate(SqlValues.ToDouble(v));
                // Exact numerics are held as double, so digits past about 15 significant ones are
                // lost and precision is never checked. SQL Server keeps decimal values exact up to
                // 38 digits.
                if (IsExact) return Scale >= 0 ? Math.Round(SqlValues.ToDouble(v), Scale, MidpointRounding.AwayFromZero) : SqlValues.ToDouble(v);
                if (IsApprox) return SqlValues.ToDouble(v);
                if (IsDate)
                {
                    DateTime d = SqlValues.ToDate(v);
                    return Name == "date" ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : SqlValues.FormatDate(d);
                }
                if (Name == "uniqueidentifier") return Guid.Parse(SqlValues.ToText(v)).ToString().ToUpperInvariant();
                if (IsChar)
                {
                    string s = SqlValues.ToText(v);
                    // Text longer than the type is cut without error in every use. SQL Server cuts
                    // it only in CAST and CONVERT, and fails an INSERT or UPDATE that would
                    // truncate.
                    return Length > 0 && s.Length > Length ? s.Substring(0, Length) : s;
                }
            }
            catch (FormatException)
            {
                throw new TSqlException(245, "Conversion failed when converting the value '" + SqlValues.ToText(v) + "' to data type " + Name + ".");
            }
            return v;
        }

        /// <summary>A value as the client gets it for this type.</summary>
        public object ToClr(object v)
        {
            v = ToStorage(v);
            if (v == null) return null;
            if (Name == "bit") return (long)v != 0;
            if (Name == "bigint") return (long)v;
            if (IsInteger) return (int)(long)v;
            if (IsExact) return Math.Round((decimal)(double)v, Scale, MidpointRounding.AwayFromZero);
            if (IsApprox) return (double)v;
            if (IsDate) return SqlValues.ToDate(v);
            if (Name == "uniqueidentifier") return Guid.Parse((string)v);
            if (v is byte[]) return v;
            return SqlValues.ToText(v);
        }
    }

    /// <summary>Conversions between .NET values, SQLite values and text.</summary>
    public static class SqlValues
    {
        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
            "yyyy/MM/dd HH:mm:ss", "yyyy/MM/dd", "yyyy/M/d H:mm:ss", "yyyy/M/d", "yyyy-M-d H:mm:ss", "yyyy-M-d", "yyyyMMdd", "yyyy-MM",
        };

        public static string FormatDate(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture); }

        /// <summary>.NET value → SQLite value (long, double, string, byte[] or null).</summary>
        public static object ToSqlite(object v)
        {
            switch (v)
            {
                case null: return null;
                case DBNull _: return null;
                case long _: case double _: case string _: case byte[] _: return v;
                case bool b: return b ? 1L : 0L;
                case int i: return (long)i;
                case short s: return (long)s;
                case byte by: return (long)by;
                case decimal m: return (double)m;
                case float f: return (double)f;
                case DateTime d: return FormatDate(d);
                case Guid g: return g.ToString().ToUpperInvariant();
                case char c: return c.ToString();
            }
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public static double ToDouble(object v)
        {
            if (v is long l) return l;
            if (v is double d) return d;
            return double.Parse(ToText(v).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static string ToText(object v)
        {
            if (v is double d) return d.ToString("0.############", CultureInfo.InvariantCulture);
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public static DateTime ToDate(object v)
        {
            if (v is DateTime dt) return dt;
            if (v is long || v is double) return new DateTime(1900, 1, 1).AddDays(ToDouble(v));
            DateTime d;
            string s = ToText(v).Trim();
            if (DateTime.TryParseExact(s, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            throw new TSqlException(241, "Conversion failed when converting date and/or time from character string.");
        }

        public static bool IsNumeric(object v) { return v is long || v is double; }
    }

    /// <summary>The T-SQL functions that SQLite lacks, as SQLite functions (names tsql_*).</summary>
    public static class SqlFunctions
    {
        public static void Register(SqliteConnection c)
        {
            c.CreateFunction<object, object, object>("tsql_add", Add, true);
            c.CreateFunction("tsql_getdate", () => SqlValues.FormatDate(DateTime.Now), false);
            c.CreateFunction("tsql_newid", () => Guid.NewGuid().ToString().ToUpperInvariant(), false);
            c.CreateFunction<object, object, object>("tsql_right", (s, n) => Nil(s) || Nil(n) ? null : Right(SqlValues.ToText(s), (int)SqlValues.ToDouble(n)), true);
            c.CreateFunction<string, object, object, object>("tsql_dateadd", DateAdd, true);
            c.CreateFunction<string, object, object>("tsql_datepart", (p, d) => Nil(d) ? null : (object)DatePart(p, SqlValues.ToDate(d)), true);
            c.CreateFunction<string, object, object>("tsql_convert", (t, v) => Convert(t, v, null), true);
            c.CreateFunction<string, object, object, object>("tsql_convert", Convert, true);
            c.CreateFunction<object, string, object>("tsql_datelit", (x, s) => x is string v && v.Length == 23 && v[10] == ' ' && v[19] == '.'
                ? SqlValues.FormatDate(SqlValues.ToDate(s)) : s, true);
            c.CreateFunction<string, object, object>("tsql_store", (t, v) => Nil(v) ? null : SqlType.Parse(t).ToStorage(v), true);
        }

        private static bool Nil(object v) { return v == null || v is DBNull; }

        /// <summary>T-SQL '+': concatenation when both are text, addition otherwise; NULL gives NULL.</summary>
        private static object Add(object a, object b)
        {
            if (Nil(a) || Nil(b)) return null;
            if (a is string sa && b is string sb) return sa + sb;
            if (a is long la && b is long lb) return la + lb;
            try
            {
                double sum = SqlValues.ToDouble(a) + SqlValues.ToDouble(b);
                return a is double || b is double || sum != Math.Floor(sum) ? (object)sum : (long)sum;   // text takes the number's type
            }
            catch (FormatException)
            {
                throw new TSqlException(245, "Conversion failed when converting the varchar value '" + (a is string ? a : b) + "' to data type int.");
            }
        }

        /// <summary>
        /// A negative length gives an empty string here, whereas SQL Server raises an invalid
        /// length error.
        /// </summary>
        private static string Right(string s, int n) { return n >= s.Length ? s : s.Substring(s.Length - Math.Max(0, n)); }

        /// <summary>DATEADD(day, n, d): the only part sent.</summary>
        private static object DateAdd(string part, object n, object d)
        {
            // The part argument is not read, so every call adds whole days whatever part it names.
            if (Nil(n) || Nil(d)) return null;
            return SqlValues.FormatDate(SqlValues.ToDate(d).AddDays((int)SqlValues.ToDouble(n)));
        }

        /// <summary>YEAR(d) and MONTH(d).</summary>
        private static long DatePart(string part, DateTime d)
        {
            // Any part other than "year" returns the month.
            return part == "year" ? d.Year : d.Month;
        }

        /// <summary>CONVERT(type, value [, 120]) and CAST(value AS type).</summary>
        private static object Convert(string type, object v, object style)
        {
            if (Nil(v)) return null;
            SqlType t = SqlType.Parse(type, 30);
            if (t.IsChar && !Nil(style) && v is string)
            {
                DateTime d;
                try { d = SqlValues.ToDate(v); }
                catch (TSqlException) { return t.ToStorage(v); }
                // Any non-null style gives the style 120 text here, whereas SQL Server formats by
                // the style number given.
                return t.ToStorage(d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));   // style 120
            }
            return t.ToStorage(v);
        }
    }
}
