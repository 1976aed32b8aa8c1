// Stand-in for SQL Server (TDS on 127.0.0.1, data in SQLite) for this project's tests and tries.
// Usage: dotnet SqlServer.dll PORT DATADIR SCHEMADIR
//   Listens on 127.0.0.1:PORT only. Each database is DATADIR/NAME.db (SQLite). When DATADIR has no MASTER_DW,
//   it is created by running SCHEMADIR/MASTER_DW.sql through the same T-SQL path the clients use.
using System.Net;
using System.Net.Sockets;
using System.Text;
using SqlServerStandIn;

Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
if (args.Length < 3 || !int.TryParse(args[0], out var port))
{
    Console.Error.WriteLine("usage: SqlServer PORT DATADIR SCHEMADIR");
    return 2;
}
Store.DataDir = Path.GetFullPath(args[1]);
Store.SchemaDir = Path.GetFullPath(args[2]);
Directory.CreateDirectory(Store.DataDir);

if (Store.FileOf("MASTER_DW") == null)
{
    var script = Path.Combine(Store.SchemaDir, "MASTER_DW.sql");
    if (!File.Exists(script)) { Console.Error.WriteLine($"no MASTER_DW database and no {script}"); return 1; }
    var before = Directory.GetFiles(Store.DataDir).ToHashSet();
    var file = Store.Create("MASTER_DW");
    var s = new Session("MASTER_DW");
    try
    {
        s.Run(File.ReadAllText(script), new Vars());
        if (s.Out.OfType<ErrOut>().FirstOrDefault() is { } failed) throw failed.E; // a statement-level error the batch went past
    }
    catch (Exception e)
    {
        Console.Error.WriteLine($"MASTER_DW.sql failed: {(e is SqlErr se ? $"Msg {se.Number}: {se.Message}" : e)}");
        s.Dispose();
        foreach (var f in Directory.GetFiles(Store.DataDir).Where(f => !before.Contains(f))) File.Delete(f);
        return 1;
    }
    finally { s.Dispose(); }
    Console.WriteLine($"created {file} from {script}");
}

var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start(100);
Console.WriteLine($"listening on 127.0.0.1:{port}");
while (true)
{
    var sock = listener.AcceptSocket();
    sock.NoDelay = true;
    new Thread(() => new TdsConn(sock).Run()) { IsBackground = true }.Start();
}
