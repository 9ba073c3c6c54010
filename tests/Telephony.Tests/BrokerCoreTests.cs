/*
 * Tests three parts of the telephony broker core. ConfigManager reads config.xml beside the
 * TaBrokerCore assembly and raises ConfigurationChanged when the file's write time changes.
 * TickLongId issues increasing ulong ids, both from one thread and from many. TypedLog wraps an
 * ILog and stamps a fixed LogType category on each call. The lines a RecordingLog captures are
 * compared in the form level|category|message|args|exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TaBrokerCore;
using TaBrokerCore.Configuration;
using TaCommon.Operations;
using Xunit;

namespace Telephony.Tests
{
    public class BrokerCoreTests
    {
        private const string OfficeUuid = "3f2504e0-4f89-11d3-9a0c-0305e82c3301";

        /// <summary>
        /// Builds a one-company config; only the company name and the AMI port vary between calls.
        /// </summary>
        private static string ConfigXml(string companyName, int amiPort) =>
$@"<?xml version=""1.0"" encoding=""utf-8""?>
<Config>
  <Companies>
    <Company Name=""{companyName}"">
      <TrcSiteID>7</TrcSiteID>
      <TrcSecurityGroupID>2</TrcSecurityGroupID>
      <Offices>
        <Office UUID=""{OfficeUuid}"" Name=""Main office"" Password=""secret"" />
      </Offices>
      <Channels>
        <Channel ID=""1"" Number=""101"" />
        <Channel ID=""2"" Number=""102"" />
      </Channels>
      <SignalConfigPlan>piter1</SignalConfigPlan>
      <AsteriskAmiHost>127.0.0.1</AsteriskAmiHost>
      <AsteriskAmiPort>{amiPort}</AsteriskAmiPort>
      <AsteriskAmiLogin>broker</AsteriskAmiLogin>
      <AsteriskAmiPassword>amipass</AsteriskAmiPassword>
      <AsteriskChannelProtocol>SIP</AsteriskChannelProtocol>
      <OriginateContext>from-internal</OriginateContext>
      <SetFilenameMethod>GetFileNameWithoutExtension</SetFilenameMethod>
    </Company>
  </Companies>
</Config>
";

        [Fact]
        public void ConfigManager_LoadsConfigXmlBesideTheAssembly_AndRaisesConfigurationChangedWhenTheFileChanges()
        {
            Assert.Throws<ArgumentNullException>(() => new ConfigManager(null));

            // LoadConfiguration reads config.xml next to TaBrokerCore.dll.
            var path = Path.Combine(Path.GetDirectoryName(typeof(ConfigManager).Assembly.Location), "config.xml");
            // The file is written before the manager is created, and the finally block deletes it
            // so later runs do not pick it up.
            File.WriteAllText(path, ConfigXml("Acme", 5038));
            try
            {
                var log = new RecordingLog();
                var manager = new ConfigManager(log);
                var changed = new ManualResetEventSlim();
                // ConfigurationChanged is assigned as a delegate, not subscribed to; it only sets
                // the signal the test waits on.
                manager.ConfigurationChanged = () => changed.Set();

                var company = Assert.Single(manager.LoadConfiguration().Companies);
                Assert.Equal("Acme", company.Name);
                Assert.Equal(7, company.TrcSiteID);
                Assert.Equal(2, company.TrcSecurityGroupID);
                Assert.Equal("piter1", company.SignalConfigPlan);
                Assert.Equal("127.0.0.1", company.AsteriskAmiHost);
                Assert.Equal(5038, company.AsteriskAmiPort);
                Assert.Equal("broker", company.AsteriskAmiLogin);
                Assert.Equal("amipass", company.AsteriskAmiPassword);
                Assert.Equal("SIP", company.AsteriskChannelProtocol);
                Assert.Equal("from-internal", company.OriginateContext);
                Assert.Equal("GetFileNameWithoutExtension", company.SetFilenameMethod);
                var office = Assert.Single(company.Offices);
                Assert.Equal(new Guid(OfficeUuid), office.UUID);
                Assert.Equal("Main office", office.Name);
                Assert.Equal("secret", office.Password);
                Assert.Equal(new[] { "101", "102" }, company.Channels.Select(c => c.Number));
                // The manager logs the path it loaded at Info, with an empty category.
                Assert.Contains(log.Lines, l => l == "Info||log filePath: " + path + "||");

                // An unchanged file raises nothing.
                Assert.False(changed.Wait(TimeSpan.FromSeconds(11)));

                // The file is polled every 10 s; a new write time raises the event.
                var loadedWriteTime = File.GetLastWriteTime(path);
                // Only the port changes, from 5038 to 5039, so the reload below shows whether the
                // file was read again.
                File.WriteAllText(path, ConfigXml("Acme", 5039));
                if (File.GetLastWriteTime(path) == loadedWriteTime)
                    File.SetLastWriteTime(path, loadedWriteTime.AddSeconds(1)); // a file system with coarse times
                // 25 seconds covers more than two 10-second polls.
                Assert.True(changed.Wait(TimeSpan.FromSeconds(25)), "ConfigurationChanged was not raised");

                // The handler's job: load again, which gives the new values.
                var reloaded = Assert.Single(manager.LoadConfiguration().Companies);
                Assert.Equal(5039, reloaded.AsteriskAmiPort);
                // IsEqualTo tells the two configurations apart by the port alone, and a fresh
                // manager reading the same file compares equal to the reload.
                Assert.False(reloaded.IsEqualTo(company));
                Assert.True(reloaded.IsEqualTo(Assert.Single(new ConfigManager(log).LoadConfiguration().Companies)));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void TickLongId_IssuesIncreasingIds_AndLastIdReturnsTheLastOneWithoutAdvancing()
        {
            var ids = new TickLongId();
            // Before any NextId call, LastId is 0.
            Assert.Equal(0UL, ids.LastId());

            var issued = Enumerable.Range(0, 10000).Select(_ => ids.NextId()).ToList();
            for (var i = 1; i < issued.Count; i++)
                Assert.True(issued[i] > issued[i - 1], $"id {i} ({issued[i]}) is not above id {i - 1} ({issued[i - 1]})");
            Assert.Equal(issued.Last(), ids.LastId());
            // Calling LastId twice gives the same value, so it does not advance the counter.
            Assert.Equal(issued.Last(), ids.LastId());

            // From several threads at once the ids stay unique and above all earlier ones.
            var concurrent = new List<ulong>();
            // Eight threads draw 2000 ids each; each thread's ids must rise, and all 16000 must be
            // distinct and above the earlier batch.
            Parallel.For(0, 8, _ =>
            {
                var mine = Enumerable.Range(0, 2000).Select(__ => ids.NextId()).ToList();
                for (var i = 1; i < mine.Count; i++)
                    Assert.True(mine[i] > mine[i - 1]);
                // A List is not safe for concurrent writes, so the threads add their ids under a
                // lock.
                lock (concurrent) concurrent.AddRange(mine);
            });
            Assert.Equal(concurrent.Count, concurrent.Distinct().Count());
            Assert.True(concurrent.Min() > issued.Last());
            Assert.Equal(concurrent.Max(), ids.LastId());

            // A second instance runs on the same clock, so its first id is above ids issued earlier.
            Assert.True(new TickLongId().NextId() > issued.First());
        }

        [Fact]
        public void TypedLog_PassesItsCategoryThroughEveryCall()
        {
            var inner = new RecordingLog();
            var category = new LogType(LogTypes.AmiBroker, "Acme");
            // A LogType prints as its type name joined to its name by an underscore, and compares
            // equal by value.
            Assert.Equal("AmiBroker_Acme", category.ToString());
            Assert.Equal("Common", LogType.Common.ToString());
            Assert.Equal(new LogType(LogTypes.AmiBroker, "Acme"), category);

            var ex = Assert.Throws<ArgumentNullException>(() => new TypedLog(category, null));
            // The null check names the parameter logInner.
            Assert.Equal("logInner", ex.ParamName);

            ILog log = new TypedLog(category, inner);
            log.Info("one");
            log.Info("two {0}", 2);
            log.Debug("three");
            log.Warn("four");
            log.Error("five");
            // The exception's message becomes the last field of the line.
            log.Error("six", new InvalidOperationException("boom"));

            Assert.Equal(new[]
            {
                "Info|AmiBroker_Acme|one||",
                "Info|AmiBroker_Acme|two {0}|2|",
                "Debug|AmiBroker_Acme|three||",
                "Warn|AmiBroker_Acme|four||",
                "Error|AmiBroker_Acme|five||",
                "Error|AmiBroker_Acme|six||boom",
            }, inner.Lines);
            // The wrapped log receives the very category instance given to the constructor, not a
            // copy.
            Assert.All(inner.Categories, c => Assert.Same(category, c));

            // Another TypedLog on the same sink keeps its own category.
            new TypedLog(LogType.WebController, inner).Warn("seven");
            // The category comes from each TypedLog, not from the shared sink.
            Assert.Equal("Warn|WebController|seven||", inner.Lines.Last());
        }
    }
}
