// Stand-in for Microsoft SQL Server, there to run this library where no SQL Server can run.
// One client connection: its own SQLite connection and transaction, batches and RPC calls, typed result sets.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class Session : IDisposable
    {
        private readonly Engine engine;
        private readonly SqliteConnection conn;
        private int tranCount;

        internal Session(Engine engine)
        {
            this.engine = engine;
            conn = engine.Connect();
        }

        public bool InTransaction { get { return tranCount > 0; } }

        public ExecutionResult ExecuteBatch(string sql)
        {
            var result = new ExecutionResult();
            Guard(result, () => new Interpreter(this, engine, result).RunBatch(sql, new Scope()));
            return result;
        }

        /// <summary>A procedure by name ("dbo.P_x", "[P_x]", "P_x") or sp_executesql (statement, declarations, then the named values).</summary>
        public ExecutionResult ExecuteRpc(string procedureName, IReadOnlyList<RpcParameter> parameters)
        {
            var result = new ExecutionResult();
            Guard(result, () =>
            {
                foreach (var kv in new Interpreter(this, engine, result).Call(procedureName, parameters))
                    result.OutputValues[kv.Key] = kv.Value;
            });
            return result;
        }

        /// <summary>
        /// SQLite failures caught here give an error with SQLite's message and no number set,
        /// unlike SQL Server, where every error carries its own number.
        /// </summary>
        private static void Guard(ExecutionResult result, Action run)
        {
            try { run(); }
            catch (TSqlException e) { result.Error = e.Error; }
            catch (SqliteException e) { result.Error = new SqlError { Message = e.Message }; }
        }

        public void BeginTransaction()
        {
            if (tranCount == 0) Exec("BEGIN DEFERRED");   // takes no lock until it writes
            tranCount++;
        }

        public void CommitTransaction()
        {
            if (tranCount == 0) throw new TSqlException(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--tranCount == 0) Exec("COMMIT");
        }

        /// <summary>As in T-SQL, a ROLLBACK undoes the whole transaction, however deeply BEGIN TRAN was nested.</summary>
        public void RollbackTransaction()
        {
            if (tranCount == 0) throw new TSqlException(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            tranCount = 0;
            Exec("ROLLBACK");
        }

        public void Reset()
        {
            if (tranCount > 0) RollbackTransaction();
        }

        public void Dispose()
        {
            try { Reset(); }
            catch (SqliteException) { }
            conn.Dispose();
        }

        internal void Exec(string sql)
        {
            // Every SQLite failure comes out as error 50000 with SQLite's wording. SQL Server
            // instead reports a specific number, such as 2627 for a duplicate key or 547 for a
            // constraint conflict.
            try
            {
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqliteException e) { throw new TSqlException(50000, e.Message); }
        }

        private SqliteCommand Command(string sql, IList<string> names, object[] values)
        {
            SqliteCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < names.Count; i++) cmd.Parameters.AddWithValue(names[i], values[i] ?? DBNull.Value);
            return cmd;
        }

        /// <summary>The first value of a query (null for NULL or no row).</summary>
        internal object Scalar(string sql, IList<string> names, object[] values)
        {
            try
            {
                using (SqliteCommand cmd = Command(sql, names, values))
                {
                    object v = cmd.ExecuteScalar();
                    return v is DBNull ? null : v;
                }
            }
            catch (SqliteException e) { throw new TSqlException(50000, e.Message); }
        }

        /// <summary>Runs a SELECT/INSERT/UPDATE/DELETE; adds its result.</summary>
        internal void RunStatement(SqlStmt q, Scope sc, Interpreter it)
        {
            Translation tr = q.Translation;
            try
            {
                using (SqliteCommand cmd = Command(tr.Sql, tr.Vars, it.Bind(tr.Vars, sc)))
                {
                    if (tr.AssignTargets.Count > 0)
                    {
                        // SELECT @a = …: every row assigns, the last one wins; no row leaves the variables as they were
                        using (SqliteDataReader r = cmd.ExecuteReader())
                            while (r.Read())
                            {
                                for (int i = 0; i < tr.AssignTargets.Count; i++)
                                {
                                    Variable v = sc.Get(tr.AssignTargets[i]);
                                    v.Value = v.Type.ToStorage(r.IsDBNull(i) ? null : r.GetValue(i));
                                }
                            }
                        return;
                    }
                    if (q.Kind == "SELECT")
                    {
                        using (SqliteDataReader r = cmd.ExecuteReader())
                            it.Result.Statements.Add(Read(r, tr, sc));
                        return;
                    }
                    int n = cmd.ExecuteNonQuery();
                    it.Result.Statements.Add(new StatementResult { Kind = q.Kind, RowCount = n });
                }
            }
            catch (SqliteException e) { throw new TSqlException(50000, e.Message); }
        }

        /// <summary>Reads a result set and types its columns: the declared type of the column it comes from, else what is known of the expression, else the values.</summary>
        private StatementResult Read(SqliteDataReader r, Translation tr, Scope sc)
        {
            int n = r.FieldCount;
            DataTable schema = r.GetSchemaTable();
            var rows = new List<object[]>();
            while (r.Read())
            {
                var row = new object[n];
                for (int i = 0; i < n; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                rows.Add(row);
            }
            bool itemsKnown = !tr.HasStar && tr.Hints.Count == n;
            var columns = new List<ColumnInfo>();
            for (int i = 0; i < n; i++)
            {
                DataRow s = schema.Rows[i];
                SqlType type = engine.ColumnType(s["BaseTableName"] as string, s["BaseColumnName"] as string);
                string name = r.GetName(i);
                if (type == null)
                {
                    string hint = itemsKnown ? tr.Hints[i] : null;
                    Variable v;
                    if (hint != null && hint.StartsWith("@")) type = sc.Vars.TryGetValue(hint, out v) ? v.Type : null;
                    else if (hint != null) type = SqlType.Parse(hint, 30);
                    if (itemsKnown && !tr.Named[i]) name = "";
                }
                // A column with neither a catalog type nor a hint is typed from the values
                // returned, so its type can change between calls. For example, 3000000000 in any
                // row makes it bigint, and no rows make it nvarchar(4000). SQL Server types such a
                // column from the expression alone.
                type = type ?? Infer(rows, i);
                foreach (object[] row in rows) row[i] = type.ToClr(row[i]);
                columns.Add(type.Column(name));
            }
            return new StatementResult { Columns = columns, Rows = rows, Kind = "SELECT", RowCount = rows.Count };
        }

        /// <summary>The type of an expression column from its values: integers → int (bigint if needed), reals → decimal(38,6), text → nvarchar.</summary>
        private static SqlType Infer(List<object[]> rows, int i)
        {
            var values = rows.Select(x => x[i]).Where(x => x != null).ToList();
            if (values.Count > 0 && values.All(x => x is long))
                return SqlType.Parse(values.All(x => (long)x >= int.MinValue && (long)x <= int.MaxValue) ? "int" : "bigint");
            if (values.Count > 0 && values.All(x => x is long || x is double)) return SqlType.Parse("decimal(38,6)");
            return SqlType.Parse(values.Any(x => x is string s && s.Length > 4000) ? "nvarchar(max)" : "nvarchar(4000)");
        }
    }
}
