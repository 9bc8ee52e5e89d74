// Stand-in for SQL Server: speaks TDS to Mono's System.Data.SqlClient and keeps each database in a SQLite file.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServer;

static class Program
{
    static int Main(string[] args)
    {
        int port = 1433; string data = null; var seeds = new List<string>();
        for (int i = 0; i < args.Length; i++)
            switch (args[i])
            {
                case "--port": port = int.Parse(args[++i]); break;
                case "--data": data = args[++i]; break;
                case "--seed": seeds.Add(args[++i]); break;
                default: Console.Error.WriteLine($"unknown argument {args[i]}"); return 2;
            }
        if (data == null) { Console.Error.WriteLine("usage: SqlServer [--port N] --data DIR [--seed FILE]..."); return 2; }
        var root = AppContext.BaseDirectory;
        var srv = new Server(Path.GetFullPath(data), root);
        if (srv.Init())
        {
            if (seeds.Count == 0) seeds.Add(Path.Combine(root, "seed.sql"));
            foreach (var f in seeds)
            {
                var s = new Session(srv, null, "master") { Out = new TdsBuf() };
                try { s.RunBatch(File.ReadAllText(f)); }
                catch (Exception e) { Console.Error.WriteLine($"seed {f}: {Session.Map(e).Message}"); return 1; }
                finally { s.Close(); }
            }
        }
        var l = new TcpListener(IPAddress.Loopback, port);
        l.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        Console.Out.Flush();
        while (true)
        {
            var c = l.AcceptTcpClient();
            new Thread(() => Conn(srv, c)) { IsBackground = true }.Start();
        }
    }

