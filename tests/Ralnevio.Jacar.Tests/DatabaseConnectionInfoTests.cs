/*
 * Writes a connection-storage XML to a temporary file, mounts it into a test application's
 * configuration, and builds a connection-info object from the mounted node, using the type that
 * the node's own value names. The test checks the derived connection string and name properties.
 * It then checks that a clone keeps its own pool size and survives binary serialization. Finally,
 * a saved password reaches the file in a form other than its plain text, and a second application
 * instance reads it back intact.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Ralnevio.Jacar.Configuration;
using Ralnevio.Jacar.Data;
using Xunit;

namespace Ralnevio.Jacar.Tests
{
    public class DatabaseConnectionInfoTests
    {
        /// <summary>
        /// The Distributor node's value names the type to build, and its children are typed leaves
        /// read as connection settings; there is no ServerName or pool-size child.
        /// </summary>
        private const string Storages =
            "<root><company1><Connections>" +
            "<Distributor type='type' value='Ralnevio.Jacar.Data.DatabaseConnectionInfo,Ralnevio.Jacar'>" +
            "<Server type='string' value='127.0.0.1,14330'/>" +
            "<Database type='string' value='TricepsDistributor'/>" +
            "<User type='string' value='sa'/>" +
            "<Password type='string' value=''/>" +
            "</Distributor>" +
            "</Connections></company1></root>";

        [Fact]
        public void StoragesNode_CreatedAsTheReplicatorDoes_BuildsConnectsClonesAndSavesEncrypted()
        {
            using (var temp = new TempFolder())
            {
                string file = temp.File("storages.xml");
                File.WriteAllText(file, Storages);
                // The XML provider is mounted at /storages, so that mount point takes the place of
                // the file's root element in every node path.
                const string nodePath = "/storages/company1/Connections/Distributor";

                using (new TestApplication())
                {
                    Application.Configuration.Mount("/storages", new XmlConfigProvider(file, true));
                    ConfigurationNode node = Application.Configuration[nodePath];

                    // As SlaveServiceInfo builds it: the node value is the type, the arguments the node and true.
                    var info = (IDatabaseConnectionInfo)Activator.CreateInstance((Type)node.Value, node, true);

                    var built = new SqlConnectionStringBuilder(info.ConnectionString);
                    Assert.Equal("127.0.0.1,14330", built.DataSource);
                    Assert.Equal("TricepsDistributor", built.InitialCatalog);
                    Assert.Equal("sa", built.UserID);
                    Assert.Equal("", built.Password);
                    Assert.False(built.IntegratedSecurity);
                    Assert.Equal("TricepsDistributor", info.DatabaseName);
                    Assert.Equal("127.0.0.1", info.HostName);
                    // Identity joins the database name, an at sign and the full server value with
                    // its port, while HostName keeps only the part before the comma.
                    Assert.Equal("TricepsDistributor@127.0.0.1,14330", info.Identity);
                    Assert.Equal("", info.ServerName);     // missing children keep their defaults
                    Assert.Equal(0, info.ConnectionPoolSize);

                    // The replicator changes the pool size on a clone only.
                    IDatabaseConnectionInfo clone = info.Clone();
                    clone.ConnectionPoolSize = 1;
                    Assert.Equal(0, info.ConnectionPoolSize);
                    Assert.Equal(1, new SqlConnectionStringBuilder(clone.ConnectionString).MaxPoolSize);
                    // The original keeps pool size zero and its connection string parses to the
                    // builder's default Max Pool Size, so zero leaves that default in place rather
                    // than asking for no pool.
                    Assert.Equal(new SqlConnectionStringBuilder().MaxPoolSize, new SqlConnectionStringBuilder(info.ConnectionString).MaxPoolSize);

                    // It travels between processes inside messages.
                    var formatter = new BinaryFormatter();
                    using (var stream = new MemoryStream())
                    {
                        formatter.Serialize(stream, clone);
                        // Rewinds the stream so Deserialize reads from the start of what was just
                        // written.
                        stream.Position = 0;
                        var received = (IDatabaseConnectionInfo)formatter.Deserialize(stream);
                        Assert.Equal(clone.ConnectionString, received.ConnectionString);
                    }

                    // A path with no node behind it still yields an object, and TestConnection
                    // reports Misconfigured instead of throwing.
                    Assert.Equal(DataConnectionTestResult.Misconfigured, new DatabaseConnectionInfo(Application.Configuration["/storages/none"], true).TestConnection());

                    // The password holds a semicolon and both kinds of quote, characters a
                    // connection string must escape, so the reloaded builder shows whether they
                    // survive the round trip.
                    info.Password = "s3cret;'\"";
                    info.ServerName = "Prague";
                    info.SaveConfiguration(node, true);
                }   // disposing the application flushes the provider to its file

                // Checks only that the plain password text is absent from the file; the stored
                // form itself is not read here.
                Assert.DoesNotContain("s3cret", File.ReadAllText(file));

                using (new TestApplication())
                {
                    Application.Configuration.Mount("/storages", new XmlConfigProvider(file, true));
                    ConfigurationNode node = Application.Configuration[nodePath];
                    // The stored Password leaf is no longer empty, yet the reloaded object returns
                    // the original text, so the value is turned back when the node is read.
                    Assert.NotEqual("", node["Password"].Value);

                    var reloaded = (IDatabaseConnectionInfo)Activator.CreateInstance((Type)node.Value, node, true);
                    Assert.Equal("s3cret;'\"", reloaded.Password);
                    Assert.Equal("s3cret;'\"", new SqlConnectionStringBuilder(reloaded.ConnectionString).Password);
                    Assert.Equal("Prague", reloaded.ServerName);
                    Assert.Equal("sa", reloaded.User);
                }
            }
        }
    }
}
