using System.Data;
using Microsoft.Data.Sqlite;

namespace SqlServer;

// Databases, logins and which databases each login may open (kept in DIR/master.db).
class Server
{
    public string Dir, Root;
    readonly object lk = new();
    readonly Dictionary<string, (string name, int id)> dbs = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, string> logins = new(StringComparer.OrdinalIgnoreCase);
    readonly HashSet<string> users = new(StringComparer.OrdinalIgnoreCase);
    public Server(string dir, string root) { Dir = dir; Root = root; }
    public string DbPath(string db) => Path.Combine(Dir, Canon(db) + ".db");
    public string Canon(string db) { lock (lk) return dbs.TryGetValue(db, out var d) ? d.name : db; }
    SqliteConnection Master() { var c = new SqliteConnection($"Data Source={Path.Combine(Dir, "master.db")};Pooling=False"); c.Open(); return c; }
    static void X(SqliteConnection c, string sql, params object[] a)
    {
        using var cmd = c.CreateCommand(); cmd.CommandText = sql;
        for (int i = 0; i < a.Length; i++) cmd.Parameters.AddWithValue("$" + i, a[i] ?? DBNull.Value);
        cmd.ExecuteNonQuery();
    }

    // Returns true when the folder was new.
    public bool Init()
    {
        Directory.CreateDirectory(Dir);
        bool fresh = !File.Exists(Path.Combine(Dir, "master.db"));
        using var c = Master();
        if (fresh)
        {
            X(c, "PRAGMA journal_mode=WAL; CREATE TABLE __databases(name TEXT PRIMARY KEY COLLATE NOCASE, dbid INTEGER); CREATE TABLE __logins(name TEXT PRIMARY KEY COLLATE NOCASE, password TEXT); CREATE TABLE __users(login TEXT COLLATE NOCASE, db TEXT COLLATE NOCASE); CREATE TABLE __dbts(v INTEGER); INSERT INTO __dbts VALUES (2000);");
            int id = 1; foreach (var n in new[] { "master", "tempdb", "model", "msdb" }) X(c, "INSERT INTO __databases VALUES ($0,$1)", n, id++);
        }
        using var cmd = c.CreateCommand();
        cmd.CommandText = "SELECT name, dbid FROM __databases"; using (var r = cmd.ExecuteReader()) while (r.Read()) dbs[r.GetString(0)] = (r.GetString(0), r.GetInt32(1));
        cmd.CommandText = "SELECT name, password FROM __logins"; using (var r = cmd.ExecuteReader()) while (r.Read()) logins[r.GetString(0)] = r.GetString(1);
        cmd.CommandText = "SELECT login, db FROM __users"; using (var r = cmd.ExecuteReader()) while (r.Read()) users.Add(r.GetString(0) + "\n" + r.GetString(1));
        return fresh;
    }

    public bool DbExists(string db) { lock (lk) return dbs.ContainsKey(db); }
    public long? DbId(string db) { lock (lk) return dbs.TryGetValue(db ?? "", out var d) ? d.id : null; }
    public string DbName(int id) { lock (lk) return dbs.Values.FirstOrDefault(d => d.id == id).name; }
    public List<(string name, int id)> Dbs() { lock (lk) return dbs.Values.OrderBy(d => d.id).ToList(); }
    public bool CheckLogin(string name, string pwd) { lock (lk) return logins.TryGetValue(name, out var p) && p == pwd; }
    public bool HasAccess(string login, string db)
    {
        if (login == null) return true;
        if (db.Equals("master", StringComparison.OrdinalIgnoreCase) || db.Equals("tempdb", StringComparison.OrdinalIgnoreCase)) return true;
        lock (lk) return dbs.ContainsKey(db) && users.Contains(login + "\n" + db);
    }

