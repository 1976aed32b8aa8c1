// Stand-in for SQL Server (TDS on 127.0.0.1, data in SQLite) for this project's tests and tries.
using System.Globalization;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

sealed class OutCol(string name, TType t) { public string Name = name; public TType T = t; }
/// <summary>A FROM source: a table, with its columns.</summary>
sealed class Src { public string Alias, Table, Sql; public TableInfo Info; public List<OutCol> Cols; }
sealed class Scope { public Scope Outer; public List<Src> Srcs = []; public List<OutCol> Outs; }

/// <summary>Translates one T-SQL statement's AST to SQLite SQL, inferring SQL Server types. Variables become @pN parameters.</summary>
sealed class Tx(Session s, Vars v)
{
    public readonly List<object> Args = [];
    Scope sc;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";
    public static string Q(string id) => "\"" + id.Replace("\"", "\"\"") + "\"";
    public static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    string Param(object o) { Args.Add(o); return "@p" + (Args.Count - 1); }
    public static string Lit(object o) => o switch
    {
        null => "NULL", long l => l.ToString(Inv), double d => d.ToString("R", Inv),
        byte[] b => "X'" + Convert.ToHexString(b) + "'", _ => "'" + o.ToString().Replace("'", "''") + "'"
    };
    static SqlErr NotSupported(TSqlFragment f) => new(40000, $"The SQL Server stand-in does not support {f.GetType().Name}.");

    // ---------- queries ----------
    /// <summary>Translates a query; fills outs with result columns. assign collects variables of SELECT @v = ... (null: not allowed).</summary>
    public string Query(QueryExpression q, List<OutCol> outs, List<string> assign = null)
    {
        switch (q)
        {
            case QuerySpecification qs: return Spec(qs, outs, assign);
            case QueryParenthesisExpression p:
                var inner = Query(p.QueryExpression, outs, assign);
                return p.OrderByClause == null ? inner : Order($"SELECT * FROM ({inner})", p, outs);
        }
        // Set operations such as UNION, EXCEPT and INTERSECT reach this throw and are rejected in
        // this stub, while SQL Server runs them.
        throw NotSupported(q);
    }

    string Order(string sql, QueryExpression q, List<OutCol> outs)
    {
        var scope = new Scope { Outer = sc, Outs = outs };
        sc = scope;
        try { return sql + OrderBy(q.OrderByClause); } finally { sc = scope.Outer; }
    }

    string OrderBy(OrderByClause o) => o == null ? "" : " ORDER BY " + string.Join(", ", o.OrderByElements.Select(e =>
        (e.Expression is IntegerLiteral i ? i.Value : Expr(e.Expression, out _)) + (e.SortOrder == SortOrder.Descending ? " DESC" : "")));

    /// <summary>
    /// TOP with PERCENT or WITH TIES is rejected here, though SQL Server supports both; a plain TOP
    /// n becomes a SQLite LIMIT.
    /// </summary>
    string Limit(TopRowFilter top) => top == null ? "" : top.Percent || top.WithTies ? throw NotSupported(top) : $" LIMIT {Expr(top.Expression, out _)}";

