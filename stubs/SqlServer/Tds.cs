/*
 * Builds and parses SQL Server TDS traffic for a subset of types. ColType maps declared or
 * inferred column types to wire kinds. TdsBuf writes token streams: column metadata, rows,
 * messages and DONE tokens. TdsIO reassembles incoming messages and splits outgoing ones into
 * packets on a network stream. RpcReader decodes RPC parameters through the Rd cursor.
 */
using System.Net.Sockets;
using System.Text;

namespace SqlServer;

// Wire type of a result column or an output parameter.
enum CK { Int, Float, Dec, Date, Bit, Guid, NVar, RowVer, Bin }

record ColType(CK K, int Len = 0, int P = 0, int S = 0)
{
    public static ColType FromDecl(string decl)
    {
        if (string.IsNullOrWhiteSpace(decl)) return null;
        var d = decl.Trim().ToLowerInvariant();
        int p = d.IndexOf('(');
        string b = (p < 0 ? d : d[..p]).Trim();
        var args = p < 0 ? Array.Empty<string>() : d[(p + 1)..].TrimEnd(')', ' ').Split(',', StringSplitOptions.TrimEntries);
        int A(int i, int def) => args.Length > i && int.TryParse(args[i], out var v) ? v : def;
        // This mapping differs from SQL Server in three ways. Real becomes an 8-byte float, where
        // SQL Server's real is 4 bytes. Date, smalldatetime and datetime2 all become the 8-byte
        // datetime kind. Any unrecognized type name falls to the default branch and becomes
        // nvarchar, where SQL Server rejects an unknown type.
        switch (b)
        {
            case "int": case "integer": return new(CK.Int, 4);
            case "bigint": return new(CK.Int, 8);
            case "smallint": return new(CK.Int, 2);
            case "tinyint": return new(CK.Int, 1);
            case "bit": return new(CK.Bit);
            case "float": case "real": case "double": return new(CK.Float);
            case "decimal": case "numeric":
                // A bare decimal or numeric gets precision 19 and scale 6 here, while SQL Server
                // defaults it to precision 18 and scale 0.
                return args.Length == 0 ? new(CK.Dec, 0, 19, 6) : new(CK.Dec, 0, Math.Min(38, A(0, 18)), A(1, 0));
            case "money": case "smallmoney": return new(CK.Dec, 0, 19, 4);
            case "datetime": case "date": case "smalldatetime": case "datetime2": return new(CK.Date);
            case "uniqueidentifier": return new(CK.Guid);
            case "rowversion": case "timestamp": return new(CK.RowVer);
            case "varbinary": case "binary": case "image": return new(CK.Bin);
            default:
                int n = A(0, 4000);
                return new(CK.NVar, n < 1 || n > 4000 ? -1 : n);
        }
    }

    // Infer a type from the values of a computed column.
    public static ColType Infer(IEnumerable<object> vals)
    {
        bool l = false, f = false, s = false, bin = false, date = true, guid = true; int max = 0;
        foreach (var v in vals)
            switch (v)
            {
                case null: case DBNull: break;
                case long: l = true; break;
                case double: f = true; break;
                case byte[]: bin = true; break;
                case string x: s = true; max = Math.Max(max, x.Length); date &= Val.IsDate(x); guid &= x.Length == 36 && System.Guid.TryParse(x, out _); break;
                default: s = true; break;
            }
        if (s && !l && !f && !bin && date) return new(CK.Date);
        if (s && !l && !f && !bin && guid) return new(CK.Guid);
        if (s || (bin && (l || f))) return new(CK.NVar, max > 4000 ? -1 : 4000);
        if (bin) return new(CK.Bin);
        if (f) return new(CK.Float);
        if (l) return new(CK.Int, 8);
        return new(CK.Int, 4);
    }

    public bool Accepts(object v) => v is null or DBNull || Val.Coerce(this, v, out var c) && (K != CK.NVar || Len < 0 || ((string)c).Length == Val.Str(v).Length);
}