    static void Conn(Server srv, TcpClient client)
    {
        Session s = null;
        try
        {
            client.NoDelay = true;
            var io = new TdsIO(client.GetStream());
            while (true)
            {
                var msg = io.Read(out var type, out var status);
                // The client's prelogin message is not read, so every client gets the same fixed
                // reply, whereas SQL Server's reply depends on the options the client sends.
                if (type == 0x12) { io.Send(0x04, Prelogin()); continue; }
                if (type == 0x10) { s = Login(srv, io, msg); if (s == null) return; continue; }
                if (s == null) return;
                var o = new TdsBuf();
                if (type == 0x06) { o.Done(0xFD, 0x20, 0, 0); io.Send(0x04, o); continue; }
                if ((status & 0x08) != 0) s.Reset();
                s.Out = o; s.Rpc = type == 0x03;
                try
                {
                    if (type == 0x01) { var r = new Rd(msg); r.SkipAllHeaders(); s.RunBatch(Encoding.Unicode.GetString(msg, r.P, msg.Length - r.P)); }
                    else if (type == 0x03) Rpc(s, msg);
                    else if (type == 0x0E) Tm(s, msg);
                    else throw new SqlErr(50000, $"Unsupported TDS message type 0x{type:X2}.");
                }
                catch (Exception e)
                {
                    var m = Session.Map(e);
                    o.Error(m.Number, m.Class, m.Message, m.State);
                    o.Done(s.Rpc ? (byte)0xFE : (byte)0xFD, 0x02, 0, 0);
                }
                o.EndDone();
                io.Send(0x04, o);
            }
        }
        catch (Exception e) when (e is EndOfStreamException or IOException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally { s?.Close(); client.Dispose(); }
    }

    static byte[] Prelogin() => new byte[] {
        0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF,
        0x0F, 0x00, 0x07, 0xD0, 0, 0, 2, 0, 0 };

    static Session Login(Server srv, TdsIO io, byte[] m)
    {
        int Off(int p) => BitConverter.ToUInt16(m, p);
        int Len(int p) => BitConverter.ToUInt16(m, p + 2);
        string S(int p) => Encoding.Unicode.GetString(m, Off(p), Len(p) * 2);
        var pb = m.AsSpan(Off(44), Len(44) * 2).ToArray();
        for (int i = 0; i < pb.Length; i++) { int b = pb[i] ^ 0xA5; pb[i] = (byte)((b >> 4) | (b << 4)); }
        string user = S(40), pwd = Encoding.Unicode.GetString(pb), db = S(68);
        var o = new TdsBuf();
        if (!srv.CheckLogin(user, pwd))
        {
            o.Error(18456, 14, $"Login failed for user '{user}'.");
            o.Done(0xFD, 0x02, 0, 0); io.Send(0x04, o); return null;
        }
        if (db == "") db = "master";
        if (!srv.DbExists(db) || !srv.HasAccess(user, db))
        {
            o.Error(4060, 11, $"Cannot open database \"{db}\" requested by the login. The login failed.");
            o.Error(18456, 14, $"Login failed for user '{user}'.");
            o.Done(0xFD, 0x02, 0, 0); io.Send(0x04, o); return null;
        }
        var s = new Session(srv, user, db) { Host = S(36), App = S(48) };
        o.EnvStr(1, s.Db, "master");
        o.Info(5701, $"Changed database context to '{s.Db}'.");
        o.Env(7, TdsBuf.Collation, Array.Empty<byte>());
        o.EnvStr(2, "us_english", "");
        o.B(0xAD); o.U16(50); o.B(1); o.Bytes(new byte[] { 0x74, 0, 0, 4 }); o.BVar("Microsoft SQL Server"); o.Bytes(new byte[] { 0x0F, 0, 0x07, 0xD0 });
        int size = Math.Clamp(BitConverter.ToInt32(m, 8), 512, 32767);
        o.EnvStr(4, size.ToString(), "4096");
        o.Done(0xFD, 0, 0, 0);
        io.Send(0x04, o); io.PacketSize = size;
        return s;
    }

    static void Rpc(Session s, byte[] msg)
    {
        var r = new Rd(msg); r.SkipAllHeaders();
        int nl = r.U16(); string name = null;
        // Only the procedure id the code maps to sp_executesql is accepted here; SQL Server also
        // runs its other numbered RPC procedures, which throw in this stub.
        if (nl == 0xFFFF) { int id = r.U16(); name = id == 10 ? "sp_executesql" : throw new SqlErr(50000, $"RPC procedure id {id} is not supported by the stand-in."); }
        else name = r.Str(nl);
        r.U16();
        var ps = new List<RpcParam>();
        while (r.More && r.D[r.P] != 0x80) ps.Add(RpcReader.Param(r));
        var last = name.Replace("[", "").Replace("]", "").Split('.')[^1];
        long status = 0;
        if (last.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            if (ps.Count == 0) throw new SqlErr(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
            var rest = ps.Skip(2).ToList();
            s.RunExecuteSql(Val.Str(ps[0].Value) ?? "", ps.Count > 1 ? Val.Str(ps[1].Value) : null, rest);
        }
        else if (last.Equals("sp_reset_connection", StringComparison.OrdinalIgnoreCase)) s.Reset();
        else
        {
            var (st, outs) = s.CallProc(last, ps.Select(p => (p.Name, p.Value, p.Output)).ToList(), name);
            status = st;
            for (int i = 0; i < ps.Count; i++) if (ps[i].Output) ps[i].Value = outs[i];
        }
        var o = s.Out;
        o.B(0x79); o.I32((int)status);
        for (int i = 0; i < ps.Count; i++)
        {
            var p = ps[i]; if (!p.Output) continue;
            o.B(0xAC); o.U16(i); o.BVar(p.Name); o.B(1); o.I32(0); o.U16(1);
            o.TypeInfo(p.Type); o.Value(p.Type, p.Value);
        }
        o.Done(0xFE, 0, 0, 0);
    }

    static void Tm(Session s, byte[] msg)
    {
        var r = new Rd(msg); r.SkipAllHeaders();
        int req = r.U16();
        // Only begin, commit and rollback requests do anything here; any other transaction-manager
        // request still gets a DONE but has no effect, unlike SQL Server, which acts on it or
        // rejects it.
        switch (req)
        {
            case 5: s.Begin(); break;
            case 7: case 8:
                {
                    int nl = r.More ? r.U8() : 0; r.P += nl * 2; int flags = r.More ? r.U8() : 0;
                    if (req == 7) s.Commit(false); else s.Rollback(false);
                    if ((flags & 1) != 0) s.Begin();
                    break;
                }
        }
        s.Out.Done(0xFD, 0, 0, 0);
    }
}
