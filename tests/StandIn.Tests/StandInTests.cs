// Tests of the SQL Server stand-in (stubs/SqlServerStandIn): a TDS endpoint for Mono's
// System.Data.SqlClient in front of MariaDB, used only to run this project here. Each area is
// driven through SqlClient the way DataBaseReplicator and Jacar's Database use it.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MySqlConnector;
using SqlServerStandIn;
using Xunit;

namespace StandIn.Tests
{
	/// <summary>A fresh MariaDB database with a small schema in the shapes the project uses, and the
	/// stand-in listening on an ephemeral port in front of it.</summary>
	public sealed class StandInFixture : IDisposable
	{
		/// <summary>
		/// Holds a MySqlConnector connection string for root with no database selected;
		/// EntityDomainFixture reads the same variable.
		/// </summary>
		public const string Variable = "TRICEPS_MARIADB";
		private readonly string _backend;
		private readonly TdsServer _server;
		/// <summary>
		/// A random suffix gives each run its own database, which Dispose drops again.
		/// </summary>
		public readonly string Database = "standin_test_" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public StandInFixture()
		{
			_backend = Environment.GetEnvironmentVariable(Variable);
			if (string.IsNullOrEmpty(_backend))
				throw new InvalidOperationException(Variable + " is not set: these tests need a running MariaDB. Set it to a " +
					"MySqlConnector connection string for root without a database, e.g. \"Server=127.0.0.1;Port=3307;User ID=root\" " +
					"(.ci/run starts MariaDB and sets it).");
			// The database argument is null here because the database has to exist before the
			// schema can be created in it.
			MariaDb("CREATE DATABASE " + Database + " CHARACTER SET utf8mb4", null);
			// The triggers take each Version from the sequence dbts and copy the session variable
			// @approle into Role, which the sp_setapprole test reads back; sp_Deadlock raises
			// MariaDB error 1213 so the error test can check how it arrives, and
			// fn_GetSiteUploadVersion gives NULL for a name with no rows.
			string[] schema =
			{
				"CREATE SEQUENCE dbts NOCACHE",
				"CREATE TABLE [T] ([TID] INT AUTO_INCREMENT PRIMARY KEY, [Uuid] CHAR(36) NOT NULL UNIQUE, [Name] VARCHAR(50) NULL, " +
				"[Memo] LONGTEXT NULL, [Flag] TINYINT(1) NULL, [Count] INT NULL, [Version] BIGINT NULL, [Amount] DECIMAL(24,2) NULL, " +
				"[Stamp] DATETIME(3) NULL, [Data] VARBINARY(200) NULL, [Blob] LONGBLOB NULL, [Kind] TINYINT UNSIGNED NULL, " +
				"[ReplModified] INT NOT NULL DEFAULT 0, [Role] VARCHAR(50) NULL)",
				"CREATE VIEW [T_U] AS SELECT [Uuid], [Version], [ReplModified], [Name], [Amount] FROM [T]",
				"CREATE TRIGGER tr_T_insert BEFORE INSERT ON [T] FOR EACH ROW SET NEW.[Version] = NEXT VALUE FOR dbts, NEW.[Role] = @approle",
				"CREATE TRIGGER tr_T_update BEFORE UPDATE ON [T] FOR EACH ROW SET NEW.[Version] = NEXT VALUE FOR dbts, NEW.[Role] = @approle",
				"CREATE PROCEDURE ep_T_store_repl_U (Uuid CHAR(36), Version BIGINT, ReplModified INT, Name VARCHAR(50), Amount DECIMAL(24,2)) " +
				"BEGIN INSERT INTO [T] ([Uuid], [Name], [Amount], [ReplModified]) VALUES (Uuid, Name, Amount, ReplModified) " +
				"ON DUPLICATE KEY UPDATE [T].[Name] = Name, [T].[Amount] = Amount, [T].[ReplModified] = ReplModified; END",
				"CREATE PROCEDURE ep_T_get (Id INT) BEGIN SELECT [Uuid], [Name] FROM [T] WHERE [TID] = Id; END",
				"CREATE PROCEDURE ep_T_list (Mode INT) BEGIN SELECT COALESCE(Mode, 0) AS [Mode], [Name] FROM [T] ORDER BY [TID]; END",
				"CREATE PROCEDURE sp_SetSiteDownloadPackage (SiteName VARCHAR(50), PackageUuid CHAR(36)) " +
				"BEGIN UPDATE [T] SET [Uuid] = PackageUuid WHERE [Name] = SiteName; END",
				"CREATE PROCEDURE sp_Deadlock () BEGIN SIGNAL SQLSTATE '40001' SET MYSQL_ERRNO = 1213, MESSAGE_TEXT = 'Deadlock found'; END",
				"CREATE FUNCTION fn_GetSiteUploadVersion (SiteName VARCHAR(50)) RETURNS BIGINT " +
				"RETURN (SELECT MAX([Version]) FROM [T] WHERE [Name] = SiteName)",
			};
			// Each statement runs on its own connection with the MSSQL sql_mode set, so the
			// bracketed identifiers parse.
			foreach (string sql in schema) MariaDb(sql, Database);

			_server = new TdsServer(0, _backend);
			_server.Start();
		}