    string Spec(QuerySpecification qs, List<OutCol> outs, List<string> assign)
    {
        var scope = new Scope { Outer = sc };
        sc = scope;
        try
        {
            var sb = new StringBuilder("SELECT ");
            if (qs.UniqueRowFilter == UniqueRowFilter.Distinct) sb.Append("DISTINCT ");
            var from = qs.FromClause == null ? null : string.Join(", ", qs.FromClause.TableReferences.Select(Table));
            var items = new List<string>();
            int assigned = 0;
            foreach (var el in qs.SelectElements)
                switch (el)
                {
                    case SelectStarExpression st:
                        var qual = st.Qualifier?.Identifiers.Last().Value;
                        var srcs = scope.Srcs.Where(x => qual == null || Eq(x.Alias, qual) || Eq(x.Table, qual)).ToList();
                        if (srcs.Count == 0) throw qual == null ? new SqlErr(263, "Must specify table to select from.")
                            : new SqlErr(4104, $"The multi-part identifier \"{qual}\" could not be bound.");
                        foreach (var x in srcs) foreach (var c in x.Cols) { items.Add($"{Q(x.Alias)}.{Q(c.Name)}"); outs.Add(new(c.Name, c.T)); }
                        break;
                    case SelectScalarExpression ss:
                        items.Add(Expr(ss.Expression, out var t));
                        outs.Add(new(ss.ColumnName?.Value ?? (ss.Expression as ColumnReferenceExpression)?.MultiPartIdentifier?.Identifiers.Last().Value ?? "", t));
                        break;
                    case SelectSetVariable sv:
                        if (assign == null) throw NotSupported(sv);
                        // Compound assignments such as SELECT @v += 1 are rejected in this stub,
                        // while SQL Server accepts them.
                        if (sv.AssignmentKind != AssignmentKind.Equals) throw NotSupported(sv);
                        Var(sv.Variable.Name);
                        items.Add(Expr(sv.Expression, out var t2)); outs.Add(new("", t2)); assign.Add(sv.Variable.Name); assigned++;
                        break;
                    default: throw NotSupported(el);
                }
            if (assigned > 0 && assigned < items.Count)
                throw new SqlErr(141, "A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.");
            for (int i = 0; i < items.Count; i++)
            {
                sb.Append(i > 0 ? ", " : "").Append(items[i]).Append(outs[i].Name == "" ? "" : " AS " + Q(outs[i].Name));
            }
            if (from != null) sb.Append(" FROM ").Append(from);
            if (qs.WhereClause != null) sb.Append(" WHERE ").Append(Pred(qs.WhereClause.SearchCondition));
            if (qs.GroupByClause != null)
                sb.Append(" GROUP BY ").Append(string.Join(", ", qs.GroupByClause.GroupingSpecifications.Select(g =>
                    g is ExpressionGroupingSpecification eg ? Expr(eg.Expression, out _) : throw NotSupported(g))));
            if (qs.HavingClause != null) sb.Append(" HAVING ").Append(Pred(qs.HavingClause.SearchCondition));
            scope.Outs = outs;
            // OFFSET ... FETCH paging is rejected here, though SQL Server supports it after ORDER
            // BY.
            if (qs.OffsetClause != null) throw NotSupported(qs.OffsetClause);
            return sb + OrderBy(qs.OrderByClause) + Limit(qs.TopRowFilter);
        }
        finally { sc = scope.Outer; }
    }

    static bool Concat(TType t) => t?.IsStr == true;

    string Table(TableReference tr)
    {
        switch (tr)
        {
            case NamedTableReference n:
                var (sql, ti) = s.Resolve(n.SchemaObject);
                var src = new Src { Alias = n.Alias?.Value ?? ti.Name, Table = ti.Name, Sql = sql, Info = ti, Cols = ti.Cols.Select(c => new OutCol(c.Name, c.T)).ToList() };
                sc.Srcs.Add(src);
                return $"{sql} AS {Q(src.Alias)}";
            case QualifiedJoin j:
                var l = Table(j.FirstTableReference);
                var r = Table(j.SecondTableReference);
                var kind = j.QualifiedJoinType switch
                { QualifiedJoinType.LeftOuter => "LEFT JOIN", QualifiedJoinType.RightOuter => "RIGHT JOIN", QualifiedJoinType.FullOuter => "FULL JOIN", _ => "JOIN" };
                return $"{l} {kind} {r} ON {Pred(j.SearchCondition)}";
            case JoinParenthesisTableReference p: return "(" + Table(p.Join) + ")";
        }
        // Derived tables, APPLY, CROSS JOIN syntax and other table sources than named tables and
        // qualified joins are rejected in this stub, unlike SQL Server.
        throw NotSupported(tr);
    }

