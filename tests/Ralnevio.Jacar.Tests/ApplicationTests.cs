/*
 * Runs a TestApplication with three stages and records which stage commands and finalizers run.
 * The expected log shows that Success and Warning let a stage go on, while NotApplicable ends the
 * run before the next BeforeStart command and before the Start stage. Only the stages reached are
 * finalized, after the commands, in stage order.
 */
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace Ralnevio.Jacar.Tests
{
    public class ApplicationTests
    {
        [Fact]
        public void Execute_RunsStageCommandsInOrder_StopsAtAFailedStage_AndFinalizesTheStagesReached()
        {
            var log = new List<string>();
            using (var app = new TestApplication("Configure", "BeforeStart", "Start"))
            {
                app.RegisterCommands = a =>
                {
                    a.RegisterStageCommand("Configure", s => { log.Add("mount"); return ApplicationCommandResult.Success; });
                    a.RegisterStageCommand("Configure", s => { log.Add("logging"); return ApplicationCommandResult.Warning; });
                    a.RegisterStageCommand("BeforeStart", s => { log.Add("companies"); return ApplicationCommandResult.NotApplicable; });
                    a.RegisterStageCommand("BeforeStart", s => { log.Add("never"); return ApplicationCommandResult.Success; });
                    a.RegisterStageCommand("Start", s => { log.Add("start"); return ApplicationCommandResult.Success; });
                    foreach (string stage in new[] { "Configure", "BeforeStart", "Start" })
                        a.RegisterStageFinalizer(stage, () => log.Add("end " + stage));
                };

                // Execute names its thread, which can be done once per thread.
                var run = new Thread(app.Execute);
                run.Start();
                run.Join();
            }

            // "end Start" is absent because the Start stage was never reached.
            Assert.Equal(new[] { "mount", "logging", "companies", "end Configure", "end BeforeStart" }, log);
        }
    }
}
