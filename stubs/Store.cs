// STAND-IN ONLY: this is not the vendor's web service, only a small working substitute for it,
// written from the client code (see shared/server-protocol.md). Everything lives in memory.
//
// This file: the table of entities (which request fields are stored columns, which are
// search-only filters, which columns the client parses as numbers) and the one generic
// record store that the plain Search/Save/Delete endpoints use.
using System.Globalization;
using System.Text;

namespace Stub;

/// <summary>How one entity's request record maps to stored columns and filters.</summary>
sealed class Ent
{
    public string Name = "", File = "";
    /// <summary>Stored columns: request fields 0..Cols-1 (after Drop is removed).</summary>
    public int Cols;
    /// <summary>Request field that is a duplicate and not stored (Outcome, Repudiation), or -1.</summary>
    public int Drop = -1;
    /// <summary>Columns the client parses as numbers: an empty value is stored as "0".</summary>
    public int[] Num = [];
    /// <summary>Decimal columns: stored with '.' as the decimal point.</summary>
    public int[] Dec = [];
    /// <summary>Columns where "0" / "0.00" means "no filter" (the client cannot leave them empty).</summary>
    public int[] ZeroFree = [];
    /// <summary>Columns that are never a search filter.</summary>
    public int[] NoFilter = [];
    /// <summary>Date ranges: request fields From..To filter column Col; if Switch >= 0 and
    /// request[Switch] == "1" the range filters AltCol instead.</summary>
    public (int From, int To, int Col, int Switch, int AltCol)[] Ranges = [];
    /// <summary>IN filters: request field Req holds "'5,9,12'" and filters column Col.</summary>
    public (int Req, int Col)[] Ins = [];
    /// <summary>Reply layout: reply position -> stored column (-1 = empty); null = columns as stored.</summary>
    public int[]? Reply;
}

static class Db
{
    public const char STX = (char)2, US = (char)31, ETX = (char)3;
    public static readonly object Gate = new();
    static readonly Dictionary<string, List<string[]>> tables = new();

    static Ent E(string file, string name, int cols, int[]? num = null, int[]? dec = null) =>
        new() { File = file, Name = name, Cols = cols, Num = num ?? [0], Dec = dec ?? [] };

    static readonly int[] LinkReply = [1, 2, -1, -1, 0, 3, 4, 5];
    static readonly (int, int, int, int, int)[] LinkRange = [(6, 7, 5, -1, 0)];
    static readonly (int, int)[] LinkIns = [(8, 1), (9, 2)];

