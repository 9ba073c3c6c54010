// A stand-in for SQL Server used only to run this project here: a TDS endpoint that Mono's
// System.Data.SqlClient connects to unchanged, handing statements to MariaDB through MySqlConnector.
// This file: the command line.
//   mono SqlServerStandIn.exe --port 14330 --backend "Server=127.0.0.1;Port=3306;User ID=root;Password=..." [--log]
// It listens on 127.0.0.1 only. The backend is a MySqlConnector connection string without a database:
// each TDS login's Database names the MariaDB database the session uses. It runs until it is killed.
using System;
using System.Threading;

namespace SqlServerStandIn
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 14330;
			string backend = null;
			bool log = false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
				else if (args[i] == "--backend" && i + 1 < args.Length) backend = args[++i];
				else if (args[i] == "--log") log = true;
				else { backend = null; break; }
			}
			if (backend == null)
			{
				Console.Error.WriteLine("usage: SqlServerStandIn.exe --port <port> --backend \"<MySqlConnector connection string without Database>\" [--log]");
				return 2;
			}
			var server = new TdsServer(port, backend);
			if (log) server.Log = Console.Out;
			server.Start();
			Console.WriteLine("SqlServerStandIn listening on 127.0.0.1:" + server.Port);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
