// Stand-in for Microsoft SQL Server, there to run this library where no SQL Server can run.
// The T-SQL engine on one shared SQLite database: the schema scripts, the catalog of declared types, the procedures.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Turns T-SQL CREATE statements into objects of one SQLite file, and records each table's
    /// declared T-SQL column types in an in-memory catalog. Procedures are kept only in this
    /// object's memory, not in the file. Unlike SQL Server, they are gone with the Engine and must
    /// be created again.
    /// </summary>
    public sealed class Engine : IDisposable
    {
        private readonly string connectionString;
        private readonly ConcurrentDictionary<string, Procedure> procedures = new ConcurrentDictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);
        // table → column → declared T-SQL type
        private readonly ConcurrentDictionary<string, Dictionary<string, SqlType>> catalog = new ConcurrentDictionary<string, Dictionary<string, SqlType>>(StringComparer.OrdinalIgnoreCase);

        public Engine(string databaseFile)
        {
            connectionString = new SqliteConnectionStringBuilder { DataSource = databaseFile, Pooling = false, DefaultTimeout = 10 }.ToString();
            using (SqliteConnection c = Connect())
            using (SqliteCommand cmd = c.CreateCommand())
            {
                cmd.CommandText = "PRAGMA journal_mode=WAL";
                cmd.ExecuteNonQuery();
            }
        }

        public SqliteConnection Connect()
        {
            var c = new SqliteConnection(connectionString);
            c.Open();
            SqlFunctions.Register(c);
            using (SqliteCommand cmd = c.CreateCommand())
            {
                // SQLite lets only one writer at a time lock the whole file. Sessions here
                // therefore wait up to ten seconds on each other's writes, not on row or page
                // locks as in SQL Server.
                cmd.CommandText = "PRAGMA busy_timeout=10000";
                cmd.ExecuteNonQuery();
            }
            return c;
        }

        public Session OpenSession() { return new Session(this); }

        /// <summary>Runs the *.sql files of a folder in file-name order, each split into batches at lines holding only GO.</summary>
        public void RunScripts(string sqlDirectory)
        {
            using (Session s = OpenSession())
            {
                foreach (string file in Directory.GetFiles(sqlDirectory, "*.sql").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal))
                {
                    foreach (string batch in Regex.Split(File.ReadAllText(file), @"^[ \t]*GO[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                    {
                        if (batch.Trim() == "") continue;
                        ExecutionResult r = s.ExecuteBatch(batch);
                        if (r.Error != null)
                            throw new InvalidOperationException(Path.GetFileName(file) + ": " + r.Error.Message + "\nin batch:\n" + batch.Trim());
                    }
                }
            }
        }

        /// <summary>
        /// Drops any database and schema prefix, so dbo.T and x.T name one object here, while SQL
        /// Server keeps schemas apart.
        /// </summary>
        public static string NormalizeName(string name)
        {
            string n = name.Trim();
            int dot = n.LastIndexOf('.');
            if (dot >= 0 && !n.EndsWith("]")) n = n.Substring(dot + 1);
            else if (dot >= 0) { int b = n.LastIndexOf(".["); if (b >= 0) n = n.Substring(b + 1); }
            return n.Trim('[', ']', '"');
        }

        public Procedure FindProcedure(string name)
        {
            Procedure p;
            return procedures.TryGetValue(NormalizeName(name), out p) ? p : null;
        }

        public SqlType ColumnType(string table, string column)
        {
            Dictionary<string, SqlType> cols;
            SqlType t;
            return table != null && column != null && catalog.TryGetValue(table, out cols) && cols.TryGetValue(column, out t) ? t : null;
        }

        /// <summary>CREATE TABLE, CREATE VIEW, CREATE PROCEDURE.</summary>
        public void Create(CreateStmt c, Session session)
        {
            List<Token> t = c.Tokens;
            int pos = c.Start + 2;
            string name = NormalizeName(string.Join(".", ReadName(t, ref pos)));
            switch (c.What)
            {
                case "TABLE":
                    CreateTable(name, t, pos, c.End, session);
                    return;
                case "VIEW":
                {
                    if (!t[pos].Is("AS")) throw new TSqlException(102, "Incorrect syntax near '" + t[pos] + "'.");
                    Translation body = TSqlTranslator.Statement(t, pos + 1, c.End);
                    session.Exec("CREATE VIEW " + TSqlTranslator.QuoteId(name, true) + " AS " + body.Sql);
                    return;
                }
                case "PROCEDURE":
                {
                    var proc = new Procedure { Name = name };
                    proc.Params = ParseParams(t, pos, out pos);
                    if (!t[pos].Is("AS")) throw new TSqlException(102, "Incorrect syntax near '" + t[pos] + "'.");
                    proc.Body = StatementParser.Parse(t, pos + 1, c.End);
                    if (!procedures.TryAdd(name, proc))
                        throw new TSqlException(2714, "There is already an object named '" + name + "' in the database.");
                    return;
                }
            }
            // Other CREATE kinds, such as FUNCTION or INDEX, fail here, though SQL Server has
            // them.
            throw new TSqlException(102, "CREATE " + c.What + " is not supported by the stand-in.");
        }

        private static List<string> ReadName(List<Token> t, ref int pos)
        {
            var parts = new List<string> { t[pos++].Text };
            while (pos < t.Count && t[pos].Is(".")) { parts.Add(t[pos + 1].Text); pos += 2; }
            return parts;
        }

        /// <summary>Parameter declarations "@a int = 1, @b varchar(10) OUTPUT" up to AS (or the end).</summary>
        public static List<ProcParam> ParseParams(List<Token> t, int pos, out int endPos)
        {
            var list = new List<ProcParam>();
            while (pos < t.Count && t[pos].Kind == TokKind.Var)
            {
                var p = new ProcParam { Name = t[pos++].Text };
                string type = t[pos++].Text;
                if (pos < t.Count && t[pos].Is("("))
                    while (true) { type += t[pos].Text; if (t[pos++].Is(")")) break; }
                p.Type = SqlType.Parse(type);
                if (pos < t.Count && t[pos].Is("="))
                {
                    int s = ++pos, depth = 0;
                    while (pos < t.Count && !(depth == 0 && (t[pos].Is(",") || t[pos].Is("OUTPUT") || t[pos].Is("AS"))))
                    {
                        if (t[pos].Is("(")) depth++;
                        if (t[pos].Is(")")) depth--;
                        pos++;
                    }
                    p.Default = new Expression { Tokens = t, Start = s, End = pos };
                }
                if (pos < t.Count && t[pos].Is("OUTPUT")) { p.Output = true; pos++; }
                list.Add(p);
                if (pos < t.Count && t[pos].Is(",")) pos++;
            }
            endPos = pos;
            return list;
        }

        private void CreateTable(string name, List<Token> t, int pos, int end, Session session)
        {
            if (!t[pos].Is("(")) throw new TSqlException(102, "Incorrect syntax near '" + t[pos] + "'.");
            pos++;
            var columns = new Dictionary<string, SqlType>(StringComparer.OrdinalIgnoreCase);
            var defs = new List<string>();
            var constraints = new List<string>();
            List<string> primaryKey = null;
            string identity = null;
            while (pos < end && !t[pos].Is(")"))
            {
                if (t[pos].Is("PRIMARY"))
                {
                    var cols = new List<string>();
                    while (!t[pos].Is("(")) pos++;
                    for (pos++; !t[pos].Is(")"); pos++)
                        if (!t[pos].Is(",")) cols.Add(t[pos].Text);
                    pos++;
                    primaryKey = cols;
                    if (t[pos].Is(",")) pos++;
                    continue;
                }
                string col = t[pos++].Text;
                string typeText = t[pos++].Text;
                if (t[pos].Is("("))
                    while (true) { typeText += t[pos].Text; if (t[pos++].Is(")")) break; }
                SqlType type = SqlType.Parse(typeText);
                columns[col] = type;
                var def = new StringBuilder(TSqlTranslator.QuoteId(col, true) + " ");
                string rest = "";
                bool pk = false;
                while (pos < end && !t[pos].Is(",") && !t[pos].Is(")"))
                {
                    Token k = t[pos];
                    if (k.Is("IDENTITY"))
                    {
                        identity = col;
                        pos++;
                        // Seed and increment are ignored, and SQLite generates the values itself,
                        // by default from 1 upward.
                        if (t[pos].Is("(")) { while (!t[pos].Is(")")) pos++; pos++; }   // (1,1)
                    }
                    else if (k.Is("NOT") && t[pos + 1].Is("NULL")) { rest += " NOT NULL"; pos += 2; }
                    else if (k.Is("PRIMARY")) { pk = true; pos += 2; }
                    else if (k.Is("UNIQUE")) { rest += " UNIQUE"; pos++; }
                    else if (k.Is("DEFAULT"))
                    {
                        int s = ++pos;
                        if (t[pos].Kind == TokKind.Word && t[pos + 1].Is("(")) pos++;
                        if (t[pos].Is("(")) SkipParens(t, ref pos);
                        else pos++;
                        rest += " DEFAULT (" + TSqlTranslator.Expression(t, s, pos).Sql + ")";
                    }
                    else pos++;   // NULL
                }
                if (pk && identity != col) primaryKey = new List<string> { col };
                def.Append(identity == col ? "INTEGER PRIMARY KEY AUTOINCREMENT" : type.SqliteType).Append(rest);
                defs.Add(def.ToString());
                if (t[pos].Is(",")) pos++;
            }
            // When the IDENTITY column lies outside the declared primary key, that key becomes a
            // UNIQUE constraint, because SQLite needs the identity column as its key. SQL Server
            // keeps the declared key primary.
            if (primaryKey != null && !(primaryKey.Count == 1 && primaryKey[0].Equals(identity, StringComparison.OrdinalIgnoreCase)))
                constraints.Insert(0, (identity != null ? "UNIQUE (" : "PRIMARY KEY (") + string.Join(", ", primaryKey.Select(x => TSqlTranslator.QuoteId(x, true))) + ")");
            string q = TSqlTranslator.QuoteId(name, true);
            var sql = new StringBuilder("CREATE TABLE " + q + " (" + string.Join(", ", defs.Concat(constraints)) + ");");
            // values are kept as T-SQL keeps them: 'true'/'false' in a bit column → 1/0, dates as 'yyyy-MM-dd HH:mm:ss.fff', decimals rounded
            var stored = columns.Where(x => x.Key != identity && (x.Value.Name == "bit" || x.Value.IsDate || x.Value.IsExact || x.Value.Name == "uniqueidentifier"))
                .Select(x => TSqlTranslator.QuoteId(x.Key, true) + " = tsql_store('" + TypeText(x.Value) + "', " + TSqlTranslator.QuoteId(x.Key, true) + ")").ToList();
            if (stored.Count > 0)
                foreach (string ev in new[] { "INSERT", "UPDATE" })
                    sql.Append(" CREATE TRIGGER " + TSqlTranslator.QuoteId(name + "__store_" + ev, true) + " AFTER " + ev + " ON " + q
                        + " BEGIN UPDATE " + q + " SET " + string.Join(", ", stored) + " WHERE rowid = NEW.rowid; END;");
            session.Exec(sql.ToString());
            catalog[name] = columns;
        }

        private static string TypeText(SqlType t) { return t.IsExact ? "decimal(" + t.Precision + "," + t.Scale + ")" : t.Name; }

        private static void SkipParens(List<Token> t, ref int pos)
        {
            int depth = 0;
            do
            {
                if (t[pos].Is("(")) depth++;
                if (t[pos].Is(")")) depth--;
                pos++;
            } while (depth > 0);
        }

        public void Dispose() { SqliteConnection.ClearAllPools(); }
    }
}