    /// <summary>Entities by endpoint file. Column counts come from each class's ToString and
    /// its Converter.ParseToX.</summary>
    public static readonly Dictionary<string, Ent> ByFile = new Ent[]
    {
        E("Users.php", "User", 12, [0, 1, 2, 3, 8, 9]),
        E("UserSessions.php", "UserSession", 11, [0, 1, 6, 7, 8, 9, 10]),
        E("Suspensions.php", "Suspension", 12, [0, 1, 2, 3]),
        new() { File = "Repudiations.php", Name = "Repudiation", Cols = 8, Drop = 8, Num = [0, 1, 2, 3],
                Ranges = [(9, 10, 4, 11, 5)] },
        E("Employers.php", "Employer", 7, [0, 1], [6]),
        E("Categories.php", "Category", 2),
        new() { File = "ContraventionDocumentLinks.php", Name = "ContraventionDocumentLink", Cols = 6, Num = [0, 1, 2],
                Ranges = LinkRange, Ins = LinkIns, Reply = LinkReply },
        new() { File = "EnquiryDocumentLinks.php", Name = "EnquiryDocumentLink", Cols = 6, Num = [0, 1, 2],
                Ranges = LinkRange, Ins = LinkIns, Reply = LinkReply },
        new() { File = "EnquiryContraventionLinks.php", Name = "EnquiryContraventionLink", Cols = 6, Num = [0, 1, 2],
                Ranges = LinkRange, Ins = LinkIns, Reply = LinkReply },
        E("Advertisements.php", "Advertisement", 7, [0, 5, 6]),
        E("Audits.php", "AuditLog", 4, [0, 1, 2]),
        E("BlackLists.php", "BlackList", 2),
        E("ChartOfAccounts.php", "ChartOfAccount", 4),
        E("Departments.php", "Department", 3, [0, 1]),
        E("Positions.php", "Position", 3, [0, 1]),
        E("EmployerAddresses.php", "EmployerAddress", 9, [0, 1]),
        E("EmployerContacts.php", "EmployerContact", 7, [0, 1]),
        new() { File = "Employees.php", Name = "Employee", Cols = 16, Num = [0, 1, 2, 3],
                Ranges = [(16, 17, 13, -1, 0), (18, 19, 14, -1, 0)] },
        E("EmployeeAddresses.php", "EmployeeAddress", 9, [0, 1]),
        E("EmployeeContacts.php", "EmployeeContact", 7, [0, 1]),
        new() { File = "Annexures.php", Name = "Annexure", Cols = 7, Num = [0, 1, 2], Ranges = [(7, 8, 3, -1, 0)] },
        E("SystemMessages.php", "SystemMessage", 5),
        new() { File = "Banks.php", Name = "Bank", Cols = 9, Num = [0], Dec = [4, 6], ZeroFree = [4, 6],
                Ranges = [(9, 10, 1, -1, 0)] },
        new() { File = "DebitControls.php", Name = "DebitControl", Cols = 6, Num = [0, 1], Dec = [4],
                Ranges = [(6, 7, 2, -1, 0)] },
        new() { File = "Contraventions.php", Name = "Contravention", Cols = 11, Num = [0, 1, 2, 4, 5, 6],
                Ranges = [(11, 12, 7, -1, 0)] },
        new() { File = "Enquiries.php", Name = "Enquiry", Cols = 21, Num = [0, 1, 2], ZeroFree = [4, 7, 14, 20],
                Ranges = [(21, 22, 5, -1, 0), (23, 24, 6, -1, 0), (25, 26, 12, -1, 0)] },
        new() { File = "Outcomes.php", Name = "Outcome", Cols = 10, Drop = 8, Num = [0, 1, 8, 9] },
        new() { File = "Documents.php", Name = "Document", Cols = 10, Num = [0, 1, 2, 3, 4, 5, 8, 9], NoFilter = [5] },
        new() { File = "GeneralLedgers.php", Name = "GeneralLedger", Cols = 7, Num = [0, 6], Dec = [4],
                Ranges = [(7, 8, 1, -1, 0)] },
        E("Images.php", "Image", 6, [0, 1, 4, 5]),
        new() { File = "Invoices.php", Name = "Invoice", Cols = 8, Num = [0, 1], Dec = [5], ZeroFree = [5],
                Ranges = [(8, 9, 2, -1, 0)] },
        E("Notifications.php", "Notification", 5, [0, 1]),
        E("Offences.php", "Offence", 4, [0, 1, 2]),
        E("Penalties.php", "Penalty", 2),
        new() { File = "Units.php", Name = "Unit", Cols = 7, Num = [0, 1], Dec = [4], Ranges = [(7, 8, 2, -1, 0)] },
        E("UserAccesses.php", "UserAccess", 5, [0, 1, 2, 4]),
        new() { File = "NotificationLinks.php", Name = "UserNotificationLink", Cols = 5, Num = [0, 1, 2],
                Ranges = [(5, 6, 3, -1, 0)] },
        E("Updaters.php", "Updater", 3),
        E("TerminationsOfService.php", "Terminations", 7, [0, 1, 2]),
        new() { File = "PrecautionarySuspensions.php", Name = "Precautionary", Cols = 10, Num = [0, 1, 2, 3],
                Ranges = [(10, 11, 4, 12, 5)] },
    }.ToDictionary(e => e.File, StringComparer.OrdinalIgnoreCase);

    public static Ent Named(string name) => ByFile.Values.First(e => e.Name == name);

    public static List<string[]> T(string name)
    {
        if (!tables.TryGetValue(name, out var t)) tables[name] = t = new List<string[]>();
        return t;
    }

    public static List<string[]> T(Ent e) => T(e.Name);

    // ---- frames ----

    /// <summary>The records in a field: STX, fields joined by US, ETX; text outside frames is ignored.</summary>
    public static List<string[]> Records(string? s)
    {
        var list = new List<string[]>();
        if (s == null) return list;
        int i = 0;
        while ((i = s.IndexOf(STX, i)) >= 0)
        {
            int j = s.IndexOf(ETX, i);
            if (j < 0) break;
            list.Add(s.Substring(i + 1, j - i - 1).Split(US));
            i = j + 1;
        }
        return list;
    }

    public static string Frame(IEnumerable<string> fields) => STX + string.Join(US, fields) + ETX;

    public static string OpResult(int ins, int upd, int del, ulong insertId, string text) =>
        Frame([ins.ToString(), upd.ToString(), del.ToString(), insertId.ToString(), text]);

    public static string Reply(Ent e, IEnumerable<string[]> rows)
    {
        var sb = new StringBuilder();
        foreach (var r in rows)
            sb.Append(Frame(e.Reply == null ? r : e.Reply.Select(c => c < 0 ? "" : r[c])));
        return sb.ToString();
    }

    // ---- columns ----

    /// <summary>The stored columns of a request record. With defaults, empty numeric columns
    /// become "0" (the client's parser needs a number there).</summary>
    public static string[] ToCols(Ent e, string[] r, bool defaults)
    {
        var f = r.ToList();
        if (e.Drop >= 0 && e.Drop < f.Count) f.RemoveAt(e.Drop);
        var c = new string[e.Cols];
        for (int i = 0; i < e.Cols; i++) c[i] = i < f.Count ? f[i] : "";
        foreach (int i in e.Dec) c[i] = c[i].Replace(',', '.');
        if (defaults) foreach (int i in e.Num) if (c[i] == "") c[i] = "0";
        return c;
    }

    static ulong Id(string s) => ulong.TryParse(s, out var v) ? v : 0;