    // ---------- expressions ----------
    Var Var(string name) => v.TryGetValue(name, out var x) ? x : throw new SqlErr(137, $"Must declare the scalar variable \"{name}\".");

    string Col(ColumnReferenceExpression c, out TType t)
    {
        t = null;
        if (c.ColumnType == ColumnType.Wildcard) return "*";
        var ids = c.MultiPartIdentifier.Identifiers;
        var name = ids[^1].Value;
        var qual = ids.Count >= 2 ? ids[^2].Value : null;
        for (var scope = sc; scope != null; scope = scope.Outer)
        {
            if (qual == null && scope.Outs != null && scope.Srcs.Count == 0 && scope.Outs.FirstOrDefault(o => Eq(o.Name, name)) is { } o0) { t = o0.T; return Q(o0.Name); }
            foreach (var x in scope.Srcs)
                if (qual == null || Eq(x.Alias, qual) || (Eq(x.Table, qual) && Eq(x.Alias, x.Table)))
                    if (x.Cols.FirstOrDefault(k => Eq(k.Name, name)) is { } col) { t = col.T; return $"{Q(x.Alias)}.{Q(col.Name)}"; }
            if (qual == null && scope.Outs?.FirstOrDefault(o => Eq(o.Name, name)) is { } o1) { t = o1.T; return Q(o1.Name); }
        }
        if (qual != null && !sc.Srcs.Any(x => Eq(x.Alias, qual)) && sc.Outer?.Srcs.Any(x => Eq(x.Alias, qual)) != true)
            throw new SqlErr(4104, $"The multi-part identifier \"{string.Join(".", ids.Select(i => i.Value))}\" could not be bound.");
        throw new SqlErr(207, $"Invalid column name '{name}'.");
    }

    static bool IsLiteral(ScalarExpression e, out object val)
    {
        val = null;
        switch (e)
        {
            case StringLiteral s: val = s.Value; return true;
            case IntegerLiteral i: val = long.Parse(i.Value, Inv); return true;
            case NumericLiteral or RealLiteral: val = double.Parse(((Literal)e).Value, Inv); return true;
            case ParenthesisExpression p: return IsLiteral(p.Expression, out val);
            case UnaryExpression { UnaryExpressionType: UnaryExpressionType.Negative } u when IsLiteral(u.Expression, out var x) && x is long or double:
                val = x is long l ? -l : -(double)x; return true;
        }
        return false;
    }

    /// <summary>Converts an expression of type 'from' to type 'to' where SQL Server would convert implicitly.</summary>
    public string Coerce(string sql, TType from, TType to, ScalarExpression node)
    {
        if (to == null || from == null || (from.Family == to.Family && (to.Name != "BIT" || from.Name == "BIT"))) return sql;
        if (IsLiteral(node, out var val)) return Lit(to.Conv(val, false));
        if (to.Family == 1 && from.Family is 2 or 3) return sql;
        return $"tsql_conv({sql}, '{to}')";
    }

    public string Coerced(ScalarExpression e, TType to) { var x = Expr(e, out var t); return Coerce(x, t, to, e); }

    void Compare(ref string a, TType ta, ScalarExpression na, ref string b, TType tb, ScalarExpression nb)
    {
        if (ta == null || tb == null) return;
        if (ta.Family == 1 && tb.Family != 1) a = Coerce(a, ta, tb, na);
        else if (tb.Family == 1 && ta.Family != 1) b = Coerce(b, tb, ta, nb);
        else if (ta.Family == 1) b += " COLLATE NOCASE";
    }

    static TType NumType(TType a, TType b)
    {
        if (a == null || b == null) return a ?? b;
        if (a.Name is "FLOAT" or "REAL" || b.Name is "FLOAT" or "REAL") return TType.Float;
        if (a.Family == 3 || b.Family == 3) return new("DECIMAL", 0, 38, Math.Max(a.Scale, b.Scale));
        return a.Name == "BIGINT" || b.Name == "BIGINT" ? TType.BigInt : TType.Int;
    }

