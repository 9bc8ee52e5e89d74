/*
 * Gives a SQLite connection T-SQL behaviour: Val converts stored values to SQL Server types and
 * does casts, comparisons and date arithmetic, and Register installs these as SQLite functions and
 * the TSQL collation. The session-bound functions read the given Session. Results pass through
 * Out, so bools, dates and GUIDs reach SQLite as integers and strings.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServer;

class SqlErr : Exception
{
    public int Number; public byte Class, State;
    public SqlErr(int number, string msg, byte cls = 16, byte state = 1) : base(msg) { Number = number; Class = cls; State = state; }
}

// Value conversions between SQLite storage values and SQL Server types.
static class Val
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public static readonly DateTime D1900 = new(1900, 1, 1);
    public static string Fmt(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
    static readonly Regex DateRx = new(@"^\d{4}-\d{2}-\d{2}([ T]\d{2}:\d{2}(:\d{2}(\.\d{1,7})?)?)?$", RegexOptions.Compiled);
    static readonly string[] Formats = {
        "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm", "yyyy-MM-ddTHH:mm", "yyyy-MM-dd",
        "yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm:ss.FFF", "d.M.yyyy", "d.M.yyyy H:mm:ss", "d.M.yyyy H:mm", "d. M. yyyy",
        "HH:mm:ss.FFFFFFF", "H:mm", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK", "yyyy-MM-dd HH:mm:ss.FFFFFFFK" };

    public static bool IsDate(string s) => s.Length >= 10 && char.IsDigit(s[0]) && DateRx.IsMatch(s) && s[4] == '-' && !s.Contains('T');
    public static object N(object o) => o is DBNull ? null : o;

    public static bool ToDate(object v, out DateTime d)
    {
        d = default; v = N(v);
        switch (v)
        {
            case DateTime x: d = x; return true;
            case long l: d = D1900.AddDays(l); return true;
            case double f: d = D1900.AddDays(f); return true;
            case string s:
                s = s.Trim();
                if (s == "") { d = D1900; return true; }
                if (DateTime.TryParseExact(s, Formats, Inv, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault, out d))
                { if (d.Year == 1 && d.DayOfYear == 1 && !s.Contains('-') && !s.Contains('.')) d = D1900.Add(d.TimeOfDay); if (d.Kind == DateTimeKind.Utc) d = d.ToLocalTime(); return true; }
                return DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d);
        }
        return false;
    }

    public static bool ToDouble(object v, out double d)
    {
        d = 0;
        switch (N(v))
        {
            case long l: d = l; return true;
            case double f: d = f; return true;
            case decimal m: d = (double)m; return true;
            case bool b: d = b ? 1 : 0; return true;
            case string s: s = s.Trim(); if (s == "") return true; return double.TryParse(s, NumberStyles.Float, Inv, out d);
        }
        return false;
    }

    public static string Str(object v) => N(v) switch
    {
        null => null,
        string s => s,
        double d => d.ToString("R", Inv),
        long l => l.ToString(Inv),
        byte[] b => "0x" + Convert.ToHexString(b),
        DateTime t => Fmt(t),
        IFormattable f => f.ToString(null, Inv),
        var o => o.ToString()
    };

    public static bool Coerce(ColType t, object v, out object c)
    {
        c = null; v = N(v);
        if (v == null) return true;
        switch (t.K)
        {
            case CK.Int:
                if (v is long l) { c = l; break; }
                if (v is byte[] bb && bb.Length <= 8) { long x = 0; foreach (var b in bb) x = x << 8 | b; c = x; break; }
                if (!ToDouble(v, out var d) || d != Math.Floor(d) || Math.Abs(d) > 9.2e18) return false;
                c = (long)d; break;
            case CK.Float: if (!ToDouble(v, out var f)) return false; c = f; break;
            case CK.Dec:
                if (v is long dl) { c = (decimal)dl; break; }
                if (v is string ds && decimal.TryParse(ds.Trim(), NumberStyles.Float, Inv, out var dm)) { c = dm; break; }
                if (!ToDouble(v, out var dd) || Math.Abs(dd) > 7e28) return false;
                c = (decimal)dd; break;
            case CK.Date: if (!ToDate(v, out var dt)) return false; c = dt; break;
            case CK.Bit:
                if (v is string bs)
                {
                    bs = bs.Trim().ToUpperInvariant();
                    if (bs is "TRUE" or "T" or "1") { c = true; break; } if (bs is "FALSE" or "F" or "0" or "") { c = false; break; }
                    return false;
                }
                if (!ToDouble(v, out var bd)) return false; c = bd != 0; break;
            case CK.Guid:
                if (v is byte[] gb && gb.Length == 16) { c = new Guid(gb); break; }
                if (v is string gs && Guid.TryParse(gs, out var g)) { c = g; break; }
                return false;
            case CK.RowVer:
                if (v is long rl) { c = rl; break; }
                if (v is byte[] rb && rb.Length <= 8) { long x = 0; foreach (var b in rb) x = x << 8 | b; c = x; break; }
                return false;
            case CK.Bin:
                if (v is byte[]) { c = v; break; }
                if (v is long bl) { var b8 = BitConverter.GetBytes(bl); Array.Reverse(b8); c = b8; break; }
                if (v is string sb) { c = System.Text.Encoding.UTF8.GetBytes(sb); break; }
                return false;
            default:
                var s = Str(v);
                c = t.Len > 0 && s.Length > t.Len ? s[..t.Len] : s; break;
        }
        return true;
    }

    // Comparison key of the TSQL collation: case-insensitive, trailing blanks ignored, dates compared as dates.
    public static string Key(string s)
    {
        // Strings that parse as dates compare by their date value here, unlike a SQL Server
        // collation, which compares them as text.
        if (s.Length >= 10 && char.IsDigit(s[0]) && DateRx.IsMatch(s) && ToDate(s, out var d)) return d.ToString("yyyy-MM-dd HH:mm:ss.fffffff", Inv);
        return s.TrimEnd(' ').ToUpperInvariant();
    }
    public static int Collate(string a, string b) => string.CompareOrdinal(Key(a), Key(b));

    // CAST / CONVERT
    public static object Cast(object v, string type, object style)
    {
        v = N(v); if (v == null) return null;
        var t = type.ToLowerInvariant(); var b = t.Split('(')[0];
        int n = -1; var m = Regex.Match(t, @"\((\d+)"); if (m.Success) n = int.Parse(m.Groups[1].Value);
        switch (b)
        {
            case "int": case "bigint": case "smallint": case "tinyint": case "integer":
                if (v is long) return v;
                if (v is byte[] bb) { long x = 0; foreach (var q in bb) x = x << 8 | q; return x; }
                if (v is string si && si.Trim() == "") return 0L;
                if (v is string sd && ToDate(sd, out var dd) && sd.Contains('-')) return (long)(dd - D1900).TotalDays;
                // A string such as '1.5' is parsed as a double and truncated here, whereas SQL
                // Server raises error 245 when casting it to int.
                if (!ToDouble(v, out var di)) throw new SqlErr(245, $"Conversion failed when converting the value '{Str(v)}' to data type {b}.");
                return (long)Math.Truncate(di);
            case "float": case "real": case "decimal": case "numeric": case "money": case "smallmoney":
                if (!ToDouble(v, out var df)) throw new SqlErr(8114, $"Error converting data type {Str(v)} to {b}.");
                if (b is "decimal" or "numeric") { var sc = Regex.Match(t, @",\s*(\d+)"); df = Math.Round(df, sc.Success ? int.Parse(sc.Groups[1].Value) : (t.Contains('(') ? 0 : 0)); }
                if (b is "money" or "smallmoney") df = Math.Round(df, 4);
                return df;
            case "bit":
                return Coerce(new ColType(CK.Bit), v, out var bit) ? ((bool)bit ? 1L : 0L) : throw new SqlErr(245, $"Conversion failed when converting the value '{Str(v)}' to data type bit.");
            case "datetime": case "smalldatetime": case "datetime2": case "date": case "time": case "datetimeoffset":
                if (!ToDate(v, out var d)) throw new SqlErr(241, "Conversion failed when converting date and/or time from character string.");
                if (b == "smalldatetime") d = d.AddSeconds(-d.Second).AddMilliseconds(-d.Millisecond);
                return b == "date" ? d.ToString("yyyy-MM-dd", Inv) : b == "time" ? d.ToString(d.Millisecond == 0 ? "HH:mm:ss" : "HH:mm:ss.fff", Inv) : Fmt(d);
            case "uniqueidentifier": return Guid.TryParse(Str(v), out var g) ? g.ToString().ToUpperInvariant() : throw new SqlErr(8169, "Conversion failed when converting from a character string to uniqueidentifier.");
            case "varbinary": case "binary": case "rowversion": case "timestamp":
                // Values come back unchanged in this stub, whereas SQL Server turns a string cast
                // to varbinary into its bytes.
                return v;
            default:
                string s;
                if (style != null && N(style) != null && v is string ds2 && ToDate(ds2, out var sd2) && (ds2.Contains('-') || ds2.Contains(':')))
                    s = DateStyle(sd2, Convert.ToInt32(N(style)));
                else s = Str(v);
                if (b is "varchar" or "nvarchar" or "char" or "nchar")
                {
                    if (n < 0 && !t.Contains("max")) n = 30;
                    if (n > 0 && s.Length > n) s = s[..n];
                    if (b is "char" or "nchar" && n > 0 && s.Length < n) s = s.PadRight(n);
                }
                return s;
        }
    }

    static string DateStyle(DateTime d, int st) => st switch
    {
        120 or 20 => d.ToString("yyyy-MM-dd HH:mm:ss", Inv),
        121 or 21 or 25 => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv),
        126 or 127 => d.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv),
        23 => d.ToString("yyyy-MM-dd", Inv), 112 => d.ToString("yyyyMMdd", Inv), 12 => d.ToString("yyMMdd", Inv),
        104 => d.ToString("dd.MM.yyyy", Inv), 4 => d.ToString("dd.MM.yy", Inv), 103 => d.ToString("dd/MM/yyyy", Inv),
        101 => d.ToString("MM/dd/yyyy", Inv), 102 => d.ToString("yyyy.MM.dd", Inv), 105 => d.ToString("dd-MM-yyyy", Inv),
        108 or 8 or 24 => d.ToString("HH:mm:ss", Inv), 114 => d.ToString("HH:mm:ss:fff", Inv),
        _ => d.ToString("MMM d yyyy h:mmtt", Inv)
    };

    public static object Plus(object a, object b)
    {
        a = N(a); b = N(b);
        if (a == null || b == null) return null;
        if (a is long la && b is long lb) return la + lb;
        bool an = a is long or double, bn = b is long or double;
        if (an && bn) return Convert.ToDouble(a) + Convert.ToDouble(b);
        if (a is string sa && bn || b is string && an)
        {
            var s = a as string ?? (string)b; var num = an ? a : b;
            // A date string plus a number gives a later date here, whereas SQL Server converts
            // such a string to the number's type and fails.
            if (DateRx.IsMatch(s.Trim()) && ToDate(s, out var d)) return Fmt(d.AddDays(Convert.ToDouble(num)));
            if (long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out var ls) && num is long ln) return ls + ln;
            if (double.TryParse(s.Trim(), NumberStyles.Float, Inv, out var ds)) return ds + Convert.ToDouble(num);
        }
        if (a is byte[] ba && b is byte[] bb2) return ba.Concat(bb2).ToArray();
        return Str(a) + Str(b);
    }

    static readonly Dictionary<string, string> Parts = new()
    {
        ["yy"] = "year", ["yyyy"] = "year", ["year"] = "year", ["qq"] = "quarter", ["q"] = "quarter", ["quarter"] = "quarter",
        ["mm"] = "month", ["m"] = "month", ["month"] = "month", ["dy"] = "dayofyear", ["y"] = "dayofyear", ["dayofyear"] = "dayofyear",
        ["dd"] = "day", ["d"] = "day", ["day"] = "day", ["wk"] = "week", ["ww"] = "week", ["week"] = "week", ["dw"] = "weekday", ["weekday"] = "weekday",
        ["hh"] = "hour", ["hour"] = "hour", ["mi"] = "minute", ["n"] = "minute", ["minute"] = "minute", ["ss"] = "second", ["s"] = "second",
        ["second"] = "second", ["ms"] = "millisecond", ["millisecond"] = "millisecond"
    };
    static string Part(object p) => Parts.TryGetValue((Str(p) ?? "").ToLowerInvariant(), out var r) ? r : throw new SqlErr(155, $"'{p}' is not a recognized datepart option.");

    public static object DateAdd(object part, object n, object d)
    {
        if (N(n) == null || N(d) == null) return null;
        if (!ToDate(d, out var x)) throw new SqlErr(241, "Conversion failed when converting date and/or time from character string.");
        ToDouble(n, out var k); int i = (int)Math.Truncate(k);
        x = Part(part) switch
        {
            "year" => x.AddYears(i), "quarter" => x.AddMonths(3 * i), "month" => x.AddMonths(i), "week" => x.AddDays(7 * i),
            "hour" => x.AddHours(i), "minute" => x.AddMinutes(i), "second" => x.AddSeconds(i), "millisecond" => x.AddMilliseconds(i),
            _ => x.AddDays(i)
        };
        return Fmt(x);
    }
    public static object DateDiff(object part, object a, object b)
    {
        if (N(a) == null || N(b) == null) return null;
        if (!ToDate(a, out var x) || !ToDate(b, out var y)) throw new SqlErr(241, "Conversion failed when converting date and/or time from character string.");
        static long Tr(DateTime t, long unit) => t.Ticks / unit;
        return Part(part) switch
        {
            "year" => (long)(y.Year - x.Year),
            "quarter" => (long)((y.Year - x.Year) * 4 + (y.Month - 1) / 3 - (x.Month - 1) / 3),
            "month" => (long)((y.Year - x.Year) * 12 + y.Month - x.Month),
            "week" => (long)((y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).Days / 7),
            "hour" => Tr(y, TimeSpan.TicksPerHour) - Tr(x, TimeSpan.TicksPerHour),
            "minute" => Tr(y, TimeSpan.TicksPerMinute) - Tr(x, TimeSpan.TicksPerMinute),
            "second" => Tr(y, TimeSpan.TicksPerSecond) - Tr(x, TimeSpan.TicksPerSecond),
            "millisecond" => Tr(y, TimeSpan.TicksPerMillisecond) - Tr(x, TimeSpan.TicksPerMillisecond),
            _ => (long)(y.Date - x.Date).Days
        };
    }
    public static object DatePart(object part, object d)
    {
        if (N(d) == null) return null;
        if (!ToDate(d, out var x)) throw new SqlErr(241, "Conversion failed when converting date and/or time from character string.");
        return Part(part) switch
        {
            "year" => (long)x.Year, "quarter" => (long)((x.Month - 1) / 3 + 1), "month" => (long)x.Month, "dayofyear" => (long)x.DayOfYear,
            "week" => (long)CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(x, CalendarWeekRule.FirstDay, DayOfWeek.Sunday),
            "weekday" => (long)x.DayOfWeek + 1, "hour" => (long)x.Hour, "minute" => (long)x.Minute, "second" => (long)x.Second,
            "millisecond" => (long)x.Millisecond, _ => (long)x.Day
        };
    }

    static double? Coord(object g, int i)
    {
        var s = Str(g); if (s == null) return null;
        var m = Regex.Match(s, @"\(\s*([^()]*?)\s*\)"); if (!m.Success) return null;
        var p = m.Groups[1].Value.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
        return p.Length > i && double.TryParse(p[i], NumberStyles.Float, Inv, out var d) ? d : null;
    }

    public static void Register(SqliteConnection c, Session s)
    {
        void F(string name, Func<object[], object> f, bool det = true) =>
            c.CreateFunction(name, (object[] a) => Out(f(a.Select(N).ToArray())), det);
        c.CreateCollation("TSQL", Collate);
        F("tplus", a => Plus(a[0], a[1]));
        F("tleft", a => a[0] == null || a[1] == null ? null : Str(a[0]) is var s1 && ToDouble(a[1], out var n1) ? s1[..Math.Clamp((int)n1, 0, s1.Length)] : null);
        F("tright", a => a[0] == null || a[1] == null ? null : Str(a[0]) is var s1 && ToDouble(a[1], out var n1) ? s1[(s1.Length - Math.Clamp((int)n1, 0, s1.Length))..] : null);
        F("len", a => a[0] == null ? null : (long)Str(a[0]).TrimEnd(' ').Length);
        // Every string counts two bytes per character here, as for nvarchar, whereas SQL Server
        // gives one per character for varchar and 4 for an int.
        F("datalength", a => a[0] == null ? null : a[0] is byte[] b ? b.Length : a[0] is string st ? st.Length * 2L : 8L);
        F("charindex", a =>
        {
            if (a[0] == null || a[1] == null) return null;
            int st = a.Length > 2 && ToDouble(a[2], out var d) ? Math.Max(0, (int)d - 1) : 0;
            var h = Str(a[1]); if (st > h.Length) return 0L;
            return (long)(h.IndexOf(Str(a[0]), st, StringComparison.OrdinalIgnoreCase) + 1);
        });
        F("getdate", a => Fmt(DateTime.Now), false);
        F("getutcdate", a => Fmt(DateTime.UtcNow), false);
        F("year", a => a[0] == null ? null : ToDate(a[0], out var d) ? (long)d.Year : null);
        F("month", a => a[0] == null ? null : ToDate(a[0], out var d) ? (long)d.Month : null);
        F("day", a => a[0] == null ? null : ToDate(a[0], out var d) ? (long)d.Day : null);
        F("dateadd", a => DateAdd(a[0], a[1], a[2]));
        F("datediff", a => DateDiff(a[0], a[1], a[2]));
        F("datepart", a => DatePart(a[0], a[1]));
        F("datename", a => a[1] == null ? null : ToDate(a[1], out var d) && Part(a[0]) is var p ? (p == "month" ? d.ToString("MMMM", Inv) : p == "weekday" ? d.DayOfWeek.ToString() : Str(DatePart(a[0], a[1]))) : null);
        F("eomonth", a => a[0] == null ? null : ToDate(a[0], out var d) ? new DateTime(d.Year, d.Month, 1).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd") : null);
        F("isdate", a => a[0] is string sd && sd.Trim() != "" && ToDate(sd, out _) ? 1L : 0L);
        // Only strings that parse as a float count here, whereas SQL Server ISNUMERIC also returns
        // 1 for strings such as a lone currency sign.
        F("isnumeric", a => a[0] is long or double || a[0] is string sn && double.TryParse(sn.Trim(), NumberStyles.Float, Inv, out _) ? 1L : 0L);
        F("tcast", a => Cast(a[0], Str(a[1]), a.Length > 2 ? a[2] : null));
        F("quotename", a => a[0] == null ? null : (a.Length > 1 && Str(a[1]) is "'" or "\"")
            ? Str(a[1]) + Str(a[0]).Replace(Str(a[1]), Str(a[1]) + Str(a[1])) + Str(a[1]) : "[" + Str(a[0]).Replace("]", "]]") + "]");
        F("newid", a => Guid.NewGuid().ToString().ToUpperInvariant(), false);
        F("ceiling", a => ToDouble(a[0], out var d) && a[0] != null ? (object)(a[0] is long ? a[0] : Math.Ceiling(d)) : null);
        F("floor", a => ToDouble(a[0], out var d) && a[0] != null ? (object)(a[0] is long ? a[0] : Math.Floor(d)) : null);
        F("space", a => ToDouble(a[0], out var d) ? new string(' ', Math.Max(0, (int)d)) : null);
        F("replicate", a => a[0] == null || !ToDouble(a[1], out var d) ? null : string.Concat(Enumerable.Repeat(Str(a[0]), Math.Max(0, (int)d))));
        F("reverse", a => a[0] == null ? null : new string(Str(a[0]).Reverse().ToArray()));
        // A result wider than the length is returned whole here, whereas SQL Server STR returns
        // asterisks instead.
        F("str", a => a[0] == null ? null : ToDouble(a[0], out var d) ? d.ToString("F" + (a.Length > 2 && ToDouble(a[2], out var dc) ? (int)dc : 0), Inv).PadLeft(a.Length > 1 && ToDouble(a[1], out var ln) ? (int)ln : 10) : null);
        F("stuff", a => a[0] == null ? null : Str(a[0]) is var st && ToDouble(a[1], out var p) && ToDouble(a[2], out var l) && p >= 1 && p <= st.Length
            ? st[..((int)p - 1)] + (Str(a[3]) ?? "") + st[Math.Min(st.Length, (int)p - 1 + (int)l)..] : null);
        // The text is returned unparsed and any SRID argument is ignored, whereas SQL Server
        // builds a geometry and rejects invalid text.
        F("geomfromtext", a => a[0]);
        F("gpoint", a => $"POINT ({Str(a[0])} {Str(a[1])})");
        F("stx", a => Coord(a[0], 0)); F("sty", a => Coord(a[0], 1)); F("gz", a => Coord(a[0], 2)); F("gm", a => Coord(a[0], 3));
        F("gsrid", a => a[0] == null ? null : 0L);
        // session-bound
        F("original_login", a => s.Login, false); F("suser_sname", a => s.Login, false); F("suser_name", a => s.Login, false);
        // user_name always gives dbo here, whereas SQL Server returns the current database user.
        F("user_name", a => "dbo", false); F("host_name", a => s.Host, false); F("app_name", a => s.App, false);
        F("db_name", a => a.Length == 0 || a[0] == null ? s.Db : s.Srv.DbName(Convert.ToInt32(ToDouble(a[0], out var d) ? d : 0)), false);
        F("db_id", a => s.Srv.DbId(a.Length == 0 || a[0] == null ? s.Db : Str(a[0])), false);
        F("has_dbaccess", a => a[0] == null ? null : s.Srv.DbId(Str(a[0])) == null ? null : s.Srv.HasAccess(s.Login, Str(a[0])) ? 1L : 0L, false);
        F("object_id", a => a[0] == null ? null : s.ObjectId(Str(a[0])), false);
        // Never returns -1, which SQL Server gives for an uncommittable transaction.
        F("xact_state", a => s.TranCount > 0 ? 1L : 0L, false);
        F("error_message", a => s.Err?.Message, false); F("error_number", a => (long?)s.Err?.Number, false);
        F("error_severity", a => (long?)s.Err?.Class, false); F("error_state", a => (long?)s.Err?.State, false);
        // The line is always 1 here, whereas SQL Server reports the line where the error occurred.
        F("error_line", a => s.Err == null ? null : 1L, false); F("error_procedure", a => s.Err == null ? null : s.ErrProc, false);
        // These are fixed answers, whereas SQL Server looks up the login's id and its memberships.
        F("suser_id", a => 1L, false); F("is_member", a => 1L, false); F("is_srvrolemember", a => 0L, false);
        foreach (var (name, argc) in s.Srv.Functions()) c.CreateFunction(name, (object[] a) => Out(s.CallFunction(name, a.Select(N).ToArray())), false);
    }

    static object Out(object o) => o switch
    {
        null => null, bool b => b ? 1L : 0L, int i => (long)i, short h => (long)h, decimal m => (double)m, DateTime d => Fmt(d), Guid g => g.ToString().ToUpperInvariant(), _ => o
    };
}