		public string ConnectionString
		{
			// The string is built anew from the server's port on every read; the error test swaps
			// the database name inside it to reach a catalog that does not exist.
			get { return "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + Database + ";User ID=sa;Password=unused;Connect Timeout=10"; }
		}

		public SqlConnection Open()
		{
			// The caller owns the open connection and disposes it, which hands it back to
			// SqlClient's pool.
			var c = new SqlConnection(ConnectionString);
			c.Open();
			return c;
		}

		/// <summary>Runs a statement on MariaDB directly (MSSQL sql_mode), bypassing the stand-in.</summary>
		public object MariaDb(string sql, string database)
		{
			// Char36 GUIDs match the CHAR(36) Uuid columns, AllowUserVariables lets statements
			// such as the trigger DDL contain @approle, and with pooling off no connection
			// outlives the call.
			var csb = new MySqlConnectionStringBuilder(_backend) { GuidFormat = MySqlGuidFormat.Char36, Pooling = false, AllowUserVariables = true };
			if (database != null) csb.Database = database;
			using (var c = new MySqlConnection(csb.ConnectionString))
			{
				c.Open();
				// The sql_mode is set on each new connection before the statement runs, because
				// MSSQL mode is what makes MariaDB accept the [bracketed] identifiers.
				using (var cmd = new MySqlCommand("SET SESSION sql_mode = 'MSSQL,STRICT_TRANS_TABLES'", c)) cmd.ExecuteNonQuery();
				// ExecuteScalar gives the first column of the first row, or null for DDL that
				// returns no rows.
				using (var cmd = new MySqlCommand(sql, c)) return cmd.ExecuteScalar();
			}
		}

		public void Dispose()
		{
			SqlConnection.ClearAllPools();
			if (_server != null) _server.Dispose();
			if (_backend != null) MariaDb("DROP DATABASE IF EXISTS " + Database, null);
		}
	}

	public sealed class StandInTests : IClassFixture<StandInFixture>
	{
		private readonly StandInFixture _db;
		public StandInTests(StandInFixture db) { _db = db; }

		/// <summary>
		/// The transaction has to be passed whenever the connection has one open, because SqlClient
		/// rejects a command whose Transaction does not match it.
		/// </summary>
		private static object Scalar(SqlConnection c, string sql, SqlTransaction tx = null)
		{
			using (var cmd = new SqlCommand(sql, c, tx)) return cmd.ExecuteScalar();
		}

		/// <summary>
		/// Returns the exception so callers can check its Number and Class.
		/// </summary>
		private static SqlException Throws(SqlConnection c, string sql, CommandType type = CommandType.Text)
		{
			using (var cmd = new SqlCommand(sql, c) { CommandType = type })
				return Assert.Throws<SqlException>(() => cmd.ExecuteNonQuery());
		}