    public string Expr(ScalarExpression e, out TType t)
    {
        t = null;
        switch (e)
        {
            case IntegerLiteral i: t = TType.OfValue(long.Parse(i.Value, Inv)); return i.Value;
            case NumericLiteral n:
                var dot = n.Value.IndexOf('.');
                t = new("DECIMAL", 0, Math.Max(1, n.Value.Length - 1), dot < 0 ? 0 : n.Value.Length - dot - 1); return n.Value;
            case RealLiteral r: t = TType.Float; return r.Value;
            case StringLiteral sl: t = new(sl.IsNational ? "NVARCHAR" : "VARCHAR", Math.Max(1, sl.Value.Length)); return Lit(sl.Value);
            case NullLiteral: return "NULL";
            case BinaryLiteral b: t = new("VARBINARY", -1); return "X'" + b.Value[2..] + "'";
            case VariableReference vr: var x = Var(vr.Name); t = x.T; return Param(x.V);
            // Only @@FETCH_STATUS is known here; other global variables such as @@ROWCOUNT or
            // @@IDENTITY fail as unsupported, while SQL Server provides them.
            case GlobalVariableExpression g:
                (object val, t) = g.Name.ToUpperInvariant() switch
                {
                    "@@FETCH_STATUS" => (s.FetchStatus, TType.Int),
                    _ => throw NotSupported(g)
                };
                return Param(val);
            case ColumnReferenceExpression c: return Col(c, out t);
            case ParenthesisExpression p: return "(" + Expr(p.Expression, out t) + ")";
            case UnaryExpression u:
                var ue = Expr(u.Expression, out t);
                return u.UnaryExpressionType switch { UnaryExpressionType.Negative => $"(-{ue})", UnaryExpressionType.BitwiseNot => $"(~{ue})", _ => ue };
            case BinaryExpression b: return Binary(b, out t);
            case FunctionCall f: return Func(f, out t);
            // LEFT and RIGHT are always typed VARCHAR in this stub, while SQL Server returns
            // nvarchar when the input is nvarchar.
            case LeftFunctionCall lf: t = TType.VarChar; return $"substr({Expr(lf.Parameters[0], out _)}, 1, {Expr(lf.Parameters[1], out _)})";
            case RightFunctionCall rf: t = TType.VarChar; return $"tsql_right({Expr(rf.Parameters[0], out _)}, {Expr(rf.Parameters[1], out _)})";
            case SearchedCaseExpression sce:
                var sb = new StringBuilder("CASE");
                foreach (var w in sce.WhenClauses) { sb.Append($" WHEN {Pred(w.WhenExpression)} THEN {Expr(w.ThenExpression, out var tt)}"); t ??= tt; }
                if (sce.ElseExpression != null) { sb.Append($" ELSE {Expr(sce.ElseExpression, out var te)}"); t ??= te; }
                return sb + " END";
            case SimpleCaseExpression sce2:
                var input = Expr(sce2.InputExpression, out var ti);
                var sb2 = new StringBuilder($"CASE {input}{(ti?.IsStr == true ? " COLLATE NOCASE" : "")}");
                foreach (var w in sce2.WhenClauses) { sb2.Append($" WHEN {Coerced(w.WhenExpression, ti)} THEN {Expr(w.ThenExpression, out var tt)}"); t ??= tt; }
                if (sce2.ElseExpression != null) { sb2.Append($" ELSE {Expr(sce2.ElseExpression, out var te)}"); t ??= te; }
                return sb2 + " END";
            case ScalarSubquery sq:
                var outs = new List<OutCol>();
                var qs = Query(sq.QueryExpression, outs);
                if (outs.Count != 1) throw new SqlErr(116, "Only one expression can be specified in the select list when the subquery is not introduced with EXISTS.");
                t = outs[0].T; return $"({qs})";
            case ParameterlessCall { ParameterlessCallType: ParameterlessCallType.CurrentTimestamp }: t = TType.DateTime; return Now;
        }
        throw NotSupported(e);
    }

