/*
 * Hosts SlaveReplicator as a Windows service. At load time three commands run in the order they
 * are registered: the first mounts the application configuration from resources, the second mounts
 * service metadata and loads the logging services, and the third configures and starts logging.
 * Starting the service runs SlaveReplicator.Run on a dedicated thread. Pause, continue and stop
 * forward to Pause, Resume and Stop, and stop also joins that thread. The installer reads its
 * names from the service class, so the installed service and the running application report the
 * same names.
 */
using System;
using System.ComponentModel;
using Elvezo;
using Ralnevio.Jacar;
using Ralnevio.Jacar.WindowsService;
using Elvezo.Threading;
using Ralnevio.Jacar.Tracer;
using System.Reflection;
using System.IO;

namespace Ralnevio.Triceps.Replicator.Slave
{
	/// <summary>
	/// RunInstaller lets installer tooling find this class; its names are read from
	/// SlaveReplicatorService so both sides agree.
	/// </summary>
	[RunInstaller(true)]
	public class ReplicatorServiceInstaller : WindowsServiceInstallerBase
	{
		protected override string DisplayName 
		{
			get
			{
				return SlaveReplicatorService.DisplayPublicName;
			}
		}
		protected override string ServiceName 
		{
			get
			{
				return SlaveReplicatorService.ServicePublicName; 
			}
		}
		protected override string Description 
		{
			get
			{
				return "Slave replication companion service, provides data to the Master Replicator Instance"; 
			}
		}

	}

	/// <summary>
	/// Matches the signature of SlaveReplicator.Run, so Run can serve as the thread's entry point.
	/// </summary>
	public delegate void ExecuteCallback();

	public class SlaveReplicatorService : WindowsServiceApplication
	{
		private const string GeneratorName = "Triceps";

		SlaveReplicator _replicator;
		ThreadEx _workerThread;

		protected override void OnRegisterCommands()
		{
			base.OnRegisterCommands();

			// Order matters here: MountServices reads /application/cacheMetadata mounted by the
			// first command, and logging needs the LoggingService loaded by the second.
			RegisterStageCommand(WindowsServiceStages.Load.ToString(), CommandConfigure);
			RegisterStageCommand(WindowsServiceStages.Load.ToString(), CommandRegisterServices);
			RegisterStageCommand(WindowsServiceStages.Load.ToString(), CommandConfigureLogging);
		}
		protected override void ServiceStart(string[] args)
		{
			base.ServiceStart(args);

			_replicator = new SlaveReplicator();

			// The thread name equals ServiceName, and a new replicator is created on each start.
			_workerThread = new ThreadEx(String.Format("Ralnevio.{0}.Replicator.Slave", GeneratorName), new Ralnevio.Triceps.Replicator.Slave.ExecuteCallback(_replicator.Run));
			_workerThread.Priority = System.Threading.ThreadPriority.Highest;
			_workerThread.Start();
		}

		protected override void ServicePause()
		{
			base.ServicePause();
			// Only sets a flag; the worker keeps waking every poll interval but accepts no
			// connections.
			_replicator.Pause();
		}

		protected override void ServiceContinue()
		{
			base.ServiceContinue();
			_replicator.Resume();
		}

		protected override void ServiceStop()
		{
			base.ServiceStop();
			_replicator.Stop();
			// Waits for Run to return, including any command in progress and the listener shutdown
			// in its finally block.
			_workerThread.Join();
		}

		private ApplicationCommandResult CommandConfigure(ApplicationStage stage)
		{
			Type _settings = typeof(SlaveReplicatorService);
			Application.Configuration.Mount("/application",
				new Ralnevio.Jacar.Configuration.ResourceStringConfigProvider(_settings.Name, _settings, false));

			return ApplicationCommandResult.Success;
		}

		private void MountServices(Assembly assembly)
		{
			Ralnevio.Jacar.ServiceModel.ServiceMetadataConfigProvider _configProvider;

			string _cacheMeta = Application.Configuration.GetValue("/application/cacheMetadata") as string;
			// Cached metadata is used only when the value is exactly yes after trimming, and in
			// that case the provider also receives ServiceSettingsPath.
			if (_cacheMeta != null && _cacheMeta.Trim() == "yes")
				_configProvider = new Ralnevio.Jacar.ServiceModel.ServiceMetadataConfigProvider(assembly, ServiceSettingsPath);
			else
				_configProvider = new Ralnevio.Jacar.ServiceModel.ServiceMetadataConfigProvider(assembly);

			Ralnevio.Jacar.Application.Configuration.Mount("/services", _configProvider);
		}

		private ApplicationCommandResult CommandRegisterServices(ApplicationStage stage)
		{
			MountServices(typeof(LoggingService).Assembly);

			// Both entries are read from /services, which MountServices has just mounted.
			Application.Services.LoadService(Ralnevio.Jacar.Application.Configuration["/services/LoggingService"]);

			Application.Services.LoadService(Ralnevio.Jacar.Application.Configuration["/services/LoggingService.Runtime"]);

			return ApplicationCommandResult.Success;
		}

		private ApplicationCommandResult CommandConfigureLogging(ApplicationStage stage)
		{
			LoggingService LoggingServiceDescriptor = Application.Services.GetService(typeof(LoggingService)) as LoggingService;

			// If LoggingService was not loaded, this command returns Error.
			if (LoggingServiceDescriptor == null)
				return ApplicationCommandResult.Error;

			LoggingServiceDescriptor.SetParameter("path", Path.Combine(this.ServiceSettingsPath, "logs"));
			// Both parameters are set before Start; the size is passed as the string 1048576.
			LoggingServiceDescriptor.SetParameter("size", "1048576");

			LoggingServiceDescriptor.Start();

			return ApplicationCommandResult.Success;
		}

		/// <summary>
		/// Specifies well-defined service name
		/// </summary>
		public override string ServiceName
		{
			get
			{
				return String.Format("Ralnevio.{0}.Replicator.Slave", GeneratorName);
			}
		}

		/// <summary>
		/// Specifies well-defined service name that suitable to show in the control panel
		/// </summary>
		public static string ServicePublicName
		{
			get
			{
				return String.Format("{0} Replication Service (Slave)", GeneratorName);
			}
		}

		/// <summary>
		/// Specifies well-defined service name that suitable to show in the control panel
		/// </summary>
		public static string DisplayPublicName
		{
			get
			{
				return String.Format("{0} Replication Service (Slave)", GeneratorName);
			}
		}

		/// <summary>
		/// Specifies service unique instance
		/// </summary>
		public static new SlaveReplicatorService Instance
		{
			get
			{
				// Casts the base class singleton, so the cast only succeeds while the running
				// application is this service.
				return (SlaveReplicatorService)WindowsServiceApplication.Instance;
			}
		}

		/// <summary>
		/// Just simply call the Execute method
		/// </summary>
		public static void Main(string[] args)
		{
			try
			{
				using (SlaveReplicatorService service = new SlaveReplicatorService())
				{
					service.Execute();
				}
			}
			catch (Exception e)
			{
				// Anything that escapes Execute is written to the Windows Application event log
				// under the public service name, which does not depend on the logging this service
				// set up.
				System.Diagnostics.EventLog eventLog = new System.Diagnostics.EventLog();
				eventLog.Source = SlaveReplicatorService.ServicePublicName;
				eventLog.Log = "Application";

				eventLog.WriteEntry(
					"Exception occured in " + SlaveReplicatorService.ServicePublicName + "\r\n" +
					e.Message + "\r\n" +
					e.StackTrace, System.Diagnostics.EventLogEntryType.Error);

			}
		}

	}
}