		[Fact]
		public void ResultSetsCarryEveryColumnTypeAndNull()
		{
			// One row has every column filled and one holds only Uuid, so the read covers both
			// values and NULLs for each type.
			Guid full = Guid.NewGuid(), empty = Guid.NewGuid();
			// A fixed-seed 20000-byte blob and a 10000-character non-ASCII text exercise long
			// values in both directions.
			string memo = new string('Ж', 10000);
			var blob = new byte[20000];
			new Random(1).NextBytes(blob);
			_db.MariaDb("INSERT INTO [T] ([Uuid], [Name], [Memo], [Flag], [Count], [Amount], [Stamp], [Data], [Blob], [Kind]) VALUES ('" + full +
				"', 'Склад', '" + memo + "', 1, 42, -12345.67, '2024-02-29 13:14:15.000', 0x0102FF, 0x" + BitConverter.ToString(blob).Replace("-", "") + ", 7)", _db.Database);
			_db.MariaDb("INSERT INTO [T] ([Uuid]) VALUES ('" + empty + "')", _db.Database);

			using (var c = _db.Open())
			using (var cmd = new SqlCommand("select [Uuid], [Name], [Memo], [Flag], [Count], [Version], [Amount], [Stamp], [Data], [Blob], [Kind] from [dbo].[T] where [Uuid] in ('" + full + "', '" + empty + "') order by [TID]", c))
			using (var r = cmd.ExecuteReader())
			{
				Assert.True(r.Read());
				Assert.Equal(full, r.GetGuid(0));
				Assert.Equal("Склад", r.GetString(1));
				Assert.Equal(memo, r.GetString(2));
				Assert.True(r.GetBoolean(3));
				Assert.Equal(42, r.GetInt32(4));
				// Version is set by the trigger, so only its type is checked here, and the NULL
				// loop below skips column 5 because the trigger fills it on the sparse row too.
				Assert.IsType<long>(r.GetValue(5));
				Assert.Equal(-12345.67m, r.GetDecimal(6));
				Assert.Equal(new DateTime(2024, 2, 29, 13, 14, 15), r.GetDateTime(7));
				Assert.Equal(new byte[] { 1, 2, 0xFF }, (byte[]) r.GetValue(8));
				Assert.Equal(blob, (byte[]) r.GetValue(9));
				Assert.Equal((byte) 7, r.GetByte(10));
				Assert.True(r.Read());
				Assert.Equal(empty, r.GetGuid(0));
				for (int i = 1; i < r.FieldCount; i++)
					if (i != 5) Assert.True(r.IsDBNull(i), r.GetName(i) + " should be NULL");
				Assert.False(r.Read());
			}

			using (var c = _db.Open())
			{
				// count(*) must arrive as int, as SQL Server types it, even though MariaDB
				// computes it as a bigint.
				Assert.IsType<int>(Scalar(c, "select count(*) from [T]"));
				// @@DBTS must equal the highest Version in T as read directly on MariaDB, since
				// every Version is taken from dbts.
				long dbts = (long) Scalar(c, "SELECT cast(@@DBTS as bigint)");
				Assert.Equal(Convert.ToInt64(_db.MariaDb("SELECT MAX([Version]) FROM [T]", _db.Database)), dbts);
				Assert.IsType<DateTime>(Scalar(c, "select getdate()"));
				Assert.Equal(@"C:\temp\n'x", Scalar(c, @"select N'C:\temp\n''x'")); // no backslash escapes in T-SQL
				// the oldest-entity query of EntityDomainTriceps: TOP, an unqualified table, OPTION (FAST 1)
				using (var cmd = new SqlCommand("select top 1 \r\n\tT.TID as ID,  \r\n\t'T' as EntityType, \r\n\tStamp as EntityDate \r\nfrom T \r\n" +
					"where Stamp is not null and Stamp>'1900-01-01' \r\norder by Stamp asc\r\noption (fast 1)\r\n", c))
				using (var r = cmd.ExecuteReader())
				{
					// TOP 1 yields exactly one row even when other tests in the class have added
					// stamped rows to the shared table.
					Assert.True(r.Read());
					Assert.Equal("T", r.GetString(1));
					Assert.IsType<DateTime>(r.GetValue(2));
					Assert.False(r.Read());
				}
				// The two rows inserted above guarantee that TOP 2 has two rows to return.
				using (var cmd = new SqlCommand("select top 2 [Uuid] from [T] order by [TID]", c))
				using (var r = cmd.ExecuteReader())
				{
					int rows = 0;
					while (r.Read()) rows++;
					Assert.Equal(2, rows);
				}
			}
		}