    string Binary(BinaryExpression b, out TType t)
    {
        var l = Expr(b.FirstExpression, out var tl);
        var r = Expr(b.SecondExpression, out var tr);
        t = NumType(tl, tr);
        switch (b.BinaryExpressionType)
        {
            case BinaryExpressionType.Add:
                if (Concat(tl) || Concat(tr)) { t = tl?.IsUni == true || tr?.IsUni == true ? TType.NVarChar : TType.VarChar; return $"({l} || {r})"; }
                return tl == null || tr == null ? $"tsql_plus({l}, {r})" : $"({l} + {r})";
            case BinaryExpressionType.Subtract: return $"({l} - {r})";
            case BinaryExpressionType.Multiply: return $"({l} * {r})";
            case BinaryExpressionType.Divide:
                return t?.Family == 3 ? $"(CAST({l} AS REAL) / {r})" : $"({l} / {r})";
            case BinaryExpressionType.Modulo: return $"({l} % {r})";
        }
        // Bitwise &, | and ^ between two values are rejected in this stub, while SQL Server
        // evaluates them.
        throw NotSupported(b);
    }

    string Func(FunctionCall f, out TType t)
    {
        var n = f.FunctionName.Value.ToUpperInvariant();
        var ps = f.Parameters;
        var a = new string[ps.Count];
        var ts = new TType[ps.Count];
        for (int i = 0; i < ps.Count; i++)
            a[i] = Expr(ps[i], out ts[i]);
        string A(int i) => i < a.Length ? a[i] : throw new SqlErr(174, $"The {n.ToLowerInvariant()} function requires more arguments.");
        var distinct = f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "";
        TType t0 = ts.Length > 0 ? ts[0] : null;
        t = t0;
        string sql;
        switch (n)
        {
            case "ISNULL": t = t0 ?? ts[1]; sql = $"ifnull({A(0)}, {Coerce(A(1), ts[1], t0, ps[1])})"; break;
            case "LEN": t = TType.Int; sql = $"length(rtrim({A(0)}, ' '))"; break;
            case "LTRIM": sql = $"ltrim({A(0)}, ' ')"; break;
            case "RTRIM": sql = $"rtrim({A(0)}, ' ')"; break;
            case "UPPER" or "LOWER": sql = $"tsql_{n.ToLowerInvariant()}({A(0)})"; break;
            case "SUBSTRING": sql = $"substr({A(0)}, {A(1)}, {A(2)})"; break;
            case "REPLACE": sql = $"replace({A(0)}, {A(1)}, {A(2)})"; break;
            case "CHARINDEX": t = TType.Int; sql = $"tsql_charindex({A(0)}, {A(1)}, {(a.Length > 2 ? a[2] : "1")})"; break;
            case "SYSDATETIME": t = TType.DateTime; sql = Now; break;
            case "COUNT": t = TType.Int; sql = $"count({distinct}{A(0)})"; break;
            case "COUNT_BIG": t = TType.BigInt; sql = $"count({distinct}{A(0)})"; break;
            case "MAX": sql = $"{n.ToLowerInvariant()}({distinct}{A(0)})"; break;
            // Functions outside this list, such as MIN, SUM, AVG or ABS, give error 195 here,
            // while SQL Server recognizes them as built-ins.
            default: throw new SqlErr(195, $"'{f.FunctionName.Value}' is not a recognized built-in function name.");
        }
        // Windowed functions with OVER are rejected in this stub, though SQL Server supports them.
        return f.OverClause != null ? throw NotSupported(f.OverClause) : sql;
    }

