namespace SqlServer;

// Statement execution: control flow, DDL, variables, procedures, transactions.
partial class Session
{
    static Tok W(string w) => new(TK.Word, w);
    static readonly string[] Texty = { "char", "varchar", "nchar", "nvarchar", "text", "ntext", "sysname", "datetime", "date", "smalldatetime", "datetime2", "time", "uniqueidentifier", "xml", "geometry", "geography", "datetimeoffset" };
    const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";

    void ExecList(List<St> l) { foreach (var s in l) Exec(s); }

    void Exec(St st)
    {
        switch (st)
        {
            case Blk b: ExecList(b.L); break;
            case IfSt i when !i.Loop: if (Cond(i.Cond)) Exec(i.Then); else if (i.Else != null) Exec(i.Else); break;
            case IfSt w:
                for (int n = 0; Cond(w.Cond); n++)
                {
                    // This guard stops a WHILE after a million passes; SQL Server sets no such
                    // limit and runs the loop for as long as its condition holds.
                    if (n > 1_000_000) throw new SqlErr(50000, "WHILE loop limit reached.");
                    try { Exec(w.Then); } catch (Signal s) when (s.Kind == 1) { break; } catch (Signal s) when (s.Kind == 2) { }
                }
                break;
            case TrySt t:
                try { ExecList(t.Body); }
                catch (Exception e) when (e is not Signal)
                {
                    Err = Map(e); ErrProc = ""; lastError = Err.Number;
                    ExecList(t.Catch);
                }
                break;
            case Simple s:
                try { Stmt(s.T); lastError = 0; }
                catch (Exception e) when (e is not Signal) { var m = Map(e); lastError = m.Number; throw m; }
                break;
        }
    }

    void Stmt(List<Tok> t)
    {
        var k = t[0].K == TK.Word ? t[0].U : "";
        switch (k)
        {
            case "SELECT": case "WITH": case "INSERT": case "UPDATE": case "DELETE": case "VALUES":
                Dml(t); return;
            case "CREATE": Create(t); return;
            case "DROP": Ddl(t); return;
            case "ALTER": Ddl(t); return;
            case "TRUNCATE":
                { var r = new List<Tok> { W("DELETE"), W("FROM") }; r.AddRange(t.Skip(2)); Dml(r); return; }
            case "DECLARE": Declare(t); return;
            case "SET": Set(t); return;
            case "EXEC": case "EXECUTE": ExecStmt(t); return;
            case "BEGIN": Begin(); return;
            case "COMMIT": Commit(true); return;
            case "ROLLBACK": Rollback(true); return;
            // SAVE TRANSACTION sets no savepoint in this stub, unlike SQL Server, so a later
            // ROLLBACK to that name has nothing to return to.
            case "SAVE": return;
            case "USE": Use(t[1].T); return;
            // PRINT sends no message here, and GRANT, DENY and REVOKE change no permissions; SQL
            // Server does both.
            case "PRINT": case "GO": case "GRANT": case "DENY": case "REVOKE": return;
            case "RETURN": throw new Signal(0, t.Count > 1 && Eval(t.Skip(1).ToList()) is long l ? l : 0);
            case "BREAK": throw new Signal(1);
            case "CONTINUE": throw new Signal(2);
            case "RAISERROR":
                {
                    var args = SplitTop(t.Count > 1 && t[1].IsOp("(") ? t.Skip(2).Take(t.FindLastIndex(x => x.IsOp(")")) - 2).ToList() : t.Skip(1).ToList());
                    var msg = Val.Str(Eval(args[0])) ?? "";
                    var sev = args.Count > 1 && Eval(args[1]) is long sv ? (byte)sv : (byte)16;
                    int ai = 3;
                    msg = System.Text.RegularExpressions.Regex.Replace(msg, "%[-+ 0#]*\\d*(?:\\.\\d+)?[a-zA-Z]", m => m.Value == "%%" ? "%" : ai < args.Count ? Val.Str(Eval(args[ai++])) : "");
                    // Below severity 11 this stub sends nothing at all, while SQL Server still
                    // passes the message to the client as an informational message.
                    if (sev >= 11) throw new SqlErr(50000, msg, sev);
                    return;
                }
            case "THROW":
                {
                    if (t.Count == 1) throw Err ?? new SqlErr(10704, "To rethrow an error, a THROW statement must be used inside a CATCH block.");
                    var a = SplitTop(t.Skip(1).ToList());
                    throw new SqlErr(Convert.ToInt32(Eval(a[0])), Val.Str(Eval(a[1])), 16, (byte)Convert.ToInt32(Eval(a[2])));
                }
            case "MERGE": Dml(Merge(t)); return;
        }
        Dml(t);
    }

