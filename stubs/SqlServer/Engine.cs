// Stand-in for SQL Server (TDS on 127.0.0.1, data in SQLite) for this project's tests and tries.
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using static SqlServerStandIn.Tx;

namespace SqlServerStandIn;

sealed class ColInfo(string name, TType t, bool ident) { public string Name = name; public TType T = t; public bool Ident = ident; }
sealed class TableInfo
{
    public string Db, Name; public List<ColInfo> Cols = [];
    public ColInfo Col(string n) => Cols.Find(c => Eq(c.Name, n));
    public ColInfo Ident => Cols.Find(c => c.Ident);
}
sealed class Var(TType t, object v) { public TType T = t; public object V = v; }
sealed class Vars() : Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);

abstract class Output;
sealed class ResultSet(List<OutCol> cols, List<object[]> rows) : Output { public List<OutCol> Cols = cols; public List<object[]> Rows = rows; }
sealed class DoneOut(long count, ushort cmd, bool hasCount, bool error = false) : Output { public long Count = count; public ushort Cmd = cmd; public bool HasCount = hasCount, Error = error; }
sealed class ErrOut(SqlErr e) : Output { public SqlErr E = e; }
sealed class EnvDb(string old, string now) : Output { public string Old = old, New = now; }

sealed class AttentionEx : Exception;
sealed class Cursor(SelectStatement q) { public SelectStatement Q = q; public List<object[]> Rows; public int Pos; }

/// <summary>The data folder: one SQLite file per database, with side tables __columns (declared SQL Server types) and __ident (identity counters).</summary>
static class Store
{
    public static string DataDir, SchemaDir;
    static readonly ConcurrentDictionary<string, Dictionary<string, TableInfo>> cache = new();

    public static string FileOf(string db) =>
        string.IsNullOrWhiteSpace(db) || db.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ? null
        : Directory.EnumerateFiles(DataDir, "*.db").FirstOrDefault(f => Eq(Path.GetFileNameWithoutExtension(f), db));

    public static SqliteConnection Open(string file)
    {
        var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false, DefaultTimeout = 30 }.ToString());
        c.Open();
        Functions.Register(c);
        Exec(c, "PRAGMA busy_timeout=10000; PRAGMA synchronous=NORMAL;");
        return c;
    }

    public static void Exec(SqliteConnection c, string sql) { using var cmd = c.CreateCommand(); cmd.CommandText = sql; cmd.ExecuteNonQuery(); }

    public static void Init(SqliteConnection c, string pre) => Exec(c,
        $"CREATE TABLE IF NOT EXISTS {pre}__columns(tbl TEXT COLLATE NOCASE, col TEXT, type TEXT, ident INT);" +
        $"CREATE TABLE IF NOT EXISTS {pre}__ident(tbl TEXT PRIMARY KEY COLLATE NOCASE, cur INT, inc INT, seed INT);");

    public static string Create(string db)
    {
        var path = Path.Combine(DataDir, db + ".db");
        using var c = Open(path);
        Exec(c, "PRAGMA journal_mode=WAL;");
        Init(c, "");
        return path;
    }

    public static Dictionary<string, TableInfo> Catalog(string db, Func<Dictionary<string, TableInfo>> load) => cache.GetOrAdd(db.ToUpperInvariant(), _ => load());
    public static void Invalidate(string db) => cache.TryRemove(db.ToUpperInvariant(), out _);
}

/// <summary>One client connection: current database, its SQLite connection (other databases ATTACHed), cursors and flags; runs T-SQL.</summary>
sealed partial class Session : IDisposable
{
    public string Db, LoginDb;
    SqliteConnection conn;
    readonly Dictionary<string, string> attached = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, Cursor> cursors = new(StringComparer.OrdinalIgnoreCase);
    string identIns;
    public object FetchStatus = -1L;
    public bool NoCount;
    public readonly List<Output> Out = [];
    public Func<bool> Cancelled;

    public Session(string db)
    {
        var f = Store.FileOf(db) ?? throw new SqlErr(4060, $"Cannot open database \"{db}\" requested by the login. The login failed.", 11);
        Db = LoginDb = Path.GetFileNameWithoutExtension(f);
    }

    SqliteConnection Conn => conn ??= Store.Open(Store.FileOf(Db) ?? throw new SqlErr(911, $"Database '{Db}' does not exist. Make sure that the name is entered correctly."));
    public void Dispose() { conn?.Dispose(); conn = null; attached.Clear(); }

    public void Reset()
    {
        identIns = null; cursors.Clear(); NoCount = false; FetchStatus = -1L;
        if (!Eq(Db, LoginDb)) { Dispose(); Db = LoginDb; }
    }

    // ---------- SQLite access ----------
    SqliteCommand Cmd(string sql, List<object> args)
    {
        var c = Conn.CreateCommand();
        c.CommandText = sql;
        for (int i = 0; i < args.Count; i++) c.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
        return c;
    }

