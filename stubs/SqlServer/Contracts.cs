// Stand-in for Microsoft SQL Server, there to run this library where no SQL Server can run.
// The types that the TDS listener (Tds*.cs) and the T-SQL engine on SQLite (Engine*.cs) hand each other.
using System;
using System.Collections.Generic;

namespace SqlServerStandIn
{
    /// <summary>One parameter of an RPC request, decoded from TDS.</summary>
    public sealed class RpcParameter
    {
        public string Name;        // as the client sent it, with "@"; empty for the first two of sp_executesql
        public object Value;       // null for NULL; int, long, decimal, double, string, DateTime, bool, Guid, byte[]
        public bool IsOutput;
    }

    /// <summary>A result column, typed as SQL Server would type it.</summary>
    public sealed class ColumnInfo
    {
        public string Name;
        public string TypeName;    // int, bigint, smallint, tinyint, bit, decimal, numeric, money, float, real,
                                   // varchar, nvarchar, char, nchar, text, ntext, datetime, smalldatetime, date, uniqueidentifier
        public int MaxLength;      // chars for char types (-1 = max); ignored for the others
        public byte Precision;     // decimal/numeric
        public byte Scale;         // decimal/numeric
    }

    /// <summary>What one statement produced: a result set (Columns not null) or a row count.</summary>
    public sealed class StatementResult
    {
        public List<ColumnInfo> Columns;       // null when the statement returns no rows
        public List<object[]> Rows;            // values of the declared types: int, long, decimal, double, string, DateTime, bool, Guid; null = NULL
        public string Kind;                    // "SELECT", "INSERT", "UPDATE" or "DELETE"
        public long RowCount;                  // rows returned or affected
    }

    /// <summary>What a batch or an RPC produced, in order; Error set when it stopped on an error.</summary>
    public sealed class ExecutionResult
    {
        public List<StatementResult> Statements = new List<StatementResult>();
        public Dictionary<string, object> OutputValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase); // key with "@"
        public SqlError Error;
    }

    public sealed class SqlError
    {
        public int Number = 50000;
        public byte Class = 16;
        public byte State = 1;
        public string Message;
        public string Procedure = "";
    }
}