		[Fact]
		public void ParametersGoThroughSpExecuteSql()
		{
			Guid uuid = Guid.NewGuid();
			string longText = new string('я', 5000);
			using (var c = _db.Open())
			{
				using (var cmd = new SqlCommand("insert into [T] ([Uuid], [Name], [Memo], [Flag], [Count], [Amount], [Stamp], [Data], [Kind]) " +
					"values (@Uuid, @Name, @Memo, @Flag, @Count, @Amount, @Stamp, @Data, @Kind)", c))
				{
					cmd.Parameters.Add("@Uuid", SqlDbType.UniqueIdentifier).Value = uuid;
					// The backslashes and quotes check that values pass through unaltered rather
					// than being treated as escapes.
					cmd.Parameters.Add("@Name", SqlDbType.VarChar, 50).Value = @"café C:\new 'x'";
					cmd.Parameters.AddWithValue("@Memo", longText);
					cmd.Parameters.AddWithValue("@Flag", true);
					cmd.Parameters.AddWithValue("@Count", 7);
					var amount = cmd.Parameters.Add("@Amount", SqlDbType.Decimal);
					// With Scale 2, the value 12345.678 reads back below as 12345.67, so the third
					// decimal is dropped, not rounded up.
					amount.Precision = 24; amount.Scale = 2; amount.Value = 12345.678;
					cmd.Parameters.AddWithValue("@Stamp", new DateTime(2023, 1, 2, 3, 4, 5, 500));
					cmd.Parameters.Add("@Data", SqlDbType.VarBinary, 200).Value = new byte[] { 9, 8, 7 };
					cmd.Parameters.Add("@Kind", SqlDbType.TinyInt).Value = (byte) 3;
					Assert.Equal(1, cmd.ExecuteNonQuery());
				}
				using (var cmd = new SqlCommand("select [Name], [Memo], [Flag], [Count], [Amount], [Stamp], [Data], [Kind], [Version] from [T] where Uuid=@Uuid", c))
				{
					// Here the Uuid is passed as a string and compared with the CHAR(36) column.
					cmd.Parameters.AddWithValue("@Uuid", uuid.ToString());
					using (var r = cmd.ExecuteReader())
					{
						Assert.True(r.Read());
						Assert.Equal(@"café C:\new 'x'", r.GetString(0));
						Assert.Equal(longText, r.GetString(1));
						Assert.True(r.GetBoolean(2));
						Assert.Equal(7, r.GetInt32(3));
						Assert.Equal(12345.67m, r.GetDecimal(4));
						Assert.Equal(new DateTime(2023, 1, 2, 3, 4, 5, 500), r.GetDateTime(5));
						Assert.Equal(new byte[] { 9, 8, 7 }, (byte[]) r.GetValue(6));
						Assert.Equal((byte) 3, r.GetByte(7));
					}
				}
				// DBNull sets Memo to NULL, and since the stored Count 7 is greater than the long
				// parameter 1, exactly one row is updated.
				using (var cmd = new SqlCommand("update [T] set ReplModified=0, [Memo] = @Memo where Uuid=@Uuid and [Count]>@Count", c))
				{
					cmd.Parameters.AddWithValue("@Memo", DBNull.Value);
					cmd.Parameters.AddWithValue("@Uuid", uuid.ToString());
					cmd.Parameters.AddWithValue("@Count", 1L);
					Assert.Equal(1, cmd.ExecuteNonQuery());
				}
				// The dbo-qualified function returns a long for a name that has a row, and DBNull
				// once the parameter is changed to a name with none.
				using (var cmd = new SqlCommand("select dbo.fn_GetSiteUploadVersion(@SiteName)", c))
				{
					cmd.Parameters.AddWithValue("@SiteName", @"café C:\new 'x'");
					Assert.IsType<long>(cmd.ExecuteScalar());
					cmd.Parameters[0].Value = "no such site";
					Assert.Equal(DBNull.Value, cmd.ExecuteScalar());
				}
			}
		}

