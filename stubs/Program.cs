// STAND-IN ONLY: this is not the vendor's web service, only a small working substitute for the
// PHP service that mitedex's DataConnection posts to, written from the client code as described
// in shared/server-protocol.md. Data lives in memory and is lost when it stops.
//
// Start (from the repository root):
//     dotnet run --project stubs -- [files-folder] [listen-url-or-port]
//   files-folder        where uploads are kept and downloads served from (subfolders
//                       Advertisement/, Logo/, Document/, Updates/); default: <temp>/velmeren-stub-files
//   listen-url-or-port  default http://localhost:80; e.g. 8080 or http://0.0.0.0:80
// Examples:
//     dotnet run --project stubs
//     dotnet run --project stubs -- /tmp/velmeren-files 8080
// The client's base address is <listen-url>/Disciplinary/ (BeltaroServer.LocalServer is
// http://localhost/Disciplinary/). Port 80 needs root (or the capability) on Linux.
//
// Seed (seed.tsv beside this file, copied to the output folder): the categories, penalties and
// offences the client names, and one administrator: user name "admin", password "admin".
// An update offered to clients is a seed line "Updater<TAB>id<TAB>a.b.c.d<TAB>file" plus the
// file placed under <files-folder>/Updates/.
using System.Text;
using Stub;
using static Stub.Db;

string filesRoot = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "velmeren-stub-files"));
string url = args.Length > 1 ? args[1] : "http://localhost:80";
if (url.All(char.IsDigit)) url = "http://localhost:" + url;
foreach (var d in new[] { "Advertisement", "Logo", "Document", "Updates" })
    Directory.CreateDirectory(Path.Combine(filesRoot, d));
LoadSeed(Path.Combine(AppContext.BaseDirectory, "seed.tsv"));

var builder = WebApplication.CreateBuilder();
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.ConfigureKestrel(k => k.Limits.MaxRequestBodySize = null);
var app = builder.Build();

app.MapPost("/Disciplinary/{file}", async (HttpContext ctx, string file) =>
{
    string? reply;
    if (ctx.Request.ContentType?.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) == true)
    {
        using var ms = new MemoryStream();
        await ctx.Request.Body.CopyToAsync(ms);
        var f = Service.ParseMultipart(ms.ToArray(), ctx.Request.ContentType!, out byte[] data);
        lock (Gate) reply = Service.Upload(file, f, data, filesRoot);
    }
    else
    {
        using var ms = new MemoryStream();
        await ctx.Request.Body.CopyToAsync(ms);
        var f = Service.ParseForm(ms.ToArray());
        lock (Gate) reply = Service.Handle(file, f);
    }
    if (reply == null) return Results.NotFound();
    return Results.Text(reply, "text/plain; charset=utf-8");
});

app.MapGet("/Disciplinary/{folder}/{**name}", (string folder, string name) =>
{
    string[] folders = ["Advertisement", "Logo", "Document", "Updates"];
    if (!folders.Contains(folder)) return Results.NotFound();
    string path = Path.GetFullPath(Path.Combine(filesRoot, folder, name));
    if (!path.StartsWith(filesRoot) || !File.Exists(path)) return Results.NotFound();
    return Results.File(path, "application/octet-stream");
});

Console.WriteLine($"Stand-in web service (not the vendor's): {url}/Disciplinary/  files: {filesRoot}");
app.Run(url);

static class Service
{
    // ---- request body ----

    /// <summary>Splits a multipart body by hand: the client ends its lines with
    /// Environment.NewLine, which is "\n" off Windows, so both line endings are taken. The part
    /// named "file" comes back as data, the others as text fields.</summary>
    public static Dictionary<string, string> ParseMultipart(byte[] body, string contentType, out byte[] data)
    {
        var f = new Dictionary<string, string>();
        data = [];
        byte[] delimiter = Encoding.ASCII.GetBytes("--" + contentType[(contentType.IndexOf("boundary=") + 9)..].Trim('"'));
        int at = body.AsSpan().IndexOf(delimiter);
        while (at >= 0)
        {
            int start = at + delimiter.Length;
            int next = body.AsSpan(start).IndexOf(delimiter);
            if (next < 0) break;
            var part = body.AsSpan(start, next).ToArray();
            at = start + next;
            string text = Encoding.UTF8.GetString(part);
            int headerEnd = text.IndexOf("\n\n") is int lf and >= 0 ? lf + 2 : -1;
            int crlf = text.IndexOf("\r\n\r\n");
            if (crlf >= 0 && (headerEnd < 0 || crlf < headerEnd)) headerEnd = crlf + 4;
            if (headerEnd < 0) continue;
            var name = System.Text.RegularExpressions.Regex.Match(text[..headerEnd], "name=\"([^\"]*)\"").Groups[1].Value;
            int headerBytes = Encoding.UTF8.GetByteCount(text[..headerEnd]);
            int end = part.Length;
            if (end > headerBytes && part[end - 1] == '\n') end--;
            if (end > headerBytes && part[end - 1] == '\r') end--;
            var content = part[headerBytes..end];
            if (name == "file") data = content;
            else f[name] = Encoding.UTF8.GetString(content);
        }
        return f;
    }

