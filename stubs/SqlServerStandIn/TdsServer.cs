// A stand-in for SQL Server used only to run this project here: a TDS endpoint that Mono's
// System.Data.SqlClient connects to unchanged, handing statements to MariaDB through MySqlConnector.
// This file: the listener and the sessions (prelogin, login, SQL batches, RPC calls, transaction
// manager requests, attention), each session holding one MariaDB connection.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MySqlConnector;

namespace SqlServerStandIn
{
	public sealed class TdsServer : IDisposable
	{
		private readonly TcpListener _listener;
		private readonly string _backend;
		private readonly List<TdsSession> _sessions = new List<TdsSession>();
		private Thread _acceptThread;
		private volatile bool _stopped;

		/// <param name="backend">MySqlConnector connection string without a database; each login's
		/// database is added to it.</param>
		public TdsServer(int port, string backend)
		{
			// The stub listens on the loopback address only, so only clients on the same machine
			// can connect.
			_listener = new TcpListener(IPAddress.Loopback, port);
			_backend = backend;
		}

		public int Port { get { return ((IPEndPoint) _listener.LocalEndpoint).Port; } }

		/// <summary>Logs one line per session event when set.</summary>
		public TextWriter Log { get; set; }

		public void Start()
		{
			_listener.Start();
			_acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "TDS accept" };
			_acceptThread.Start();
		}

		private void AcceptLoop()
		{
			while (!_stopped)
			{
				TcpClient client;
				try { client = _listener.AcceptTcpClient(); }
				catch (Exception) { if (_stopped) return; continue; }
				client.NoDelay = true;
				var session = new TdsSession(client, _backend, this);
				lock (_sessions) _sessions.Add(session);
				new Thread(session.Run) { IsBackground = true, Name = "TDS session" }.Start();
			}
		}

		internal void Ended(TdsSession session) { lock (_sessions) _sessions.Remove(session); }

