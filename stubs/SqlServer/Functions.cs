// Stand-in for SQL Server (TDS on 127.0.0.1, data in SQLite) for this project's tests and tries.
using System.Collections.Concurrent;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

/// <summary>SQLite functions that give T-SQL semantics (conversion, LIKE, CHARINDEX, dates, ...). Errors carry their SQL Server number as "#n#message".</summary>
static class Functions
{
    static readonly ConcurrentDictionary<string, TType> types = new();
    static readonly ConcurrentDictionary<string, Regex> likes = new();

    static object N(object x) => x is DBNull ? null : x;
    static object Guard(Func<object> f)
    {
        try { return f(); }
        catch (SqlErr e) { throw new InvalidOperationException($"#{e.Number}#{e.Message}"); }
    }

    /// <summary>
    /// A string on either side makes this concatenate, so '1' + 1 gives "11". SQL Server converts
    /// the string to int by type precedence, giving 2, and fails on non-numeric text.
    /// </summary>
    public static object Plus(object a, object b) =>
        a == null || b == null ? null : a is string || b is string ? TType.Str(a) + TType.Str(b)
        : a is long x && b is long y ? x + y : Convert.ToDouble(a) + Convert.ToDouble(b);

    public static void Register(SqliteConnection c)
    {
        // SQL Server's default collation is case-insensitive (also for non-ASCII letters) and ignores trailing spaces.
        c.CreateCollation("NOCASE", (a, b) => string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), StringComparison.OrdinalIgnoreCase));
        c.CreateFunction("tsql_conv", (object x, string t) => Guard(() => types.GetOrAdd(t, TType.Parse).Conv(N(x))), true);
        c.CreateFunction("tsql_plus", (object a, object b) => Plus(N(a), N(b)), true);
        c.CreateFunction("tsql_like", (object a, object p, object e) => N(a) == null || N(p) == null ? null : (object)(Like(TType.Str(p), N(e) as string).IsMatch(TType.Str(a)) ? 1L : 0L), true);
        c.CreateFunction("tsql_charindex", (object n, object h, object s) =>
        {
            if (N(n) == null || N(h) == null) return null;
            string needle = TType.Str(n), hay = TType.Str(h);
            var start = Math.Max(0, (int)(N(s) is long l ? l : 1) - 1);
            return needle.Length == 0 || start > hay.Length ? 0L : (object)(long)(hay.IndexOf(needle, start, StringComparison.OrdinalIgnoreCase) + 1);
        }, true);
        c.CreateFunction("tsql_upper", (object x) => N(x) == null ? null : TType.Str(x).ToUpperInvariant(), true);
        c.CreateFunction("tsql_lower", (object x) => N(x) == null ? null : TType.Str(x).ToLowerInvariant(), true);
        c.CreateFunction("tsql_right", (object x, long n) => N(x) == null ? null : TType.Str(x) is var s && s.Length <= n ? s : s[^(int)n..], true);
    }

    /// <summary>T-SQL LIKE (%, _, [set], [^set], ESCAPE), case-insensitive, as a cached regex.</summary>
    static Regex Like(string p, string esc)
    {
        if (likes.Count > 2000) likes.Clear();
        return likes.GetOrAdd(p + "\0" + esc, _ =>
        {
            var sb = new StringBuilder("^");
            for (int i = 0; i < p.Length; i++)
            {
                char c = p[i];
                int j;
                if (!string.IsNullOrEmpty(esc) && c == esc[0] && i + 1 < p.Length) sb.Append(Regex.Escape(p[++i].ToString()));
                else if (c == '%') sb.Append(".*");
                else if (c == '_') sb.Append('.');
                else if (c == '[' && (j = p.IndexOf(']', i + 2)) > 0)
                {
                    var set = p[(i + 1)..j].Replace("\\", "\\\\").Replace("[", "\\[");
                    sb.Append('[').Append(set.StartsWith('^') ? "^" + set[1..] : set).Append(']');
                    i = j;
                }
                else sb.Append(Regex.Escape(c.ToString()));
            }
            return new Regex(sb.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        });
    }
}