    // ---------- predicates ----------
    public string Pred(BooleanExpression b)
    {
        switch (b)
        {
            case BooleanComparisonExpression c:
                var l = Expr(c.FirstExpression, out var tl);
                var r = Expr(c.SecondExpression, out var tr);
                Compare(ref l, tl, c.FirstExpression, ref r, tr, c.SecondExpression);
                var op = c.ComparisonType switch
                {
                    BooleanComparisonType.Equals => "=", BooleanComparisonType.GreaterThan => ">", BooleanComparisonType.LessThan => "<",
                    BooleanComparisonType.GreaterThanOrEqualTo or BooleanComparisonType.NotLessThan => ">=",
                    BooleanComparisonType.LessThanOrEqualTo or BooleanComparisonType.NotGreaterThan => "<=",
                    BooleanComparisonType.NotEqualToBrackets or BooleanComparisonType.NotEqualToExclamation => "<>",
                    _ => throw NotSupported(c)
                };
                return $"({l} {op} {r})";
            case BooleanBinaryExpression bb:
                return $"({Pred(bb.FirstExpression)} {(bb.BinaryExpressionType == BooleanBinaryExpressionType.And ? "AND" : "OR")} {Pred(bb.SecondExpression)})";
            case BooleanNotExpression n: return $"(NOT {Pred(n.Expression)})";
            case BooleanParenthesisExpression p: return Pred(p.Expression);
            case BooleanIsNullExpression isn: return $"({Expr(isn.Expression, out _)} IS {(isn.IsNot ? "NOT " : "")}NULL)";
            case LikePredicate lp:
                var esc = lp.EscapeExpression == null ? "NULL" : Expr(lp.EscapeExpression, out _);
                return $"({(lp.NotDefined ? "NOT " : "")}tsql_like({Expr(lp.FirstExpression, out _)}, {Expr(lp.SecondExpression, out _)}, {esc}))";
            case InPredicate ip:
                var x = Expr(ip.Expression, out var tx);
                string list;
                if (ip.Subquery != null) list = Query(ip.Subquery.QueryExpression, []);
                else list = string.Join(", ", ip.Values.Select(val =>
                {
                    var y = Expr(val, out var ty);
                    if (tx != null && ty != null && ty.Family == 1 && tx.Family != 1) y = Coerce(y, ty, tx, val);
                    return y;
                }));
                if (tx?.Family == 1) x += " COLLATE NOCASE";
                return $"({x} {(ip.NotDefined ? "NOT " : "")}IN ({list}))";
            case ExistsPredicate ex: return $"(EXISTS ({Query(ex.Subquery.QueryExpression, [])}))";
            case BooleanTernaryExpression bt:
                var e0 = Expr(bt.FirstExpression, out var t0);
                string e1 = Expr(bt.SecondExpression, out var t1), e2 = Expr(bt.ThirdExpression, out var t2);
                Compare(ref e0, t0, bt.FirstExpression, ref e1, t1, bt.SecondExpression);
                Compare(ref e0, t0, bt.FirstExpression, ref e2, t2, bt.ThirdExpression);
                return $"({e0} {(bt.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? "NOT " : "")}BETWEEN {e1} AND {e2})";
        }
        throw NotSupported(b);
    }

