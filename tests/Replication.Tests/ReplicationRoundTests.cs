/*
 * Runs one full replication round against real databases. A distributor and a site schema are
 * loaded into MariaDB under names unique to this instance, a TdsServer fronts MariaDB for SQL
 * Server clients, and a MasterHost publishes both connections under /services/Connections. The
 * test drives DataBaseReplicator through download, upload and success steps in both directions,
 * checking rows and replication marks with plain SQL through the same server. Dispose releases the
 * host and the server, then drops both databases.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using MySqlConnector;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Data;
using Ralnevio.Triceps.Replicator.Core;
using SqlServerStandIn;
using Xunit;

namespace Replication.Tests
{
    /// <summary>
    /// A subscriber and a distributor database loaded from db/ on MariaDB, reached through the SQL Server
    /// stand-in, replicated by the slave's DataBaseReplicator as the slave runs it for one site.
    /// </summary>
    public sealed class ReplicationRoundTests : IDisposable
    {
        private readonly MySqlConnectionStringBuilder _backend;
        /// <summary>
        /// Eight hex characters from a GUID make both database names unique to this instance, so
        /// runs don't collide and a database left by a failed run is never reused.
        /// </summary>
        private readonly string _suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly TdsServer _server;
        private readonly MasterHost _host;

        public ReplicationRoundTests()
        {
            string backend = Environment.GetEnvironmentVariable("TRICEPS_MARIADB");
            // A missing or empty variable fails construction, so the test errors instead of
            // passing without a database.
            if (string.IsNullOrEmpty(backend))
                throw new InvalidOperationException("TRICEPS_MARIADB is not set: this test needs a running MariaDB (.ci/run starts one).");
            _backend = new MySqlConnectionStringBuilder(backend);
            // Both databases get the same two scripts; which one acts as distributor depends only
            // on how the test uses it.
            foreach (string database in new[] { Distributor, Site })
                LoadSchema(database);
            // Connection and Scalar read _server.Port, so the connection XML is built only after
            // the server has started.
            _server = new TdsServer(0, backend);
            _server.Start();
            string connections = Connection("Distributor", Distributor) + Connection("Site1", Site);
            // Nesting under Connections puts each node at /services/Connections/<node>, the path
            // Info reads.
            _host = new MasterHost("<root><Connections>" + connections + "</Connections></root>");
        }

        private string Distributor { get { return "round_dist_" + _suffix; } }
        private string Site { get { return "round_site_" + _suffix; } }

        private string Connection(string node, string database)
        {
            return "<" + node + " type='type' value='Ralnevio.Jacar.Data.DatabaseConnectionInfo,Ralnevio.Jacar'>" +
                   "<Server type='string' value='127.0.0.1," + _server.Port + "'/><Database type='string' value='" + database + "'/>" +
                   "<User type='string' value='sa'/><Password type='string' value=''/></" + node + ">";
        }

        private IDatabaseConnectionInfo Info(string node)
        {
            var configuration = Application.Configuration["/services/Connections/" + node];
            // The node's Value is the type named in the XML, created with the node and true as
            // constructor arguments.
            return (IDatabaseConnectionInfo)Activator.CreateInstance((Type)configuration.Value, configuration, true);
        }

        /// <summary>
        /// Loads the schema the way the README does, with the mariadb client.
        /// </summary>
        private void LoadSchema(string database)
        {
            // From the test output folder the loop climbs parent folders until
            // db/triceps_schema.sql exists; with no such folder, GetDirectoryName ends at null and
            // Path.Combine throws.
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "db", "triceps_schema.sql"))) root = Path.GetDirectoryName(root);
            // A null database is formatted as an empty string, so the client starts with no
            // default database, as CREATE DATABASE needs.
            Mariadb(null, "CREATE DATABASE " + database + " CHARACTER SET utf8mb4");
            foreach (string file in new[] { "triceps_schema.sql", "triceps_site.sql" })
                Mariadb(database, File.ReadAllText(Path.Combine(root, "db", file)));
        }

        private void Mariadb(string database, string script)
        {
            var start = new ProcessStartInfo("mariadb", string.Format("-h{0} -P{1} -u{2} {3}", _backend.Server, _backend.Port, _backend.UserID, database))
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardError = true
            };
            using (Process process = Process.Start(start))
            {
                // Closing stdin gives the client end of input so it exits; stderr is read to the
                // end before WaitForExit so a full pipe can't stall the process.
                process.StandardInput.Write(script);
                process.StandardInput.Close();
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                // On a non-zero exit the client's error output becomes the assertion message.
                Assert.True(process.ExitCode == 0, error);
            }
        }

        private object Scalar(string database, string sql)
        {
            // Each call opens its own connection through the TdsServer and picks the database by
            // Initial Catalog; ExecuteScalar returns null when the query yields no row.
            using (var connection = new SqlConnection("Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + database + ";User ID=sa;Password=x"))
            using (var command = new SqlCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        [Fact]
        public void SubscriberRowsReachTheDistributorAndTheirMarksAreCleared_AndDistributorEditsComeBack()
        {
            Scalar(Site, "insert into [Agent] ([Name]) values ('Acme')");
            string uuid = Scalar(Site, "select [Uuid] from [Agent] where [Name] = 'Acme'").ToString();
            // A fresh insert on the site carries ReplModified 1, the mark this round must clear;
            // the Uuid read back is how the same row is found in the distributor.
            Assert.Equal(1, Convert.ToInt32(Scalar(Site, "select [ReplModified] from [Agent]")));

            var replicator = new DataBaseReplicator();
            // The replicator returns object, so IsType both checks the result and casts it to
            // Package.
            object packed = replicator.DownloadPackage(Info("Site1"), PackageSourceType.Subscriber, PackageType.Download, "Site1");
            var package = Assert.IsType<Package>(packed);

            // The package as stored in the distributor is what the success call below needs.
            object stored = replicator.UploadPackage(package, Info("Distributor"), "Site1");
            var storedPackage = Assert.IsType<Package>(stored);
            Assert.Equal("Acme", Scalar(Distributor, "select [Name] from [Agent] where [Uuid] = '" + uuid + "'"));

            // A returned Exception counts as failure here; the success call clears the site's
            // ReplModified mark.
            Assert.IsNotType<Exception>(replicator.DownloadPackageSuccess(storedPackage, Info("Site1"), PackageSourceType.Subscriber, PackageType.Download, "Site1"));
            Assert.Equal(0, Convert.ToInt32(Scalar(Site, "select [ReplModified] from [Agent]")));
            // With one Agent row in each database, equal ReplVersion shows the site took the
            // distributor's version for the row.
            Assert.Equal(Scalar(Distributor, "select [ReplVersion] from [Agent]"), Scalar(Site, "select [ReplVersion] from [Agent]"));

            // The next round: an edit made in the distributor reaches the subscriber that holds the row.
            Scalar(Distributor, "insert into [Site] ([Name]) values ('Site1')");
            // Registers Site1 in the distributor with UploadVersion 0 before the distributor's
            // edits are packed for Site1.
            Scalar(Distributor, "insert into [SiteReplicationInfo] ([SiteID], [UploadVersion]) select [SiteID], 0 from [Site] where [Name] = 'Site1'");
            Scalar(Distributor, "update [Agent] set [Name] = 'Globex Ltd' where [Uuid] = '" + uuid + "'");
            // The reverse round downloads from the distributor, uploads into the site, and
            // confirms against the distributor as an Upload.
            var edits = Assert.IsType<Package>(replicator.DownloadPackage(Info("Distributor"), PackageSourceType.Distributor, PackageType.Download, "Site1"));
            var storedEdits = Assert.IsType<Package>(replicator.UploadPackage(edits, Info("Site1"), "Site1"));
            Assert.IsNotType<Exception>(replicator.UploadPackageSuccess(storedEdits, Info("Distributor"), PackageSourceType.Subscriber, PackageType.Upload, "Site1"));
            Assert.Equal("Globex Ltd", Scalar(Site, "select [Name] from [Agent] where [Uuid] = '" + uuid + "'"));
        }

        public void Dispose()
        {
            // The host and server are released first; the databases are then dropped through the
            // mariadb client, which doesn't go through the TdsServer.
            _host.Dispose();
            _server.Dispose();
            Mariadb(null, "DROP DATABASE IF EXISTS " + Distributor + "; DROP DATABASE IF EXISTS " + Site);
        }
    }
}