		[Fact]
		public void StoredProceduresRunByRpcAndByExecText()
		{
			Guid uuid = Guid.NewGuid(), package = Guid.NewGuid();
			using (var c = _db.Open())
			{
				// SET DEADLOCK_PRIORITY only has to be accepted; sp_setapprole then sets the role
				// that the triggers write into Role.
				Scalar(c, "SET DEADLOCK_PRIORITY LOW");
				Scalar(c, "exec sp_setapprole 'replication_upload', 'REPLICATION_UPLOAD_ROLE_PASSWORD'");
				using (var cmd = new SqlCommand("ep_T_store_repl_U", c) { CommandType = CommandType.StoredProcedure })
				{
					// view column order, as UploadEntity binds them; the procedure declares another order
					cmd.Parameters.Add("@Uuid", SqlDbType.UniqueIdentifier).Value = uuid;
					cmd.Parameters.Add("@Version", SqlDbType.BigInt).Value = 5L;
					cmd.Parameters.Add("@ReplModified", SqlDbType.Int).Value = 0;
					cmd.Parameters.Add("@Name", SqlDbType.VarChar, 50).Value = "SiteA";
					var amount = cmd.Parameters.Add("@Amount", SqlDbType.Decimal);
					amount.Precision = 24; amount.Scale = 2; amount.Value = 1.5m;
					// The prepared command runs twice; the second run hits the same Uuid, so ON
					// DUPLICATE KEY updates Amount to 2.5 rather than adding a row.
					cmd.Prepare();
					Assert.Equal(1, cmd.ExecuteNonQuery());
					cmd.Parameters["@Amount"].Value = 2.5m;
					cmd.ExecuteNonQuery();
				}
				Assert.Equal(2.5m, Scalar(c, "select [Amount] from [T_U] where [Uuid] = '" + uuid + "'"));
				Assert.Equal("replication_upload", Scalar(c, "select [Role] from [T] where [Uuid] = '" + uuid + "'"));

				int id = Convert.ToInt32(Scalar(c, "select [TID] from [T] where [Uuid] = '" + uuid + "'"));
				// The procedure is called as plain text without EXEC, with its argument inline.
				using (var cmd = new SqlCommand("ep_T_get " + id, c))
				using (var r = cmd.ExecuteReader())
				{
					Assert.True(r.Read());
					Assert.Equal(uuid, r.GetGuid(0));
					Assert.Equal("SiteA", r.GetString(1));
				}
				Assert.Equal(0L, Convert.ToInt64(Scalar(c, "ep_T_list")));       // left-out argument: NULL (the T-SQL default)
				Assert.Equal(-1L, Convert.ToInt64(Scalar(c, "ep_T_list -1")));

				// EXEC with named parameters; the procedure rewrites the Uuid of the rows named
				// SiteA to the package value, which the next assertion checks.
				using (var cmd = new SqlCommand("exec sp_SetSiteDownloadPackage @SiteName, @PackageUuid", c))
				{
					cmd.Parameters.AddWithValue("@SiteName", "SiteA");
					cmd.Parameters.AddWithValue("@PackageUuid", package.ToString());
					cmd.ExecuteNonQuery();
				}
				Assert.Equal(package, Scalar(c, "select [Uuid] from [T] where [TID] = " + id));
				// After the role is switched, the update trigger stamps the new role name on the
				// row.
				Scalar(c, "exec dbo.sp_setapprole 'replication_package', 'REPLICATION_PACKAGE_ROLE_PASSWORD'");
				Scalar(c, "update [T] set [Name] = 'SiteB' where [TID] = " + id);
				Assert.Equal("replication_package", Scalar(c, "select [Role] from [T] where [TID] = " + id));

				using (var cmd = new SqlCommand("ep_T_get", c) { CommandType = CommandType.StoredProcedure })
				{
					cmd.Parameters.AddWithValue("@NoSuchParameter", 1);
					// A parameter the procedure does not declare must fail with 8145.
					Assert.Equal(8145, Assert.Throws<SqlException>(() => cmd.ExecuteNonQuery()).Number);
				}
			}
		}

