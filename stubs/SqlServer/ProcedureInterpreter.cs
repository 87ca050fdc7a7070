// Stand-in for Microsoft SQL Server, there to run this library where no SQL Server can run.
// Splits T-SQL batches and procedure bodies into statements and runs them (variables, IF, EXEC, RETURN …).
using System;
using System.Collections.Generic;
using System.Linq;

namespace SqlServerStandIn
{
    /// <summary>
    /// Parses T-SQL batches and procedure bodies into statement objects and runs them, evaluating
    /// expressions and conditions as SQLite SELECTs with the variables bound. Only the statement
    /// words in Starts are known. WHILE, ELSE, PRINT, EXECUTE, COMMIT, BEGIN TRAN and BEGIN TRY
    /// therefore give error 102 here, although SQL Server runs them.
    /// </summary>
    public abstract class Stmt { }

    /// <summary>SELECT, INSERT, UPDATE or DELETE: translated to SQLite once, run with the variables bound.</summary>
    public sealed class SqlStmt : Stmt
    {
        public List<Token> Tokens; public int Start, End; public string Kind;
        private Translation translation;
        public Translation Translation { get { return translation ?? (translation = TSqlTranslator.Statement(Tokens, Start, End)); } }
    }

    public sealed class DeclareStmt : Stmt { public List<Tuple<string, SqlType>> Items = new List<Tuple<string, SqlType>>(); }
    public sealed class SetVarStmt : Stmt { public string Name; public Expression Value; }
    public sealed class IfStmt : Stmt { public Expression Condition; public Stmt Then; }
    public sealed class BlockStmt : Stmt { public List<Stmt> Items = new List<Stmt>(); }
    public sealed class ReturnStmt : Stmt { }
    public sealed class RaiserrorStmt : Stmt { public List<Expression> Args = new List<Expression>(); }
    public sealed class CreateStmt : Stmt { public string What; public List<Token> Tokens; public int Start, End; }

    public sealed class ExecArg { public string Name; public Expression Value; public bool Output; }
    public sealed class ExecStmt : Stmt
    {
        public string Procedure;
        public List<ExecArg> Args = new List<ExecArg>();
    }

    /// <summary>A T-SQL expression, translated to SQLite on first use.</summary>
    public sealed class Expression
    {
        public List<Token> Tokens; public int Start, End;
        private Translation translation;
        public Translation Translation { get { return translation ?? (translation = TSqlTranslator.Expression(Tokens, Start, End)); } }
        public bool IsVariable { get { return End == Start + 1 && Tokens[Start].Kind == TokKind.Var; } }
    }

    public sealed class ProcParam { public string Name; public SqlType Type; public Expression Default; public bool Output; }

    public sealed class Procedure { public string Name; public List<ProcParam> Params = new List<ProcParam>(); public BlockStmt Body; }

    /// <summary>Splits tokens into statements.</summary>
    public sealed class StatementParser
    {
        private static readonly HashSet<string> Starts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "DECLARE", "SET", "IF", "BEGIN", "END", "RETURN", "EXEC", "RAISERROR", "CREATE",
        };

        private readonly List<Token> t;
        private int pos;
        private readonly int end;

        private StatementParser(List<Token> tokens, int start, int end) { t = tokens; pos = start; this.end = end; }

        public static BlockStmt Parse(List<Token> tokens, int start, int end)
        {
            var p = new StatementParser(tokens, start, end);
            var block = new BlockStmt();
            while (true)
            {
                while (p.At(";")) p.pos++;
                if (p.pos >= end) return block;
                block.Items.Add(p.One());
            }
        }

        private Token Cur { get { return pos < end ? t[pos] : null; } }
        private bool At(string w) { return Cur != null && Cur.Is(w); }
        private bool AtAt(int k, string w) { return pos + k < end && t[pos + k].Is(w); }
        private TSqlException Syntax() { return new TSqlException(102, "Incorrect syntax near '" + (Cur != null ? Cur.ToString() : "end of batch") + "'."); }

