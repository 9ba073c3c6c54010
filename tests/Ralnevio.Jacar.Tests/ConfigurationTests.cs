/*
 * Exercises the configuration tree with XmlConfigProvider mounted under paths inside a
 * TestApplication. The first test writes typed values through nodes and reads them back from the
 * file after the application is disposed. The second mounts two providers at one path, where the
 * higher-ranked one wins for each value it holds unless the lower one is marked not overridable.
 * The third checks how a missing value is reported for each result mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ralnevio.Jacar.Configuration;
using Ralnevio.Jacar.ServiceModel;
using Xunit;

namespace Ralnevio.Jacar.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void XmlProvider_MountedAtAPath_ReadsAndWritesTypedValues()
        {
            using (var temp = new TempFolder())
            {
                string file = temp.File("storages.xml");
                using (new TestApplication())
                {
                    // The "/services" prefix belongs to the mount, so keys inside the file start
                    // at /company1, as the reopened provider reads them below.
                    Application.Configuration.Mount("/services", new XmlConfigProvider(file, true));
                    ConfigurationNode service = Application.Configuration["/services/company1/service1"];
                    service["Port"].Value = 13000;
                    service["Enabled"].Value = true;
                    service["Host"].Value = "127.0.0.1";
                    // Combine creates the intermediate Connections node, which then shows up as
                    // one child of service; the Type value returns as the same Type.
                    service.Combine("Connections/Distributor").Value = typeof(ServiceManager);

                    Assert.Equal("service1", service.Name);
                    Assert.Equal(13000, service["Port"].Value);
                    // Children are listed in the order they were first written.
                    Assert.Equal(new[] { "Port", "Enabled", "Host", "Connections" }, Names(service.Nodes));
                    Assert.Null(service["Missing"].Value);
                }   // disposing the application flushes the provider to its file

                // Opened directly rather than mounted, so its paths carry no "/services" prefix.
                var reopened = new XmlConfigProvider(file);
                Assert.Equal(true, reopened.GetValue("/company1/service1/Enabled", MissingValueResult.ReturnNull));
                Assert.Equal("127.0.0.1", reopened.GetValue("/company1/service1/Host", MissingValueResult.ReturnNull));
                Assert.Equal(typeof(ServiceManager), reopened.GetValue("/company1/service1/Connections/Distributor", MissingValueResult.ReturnNull));
            }
        }

        [Fact]
        public void TwoMountsAtOnePath_HigherDerivenessWinsWhereItHasTheValue()
        {
            using (var temp = new TempFolder())
            using (new TestApplication())
            {
                XmlConfigProvider metadata = Provider(temp.File("low.xml"), "<root><LoggingService type='string' value='low'/><masterhost type='string' value='low'/></root>");
                XmlConfigProvider storages = Provider(temp.File("high.xml"), "<root><masterhost type='string' value='high'/><company1 type='string' value='Acme'/></root>");
                Application.Configuration.Mount("/services", metadata);
                // 1000 is this mount's rank; the results show the default rank of the first mount
                // is lower.
                Application.Configuration.Mount("/services", storages, 1000);

                Assert.Equal("high", Application.Configuration.GetValue("/services/masterhost"));
                Assert.Equal("low", Application.Configuration.GetValue("/services/LoggingService"));
                // The two files merge without duplicates: masterhost appears once although both
                // define it, and the lower file's names come first.
                Assert.Equal(new[] { "LoggingService", "masterhost", "company1" }, Names(Application.Configuration["/services"].Nodes));

                // A provider that may not be overridden keeps its values against a higher mount.
                metadata.Overridable = false;
                Assert.Equal("low", Application.Configuration.GetValue("/services/masterhost"));
            }
        }

        [Fact]
        public void MissingValue_AskedToThrow_ThrowsMissingValueException()
        {
            using (var temp = new TempFolder())
            using (new TestApplication())
            {
                Application.Configuration.Mount("/control", new XmlConfigProvider(temp.File("control.xml")));

                // ReturnMissingValue gives the shared MissingValue.Empty instance rather than
                // null.
                Assert.Same(MissingValue.Empty, Application.Configuration.GetValue("/control/SkipPath", MissingValueResult.ReturnMissingValue));
                var e = Assert.Throws<MissingValueException>(() => Application.Configuration.GetValue("/control/SkipPath", MissingValueResult.ThrowException));
                // No resources ship, so the message is the resource name.
                Assert.Equal("ConfigurationDoesntContainValue", e.Message);
            }
        }

        private static XmlConfigProvider Provider(string file, string xml)
        {
            // The XML is written first so the provider finds this content when it is constructed.
            File.WriteAllText(file, xml);
            return new XmlConfigProvider(file);
        }

        private static string[] Names(System.Collections.IEnumerable nodes)
        {
            var names = new List<string>();
            foreach (ConfigurationNode node in nodes)
                names.Add(node.Name);
            return names.ToArray();
        }
    }
}