    public void CreateDatabase(string name, string schema)
    {
        lock (lk)
        {
            if (dbs.ContainsKey(name)) throw new SqlErr(1801, $"Database '{name}' already exists. Choose a different database name.");
            var id = dbs.Values.Max(d => d.id) + 1; if (id < 5) id = 5;
            using (var f = new SqliteConnection($"Data Source={Path.Combine(Dir, name + ".db")};Pooling=False"))
            { f.Open(); X(f, "PRAGMA journal_mode=WAL; CREATE TABLE IF NOT EXISTS __dbts(v INTEGER); INSERT INTO __dbts VALUES (2000);"); }
            using var c = Master(); X(c, "INSERT INTO __databases VALUES ($0,$1)", name, id);
            dbs[name] = (name, id);
        }
        if (schema != null)
        {
            var file = Path.Combine(Root, "schema", schema + ".sql");
            if (!File.Exists(file)) throw new SqlErr(5133, $"Schema file '{schema}' not found.");
            var s = new Session(this, null, name);
            try { s.Out = new TdsBuf(); s.RunBatch(File.ReadAllText(file)); } finally { s.Close(); }
        }
    }
    public void CreateLogin(string name, string pwd)
    {
        lock (lk) { using var c = Master(); X(c, "INSERT OR REPLACE INTO __logins VALUES ($0,$1)", name, pwd); logins[name] = pwd; }
    }
    public void CreateUser(string login, string db)
    {
        lock (lk) { if (users.Add(login + "\n" + db)) { using var c = Master(); X(c, "INSERT INTO __users VALUES ($0,$1)", login, db); } }
    }

    string Lookup(string dir, string name)
    {
        var d = Path.Combine(Root, dir); if (!Directory.Exists(d)) return null;
        return Directory.GetFiles(d, "*.sql").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase));
    }
    public string ProcFile(string name) => Lookup("procedures", name);
    public string FuncFile(string name) => Lookup("functions", name);
    public IEnumerable<(string, int)> Functions()
    {
        var d = Path.Combine(Root, "functions");
        return Directory.Exists(d) ? Directory.GetFiles(d, "*.sql").Select(f => (Path.GetFileNameWithoutExtension(f).ToLowerInvariant(), -1)) : Enumerable.Empty<(string, int)>();
    }
}

abstract class St { }
class Simple : St { public List<Tok> T; }
class Blk : St { public List<St> L = new(); }
class IfSt : St { public List<Tok> Cond; public St Then, Else; public bool Loop; }
class TrySt : St { public List<St> Body, Catch; }
class Signal : Exception { public int Kind; public long Status; public Signal(int k, long s = 0) { Kind = k; Status = s; } } // 0 return, 1 break, 2 continue

// Splits a T-SQL batch into statements and control-flow blocks.
class Parser
{
    readonly List<Tok> t; int i;
    public Parser(List<Tok> t) { this.t = t; }
    static readonly HashSet<string> Start = new(StringComparer.OrdinalIgnoreCase) {
        "SELECT","INSERT","UPDATE","DELETE","MERGE","CREATE","DROP","ALTER","TRUNCATE","DECLARE","SET","EXEC","EXECUTE","IF","WHILE",
        "BEGIN","RETURN","PRINT","RAISERROR","THROW","COMMIT","ROLLBACK","SAVE","USE","WITH","GOTO","BREAK","CONTINUE","GRANT","DENY",
        "REVOKE","GO","END","ELSE","OPEN","FETCH","CLOSE","DEALLOCATE" };
    bool At(int k, string w) => k < t.Count && t[k].Is(w);