// Builds a TDS token stream.
class TdsBuf
{
    public MemoryStream M = new();
    public int LastDone = -1;
    public void B(byte b) => M.WriteByte(b);
    public void Bytes(byte[] b) => M.Write(b);
    public void U16(int v) { B((byte)v); B((byte)(v >> 8)); }
    public void I32(int v) => Bytes(BitConverter.GetBytes(v));
    public void I64(long v) => Bytes(BitConverter.GetBytes(v));
    public void BVar(string s) { s ??= ""; B((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVar(string s) { s ??= ""; U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public void Env(byte type, byte[] nv, byte[] ov)
    {
        B(0xE3); U16(1 + 1 + nv.Length + 1 + ov.Length); B(type); B((byte)nv.Length); Bytes(nv); B((byte)ov.Length); Bytes(ov);
    }
    public void EnvStr(byte type, string nv, string ov)
    {
        var a = Encoding.Unicode.GetBytes(nv); var b = Encoding.Unicode.GetBytes(ov);
        B(0xE3); U16(1 + 1 + a.Length + 1 + b.Length); B(type); B((byte)nv.Length); Bytes(a); B((byte)ov.Length); Bytes(b);
    }
    void Msg(byte tok, int number, byte state, byte cls, string msg, string proc, int line)
    {
        msg ??= ""; proc ??= "";
        // Every error and info message reports this fixed server name rather than the name of the
        // host.
        const string srv = "SQLSTANDIN";
        B(tok); U16(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + srv.Length * 2 + 1 + proc.Length * 2 + 4);
        I32(number); B(state); B(cls); UsVar(msg); BVar(srv); BVar(proc); I32(line);
    }
    public void Error(int number, byte cls, string msg, byte state = 1, string proc = "", int line = 1) => Msg(0xAA, number, state, cls, msg, proc, line);
    public void Info(int number, string msg) => Msg(0xAB, number, 2, 0, msg, "", 1);

    public void Done(byte tok, int status, int cmd, long rows)
    {
        LastDone = (int)M.Length; B(tok); U16(status); U16(cmd); I64(rows);
    }
    // Clears the "more" bit of the last DONE written.
    public void EndDone()
    {
        if (LastDone < 0) { Done(0xFD, 0, 0, 0); return; }
        var b = M.GetBuffer(); b[LastDone + 1] &= 0xFE;
    }

    public void TypeInfo(ColType t)
    {
        switch (t.K)
        {
            case CK.Int: B(0x26); B((byte)t.Len); break;
            case CK.Float: B(0x6D); B(8); break;
            case CK.Dec: B(0x6A); B(17); B((byte)t.P); B((byte)t.S); break;
            case CK.Date: B(0x6F); B(8); break;
            case CK.Bit: B(0x68); B(1); break;
            case CK.Guid: B(0x24); B(16); break;
            case CK.RowVer: B(0xAD); U16(8); break;
            case CK.Bin: B(0xA5); U16(0xFFFF); break;
            default: B(0xE7); U16(t.Len < 0 ? 0xFFFF : t.Len * 2); Bytes(Collation); break;
        }
    }

    public void Value(ColType t, object v)
    {
        bool ok = Val.Coerce(t, v, out var c);
        if (!ok) c = null;
        switch (t.K)
        {
            case CK.Int:
                if (c == null) { B(0); break; }
                long l = (long)c; B((byte)t.Len);
                Bytes(t.Len switch { 1 => new[] { (byte)l }, 2 => BitConverter.GetBytes((short)l), 4 => BitConverter.GetBytes((int)l), _ => BitConverter.GetBytes(l) });
                break;
            case CK.Float: if (c == null) B(0); else { B(8); Bytes(BitConverter.GetBytes((double)c)); } break;
            case CK.Bit: if (c == null) B(0); else { B(1); B((byte)((bool)c ? 1 : 0)); } break;
            case CK.Guid: if (c == null) B(0); else { B(16); Bytes(((Guid)c).ToByteArray()); } break;
            case CK.Date:
                if (c == null) { B(0); break; }
                var dt = (DateTime)c; var days = (dt.Date - new DateTime(1900, 1, 1)).Days;
                B(8); I32(days); I32((int)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3));
                break;
            case CK.Dec:
                if (c == null) { B(0); break; }
                decimal d = (decimal)c;
                decimal sc = Math.Round(d * Pow10(t.S), 0);
                var bits = decimal.GetBits(Math.Abs(sc));
                B(17); B((byte)(sc < 0 ? 0 : 1)); I32(bits[0]); I32(bits[1]); I32(bits[2]); I32(0);
                break;
            case CK.RowVer:
                if (c == null) { U16(0xFFFF); break; }
                var rb = BitConverter.GetBytes((long)c); Array.Reverse(rb); U16(8); Bytes(rb);
                break;
            case CK.Bin:
                if (c == null) { I64(-1); break; }
                Plp((byte[])c); break;
            default:
                if (c == null) { if (t.Len < 0) I64(-1); else U16(0xFFFF); break; }
                var sb = Encoding.Unicode.GetBytes((string)c);
                if (t.Len < 0) Plp(sb); else { U16(sb.Length); Bytes(sb); }
                break;
        }
    }
    void Plp(byte[] b) { I64(b.Length); if (b.Length > 0) { I32(b.Length); Bytes(b); } I32(0); }
    static decimal Pow10(int n) { decimal r = 1; for (int i = 0; i < n; i++) r *= 10; return r; }

    public void ColMeta(IList<(string name, ColType t)> cols)
    {
        B(0x81); U16(cols.Count);
        foreach (var (name, t) in cols) { I32(0); U16(t.K == CK.RowVer ? 0x0001 | 0x0008 : 0x0001); TypeInfo(t); BVar(name); }
    }
    public void Row(IList<(string name, ColType t)> cols, object[] row)
    {
        B(0xD1);
        for (int i = 0; i < cols.Count; i++) Value(cols[i].t, row[i]);
    }
}

// Packet level: reads whole messages, writes messages split into packets.
class TdsIO
{
    readonly NetworkStream s;
    byte pid;
    public int PacketSize = 4096;
    public TdsIO(NetworkStream s) { this.s = s; }

    void ReadFull(byte[] b, int n)
    {
        int o = 0;
        while (o < n) { int r = s.Read(b, o, n - o); if (r <= 0) throw new EndOfStreamException(); o += r; }
    }
    public byte[] Read(out byte type, out byte status)
    {
        var ms = new MemoryStream(); var h = new byte[8]; type = 0; status = 0; bool first = true;
        while (true)
        {
            ReadFull(h, 8);
            if (first) { type = h[0]; status = h[1]; first = false; }
            int len = (h[2] << 8) | h[3];
            var d = new byte[len - 8]; ReadFull(d, d.Length); ms.Write(d);
            if ((h[1] & 1) != 0) return ms.ToArray();
        }
    }
    public void Send(byte type, TdsBuf buf) => Send(type, buf.M.ToArray());
    public void Send(byte type, byte[] data)
    {
        int max = Math.Max(512, PacketSize) - 8, o = 0;
        var outp = new MemoryStream();
        do
        {
            int n = Math.Min(max, data.Length - o); bool last = o + n >= data.Length;
            outp.WriteByte(type); outp.WriteByte((byte)(last ? 1 : 0));
            outp.WriteByte((byte)((n + 8) >> 8)); outp.WriteByte((byte)(n + 8));
            // The packet header always carries session id 51 here, whereas SQL Server puts the
            // connection's own session id in these two bytes.
            outp.WriteByte(0); outp.WriteByte(51); outp.WriteByte(++pid); outp.WriteByte(0);
            outp.Write(data, o, n); o += n;
        } while (o < data.Length);
        s.Write(outp.GetBuffer(), 0, (int)outp.Length); s.Flush();
    }
}

// Reads request payloads.
class Rd
{
    public byte[] D; public int P;
    public Rd(byte[] d, int p = 0) { D = d; P = p; }
    public bool More => P < D.Length;
    public byte U8() => D[P++];
    public int U16() { int v = D[P] | (D[P + 1] << 8); P += 2; return v; }
    public int I32() { int v = BitConverter.ToInt32(D, P); P += 4; return v; }
    public long I64() { long v = BitConverter.ToInt64(D, P); P += 8; return v; }
    public byte[] Take(int n) { var b = D.AsSpan(P, n).ToArray(); P += n; return b; }
    public string Str(int chars) { var s = Encoding.Unicode.GetString(D, P, chars * 2); P += chars * 2; return s; }
    public void SkipAllHeaders() { if (D.Length >= 4) { int n = BitConverter.ToInt32(D, 0); if (n >= 4 && n <= D.Length) P = n; } }
}

// An RPC parameter as sent by the client.
class RpcParam
{
    public string Name; public bool Output; public ColType Type; public object Value;
}

static class RpcReader
{
    static readonly DateTime D1900 = new(1900, 1, 1);
    public static RpcParam Param(Rd r)
    {
        var p = new RpcParam();
        int nl = r.U8(); p.Name = r.Str(nl); p.Output = (r.U8() & 1) != 0;
        byte t = r.U8();
        switch (t)
        {
            case 0x1F: p.Type = new(CK.Int, 4); break;
            case 0x30: p.Type = new(CK.Int, 1); p.Value = (long)r.U8(); break;
            case 0x34: p.Type = new(CK.Int, 2); p.Value = (long)(short)r.U16(); break;
            case 0x38: p.Type = new(CK.Int, 4); p.Value = (long)r.I32(); break;
            case 0x7F: p.Type = new(CK.Int, 8); p.Value = r.I64(); break;
            case 0x32: p.Type = new(CK.Bit); p.Value = (long)r.U8(); break;
            case 0x3B: p.Type = new(CK.Float); p.Value = (double)BitConverter.ToSingle(r.Take(4)); break;
            case 0x3E: p.Type = new(CK.Float); p.Value = BitConverter.ToDouble(r.Take(8)); break;
            case 0x3D: p.Type = new(CK.Date); p.Value = DateTime8(r); break;
            case 0x3A: p.Type = new(CK.Date); p.Value = Small(r); break;
            case 0x3C: p.Type = new(CK.Dec, 0, 19, 4); p.Value = Money8(r); break;
            case 0x7A: p.Type = new(CK.Dec, 0, 10, 4); p.Value = r.I32() / 10000.0; break;
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                {
                    int max = r.U8(); int len = r.U8();
                    p.Type = t switch
                    {
                        0x26 => new(CK.Int, max), 0x68 => new(CK.Bit), 0x6D => new(CK.Float), 0x6E => new(CK.Dec, 0, 19, 4),
                        0x6F => new(CK.Date), _ => new(CK.Guid)
                    };
                    if (len == 0) break;
                    int st = r.P;
                    p.Value = t switch
                    {
                        0x26 => len switch { 1 => (long)r.U8(), 2 => (long)(short)r.U16(), 4 => (long)r.I32(), _ => r.I64() },
                        0x68 => (long)r.U8(),
                        0x6D => len == 4 ? (double)BitConverter.ToSingle(r.Take(4)) : BitConverter.ToDouble(r.Take(8)),
                        0x6E => len == 4 ? r.I32() / 10000.0 : Money8(r),
                        0x6F => len == 4 ? Small(r) : DateTime8(r),
                        _ => new Guid(r.Take(16)).ToString().ToUpperInvariant()
                    };
                    r.P = st + len;
                    break;
                }
            case 0x6A: case 0x6C: case 0x37: case 0x3F:
                {
                    r.U8(); int prec = r.U8(), scale = r.U8(); int len = r.U8();
                    p.Type = new(CK.Dec, 0, prec, scale);
                    if (len == 0) break;
                    int sign = r.U8(); var mag = r.Take(len - 1);
                    var bi = new System.Numerics.BigInteger(mag, true);
                    double dv = (double)bi / Math.Pow(10, scale); if (sign == 0) dv = -dv;
                    p.Value = scale == 0 && bi < long.MaxValue ? (object)(sign == 0 ? -(long)bi : (long)bi) : dv;
                    break;
                }
            case 0x28: { p.Type = new(CK.Date); int len = r.U8(); if (len > 0) p.Value = Val.Fmt(new DateTime(1, 1, 1).AddDays(Days3(r))); break; }
            case 0x29: case 0x2A: case 0x2B:
                {
                    int scale = r.U8(); int len = r.U8(); p.Type = t == 0x29 ? new(CK.NVar, 16) : new(CK.Date);
                    if (len == 0) break;
                    int tl = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                    var tb = r.Take(tl); long ticks = 0; for (int i = tl - 1; i >= 0; i--) ticks = ticks * 256 + tb[i];
                    for (int i = scale; i < 7; i++) ticks *= 10;
                    if (t == 0x29) { p.Value = new TimeSpan(ticks).ToString(@"hh\:mm\:ss\.fffffff"); break; }
                    var dt = new DateTime(1, 1, 1).AddDays(Days3(r)).AddTicks(ticks);
                    if (t == 0x2B) r.U16();
                    p.Value = Val.Fmt(dt);
                    break;
                }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                {
                    int max = r.U16(); bool uni = t == 0xE7 || t == 0xEF, bin = t == 0xA5 || t == 0xAD;
                    if (!bin) r.Take(5);
                    p.Type = bin ? new(CK.Bin) : new(CK.NVar, max == 0xFFFF ? -1 : (uni ? max / 2 : max));
                    byte[] data;
                    if (max == 0xFFFF)
                    {
                        long total = r.I64(); if (total == -1) break;
                        var ms = new MemoryStream(); int cl;
                        while ((cl = r.I32()) != 0) ms.Write(r.Take(cl));
                        data = ms.ToArray();
                    }
                    else { int len = r.U16(); if (len == 0xFFFF) break; data = r.Take(len); }
                    p.Value = bin ? data : uni ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
                    break;
                }
            case 0x63: case 0x23: case 0x22:
                {
                    r.I32(); if (t != 0x22) r.Take(5);
                    p.Type = t == 0x22 ? new(CK.Bin) : new(CK.NVar, -1);
                    int len = r.I32(); if (len == -1) break; var data = r.Take(len);
                    p.Value = t == 0x22 ? data : t == 0x63 ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
                    break;
                }
            default: throw new SqlErr(8016, $"The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect. Parameter {p.Name}: data type 0x{t:X2} is unknown.");
        }
        return p;
    }
    static int Days3(Rd r) { var b = r.Take(3); return b[0] | (b[1] << 8) | (b[2] << 16); }
    static string DateTime8(Rd r) { int days = r.I32(); uint ticks = (uint)r.I32(); return Val.Fmt(D1900.AddDays(days).AddMilliseconds(Math.Round(ticks / 0.3))); }
    static string Small(Rd r) { int days = r.U16(), mins = r.U16(); return Val.Fmt(D1900.AddDays(days).AddMinutes(mins)); }
    static double Money8(Rd r) { long hi = (uint)r.I32(), lo = (uint)r.I32(); return ((hi << 32) | lo) / 10000.0; }
}
