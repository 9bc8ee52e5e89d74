/*
 * Turns T-SQL statement text into SQLite statement text. Rewriter.Sql runs the steps in order:
 * Lexer.Lex cuts the text into tokens, and Names rewrites variables, system variables, multi-part
 * names, hints and inline table functions on that flat list. Lexer.Tree then nests parenthesised
 * groups and CASE ... END into Grp nodes, Pass rewrites function calls, TOP, select lists and + on
 * that tree, and Lexer.Emit turns the tree back into text. Along the way a Rewriter reads the
 * session's variable values, table variables, schema names and function files. It collects in Vars
 * the variable names the output refers to, sets UsesSysDb when the statement reads the database
 * list, and marks in CharCols the items of the first top-level select list that are casts to a
 * character type.
 */
using System.Text;

namespace SqlServer;

enum TK { Word, QId, Str, Num, Var, Op }

class Tok
{
    public TK K; public string T;
    public Tok(TK k, string t) { K = k; T = t; }
    public bool Is(string w) => K == TK.Word && T.Equals(w, StringComparison.OrdinalIgnoreCase);
    public bool IsOp(string o) => K == TK.Op && T == o;
    public bool IsName => K == TK.Word || K == TK.QId;
    public string U => T.ToUpperInvariant();
    public override string ToString() => K switch
    {
        TK.QId => "\"" + T.Replace("\"", "\"\"") + "\"",
        TK.Str => "'" + T.Replace("'", "''") + "'",
        _ => T
    };
}

// Parenthesised group (Case=false) or CASE ... END (Case=true, keywords included).
class Grp { public bool Case; public List<object> It = new(); }

static class Lexer
{
    static bool WordCh(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$' || c == '@';
    public static List<Tok> Lex(string s)
    {
        var r = new List<Tok>(); int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && s[i + 1] == '*')
            {
                int depth = 0;
                do
                {
                    if (i + 1 < n && s[i] == '/' && s[i + 1] == '*') { depth++; i += 2; }
                    else if (i + 1 < n && s[i] == '*' && s[i + 1] == '/') { depth--; i += 2; }
                    else i++;
                } while (i < n && depth > 0);
                continue;
            }
            if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
            if (c == '\'' || c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : c; var sb = new StringBuilder(); i++;
                while (i < n)
                {
                    if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; }
                    sb.Append(s[i++]);
                }
                r.Add(new Tok(c == '\'' ? TK.Str : TK.QId, sb.ToString()));
                continue;
            }
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
            {
                int st = i;
                if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
                {
                    i += 2; while (i < n && Uri.IsHexDigit(s[i])) i++;
                    var hex = s[(st + 2)..i]; r.Add(new Tok(TK.Num, hex.Length == 0 ? "X''" : "X'" + (hex.Length % 2 == 1 ? "0" : "") + hex + "'"));
                    continue;
                }
                while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '+' || s[i + 1] == '-') && i + 2 < n && char.IsDigit(s[i + 2]))))
                { i += 2; while (i < n && char.IsDigit(s[i])) i++; }
                r.Add(new Tok(TK.Num, s[st..i])); continue;
            }
            if (c == '@')
            {
                int st = i; i++; if (i < n && s[i] == '@') i++;
                while (i < n && WordCh(s[i])) i++;
                r.Add(new Tok(TK.Var, s[st..i])); continue;
            }
            if (char.IsLetter(c) || c == '_' || c == '#')
            {
                int st = i; while (i < n && WordCh(s[i])) i++;
                r.Add(new Tok(TK.Word, s[st..i])); continue;
            }
            if (i + 1 < n)
            {
                var two = s.Substring(i, 2);
                if (two is "<=" or ">=" or "<>" or "!=" or "!<" or "!>" or "::" or "||" or "+=" or "-=" or "*=" or "/=")
                { r.Add(new Tok(TK.Op, two)); i += 2; continue; }
            }
            r.Add(new Tok(TK.Op, c.ToString())); i++;
        }
        return r;
    }

    public static string Emit(IEnumerable<object> items)
    {
        var sb = new StringBuilder(); Tok prev = null;
        void Add(string s, bool tight) { if (sb.Length > 0 && !tight) sb.Append(' '); sb.Append(s); }
        void Walk(IEnumerable<object> its)
        {
            foreach (var it in its)
            {
                if (it is Tok t) { Add(t.ToString(), t.IsOp(".") || (prev != null && prev.IsOp("."))); prev = t; }
                else if (it is Grp g)
                {
                    if (g.Case) Walk(g.It);
                    else { Add("(", false); prev = null; Walk(g.It); sb.Append(')'); prev = new Tok(TK.Op, ")"); }
                }
            }
        }
        Walk(items);
        return sb.ToString();
    }

    public static List<object> Tree(List<Tok> t)
    {
        int i = 0; return Build(t, ref i, null);
    }
    static List<object> Build(List<Tok> t, ref int i, Grp owner)
    {
        var r = owner?.It ?? new List<object>();
        while (i < t.Count)
        {
            var x = t[i++];
            if (x.IsOp("(")) { var g = new Grp(); Build(t, ref i, g); r.Add(g); }
            else if (x.IsOp(")") && owner != null && !owner.Case) return r;
            else if (x.Is("CASE")) { var g = new Grp { Case = true }; g.It.Add(x); Build(t, ref i, g); r.Add(g); }
            else if (x.Is("END") && owner != null && owner.Case) { r.Add(x); return r; }
            else r.Add(x);
        }
        return r;
    }
}

