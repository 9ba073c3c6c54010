/*
 * Checks that service metadata mounted under /services lets the service manager load, find and
 * start the logging service. The first test reads the metadata straight from the assembly, and the
 * second goes through a metadata cache file in a temporary folder. The shared helper loads the
 * service node and then its runtime node, and expects one LoggingService instance to answer both
 * to its class and to the runtime service name.
 */
using System;
using System.IO;
using Ralnevio.Jacar.ServiceModel;
using Ralnevio.Jacar.Tracer;
using Xunit;

namespace Ralnevio.Jacar.Tests
{
    public class ServiceManagerTests
    {
        [Fact]
        public void ServiceMetadata_WithoutCache_LoadsTheServiceTypes()
        {
            using (new TestApplication())
            {
                Application.Configuration.Mount("/services", new ServiceMetadataConfigProvider(typeof(LoggingService).Assembly));

                AssertLoggingServiceLoads();
            }
        }

        [Fact]
        public void ServiceMetadata_WithCache_WritesTheCacheOnceAndLoadsFromIt()
        {
            using (var temp = new TempFolder())
            using (new TestApplication())
            {
                // Building a provider once writes the cache file into the folder; the instance
                // itself is discarded.
                new ServiceMetadataConfigProvider(typeof(LoggingService).Assembly, temp.Path);
                string cache = temp.File("Ralnevio.Jacar.metacache");
                Assert.True(File.Exists(cache));
                DateTime stamp = new DateTime(2000, 1, 1);
                // Backdating the file lets the test tell whether the second provider rewrites it,
                // since a rewrite would move the write time.
                File.SetLastWriteTime(cache, stamp);

                Application.Configuration.Mount("/services", new ServiceMetadataConfigProvider(typeof(LoggingService).Assembly, temp.Path));

                Assert.Equal(stamp, File.GetLastWriteTime(cache));   // the cache of the same version is reused, not rebuilt
                AssertLoggingServiceLoads();
            }
        }

        /// <summary>
        /// The replicators' sequence: load the service and its runtime part, then start it.
        /// </summary>
        private static void AssertLoggingServiceLoads()
        {
            Application.Services.LoadService(Application.Configuration["/services/LoggingService"]);
            Application.Services.LoadService(Application.Configuration["/services/LoggingService.Runtime"]);

            var logging = (LoggingService)Application.Services.GetService(typeof(LoggingService));
            Assert.NotNull(logging);
            // The runtime node registers under IRuntimeService with its own name, yet it resolves
            // to the same LoggingService object.
            Assert.Same(logging, Application.Services.GetService(new ServiceName(typeof(IRuntimeService), "LoggingService.Runtime")));

            Assert.True(Application.Services.Start());
            Assert.True(logging.Started);
        }
    }
}
