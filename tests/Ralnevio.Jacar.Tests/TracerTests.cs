/*
 * Tests the tracer and the logging service. TracerService is checked against an in-memory NLog
 * target and against handlers on its UserEvent and ErrorEvent. The LoggingService tests point the
 * service at an empty temporary folder with SetParameter before calling Start. They then trace
 * from a named thread through Application.Tracer, or write files directly, and read back which
 * files exist, what lines they hold and how a full file is rolled over. NLog's configuration is
 * global, so the test that sets it must restore it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NLog;
using NLog.Config;
using NLog.Targets;
using Ralnevio.Interfaces.TracerInterfaces;
using Ralnevio.Jacar.Tracer;
using Xunit;

namespace Ralnevio.Jacar.Tests
{
    public class TracerTests
    {
        // The NLog level of each kind; the kinds marked true also raise UserEvent (what LoggingService writes).
        private static readonly Dictionary<TracerEventKind, Tuple<string, bool>> Routes = new Dictionary<TracerEventKind, Tuple<string, bool>>
        {
            { TracerEventKind.Info, Tuple.Create("Info", true) },
            { TracerEventKind.Information, Tuple.Create("Info", true) },
            { TracerEventKind.Process, Tuple.Create("Info", true) },
            { TracerEventKind.Management, Tuple.Create("Info", true) },
            { TracerEventKind.FullInfo, Tuple.Create("Info", true) },
            { TracerEventKind.Success, Tuple.Create("Info", true) },
            { TracerEventKind.Warning, Tuple.Create("Warn", true) },
            { TracerEventKind.Error, Tuple.Create("Error", true) },
            { TracerEventKind.Journal, Tuple.Create("Info", false) },
            { TracerEventKind.Notify, Tuple.Create("Info", false) },
            { TracerEventKind.Tracking, Tuple.Create("Trace", false) },
            { TracerEventKind.Debug, Tuple.Create("Debug", false) },
            { TracerEventKind.Entry, Tuple.Create("Debug", false) },
            { TracerEventKind.FineDebug, Tuple.Create("Debug", false) },
            { TracerEventKind.CallerPropertyInfo, Tuple.Create("Debug", false) },
        };

        [Fact]
        public void TracerService_LogsEveryKindToNLog_AndRaisesUserEventForTheOperatorKinds()
        {
            // The layout joins level, logger name and message with pipes, so each captured entry
            // can be compared as a plain string such as "Warn|Tracer|TracerTests > line Warning".
            var memory = new MemoryTarget { Layout = "${level}|${logger}|${message}" };
            var config = new LoggingConfiguration();
            // A rule for all levels captures Trace through Fatal, so even Tracking, which logs at
            // Trace, reaches the memory target.
            config.AddRuleForAllLevels(memory);
            // LogManager.Configuration is process-wide, which is why the finally block clears it
            // so other tests do not write into this target.
            LogManager.Configuration = config;
            try
            {
                // The constructor is expected to log its second argument at Info under a logger
                // named by its first, giving the first expected line "Info|Tracer|started".
                var tracer = new TracerService("Tracer", "started");
                var raised = new List<TracerEventKind>();
                tracer.UserEvent += (s, e) => raised.Add(e.Kind);

                // Enum.GetValues returns the kinds in a fixed order, and the expected list below
                // is built in that same order, so the two logs line up entry by entry.
                foreach (TracerEventKind kind in Enum.GetValues(typeof(TracerEventKind)))
                    tracer.Trace(this, kind, "line " + kind);

                var expected = new List<string> { "Info|Tracer|started" };
                foreach (TracerEventKind kind in Enum.GetValues(typeof(TracerEventKind)))
                    if (kind != TracerEventKind.None)   // None is neither logged nor raised
                        expected.Add(Routes[kind].Item1 + "|Tracer|TracerTests > line " + kind);
                Assert.Equal(expected, memory.Logs);
                // Both sides are sorted before comparing, so only the set of raised kinds and how
                // often each was raised matter, not the order in which they were raised or listed.
                Assert.Equal(Routes.Where(r => r.Value.Item2).Select(r => r.Key).OrderBy(k => k), raised.OrderBy(k => k));
            }
            finally
            {
                LogManager.Configuration = null;
            }
        }

        [Fact]
        public void TracerService_HandsTheTraceTagToTheHandlers()
        {
            var tracer = new TracerService("Tracer", "started");
            var tag = new object();
            object seen = null;
            // The Error kind is expected to raise ErrorEvent, with the fourth Trace argument
            // handed on as Tag; Assert.Same checks it is the same instance.
            tracer.ErrorEvent += (s, e) => seen = e.Tag;

            tracer.Trace(this, TracerEventKind.Error, "failed", tag);

            Assert.Same(tag, seen);
        }

        [Fact]
        public void LoggingService_WritesTheOperatorLinesToPerThreadFiles()
        {
            // The worker thread traces through Application.Tracer, which the test expects to be
            // set up within the TestApplication scope. TempFolder gives the service an empty
            // directory, removed on dispose.
            using (var temp = new TempFolder())
            using (new TestApplication())
            {
                var logging = new LoggingService();
                // Parameters go in before Start; "path" chooses the folder where files such as
                // Replicator.log are created.
                logging.SetParameter("path", temp.Path);
                logging.Start();

                var worker = new Thread(() =>
                {
                    Application.Tracer.Trace(this, TracerEventKind.Information, "Stage begin: Start");
                    Application.Tracer.Trace(this, TracerEventKind.Process, "Replication started");
                    Application.Tracer.Trace(this, TracerEventKind.Management, "Moved 3 item(s)");
                    Application.Tracer.Trace(this, TracerEventKind.Error, "Connection refused");
                    Application.Tracer.Trace(this, TracerEventKind.Debug, "Check command.");
                });
                // The thread's name becomes the base file name, so these traces land in
                // Replicator.log and its suffixed siblings.
                worker.Name = "Replicator";
                worker.Start();
                // Join makes sure every write has finished before the files are read.
                worker.Join();

                string[] all = File.ReadAllLines(temp.File("Replicator.log"));
                // Four of the five traces reach the main file: Information, Process, Management
                // and Error, but not Debug. Management, Process and Error each also get one line
                // in a file with the suffix _m, _p or _e.
                Assert.Equal(4, all.Length);
                // Only the tail of the line is checked: kind name, " -- ", the sender's full type
                // name, " -- ", message.
                Assert.EndsWith("Information -- " + GetType().FullName + " -- Stage begin: Start", all[0]);
                Assert.EndsWith("Moved 3 item(s)", File.ReadAllLines(temp.File("Replicator_m.log")).Single());
                Assert.EndsWith("Replication started", File.ReadAllLines(temp.File("Replicator_p.log")).Single());
                Assert.EndsWith("Connection refused", File.ReadAllLines(temp.File("Replicator_e.log")).Single());
                Assert.False(File.Exists(temp.File("Replicator_d.log")));
            }
        }

        [Fact]
        public void LoggingService_WriteLogFileReplacesALongerContent()
        {
            using (var temp = new TempFolder())
            using (new TestApplication())
            {
                var logging = new LoggingService();
                logging.SetParameter("path", temp.Path);
                logging.Start();

                logging.WriteLogFile("state.log", "a longer first message");
                // The second text is shorter, so leftover bytes from the first write would break
                // the exact comparison below.
                logging.WriteLogFile("state.log", "second");

                Assert.Equal("second", File.ReadAllText(temp.File("state.log")));
            }
        }

        [Fact]
        public void LoggingService_RollsAFileThatReachedItsSizeOverToOld()
        {
            using (var temp = new TempFolder())
            using (new TestApplication())
            {
                var logging = new LoggingService();
                logging.SetParameter("path", temp.Path);
                logging.SetParameter("size", "100");
                logging.Start();

                for (int line = 1; line <= 4; line++)
                    logging.WriteLineLogFile("Replicator.log", "line " + line + " " + new string('x', 30));

                Assert.True(new FileInfo(temp.File("Replicator.log")).Length < 100);
                Assert.StartsWith("line 4", File.ReadAllLines(temp.File("Replicator.log")).Single());
                // Only the first six characters, "line N", are compared.
                Assert.Equal(new[] { "line 1", "line 2", "line 3" }, File.ReadAllLines(temp.File("Replicator.log.old")).Select(l => l.Substring(0, 6)));
            }
        }
    }
}