    /// <summary>Splits a form body on raw '&amp;' and the first '='; decodes %XX only ('+' and raw
    /// control characters stay as they are, as cleanString sends them).</summary>
    public static Dictionary<string, string> ParseForm(byte[] body)
    {
        var d = new Dictionary<string, string>();
        int start = 0;
        for (int i = 0; i <= body.Length; i++)
        {
            if (i < body.Length && body[i] != (byte)'&') continue;
            if (i > start)
            {
                var part = body.AsSpan(start, i - start);
                int eq = part.IndexOf((byte)'=');
                d.TryAdd(Decode(eq < 0 ? part : part[..eq]), eq < 0 ? "" : Decode(part[(eq + 1)..]));
            }
            start = i + 1;
        }
        return d;
    }

    static string Decode(ReadOnlySpan<byte> s)
    {
        var o = new List<byte>(s.Length);
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] == (byte)'%' && i + 2 < s.Length && IsHex(s[i + 1]) && IsHex(s[i + 2]))
            {
                o.Add(Convert.ToByte(Encoding.ASCII.GetString(s.Slice(i + 1, 2)), 16));
                i += 2;
            }
            else o.Add(s[i]);
        }
        return Encoding.UTF8.GetString(o.ToArray());
    }

    static bool IsHex(byte b) => Uri.IsHexDigit((char)b);

    static string Get(Dictionary<string, string> f, string k) => f.TryGetValue(k, out var v) ? v : "";

    static string[] First(string field)
    {
        var r = Records(field);
        return r.Count > 0 ? r[0] : [];
    }

    static string At(string[] r, int i) => i < r.Length ? r[i] : "";

    // ---- identity ----

    static string[]? UserById(string id) => T("User").FirstOrDefault(u => u[0] == id);

    /// <summary>The stored user when CurrentUser (ID, name, password) and CurrentSession (ID, key)
    /// match what is stored; otherwise null.</summary>
    static string[]? CurrentUser(Dictionary<string, string> f)
    {
        var cu = First(Get(f, "CurrentUser"));
        var cs = First(Get(f, "CurrentSession"));
        var user = T("User").FirstOrDefault(u => u[0] == At(cu, 0) && u[5] == At(cu, 5) && u[6] == At(cu, 6));
        if (user == null) return null;
        bool ok = T("UserSession").Any(s => s[1] == user[0] && s[0] == At(cs, 0) && s[2] != "" && s[2] == At(cs, 2));
        return ok ? user : null;
    }

    // ---- dispatch ----

    /// <summary>Links marked deleted ('D'), with the box they were deleted from: 'i' the
    /// recipient's inbox, 's' the sender's sent box.</summary>
    static readonly HashSet<(string, char)> DeletedLinks = new();

    /// <summary>The reply for a form POST, or null for an unknown endpoint.</summary>
    public static string? Handle(string file, Dictionary<string, string> f)
    {
        switch (file)
        {
            case "ConnectionTest.php": return "1";
            case "Login.php": return Login(First(Get(f, "User")));
            case "UserSessions.php" when f.ContainsKey("RequestSession"): return RequestSession(Get(f, "RequestSession"));
        }
        string key = f.Keys.FirstOrDefault(k => k.StartsWith("Search") || k.StartsWith("Save") || k.StartsWith("Delete")) ?? "";
        bool write = key.StartsWith("Save") || key.StartsWith("Delete");
        if (file != "AddressBook.php" && file != "ContraventionWizard.php" && !ByFile.ContainsKey(file)) return null;

        var user = CurrentUser(f);
        // Not logged in: a write gets a zero OperationResult with the reason; a read gets no
        // records (any other frame could overflow the client's parser).
        if (user == null) return write ? OpResult(0, 0, 0, 0, "Error: not logged in or session expired") : "";

        if (file == "AddressBook.php") return AddressBook();
        if (file == "ContraventionWizard.php")
            return Wizard(Records(Get(f, "ClassifyContravention")), Get(f, "ChosenEmployer"));

        var e = ByFile[file];
        var recs = Records(Get(f, key));
        if (key.StartsWith("Save"))
        {
            var rows = recs.Select(r => ToCols(e, r, true)).ToList();
            // A link marked deleted leaves the box of whoever marked it: the recipient's inbox,
            // else the sender's sent box.
            if (e.Name == "UserNotificationLink")
                foreach (var l in rows.Where(l => l[4] == "D")) DeletedLinks.Add((l[0], l[1] == user[0] ? 'i' : 's'));
            var (ins, upd, first) = Save(e, rows);
            return OpResult(ins, upd, 0, first, "OK");
        }
        if (key.StartsWith("Delete"))
            return OpResult(0, 0, Delete(e, recs), 0, "OK");

        // Search (WriteFile=true changes nothing: the files are already on disk).
        var r = recs.Count > 0 ? recs[0] : [];
        return Reply(e, Filter(e, r, user, f));
    }

    /// <summary>The generic search plus the rules of the special endpoints.</summary>
    static IEnumerable<string[]> Filter(Ent e, string[] r, string[] user, Dictionary<string, string> f)
    {
        string uid = user[0];
        var rows = Search(e, r);
        switch (e.Name)
        {
            case "Updater":
                // Exactly one record, the newest update; none when there is none.
                return T(e).OrderByDescending(u => VersionKey(u[1])).Take(1);

            case "SystemMessage":
                if (!NoColumnFilter(e, r)) return rows;
                string today = DateTime.Now.ToString("yyyyMMdd");
                return rows.Where(m => (m[3] == "" || InRange(today, m[3], "")) && (m[4] == "" || InRange(today, "", m[4])));

            case "UserAccess":
                return Get(f, "Superior") == "yes"
                    ? rows.Where(a => UserById(a[1]) is { } u && u[3] == uid)
                    : rows.Where(a => a[1] == uid);

            case "Notification":
            {
                var links = T("UserNotificationLink");
                bool HasLinks(string[] n) => links.Any(l => l[2] == n[0]);
                return At(r, 5) switch
                {
                    "i" => rows.Where(n => links.Any(l => l[2] == n[0] && l[1] == uid && !DeletedLinks.Contains((l[0], 'i')))),
                    "O" => rows.Where(n => n[1] == uid && !HasLinks(n)),
                    "s" => rows.Where(n => n[1] == uid && HasLinks(n) && !links.Any(l => l[2] == n[0] && DeletedLinks.Contains((l[0], 's')))),
                    _ => rows,
                };
            }

            case "UserNotificationLink":
                if (!NoColumnFilter(e, r)) return rows;
                var notes = T("Notification");
                return rows.Where(l => l[1] == uid || notes.Any(n => n[0] == l[2] && n[1] == uid));
        }
        return rows;
    }

    static (long, long, long, long) VersionKey(string v)
    {
        var p = v.Split('.').Select(s => long.TryParse(s, out var n) ? n : 0).Concat([0L, 0, 0, 0]).ToArray();
        return (p[0], p[1], p[2], p[3]);
    }

    // ---- special endpoints ----

    /// <summary>Exactly one User record: the stored user whose UserName and Password match
    /// (case-sensitive), else an "--error1--" record with numeric fields 0.</summary>
    static string Login(string[] r)
    {
        var u = T("User").FirstOrDefault(x => x[5] == At(r, 5) && x[6] == At(r, 6) && At(r, 5) != "");
        return Frame(u ?? ["0", "0", "0", "0", "", "--error1--", "", "", "0", "0", "", ""]);
    }

    /// <summary>One UserSession for the user: the user's stored row (created if absent) with a
    /// fresh SessionKey and LastActive = now.</summary>
    static string RequestSession(string userId)
    {
        var u = UserById(userId.Trim());
        if (u == null) return "";
        var t = T("UserSession");
        string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        var s = t.FirstOrDefault(x => x[1] == u[0]);
        if (s == null)
        {
            // New row: TimeOut 30, message/enquiry/contravention intervals 60 s, RemainingLogins 0.
            s = ["", u[0], "", u[5], now, now, "30", "60", "60", "60", "0"];
            Save(Named("UserSession"), [s]);
        }
        s[2] = Guid.NewGuid().ToString("N");
        s[3] = u[5];
        s[5] = now;
        return Frame(s);
    }

    /// <summary>Users as UserContact: UserID, Username, Fullname, Level, employer IDs of the
    /// user's accesses as a comma list.</summary>
    static string AddressBook()
    {
        var acc = T("UserAccess");
        var sb = new StringBuilder();
        foreach (var u in T("User"))
            sb.Append(Frame([u[0], u[5], u[4], u[8], string.Join(",", acc.Where(a => a[1] == u[0]).Select(a => a[2]))]));
        return sb.ToString();
    }

    /// <summary>One Contravention per input, not stored: ID 0, the offence's category, and the
    /// offence's penalty raised by one per stored contravention of that employee in that
    /// category, at most 4; each new one has the status "Created".</summary>
    static string Wizard(List<string[]> recs, string employer)
    {
        var e = Named("Contravention");
        var sb = new StringBuilder();
        foreach (var r in recs)
        {
            var c = ToCols(e, r, true);
            var off = T("Offence").FirstOrDefault(o => o[0] == c[4]);
            int level = 0;
            c[5] = off?[1] ?? "0";
            if (off != null && int.TryParse(off[2], out int pen) && pen > 0)
            {
                int earlier = T(e).Count(x => x[1] == c[1] && x[5] == c[5]);
                level = Math.Min(4, pen + earlier);
            }
            c[0] = "0";
            c[6] = level.ToString();
            c[9] = "Created";
            if (c[2] == "0" && employer != "") c[2] = employer;
            sb.Append(Frame(c));
        }
        return sb.ToString();
    }

    // ---- uploads ----

    /// <summary>Multipart upload to Advertisements/Images/Documents.php: saves the record (filling
    /// width/height, file size, version), stores the file where the client downloads it, and
    /// replies with an OperationResult.</summary>
    public static string? Upload(string file, Dictionary<string, string> f, byte[] data, string root)
    {
        if (!ByFile.TryGetValue(file, out var e) || e.Name is not ("Advertisement" or "Image" or "Document")) return null;
        if (CurrentUser(f) == null) return OpResult(0, 0, 0, 0, "Error: not logged in or session expired");
        var r = First(Get(f, "Save" + e.Name));
        if (r.Length == 0) return OpResult(0, 0, 0, 0, "Error: no record");
        var c = ToCols(e, r, true);
        var (w, h) = ImageSize(data);
        if (e.Name == "Advertisement") { c[5] = w.ToString(); c[6] = h.ToString(); }
        if (e.Name == "Image") { c[4] = w.ToString(); c[5] = h.ToString(); }
        if (e.Name == "Document")
        {
            // Version starts at 1 and goes up by one on each re-upload of the same DocumentID.
            var old = T(e).FirstOrDefault(x => x[0] == c[0] && c[0] != "0");
            c[8] = data.Length.ToString();
            c[9] = old == null ? "1" : (int.Parse(old[9]) + 1).ToString();
        }
        var (ins, upd, first) = Save(e, [c]);
        string name = e.Name switch
        {
            "Advertisement" => Path.Combine("Advertisement", c[0] + Path.GetFileName(c[4])),
            "Image" => Path.Combine("Logo", c[0] + Path.GetFileName(c[3])),
            _ => Path.Combine("Document", c[0] + "_" + c[9] + Path.GetFileName(c[7])),
        };
        File.WriteAllBytes(Path.Combine(root, name), data);
        return OpResult(ins, upd, 0, first, "OK");
    }

    /// <summary>Width and height from a PNG, GIF, BMP or JPEG header; (0, 0) otherwise.</summary>
    static (int W, int H) ImageSize(byte[] b)
    {
        int BE16(int i) => b[i] << 8 | b[i + 1];
        int LE32(int i) => b[i] | b[i + 1] << 8 | b[i + 2] << 16 | b[i + 3] << 24;
        if (b.Length > 24 && b[0] == 0x89 && b[1] == (byte)'P')
            return (BE16(16) << 16 | BE16(18), BE16(20) << 16 | BE16(22));
        if (b.Length > 10 && b[0] == (byte)'G' && b[1] == (byte)'I')
            return (b[6] | b[7] << 8, b[8] | b[9] << 8);
        if (b.Length > 26 && b[0] == (byte)'B' && b[1] == (byte)'M')
            return (Math.Abs(LE32(18)), Math.Abs(LE32(22)));
        if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
        {
            int i = 2;
            while (i + 9 < b.Length)
            {
                if (b[i] != 0xFF) { i++; continue; }
                byte m = b[i + 1];
                if (m == 0xFF || m == 0x01 || m >= 0xD0 && m <= 0xD8) { i += m == 0xFF ? 1 : 2; continue; }
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    return (BE16(i + 7), BE16(i + 5));
                i += 2 + BE16(i + 2);
            }
        }
        return (0, 0);
    }
}
