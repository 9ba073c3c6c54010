// The Triceps entity domain run as its client program runs it: EntityDomainTriceps over Jacar's Database,
// through Mono's System.Data.SqlClient and the SQL Server stand-in, on a MariaDB database loaded from
// db/triceps_schema.sql and db/triceps_entities.sql.
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using MySqlConnector;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Configuration;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core.Entities;
using SqlServerStandIn;
using Xunit;

namespace StandIn.Tests
{
	/// <summary>A database loaded from db/ with the mariadb client, the stand-in in front of it, and a Jacar
	/// host whose configuration holds the connection settings.</summary>
	public sealed class EntityDomainFixture : IDisposable
	{
		/// <summary>
		/// An Application with an empty stage set; the fixture creates it before mounting the
		/// connection settings and disposes it first in Dispose.
		/// </summary>
		private sealed class Host : Application
		{
			protected override void OnConfigureStages(ApplicationStageCollection stages) { }
		}

		private readonly MySqlConnectionStringBuilder _backend;
		private readonly TdsServer _server;
		private readonly Host _host;
		public readonly string Name = "entity_test_" + Guid.NewGuid().ToString("N").Substring(0, 8);
		public readonly Database Database;

		public EntityDomainFixture()
		{
			// The fixture reads the same variable as StandInFixture, so both fixtures point at the
			// same MariaDB server.
			string backend = Environment.GetEnvironmentVariable(StandInFixture.Variable);
			if (string.IsNullOrEmpty(backend))
				throw new InvalidOperationException(StandInFixture.Variable + " is not set: these tests need a running MariaDB (.ci/run starts one).");
			_backend = new MySqlConnectionStringBuilder(backend);

			// Climbs parent directories from the test output folder until one contains
			// db/triceps_entities.sql; that folder's db/ supplies both scripts below.
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "db", "triceps_entities.sql"))) root = Path.GetDirectoryName(root);
			// The database argument is null because the database does not exist yet; the schema
			// script then runs before the entities script, in that order.
			Mariadb(null, "CREATE DATABASE " + Name + " CHARACTER SET utf8mb4");
			foreach (string file in new[] { "triceps_schema.sql", "triceps_entities.sql" })
				Mariadb(Name, File.ReadAllText(Path.Combine(root, "db", file)));

			_server = new TdsServer(0, backend);
			_server.Start();

			_host = new Host();
			string settings = "<root><Server type='string' value='127.0.0.1," + _server.Port + "'/><Database type='string' value='" + Name +
				"'/><User type='string' value='sa'/><Password type='string' value=''/></root>";
			Application.Configuration.Mount("/connection", new XmlConfigProvider(new MemoryStream(Encoding.UTF8.GetBytes(settings))));
			Database = new Database(new DatabaseConnectionInfo(new ConfigurationNode("/connection"), false));
		}

		/// <summary>A domain as the client builds it: through the entity manager, with empty caches.</summary>
		public EntityDomainTriceps NewDomain()
		{
			// Each call builds a new TricepsEntityManager, so the domain it returns shares no
			// cache with earlier ones; the tests use this to force loads from the database.
			return (EntityDomainTriceps) new TricepsEntityManager(Database)["triceps"];
		}

		/// <summary>
		/// Feeds a script to the mariadb command-line client; a null database formats as an empty
		/// argument, so the client starts with no current database.
		/// </summary>
		public void Mariadb(string database, string script)
		{
			var start = new ProcessStartInfo("mariadb", string.Format("-h{0} -P{1} -u{2} {3}", _backend.Server, _backend.Port, _backend.UserID, database))
			{
				UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
			};
			using (Process process = Process.Start(start))
			{
				// Input is closed before output is read so the client reaches end of input and
				// exits; a nonzero exit code fails the test with stderr as the message.
				process.StandardInput.Write(script);
				process.StandardInput.Close();
				process.StandardOutput.ReadToEnd();
				string error = process.StandardError.ReadToEnd();
				process.WaitForExit();
				Assert.True(process.ExitCode == 0, error);
			}
		}

		/// <summary>A value read from MariaDB directly, bypassing the stand-in.</summary>
		public object Scalar(string sql)
		{
			// Pooling is off, so no pooled MySQL connection to this database is left open when
			// Dispose drops it.
			var csb = new MySqlConnectionStringBuilder(_backend.ConnectionString) { Database = Name, Pooling = false };
			using (var c = new MySqlConnection(csb.ConnectionString))
			using (var cmd = new MySqlCommand(sql, c))
			{
				c.Open();
				return cmd.ExecuteScalar();
			}
		}

		public void Dispose()
		{
			if (_host != null) _host.Dispose();
			SqlConnection.ClearAllPools();
			if (_server != null) _server.Dispose();
			if (_backend != null) Mariadb(null, "DROP DATABASE IF EXISTS " + Name);
		}
	}

	/// <summary>
	/// One fixture, and so one database, serves every test in the class, so each test stores rows
	/// under its own agent name.
	/// </summary>
	public sealed class EntityDomainTests : IClassFixture<EntityDomainFixture>
	{
		private readonly EntityDomainFixture _db;
		public EntityDomainTests(EntityDomainFixture db) { _db = db; }

		/// <summary>
		/// The agent is stored before its contacts because each contact refers to it; one cell
		/// phone is marked primary and one email is not.
		/// </summary>
		private static Agent StoreAgent(EntityDomainTriceps domain, string name)
		{
			var agent = new Agent(domain) { Name = name, Inn = "7701234567", AgentFaceType = AgentFaceType.Legal, AgentType = AgentType.Unknown };
			agent.Store();
			new Contact(domain) { Agent = agent, Type = ContactType.CellPhone, Value = "+7 (912) 345-67-89", Primary = true }.Store();
			new Contact(domain) { Agent = agent, Type = ContactType.Email, Value = "office@acme.example" }.Store();
			return agent;
		}

		[Fact]
		public void StoredAgentWithContactsLoadsByIdByConditionAndInTheList()
		{
			Agent stored = StoreAgent(_db.NewDomain(), "Acme Motors");
			Assert.False(stored.ID.IsNull);
			Assert.True(stored.Version > 0);                      // the store procedure's row, stamped by the trigger

			EntityDomainTriceps domain = _db.NewDomain();         // empty caches: everything below comes from the database
			Agent byId = domain.GetAgent(stored.ID);
			Assert.NotNull(byId);
			Assert.NotSame(stored, byId);
			Assert.Equal("Acme Motors", byId.Name);
			Assert.Equal("7701234567", byId.Inn);
			Assert.Equal(AgentFaceType.Legal, byId.AgentFaceType);
			Assert.Equal(stored.Uuid, byId.Uuid);
			Assert.Equal(stored.Version, byId.Version);
			Assert.True(byId.ReplModified);
			// Contacts are turned into strings and sorted, so the check holds whatever order they
			// load in.
			Assert.Equal(new[] { "CellPhone +7 (912) 345-67-89 True", "Email office@acme.example False" },
				byId.Contacts.Cast<Contact>().Select(c => c.Type + " " + c.Value + " " + c.Primary).OrderBy(s => s).ToArray());
			// Every loaded contact points back to the very instance loaded by id, not to a copy.
			Assert.All(byId.Contacts.Cast<Contact>(), c => Assert.Same(byId, c.Agent));

			Assert.Same(byId, domain.GetAgent("Acme Motors"));    // a Condition, compiled into ep_Agent_query
			Assert.Same(byId, domain.GetAgent(stored.Uuid));      // ep_Agent_get_uuid; the cache keeps one instance
			Assert.Contains(domain.ListContacts("912 345").Cast<Contact>(), c => c.Agent == byId);   // raw SQL through ep_Contact_query_e
			Assert.Contains(byId, domain.ListAgents().Cast<Agent>());
			Assert.Contains(byId, domain.ListAgents().Cast<Agent>());   // the second list refreshes from Version
			Assert.Null(domain.GetAgent("Nobody"));
		}

		[Fact]
		public void DeletedAgentIsNoLongerLoadedAndItsRowIsMarkedDeleted()
		{
			EntityDomainTriceps domain = _db.NewDomain();
			Agent agent = StoreAgent(domain, "Gone Ltd");
			// The id is kept here because Delete clears agent.ID, as the assertion below shows.
			EntityID id = agent.ID;
			// The contacts are copied with ToList first so that deleting them does not run over
			// the collection while it is enumerated.
			foreach (Contact contact in agent.Contacts.Cast<Contact>().ToList()) contact.Delete();
			agent.Delete();
			Assert.True(agent.IsDeleted);
			Assert.True(agent.ID.IsNull);

			EntityDomainTriceps fresh = _db.NewDomain();
			Assert.Null(fresh.GetAgent(id));
			Assert.Null(fresh.GetAgent("Gone Ltd"));
			Assert.Equal(1, Convert.ToInt32(_db.Scalar("SELECT Deleted FROM Agent WHERE AgentID = " + id)));   // soft delete
			// Unlike the agent's row, which stays with Deleted = 1, the contact rows are gone.
			Assert.Equal(0L, Convert.ToInt64(_db.Scalar("SELECT COUNT(*) FROM Contact WHERE AgentID = " + id)));
		}
	}
}
