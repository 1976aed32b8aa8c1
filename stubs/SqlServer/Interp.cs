// Stand-in for SQL Server (TDS on 127.0.0.1, data in SQLite) for this project's tests and tries.
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using static SqlServerStandIn.Tx;

namespace SqlServerStandIn;

/// <summary>The T-SQL interpreter: variables, control flow, cursors, EXEC, DDL; each DML/SELECT statement is translated by Tx and run on SQLite.</summary>
sealed partial class Session
{
    const ushort Select = 0xC1, Insert = 0xC3, Delete = 0xC4, Update = 0xC5;

    /// <summary>Parses and runs T-SQL text; each GO-separated batch after the first gets fresh variables.</summary>
    public void Run(string sql, Vars v)
    {
        var script = (TSqlScript)new TSql160Parser(true).Parse(new StringReader(sql), out var errs);
        if (errs.Count > 0) throw new SqlErr(102, $"{errs[0].Message} (line {errs[0].Line})", 15);
        for (int i = 0; i < script.Batches.Count; i++)
            foreach (var st in script.Batches[i].Statements) Exec(st, i == 0 ? v : new Vars(), sql);
    }

    void Done(long n, ushort cmd) { Out.Add(new DoneOut(n, cmd, !NoCount)); }

    object Eval(ScalarExpression e, Vars v, out TType t)
    {
        var tx = new Tx(this, v);
        var sql = tx.Expr(e, out t);
        return Query("SELECT " + sql, tx.Args)[0][0];
    }

    bool Test(BooleanExpression b, Vars v)
    {
        var tx = new Tx(this, v);
        var sql = tx.Pred(b);
        return Query($"SELECT CASE WHEN {sql} THEN 1 ELSE 0 END", tx.Args)[0][0] is 1L;
    }