        private Stmt One()
        {
            Token k = Cur;
            if (k.Kind != TokKind.Word) throw Syntax();
            switch (k.Upper)
            {
                case "SELECT": case "INSERT": case "UPDATE": case "DELETE":
                {
                    int s = pos, e = FindEnd(pos, k.Upper);
                    pos = e;
                    return new SqlStmt { Tokens = t, Start = s, End = e, Kind = k.Upper };
                }
                case "BEGIN":
                    pos++;
                    var block = new BlockStmt();
                    while (true)
                    {
                        while (At(";")) pos++;
                        if (Cur == null) throw Syntax();
                        if (At("END")) { pos++; return block; }
                        block.Items.Add(One());
                    }
                case "IF":
                {
                    pos++;
                    Expression cond = Expr("");
                    return new IfStmt { Condition = cond, Then = One() };
                }
                case "DECLARE":
                {
                    pos++;
                    var st = new DeclareStmt();
                    do
                    {
                        if (At(",")) pos++;
                        if (Cur == null || Cur.Kind != TokKind.Var) throw Syntax();
                        string name = Cur.Text.ToLowerInvariant();
                        pos++;
                        if (At("TABLE")) throw new TSqlException(102, "Table variables are not supported by the stand-in.");
                        // DECLARE @x int = 1 is not supported: the '=' is left as the start of the
                        // next statement and fails with error 102, while SQL Server accepts the
                        // initializer.
                        st.Items.Add(Tuple.Create(name, TypeName()));
                    } while (At(","));
                    return st;
                }
                case "SET":
                {
                    pos++;
                    // Only SET @variable = value is known, so SET NOCOUNT ON and other session
                    // options fail with error 102 here.
                    if (Cur == null || Cur.Kind != TokKind.Var) throw Syntax();
                    string name = Cur.Text.ToLowerInvariant();
                    pos++;
                    if (!At("=")) throw Syntax();
                    pos++;
                    return new SetVarStmt { Name = name, Value = Expr("") };
                }
                case "RETURN":
                    pos++;
                    // RETURN takes no status value here; any tokens after it are parsed as the
                    // next statement.
                    return new ReturnStmt();
                case "EXEC":
                    return Exec();
                case "RAISERROR":
                {
                    pos++;
                    if (!At("(")) throw Syntax();
                    pos++;
                    var st = new RaiserrorStmt();
                    while (true)
                    {
                        st.Args.Add(Expr(","));
                        if (At(",")) { pos++; continue; }
                        if (!At(")")) throw Syntax();
                        pos++;
                        break;
                    }
                    return st;
                }
                case "CREATE":
                {
                    // A VIEW or PROCEDURE runs to the end of the batch and may follow other
                    // statements, whereas SQL Server requires it to begin the batch.
                    string what = pos + 1 < end ? t[pos + 1].Upper : "";
                    int s = pos, e = end;
                    if (what == "TABLE")
                    {
                        int depth = 0;
                        for (e = pos; e < end; e++)
                        {
                            if (t[e].Is("(")) depth++;
                            else if (t[e].Is(")") && --depth == 0) break;
                        }
                        e++;
                    }
                    pos = e;
                    return new CreateStmt { What = what, Tokens = t, Start = s, End = e };
                }
            }
            throw Syntax();
        }

