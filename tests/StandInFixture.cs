using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using SqlServerStandIn;
using Xunit;

namespace DAL.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in in-process on a free loopback port with the schema of sql/,
    /// and points "SoftTransDataBase" at it before SQLHelper is first touched.
    /// </summary>
    public sealed class StandInFixture : IDisposable
    {
        private readonly Engine engine;
        private readonly TdsServer server;
        private readonly string folder;

        public string ConnectionString { get; }

        public StandInFixture()
        {
            // A unique folder per fixture keeps parallel or leftover runs from sharing a database
            // file.
            folder = Path.Combine(Path.GetTempPath(), "dal-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            engine = new Engine(Path.Combine(folder, "SoftTrans.db"));
            engine.RunScripts(Path.Combine(RepositoryFolder(), "sql"));
            server = new TdsServer(engine, 0);
            server.Start();
            // Port is read after Start because the server was given 0 and only then holds its real
            // listening port.
            ConnectionString = "Server=127.0.0.1," + server.Port + ";Database=SoftTrans;User ID=sa;Password=x;Encrypt=false";

            // ConfigurationManager reads the config file of the entry assembly (the test host).
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Removing first keeps the name unique before Add puts in the new entry.
            config.ConnectionStrings.ConnectionStrings.Remove("SoftTransDataBase");
            config.ConnectionStrings.ConnectionStrings.Add(new ConnectionStringSettings("SoftTransDataBase", ConnectionString, "System.Data.SqlClient"));
            config.Save(ConfigurationSaveMode.Modified);
            // Refreshing drops the cached section so the next read sees the saved file.
            ConfigurationManager.RefreshSection("connectionStrings");
            // Reading SQLHelper here proves it picked up the new string; a mismatch means it had
            // already loaded the old one.
            if (SQLHelper.SQLConnectionString != ConnectionString)
                throw new InvalidOperationException("SQLHelper was touched before the stand-in started.");
        }

        /// <summary>Runs plain SQL (test data) and returns the rows affected.</summary>
        public int Execute(string sql, params object[] values)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = Command(conn, sql, values))
            {
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Reads plain SQL into a table; values are bound as @p0, @p1, ….</summary>
        public DataTable Query(string sql, params object[] values)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = Command(conn, sql, values))
            using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
            {
                DataTable table = new DataTable();
                // Fill opens and closes the connection itself, so Query needs no explicit Open.
                adapter.Fill(table);
                return table;
            }
        }

        private static SqlCommand Command(SqlConnection conn, string sql, object[] values)
        {
            SqlCommand cmd = new SqlCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return cmd;
        }

        private static string RepositoryFolder()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks upward from the build output until a folder containing sql is found.
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "sql")))
                dir = dir.Parent;
            return dir.FullName;
        }

        public void Dispose()
        {
            // The server stops before the engine it serves is disposed.
            server.Dispose();
            engine.Dispose();
            // A folder that cannot be deleted is left behind rather than failing the test run.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Test classes marked with the "StandIn" collection share one fixture instance for the whole
    /// collection.
    /// </summary>
    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }
}