    // ---------- DML ----------
    public string Insert(InsertSpecification sp)
    {
        // OUTPUT clauses and INSERT TOP are rejected here, while SQL Server accepts them.
        if (sp.OutputClause != null || sp.OutputIntoClause != null || sp.TopRowFilter != null) throw NotSupported(sp);
        var (sql, info) = s.Resolve((sp.Target as NamedTableReference ?? throw NotSupported(sp.Target)).SchemaObject);
        var cols = sp.Columns.Count > 0
            ? sp.Columns.Select(c => info.Col(c.MultiPartIdentifier.Identifiers[^1].Value) ?? throw new SqlErr(207, $"Invalid column name '{c.MultiPartIdentifier.Identifiers[^1].Value}'.")).ToList()
            : info.Cols.Where(c => !c.Ident).ToList();
        var identOn = s.IdentityInsertOn(info);
        if (info.Ident != null && cols.Contains(info.Ident) && !identOn)
            throw new SqlErr(544, $"Cannot insert explicit value for identity column in table '{info.Name}' when IDENTITY_INSERT is set to OFF.");
        if (identOn && sp.Columns.Count == 0)
            throw new SqlErr(8101, $"An explicit value for the identity column in table '{info.Name}' can only be specified when a column list is used and IDENTITY_INSERT is ON.");
        var mismatch = new SqlErr(213, "Column name or number of supplied values does not match table definition.");
        string src;
        switch (sp.InsertSource)
        {
            case ValuesInsertSource vs:
                src = "VALUES " + string.Join(", ", vs.RowValues.Select(rv => rv.ColumnValues.Count != cols.Count ? throw mismatch
                    : "(" + string.Join(", ", rv.ColumnValues.Select((c, i) => Coerced(c, cols[i].T))) + ")"));
                break;
            case SelectInsertSource ss: // values keep SQLite's column affinity, without T-SQL conversions
                var outs = new List<OutCol>();
                src = Query(ss.Select, outs);
                if (outs.Count != cols.Count) throw mismatch;
                break;
            default: throw NotSupported(sp.InsertSource);
        }
        return $"INSERT INTO {sql} ({string.Join(", ", cols.Select(c => Q(c.Name)))}) {src}";
    }

    /// <summary>Sets up the target of UPDATE/DELETE (T-SQL's extra FROM clause is not supported).</summary>
    Src Target(TableReference tr, FromClause fc)
    {
        // The extra FROM of UPDATE and DELETE, which SQL Server uses to join other tables into the
        // target, is rejected in this stub.
        if (fc != null) throw NotSupported(fc);
        sc = new Scope { Outer = sc };
        Table(tr as NamedTableReference ?? throw NotSupported(tr));
        return sc.Srcs[0];
    }

    static string Where(string w) => w == null ? "" : " WHERE " + w;

    public string Update(UpdateSpecification u)
    {
        if (u.OutputClause != null || u.OutputIntoClause != null || u.TopRowFilter != null) throw NotSupported(u);
        var t = Target(u.Target, u.FromClause);
        var sets = u.SetClauses.Select(c =>
        {
            var a = c as AssignmentSetClause ?? throw NotSupported(c);
            // Compound assignments such as SET col += 1 are rejected here, while SQL Server
            // accepts them.
            if (a.Column == null || a.AssignmentKind != AssignmentKind.Equals) throw NotSupported(a);
            var name = a.Column.MultiPartIdentifier.Identifiers[^1].Value;
            var col = t.Info.Col(name) ?? throw new SqlErr(207, $"Invalid column name '{name}'.");
            if (col.Ident) throw new SqlErr(8102, $"Cannot update identity column '{col.Name}'.");
            return $"{Q(col.Name)} = {Coerced(a.NewValue, col.T)}";
        }).ToList();
        var where = u.WhereClause == null ? null : Pred(u.WhereClause.SearchCondition);
        sc = sc.Outer;
        return $"UPDATE {t.Sql} AS {Q(t.Alias)} SET {string.Join(", ", sets)}{Where(where)}";
    }

    public string Delete(DeleteSpecification d)
    {
        if (d.OutputClause != null || d.OutputIntoClause != null || d.TopRowFilter != null) throw NotSupported(d);
        var t = Target(d.Target, d.FromClause);
        var where = d.WhereClause == null ? null : Pred(d.WhereClause.SearchCondition);
        sc = sc.Outer;
        return $"DELETE FROM {t.Sql} AS {Q(t.Alias)}{Where(where)}";
    }
}