// T-SQL statement text -> SQLite statement text.
class Rewriter
{
    readonly Session s;
    public HashSet<string> Vars = new();
    public bool UsesSysDb;
    public HashSet<int> CharCols = new(); // result columns that are a CAST/CONVERT to a character type
    public Rewriter(Session s) { this.s = s; }

    static readonly HashSet<string> KW = new(StringComparer.OrdinalIgnoreCase) {
        "SELECT","FROM","WHERE","AND","OR","NOT","AS","ON","IN","IS","LIKE","BETWEEN","THEN","WHEN","ELSE","END","CASE",
        "JOIN","INNER","OUTER","LEFT","RIGHT","FULL","CROSS","GROUP","BY","ORDER","HAVING","UNION","ALL","EXCEPT","INTERSECT",
        "DISTINCT","TOP","INTO","VALUES","SET","UPDATE","INSERT","DELETE","ASC","DESC","EXISTS","ESCAPE","COLLATE","LIMIT",
        "OFFSET","WITH","OVER","PARTITION","DEFAULT","OUTPUT","RETURN","IF","BEGIN","DECLARE","EXEC","EXECUTE","PRINT",
        "CREATE","TABLE","DROP","PRIMARY","KEY","REFERENCES","CONSTRAINT","UNIQUE","CHECK","FOREIGN","APPLY","USING","MERGE","MATCHED"};
    static readonly HashSet<string> Hints = new(StringComparer.OrdinalIgnoreCase) { "NOLOCK", "ROWLOCK", "UPDLOCK", "HOLDLOCK", "READPAST", "READUNCOMMITTED", "TABLOCK", "TABLOCKX", "PAGLOCK", "XLOCK", "NOWAIT", "INDEX", "FORCESEEK", "SERIALIZABLE", "REPEATABLEREAD", "READCOMMITTED" };
    static readonly HashSet<string> GeoMethods = new(StringComparer.OrdinalIgnoreCase) { "STX", "STY", "Z", "M", "STAsText", "STSrid", "ToString", "Lat", "Long" };

    public string Sql(List<Tok> toks, bool topSelect = true)
    {
        var flat = Names(toks);
        var tree = Lexer.Tree(flat);
        Pass(tree, topSelect);
        return Lexer.Emit(tree);
    }

    static Tok W(string w) => new(TK.Word, w);
    static Tok O(string o) => new(TK.Op, o);
    static Tok NamePart(Tok p) => p.K == TK.QId || p.T.StartsWith('#') ? new Tok(TK.QId, p.T) : p;

