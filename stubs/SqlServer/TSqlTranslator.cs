// Stand-in for Microsoft SQL Server, there to run this library where no SQL Server can run.
// Splits T-SQL into tokens and turns one T-SQL statement (or expression) into SQLite SQL.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    public enum TokKind { Word, QuotedId, String, Number, Var, Op }

    public sealed class Token
    {
        public TokKind Kind;
        public string Text;        // Word/Op/Number: as written; QuotedId/String: the content; Var: with @
        public string Upper;

        public bool Is(string word) { return (Kind == TokKind.Word || Kind == TokKind.Op) && Upper == word; }
        public override string ToString() { return Kind == TokKind.String ? "'" + Text + "'" : Text; }
    }

    public sealed class TSqlException : Exception
    {
        public readonly SqlError Error;
        public TSqlException(int number, string message) : base(message) { Error = new SqlError { Number = number, Message = message }; }
        public TSqlException(SqlError error) : base(error.Message) { Error = error; }
    }

    public static class Tokenizer
    {
        public static List<Token> Tokenize(string sql)
        {
            var list = new List<Token>();
            int i = 0, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && sql[i + 1] == '-') { while (i < n && sql[i] != '\n') i++; continue; }
                int start = i;
                // The N prefix is dropped, so N'x' and 'x' give the same token, whereas SQL Server
                // types the first nvarchar and the second varchar.
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    list.Add(Make(TokKind.String, ReadQuoted(sql, ref i, '\'', '\'')));
                }
                else if (c == '[') list.Add(Make(TokKind.QuotedId, ReadQuoted(sql, ref i, '[', ']')));
                else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
                {
                    while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    // Only digits and dots are read here. An exponent such as 1e5 becomes the
                    // number 1 and the word e5, and a 0x binary literal splits in the same way,
                    // where SQL Server reads either as one literal.
                    list.Add(Make(TokKind.Number, sql.Substring(start, i - start)));
                }
                else if (c == '@' || char.IsLetter(c) || c == '_')
                {
                    TokKind kind = TokKind.Word;
                    if (c == '@') { kind = TokKind.Var; i++; }
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '$' || sql[i] == '@')) i++;
                    list.Add(Make(kind, sql.Substring(start, i - start)));
                }
                else
                {
                    // Only <>, >= and <= are read as one token. != splits into ! and =, unlike SQL
                    // Server, which accepts != as not equal.
                    string two = i + 1 < n ? sql.Substring(i, 2) : "";
                    if (two == "<>" || two == ">=" || two == "<=")
                        i += 2;
                    else i++;
                    list.Add(Make(TokKind.Op, sql.Substring(start, i - start)));
                }
            }
            return list;
        }

        private static string ReadQuoted(string sql, ref int i, char open, char close)
        {
            var sb = new StringBuilder();
            i++;
            while (true)
            {
                if (i >= sql.Length) throw new TSqlException(105, "Unclosed quotation mark after the character string '" + sb + "'.");
                if (sql[i] == close)
                {
                    if (i + 1 < sql.Length && sql[i + 1] == close) { sb.Append(close); i += 2; continue; }
                    i++;
                    return sb.ToString();
                }
                sb.Append(sql[i++]);
            }
        }

        public static Token Make(TokKind kind, string text)
        {
            return new Token { Kind = kind, Text = text, Upper = kind == TokKind.String || kind == TokKind.QuotedId ? text : text.ToUpperInvariant() };
        }
    }

    /// <summary>The SQLite text of one statement, the variables it reads, and what is known of its top-level select list.</summary>
    public sealed class Translation
    {
        public string Sql;
        public List<string> Vars = new List<string>();          // lower-case, with @
        public List<string> AssignTargets = new List<string>(); // SELECT @a = …: the variables, in select-list order
        public List<string> Hints = new List<string>();         // per select item: a T-SQL type, a @variable, or null
        public List<bool> Named = new List<bool>();             // per select item: has a name (alias or column)
        public bool HasStar;
    }

    /// <summary>Token-level translation of T-SQL to SQLite: clauses are copied, expressions are parsed with precedence.</summary>
    public sealed class TSqlTranslator
    {
        // Words that end an expression (and are never identifiers).
        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "FROM", "WHERE", "GROUP", "ORDER", "BY", "HAVING", "AS", "ON", "JOIN", "INNER", "LEFT", "RIGHT", "OUTER",
            "FULL", "CROSS", "UNION", "ALL", "AND", "OR", "NOT", "IN", "IS", "LIKE", "BETWEEN", "CASE",
            "WHEN", "THEN", "ELSE", "END", "INTO", "VALUES", "SET", "INSERT", "UPDATE", "DELETE", "EXISTS", "DISTINCT", "TOP",
            "ASC", "DESC", "OVER", "PARTITION", "OFFSET", "FETCH", "ROWS", "ROW", "ONLY", "NEXT", "NULL",
            "DEFAULT", "IF", "BEGIN", "DECLARE", "EXEC", "RETURN", "RAISERROR", "CREATE", "TABLE", "VIEW", "PROCEDURE", "OUTPUT",
        };

        // SQLite words that an identifier must not be written as bare.
        private static readonly HashSet<string> SqliteReserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "ABORT", "ACTION", "ADD", "AFTER", "ANALYZE", "ATTACH", "AUTOINCREMENT", "BEFORE", "CASCADE", "CAST", "CHECK", "COLUMN",
            "CONFLICT", "CONSTRAINT", "CURRENT_DATE", "CURRENT_TIME", "CURRENT_TIMESTAMP", "DATABASE", "DEFERRABLE", "DEFERRED",
            "DETACH", "EACH", "EXCLUSIVE", "EXPLAIN", "FAIL", "FOR", "FOREIGN", "GLOB", "IGNORE", "IMMEDIATE", "INDEX", "INDEXED",
            "INITIALLY", "INSTEAD", "ISNULL", "KEY", "LIMIT", "MATCH", "NATURAL", "NO", "NOTNULL", "OF", "PLAN", "PRAGMA", "PRIMARY",
            "QUERY", "RAISE", "RECURSIVE", "REFERENCES", "REGEXP", "REINDEX", "RELEASE", "RENAME", "REPLACE", "RESTRICT", "SAVEPOINT",
            "TEMP", "TEMPORARY", "TO", "TRANSACTION", "TRIGGER", "UNIQUE", "USING", "VACUUM", "VIRTUAL", "WITHOUT", "GROUPS", "RANGE",
            "FILTER", "WINDOW", "OTHERS", "EXCLUDE", "CURRENT", "FOLLOWING", "PRECEDING", "UNBOUNDED", "RETURNING", "MATERIALIZED",
        };

        /// <summary>A T-SQL function: how it is written for SQLite, and the T-SQL type of its result where that is known.</summary>
        private sealed class Function
        {
            public Func<List<string>, string> Emit;
            public string Type;
            public bool DatePartFirst;   // first argument is a date part word (DATEADD(day, …))
        }

        /// <summary>
        /// SCOPE_IDENTITY maps to last_insert_rowid(). That gives the rowid of the last insert into
        /// any rowid table on the connection, or 0 when there was none. SQL Server limits it to
        /// identity values in the current scope and returns NULL when there is none.
        /// </summary>
        private static readonly Dictionary<string, Function> Functions = new Dictionary<string, Function>(StringComparer.OrdinalIgnoreCase)
        {
            ["ISNULL"] = Rename("ifnull"),
            ["GETDATE"] = new Function { Emit = a => "tsql_getdate()", Type = "datetime" },
            ["NEWID"] = new Function { Emit = a => "tsql_newid()", Type = "uniqueidentifier" },
            ["SCOPE_IDENTITY"] = new Function { Emit = a => "last_insert_rowid()", Type = "decimal(38,0)" },
            ["RIGHT"] = Rename("tsql_right"),
            ["DATEADD"] = new Function { Emit = a => "tsql_dateadd(" + string.Join(", ", a) + ")", Type = "datetime", DatePartFirst = true },
            ["YEAR"] = new Function { Emit = a => "tsql_datepart('year', " + a[0] + ")", Type = "int" },
            ["MONTH"] = new Function { Emit = a => "tsql_datepart('month', " + a[0] + ")", Type = "int" },
            ["COUNT"] = new Function { Emit = a => "count(" + string.Join(", ", a) + ")", Type = "int" },
            ["ROW_NUMBER"] = new Function { Emit = a => "row_number()", Type = "bigint" },
        };

        private static Function Rename(string name) { return new Function { Emit = a => name + "(" + string.Join(", ", a) + ")" }; }

        private struct Expr
        {
            public string Text;
            public string Hint;      // T-SQL type when known
            public bool Named;       // a plain column reference
            public Expr(string text, string hint = null, bool named = false) { Text = text; Hint = hint; Named = named; }
        }

        private readonly List<Token> toks;
        private int pos;
        private readonly int end;
        private readonly Translation result = new Translation();
        private int selectDepth;          // 0 until the top-level SELECT begins its list
        private bool inTopSelectList;

        private TSqlTranslator(List<Token> tokens, int start, int end) { toks = tokens; pos = start; this.end = end; }

        /// <summary>Translates a whole statement (SELECT, INSERT, UPDATE, DELETE, CREATE VIEW's body …).</summary>
        public static Translation Statement(List<Token> tokens, int start, int end)
        {
            var t = new TSqlTranslator(tokens, start, end);
            var sb = new StringBuilder();
            t.Clauses(sb, false);
            if (t.pos < end) throw t.Syntax();
            t.result.Sql = sb.ToString().Trim();
            return t.result;
        }

        /// <summary>Translates one expression (a SET value, an IF condition …).</summary>
        public static Translation Expression(List<Token> tokens, int start, int end)
        {
            var t = new TSqlTranslator(tokens, start, end);
            t.selectDepth = 1;
            Expr e = t.ParseExpr();
            if (t.pos < end) throw t.Syntax();
            t.result.Sql = e.Text;
            t.result.Hints.Add(e.Hint);
            return t.result;
        }

        private Token Cur { get { return pos < end ? toks[pos] : null; } }
        private Token Peek(int k) { return pos + k < end ? toks[pos + k] : null; }
        private bool At(string word) { return Cur != null && Cur.Is(word); }
        private TSqlException Syntax() { return new TSqlException(102, "Incorrect syntax near '" + (Cur != null ? Cur.ToString() : "end of statement") + "'."); }

        private void Expect(string word)
        {
            if (!At(word)) throw Syntax();
            pos++;
        }

        private bool StartsExpr(Token t)
        {
            if (t == null) return false;
            switch (t.Kind)
            {
                case TokKind.Word:
                    if (!Keywords.Contains(t.Text)) return true;
                    return t.Upper == "CASE" || t.Upper == "NOT" || t.Upper == "NULL" || t.Upper == "EXISTS"
                        || (t.Upper == "RIGHT" && Peek(1) != null && Peek(1).Is("("));
                case TokKind.Op:
                    return t.Text == "(" || t.Text == "-" || t.Text == "+" || t.Text == "*";
                default:
                    return true;
            }
        }

        /// <summary>Copies clauses until a ')' that closes the current level (not consumed) or the end.</summary>
        private void Clauses(StringBuilder sb, bool stopAtSetOp)
        {
            while (pos < end)
            {
                Token t = Cur;
                if (t.Is(")")) return;
                if (t.Is(";")) { pos++; continue; }
                if (stopAtSetOp && t.Is("UNION")) return;
                if (t.Kind == TokKind.Word && Keywords.Contains(t.Text) && !StartsExpr(t))
                {
                    Keyword(sb, t);
                    continue;
                }
                if (StartsExpr(t))
                {
                    Expr e = ParseExpr();
                    sb.Append(' ').Append(e.Text);
                    bool named = e.Named;
                    if (At("AS") || (Cur != null && (Cur.Kind == TokKind.QuotedId || (Cur.Kind == TokKind.Word && !Keywords.Contains(Cur.Text)))))
                    {
                        if (At("AS")) pos++;
                        if (Cur == null || Cur.Kind == TokKind.Op || Cur.Kind == TokKind.Number) throw Syntax();
                        sb.Append(" AS ").Append(QuoteId(Cur.Text, true));
                        pos++;
                        named = true;
                    }
                    if (inTopSelectList)
                    {
                        result.Hints.Add(e.Hint);
                        result.Named.Add(named);
                        if (e.Text.EndsWith("*")) result.HasStar = true;
                    }
                    continue;
                }
                sb.Append(t.Text == "," ? "," : " " + t.Text);
                pos++;
            }
        }

        private void Keyword(StringBuilder sb, Token t)
        {
            switch (t.Upper)
            {
                case "SELECT":
                    Select(sb);
                    return;
                case "INSERT":
                    sb.Append(" INSERT INTO ");
                    pos++;
                    if (At("INTO")) pos++;
                    sb.Append(Chain().Text);   // the table, then maybe its column list
                    return;
                case "DELETE":
                    sb.Append(" DELETE");
                    pos++;
                    if (!At("FROM")) sb.Append(" FROM");
                    return;
                case "OFFSET":
                    pos++;
                    Expr offset = ParseExpr();
                    if (At("ROW") || At("ROWS")) pos++;
                    string limit = "-1";
                    if (At("FETCH"))
                    {
                        pos += 2;   // FETCH NEXT|FIRST
                        limit = ParseExpr().Text;
                        if (At("ROW") || At("ROWS")) pos++;
                        Expect("ONLY");
                    }
                    sb.Append(" LIMIT ").Append(limit).Append(" OFFSET ").Append(offset.Text);
                    return;
                case "FROM": case "WHERE": case "GROUP": case "ORDER": case "HAVING": case "INTO": case "UNION":
                    inTopSelectList = false;
                    break;
            }
            sb.Append(' ').Append(t.Upper);
            pos++;
        }

        private void Select(StringBuilder sb)
        {
            pos++;
            sb.Append(" SELECT");
            if (At("DISTINCT")) { sb.Append(' ').Append(Cur.Upper); pos++; }
            string limit = null;
            if (At("TOP"))
            {
                pos++;
                // TOP reads only the count. A following PERCENT or WITH TIES is not part of TOP
                // and is read as the start of the select list. The LIMIT goes after all clauses.
                limit = ParsePrimary().Text;
            }
            bool top = selectDepth == 0;
            selectDepth++;
            if (top)
            {
                inTopSelectList = true;
                while (Cur != null && Cur.Kind == TokKind.Var && Peek(1) != null && Peek(1).Is("="))
                {
                    // SELECT @a = expr, @b = expr …: the values are selected, the caller assigns them
                    result.AssignTargets.Add(Cur.Text.ToLowerInvariant());
                    pos += 2;
                    Expr e = ParseExpr();
                    sb.Append(result.AssignTargets.Count > 1 ? ", " : " ").Append(e.Text);
                    if (At(",")) pos++;
                    else break;
                }
            }
            Clauses(sb, true);
            inTopSelectList = false;
            if (limit != null) sb.Append(" LIMIT ").Append(limit);
        }

        private Expr ParseExpr()
        {
            Expr l = ParseAnd();
            while (At("OR")) { pos++; Expr r = ParseAnd(); l = new Expr(l.Text + " OR " + r.Text); }
            return l;
        }

        private Expr ParseAnd()
        {
            Expr l = ParseNot();
            while (At("AND")) { pos++; Expr r = ParseNot(); l = new Expr(l.Text + " AND " + r.Text); }
            return l;
        }

        private Expr ParseNot()
        {
            if (At("NOT")) { pos++; return new Expr("NOT " + ParseNot().Text); }
            return ParseComparison();
        }

        private Expr ParseComparison()
        {
            Expr l = ParseAdditive();
            Token t = Cur;
            if (t == null) return l;
            if (t.Kind == TokKind.Op && (t.Text == "=" || t.Text == "<>" || t.Text == "<" || t.Text == ">" || t.Text == "<=" || t.Text == ">="))
            {
                pos++;
                Expr r = ParseAdditive();
                return new Expr(DateText(l, r) + " " + t.Text + " " + DateText(r, l));
            }
            string not = "";
            if (At("NOT") && Peek(1) != null && (Peek(1).Is("LIKE") || Peek(1).Is("IN") || Peek(1).Is("BETWEEN"))) { not = " NOT"; pos++; }
            if (At("LIKE"))
            {
                pos++;
                return new Expr(l.Text + not + " LIKE " + ParseAdditive().Text);
            }
            if (At("IN"))
            {
                pos++;
                return new Expr(l.Text + not + " IN " + ParsePrimary().Text);
            }
            if (At("BETWEEN"))
            {
                pos++;
                string lo = ParseAdditive().Text;
                Expect("AND");
                return new Expr(l.Text + not + " BETWEEN " + lo + " AND " + ParseAdditive().Text);
            }
            if (At("IS"))
            {
                pos++;
                if (At("NOT")) { pos++; not = " NOT"; }
                Expect("NULL");
                return new Expr(l.Text + " IS" + not + " NULL");
            }
            return l;
        }

        private Expr ParseAdditive()
        {
            Expr l = ParseMultiplicative();
            while (Cur != null && Cur.Kind == TokKind.Op && (Cur.Text == "+" || Cur.Text == "-"))
            {
                string op = Cur.Text;
                pos++;
                Expr r = ParseMultiplicative();
                // T-SQL '+' concatenates strings and adds numbers: decided per value by tsql_add
                l = op == "+" ? new Expr("tsql_add(" + l.Text + ", " + r.Text + ")") : new Expr(l.Text + " " + op + " " + r.Text);
            }
            return l;
        }

        private Expr ParseMultiplicative()
        {
            Expr l = ParseUnary();
            while (Cur != null && Cur.Kind == TokKind.Op && (Cur.Text == "*" || Cur.Text == "/"))
            {
                string op = Cur.Text;
                pos++;
                l = new Expr(l.Text + " " + op + " " + ParseUnary().Text);
            }
            return l;
        }

        private Expr ParseUnary()
        {
            if (At("-")) { pos++; Expr e = ParseUnary(); return new Expr("-" + e.Text, e.Hint); }
            if (At("+")) { pos++; return ParseUnary(); }
            return ParsePrimary();
        }

        private Expr ParsePrimary()
        {
            Token t = Cur;
            if (t == null) throw Syntax();
            switch (t.Kind)
            {
                case TokKind.Number:
                    pos++;
                    // A decimal literal is hinted with precision 18 whatever its digit count, so
                    // 1.50 gives decimal(18,2), whereas SQL Server types it numeric(3,2).
                    return new Expr(t.Text, t.Text.Contains(".") ? "decimal(18," + (t.Text.Length - t.Text.IndexOf('.') - 1) + ")" : null);
                case TokKind.String:
                    pos++;
                    return new Expr(Literal(t.Text));
                case TokKind.Var:
                    pos++;
                    return new Expr(Variable(t.Text), t.Text.ToLowerInvariant());   // typed by the variable's declaration
                case TokKind.Op:
                    if (t.Text == "*") { pos++; return new Expr("*"); }
                    if (t.Text != "(") throw Syntax();
                    pos++;
                    if (At("SELECT"))
                    {
                        return new Expr("(" + Nested() + ")");
                    }
                    var items = new List<Expr> { ParseExpr() };
                    while (At(",")) { pos++; items.Add(ParseExpr()); }
                    Expect(")");
                    return new Expr("(" + string.Join(", ", items.Select(x => x.Text)) + ")", items.Count == 1 ? items[0].Hint : null);
            }
            // words and quoted identifiers
            if (t.Kind == TokKind.Word)
            {
                switch (t.Upper)
                {
                    case "NULL": pos++; return new Expr("NULL");
                    case "CASE": return ParseCase();
                    case "EXISTS":
                        pos++;
                        return new Expr("EXISTS " + ParsePrimary().Text);
                    case "CAST":
                    {
                        pos++;
                        Expect("(");
                        Expr value = ParseExpr();
                        Expect("AS");
                        string type = ParseTypeName();
                        Expect(")");
                        return new Expr("tsql_convert('" + type + "', " + value.Text + ")", type);
                    }
                    case "CONVERT":
                    {
                        pos++;
                        Expect("(");
                        string type = ParseTypeName();
                        Expect(",");
                        Expr value = ParseExpr();
                        string style = "";
                        if (At(",")) { pos++; style = ", " + ParseExpr().Text; }
                        Expect(")");
                        return new Expr("tsql_convert('" + type + "', " + value.Text + style + ")", type);
                    }
                }
                if (Peek(1) != null && Peek(1).Is("("))
                    return ParseCall();
                if (Keywords.Contains(t.Text) && t.Upper != "RIGHT") throw Syntax();
            }
            if (t.Kind != TokKind.Word && t.Kind != TokKind.QuotedId) throw Syntax();
            return Chain();
        }

        /// <summary>Clauses inside parentheses (a subquery, an OVER clause), up to and with the ')'.</summary>
        private string Nested()
        {
            var sb = new StringBuilder();
            bool saved = inTopSelectList;
            inTopSelectList = false;
            selectDepth++;
            Clauses(sb, false);
            Expect(")");
            inTopSelectList = saved;
            return sb.ToString().Trim();
        }

        /// <summary>An identifier chain a.b.c, with a leading dbo. dropped.</summary>
        private Expr Chain()
        {
            var parts = new List<string>();
            while (true)
            {
                Token p = Cur;
                if (p.Is("*")) { parts.Add("*"); pos++; break; }
                if (p.Kind != TokKind.Word && p.Kind != TokKind.QuotedId) throw Syntax();
                parts.Add(p.Kind == TokKind.QuotedId ? QuoteId(p.Text, true) : QuoteId(p.Text, false));
                pos++;
                if (At(".")) { pos++; continue; }
                break;
            }
            if (parts.Count > 1 && parts[0].Trim('"').Equals("dbo", StringComparison.OrdinalIgnoreCase)) parts.RemoveAt(0);
            return new Expr(string.Join(".", parts), null, parts[parts.Count - 1] != "*");
        }

        private Expr ParseCall()
        {
            Token name = Cur;
            pos += 2;   // name (
            Function f;
            Functions.TryGetValue(name.Text, out f);
            var args = new List<string>();
            string firstHint = null;
            if (f != null && f.DatePartFirst)
            {
                args.Add(Literal(DatePart(Cur.Kind == TokKind.String ? Cur.Text : Cur.Upper)));
                pos++;
                if (!At(")")) Expect(",");
            }
            if (At("*")) { pos++; args.Add("*"); }
            while (!At(")"))
            {
                Expr a = ParseExpr();
                if (args.Count == 0) firstHint = a.Hint;
                args.Add(a.Text);
                if (!At(")")) Expect(",");
            }
            pos++;
            // A function not in the table goes out under its own name in lower case. A T-SQL
            // function that SQLite lacks, such as LEN, therefore fails when SQLite prepares the
            // statement.
            string text = f != null ? f.Emit(args) : name.Text.ToLowerInvariant() + "(" + string.Join(", ", args) + ")";
            string hint = f != null ? f.Type : null;
            // ISNULL is hinted with the first argument's type, but ifnull does not convert the
            // second argument to it inside the statement. In a WHERE or join condition, ISNULL(@v,
            // 'abcdef') with @v varchar(2) compares the full text, where SQL Server would use
            // 'ab'.
            if (name.Upper == "ISNULL") hint = firstHint;
            if (At("OVER"))
            {
                pos++;
                Expect("(");
                text += " OVER (" + Nested() + ")";
            }
            return new Expr(text, hint);
        }

        private Expr ParseCase()
        {
            pos++;
            var sb = new StringBuilder("CASE");
            if (!At("WHEN")) sb.Append(' ').Append(ParseExpr().Text);
            string hint = null;
            while (At("WHEN"))
            {
                pos++;
                sb.Append(" WHEN ").Append(ParseExpr().Text);
                Expect("THEN");
                Expr then = ParseExpr();
                hint = hint ?? then.Hint;
                sb.Append(" THEN ").Append(then.Text);
            }
            if (At("ELSE")) { pos++; sb.Append(" ELSE ").Append(ParseExpr().Text); }
            Expect("END");
            return new Expr(sb.Append(" END").ToString(), hint);
        }

        /// <summary>Reads a type such as varchar(50), decimal(18, 2), nvarchar(max).</summary>
        private string ParseTypeName()
        {
            if (Cur == null || (Cur.Kind != TokKind.Word && Cur.Kind != TokKind.QuotedId)) throw Syntax();
            string type = Cur.Text.ToLowerInvariant();
            pos++;
            if (At("("))
            {
                var args = new List<string>();
                pos++;
                while (!At(")")) { if (!At(",")) args.Add(Cur.Text.ToLowerInvariant()); pos++; }
                pos++;
                type += "(" + string.Join(",", args) + ")";
            }
            return type;
        }

        private string Variable(string name)
        {
            string v = name.ToLowerInvariant();
            if (!result.Vars.Contains(v)) result.Vars.Add(v);
            return v;
        }

        public static string Literal(string s) { return "'" + s.Replace("'", "''") + "'"; }

        // A date written as text and compared with a datetime value is compared as that date, as T-SQL converts it
        private static string DateText(Expr value, Expr other)
        {
            bool date = value.Text.Length >= 10 && value.Text.Length <= 25 && value.Text[0] == '\''
                && DateTime.TryParseExact(value.Text.Trim('\''), new[] { "yyyy-MM-dd", "yyyy-M-d", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.fff" },
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
            return date && other.Text[0] != '\'' ? "tsql_datelit(" + other.Text + ", " + value.Text + ")" : value.Text;
        }

        public static string QuoteId(string name, bool always)
        {
            bool plain = name.Length > 0 && (char.IsLetter(name[0]) || name[0] == '_') && name.All(ch => char.IsLetterOrDigit(ch) || ch == '_');
            if (!always && plain && !SqliteReserved.Contains(name) && !Keywords.Contains(name)) return name;
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        public static string DatePart(string word)
        {
            // Only day is accepted here, whereas SQL Server also takes month, year, hour and the
            // other parts, with abbreviations such as dd.
            if (word.Equals("day", StringComparison.OrdinalIgnoreCase)) return "day";   // DATEADD(day, …), the only part sent
            throw new TSqlException(155, "'" + word + "' is not a recognized datepart option.");
        }
    }
}
