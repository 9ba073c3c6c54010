using System;
using System.IO;
using Xunit;

// The Jacar Application is a process-wide singleton, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralnevio.Jacar.Tests
{
    /// <summary>
    /// A Jacar host for the tests: configuration, service manager and tracer, with the stages given.
    /// </summary>
    internal sealed class TestApplication : Application
    {
        private readonly string[] _stages;

        public TestApplication(params string[] stages)
        {
            _stages = stages;
        }

        /// <summary>
        /// Called when Execute registers the commands, after the stages are configured.
        /// </summary>
        public Action<TestApplication> RegisterCommands;

        protected override void OnConfigureStages(ApplicationStageCollection stages)
        {
            foreach (string name in _stages)
                stages.Add(name);
        }

        protected override void OnRegisterCommands()
        {
            base.OnRegisterCommands();
            RegisterCommands?.Invoke(this);
        }
    }

    internal sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "jacar-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        public string File(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        public void Dispose()
        {
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