    // Flat pass: names, variables, system variables, geometry, hints.
    public List<Tok> Names(List<Tok> t)
    {
        var r = new List<Tok>();
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i];
            if (x.K == TK.Var)
            {
                var u = x.U;
                if (u.StartsWith("@@"))
                {
                    switch (u)
                    {
                        case "@@DBTS": r.AddRange(new[] { O("("), W("SELECT"), W("v"), W("FROM"), W("main"), O("."), W("__dbts"), O(")") }); break;
                        case "@@IDENTITY": r.AddRange(new[] { W("last_insert_rowid"), O("("), O(")") }); break;
                        // Every connection sees the same @@SPID, unlike SQL Server, where it is
                        // the id of the caller's own session.
                        case "@@SPID": r.Add(new Tok(TK.Num, "51")); break;
                        // @@VERSION, @@SERVERNAME and @@SERVICENAME are fixed strings here, not
                        // the version and name of a running server.
                        case "@@VERSION": r.Add(new Tok(TK.Str, "Microsoft SQL Server 2019 (stand-in)")); break;
                        case "@@SERVERNAME": case "@@SERVICENAME": r.Add(new Tok(TK.Str, "SQLSTANDIN")); break;
                        default: { var v = "@__" + u[2..].ToLowerInvariant(); Vars.Add(v); r.Add(new Tok(TK.Var, v)); break; }
                    }
                }
                else { var v = x.T.ToLowerInvariant(); if (s.TableVars.Contains(v)) r.Add(new Tok(TK.QId, v)); else { Vars.Add(v); r.Add(new Tok(TK.Var, v)); } }
                continue;
            }
            // A WITH (...) group whose first word is a known table hint is dropped whole, so hints
            // such as NOLOCK or UPDLOCK change no locking or reading behaviour here, unlike SQL
            // Server.
            if (x.Is("WITH") && i + 2 < t.Count && t[i + 1].IsOp("(") && Hints.Contains(t[i + 2].T))
            {
                int d = 0; i++;
                for (; i < t.Count; i++) { if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")") && --d == 0) break; }
                continue;
            }
            if ((x.Is("geometry") || x.Is("geography")) && i + 2 < t.Count && t[i + 1].IsOp("::"))
            {
                r.Add(W(t[i + 2].Is("Point") ? "gpoint" : "geomfromtext")); i += 2; continue;
            }
            if (!x.IsName) { r.Add(x); continue; }
            // name chain a.b.c / a..c
            var parts = new List<Tok> { x }; int j = i + 1;
            while (j < t.Count && t[j].IsOp("."))
            {
                if (j + 1 < t.Count && t[j + 1].IsName) { parts.Add(t[j + 1]); j += 2; }
                else if (j + 1 < t.Count && t[j + 1].IsOp(".")) { parts.Add(null); j += 1; }
                else break;
            }
            if (parts[^1] == null) { parts.RemoveAt(parts.Count - 1); j--; }
            i = j - 1;
            // inline table-valued function: FROM/JOIN f(args) -> (its SELECT, the arguments in place of its parameters)
            if (r.Count > 0 && (r[^1].Is("FROM") || r[^1].Is("JOIN")) && j < t.Count && t[j].IsOp("(") && parts[^1] != null
                && s.Srv.FuncFile(parts[^1].T) is string tvf && Inline(tvf, t, ref i) is List<Tok> body)
            { r.Add(O("(")); r.AddRange(Names(body)); r.Add(O(")")); continue; }
            if (parts.Count == 1)
            {
                if (x.Is("CURRENT_TIMESTAMP")) { r.AddRange(new[] { W("getdate"), O("("), O(")") }); continue; }
                if (x.Is("SYSTEM_USER") || x.Is("SESSION_USER") || x.Is("CURRENT_USER")) { r.AddRange(new[] { W("suser_sname"), O("("), O(")") }); continue; }
                r.Add(NamePart(x)); continue;
            }
            var last = parts[^1];
            if (last != null && GeoMethods.Contains(last.T) && parts[^2] != null && parts[^2].T.Contains("geom", StringComparison.OrdinalIgnoreCase))
            {
                var fn = last.U switch { "STX" or "LONG" => "stx", "STY" or "LAT" => "sty", "Z" => "gz", "M" => "gm", "STSRID" => "gsrid", _ => "" };
                if (fn != "") r.AddRange(new[] { W(fn), O("(") });
                for (int k = 0; k < parts.Count - 1; k++) { if (k > 0) r.Add(O(".")); r.Add(NamePart(parts[k])); }
                if (fn != "") r.Add(O(")"));
                if (i + 2 < t.Count && t[i + 1].IsOp("(") && t[i + 2].IsOp(")")) i += 2;
                continue;
            }
            if (parts.Count >= 3 && (parts[^2] == null || parts[^2].Is("dbo") || parts[^2].K == TK.QId && parts[^2].T.Equals("dbo", StringComparison.OrdinalIgnoreCase) || parts[^2].T.Equals("sys", StringComparison.OrdinalIgnoreCase)))
            {
                var db = parts[^3]?.T;
                if (last.T.Equals("sysdatabases", StringComparison.OrdinalIgnoreCase) || last.T.Equals("databases", StringComparison.OrdinalIgnoreCase) && parts[^2] != null && parts[^2].T.Equals("sys", StringComparison.OrdinalIgnoreCase))
                { UsesSysDb = true; r.Add(W("__sysdatabases")); continue; }
                var alias = db == null ? null : s.SchemaFor(db, last.T);
                if (alias != null) { r.Add(new Tok(TK.QId, alias)); r.Add(O(".")); }
                r.Add(NamePart(last)); continue;
            }
            if (parts.Count == 2 && parts[0] != null && (parts[0].T.Equals("dbo", StringComparison.OrdinalIgnoreCase)))
            { r.Add(NamePart(last)); continue; }
            if (parts.Count == 2 && parts[0] != null && parts[0].T.Equals("sys", StringComparison.OrdinalIgnoreCase) && (last.Is("sysdatabases") || last.Is("databases") || last.K == TK.QId))
            { UsesSysDb = true; r.Add(W("__sysdatabases")); continue; }
            // INFORMATION_SCHEMA.COLUMNS: the columns of this database's tables, DATA_TYPE without its length.
            if (parts.Count == 2 && parts[0] != null && parts[0].T.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) && last.Is("COLUMNS"))
            { r.AddRange(Lexer.Lex("(SELECT m.name AS TABLE_NAME, p.name AS COLUMN_NAME, lower(CASE WHEN instr(p.type, '(') > 0 THEN substr(p.type, 1, instr(p.type, '(') - 1) ELSE p.type END) AS DATA_TYPE FROM main.sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table')")); continue; }
            for (int k = 0; k < parts.Count; k++) { if (k > 0) r.Add(O(".")); r.Add(parts[k] == null ? W("main") : NamePart(parts[k])); }
        }
        return r;
    }

    // The SELECT of functions/<name>.sql when it is "CREATE FUNCTION name(@p type, ...) RETURNS TABLE AS RETURN (SELECT ...)",
    // with the call's arguments (t from i + 1: "(args)", i ends on its ")") in place of the parameters; else null.
    static List<Tok> Inline(string file, List<Tok> t, ref int i)
    {
        var f = Lexer.Lex(File.ReadAllText(file));
        int rt = f.FindIndex(x => x.Is("RETURNS"));
        if (rt < 0 || rt + 1 >= f.Count || !f[rt + 1].Is("TABLE")) return null;
        var ps = f.Take(rt).Where(x => x.K == TK.Var).Select(x => x.T).ToList();
        var body = f.Skip(f.FindIndex(rt, x => x.Is("AS")) + 1).ToList();
        if (body.Count > 0 && body[0].Is("RETURN")) body.RemoveAt(0);
        while (body.Count > 0 && body[^1].IsOp(";")) body.RemoveAt(body.Count - 1);
        if (body.Count > 1 && body[0].IsOp("(") && body[^1].IsOp(")")) body = body.GetRange(1, body.Count - 2);
        var args = new List<List<Tok>> { new() }; int d = 0, k = i + 2;
        for (; k < t.Count; k++)
        {
            if (t[k].IsOp("(")) d++; else if (t[k].IsOp(")") && d-- == 0) break;
            if (d == 0 && t[k].IsOp(",")) args.Add(new()); else args[^1].Add(t[k]);
        }
        i = k;
        var r = new List<Tok>();
        foreach (var x in body)
        {
            int p = x.K == TK.Var ? ps.FindIndex(n => n.Equals(x.T, StringComparison.OrdinalIgnoreCase)) : -1;
            if (p < 0 || p >= args.Count) { r.Add(x); continue; }
            r.Add(O("(")); r.AddRange(args[p]); r.Add(O(")"));
        }
        return r;
    }

    static readonly Dictionary<string, string> Rename = new(StringComparer.OrdinalIgnoreCase)
    {
        ["ISNULL"] = "ifnull", ["LEFT"] = "tleft", ["RIGHT"] = "tright", ["SCOPE_IDENTITY"] = "last_insert_rowid",
        ["CAST"] = "tcast", ["TRY_CAST"] = "tcast", ["CONVERT"] = "tcast", ["TRY_CONVERT"] = "tcast", ["CEILING"] = "ceiling",
        ["NCHAR"] = "char", ["DATALENGTH"] = "datalength", ["GETUTCDATE"] = "getutcdate", ["SYSDATETIME"] = "getdate", ["IIF"] = "iif",
    };

    static bool IsKw(object o) => o is Tok t && t.K == TK.Word && KW.Contains(t.T);

    void Pass(List<object> seq, bool top)
    {
        for (int i = 0; i < seq.Count; i++)
        {
            if (seq[i] is not Grp g) continue;
            Pass(g.It, false);
            // CASE @bit WHEN 'true' / 'false': the string converts to bit, as in T-SQL
            if (g.Case && g.It.Count > 3 && g.It[1] is Tok cv && cv.K == TK.Var && s.Peek(cv.T) is long)
                for (int k = 2; k + 1 < g.It.Count; k++)
                    if (g.It[k] is Tok wk && wk.Is("WHEN") && g.It[k + 1] is Tok bs && bs.K == TK.Str && (bs.T.Equals("true", StringComparison.OrdinalIgnoreCase) || bs.T.Equals("false", StringComparison.OrdinalIgnoreCase)))
                        g.It[k + 1] = new Tok(TK.Num, bs.T.Equals("true", StringComparison.OrdinalIgnoreCase) ? "1" : "0");
            // CASE @text WHEN 4: the string converts to the number, as in T-SQL
            if (g.Case && g.It.Count > 3 && g.It[1] is Tok nv && nv.K == TK.Var && s.Peek(nv.T) is string
                && g.It.Where((o, k) => k > 0 && g.It[k - 1] is Tok wn && wn.Is("WHEN")).Any(o => o is Tok wv && wv.K == TK.Num))
                g.It[1] = Numeric(nv);
            if (g.Case || i == 0 || seq[i - 1] is not Tok f || f.K != TK.Word) continue;
            var fu = f.U;
            if (fu is "CAST" or "TRY_CAST")
            {
                int a = g.It.FindLastIndex(o => o is Tok t && t.Is("AS"));
                if (a > 0) { var ty = Lexer.Emit(g.It.Skip(a + 1)).Replace(" ", ""); g.It.RemoveRange(a, g.It.Count - a); g.It.Add(O(",")); g.It.Add(new Tok(TK.Str, ty)); }
            }
            else if (fu is "CONVERT" or "TRY_CONVERT")
            {
                var parts = Split(g.It);
                if (parts.Count >= 2)
                {
                    var n = new List<object>(parts[1]) { O(","), new Tok(TK.Str, Lexer.Emit(parts[0]).Replace(" ", "")) };
                    if (parts.Count > 2) { n.Add(O(",")); n.AddRange(parts[2]); }
                    g.It = n;
                }
            }
            else if (fu is "DATEADD" or "DATEDIFF" or "DATEPART" or "DATENAME" or "DATEDIFF_BIG" or "DATETRUNC" && g.It.Count > 0 && g.It[0] is Tok p && p.K == TK.Word)
                g.It[0] = new Tok(TK.Str, p.T.ToLowerInvariant());
            else if (fu is "YEAR" or "MONTH" or "DAY")
            {
                // an int with INTEGER affinity, so that a string compared with it is converted as in T-SQL ('20'+'26' = YEAR(...))
                var w = new Grp(); w.It.AddRange(new object[] { W(fu.ToLowerInvariant()), g, W("AS"), W("INTEGER") });
                seq[i - 1] = W("CAST"); seq[i] = w; continue;
            }
            if (Rename.TryGetValue(f.T, out var nn)) seq[i - 1] = W(nn);
        }
        // @text = 4, 4 = @text: the string converts to the number, as in T-SQL
        for (int i = 0; i < seq.Count; i++)
            if (seq[i] is Tok v && v.K == TK.Var && s.Peek(v.T) is string
                && (i + 2 < seq.Count && Compare(seq[i + 1]) && seq[i + 2] is Tok n1 && n1.K == TK.Num || i >= 2 && Compare(seq[i - 1]) && seq[i - 2] is Tok n2 && n2.K == TK.Num))
                seq[i] = Numeric(v);
        ValuesAlias(seq);
        Top(seq);
        SelectList(seq, top);
        Plus(seq);
    }

    static bool Compare(object o) => o is Tok t && t.K == TK.Op && t.T is "=" or "<>" or "!=" or "<" or ">" or "<=" or ">=";
    static Grp Numeric(Tok v) { var g = new Grp(); var c = new Grp(); c.It.AddRange(new object[] { v, W("AS"), W("NUMERIC") }); g.It.Add(W("CAST")); g.It.Add(c); return g; }

    // (VALUES (..),(..)) v (a, b)  ->  (SELECT column1 AS a, column2 AS b FROM (VALUES ...)) v
    static void ValuesAlias(List<object> seq)
    {
        for (int i = 0; i + 2 < seq.Count; i++)
        {
            if (seq[i] is not Grp g || g.Case || g.It.Count == 0 || g.It[0] is not Tok v || !v.Is("VALUES")) continue;
            int a = i + 1; if (seq[a] is Tok asw && asw.Is("AS")) a++;
            if (a + 1 >= seq.Count || seq[a] is not Tok al || !al.IsName || seq[a + 1] is not Grp names || names.Case) continue;
            var inner = new Grp(); inner.It.AddRange(g.It);
            var sel = new List<object> { W("SELECT") }; int k = 1;
            foreach (var n in Split(names.It)) { if (k > 1) sel.Add(O(",")); sel.Add(W("column" + k++)); sel.Add(W("AS")); sel.Add(new Tok(TK.QId, ((Tok)n[0]).T)); }
            sel.Add(W("FROM")); sel.Add(inner);
            g.It = sel; seq.RemoveAt(a + 1);
        }
    }

    static List<List<object>> Split(List<object> it)
    {
        var r = new List<List<object>> { new() };
        foreach (var o in it) { if (o is Tok t && t.IsOp(",")) r.Add(new()); else r[^1].Add(o); }
        return r;
    }

    static readonly HashSet<string> SetOps = new(StringComparer.OrdinalIgnoreCase) { "UNION", "EXCEPT", "INTERSECT" };

    void Top(List<object> seq)
    {
        for (int i = 0; i < seq.Count; i++)
        {
            if (seq[i] is not Tok st || !st.Is("SELECT")) continue;
            int j = i + 1;
            if (j < seq.Count && seq[j] is Tok d && (d.Is("DISTINCT") || d.Is("ALL"))) j++;
            if (j + 1 >= seq.Count || seq[j] is not Tok tp || !tp.Is("TOP")) continue;
            var n = seq[j + 1]; int cut = 2;
            // TOP n PERCENT is removed without adding a LIMIT, so every row comes back, unlike SQL
            // Server, which returns only that share of the rows.
            if (j + 2 < seq.Count && seq[j + 2] is Tok pc && pc.Is("PERCENT")) { seq.RemoveRange(j, 3); continue; }
            // WITH TIES is dropped and only LIMIT n applies, so rows that tie with the last
            // returned row are cut off, unlike SQL Server, which includes them.
            if (j + 3 < seq.Count && seq[j + 2] is Tok w && w.Is("WITH") && seq[j + 3] is Tok ties && ties.Is("TIES")) cut = 4;
            seq.RemoveRange(j, cut);
            int k = j;
            while (k < seq.Count && !(seq[k] is Tok e && (SetOps.Contains(e.T) && e.K == TK.Word || e.IsOp(";")))) k++;
            var lim = new List<object> { W("LIMIT"), n };
            if (k < seq.Count && seq[k] is Tok so && SetOps.Contains(so.T))
            {
                var g = new Grp(); g.It.AddRange(seq.GetRange(i, k - i)); g.It.AddRange(lim);
                seq.RemoveRange(i, k - i); seq.InsertRange(i, new object[] { W("SELECT"), O("*"), W("FROM"), g });
            }
            else seq.InsertRange(k, lim);
        }
    }

    static readonly HashSet<string> ListEnd = new(StringComparer.OrdinalIgnoreCase) { "FROM", "INTO", "WHERE", "GROUP", "ORDER", "HAVING", "UNION", "EXCEPT", "INTERSECT", "LIMIT" };
    int noname;

    void SelectList(List<object> seq, bool top)
    {
        bool first = true;
        for (int i = 0; i < seq.Count; i++)
        {
            if (seq[i] is not Tok st || !st.Is("SELECT")) continue;
            int a = i + 1;
            if (a < seq.Count && seq[a] is Tok d && (d.Is("DISTINCT") || d.Is("ALL"))) a++;
            int b = a;
            while (b < seq.Count && !(seq[b] is Tok e && (e.K == TK.Word && ListEnd.Contains(e.T) || e.IsOp(";")))) b++;
            var items = Split(seq.GetRange(a, b - a));
            bool name = top && first; first = false;
            if (name && !items.Any(x => x.Count > 0 && x[^1] is Tok xs && xs.IsOp("*")))
                for (int k = 0; k < items.Count; k++)
                    if (items[k].Count >= 2 && items[k][0] is Tok fc && fc.Is("tcast") && items[k][1] is Grp cg && Split(cg.It) is var ps && ps.Count >= 2
                        && ps[1] is [Tok ct] && ct.K == TK.Str && ct.T.ToLowerInvariant().TrimStart('n') is var ty && (ty.StartsWith("varchar") || ty.StartsWith("char")))
                        CharCols.Add(k);
            var outp = new List<object>();
            foreach (var it in items)
            {
                var item = it;
                if (item.Count >= 3 && item[0] is Tok n0 && (n0.K == TK.QId || n0.K == TK.Word && !KW.Contains(n0.T) || n0.K == TK.Var) && item[1] is Tok eq && eq.IsOp("="))
                    item = item.Skip(2).Append(W("AS")).Append(new Tok(TK.QId, n0.T)).ToList();
                else if (name) item = Named(item);
                if (outp.Count > 0) outp.Add(O(","));
                outp.AddRange(item);
            }
            seq.RemoveRange(a, b - a); seq.InsertRange(a, outp);
            i = a + outp.Count - 1;
        }
    }

    List<object> Named(List<object> item)
    {
        if (item.Count == 0) return item;
        if (item[^1] is Tok l && l.IsOp("*")) return item;
        if (item.Count >= 2 && item[^2] is Tok a && a.Is("AS")) return item;
        if (item.Count >= 2 && item[^1] is Tok al && (al.K == TK.QId || al.K == TK.Word && !KW.Contains(al.T) || al.K == TK.Str)
            && !(item[^2] is Tok p && (p.K == TK.Op)) && !(item[^2] is Tok p2 && IsKw(p2))) return item;
        bool chain = true;
        for (int k = 0; k < item.Count; k++)
            if (!(item[k] is Tok t && (k % 2 == 0 ? t.IsName && !(t.K == TK.Word && KW.Contains(t.T)) : t.IsOp(".")))) { chain = false; break; }
        var r = new List<object>(item) { W("AS") };
        // A select item with no alias gets a generated __noname name, whereas SQL Server sends
        // such a column with an empty name.
        r.Add(new Tok(TK.QId, chain && item.Count % 2 == 1 ? ((Tok)item[^1]).T : "__noname" + noname++));
        return r;
    }

    static readonly HashSet<string> BoundOps = new() { ",", "=", "<", ">", "<=", ">=", "<>", "!=", "!<", "!>", ";" };
    static bool Bound(object o) => o is Tok t && (t.K == TK.Op && BoundOps.Contains(t.T) || t.K == TK.Word && KW.Contains(t.T));

    void Plus(List<object> seq)
    {
        int i = 0;
        var outp = new List<object>();
        while (i < seq.Count)
        {
            if (Bound(seq[i])) { outp.Add(seq[i++]); continue; }
            int st = i; while (i < seq.Count && !Bound(seq[i])) i++;
            var seg = seq.GetRange(st, i - st);
            outp.AddRange(seg.Any(o => o is Tok t && t.IsOp("+")) ? Fold(seg) : seg);
        }
        seq.Clear(); seq.AddRange(outp);
    }

    static List<object> Fold(List<object> seg)
    {
        var terms = new List<List<object>> { new() }; var ops = new List<string>();
        foreach (var o in seg)
        {
            if (o is Tok t && (t.IsOp("+") || t.IsOp("-")) && terms[^1].Count > 0 && !(terms[^1][^1] is Tok p && p.K == TK.Op && p.T is "*" or "/" or "%" or "+" or "-" or "." or "~"))
            { ops.Add(t.T); terms.Add(new()); }
            else terms[^1].Add(o);
        }
        if (!ops.Contains("+")) return seg;
        var acc = terms[0];
        for (int k = 0; k < ops.Count; k++)
        {
            if (ops[k] == "+")
            {
                var g = new Grp(); g.It.AddRange(acc); g.It.Add(O(",")); g.It.AddRange(terms[k + 1]);
                acc = new List<object> { W("tplus"), g };
            }
            else { acc = new List<object>(acc) { O("-") }; acc.AddRange(terms[k + 1]); }
        }
        return acc;
    }
}