    void Exec(TSqlStatement st, Vars v, string text)
    {
        if (Cancelled?.Invoke() == true) throw new AttentionEx();
        switch (st)
        {
            case SelectStatement s:
                // Errors on SELECT INTO and on any WITH (common table expressions), both of which
                // SQL Server runs.
                if (s.Into != null || s.WithCtesAndXmlNamespaces != null) throw new SqlErr(40000, "The SQL Server stand-in does not support SELECT INTO or WITH.");
                {
                    var tx = new Tx(this, v);
                    var outs = new List<OutCol>();
                    var assign = new List<string>();
                    var rows = Query(tx.Query(s.QueryExpression, outs, assign), tx.Args);
                    if (assign.Count == 0) { Out.Add(new ResultSet(outs, rows)); Done(rows.Count, Select); }
                    else foreach (var r in rows) for (int i = 0; i < assign.Count; i++) { var x = v[assign[i]]; x.V = x.T.Conv(r[i]); }
                }
                break;
            case InsertStatement or UpdateStatement or DeleteStatement:
                var cmd = st is InsertStatement ? Insert : st is UpdateStatement ? Update : Delete;
                try
                {
                    var tx = new Tx(this, v);
                    var sql = st switch
                    {
                        InsertStatement ins => tx.Insert(ins.InsertSpecification),
                        UpdateStatement up => tx.Update(up.UpdateSpecification),
                        _ => tx.Delete(((DeleteStatement)st).DeleteSpecification)
                    };
                    var n = NonQuery(sql, tx.Args);
                    Done(n, cmd);
                }
                catch (SqlErr e) when (e.Number is 515 or 544 or 2627 or 2628 or 8102) // statement-level errors: the batch goes on
                {
                    Out.Add(new ErrOut(e)); Out.Add(new DoneOut(0, cmd, false, true));
                }
                break;
            case DeclareVariableStatement d:
                foreach (var e in d.Declarations)
                {
                    // Table variables are refused here; SQL Server accepts DECLARE @t TABLE (...).
                    if (e.DataType is null) throw new SqlErr(40000, "The SQL Server stand-in does not support table variables.");
                    var t = TType.From(e.DataType);
                    v[e.VariableName.Value] = new Var(t, e.Value == null ? null : t.Conv(Eval(e.Value, v, out _)));
                }
                break;
            case SetVariableStatement sv:
                {
                    var x = v.TryGetValue(sv.Variable.Name, out var vv) ? vv : throw new SqlErr(137, $"Must declare the scalar variable \"{sv.Variable.Name}\".");
                    var val = Eval(sv.Expression, v, out _);
                    // Compound assignments such as SET @v += 1, which SQL Server accepts, are
                    // rejected. The expression has already been evaluated by then, so an error in
                    // it is reported first.
                    if (sv.AssignmentKind != AssignmentKind.Equals) throw new SqlErr(40000, "The SQL Server stand-in supports only SET @v = ....");
                    x.V = x.T.Conv(val);
                }
                break;
            case IfStatement i:
                if (Test(i.Predicate, v)) Exec(i.ThenStatement, v, text);
                else if (i.ElseStatement != null) Exec(i.ElseStatement, v, text);
                break;
            case WhileStatement w:
                while (Test(w.Predicate, v)) Exec(w.Statement, v, text);
                break;
            case BeginEndBlockStatement b: foreach (var x in b.StatementList.Statements) Exec(x, v, text); break;
            case DeclareCursorStatement dc:
                if (cursors.ContainsKey(dc.Name.Value)) throw new SqlErr(16915, $"A cursor with the name '{dc.Name.Value}' already exists.");
                cursors[dc.Name.Value] = new Cursor(dc.CursorDefinition.Select);
                break;
            case OpenCursorStatement oc:
                {
                    var c = Cur(oc.Cursor);
                    var tx = new Tx(this, v);
                    c.Rows = Query(tx.Query(c.Q.QueryExpression, []), tx.Args); c.Pos = 0;
                }
                break;
            case FetchCursorStatement fc:
                {
                    var c = Cur(fc.Cursor);
                    if (c.Rows == null) throw new SqlErr(16917, "Cursor is not open.");
                    // Only FETCH NEXT works; PRIOR, FIRST, LAST, ABSOLUTE and RELATIVE raise error
                    // 40000 instead of moving as they do in SQL Server.
                    if (fc.FetchType?.Orientation is not (null or FetchOrientation.Next or FetchOrientation.None)) throw new SqlErr(40000, "The SQL Server stand-in supports only FETCH NEXT.");
                    if (c.Pos >= c.Rows.Count) { FetchStatus = -1L; break; }
                    var row = c.Rows[c.Pos++];
                    for (int i = 0; i < fc.IntoVariables.Count; i++)
                    {
                        var x = v.TryGetValue(fc.IntoVariables[i].Name, out var vv) ? vv : throw new SqlErr(137, $"Must declare the scalar variable \"{fc.IntoVariables[i].Name}\".");
                        x.V = x.T.Conv(row[i]);
                    }
                    FetchStatus = 0L;
                }
                break;
            // Closing a cursor that is not open succeeds silently here, while SQL Server raises
            // error 16917.
            case CloseCursorStatement cc: Cur(cc.Cursor).Rows = null; break;
            case DeallocateCursorStatement dc2: Cur(dc2.Cursor); cursors.Remove(dc2.Cursor.Name.Value); break;
            case ExecuteStatement ex: ExecStatement(ex, v); break;
            case SetIdentityInsertStatement si:
                {
                    var (_, ti) = Resolve(si.Table);
                    if (ti.Ident == null) throw new SqlErr(8106, $"Table '{ti.Name}' does not have the identity property. Cannot perform SET operation.");
                    var key = $"{ti.Db}.{ti.Name}".ToUpperInvariant();
                    if (si.IsOn && identIns != null && identIns != key)
                        throw new SqlErr(8107, $"IDENTITY_INSERT is already ON for table '{identIns}'. Cannot perform SET operation for table '{ti.Name}'.");
                    identIns = si.IsOn ? key : identIns == key ? null : identIns;
                }
                break;
            case PredicateSetStatement ps:
                if (ps.Options.HasFlag(SetOptions.NoCount)) NoCount = ps.IsOn;
                break;
            // These options, including the transaction isolation level, are accepted and ignored;
            // SQL Server applies them to the session.
            case SetOnOffStatement or SetTransactionIsolationLevelStatement or SetCommandStatement: break;
            case UseStatement u: Use(u.DatabaseName.Value); break;
            case CreateDatabaseStatement cd:
                if (Store.FileOf(cd.DatabaseName.Value) != null) throw new SqlErr(1801, $"Database '{cd.DatabaseName.Value}' already exists. Choose a different database name.");
                Store.Create(cd.DatabaseName.Value);
                break;
            default: Ddl(st, v, text); break;
        }
    }