    public List<object[]> Query(string sql, List<object> args) => Sqlite(() =>
    {
        using var c = Cmd(sql, args);
        using var r = c.ExecuteReader();
        var rows = new List<object[]>();
        while (r.Read())
        {
            var a = new object[r.FieldCount];
            for (int i = 0; i < a.Length; i++) a[i] = r.IsDBNull(i) ? null : r.GetValue(i);
            rows.Add(a);
        }
        return rows;
    });

    public long NonQuery(string sql, List<object> args) => Sqlite(() => { using var c = Cmd(sql, args); return (long)c.ExecuteNonQuery(); });

    static T Sqlite<T>(Func<T> f)
    {
        try { return f(); }
        catch (SqliteException e) { throw MapErr(e); }
    }

    static SqlErr MapErr(SqliteException e)
    {
        var m = Regex.Match(e.Message, @"^SQLite Error \d+: '(.*)'\.?$", RegexOptions.Singleline) is { Success: true } mm ? mm.Groups[1].Value : e.Message;
        Match g;
        if ((g = Regex.Match(m, @"#(\d+)#(.*)$", RegexOptions.Singleline)).Success) return new SqlErr(int.Parse(g.Groups[1].Value), g.Groups[2].Value);
        if ((g = Regex.Match(m, @"NOT NULL constraint failed: (\w+)\.(\w+)")).Success)
            return new SqlErr(515, $"Cannot insert the value NULL into column '{g.Groups[2].Value}', table '{g.Groups[1].Value}'; column does not allow nulls. INSERT fails.");
        if ((g = Regex.Match(m, @"UNIQUE constraint failed: (\w+)\.")).Success)
            return new SqlErr(2627, $"Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key in object 'dbo.{g.Groups[1].Value}'.", 14);
        if ((g = Regex.Match(m, @"CHECK constraint failed: len_(\w+)")).Success)
            return new SqlErr(2628, $"String or binary data would be truncated in column '{g.Groups[1].Value}'.");
        if ((g = Regex.Match(m, @"no such table: (.*)")).Success) return new SqlErr(208, $"Invalid object name '{g.Groups[1].Value}'.");
        // Any other SQLite failure becomes error 50000 with the SQLite text, where SQL Server
        // would raise its own specific error number.
        return new SqlErr(50000, "SQLite: " + m);
    }

    // ---------- names ----------
    /// <summary>The SQL prefix for a database: "" for the current one, "\"DB\"." for another one (attached on demand).</summary>
    public string Prefix(string db)
    {
        if (db == null || Eq(db, Db)) return "";
        if (!attached.TryGetValue(db, out var alias))
        {
            var f = Store.FileOf(db) ?? throw new SqlErr(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
            if (attached.Count >= 8) { foreach (var a in attached.Values) NonQuery($"DETACH DATABASE {Q(a)}", []); attached.Clear(); }
            alias = Path.GetFileNameWithoutExtension(f);
            NonQuery($"ATTACH DATABASE {Lit(f)} AS {Q(alias)}", []);
            Store.Init(Conn, Q(alias) + ".");
            attached[db] = alias;
        }
        return Q(alias) + ".";
    }

    public Dictionary<string, TableInfo> Tables(string db)
    {
        var pre = Prefix(db);
        db = db == null || Eq(db, Db) ? Db : attached[db];
        return Store.Catalog(db, () =>
        {
            var d = new Dictionary<string, TableInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (var r in Query($"SELECT tbl, col, type, ident FROM {pre}__columns ORDER BY rowid", []))
            {
                var name = (string)r[0];
                if (!d.TryGetValue(name, out var ti)) d[name] = ti = new TableInfo { Db = db, Name = name };
                ti.Cols.Add(new((string)r[1], TType.Parse((string)r[2]), r[3] is long l && l != 0));
            }
            return d;
        });
    }

    public (string sql, TableInfo ti) Resolve(SchemaObjectName n, bool must = true)
    {
        var db = n.DatabaseIdentifier?.Value;
        var name = n.BaseIdentifier.Value;
        // Names starting with # fail here, unlike SQL Server, which creates and resolves local and
        // global temporary tables.
        if (name.StartsWith('#')) throw new SqlErr(40000, "The SQL Server stand-in does not support temporary tables.");
        if (Tables(db).TryGetValue(name, out var ti)) return (Prefix(db) + Q(ti.Name), ti);
        if (!must) return (null, null);
        throw new SqlErr(208, $"Invalid object name '{string.Join(".", n.Identifiers.Select(i => i.Value))}'.");
    }

    public bool IdentityInsertOn(TableInfo ti) => identIns == $"{ti.Db}.{ti.Name}".ToUpperInvariant();

    public void Use(string db)
    {
        var f = Store.FileOf(db) ?? throw new SqlErr(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
        var old = Db;
        Dispose();
        Db = Path.GetFileNameWithoutExtension(f);
        Out.Add(new EnvDb(old, Db));
    }
}
