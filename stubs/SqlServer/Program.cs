// Stand-in for SQL Server (not Microsoft's server): listens for TDS on a loopback address and
// hands each session on to PostgreSQL. Settings, as arguments:
//   SqlServer LISTEN POSTGRES    e.g.  SqlServer 127.0.0.1:14330 "Host=127.0.0.1;Port=54329"
// The user, password and database of each LOGIN7 are added to the PostgreSQL connection string.
using System.Net;
using System.Net.Sockets;

var listen = IPEndPoint.Parse(args.Length > 0 ? args[0] : "127.0.0.1:14330");
var postgres = args.Length > 1 ? args[1] : "Host=127.0.0.1;Port=54329";
var listener = new TcpListener(listen);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on {listen}");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => new TdsSession(client, postgres).Run()) { IsBackground = true }.Start();
}