    Cursor Cur(CursorId c) => cursors.TryGetValue(c.Name.Value, out var x) ? x : throw new SqlErr(16916, $"A cursor with the name '{c.Name.Value}' does not exist.");

    // ---------- DDL ----------
    void Ddl(TSqlStatement st, Vars v, string text)
    {
        switch (st)
        {
            case CreateTableStatement ct:
                {
                    var n = ct.SchemaObjectName;
                    var db = n.DatabaseIdentifier?.Value;
                    var name = n.BaseIdentifier.Value;
                    if (Resolve(n, false).ti != null) throw new SqlErr(2714, $"There is already an object named '{name}' in the database.");
                    var pre = Prefix(db);
                    var tx = new Tx(this, v);
                    var defs = new List<string>();
                    var pk = new List<string>();
                    ColumnDefinition ident = null;
                    foreach (var c in ct.Definition.ColumnDefinitions)
                    {
                        // Computed columns are rejected with error 40000; SQL Server supports
                        // them.
                        if (c.ComputedColumnExpression != null) throw new SqlErr(40000, "The SQL Server stand-in does not support computed columns.");
                        var t = TType.From(c.DataType);
                        var cn = c.ColumnIdentifier.Value;
                        var def = $"{Q(cn)} {Decl(t)}{(t.IsStr ? " COLLATE NOCASE" : "")}";
                        bool notNull = c.Constraints.OfType<NullableConstraintDefinition>().Any(x => !x.Nullable);
                        foreach (var u in c.Constraints.OfType<UniqueConstraintDefinition>()) if (u.IsPrimaryKey) { pk.Add(Q(cn)); notNull = true; } else def += " UNIQUE";
                        if (c.IdentityOptions != null) ident = c; else if (notNull) def += " NOT NULL";
                        var dflt = c.DefaultConstraint?.Expression ?? c.Constraints.OfType<DefaultConstraintDefinition>().FirstOrDefault()?.Expression;
                        if (dflt != null) def += $" DEFAULT ({tx.Coerced(dflt, t)})";
                        if (t.Len > 0 && (t.IsStr || t.IsBin)) def += $" CONSTRAINT {Q("len_" + cn)} CHECK(length({Q(cn)}) <= {t.Len})";
                        defs.Add(def);
                    }
                    foreach (var u in ct.Definition.TableConstraints.OfType<UniqueConstraintDefinition>())
                    {
                        var cols = u.Columns.Select(x => Q(x.Column.MultiPartIdentifier.Identifiers[^1].Value)).ToList();
                        if (u.IsPrimaryKey) pk.AddRange(cols); else defs.Add($"UNIQUE ({string.Join(", ", cols)})");
                    }
                    if (pk.Count > 0) defs.Add($"PRIMARY KEY ({string.Join(", ", pk)})");
                    if (tx.Args.Count > 0) throw new SqlErr(40000, "The SQL Server stand-in does not support variables in DEFAULT.");
                    NonQuery("SAVEPOINT ddl", []); // the table and its catalog rows commit together
                    try
                    {
                        NonQuery($"CREATE TABLE {pre}{Q(name)} ({string.Join(", ", defs)})", []);
                        foreach (var c in ct.Definition.ColumnDefinitions)
                            NonQuery($"INSERT INTO {pre}__columns(tbl, col, type, ident) VALUES (@p0, @p1, @p2, @p3)", [name, c.ColumnIdentifier.Value, TType.From(c.DataType).ToString(), c == ident ? 1L : 0L]);
                        if (ident != null) Identity(pre, name, ident);
                        NonQuery("RELEASE ddl", []);
                    }
                    catch { NonQuery("ROLLBACK TO ddl", []); NonQuery("RELEASE ddl", []); throw; }
                    finally { Store.Invalidate(db == null || Eq(db, Db) ? Db : attached[db]); }
                }
                break;
            // Every statement not handled above ends here as error 40000, including BEGIN
            // TRANSACTION, ALTER, DROP and CREATE PROCEDURE, all of which SQL Server runs.
            default: throw new SqlErr(40000, $"The SQL Server stand-in does not support {st.GetType().Name}.");
        }
    }