		[Fact]
		public void NamedSerializableTransactionsCommitAndRollBack()
		{
			// The same transaction name is reused so that both named commit and named rollback are
			// covered.
			const string name = "UploadReplicationPackage";
			Guid kept = Guid.NewGuid(), dropped = Guid.NewGuid(), abandoned = Guid.NewGuid();
			using (var c = _db.Open())
			{
				SqlTransaction tx = c.BeginTransaction(IsolationLevel.Serializable, name);
				using (var cmd = new SqlCommand("insert into [T] ([Uuid]) values (@Uuid)", c, tx))
				{
					cmd.Parameters.AddWithValue("@Uuid", kept.ToString());
					cmd.ExecuteNonQuery();
				}
				tx.Commit();

				tx = c.BeginTransaction(IsolationLevel.Serializable, name);
				using (var cmd = new SqlCommand("insert into [T] ([Uuid]) values (@Uuid)", c, tx))
				{
					cmd.Parameters.AddWithValue("@Uuid", dropped.ToString());
					cmd.ExecuteNonQuery();
				}
				// Inside the open transaction the uncommitted row is visible, which shows the
				// insert ran on it.
				Assert.Equal(1, Convert.ToInt32(Scalar(c, "select count(*) from [T] where [Uuid] = '" + dropped + "'", tx)));
				tx.Rollback(name);

				tx = c.BeginTransaction(); // the previous one is over for SqlClient too
				tx.Commit();
			}
			// a pooled connection given back with an open transaction is reset (rolled back) on reuse
			using (var c = _db.Open())
			{
				// The transaction is left open when the using block disposes the connection,
				// sending it back to the pool.
				SqlTransaction tx = c.BeginTransaction(IsolationLevel.Serializable, name);
				Scalar(c, "insert into [T] ([Uuid]) values ('" + abandoned + "')", tx);
			}
			using (var c = _db.Open())
			{
				// A count of 0 shows the abandoned insert was rolled back.
				Assert.Equal(0, (int) Scalar(c, "select count(*) from [T] where [Uuid] = '" + abandoned + "'"));
			}
			Assert.Equal(1L, Convert.ToInt64(_db.MariaDb("SELECT COUNT(*) FROM [T] WHERE [Uuid] = '" + kept + "'", _db.Database)));
			Assert.Equal(0L, Convert.ToInt64(_db.MariaDb("SELECT COUNT(*) FROM [T] WHERE [Uuid] = '" + dropped + "'", _db.Database)));
		}

