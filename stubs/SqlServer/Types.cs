// Stand-in for SQL Server (TDS on 127.0.0.1, data in SQLite) for this project's tests and tries.
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

/// <summary>An error reported to the client as an ERROR token (SqlException on the client).</summary>
sealed class SqlErr(int number, string message, byte cls = 16) : Exception(message)
{
    public int Number = number; public byte Class = cls;
}

/// <summary>A SQL Server data type. Len -1 is MAX; values are kept in SQLite form (long, double, string, byte[], null).</summary>
sealed record TType(string Name, int Len = 0, int Prec = 0, int Scale = 0)
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public static readonly TType Int = new("INT"), BigInt = new("BIGINT"), Bit = new("BIT"), Float = new("FLOAT"),
        DateTime = new("DATETIME"), VarChar = new("VARCHAR", 8000), NVarChar = new("NVARCHAR", 4000);
    public bool IsStr => Name is "CHAR" or "VARCHAR" or "NCHAR" or "NVARCHAR";
    public bool IsUni => Name is "NCHAR" or "NVARCHAR";
    public bool IsInt => Name is "INT" or "BIGINT" or "SMALLINT" or "TINYINT";
    public bool IsDate => Name is "DATETIME" or "DATE";
    public bool IsBin => Name is "VARBINARY" or "BINARY";
    /// <summary>Coarse family used to decide when a value must be converted: 1 text, 2 integer/bit, 3 other numbers, 4 dates, 5 binary, 6 guid.</summary>
    public int Family => IsStr ? 1 : IsInt || Name == "BIT" ? 2 : Name is "DECIMAL" or "NUMERIC" or "MONEY" or "FLOAT" or "REAL" ? 3 : IsDate ? 4 : IsBin ? 5 : 6;
    public override string ToString() => Name is "DECIMAL" or "NUMERIC" ? $"{Name}({Prec},{Scale})"
        : Len != 0 ? $"{Name}({(Len < 0 ? "MAX" : Len.ToString())})" : Name;

    public static TType Parse(string s)
    {
        var m = Regex.Match(s.Trim(), @"^\[?(\w+)\]?\s*(?:\(\s*(\w+)\s*(?:,\s*(\d+))?\s*\))?$");
        if (!m.Success) throw new SqlErr(2715, $"Column, parameter, or variable: Cannot find data type {s}.");
        var a = m.Groups[2].Value;
        return Make(m.Groups[1].Value.ToUpperInvariant(), a == "" ? null : Eq(a, "max") ? -1 : int.Parse(a), m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0);
    }

    public static TType From(DataTypeReference r)
    {
        if (r is not SqlDataTypeReference s) return Parse(r.Name.BaseIdentifier.Value);
        var ps = s.Parameters.Select(p => p is MaxLiteral ? -1 : int.Parse(p.Value)).ToList();
        return Make(s.SqlDataTypeOption.ToString().ToUpperInvariant(), ps.Count > 0 ? ps[0] : null, ps.Count > 1 ? ps[1] : 0);
    }

    static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    static TType Make(string n, int? a, int b) => n switch
    {
        "INT" or "INTEGER" => Int,
        "BIGINT" or "SMALLINT" or "TINYINT" or "BIT" or "DATE" or "MONEY" or "REAL" or "UNIQUEIDENTIFIER" => new(n),
        "DATETIME" or "SMALLDATETIME" or "DATETIME2" => DateTime,
        "SMALLMONEY" => new("MONEY"),
        "CHAR" or "VARCHAR" or "NCHAR" or "NVARCHAR" or "BINARY" or "VARBINARY" => new(n, a ?? 1),
        "TEXT" => new("VARCHAR", -1), "NTEXT" => new("NVARCHAR", -1), "IMAGE" => new("VARBINARY", -1), "SYSNAME" => new("NVARCHAR", 128),
        "DECIMAL" or "NUMERIC" => new(n, 0, a ?? 18, b),
        "FLOAT" => a is > 0 and <= 24 ? new("REAL") : Float,
        _ => throw new SqlErr(2715, $"Column, parameter, or variable: Cannot find data type {n} (not supported by the SQL Server stand-in).")
    };

    // ---- values ----
    static readonly string[] DateFormats = [
        "M/d/yyyy", "M/d/yyyy H:m", "M/d/yyyy H:m:s", "M/d/yyyy H:m:s.FFFFFFF", "M/d/yyyy h:m:s tt", "M-d-yyyy", "M.d.yyyy",
        "yyyy/M/d", "yyyy/M/d H:m", "yyyy/M/d H:m:s", "yyyy/M/d H:m:s.FFFFFFF", "yyyy-M-d", "yyyy-M-d H:m", "yyyy-M-d H:m:s",
        "yyyy-M-d H:m:s.FFFFFFF", "yyyy-M-dTH:m:s", "yyyy-M-dTH:m:s.FFFFFFF", "yyyyMMdd", "yyyyMMdd H:m:s", "MMM d yyyy", "H:m:s"];

    /// <summary>Reads a date the way SQL Server does with us_english (mdy) for DATETIME.</summary>
    public static bool TryDate(string s, out DateTime d) =>
        System.DateTime.TryParseExact(s.Trim(), DateFormats, Inv, DateTimeStyles.NoCurrentDateDefault, out d);

    public static string DateText(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);

    SqlErr ConvErr(object v) => IsDate ? new SqlErr(241, "Conversion failed when converting date and/or time from character string.")
        : new SqlErr(245, $"Conversion failed when converting the {(v is string ? "varchar" : "numeric")} value '{Str(v)}' to data type {Name.ToLowerInvariant()}.");

    public static string Str(object v) => v switch
    {
        null => null, string s => s, double d => d.ToString("0.0##############", Inv).TrimEnd('0').TrimEnd('.'),
        byte[] b => "0x" + Convert.ToHexString(b), IFormattable f => f.ToString(null, Inv), _ => v.ToString()
    };

    /// <summary>Converts a SQLite-form value to the SQLite form of this type, as SQL Server's implicit conversion would.</summary>
    public object Conv(object v, bool truncate = true)
    {
        if (v is null or DBNull) return null;
        var str = (v as string)?.Trim();
        switch (Family)
        {
            case 1:
                var s = Str(v);
                return truncate && Len > 0 && s.Length > Len ? s[..Len] : s;
            case 2:
                if (str != null)
                    v = str == "" ? 0L : Name == "BIT" && (Eq(str, "true") || Eq(str, "false")) ? (Eq(str, "true") ? 1L : 0L)
                        : long.TryParse(str, NumberStyles.AllowLeadingSign, Inv, out var n) ? n
                        : Name == "BIT" && double.TryParse(str, NumberStyles.Float, Inv, out var dd) ? dd : throw ConvErr(v);
                long x = v is double dbl ? (long)Math.Truncate(dbl) : v is long lv ? lv : throw ConvErr(v);
                if (Name == "BIT") return v is double d0 ? (d0 != 0 ? 1L : 0L) : x != 0 ? 1L : 0L;
                var (lo, hi) = Name switch { "INT" => (int.MinValue, int.MaxValue), "SMALLINT" => (short.MinValue, short.MaxValue), "TINYINT" => (0L, 255L), _ => (long.MinValue, long.MaxValue) };
                return x >= lo && x <= hi ? x : throw new SqlErr(8115, $"Arithmetic overflow error converting expression to data type {Name.ToLowerInvariant()}.");
            case 3:
                double r = v is long ll ? ll : v is double d2 ? d2
                    : str == "" && Name is "FLOAT" or "REAL" ? 0 : double.TryParse(str, NumberStyles.Float, Inv, out var p) ? p : throw ConvErr(v);
                // DECIMAL, NUMERIC and MONEY values are held as rounded doubles here, so digits
                // beyond double precision are lost, unlike SQL Server's exact decimal storage.
                return Name is "DECIMAL" or "NUMERIC" ? Math.Round(r, Scale) : Name == "MONEY" ? Math.Round(r, 4) : r;
            case 4:
                var dt = str == "" ? new DateTime(1900, 1, 1) : str != null ? (TryDate(str, out var t) ? t : throw ConvErr(v))
                    : v is long or double ? new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v)) : throw ConvErr(v);
                return Name == "DATE" ? dt.ToString("yyyy-MM-dd", Inv) : DateText(dt);
            case 5:
                return v is byte[] ? v : str != null ? System.Text.Encoding.Latin1.GetBytes((string)v) : BitConverter.GetBytes(Convert.ToInt64(v)).Reverse().ToArray();
            default:
                return str != null && !Guid.TryParse(str, out _) ? throw new SqlErr(8169, "Conversion failed when converting from a character string to uniqueidentifier.") : str?.ToUpperInvariant() ?? v;
        }
    }

    /// <summary>The type a value naturally has.</summary>
    public static TType OfValue(object v) => v switch
    {
        long l => l is >= int.MinValue and <= int.MaxValue ? Int : BigInt, double => Float,
        byte[] => new("VARBINARY", -1), string => VarChar, _ => null
    };
}