    /// <summary>The SQLite declared type (SQLite takes no MAX; the affinity comes from the name).</summary>
    static string Decl(TType t) => t.ToString().Replace("(MAX)", "");

    void Identity(string pre, string table, ColumnDefinition c)
    {
        long Num(ScalarExpression e) => e == null ? 1 : (long)TType.BigInt.Conv(Eval(e, new Vars(), out _));
        long seed = Num(c.IdentityOptions.IdentitySeed), inc = Num(c.IdentityOptions.IdentityIncrement);
        var col = Q(c.ColumnIdentifier.Value);
        NonQuery($"INSERT OR REPLACE INTO {pre}__ident(tbl, cur, inc, seed) VALUES (@p0, @p1, @p2, @p3)", [table, seed - inc, inc, seed]);
        var t = Lit(table);
        NonQuery($"CREATE TRIGGER {pre}{Q("__ident_" + table)} AFTER INSERT ON {Q(table)} FOR EACH ROW BEGIN " +
                 $"UPDATE __ident SET cur = CASE WHEN NEW.{col} IS NULL THEN cur + inc WHEN (NEW.{col} - cur) * inc > 0 THEN NEW.{col} ELSE cur END WHERE tbl = {t}; " +
                 $"UPDATE {Q(table)} SET {col} = (SELECT cur FROM __ident WHERE tbl = {t}) WHERE rowid = NEW.rowid AND NEW.{col} IS NULL; END", []);
    }

    // ---------- EXEC ----------
    void ExecStatement(ExecuteStatement ex, Vars v)
    {
        var spec = ex.ExecuteSpecification;
        var pr = (ExecutableProcedureReference)spec.ExecutableEntity;
        var name = pr.ProcedureReference?.ProcedureReference?.Name.BaseIdentifier.Value;
        // Only sp_executesql runs; any other procedure, system or user-defined, raises error 2812
        // even where SQL Server would have it.
        if (!Eq(name, "sp_executesql")) throw new SqlErr(2812, $"Could not find stored procedure '{name}'. (The SQL Server stand-in runs no stored procedures.)");
        var args = pr.Parameters.Select(p => (name: p.Variable?.Name, val: Eval(p.ParameterValue, v, out _))).ToList();
        if (args.Count == 0) throw new SqlErr(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
        var inner = ExecSql(TType.Str(args[0].val), args.Count > 1 ? TType.Str(args[1].val) : null, args.Skip(2).ToList());
        var outs = pr.Parameters.Skip(2).ToList();
        var decl = inner.Keys.ToList();
        for (int i = 0; i < outs.Count; i++)
            if (outs[i].IsOutput && outs[i].ParameterValue is VariableReference target)
            {
                var key = outs[i].Variable?.Name ?? (i < decl.Count ? decl[i] : null);
                if (key != null && inner.TryGetValue(key, out var iv) && v.TryGetValue(target.Name, out var tv)) tv.V = tv.T.Conv(iv.V);
            }
    }

    static readonly Regex DeclRx = new(@"^\s*(@\w+)\s+(.+?)(?:\s+(OUTPUT|OUT))?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

    /// <summary>sp_executesql: runs stmt with the declared parameters; returns the inner variables (for OUTPUT).</summary>
    public Vars ExecSql(string stmt, string decl, List<(string name, object val)> args)
    {
        var inner = new Vars();
        var names = new List<string>();
        if (!string.IsNullOrWhiteSpace(decl))
            foreach (var part in Regex.Split(decl, @",(?![^(]*\))"))
            {
                var m = DeclRx.Match(part);
                if (!m.Success) throw new SqlErr(102, $"Incorrect syntax near '{part.Trim()}'.", 15);
                inner[m.Groups[1].Value] = new Var(TType.Parse(m.Groups[2].Value), null);
                names.Add(m.Groups[1].Value);
            }
        for (int i = 0; i < args.Count; i++)
        {
            var n = args[i].name ?? (i < names.Count ? names[i] : throw new SqlErr(8144, "Procedure or function sp_executesql has too many arguments specified."));
            var x = inner.TryGetValue(n, out var vv) ? vv : throw new SqlErr(8145, $"{n} is not a parameter for procedure sp_executesql.");
            x.V = x.T.Conv(args[i].val);
        }
        Run(stmt ?? "", inner);
        return inner;
    }
}