        private Stmt Exec()
        {
            pos++;
            var st = new ExecStmt();
            string name = "";
            while (Cur != null && (Cur.Kind == TokKind.Word || Cur.Kind == TokKind.QuotedId))
            {
                name += Cur.Kind == TokKind.QuotedId ? "[" + Cur.Text + "]" : Cur.Text;
                pos++;
                if (!At(".")) break;
                name += ".";
                pos++;
            }
            // EXEC @rc = proc and EXEC('…') leave no name and fail with error 102, so return
            // statuses and dynamic strings are not supported.
            if (name == "") throw Syntax();
            st.Procedure = name;
            int e = FindEnd(pos - 1, "EXEC");
            while (pos < e)
            {
                var arg = new ExecArg();
                if (Cur.Kind == TokKind.Var && AtAt(1, "=")) { arg.Name = Cur.Text.ToLowerInvariant(); pos += 2; }
                int s = pos;
                int depth = 0;
                while (pos < e && !(depth == 0 && (At(",") || At("OUTPUT"))))
                {
                    if (At("(")) depth++;
                    if (At(")")) depth--;
                    pos++;
                }
                arg.Value = new Expression { Tokens = t, Start = s, End = pos };
                if (At("OUTPUT")) { arg.Output = true; pos++; }
                st.Args.Add(arg);
                if (At(",")) pos++;
            }
            return st;
        }

        private SqlType TypeName()
        {
            if (Cur == null || (Cur.Kind != TokKind.Word && Cur.Kind != TokKind.QuotedId)) throw Syntax();
            string text = Cur.Text;
            pos++;
            if (At("("))
            {
                while (!At(")")) { text += Cur.Text; pos++; }
                text += ")";
                pos++;
            }
            return SqlType.Parse(text);
        }

        /// <summary>An expression up to the next statement (or a ',' at depth 0 when stopAtComma is ",").</summary>
        private Expression Expr(string stop)
        {
            int s = pos;
            pos = FindEnd(pos - 1, stop == "," ? "," : "");
            if (pos == s) throw Syntax();
            return new Expression { Tokens = t, Start = s, End = pos };
        }