    // ---- save / delete ----

    /// <summary>The highest ID each table has held, so that a deleted row's ID is never given
    /// again.</summary>
    static readonly Dictionary<string, ulong> lastIds = new();

    /// <summary>Inserts records whose ID is empty or "0" with the next IDs, in order; replaces
    /// the row with the same ID otherwise (inserting it if absent). Sets each record's ID.</summary>
    public static (int Ins, int Upd, ulong First) Save(Ent e, IEnumerable<string[]> records)
    {
        var t = T(e);
        int ins = 0, upd = 0;
        ulong first = 0;
        foreach (var c in records)
        {
            int at = Id(c[0]) == 0 ? -1 : t.FindIndex(x => x[0] == c[0]);
            if (at >= 0) { t[at] = c; upd++; continue; }
            if (Id(c[0]) == 0) c[0] = (lastIds.GetValueOrDefault(e.Name) + 1).ToString();
            lastIds[e.Name] = Math.Max(lastIds.GetValueOrDefault(e.Name), Id(c[0]));
            t.Add(c);
            ins++;
            if (first == 0) first = Id(c[0]);
        }
        return (ins, upd, first);
    }

    public static int Delete(Ent e, IEnumerable<string[]> records)
    {
        var ids = records.Select(r => r.Length > 0 ? r[0] : "").Where(s => s != "").ToHashSet();
        return T(e).RemoveAll(x => ids.Contains(x[0]));
    }

    // ---- search ----

    /// <summary>True when the request sets no stored-column filter.</summary>
    public static bool NoColumnFilter(Ent e, string[] r)
    {
        var c = ToCols(e, r, false);
        return Enumerable.Range(0, e.Cols).All(i => !IsFilter(e, i, c[i]));
    }

    static bool IsFilter(Ent e, int i, string v) =>
        v != "" && !e.NoFilter.Contains(i) && !(e.ZeroFree.Contains(i) && (v == "0" || v == "0.00"));

    /// <summary>Rows equal to every non-empty column of the request, inside its date ranges
    /// and ID collections.</summary>
    public static IEnumerable<string[]> Search(Ent e, string[] r)
    {
        var c = ToCols(e, r, false);
        string Req(int i) => i < r.Length ? r[i] : "";
        return T(e).Where(row =>
        {
            for (int i = 0; i < e.Cols; i++)
            {
                if (!IsFilter(e, i, c[i])) continue;
                bool same = e.Dec.Contains(i)
                    ? decimal.TryParse(row[i], NumberStyles.Number, CultureInfo.InvariantCulture, out var a)
                      && decimal.TryParse(c[i], NumberStyles.Number, CultureInfo.InvariantCulture, out var b) && a == b
                    : row[i] == c[i];
                if (!same) return false;
            }
            foreach (var g in e.Ranges)
            {
                int col = g.Switch >= 0 && Req(g.Switch) == "1" ? g.AltCol : g.Col;
                if (!InRange(row[col], Req(g.From), Req(g.To))) return false;
            }
            foreach (var n in e.Ins)
            {
                string list = Req(n.Req);
                if (list == "") continue;
                var ids = list.Trim('\'', '"', ' ').Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                if (!ids.Contains(row[n.Col])) return false;
            }
            return true;
        }).ToList();
    }

    // ---- dates ----

    /// <summary>A date as "yyyyMMdd", or "yyyyMMddHHmmss" when it has a time, so that
    /// comparing the shorter prefix compares dates (yyyyMMdd, yyyy-MM-dd, "yyyy-MM-dd H:m:s").</summary>
    public static string NormDate(string s)
    {
        s = s.Trim();
        if (s == "") return "";
        if (!DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)
            && !DateTime.TryParseExact(s, ["yyyyMMdd", "yyyyMMddHHmmss"], CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
            return new string(s.Where(char.IsDigit).ToArray());
        return d.ToString(s.Contains(':') || s.Length == 14 ? "yyyyMMddHHmmss" : "yyyyMMdd", CultureInfo.InvariantCulture);
    }

    static int CompareDate(string v, string b)
    {
        int n = Math.Min(v.Length, b.Length);
        return string.CompareOrdinal(v[..n], b[..n]);
    }

    /// <summary>Inclusive; an empty bound is open; with a bound set, an empty value is out.</summary>
    public static bool InRange(string value, string from, string to)
    {
        string v = NormDate(value), f = NormDate(from), t = NormDate(to);
        if (f == "" && t == "") return true;
        if (v == "") return false;
        return (f == "" || CompareDate(v, f) >= 0) && (t == "" || CompareDate(v, t) <= 0);
    }

    // ---- seed ----

    /// <summary>Seed lines: Entity name, TAB, the stored columns separated by TABs. '#' starts a comment line.</summary>
    public static void LoadSeed(string path)
    {
        foreach (var line in File.ReadAllLines(path))
        {
            if (line.Trim() == "" || line.StartsWith('#')) continue;
            var f = line.Split('\t');
            var e = Named(f[0]);
            Save(e, [ToCols(e, f[1..], true)]);
        }
    }
}
