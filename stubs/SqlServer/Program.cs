// Stand-in for Microsoft SQL Server, there to run this library where no SQL Server can run.
// Command line: dotnet run --project stubs/SqlServer -- <port> [sqlDir]; a fresh database built from sql/, served until killed.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: dotnet run --project stubs/SqlServer -- <port> [sqlDir]");
                return 2;
            }
            string sqlDir = Path.GetFullPath(args.Length > 1 ? args[1] : "sql");
            string folder = Path.Combine(Path.GetTempPath(), "SqlServerStandIn-" + port);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);

            var stop = new ManualResetEventSlim();
            Action<PosixSignalContext> onSignal = context =>
            {
                context.Cancel = true;
                stop.Set();
            };
            using (PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal))
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal))
            using (var engine = new Engine(Path.Combine(folder, "standin.db")))
            {
                engine.RunScripts(sqlDir);
                using (var server = new TdsServer(engine, port))
                {
                    server.Start();
                    Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + server.Port);
                    stop.Wait();
                }
            }
            return 0;
        }
    }
}