		[Fact]
		public void ErrorsComeBackAsSqlExceptionsWithSqlServerNumbers()
		{
			Guid uuid = Guid.NewGuid();
			using (var c = _db.Open())
			{
				// Unknown table, unknown column and a duplicate key must surface as 208, 207 and
				// 2627 (class 14).
				Assert.Equal(208, Throws(c, "select top 0 * from [NoSuchTable_U]").Number);
				Assert.Equal(207, Throws(c, "select [NoSuchColumn] from [T]").Number);
				Scalar(c, "insert into [T] ([Uuid]) values ('" + uuid + "')");
				SqlException duplicate = Throws(c, "insert into [T] ([Uuid]) values ('" + uuid + "')");
				Assert.Equal(2627, duplicate.Number);
				Assert.Equal(14, duplicate.Class);
				// A missing procedure gives 2812 whether it is called by EXEC text or by RPC.
				Assert.Equal(2812, Throws(c, "exec sp_MoveRequestedDocument").Number);
				Assert.Equal(2812, Throws(c, "sp_WPS_fixSecurityGroup", CommandType.StoredProcedure).Number);
				// MariaDB's 1213 from sp_Deadlock must arrive as 1205 with class 13, in both call
				// forms.
				SqlException deadlock = Throws(c, "sp_Deadlock", CommandType.StoredProcedure);
				Assert.Equal(1205, deadlock.Number);
				Assert.Equal(13, deadlock.Class);
				Assert.Equal(1205, Throws(c, "exec sp_Deadlock").Number);
				// The unknown column in a parameterized query fails on ExecuteReader with the same
				// 207.
				using (var cmd = new SqlCommand("select * from [T] where [Uuid] = @Uuid and [Nope] = 1", c))
				{
					cmd.Parameters.AddWithValue("@Uuid", uuid.ToString());
					Assert.Equal(207, Assert.Throws<SqlException>(() => cmd.ExecuteReader()).Number);
				}
				// Cancel() sends an attention (Mono's SqlClient sends it once the running statement has answered);
				// the stand-in acknowledges it and the connection stays usable. (A CommandTimeout under Mono's
				// SqlClient breaks the connection on the client side instead: SNI error 35, Number 0.)
				using (var cmd = new SqlCommand("select sleep(1)", c))
				{
					// Cancel fires 300 ms into the one-second sleep; the exception, if any, is
					// swallowed because the outcome depends on timing.
					var cancel = new System.Threading.Thread(() => { System.Threading.Thread.Sleep(300); cmd.Cancel(); });
					cancel.Start();
					try { cmd.ExecuteScalar(); } catch (SqlException) { }
					cancel.Join();
				}
				Assert.Equal(ConnectionState.Open, c.State);
				// The row inserted earlier is still readable on the same connection after the
				// cancel.
				Assert.Equal(1, (int) Scalar(c, "select count(*) from [T] where [Uuid] = '" + uuid + "'"));
			}
			// Opening a connection to an unknown catalog must fail with 4060.
			Assert.Equal(4060, Assert.Throws<SqlException>(() =>
			{
				using (var c = new SqlConnection(_db.ConnectionString.Replace(_db.Database, "standin_no_such_db"))) c.Open();
			}).Number);
		}

		[Fact]
		public void SelectTopZeroAndSchemaOnlyGiveColumnMetadata()
		{
			using (var c = _db.Open())
			{
				// TOP 0 returns no rows but still carries the view's column names and types, in
				// the view's order.
				using (var cmd = new SqlCommand("select top 0 * from [T_U]", c))
				using (var r = cmd.ExecuteReader())
				{
					Assert.Equal(new[] { "Uuid", "Version", "ReplModified", "Name", "Amount" },
						new[] { r.GetName(0), r.GetName(1), r.GetName(2), r.GetName(3), r.GetName(4) });
					Assert.Equal(new[] { typeof(Guid), typeof(long), typeof(int), typeof(string), typeof(decimal) },
						new[] { r.GetFieldType(0), r.GetFieldType(1), r.GetFieldType(2), r.GetFieldType(3), r.GetFieldType(4) });
					Assert.False(r.Read());
				}
				using (var cmd = new SqlCommand("select [Name], [Amount] from [T_U] where [Version] > @Version", c))
				{
					cmd.Parameters.AddWithValue("@Version", 0L);
					// A SchemaOnly read still gets the size 50 from VARCHAR(50) and the precision
					// 24 and scale 2 from DECIMAL(24,2).
					using (var r = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
					{
						DataTable schema = r.GetSchemaTable();
						Assert.Equal(2, schema.Rows.Count);
						Assert.Equal(50, Convert.ToInt32(schema.Rows[0]["ColumnSize"]));
						Assert.Equal(24, Convert.ToInt32(schema.Rows[1]["NumericPrecision"]));
						Assert.Equal(2, Convert.ToInt32(schema.Rows[1]["NumericScale"]));
						Assert.False(r.Read());
					}
				}
			}
		}
	}
}
