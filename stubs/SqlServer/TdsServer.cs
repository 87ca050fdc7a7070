// Stand-in for Microsoft SQL Server, there to run this library where no SQL Server can run.
// The TDS 7.4 listener on 127.0.0.1: login, SQL batches, RPC calls and transactions, each connection on its own Session.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>Accepts System.Data.SqlClient connections on the loopback address and serves each on its own thread.</summary>
    public sealed class TdsServer : IDisposable
    {
        private readonly Engine engine;
        private readonly TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private long lastDescriptor;
        private volatile bool disposed;

        public TdsServer(Engine engine, int port)
        {
            this.engine = engine;
            listener = new TcpListener(IPAddress.Loopback, port);
            Port = port;
        }

        public int Port { get; private set; }

        public void Start()
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "TDS listener" }.Start();
        }

        public void Dispose()
        {
            disposed = true;
            listener.Stop();
            lock (clients)
            {
                foreach (TcpClient c in clients)
                    c.Close();
            }
        }

        internal Session OpenSession()
        {
            return engine.OpenSession();
        }

        /// <summary>A new 8-byte transaction descriptor, sent in ENVCHANGE 8 and echoed by the client.</summary>
        internal byte[] NewDescriptor()
        {
            return BitConverter.GetBytes(Interlocked.Increment(ref lastDescriptor));
        }

        private void AcceptLoop()
        {
            while (!disposed)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;   // listener stopped
                }
                lock (clients)
                    clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true, Name = "TDS connection" }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                client.NoDelay = true;
                using (var connection = new TdsConnection(this, client.GetStream()))
                    connection.Run();
            }
            catch (Exception e)
            {
                if (!disposed && !(e is IOException) && !(e is ObjectDisposedException))
                    Console.Error.WriteLine("SQL Server stand-in: connection ended by " + e);
            }
            finally
            {
                lock (clients)
                    clients.Remove(client);
                client.Close();
            }
        }
    }

    /// <summary>One client connection: reads request messages and answers each with one response.</summary>
    internal sealed class TdsConnection : IDisposable
    {
        private static readonly string[] ProcNames = { "", "sp_cursor", "sp_cursoropen", "sp_cursorprepare", "sp_cursorexecute",
            "sp_cursorprepexec", "sp_cursorunprepare", "sp_cursorfetch", "sp_cursoroption", "sp_cursorclose", "sp_executesql",
            "sp_prepare", "sp_execute", "sp_prepexec", "sp_prepexecrpc", "sp_unprepare" };
        private static readonly byte[] NoBytes = new byte[0];

        private readonly TdsServer server;
        private readonly Stream stream;
        private readonly TdsWriter w = new TdsWriter();
        private Session session;
        private int packetSize = 4096;
        private byte[] descriptor = NoBytes;   // of the open transaction

        public TdsConnection(TdsServer server, Stream stream)
        {
            this.server = server;
            this.stream = stream;
        }

        public void Dispose()
        {
            if (session != null)
                session.Dispose();
        }

        public void Run()
        {
            byte type, status;
            byte[] payload;
            while (ReadMessage(out type, out status, out payload))
            {
                w.Clear();
                switch (type)
                {
                    case 0x12:
                        PreLogin();
                        break;
                    case 0x10:
                        Login(payload);
                        break;
                    case 0x01: case 0x03: case 0x0E:
                        Request(type, status, payload);
                        break;
                    case 0x06:   // attention: the request it cancels was answered already
                        w.Done(TdsWriter.TokenDone, TdsWriter.DoneAttn, 0, 0);
                        break;
                    default:
                        Error(TdsWriter.TokenDone, new SqlError { Message = "The SQL Server stand-in does not take TDS packets of type 0x" + type.ToString("X2") + "." });
                        break;
                }
                w.Send(stream, packetSize);
            }
        }

        /// <summary>Reads packets up to the one marked EOM (status bit 0x01); type and status are the first packet's.</summary>
        private bool ReadMessage(out byte type, out byte status, out byte[] payload)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            type = status = 0;
            payload = null;
            for (bool first = true; ; first = false)
            {
                if (!ReadExact(header))
                    return false;
                if (first)
                {
                    type = header[0];
                    status = header[1];
                }
                var body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadExact(body))
                    return false;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                    break;
            }
            payload = message.ToArray();
            return true;
        }

        private bool ReadExact(byte[] buffer)
        {
            for (int got = 0, n; got < buffer.Length; got += n)
            {
                n = stream.Read(buffer, got, buffer.Length - got);
                if (n <= 0)
                    return false;
            }
            return true;
        }

        /// <summary>VERSION, ENCRYPTION=NOT_SUP, INSTOPT, THREADID (empty), MARS off.</summary>
        private void PreLogin()
        {
            byte[][] options = { new byte[] { 13, 0, 0x10, 0x00, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, NoBytes, new byte[] { 0 } };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                w.U8(i);
                w.U8(offset >> 8);
                w.U8(offset);
                w.U8(0);
                w.U8(options[i].Length);
                offset += options[i].Length;
            }
            w.U8(0xFF);
            foreach (byte[] option in options)
                w.Bytes(option);
        }

        /// <summary>Takes any user and password; answers with the database, collation, language, LOGINACK 7.4 and packet size.</summary>
        private void Login(byte[] payload)
        {
            var r = new TdsReader(payload) { Pos = 8 };
            int size = r.I32();
            r.Pos = 68;   // ib/cch of the database name
            int at = r.U16(), chars = r.U16();
            r.Pos = at;
            // The database name is echoed back as sent, in the ENVCHANGE and the 5701 message, and
            // is never checked; SQL Server refuses a login to a database it does not have.
            string database = chars == 0 ? "master" : r.UStr(chars);
            try
            {
                session = server.OpenSession();
            }
            catch (Exception e)
            {
                w.Message(0xAA, 18456, 1, 14, "Login failed for user. " + e.Message, "");
                w.Done(TdsWriter.TokenDone, TdsWriter.DoneError, 0, 0);
                return;
            }
            w.EnvChange(1, database, "master");
            w.Message(0xAB, 5701, 2, 0, "Changed database context to '" + database + "'.", "");
            w.EnvChange(7, TdsWriter.Collation, NoBytes);
            w.EnvChange(2, "us_english", "");
            const string prog = "Microsoft SQL Server";
            w.U8(0xAD);
            w.U16(1 + 4 + 1 + 2 * prog.Length + 4);
            w.U8(1);
            w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            w.BVarchar(prog);
            w.Bytes(new byte[] { 13, 0, 0x10, 0x00 });
            if (size >= 512 && size <= 32767)
            {
                w.EnvChange(4, size.ToString(), packetSize.ToString());
                packetSize = size;
            }
            w.Done(TdsWriter.TokenDone, 0, 0, 0);
        }

        /// <summary>SQLBatch (0x01), RPC (0x03) or transaction manager request (0x0E); any failure becomes an ERROR token.</summary>
        private void Request(byte type, byte status, byte[] payload)
        {
            byte closing = type == 0x03 ? TdsWriter.TokenDoneProc : TdsWriter.TokenDone;
            try
            {
                if ((status & 0x08) != 0)   // RESETCONNECTION: a pooled connection taken again
                {
                    session.Reset();
                    descriptor = NoBytes;
                }
                var r = new TdsReader(payload);
                r.SkipAllHeaders();
                bool wasInTransaction = session.InTransaction;
                if (type == 0x0E)
                    Transaction(r);
                else if (type == 0x01)
                    Batch(session.ExecuteBatch(r.UStr(r.Remaining / 2)), wasInTransaction);
                else
                    Rpc(r, wasInTransaction);
            }
            catch (Exception e)
            {
                w.Clear();
                Error(closing, new SqlError { Message = e.Message });
            }
        }

        private void Transaction(TdsReader r)
        {
            int request = r.U16();
            // Only begin (5), commit (7) and rollback (8) are served. SQL Server also answers the
            // other transaction manager requests, such as a savepoint save (9) and the requests
            // for distributed transactions, which here reach the NotSupportedException below.
            if (request == 5)
            {
                // The isolation level byte is read and ignored; SQL Server applies a nonzero level
                // given here to the transaction it begins.
                r.U8();   // isolation level
                session.BeginTransaction();
                descriptor = server.NewDescriptor();
                w.EnvChange(8, descriptor, NoBytes);
            }
            else if (request == 7 || request == 8)
            {
                // A name here is refused, while SQL Server accepts one and, on a rollback request,
                // rolls back to the savepoint of that name.
                if (r.BVarchar().Length > 0)
                    throw new NotSupportedException("The SQL Server stand-in does not take savepoints.");
                if (request == 7)
                    session.CommitTransaction();
                else
                    session.RollbackTransaction();
                w.EnvChange(request == 7 ? 9 : 10, NoBytes, descriptor);
                descriptor = NoBytes;
            }
            else
                throw new NotSupportedException("The SQL Server stand-in does not take transaction requests of type " + request + ".");
            w.Done(TdsWriter.TokenDone, 0, 0, 0);
        }

        private void Batch(ExecutionResult result, bool wasInTransaction)
        {
            int lastDone = -1;
            foreach (StatementResult statement in result.Statements)
                lastDone = Statement(statement, TdsWriter.TokenDone);
            bool changed = TransactionChange(wasInTransaction, result.Error != null);
            if (result.Error != null)
                Error(TdsWriter.TokenDone, result.Error);
            else if (lastDone < 0 || changed)
                w.Done(TdsWriter.TokenDone, 0, 0, 0);
            else
                w.ClearMore(lastDone);
        }

        private void Rpc(TdsReader r, bool wasInTransaction)
        {
            int nameLength = r.U16();
            string procedure = nameLength == 0xFFFF ? ProcName(r.U16()) : r.UStr(nameLength);
            r.U16();   // option flags
            var parameters = new List<RpcParameter>();
            var types = new List<TdsType>();
            while (r.Remaining > 0 && r.Peek() != 0xFF && r.Peek() != 0xFE)
            {
                var p = new RpcParameter { Name = r.BVarchar(), IsOutput = (r.U8() & 0x01) != 0 };
                TdsType type = TdsType.Read(r);
                p.Value = type.ReadValue(r);
                parameters.Add(p);
                types.Add(type);
            }
            ExecutionResult result = session.ExecuteRpc(procedure, parameters);
            foreach (StatementResult statement in result.Statements)
                Statement(statement, TdsWriter.TokenDoneInProc);
            TransactionChange(wasInTransaction, result.Error != null);
            if (result.Error != null)
            {
                Error(TdsWriter.TokenDoneProc, result.Error);
                return;
            }
            w.U8(0x79);   // RETURNSTATUS: 0, as no procedure of sql/ returns a value
            w.I32(0);
            for (int i = 0; i < parameters.Count; i++)
            {
                RpcParameter p = parameters[i];
                if (!p.IsOutput)
                    continue;
                object value;
                if (!result.OutputValues.TryGetValue(p.Name, out value))
                    value = p.Value;
                w.U8(0xAC);   // RETURNVALUE: ordinal, name exactly as sent, status, user type, flags, TYPE_INFO, value
                w.U16(i);
                w.BVarchar(p.Name);
                w.U8(0x01);
                w.I32(0);
                w.U16(0);
                types[i].WriteInfo(w);
                types[i].WriteValue(w, value);
            }
            w.Done(TdsWriter.TokenDoneProc, 0, 0xE0, 0);
        }

        private static string ProcName(int id)
        {
            if (id <= 0 || id >= ProcNames.Length)
                throw new NotSupportedException("The SQL Server stand-in does not know procedure id " + id + ".");
            return ProcNames[id];
        }

        /// <summary>A result set (COLMETADATA, ROWs) or a row count, closed by DONE/DONEINPROC with MORE; returns its status offset.</summary>
        private int Statement(StatementResult statement, byte token)
        {
            const int moreCount = TdsWriter.DoneMore | TdsWriter.DoneCount;
            List<ColumnInfo> columns = statement.Columns;
            if (columns == null || columns.Count == 0)
            {
                switch (statement.Kind)
                {
                    case "SELECT": return w.Done(token, moreCount, 0xC1, statement.RowCount);
                    case "INSERT": return w.Done(token, moreCount, 0xC3, statement.RowCount);
                    case "DELETE": return w.Done(token, moreCount, 0xC4, statement.RowCount);
                    case "UPDATE": return w.Done(token, moreCount, 0xC5, statement.RowCount);
                    default: return w.Done(token, TdsWriter.DoneMore, 0, 0);
                }
            }
            List<object[]> rows = statement.Rows ?? new List<object[]>();
            var types = new TdsType[columns.Count];
            w.U8(0x81);
            w.U16(columns.Count);
            for (int i = 0; i < columns.Count; i++)
            {
                types[i] = TdsType.ForColumn(columns[i], rows, i);
                w.I32(0);        // user type
                // Every column is announced as nullable whatever its source; SQL Server reports
                // each column's own nullability in these flags.
                w.U16(0x0009);   // nullable, updatable
                types[i].WriteInfo(w);
                w.BVarchar(columns[i].Name ?? "");
            }
            foreach (object[] row in rows)
            {
                w.U8(0xD1);
                for (int i = 0; i < types.Length; i++)
                    types[i].WriteValue(w, i < row.Length ? row[i] : null);
            }
            return w.Done(token, moreCount, 0xC1, rows.Count);
        }

        /// <summary>Tells the client of a transaction that T-SQL began or ended (ENVCHANGE 8, or 9/10).</summary>
        private bool TransactionChange(bool wasInTransaction, bool failed)
        {
            bool now = session.InTransaction;
            if (now == wasInTransaction)
                return false;
            if (now)
            {
                descriptor = server.NewDescriptor();
                w.EnvChange(8, descriptor, NoBytes);
            }
            else
            {
                w.EnvChange(failed ? 10 : 9, NoBytes, descriptor);
                descriptor = NoBytes;
            }
            return true;
        }

        private void Error(byte token, SqlError error)
        {
            w.Message(0xAA, error.Number, error.State, error.Class, error.Message ?? "", error.Procedure ?? "");
            w.Done(token, TdsWriter.DoneError, 0, 0);
        }
    }
}