		internal void Trace(string text)
		{
			TextWriter log = Log;
			if (log != null) lock (log) log.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + text);
		}

		public void Dispose()
		{
			_stopped = true;
			_listener.Stop();
			TdsSession[] sessions;
			lock (_sessions) sessions = _sessions.ToArray();
			foreach (var s in sessions) s.Close();
		}
	}

	internal sealed class TdsSession
	{
		private readonly TcpClient _client;
		private readonly NetworkStream _stream;
		private readonly TdsWriter _out;
		private readonly string _backend;
		private readonly TdsServer _server;
		private readonly BlockingCollection<TdsMessage> _requests = new BlockingCollection<TdsMessage>();
		private MySqlConnection _db;
		private MySqlTransaction _tx;
		private string _txName;
		private long _txId;
		private volatile bool _attention;
		private volatile MySqlCommand _running;

		public TdsSession(TcpClient client, string backend, TdsServer server)
		{
			_client = client;
			_stream = client.GetStream();
			_out = new TdsWriter(_stream);
			_backend = backend;
			_server = server;
		}

		public void Close()
		{
			try { _client.Close(); } catch (Exception) { }
		}

		/// <summary>Reads requests on its own thread, so an attention can cancel the running statement.</summary>
		private void ReadLoop()
		{
			try
			{
				TdsMessage m;
				while ((m = Tds.ReadMessage(_stream)) != null)
				{
					if (m.Type == Tds.Attention)
					{
						_attention = true;
						MySqlCommand running = _running;
						_server.Trace("attention" + (running != null ? ": cancelling the running statement" : ""));
						if (running != null) try { running.Cancel(); } catch (Exception) { }
					}
					_requests.Add(m);
				}
			}
			catch (Exception ex) { _server.Trace("read: " + ex.GetType().Name + ": " + ex.Message); }
			_server.Trace("read loop ended");
			_requests.CompleteAdding();
		}

		public void Run()
		{
			try
			{
				new Thread(ReadLoop) { IsBackground = true, Name = "TDS read" }.Start();
				foreach (TdsMessage m in _requests.GetConsumingEnumerable())
				{
					if ((m.Status & 0x08) != 0) Reset();
					switch (m.Type)
					{
						case Tds.PreLogin: PreLogin(); break;
						case Tds.Login7: if (!Login(m.Data)) return; break;
						case Tds.SqlBatch: Batch(m.Data); break;
						case Tds.Rpc: Rpc(m.Data); break;
						case Tds.TransactionManager: TransactionRequest(m.Data); break;
						case Tds.Attention:
							_out.Clear();
							_out.Done(0xFD, Tds.DoneAttn, 0, 0);
							_out.Send(true);
							_attention = false;
							break;
						default: _server.Trace("unknown TDS request type " + m.Type); return;
					}
				}
			}
			catch (Exception ex)
			{
				_server.Trace("session ended: " + ex.GetType().Name + ": " + ex.Message);
			}
			finally
			{
				Close();
				if (_db != null) _db.Dispose();
				_server.Ended(this);
			}
		}

		// ---- prelogin and login ----

		private void PreLogin()
		{
			// VERSION 15.0.2000, ENCRYPTION 02 (not supported: no TLS), INSTOPT 00, THREADID empty, MARS 00
			_out.Raw(new byte[] {
				0x00, 0x00, 0x1A, 0x00, 0x06, 0x01, 0x00, 0x20, 0x00, 0x01, 0x02, 0x00, 0x21, 0x00, 0x01,
				0x03, 0x00, 0x22, 0x00, 0x00, 0x04, 0x00, 0x22, 0x00, 0x01, 0xFF,
				0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00, 0x02, 0x00, 0x00 });
			_out.Send(true);
		}

		private bool Login(byte[] data)
		{
			// Only the database name is read from the LOGIN7 record. The user name and password
			// sent are never checked, whereas SQL Server authenticates them. A login fails here
			// only when opening the MariaDB connection or setting its session variables throws.
			var r = new TdsReader(data);
			r.Pos = 68; // ibDatabase, cchDatabase
			int offset = r.U16(), length = r.U16();
			string database = new TdsReader(data, offset).Unicode(length);
			try
			{
				var csb = new MySqlConnectionStringBuilder(_backend)
				{
					AllowUserVariables = true, GuidFormat = MySqlGuidFormat.Char36, ConvertZeroDateTime = true, Pooling = false,
					NoBackslashEscapes = true // T-SQL strings have no backslash escapes: sql_mode below says the same
				};
				if (database.Length > 0) csb.Database = database;
				_db = new MySqlConnection(csb.ConnectionString);
				_db.Open();
				Exec("SET SESSION sql_mode = 'MSSQL,STRICT_TRANS_TABLES,NO_BACKSLASH_ESCAPES', @approle = NULL");
			}
			catch (MySqlException ex)
			{
				_server.Trace("login to '" + database + "' failed: " + ex.Message);
				if (ex.Number == 1049)
					_out.Error(4060, 1, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.", "", 1);
				else
					_out.Error(18456, 1, 14, "Login failed: " + ex.Message, "", 1);
				_out.Done(0xFD, Tds.DoneError, 0, 0);
				_out.Send(true);
				return false;
			}
			_out.EnvChange(1, database.Length > 0 ? database : "master", "master");
			_out.EnvChange(7, new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }, new byte[0]);
			_out.EnvChange(2, "us_english", "");
			_out.LoginAck();
			_out.EnvChange(4, "4096", "8000");
			_out.Done(0xFD, 0, 0, 0);
			_out.Send(true);
			_server.Trace("login to '" + database + "'");
			return true;
		}

		/// <summary>A pooled connection taken again: the session starts clean.</summary>
		private void Reset()
		{
			if (_tx != null)
			{
				try { _tx.Rollback(); } catch (Exception) { }
				_tx.Dispose();
				_tx = null;
			}
			if (_db != null) Exec("SET @approle = NULL");
		}

		private void Exec(string sql)
		{
			using (var cmd = new MySqlCommand(sql, _db, _tx)) cmd.ExecuteNonQuery();
		}

		// ---- SQL batch ----

		private void Batch(byte[] data)
		{
			var r = new TdsReader(data);
			r.SkipAllHeaders();
			string sql = Encoding.Unicode.GetString(data, r.Pos, data.Length - r.Pos);
			_server.Trace("batch: " + sql);
			Execute(sql, null, false, null);
			_out.Done(0xFD, 0, 0, 0);
			_out.Send(true);
		}

		/// <summary>Runs a T-SQL batch text with its parameters; writes result sets and DONE(INPROC) tokens
		/// with the MORE bit (the caller writes the closing DONE or DONEPROC). False after an error.</summary>
		private bool Execute(string sql, List<MySqlParameter> parameters, bool inProc, string procName)
		{
			bool fmtOnly;
			List<Statement> statements;
			try { statements = SqlTranslator.Translate(sql, out fmtOnly); }
			catch (TranslateException ex) { Error(102, 15, "Incorrect syntax (stand-in): " + ex.Message, procName); return false; }
			foreach (Statement st in statements)
			{
				string text;
				switch (st.Kind)
				{
					case StatementKind.NoOp: continue;
					case StatementKind.SetRole: text = "SET @approle = " + st.Text; break;
					case StatementKind.Call:
						text = CallText(st.Procedure, st.Arguments, procName);
						if (text == null) return false;
						break;
					default: text = st.Text; break;
				}
				if (fmtOnly && !st.IsSelect) continue;
				if (!Run(text, parameters, st.Hints, fmtOnly, inProc, procName)) return false;
			}
			return true;
		}

		/// <summary>CALL text for EXEC name args; arguments left out get NULL, standing for T-SQL defaults.</summary>
		private string CallText(string name, List<string> args, string procName)
		{
			List<string> declared = ProcedureParameters(name);
			if (declared == null)
			{
				Error(2812, 16, "Could not find stored procedure '" + name + "'.", procName);
				return null;
			}
			var all = new List<string>(args);
			while (all.Count < declared.Count) all.Add("NULL");
			return "CALL " + name + "(" + string.Join(", ", all) + ")";
		}

		/// <summary>Names of the procedure's parameters in order; null when there is no such procedure.</summary>
		private List<string> ProcedureParameters(string name)
		{
			string schema = null;
			int dot = name.LastIndexOf('.');
			if (dot >= 0) { schema = name.Substring(0, dot); name = name.Substring(dot + 1); }
			using (var cmd = new MySqlCommand(
				"SELECT p.PARAMETER_NAME FROM information_schema.ROUTINES r LEFT JOIN information_schema.PARAMETERS p " +
				"ON p.SPECIFIC_SCHEMA = r.ROUTINE_SCHEMA AND p.SPECIFIC_NAME = r.ROUTINE_NAME AND p.ROUTINE_TYPE = 'PROCEDURE' " +
				"WHERE r.ROUTINE_SCHEMA = COALESCE(@s, DATABASE()) AND r.ROUTINE_NAME = @n AND r.ROUTINE_TYPE = 'PROCEDURE' " +
				"ORDER BY p.ORDINAL_POSITION", _db, _tx))
			{
				cmd.Parameters.AddWithValue("@s", (object) schema ?? DBNull.Value);
				cmd.Parameters.AddWithValue("@n", name);
				List<string> result = null;
				using (var reader = cmd.ExecuteReader())
					while (reader.Read())
					{
						if (result == null) result = new List<string>();
						if (!reader.IsDBNull(0)) result.Add(reader.GetString(0));
					}
				return result;
			}
		}

		/// <summary>Runs one MariaDB statement and writes its result sets and row count.</summary>
		private bool Run(string text, List<MySqlParameter> parameters, Dictionary<int, string> hints, bool fmtOnly, bool inProc, string procName)
		{
			byte doneToken = inProc ? (byte) 0xFF : (byte) 0xFD;
			try
			{
				using (var cmd = new MySqlCommand(text, _db, _tx))
				{
					cmd.CommandTimeout = 0;
					if (parameters != null) foreach (var p in parameters) cmd.Parameters.AddWithValue(p.ParameterName, p.Value);
					_running = cmd;
					if (_attention) return false;
					using (var reader = cmd.ExecuteReader(fmtOnly ? CommandBehavior.SchemaOnly : CommandBehavior.Default))
					{
						do
						{
							if (reader.FieldCount == 0) continue;
							var columns = Columns(reader, hints);
							_out.ColMetadata(columns);
							long rows = 0;
							var values = new object[columns.Count];
							while (!fmtOnly && reader.Read())
							{
								if (_attention) return false;
								reader.GetValues(values);
								_out.U8(0xD1);
								for (int i = 0; i < values.Length; i++) _out.Value(columns[i], values[i]);
								_out.SendIfFull();
								rows++;
							}
							_out.Done(doneToken, Tds.DoneMore | Tds.DoneCount, Tds.CmdSelect, rows);
						}
						while (reader.NextResult());
						if (reader.RecordsAffected >= 0)
							_out.Done(doneToken, Tds.DoneMore | Tds.DoneCount, Tds.CmdUpdate, reader.RecordsAffected);
					}
				}
				return true;
			}
			catch (MySqlException ex)
			{
				if (_attention) return false;
				_server.Trace("error " + ex.Number + " in: " + text + ": " + ex.Message);
				int number; byte severity;
				MapError(ex.Number, out number, out severity);
				Error(number, severity, ex.Message, procName);
				return false;
			}
			finally
			{
				_running = null;
			}
		}

		private static List<ColumnType> Columns(MySqlDataReader reader, Dictionary<int, string> hints)
		{
			var columns = new List<ColumnType>();
			DataTable schema = reader.GetSchemaTable();
			for (int i = 0; i < reader.FieldCount; i++)
			{
				DataRow row = schema.Rows[i];
				string hint = null;
				if (hints != null) hints.TryGetValue(i, out hint);
				columns.Add(ColumnType.From(reader.GetName(i), reader.GetFieldType(i),
					Convert.ToInt64(row["ColumnSize"]), Convert.ToInt32(row["NumericPrecision"]), Convert.ToInt32(row["NumericScale"]), hint));
			}
			return columns;
		}

		/// <summary>MariaDB error numbers to the SQL Server numbers the project and SqlClient look at.</summary>
		private static void MapError(int mariaDb, out int number, out byte severity)
		{
			severity = 16;
			switch (mariaDb)
			{
				case 1146: number = 208; break;                   // table or view does not exist: invalid object name
				case 1054: number = 207; break;                   // unknown column: invalid column name
				case 1062: number = 2627; severity = 14; break;   // duplicate key
				case 1213: number = 1205; severity = 13; break;   // deadlock victim
				case 1205: number = 1222; break;                  // lock wait timeout
				case 1451: case 1452: number = 547; break;        // foreign key conflict
				case 1305: number = 2812; break;                  // procedure does not exist
				case 1064: number = 102; severity = 15; break;    // syntax error
				case 1048: number = 515; break;                   // NULL into a NOT NULL column
				case 1406: number = 8152; break;                  // data too long
				case 1318: number = 8144; break;                  // wrong number of procedure arguments
				case 1644: number = 50000; break;                 // SIGNAL from a trigger or procedure (RAISERROR)
				// MariaDB numbers not listed above reach the client unchanged at severity 16, so
				// they match no SQL Server error number that code might test for.
				default: number = mariaDb; break;
			}
		}

		private void Error(int number, byte severity, string message, string procName)
		{
			_out.Error(number, 1, severity, message, procName ?? "", 1);
			_out.Done(procName != null ? (byte) 0xFF : (byte) 0xFD, Tds.DoneError | Tds.DoneMore, 0, 0);
		}

		// ---- RPC ----

		private void Rpc(byte[] data)
		{
			var r = new TdsReader(data);
			r.SkipAllHeaders();
			while (!r.AtEnd)
			{
				ushort nameLength = r.U16();
				string name = nameLength == 0xFFFF ? ProcName(r.U16()) : r.Unicode(nameLength);
				r.U16(); // option flags
				var names = new List<string>();
				var values = new List<object>();
				try
				{
					while (!r.AtEnd && r.Peek() != 0xFF && r.Peek() != 0x80)
					{
						names.Add(r.BVarChar());
						r.U8(); // status (output parameters are not returned)
						values.Add(r.TypedValue());
					}
				}
				catch (NotSupportedException ex)
				{
					Error(8016, 16, ex.Message, name);
					break;
				}
				_server.Trace("rpc " + name + " (" + string.Join(", ", names) + ")");
				RunRpc(name, names, values);
				// The return status is always 0, unlike SQL Server, which sends the value the
				// procedure returned. Errors from the call arrive only as the ERROR tokens written
				// before it.
				_out.ReturnStatus(0);
				if (!r.AtEnd) { r.U8(); _out.Done(0xFE, Tds.DoneMore, 0xE0, 0); }
			}
			_out.Done(0xFE, 0, 0xE0, 0);
			_out.Send(true);
		}

		private static string ProcName(int id)
		{
			switch (id)
			{
				case 10: return "sp_executesql";
				case 11: return "sp_prepare";
				case 12: return "sp_execute";
				case 13: return "sp_prepexec";
				default: return "procid " + id;
			}
		}

		private void RunRpc(string name, List<string> names, List<object> values)
		{
			string bare = name;
			foreach (string prefix in new[] { "[dbo].", "dbo." })
				if (bare.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) bare = bare.Substring(prefix.Length);
			bare = bare.Trim('[', ']');

			if (bare.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
			{
				var parameters = new List<MySqlParameter>();
				for (int i = 2; i < values.Count; i++) parameters.Add(new MySqlParameter(names[i], values[i]));
				_server.Trace("sp_executesql: " + values[0]);
				Execute(Convert.ToString(values[0]), parameters, true, "sp_executesql");
				return;
			}
			if (bare.Equals("sp_setapprole", StringComparison.OrdinalIgnoreCase))
			{
				// Only the first argument, the role name, is used, and it is stored in the MariaDB
				// variable @approle. The password and any other arguments are ignored, whereas SQL
				// Server checks the password before it activates an application role.
				Run("SET @approle = @role", new List<MySqlParameter> { new MySqlParameter("@role", values.Count > 0 ? values[0] : DBNull.Value) },
					null, false, true, bare);
				return;
			}
			if (bare.StartsWith("sp_prep", StringComparison.OrdinalIgnoreCase) || bare.Equals("sp_execute", StringComparison.OrdinalIgnoreCase)
				|| bare.StartsWith("procid ", StringComparison.Ordinal))
			{
				Error(2812, 16, "The stand-in does not handle " + bare + " (prepared text commands).", bare);
				return;
			}

			List<string> declared = ProcedureParameters(bare);
			if (declared == null) { Error(2812, 16, "Could not find stored procedure '" + bare + "'.", bare); return; }
			var args = new List<string>();
			var bound = new List<MySqlParameter>();
			var used = new bool[values.Count];
			for (int d = 0; d < declared.Count; d++)
			{
				int index = names.FindIndex(n => n.TrimStart('@').Equals(declared[d], StringComparison.OrdinalIgnoreCase));
				if (index < 0 && d < names.Count && names[d].Length == 0) index = d; // unnamed: by position
				// A declared parameter the caller does not pass becomes NULL. SQL Server would use
				// the parameter's declared default, or raise an error when the parameter has none.
				if (index < 0) { args.Add("NULL"); continue; }
				used[index] = true;
				args.Add("@p__" + d);
				bound.Add(new MySqlParameter("@p__" + d, values[index]));
			}
			for (int i = 0; i < used.Length; i++)
				if (!used[i])
				{
					Error(8145, 16, names[i] + " is not a parameter for procedure " + bare + ".", bare);
					return;
				}
			Run("CALL " + bare + "(" + string.Join(", ", args) + ")", bound, null, false, true, bare);
		}

		// ---- transaction manager requests ----

		private void TransactionRequest(byte[] data)
		{
			var r = new TdsReader(data);
			r.SkipAllHeaders();
			ushort request = r.U16();
			try
			{
				switch (request)
				{
					case 5: // begin: isolation level, name
					{
						byte isolation = r.U8();
						string name = r.Unicode(r.U8() / 2);
						// A second begin request while a transaction is open gets error 50000 here
						// instead of starting a nested transaction.
						if (_tx != null) { Error(50000, 16, "A transaction is already open on this connection.", null); break; }
						_tx = _db.BeginTransaction(Isolation(isolation));
						_txName = name;
						_txId++;
						_out.EnvChange(8, BitConverter.GetBytes(_txId), new byte[0]);
						_server.Trace("begin transaction '" + name + "' isolation " + isolation);
						break;
					}
					case 7: // commit
					case 8: // rollback (to a savepoint when the name is one)
					{
						string name = r.Unicode(r.U8() / 2);
						if (_tx == null)
						{
							Error(request == 7 ? 3902 : 3903, 16, "The " + (request == 7 ? "COMMIT" : "ROLLBACK") +
								" TRANSACTION request has no corresponding BEGIN TRANSACTION.", null);
							break;
						}
						if (request == 8 && name.Length > 0 && !name.Equals(_txName, StringComparison.OrdinalIgnoreCase))
						{
							_tx.Rollback(name);
							break;
						}
						if (request == 7) _tx.Commit(); else _tx.Rollback();
						EndTransaction(request == 7 ? (byte) 9 : (byte) 10);
						_server.Trace(request == 7 ? "commit" : "rollback");
						break;
					}
					case 9: // save
					{
						string name = r.Unicode(r.U8() / 2);
						if (_tx == null) { Error(628, 16, "Cannot issue SAVE TRANSACTION when there is no active transaction.", null); break; }
						_tx.Save(name);
						break;
					}
					default:
						Error(50000, 16, "Transaction manager request " + request + " is not handled by the stand-in.", null);
						break;
				}
			}
			catch (MySqlException ex)
			{
				int number; byte severity;
				MapError(ex.Number, out number, out severity);
				Error(number, severity, ex.Message, null);
				if (request == 7 || request == 8) EndTransaction(request == 7 ? (byte) 9 : (byte) 10);
			}
			_out.Done(0xFD, 0, 0, 0);
			_out.Send(true);
		}

		private void EndTransaction(byte envChange)
		{
			if (_tx != null) _tx.Dispose();
			_tx = null;
			_out.EnvChange(envChange, new byte[0], BitConverter.GetBytes(_txId));
		}

		private static IsolationLevel Isolation(byte tds)
		{
			switch (tds)
			{
				case 1: return IsolationLevel.ReadUncommitted;
				case 3: return IsolationLevel.RepeatableRead;
				case 4: return IsolationLevel.Serializable;
				case 5: return IsolationLevel.RepeatableRead; // snapshot: InnoDB's consistent read
				default: return IsolationLevel.ReadCommitted;
			}
		}
	}
}
