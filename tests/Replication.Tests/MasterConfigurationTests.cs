/*
 * Feeds the master service a storages.xml built from MasterHost's pieces, runs its slave-services
 * configuration command, and reads the private fields the command filled. The first case shows
 * what is kept: company nodes, enabled services only, and the distributor connection split off
 * from the site connections, plus the master host and wait time. The second shows that one company
 * without a distributor makes the whole command return NotApplicable and leaves no companies set.
 */
using System.Linq;
using Ralnevio.Jacar;
using Ralnevio.Triceps.Replicator.Core;
using Xunit;
using static Replication.Tests.MasterHost;

namespace Replication.Tests
{
    /// <summary>
    /// The master's Ready-stage command CommandConfigureSlaveServices reading storages.xml at /services.
    /// </summary>
    public class MasterConfigurationTests
    {
        [Fact]
        public void StoragesXml_GivesCompaniesWithDistributorAndSites_MasterHostAndMaxWaitTime()
        {
            // The notes node has a string value like a company node, yet the result below holds
            // only Triceps and Acme, so it is not taken as a company.
            string xml = "<root>" +
                "<masterhost type='string' value='10.0.0.5'/>" +
                "<max_wait_time type='int' value='60000'/>" +
                Company("company1", "Triceps",
                    SlaveService("service1", true, Connection("Distributor", "TricepsDistributor"), Connection("Site1", "TricepsSite1")),
                    SlaveService("service2", false, Connection("Site2", "TricepsSite2"))) +
                "<notes type='string' value='not a company'/>" +
                // "Company" in any case; the distributor found by its database name.
                Company("Company2", "Acme",
                    SlaveService("service1", true, Connection("Main", "AcmeDistributor"), Connection("Shop", "AcmeShop"))) +
                "</root>";

            using (var host = new MasterHost(xml))
            {
                Assert.Equal(ApplicationCommandResult.Success, host.ConfigureSlaveServices());

                // The order of _companies follows the order of the company nodes in the XML:
                // Triceps first, then Acme.
                var companies = (CompanyReplicationInfo[])Private.Get(host.Service, "_companies");
                Assert.Equal(new[] { "Triceps", "Acme" }, companies.Select(c => c.Name));

                // The disabled service2 is left out; the distributor connection is not a site.
                CompanyReplicationInfo triceps = companies[0];
                // Single fails if service2, written with Enabled False, had been kept.
                SlaveServiceInfo service = Assert.Single(triceps.Services);
                // The company's Distributor is the very service that holds the distributor
                // connection, not a copy of it.
                Assert.Same(service, triceps.Distributor);
                // Host and Port come from the fixed values SlaveService writes for every service.
                Assert.Equal("127.0.0.1", service.Host);
                Assert.Equal(13000, service.Port);
                Assert.Equal("TricepsDistributor", service.Distributor.DatabaseName);
                // The distributor connection is moved to service.Distributor and is no longer
                // among the site connections, leaving only TricepsSite1.
                Assert.Equal(new[] { "TricepsSite1" }, service.Connections.Select(c => c.DatabaseName));

                // Each company keeps its own services.
                CompanyReplicationInfo acme = companies[1];
                Assert.Equal(new[] { "AcmeShop" }, Assert.Single(acme.Services).Connections.Select(c => c.DatabaseName));
                // Acme has no node named Distributor, yet its Main connection ends up as
                // distributor and Shop as the only site.
                Assert.Equal("AcmeDistributor", acme.Distributor.Distributor.DatabaseName);

                Assert.Equal("10.0.0.5", Private.Get(host.Service, "_masterHost"));
                Assert.Equal(60000, Private.Get(host.Service, "_maxWaitTime"));
            }
        }

        [Fact]
        public void CompanyWithoutDistributor_IsNotApplicable_AndNoCompaniesAreSet()
        {
            // Triceps alone is valid; Acme's only connection, AcmeShop, is not a distributor, and
            // that one company spoils the whole command.
            string xml = "<root><masterhost type='string' value='127.0.0.1'/>" +
                Company("company1", "Triceps",
                    SlaveService("service1", true, Connection("Distributor", "TricepsDistributor"), Connection("Site1", "TricepsSite1"))) +
                Company("company2", "Acme", SlaveService("service1", true, Connection("Shop", "AcmeShop"))) +
                "</root>";

            using (var host = new MasterHost(xml))
            {
                Assert.Equal(ApplicationCommandResult.NotApplicable, host.ConfigureSlaveServices());
                // The field stays null, so a failing company leaves no partial list of the valid
                // ones.
                Assert.Null(Private.Get(host.Service, "_companies"));
            }
        }
    }
}