    void Dml(List<Tok> t)
    {
        t = Transform(t);
        var (cols, rows, n) = Run(t);
        if (cols != null) { Emit(cols, rows); return; }
        var k = t[0].U; if (k == "WITH") k = t.FirstOrDefault(x => x.Is("INSERT") || x.Is("UPDATE") || x.Is("DELETE"))?.U ?? k;
        int cmd = k switch { "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, "CREATE" => 0xC6, _ => 0 };
        if (cmd == 0xC6) { decl.Clear(); return; }
        rowcount = Math.Max(0, n);
        if (cmd != 0) Out.Done(DoneTok, (NoCount ? 0 : 0x10) | 0x01, cmd, rowcount);
    }

    // MERGE [INTO] t [AS] a USING (<select>) [AS] s [(cols)] ON <cond> WHEN NOT MATCHED [BY TARGET] THEN INSERT (cols) VALUES (vals)
    //   ->  WITH s [(cols)] AS (<select>) INSERT INTO t (cols) SELECT vals FROM s WHERE NOT EXISTS (SELECT 1 FROM t AS a WHERE <cond>)
    static List<Tok> Merge(List<Tok> t)
    {
        int i = t[1].Is("INTO") ? 2 : 1, us = Depth0(t, x => x.Is("USING"), i);
        var target = t.GetRange(i, us - i); if (target.Count > 1 && target[^2].Is("AS")) target.RemoveAt(target.Count - 2);
        bool aliased = target.Count > 1 && target[^1].IsName && !target[^2].IsOp(".");
        var table = aliased ? target.Take(target.Count - 1).ToList() : target; var alias = target[^1];
        int close = us + 1; for (int d = 0; close < t.Count; close++) if (t[close].IsOp("(")) d++; else if (t[close].IsOp(")") && --d == 0) break;
        int on = Depth0(t, x => x.Is("ON"), close + 1);
        int when = Depth0(t, x => x.Is("WHEN"), on + 1), then = Depth0(t, x => x.Is("THEN"), when + 1), vals = Depth0(t, x => x.Is("VALUES"), then + 1);
        var shape = Lexer.Emit(t.GetRange(when, then - when)).ToUpperInvariant().Replace(" ", "");
        if (!t[us + 1].IsOp("(") || (shape != "WHENNOTMATCHED" && shape != "WHENNOTMATCHEDBYTARGET") || !t[then + 1].Is("INSERT") || vals < 0 || Depth0(t, x => x.Is("WHEN"), then + 1) >= 0)
            throw new SqlErr(50000, "The stand-in's MERGE takes only USING (<select>) ... WHEN NOT MATCHED [BY TARGET] THEN INSERT (...) VALUES (...).");
        var source = t.GetRange(close + 1, on - close - 1).Where(x => !x.Is("AS")).ToList();
        var r = new List<Tok> { W("WITH") }; r.AddRange(source); r.Add(W("AS")); r.AddRange(t.GetRange(us + 1, close - us));
        r.AddRange(new[] { W("INSERT"), W("INTO") }); r.AddRange(table); r.AddRange(t.GetRange(then + 2, vals - then - 2));
        r.Add(W("SELECT")); r.AddRange(t.Skip(vals + 2).Take(t.Count - vals - 3)); r.Add(W("FROM")); r.Add(source[0]);
        r.AddRange(new[] { W("WHERE"), W("NOT"), W("EXISTS"), new Tok(TK.Op, "("), W("SELECT"), new Tok(TK.Num, "1"), W("FROM") });
        r.AddRange(table); r.Add(W("AS")); r.Add(alias); r.Add(W("WHERE")); r.AddRange(t.GetRange(on + 1, when - on - 1)); r.Add(new Tok(TK.Op, ")"));
        return r;
    }

    static int Depth0(List<Tok> t, Func<Tok, bool> f, int from = 0)
    {
        int d = 0;
        for (int i = from; i < t.Count; i++)
        {
            if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
            else if (d == 0 && f(t[i])) return i;
        }
        return -1;
    }

    // Statement shapes SQLite spells differently.
    List<Tok> Transform(List<Tok> t)
    {
        var k = t[0].U;
        if (k == "SELECT")
        {
            int into = Depth0(t, x => x.Is("INTO")), from = Depth0(t, x => x.Is("FROM"));
            if (into > 0 && (from < 0 || into < from))
            {
                var name = t[into + 1]; bool temp = name.T.StartsWith('#') || TableVars.Contains(name.T);
                var r = new List<Tok> { W("CREATE") }; if (temp) r.Add(W("TEMP")); r.Add(W("TABLE")); r.Add(new Tok(TK.QId, name.T)); r.Add(W("AS"));
                r.AddRange(t.Take(into)); r.AddRange(t.Skip(into + 2)); return r;
            }
        }
        if (k == "INSERT" && t.Count > 1 && !t[1].Is("INTO")) { t = new List<Tok>(t); t.Insert(1, W("INTO")); }
        if (k == "DELETE")
        {
            // DELETE [FROM] x FROM <rest>  ->  DELETE FROM table WHERE rowid IN (SELECT x.rowid FROM <rest>)
            int a = t.Count > 1 && t[1].Is("FROM") ? 2 : 1;
            int end = a; while (end < t.Count && !t[end].Is("FROM") && !t[end].Is("WHERE") && (t[end].IsName || t[end].IsOp(".") || t[end].K == TK.Var)) end++;
            if (end < t.Count && t[end].Is("FROM"))
            {
                var target = t.GetRange(a, end - a); var rest = t.Skip(end + 1).ToList();
                var alias = target[^1].T; var table = target;
                int wi = Depth0(rest, x => x.Is("WHERE") || x.Is("ORDER") || x.Is("OPTION"));
                var fromPart = wi < 0 ? rest : rest.Take(wi).ToList();
                for (int i = 0; i < fromPart.Count - 1; i++)
                {
                    int j = i + 1; if (fromPart[j].Is("AS")) j++;
                    if (j < fromPart.Count && fromPart[j].IsName && fromPart[j].T.Equals(alias, StringComparison.OrdinalIgnoreCase) && fromPart[i].IsName && !fromPart[i].Is("JOIN") && !fromPart[i].Is("FROM"))
                    {
                        int s = i; while (s >= 2 && fromPart[s - 1].IsOp(".")) s -= 2;
                        if (s > 0 && fromPart[s - 1].IsOp(".")) s--;
                        table = fromPart.GetRange(s, i - s + 1); break;
                    }
                }
                var r = new List<Tok> { W("DELETE"), W("FROM") }; r.AddRange(table);
                r.AddRange(new[] { W("WHERE"), W("rowid"), W("IN"), new Tok(TK.Op, "("), W("SELECT"), new Tok(TK.QId, alias), new Tok(TK.Op, "."), W("rowid"), W("FROM") });
                r.AddRange(rest); r.Add(new Tok(TK.Op, ")")); return r;
            }
        }
        if (k == "UPDATE")
        {
            // strip "alias." from SET targets
            int set = Depth0(t, x => x.Is("SET"));
            if (set > 0)
            {
                var r = new List<Tok>(t); int d = 0; bool target = true;
                for (int i = set + 1; i < r.Count; i++)
                {
                    if (r[i].IsOp("(")) d++; else if (r[i].IsOp(")")) d--;
                    if (d == 0 && (r[i].Is("FROM") || r[i].Is("WHERE") || r[i].Is("OUTPUT"))) break;
                    if (d == 0 && r[i].IsOp(",")) { target = true; continue; }
                    if (target && d == 0 && i + 2 < r.Count && r[i].IsName && r[i + 1].IsOp(".") && r[i + 2].IsName) { r.RemoveRange(i, 2); }
                    if (d == 0 && r[i].K == TK.Op && r[i].T is "=" or "+=" or "-=") target = false;
                }
                return r;
            }
        }
        return t;
    }

    void Ddl(List<Tok> t)
    {
        decl.Clear();
        if (t.Count > 2 && t[1].Is("TABLE") && !t[2].Is("IF") && Depth0(t, x => x.IsOp(",")) < 0)
        {
            var r = new List<Tok>(t); r.Insert(2, W("IF")); r.Insert(3, W("EXISTS"));
            // SQL Server errors on a missing table; keep that for non-temp tables.
            var nm = t[^1].T;
            if (!nm.StartsWith('#') && ObjectId(Lexer.Emit(t.Skip(2))) == null) throw new SqlErr(3701, $"Cannot drop the table '{nm}', because it does not exist or you do not have permission.", 11);
            t = r;
        }
        var (_, _, _) = Run(t);
    }

    void Create(List<Tok> t)
    {
        int i = 1; bool unique = false;
        while (i < t.Count && (t[i].Is("UNIQUE") || t[i].Is("CLUSTERED") || t[i].Is("NONCLUSTERED"))) { unique |= t[i].Is("UNIQUE"); i++; }
        var what = t[i].U;
        if (what == "TABLE") { CreateTable(t, i + 1); return; }
        if (what == "INDEX") { CreateIndex(t, i + 1, unique); return; }
        if (what == "DATABASE")
        {
            int si = t.FindIndex(x => x.Is("SCHEMA"));
            Srv.CreateDatabase(t[i + 1].T, si > 0 ? t[si + (t[si + 1].IsOp("=") ? 2 : 1)].T : null); return;
        }
        if (what == "LOGIN")
        {
            int pi = t.FindIndex(x => x.Is("PASSWORD"));
            Srv.CreateLogin(t[i + 1].T, t[pi + (t[pi + 1].IsOp("=") ? 2 : 1)].T); return;
        }
        if (what == "USER")
        {
            int li = t.FindIndex(x => x.Is("LOGIN"));
            Srv.CreateUser(li > 0 ? t[li + 1].T : t[i + 1].T, Db); return;
        }
        if (what == "TRIGGER") { CreateTrigger(t, i + 1); return; }
        // CREATE PROCEDURE and CREATE FUNCTION create nothing here, unlike SQL Server; procedures
        // and functions are read from their files when called.
        if (what is "PROCEDURE" or "PROC" or "FUNCTION") return;
        decl.Clear(); Run(t);
    }

    static readonly HashSet<string> AfterTable = new(StringComparer.OrdinalIgnoreCase) { "WHERE", "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "OUTER", "ON", "GROUP", "ORDER", "HAVING", "UNION", "EXCEPT", "INTERSECT" };

    // CREATE TRIGGER name ON table {AFTER|FOR} event[, event] AS [BEGIN] INSERT/UPDATE/DELETE/SELECT ... [END]  ->  a SQLite
    // trigger per event (name, or name_EVENT for several), in which the pseudo-tables inserted and deleted are the row's NEW and OLD.
    void CreateTrigger(List<Tok> t, int i)
    {
        int on = t.FindIndex(i, x => x.Is("ON")), ev = t.FindIndex(on, x => x.Is("AFTER") || x.Is("FOR")), asi = t.FindIndex(ev, x => x.Is("AS"));
        var name = t[on - 1].T; var table = new Rewriter(this).Names(t.GetRange(on + 1, ev - on - 1))[^1].T;
        var events = t.GetRange(ev + 1, asi - ev - 1).Where(x => x.IsName).Select(x => x.U).ToList();
        var cols = new List<string>();
        using (var cmd = C.CreateCommand()) { cmd.CommandText = $"PRAGMA table_info(\"{table}\")"; using var r = cmd.ExecuteReader(); while (r.Read()) cols.Add(r.GetString(1)); }
        var body = new Parser(t.Skip(asi + 1).ToList()).Batch();
        if (body.Count == 1 && body[0] is Blk b) body = b.L;
        var sql = new List<string>();
        foreach (var e in events)
        {
            var stmts = new List<string>();
            foreach (var st in body)
            {
                if (st is not Simple s || !(s.T[0].Is("INSERT") || s.T[0].Is("UPDATE") || s.T[0].Is("DELETE") || s.T[0].Is("SELECT"))) continue;
                var x = new List<Tok>();
                for (int k = 0; k < s.T.Count; k++)
                {
                    var p = s.T[k];
                    if (!(p.Is("inserted") || p.Is("deleted")) || !(s.T[k - 1].Is("FROM") || s.T[k - 1].Is("JOIN"))) { x.Add(p); continue; }
                    var row = p.Is("inserted") ? (e == "DELETE" ? null : "NEW") : (e == "INSERT" ? null : "OLD");
                    x.AddRange(Lexer.Lex("(SELECT " + string.Join(", ", cols.Select(c => (row == null ? "NULL" : row + ".\"" + c + "\"") + " AS \"" + c + "\"")) + (row == null ? " WHERE 0)" : ")")));
                    if (!(k + 1 < s.T.Count && (s.T[k + 1].Is("AS") || s.T[k + 1].K == TK.QId || s.T[k + 1].K == TK.Word && !AfterTable.Contains(s.T[k + 1].T)))) { x.Add(W("AS")); x.Add(new Tok(TK.QId, p.T)); }
                }
                var rw = new Rewriter(this); stmts.Add(rw.Sql(Transform(x)));
                if (rw.Vars.Count > 0) throw new SqlErr(50000, "The stand-in's triggers take no variables.");
            }
            sql.Add($"CREATE TRIGGER \"{name}{(events.Count > 1 ? "_" + e : "")}\" AFTER {e} ON \"{table}\" BEGIN {string.Join("; ", stmts)}; END");
        }
        decl.Clear();
        try { foreach (var s in sql) X(s); }
        catch (Microsoft.Data.Sqlite.SqliteException e) when (e.Message.Contains("already exists"))
        { throw new SqlErr(2714, $"There is already an object named '{name}' in the database."); }
        catch (Microsoft.Data.Sqlite.SqliteException e) { throw Map(e, string.Join("; ", sql)); }
    }

    void CreateTable(List<Tok> t, int i)
    {
        int p = t.FindIndex(i, x => x.IsOp("("));
        var rw = new Rewriter(this);
        var name = rw.Names(t.GetRange(i, p - i));
        var plain = name[^1].T; bool temp = plain.StartsWith('#') || plain.StartsWith('@');
        string schema = name.Count >= 3 ? name[0].T : temp ? "temp" : "main";
        int q = p, d = 0; for (; q < t.Count; q++) { if (t[q].IsOp("(")) d++; else if (t[q].IsOp(")") && --d == 0) break; }
        var defs = SplitTop(t.GetRange(p + 1, q - p - 1));
        bool identity = defs.Any(x => x.Any(y => y.Is("IDENTITY")));
        var outp = new List<string>(); var rv = new List<string>(); bool timeChg = false; var cols = new List<string>();
        foreach (var def in defs)
        {
            var d0 = def[0];
            if (d0.K == TK.Word && d0.U is "CONSTRAINT" or "PRIMARY" or "UNIQUE" or "CHECK" or "FOREIGN" or "INDEX")
            {
                if (d0.Is("INDEX") || identity && def.Any(x => x.Is("PRIMARY"))) continue;
                outp.Add(Lexer.Emit(rw.Names(Clean(def)))); continue;
            }
            var col = d0.T; int j = 1; cols.Add(col);
            string type = "nvarchar";
            if (j < def.Count && def[j].IsName && !def[j].Is("AS"))
            {
                type = def[j++].T.ToLowerInvariant();
                if (j < def.Count && def[j].IsOp("("))
                {
                    int e = def.FindIndex(j, x => x.IsOp(")")); var args = Lexer.Emit(def.GetRange(j + 1, e - j - 1)).Replace(" ", "");
                    if (!args.Equals("max", StringComparison.OrdinalIgnoreCase)) type += "(" + args + ")";
                    j = e + 1;
                }
            }
            if (type is "timestamp" or "rowversion") { type = "rowversion"; rv.Add(col); }
            if (type == "sysname") type = "nvarchar(128)";
            if (col.Equals("adTimeChg", StringComparison.OrdinalIgnoreCase)) timeChg = true;
            var rest = new List<Tok>(); bool ident = false;
            for (; j < def.Count; j++)
            {
                var x = def[j];
                if (x.Is("IDENTITY")) { ident = true; if (j + 1 < def.Count && def[j + 1].IsOp("(")) j = def.FindIndex(j, y => y.IsOp(")")); continue; }
                if (x.Is("COLLATE")) { j++; continue; }
                if (x.Is("ROWGUIDCOL") || x.Is("SPARSE") || x.Is("CLUSTERED") || x.Is("NONCLUSTERED") || x.Is("FILESTREAM")) continue;
                if (ident && x.Is("PRIMARY")) { j++; continue; }
                if (x.Is("DEFAULT") && j + 1 < def.Count)
                {
                    int e = j + 1; int dd = 0;
                    for (; e < def.Count; e++) { if (def[e].IsOp("(")) dd++; else if (def[e].IsOp(")")) dd--; if (dd == 0) break; }
                    var expr = def.GetRange(j + 1, e - j);
                    rest.Add(W("DEFAULT"));
                    if (expr.Any(y => y.Is("getdate") || y.Is("sysdatetime") || y.Is("getutcdate") || y.Is("CURRENT_TIMESTAMP"))) rest.Add(W("(" + Now + ")"));
                    else if (expr.Any(y => y.Is("newid"))) rest.Add(W("(upper(hex(randomblob(16))))"));
                    else rest.AddRange(expr);
                    j = e; continue;
                }
                rest.Add(x);
            }
            var tx = Texty.Contains(type.Split('(')[0]) ? " COLLATE TSQL" : "";
            outp.Add($"\"{col}\" {(ident ? "integer PRIMARY KEY" : type + tx)} {Lexer.Emit(rw.Names(rest))}".TrimEnd());
        }
        var fq = (schema == "main" ? "" : $"\"{schema}\".") + $"\"{plain}\"";
        var sql = $"CREATE {(temp && schema == "temp" ? "TEMP " : "")}TABLE {fq} ({string.Join(", ", outp)})";
        if (!temp && (rv.Count > 0 || timeChg))
        {
            var sc = schema == "main" ? "" : $"\"{schema}\".";
            foreach (var ev in new[] { "INSERT", "UPDATE" })
            {
                var sets = new List<string>();
                foreach (var c in rv) sets.Add($"\"{c}\" = (SELECT v FROM __dbts)");
                if (timeChg) sets.Add(ev == "INSERT" ? $"adTimeChg = ifnull(NEW.adTimeChg, {Now})" : $"adTimeChg = CASE WHEN NEW.adTimeChg IS OLD.adTimeChg THEN {Now} ELSE NEW.adTimeChg END");
                sql += $"; CREATE TRIGGER {sc}\"trg_{plain}_{ev}\" AFTER {ev}{(ev == "UPDATE" ? " OF " + string.Join(", ", cols.Where(c => !rv.Contains(c) && !c.Equals("adTimeChg", StringComparison.OrdinalIgnoreCase)).Select(c => $"\"{c}\"")) : "")} ON \"{plain}\" BEGIN {(rv.Count > 0 ? "UPDATE __dbts SET v = v + 1; " : "")}UPDATE \"{plain}\" SET {string.Join(", ", sets)} WHERE rowid = NEW.rowid; END";
            }
        }
        decl.Clear();
        try { X(sql); }
        catch (Microsoft.Data.Sqlite.SqliteException e) when (e.Message.Contains("already exists"))
        { throw new SqlErr(2714, $"There is already an object named '{plain}' in the database."); }
        catch (Microsoft.Data.Sqlite.SqliteException e) { throw Map(e, sql); }
    }

    static List<Tok> Clean(List<Tok> def)
    {
        var r = new List<Tok>();
        for (int j = 0; j < def.Count; j++)
        {
            if (def[j].Is("CLUSTERED") || def[j].Is("NONCLUSTERED")) continue;
            if ((def[j].Is("WITH") || def[j].Is("ON")) && j + 1 < def.Count && (def[j + 1].IsOp("(") || def[j + 1].K == TK.QId || def[j + 1].Is("PRIMARY")))
            {
                if (def[j + 1].IsOp("(")) j = def.FindIndex(j, x => x.IsOp(")")); else j++;
                continue;
            }
            r.Add(def[j]);
        }
        return r;
    }

    void CreateIndex(List<Tok> t, int i, bool unique)
    {
        var idx = t[i].T; int on = t.FindIndex(i, x => x.Is("ON"));
        int p = t.FindIndex(on, x => x.IsOp("(")); int e = t.FindIndex(p, x => x.IsOp(")"));
        var name = new Rewriter(this).Names(t.GetRange(on + 1, p - on - 1));
        var table = name[^1].T; var schema = table.StartsWith('#') ? "temp" : name.Count >= 3 ? name[0].T : "main";
        var cols = Lexer.Emit(new Rewriter(this).Names(t.GetRange(p + 1, e - p - 1)));
        // IF NOT EXISTS makes a repeated index name pass silently, where SQL Server raises an
        // error for an index that already exists.
        X($"CREATE {(unique ? "UNIQUE " : "")}INDEX IF NOT EXISTS \"{schema}\".\"ix_{table}_{idx}\" ON \"{table}\" ({cols})");
    }

    void Declare(List<Tok> t)
    {
        foreach (var d in SplitTop(t.Skip(1).ToList()))
        {
            var name = d[0].T.ToLowerInvariant(); int j = 1;
            if (j < d.Count && d[j].Is("AS")) j++;
            if (j < d.Count && d[j].Is("TABLE"))
            {
                var ct = new List<Tok> { W("CREATE"), W("TABLE"), new(TK.QId, name) }; ct.AddRange(d.Skip(j + 1));
                X($"DROP TABLE IF EXISTS temp.\"{name}\""); TableVars.Add(name); CreateTable(ct, 2); continue;
            }
            int eq = d.FindIndex(x => x.IsOp("="));
            var type = Lexer.Emit(eq < 0 ? d.Skip(j) : d.Skip(j).Take(eq - j)).Replace(" ", "");
            VT[name] = type; V[name] = null;
            if (eq > 0) Assign(name, Eval(d.Skip(eq + 1).ToList()));
        }
    }

    void Set(List<Tok> t)
    {
        if (t.Count > 2 && t[1].K == TK.Var && t[2].K == TK.Op && t[2].T is "=" or "+=" or "-=" or "*=" or "/=")
        {
            var name = t[1].T.ToLowerInvariant(); var expr = t.Skip(3).ToList();
            if (t[2].T != "=") { expr.Insert(0, new Tok(TK.Op, "(")); expr.Insert(0, new Tok(TK.Op, t[2].T[..1])); expr.Insert(0, t[1]); expr.Add(new Tok(TK.Op, ")")); }
            if (!V.ContainsKey(name)) throw new SqlErr(137, $"Must declare the scalar variable \"{t[1].T}\".", 15);
            Assign(name, Eval(expr)); return;
        }
        // Every SET option other than a variable assignment or NOCOUNT is ignored here, where SQL
        // Server applies it.
        if (t.Count > 2 && t[1].Is("NOCOUNT")) NoCount = t[2].Is("ON");
    }

    void Use(string db)
    {
        if (!Srv.DbExists(db)) throw new SqlErr(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
        if (!Srv.HasAccess(Login, db)) throw new SqlErr(916, $"The server principal \"{Login}\" is not able to access the database \"{db}\" under the current security context.", 14);
        // Changing database rolls back an open transaction in this stub; in SQL Server a USE
        // inside a transaction leaves the transaction open.
        if (TranCount > 0) Rollback(false);
        var old = Db; Open(db);
        Out?.EnvStr(1, Db, old); Out?.Info(5701, $"Changed database context to '{Db}'.");
    }

    // EXEC proc args | EXEC (sql) | EXEC sp_executesql ...
    void ExecStmt(List<Tok> t)
    {
        int i = 1; string ret = null;
        if (t.Count > 2 && t[1].K == TK.Var && t[2].IsOp("=")) { ret = t[1].T.ToLowerInvariant(); i = 3; }
        if (t[i].IsOp("("))
        {
            var sql = Val.Str(Eval(t.Skip(i).ToList())) ?? "";
            var saved = V; try { RunBatchShared(sql, new()); } finally { V = saved; }
            return;
        }
        int ni = i; var nameToks = new List<Tok> { t[i++] };
        while (i + 1 < t.Count && t[i].IsOp(".")) { nameToks.Add(t[i]); nameToks.Add(t[i + 1]); i += 2; }
        if (nameToks.Count == 1 && nameToks[0].K == TK.Var) nameToks[0] = new Tok(TK.Word, Val.Str(Lookup(nameToks[0].T.ToLowerInvariant())));
        var pname = nameToks[^1].T;
        var args = new List<(string name, object val, bool output, string var)>();
        foreach (var a in SplitTop(t.Skip(i).ToList()))
        {
            if (a.Count == 0) continue;
            string nm = null; var e = a;
            if (a.Count > 2 && a[0].K == TK.Var && a[1].IsOp("=")) { nm = a[0].T; e = a.Skip(2).ToList(); }
            bool output = e.Count > 1 && (e[^1].Is("OUTPUT") || e[^1].Is("OUT"));
            if (output) e = e.Take(e.Count - 1).ToList();
            object v = e.Count == 1 && e[0].Is("DEFAULT") ? DefaultMarker : Eval(e);
            args.Add((nm, v, output, output && e.Count == 1 && e[0].K == TK.Var ? e[0].T.ToLowerInvariant() : null));
        }
        if (pname.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            var vars = new Dictionary<string, object>();
            // The parameter definition string in the second argument is ignored here, so values
            // keep their own types; SQL Server declares the parameters from it.
            foreach (var a in args.Skip(2)) if (a.name != null) vars[a.name.Trim().ToLowerInvariant()] = a.val;
            var saved = V; try { RunBatchShared(Val.Str(args[0].val), vars); } finally { V = saved; }
            foreach (var a in args.Skip(2)) if (a.output && a.var != null) V[a.var] = vars.GetValueOrDefault(a.name.Trim().ToLowerInvariant());
            return;
        }
        var (status, outs) = CallProc(pname, args.Select(a => (a.name, a.val, a.output)).ToList(), Lexer.Emit(nameToks));
        for (int k = 0; k < args.Count; k++) if (args[k].var != null) V[args[k].var] = outs[k];
        if (ret != null) V[ret] = status;
    }
    static readonly object DefaultMarker = new();

    void RunBatchShared(string sql, Dictionary<string, object> vars)
    {
        V = vars; depth++;
        try { ExecList(new Parser(Lexer.Lex(sql)).Batch()); } catch (Signal) { } finally { depth--; }
    }

    Proc LoadProc(string name)
    {
        var file = Srv.ProcFile(name); if (file == null) return null;
        var stamp = File.GetLastWriteTimeUtc(file);
        lock (procCache) if (procCache.TryGetValue(file, out var c) && c.Stamp == stamp) return c;
        var t = Lexer.Lex(File.ReadAllText(file)); var p = new Proc { Stamp = stamp };
        if (t.Count > 2 && (t[0].Is("CREATE") || t[0].Is("ALTER")) && (t[1].Is("PROCEDURE") || t[1].Is("PROC")))
        {
            int i = 2; while (i + 1 < t.Count && t[i + 1].IsOp(".")) i += 2; i++;
            int asi = Depth0(t, x => x.Is("AS"), i);
            var ps = t.GetRange(i, asi - i); if (ps.Count > 0 && ps[0].IsOp("(")) ps = ps.Skip(1).Take(ps.Count - 2).ToList();
            foreach (var d in SplitTop(ps))
            {
                int eq = d.FindIndex(x => x.IsOp("=")); bool output = d.Any(x => x.Is("OUTPUT") || x.Is("OUT"));
                var typeToks = d.Skip(1).Take((eq < 0 ? d.Count : eq) - 1).Where(x => !x.Is("OUTPUT") && !x.Is("OUT") && !x.Is("AS") && !x.Is("READONLY"));
                object def = null;
                if (eq > 0) { var dv = d.Skip(eq + 1).Where(x => !x.Is("OUTPUT") && !x.Is("OUT")).ToList(); def = dv.Count == 1 && dv[0].Is("NULL") ? null : Eval(dv); }
                p.Params.Add((d[0].T.ToLowerInvariant(), Lexer.Emit(typeToks).Replace(" ", ""), def, eq > 0, output));
            }
            t = t.Skip(asi + 1).ToList(); p.Header = true;
        }
        p.Body = new Parser(t).Batch();
        lock (procCache) procCache[file] = p;
        return p;
    }

    public (long status, object[] outs) CallProc(string name, List<(string name, object val, bool output)> args, string asSent)
    {
        var proc = LoadProc(name) ?? throw new SqlErr(2812, $"Could not find stored procedure '{asSent}'.");
        var nv = new Dictionary<string, object>(); var nt = new Dictionary<string, string>();
        foreach (var p in proc.Params) { nv[p.name] = p.def; nt[p.name] = p.type; }
        var keys = new string[args.Count];
        for (int k = 0; k < args.Count; k++)
        {
            var a = args[k];
            var key = a.name != null ? (a.name.Trim().StartsWith('@') ? "" : "@") + a.name.Trim().ToLowerInvariant()
                : k < proc.Params.Count ? proc.Params[k].name : throw new SqlErr(8144, $"Procedure or function {name} has too many arguments specified.");
            if (proc.Header && !nv.ContainsKey(key)) throw new SqlErr(8145, $"{a.name} is not a parameter for procedure {name}.");
            keys[k] = key;
            if (a.val != DefaultMarker) nv[key] = a.val;
        }
        foreach (var p in proc.Params)
            if (!p.hasDef && !p.output && !keys.Contains(p.name)) throw new SqlErr(201, $"Procedure or function '{name}' expects parameter '{p.name}', which was not supplied.");
        var savedV = V; var savedT = VT; var savedLast = LastResult;
        V = nv; VT = nt; depth++; LastResult = null; long status = 0;
        foreach (var k in nt.Keys.ToList()) if (nv[k] != null && nt[k] != "") Assign(k, nv[k]);
        try { ExecList(proc.Body); }
        catch (Signal s) when (s.Kind == 0) { status = s.Status; }
        catch (SqlErr e) { ErrProc = name; throw new SqlErr(e.Number, e.Message, e.Class, e.State); }
        finally { depth--; V = savedV; VT = savedT; }
        var last = LastResult; LastResult = savedLast;
        var outs = new object[args.Count];
        for (int k = 0; k < args.Count; k++)
        {
            if (!args[k].output) continue;
            var col = keys[k].TrimStart('@'); int ci = last?.cols.FindIndex(c => c.name.Equals(col, StringComparison.OrdinalIgnoreCase)) ?? -1;
            outs[k] = ci >= 0 && last?.row != null ? last.Value.row[ci] : nv.GetValueOrDefault(keys[k]);
        }
        return (status, outs);
    }

    // Scalar user functions: functions/<name>.sql holds "[CREATE FUNCTION name(@a type, ...) RETURNS type AS] RETURN expr" or a SELECT.
    public object CallFunction(string name, object[] args)
    {
        // A function with no file yields null in this stub, unlike SQL Server, which raises an
        // error for an unknown function.
        var file = Srv.FuncFile(name); if (file == null) return null;
        var t = Lexer.Lex(File.ReadAllText(file)); var vars = new Dictionary<string, object>();
        if (t.Count > 2 && (t[0].Is("CREATE") || t[0].Is("ALTER")))
        {
            int p = t.FindIndex(x => x.IsOp("(")); int e = Depth0(t, x => x.Is("RETURNS"), p);
            var ps = SplitTop(t.GetRange(p + 1, e - p - 2)); int k = 0;
            foreach (var d in ps) if (d.Count > 0) vars[d[0].T.ToLowerInvariant()] = k < args.Length ? args[k++] : null;
            int asi = Depth0(t, x => x.Is("AS"), e); t = t.Skip(asi + 1).ToList();
        }
        if (t.Count > 0 && t[0].Is("BEGIN") && t[^1].Is("END")) t = t.Skip(1).Take(t.Count - 2).ToList();
        if (t.Count > 0 && t[0].Is("RETURN")) t[0] = W("SELECT");
        var saved = V; var savedOut = Out; V = vars; Out = new TdsBuf(); var lr = LastResult; LastResult = null;
        try { depth++; ExecList(new Parser(t).Batch()); return LastResult?.row?[0]; }
        catch (Signal) { return LastResult?.row?[0]; }
        finally { depth--; V = saved; Out = savedOut; LastResult = lr; }
    }
}