        /// <summary>Where the statement (or expression) that starts at 'start' ends.</summary>
        private int FindEnd(int start, string kind)
        {
            int depth = 0, cases = 0;
            bool seenSet = false, seenSelect = false;
            for (int i = start + 1; i < end; i++)
            {
                Token k = t[i];
                if (k.Is("(")) { depth++; continue; }
                if (k.Is(")")) { if (depth == 0) return i; depth--; continue; }
                if (depth > 0) continue;
                if (k.Is(";")) return i;
                if (kind == "," && k.Is(",")) return i;
                if (k.Kind != TokKind.Word) continue;
                if (k.Upper == "CASE") { cases++; continue; }
                if (k.Upper == "END" && cases > 0) { cases--; continue; }
                if (cases > 0 || !Starts.Contains(k.Text)) { if (k.Upper == "VALUES") seenSelect = true; continue; }
                Token prev = t[i - 1];
                if (k.Upper == "SELECT" && (prev.Is("UNION") || prev.Is("ALL") || (kind == "INSERT" && !seenSelect))) { seenSelect = true; continue; }
                if (k.Upper == "SET" && kind == "UPDATE" && !seenSet) { seenSet = true; continue; }
                return i;
            }
            return end;
        }
    }

    public sealed class Variable { public SqlType Type; public object Value; }

    /// <summary>The variables of one batch or procedure call.</summary>
    public sealed class Scope
    {
        public readonly Dictionary<string, Variable> Vars = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
        public string Procedure = "";

        public void Declare(string name, SqlType type, object value) { Vars[name] = new Variable { Type = type, Value = type.ToStorage(value) }; }

        public Variable Get(string name)
        {
            Variable v;
            if (!Vars.TryGetValue(name, out v)) throw new TSqlException(137, "Must declare the scalar variable \"" + name + "\".");
            return v;
        }
    }

    public enum Flow { Normal, Return }

    /// <summary>Runs statements for one session; results go to the ExecutionResult being built.</summary>
    public sealed class Interpreter
    {
        private readonly Session session;
        private readonly Engine engine;
        public readonly ExecutionResult Result;

        public Interpreter(Session session, Engine engine, ExecutionResult result) { this.session = session; this.engine = engine; Result = result; }

        public Flow Run(Stmt s, Scope sc)
        {
            switch (s)
            {
                case BlockStmt b:
                    foreach (Stmt x in b.Items)
                    {
                        Flow f = Run(x, sc);
                        if (f != Flow.Normal) return f;
                    }
                    return Flow.Normal;
                case SqlStmt q:
                    session.RunStatement(q, sc, this);
                    return Flow.Normal;
                case DeclareStmt d:
                    foreach (var item in d.Items) sc.Declare(item.Item1, item.Item2, null);
                    return Flow.Normal;
                case SetVarStmt set:
                {
                    Variable v = sc.Get(set.Name);
                    v.Value = v.Type.ToStorage(Eval(set.Value, sc));
                    return Flow.Normal;
                }
                case IfStmt i:
                    return Test(i.Condition, sc) ? Run(i.Then, sc) : Flow.Normal;
                case ReturnStmt _:
                    return Flow.Return;
                case RaiserrorStmt re:
                    Raiserror(re, sc);
                    return Flow.Normal;
                case ExecStmt e:
                    Exec(e, sc);
                    return Flow.Normal;
                case CreateStmt c:
                    engine.Create(c, session);
                    return Flow.Normal;
            }
            throw new InvalidOperationException("Unknown statement " + s.GetType().Name);
        }

        public object Eval(Expression e, Scope sc)
        {
            if (e.IsVariable) return sc.Get(e.Tokens[e.Start].Text.ToLowerInvariant()).Value;
            Translation tr = e.Translation;
            return session.Scalar("SELECT " + tr.Sql, tr.Vars, Bind(tr.Vars, sc));
        }

        private bool Test(Expression e, Scope sc)
        {
            Translation tr = e.Translation;
            object v = session.Scalar("SELECT CASE WHEN " + tr.Sql + " THEN 1 ELSE 0 END", tr.Vars, Bind(tr.Vars, sc));
            return v is long l && l == 1;
        }

        public object[] Bind(List<string> vars, Scope sc)
        {
            var values = new object[vars.Count];
            for (int i = 0; i < vars.Count; i++)
                values[i] = sc.Get(vars[i]).Value;
            return values;
        }

        private void Raiserror(RaiserrorStmt re, Scope sc)
        {
            object msg = Eval(re.Args[0], sc);
            int severity = re.Args.Count > 1 ? (int)SqlValues.ToDouble(Eval(re.Args[1], sc)) : 16;
            int state = re.Args.Count > 2 ? (int)SqlValues.ToDouble(Eval(re.Args[2], sc)) : 1;
            string text = SqlValues.ToText(msg);
            // Every severity throws, even 10 and below, which SQL Server only sends as
            // informational messages. Placeholders such as %d or %s are not filled from further
            // arguments, and WITH options after the closing parenthesis fail as a new statement.
            throw new TSqlException(new SqlError { Number = 50000, Class = (byte)severity, State = (byte)state, Message = text, Procedure = sc.Procedure });
        }

        private void Exec(ExecStmt e, Scope sc)
        {
            var args = new List<RpcParameter>();
            foreach (ExecArg a in e.Args)
                args.Add(new RpcParameter { Name = a.Name ?? "", Value = Eval(a.Value, sc), IsOutput = a.Output });
            Dictionary<string, object> outputs = Call(e.Procedure, args);
            for (int i = 0; i < e.Args.Count; i++)
            {
                if (!e.Args[i].Output || !e.Args[i].Value.IsVariable) continue;
                object value;
                if (outputs.TryGetValue(args[i].Name == "" ? "#" + i : args[i].Name, out value))
                {
                    Variable v = sc.Get(e.Args[i].Value.Tokens[e.Args[i].Value.Start].Text.ToLowerInvariant());
                    v.Value = v.Type.ToStorage(value);
                }
            }
        }

        /// <summary>Runs T-SQL text in the given scope.</summary>
        public void RunBatch(string sql, Scope sc)
        {
            List<Token> tokens = Tokenizer.Tokenize(sql);
            Run(StatementParser.Parse(tokens, 0, tokens.Count), sc);
        }

        /// <summary>Calls a procedure (or sp_executesql); returns its output values by parameter name (or "#i" for positional ones).</summary>
        public Dictionary<string, object> Call(string name, IReadOnlyList<RpcParameter> args)
        {
            var outputs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            string key = Engine.NormalizeName(name);
            if (key.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var sc = new Scope();
                var declared = new List<ProcParam>();
                if (args.Count > 1 && args[1].Value != null) declared = Engine.ParseParams(Tokenizer.Tokenize(SqlValues.ToText(args[1].Value)), 0, out int _);
                foreach (ProcParam p in declared) sc.Declare(p.Name, p.Type, null);
                for (int i = 2; i < args.Count; i++)
                {
                    string pn = string.IsNullOrEmpty(args[i].Name) ? (i - 2 < declared.Count ? declared[i - 2].Name : "") : args[i].Name.ToLowerInvariant();
                    Variable v = sc.Get(pn);
                    v.Value = v.Type.ToStorage(args[i].Value);
                }
                if (args.Count > 0) RunBatch(SqlValues.ToText(args[0].Value), sc);
                for (int i = 2; i < args.Count; i++)
                    if (args[i].IsOutput)
                    {
                        string pn = string.IsNullOrEmpty(args[i].Name) ? declared[i - 2].Name : args[i].Name;
                        Variable v = sc.Get(pn);
                        outputs[string.IsNullOrEmpty(args[i].Name) ? "#" + i : pn] = v.Type.ToClr(v.Value);
                    }
                return outputs;
            }
            Procedure proc = engine.FindProcedure(key);
            if (proc == null) throw new TSqlException(2812, "Could not find stored procedure '" + name + "'.");
            var scope = new Scope { Procedure = proc.Name };
            var given = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < args.Count; i++)
            {
                ProcParam p;
                if (string.IsNullOrEmpty(args[i].Name))
                {
                    if (i >= proc.Params.Count) throw new TSqlException(8144, "Procedure or function " + proc.Name + " has too many arguments specified.");
                    p = proc.Params[i];
                }
                else
                {
                    p = proc.Params.FirstOrDefault(x => x.Name.Equals(args[i].Name, StringComparison.OrdinalIgnoreCase));
                    if (p == null) throw new TSqlException(8145, args[i].Name + " is not a parameter for procedure " + proc.Name + ".");
                }
                if (args[i].IsOutput && !p.Output)
                    throw new TSqlException(8162, "The formal parameter \"" + p.Name + "\" was not declared as an OUTPUT parameter, but the actual parameter passed in requested output.");
                // A positional argument binds by its index even after named ones, and a parameter
                // given twice keeps the later value; SQL Server rejects both.
                scope.Declare(p.Name, p.Type, args[i].Value);
                given[p.Name] = i;
            }
            foreach (ProcParam p in proc.Params)
            {
                if (given.ContainsKey(p.Name)) continue;
                if (p.Default == null)
                    throw new TSqlException(201, "Procedure or function '" + proc.Name + "' expects parameter '" + p.Name + "', which was not supplied.");
                scope.Declare(p.Name, p.Type, Eval(p.Default, scope));
            }
            // Any error ends the procedure at the failing statement, whereas SQL Server goes on
            // after many statement-level errors when XACT_ABORT is off.
            try
            {
                Run(proc.Body, scope);
            }
            catch (TSqlException ex)
            {
                if (ex.Error.Procedure == "") ex.Error.Procedure = proc.Name;
                throw;
            }
            foreach (var g in given)
                if (args[g.Value].IsOutput)
                    outputs[string.IsNullOrEmpty(args[g.Value].Name) ? "#" + g.Value : g.Key] = scope.Vars[g.Key].Type.ToClr(scope.Vars[g.Key].Value);
            return outputs;
        }
    }
}