    public List<St> Batch() { var l = new List<St>(); while (true) { Skip(); if (i >= t.Count) return l; l.Add(Stmt()); } }
    void Skip() { while (i < t.Count && (t[i].IsOp(";") || t[i].Is("GO"))) i++; }
    List<St> Until()
    {
        var l = new List<St>();
        while (true) { Skip(); if (i >= t.Count) throw new SqlErr(102, "Incorrect syntax near the end of the batch: END expected."); if (t[i].Is("END")) return l; l.Add(Stmt()); }
    }
    St Stmt()
    {
        Skip();
        var x = t[i];
        if (x.Is("BEGIN") && !(At(i + 1, "TRAN") || At(i + 1, "TRANSACTION") || At(i + 1, "DISTRIBUTED")))
        {
            if (At(i + 1, "TRY"))
            {
                i += 2; var body = Until(); i += 2;
                if (!(At(i, "BEGIN") && At(i + 1, "CATCH"))) throw new SqlErr(102, "Incorrect syntax: BEGIN CATCH expected.");
                i += 2; var c = Until(); i += 2; return new TrySt { Body = body, Catch = c };
            }
            i++; var b = new Blk { L = Until() }; i++; return b;
        }
        if (x.Is("IF") || x.Is("WHILE"))
        {
            i++; var st = new IfSt { Loop = x.Is("WHILE"), Cond = Collect(true) };
            st.Then = Stmt();
            int save = i; Skip();
            if (!st.Loop && At(i, "ELSE")) { i++; st.Else = Stmt(); } else i = save;
            return st;
        }
        return new Simple { T = Collect(false) };
    }
    List<Tok> Collect(bool cond)
    {
        var r = new List<Tok>(); int depth = 0, cased = 0;
        string k = cond ? "IF" : t[i].U;
        if (!cond) r.Add(t[i++]);
        if (k is "CREATE" or "ALTER" && i < t.Count && (t[i].Is("PROCEDURE") || t[i].Is("PROC") || t[i].Is("FUNCTION") || t[i].Is("TRIGGER")))
        { while (i < t.Count) r.Add(t[i++]); return r; }
        bool seenSel = false, seenSet = false, seenMain = false;
        while (i < t.Count)
        {
            var x = t[i];
            if (depth == 0 && cased == 0)
            {
                if (x.IsOp(";")) { i++; break; }
                if (x.K == TK.Word)
                {
                    var u = x.U; var prev = r.Count > 0 ? r[^1] : null; bool b;
                    if (cond) b = Start.Contains(u) && !(u == "SET" && false);
                    else if (u is "END" or "ELSE") b = true;
                    else if (u == "SELECT") b = !(prev != null && (prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT") || prev.IsOp("(") || prev.Is("FOR") || prev.Is("AS") && k is "CREATE" or "ALTER"))
                                            && !(k == "INSERT" && !seenSel) && !(k == "WITH" && !seenMain);
                    else if (u == "SET") b = !(k == "UPDATE" && !seenSet) && k != "MERGE" && !(k == "WITH" && !seenSet);
                    else if (u is "INSERT" or "UPDATE" or "DELETE") b = !(prev != null && prev.Is("THEN")) && !(k == "WITH" && !seenMain) && !(prev != null && (prev.Is("ON") || prev.Is("FOR")));
                    else if (u is "EXEC" or "EXECUTE") b = !(k == "INSERT" && !seenSel);
                    else if (u == "WITH") b = i + 2 < t.Count && t[i + 1].IsName && (t[i + 2].Is("AS") || t[i + 2].IsOp("(")) && k != "CREATE";
                    else b = Start.Contains(u);
                    if (b) break;
                    if (u is "SELECT" or "VALUES") seenSel = true;
                    if (u == "SET") seenSet = true;
                    if (u is "SELECT" or "INSERT" or "UPDATE" or "DELETE" or "MERGE") seenMain = true;
                }
            }
            if (x.IsOp("(")) depth++; else if (x.IsOp(")")) depth--;
            else if (x.Is("CASE")) cased++; else if (x.Is("END") && cased > 0) cased--;
            r.Add(x); i++;
        }
        return r;
    }
}

class Proc
{
    public List<(string name, string type, object def, bool hasDef, bool output)> Params = new();
    public List<St> Body; public bool Header; public DateTime Stamp;
}

// One client connection: a SQLite connection on the current database plus T-SQL session state.
partial class Session
{
    public Server Srv; public string Login, Db, LoginDb, Host = "", App = "";
    public SqliteConnection C;
    public int TranCount; public bool NoCount; public SqlErr Err; public string ErrProc;
    public TdsBuf Out; public bool Rpc; int depth; long rowcount; int lastError;
    Dictionary<string, object> V = new(); Dictionary<string, string> VT = new();
    public HashSet<string> TableVars = new(StringComparer.OrdinalIgnoreCase);
    readonly HashSet<string> attached = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, Dictionary<string, string>> decl = new(StringComparer.OrdinalIgnoreCase);
    public (List<(string name, ColType t)> cols, object[] row)? LastResult;
    static long txSeq;
    byte[] txDesc = new byte[8];
    static readonly Dictionary<string, Proc> procCache = new();

    public Session(Server srv, string login, string db) { Srv = srv; Login = login; LoginDb = db; Open(db); }

    void Open(string db)
    {
        C?.Dispose();
        C = new SqliteConnection($"Data Source={Srv.DbPath(db)};Mode=ReadWrite;Pooling=False;Default Timeout=30");
        C.Open(); Val.Register(C, this);
        attached.Clear(); decl.Clear(); TableVars.Clear(); TranCount = 0;
        Db = Srv.Canon(db);
    }
    public void Close() { C?.Dispose(); C = null; }
    public void Reset() { Open(LoginDb); V.Clear(); VT.Clear(); NoCount = false; Err = null; }

    public void X(string sql)
    {
        using var cmd = C.CreateCommand(); cmd.CommandText = sql; cmd.ExecuteNonQuery();
    }

    public string SchemaFor(string db, string obj)
    {
        if (db.Equals(Db, StringComparison.OrdinalIgnoreCase) || db.Equals("tempdb", StringComparison.OrdinalIgnoreCase)) return null;
        if (!Srv.DbExists(db)) throw new SqlErr(208, $"Invalid object name '{db}.dbo.{obj}'.");
        if (!Srv.HasAccess(Login, db)) throw new SqlErr(916, $"The server principal \"{Login}\" is not able to access the database \"{db}\" under the current security context.", 14);
        var name = Srv.Canon(db);
        if (attached.Add(name)) X($"ATTACH DATABASE '{Srv.DbPath(name).Replace("'", "''")}' AS \"{name}\"");
        return name;
    }

    static List<string> NameParts(string n)
    {
        var r = new List<string>(); var sb = new System.Text.StringBuilder(); bool br = false;
        foreach (var ch in n.Trim())
        {
            if (ch == '[' && !br) { br = true; continue; }
            if (ch == ']' && br) { br = false; continue; }
            if (ch == '.' && !br) { r.Add(sb.ToString()); sb.Clear(); continue; }
            sb.Append(ch);
        }
        r.Add(sb.ToString()); return r;
    }

    public object ObjectId(string name)
    {
        var p = NameParts(name); var obj = p[^1].Trim('"'); var db = p.Count >= 3 ? p[^3] : null;
        string schema;
        if (obj.StartsWith('#')) schema = "temp";
        else if (string.IsNullOrEmpty(db) || db.Equals(Db, StringComparison.OrdinalIgnoreCase)) schema = "main";
        else if (attached.Contains(db)) schema = Srv.Canon(db);
        else
        {
            if (!Srv.DbExists(db) || !Srv.HasAccess(Login, db)) return null;
            using var c2 = new SqliteConnection($"Data Source={Srv.DbPath(db)};Mode=ReadOnly;Pooling=False"); c2.Open();
            using var q = c2.CreateCommand(); q.CommandText = "SELECT rowid FROM sqlite_master WHERE type IN ('table','view') AND name = $n COLLATE NOCASE";
            q.Parameters.AddWithValue("$n", obj); var v = q.ExecuteScalar();
            return v == null ? null : (long)v + 1000 * (Srv.DbId(db) ?? 0);
        }
        using var cmd = C.CreateCommand();
        cmd.CommandText = $"SELECT rowid FROM \"{schema}\".sqlite_master WHERE type IN ('table','view') AND name = $n COLLATE NOCASE";
        cmd.Parameters.AddWithValue("$n", obj); var r = cmd.ExecuteScalar();
        return r == null ? null : (long)r + (schema == "temp" ? -100000 : 1000 * (Srv.DbId(Db) ?? 0));
    }

    void FillSysDb()
    {
        X("CREATE TEMP TABLE IF NOT EXISTS __sysdatabases(name nvarchar(128) COLLATE TSQL, dbid smallint, database_id int); DELETE FROM temp.__sysdatabases;");
        using var cmd = C.CreateCommand(); cmd.CommandText = "INSERT INTO temp.__sysdatabases VALUES ($n, $i, $i)";
        var pn = cmd.Parameters.Add("$n", SqliteType.Text); var pi = cmd.Parameters.Add("$i", SqliteType.Integer);
        foreach (var (n, id) in Srv.Dbs()) { pn.Value = n; pi.Value = id; cmd.ExecuteNonQuery(); }
    }

    public object Peek(string v) => V.GetValueOrDefault(v);

    object Lookup(string v)
    {
        switch (v)
        {
            case "@__rowcount": return rowcount;
            case "@__trancount": return (long)TranCount;
            case "@__error": return (long)lastError;
            // @@FETCH_STATUS always reads -1 in this stub, unlike SQL Server, where it is 0 after
            // a FETCH that returned a row.
            case "@__fetch_status": return -1L;
            case "@__nestlevel": return (long)depth;
        }
        if (V.TryGetValue(v, out var o)) return o;
        throw new SqlErr(137, $"Must declare the scalar variable \"{v}\".", 15);
    }

    // Runs one rewritten statement. Returns column list (null for no result set), rows and affected count.
    (List<(string name, ColType t)> cols, List<object[]> rows, int affected) Run(List<Tok> toks, bool top = true)
    {
        var rw = new Rewriter(this); var sql = rw.Sql(toks, top);
        if (rw.UsesSysDb) FillSysDb();
        try
        {
            using var cmd = C.CreateCommand(); cmd.CommandText = sql;
            foreach (var v in rw.Vars) cmd.Parameters.AddWithValue(v, Lookup(v) ?? DBNull.Value);
            using var r = cmd.ExecuteReader();
            if (r.FieldCount == 0) return (null, null, r.RecordsAffected);
            var st = r.GetSchemaTable(); var decls = new string[r.FieldCount];
            for (int i = 0; i < r.FieldCount; i++)
            {
                var row = st.Rows[i];
                if (row["IsExpression"] is true || row["BaseTableName"] is not string tb || tb == "") continue;
                decls[i] = DeclType(row["BaseCatalogName"] as string ?? "main", tb, row["BaseColumnName"] as string);
            }
            var rows = new List<object[]>();
            while (r.Read()) { var a = new object[r.FieldCount]; r.GetValues(a); for (int i = 0; i < a.Length; i++) if (a[i] is DBNull) a[i] = null; rows.Add(a); }
            var cols = new List<(string, ColType)>();
            for (int i = 0; i < r.FieldCount; i++)
            {
                var vals = rows.Select(x => x[i]);
                var t = ColType.FromDecl(decls[i]);
                if (t == null || !vals.All(t.Accepts)) t = ColType.Infer(vals);
                if (rw.CharCols.Contains(i)) t = new(CK.NVar, 4000);
                var nm = r.GetName(i); if (nm.StartsWith("__noname")) nm = "";
                cols.Add((nm, t));
            }
            return (cols, rows, r.RecordsAffected);
        }
        catch (SqliteException e) { throw Map(e, sql); }
    }

    string DeclType(string cat, string table, string col)
    {
        var key = cat + "." + table;
        if (!decl.TryGetValue(key, out var m))
        {
            m = new(StringComparer.OrdinalIgnoreCase);
            using var cmd = C.CreateCommand(); cmd.CommandText = $"PRAGMA \"{cat}\".table_info(\"{table}\")";
            using var r = cmd.ExecuteReader(); while (r.Read()) m[r.GetString(1)] = r.GetString(2);
            decl[key] = m;
        }
        return col != null && m.TryGetValue(col, out var t) ? t : null;
    }

    public static SqlErr Map(Exception e, string sql = null)
    {
        if (e is SqlErr se) return se;
        var m = e is SqliteException x ? x.Message.Replace("SQLite Error " + x.SqliteErrorCode + ": ", "").TrimEnd('.').Trim('\'', ' ') : e.Message;
        if (Environment.GetEnvironmentVariable("SQLSTANDIN_DEBUG") != null) Console.Error.WriteLine($"ERR {m}\n  SQL: {sql}\n{(e is SqliteException ? "" : e.StackTrace)}");
        if (m.StartsWith("no such table: ")) return new SqlErr(208, $"Invalid object name '{m[15..].Replace("main.", "")}'.");
        if (m.StartsWith("no such column: ")) return new SqlErr(207, $"Invalid column name '{m[16..]}'.");
        if (m.StartsWith("no such function: ")) return new SqlErr(195, $"'{m[18..]}' is not a recognized built-in function name.", 15);
        // Every SQLite unique failure becomes error 2627 with a UNIQUE KEY message, whereas SQL
        // Server names the constraint and the table and says PRIMARY KEY when a primary key is
        // violated.
        if (m.StartsWith("UNIQUE constraint failed")) return new SqlErr(2627, $"Violation of UNIQUE KEY constraint. Cannot insert duplicate key ({m[26..]}).", 14);
        // This message always leaves out the table and ends in INSERT fails, while SQL Server
        // names the table and says UPDATE fails when an update stores the null.
        if (m.StartsWith("NOT NULL constraint failed")) return new SqlErr(515, $"Cannot insert the value NULL into column '{m[28..]}'; column does not allow nulls. INSERT fails.");
        if (m.StartsWith("Must add values for the following parameters: ")) return new SqlErr(137, $"Must declare the scalar variable \"{m[47..].Split(',')[0].Trim()}\".", 15);
        if (m.Contains("syntax error")) return new SqlErr(102, "Incorrect syntax: " + m + ".", 15);
        if (e is SqliteException) return new SqlErr(50000, m);
        return new SqlErr(50000, e.GetType().Name + ": " + m);
    }

    byte DoneTok => Rpc || depth > 0 ? (byte)0xFF : (byte)0xFD;

    void Emit(List<(string name, ColType t)> cols, List<object[]> rows)
    {
        if (cols.Count > 0 && cols.All(c => c.name.StartsWith('@')))
        {
            if (rows.Count > 0) for (int i = 0; i < cols.Count; i++) Assign(cols[i].name.ToLowerInvariant(), rows[^1][i]);
            rowcount = rows.Count; return;
        }
        LastResult = (cols, rows.Count > 0 ? rows[0] : null);
        Out.ColMeta(cols);
        foreach (var r in rows) Out.Row(cols, r);
        Out.Done(DoneTok, (NoCount ? 0 : 0x10) | 0x01, 0xC1, rows.Count);
        rowcount = rows.Count;
    }

    void Assign(string name, object v)
    {
        if (VT.TryGetValue(name, out var ty) && ty != null && v != null) v = Val.Cast(v, ty, null);
        V[name] = v;
    }

    public object Eval(List<Tok> expr)
    {
        var t = new List<Tok> { new(TK.Word, "SELECT") }; t.AddRange(expr);
        var (cols, rows, _) = Run(t, false);
        return rows != null && rows.Count > 0 ? rows[0][0] : null;
    }
    bool Cond(List<Tok> c)
    {
        var t = new List<Tok> { new(TK.Word, "CASE"), new(TK.Word, "WHEN") }; t.AddRange(c);
        t.AddRange(new[] { new Tok(TK.Word, "THEN"), new(TK.Num, "1"), new(TK.Word, "ELSE"), new(TK.Num, "0"), new(TK.Word, "END") });
        return Eval(t) is long l && l == 1;
    }

    // ---- entry points used by the TDS layer
    public void RunBatch(string text, Dictionary<string, object> vars = null)
    {
        var saved = V; V = vars ?? new(); var savedT = VT; VT = new();
        try { ExecList(new Parser(Lexer.Lex(text)).Batch()); }
        catch (Signal) { }
        finally { V = saved; VT = savedT; DropTableVars(); }
    }
    public void RunExecuteSql(string text, string decl, List<RpcParam> ps)
    {
        var vars = new Dictionary<string, object>();
        foreach (var p in ps) vars[p.Name.Trim().ToLowerInvariant()] = p.Value;
        if (!string.IsNullOrWhiteSpace(decl))
            foreach (var d in SplitTop(Lexer.Lex(decl)))
                if (d.Count > 0 && d[0].K == TK.Var && !vars.ContainsKey(d[0].T.ToLowerInvariant()))
                    throw new SqlErr(8178, $"The parameterized query '({decl[..Math.Min(decl.Length, 60)]}' expects the parameter '{d[0].T}', which was not supplied.");
        var saved = V; V = vars;
        try { ExecList(new Parser(Lexer.Lex(text)).Batch()); }
        catch (Signal) { }
        finally { V = saved; DropTableVars(); }
        foreach (var p in ps) if (p.Output) p.Value = vars.GetValueOrDefault(p.Name.Trim().ToLowerInvariant());
    }

    void DropTableVars()
    {
        if (depth > 0) return;
        foreach (var t in TableVars) try { X($"DROP TABLE IF EXISTS temp.\"{t}\""); } catch { }
        TableVars.Clear();
    }

    static List<List<Tok>> SplitTop(List<Tok> t)
    {
        var r = new List<List<Tok>> { new() }; int d = 0;
        foreach (var x in t)
        {
            if (x.IsOp("(")) d++; else if (x.IsOp(")")) d--;
            if (d == 0 && x.IsOp(",")) r.Add(new()); else r[^1].Add(x);
        }
        if (r[^1].Count == 0) r.RemoveAt(r.Count - 1);
        return r;
    }

    // ---- transactions
    public void Begin()
    {
        if (TranCount++ > 0) return;
        X("BEGIN IMMEDIATE");
        txDesc = BitConverter.GetBytes(Interlocked.Increment(ref txSeq));
        Out?.Env(8, txDesc, Array.Empty<byte>());
    }
    public void Commit(bool strict)
    {
        if (TranCount == 0) { if (strict) throw new SqlErr(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION."); return; }
        if (--TranCount > 0) return;
        X("COMMIT"); Out?.Env(9, Array.Empty<byte>(), txDesc);
    }
    public void Rollback(bool strict)
    {
        if (TranCount == 0) { if (strict) throw new SqlErr(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION."); return; }
        TranCount = 0;
        try { X("ROLLBACK"); } catch (SqliteException) { }
        Out?.Env(10, Array.Empty<byte>(), txDesc);
    }
}
