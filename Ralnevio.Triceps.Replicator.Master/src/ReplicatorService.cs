/*
 * Runs the master replicator as a Windows service. In the Create stage it mounts configuration
 * from resource strings and XML files under the settings path, then loads and starts the logging
 * service. In the Ready stage it reads the /services tree into per-company replication settings.
 * ServiceStart passes those settings to a MasterReplicator running on a worker thread. Pause,
 * continue and stop are forwarded to the replicator, and stop waits for that thread to end.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using Elvezo.Threading;
using Ralnevio.Jacar;
using Ralnevio.Jacar.WindowsService;
using Ralnevio.Jacar.Tracer;
using Ralnevio.Interfaces.TracerInterfaces;
using Ralnevio.Jacar.ServiceModel;
using Ralnevio.Jacar.Configuration;
using Ralnevio.Triceps.Replicator.Core;
using System.Collections;
namespace Ralnevio.Triceps.Replicator.Master
{
	/// <summary>
	/// Parameterless signature used to hand MasterReplicator.Run to the worker ThreadEx.
	/// </summary>
	public delegate void ExecuteCallback();

	public class MasterReplicatorService : WindowsServiceApplication
	{
		/// <summary>
		/// This is the internal service name; the installer registers the service under
		/// ServicePublicName, which uses a different format.
		/// </summary>
		public override string ServiceName
		{
			get { return string.Format("Ralnevio.{0}.Replicator.Master", Ralnevio.Triceps.Core.CoreVersionInfo.Signature); }
		}

		public static string ServicePublicName
		{
			get { return string.Format("{0} Replication Service (Master)", Ralnevio.Triceps.Core.CoreVersionInfo.Signature); }
		}

		public static string DisplayPublicName
		{
			get { return string.Format("{0} Replication Service (Master)", Ralnevio.Triceps.Core.CoreVersionInfo.Signature); }
		}

		public static MasterReplicatorService Instance
		{
			// Casts the base class's current instance, so it only works when that instance is a
			// MasterReplicatorService.
			get { return (MasterReplicatorService)Ralnevio.Jacar.WindowsService.WindowsServiceApplication.Instance; }
		}

		private const string ServicesConfig = "/services";
        private const string ControlConfig = "/control";

		protected override void OnRegisterCommands()
		{
			base.OnRegisterCommands();

			// The three Create commands are registered in this order: mount configuration, load
			// the logging services, then start logging.
			base.RegisterStageCommand(WindowsServiceStages.Create.ToString(), new ApplicationStageCommand(CommandConfigure));
			base.RegisterStageCommand(WindowsServiceStages.Create.ToString(), new ApplicationStageCommand(CommandRegisterServices));
			base.RegisterStageCommand(WindowsServiceStages.Create.ToString(), new ApplicationStageCommand(CommandConfigureLogging));
			base.RegisterStageCommand(WindowsServiceStages.Ready.ToString(), new ApplicationStageCommand(CommandConfigureSlaveServices));
		}

        /// <summary>
        /// Set by CommandConfigureSlaveServices and passed as-is to MasterReplicator; it stays null
        /// if that command returns early.
        /// </summary>
        private CompanyReplicationInfo[] _companies;

        int _maxWaitTime = 300000; //max five minutes


		/// <summary>
		/// Reads every direct child of /services, matching names case-insensitively. The masterhost
		/// and max_wait_time nodes set fields, each node whose name starts with company becomes a
		/// CompanyReplicationInfo, and all other nodes are skipped.
		/// </summary>
		private ApplicationCommandResult CommandConfigureSlaveServices(ApplicationStage stage)
		{
            ConfigurationNode companiesNode = Application.Configuration[ServicesConfig];

            ArrayList companies = new ArrayList();
            ArrayList services = new ArrayList();

			foreach(ConfigurationNode companyNode in companiesNode.Nodes)
			{
				Application.Tracer.Trace(this, TracerEventKind.Debug, "DEBUG: companyNode " + companyNode.Name);

                if (companyNode.Name.ToLower() == "masterhost")
			    {
                    Application.Tracer.Trace(this, TracerEventKind.Debug, "DEBUG: _masterHost " + companyNode.Value);
                    _masterHost = companyNode.Value.ToString();
                    continue;
			    }
                if (companyNode.Name.ToLower() == "max_wait_time")
                {
                    Application.Tracer.Trace(this, TracerEventKind.Debug, "DEBUG: _maxWaitTime " + companyNode.Value);
                    // int.Parse throws on a non-numeric value, and nothing here catches it.
                    _maxWaitTime = int.Parse(companyNode.Value.ToString());
                    continue;
                }
                
                if (!companyNode.Name.ToLower().StartsWith("company")) continue;
				
                CompanyReplicationInfo company = new CompanyReplicationInfo();
				// The list is reused for each company; ToArray below copies it, so clearing it
				// does not affect companies already built.
				services.Clear();
				company.Name = companyNode.Value.ToString();

				foreach(ConfigurationNode serviceNode in companyNode.Nodes)
				{
                    Application.Tracer.Trace(this, TracerEventKind.Debug, "DEBUG: serviceNode " + serviceNode.Name);

					SlaveServiceInfo service = new SlaveServiceInfo(serviceNode);

                    Application.Tracer.Trace(this, TracerEventKind.Debug, "DEBUG: service.Enabled - " + service.Enabled);
                    Application.Tracer.Trace(this, TracerEventKind.Debug, "DEBUG: service.Distributor found - " + (service.Distributor != null));
                    Application.Tracer.Trace(this, TracerEventKind.Debug, "DEBUG: service.Connections.Length - " + service.Connections.Length);

                    // If several enabled services have a distributor, the last one seen wins; the
                    // same service can also be added to the list below.
                    if (service.Enabled && service.Distributor != null) company.Distributor = service;
                    if (service.Enabled && service.Connections.Length > 0) services.Add(service);
                }
				company.Services = (SlaveServiceInfo[])services.ToArray(typeof(SlaveServiceInfo));
                Application.Tracer.Trace(this, TracerEventKind.Debug, "DEBUG: init company finished. Services " +
                    company.Services.Length + "; distributor found - " + (company.Distributor != null));
                // One company without services or without a distributor aborts the whole scan with
                // NotApplicable, leaving _companies unassigned even when earlier companies were
                // valid.
                if (company.Services.Length == 0 || company.Distributor == null) return Ralnevio.Jacar.ApplicationCommandResult.NotApplicable;

				companies.Add(company);
			}

			_companies = (CompanyReplicationInfo[]) companies.ToArray(typeof(CompanyReplicationInfo));
			return ApplicationCommandResult.Success;
		}

		private MasterReplicator _replicator;
		private string _masterHost;
		protected override void ServiceStart(string[] args)
		{
			base.ServiceStart(args);
            // _masterHost is still null here if no masterhost node was read.
            _replicator = new MasterReplicator(ControlConfig, _companies, _masterHost, _maxWaitTime);
            _workerThread = new ThreadEx(string.Format("Ralnevio.{0}.Replicator.Master", Ralnevio.Triceps.Core.CoreVersionInfo.Signature),
                new ExecuteCallback(_replicator.Run));
            _workerThread.Start();
		}

		protected override void ServicePause()
		{
			base.ServicePause();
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
			// Stop only signals the replicator; Join blocks until Run returns on the worker
			// thread.
			_workerThread.Join();
		}


		private ApplicationCommandResult CommandConfigure(ApplicationStage stage)
		{
			Type type = typeof(MasterReplicatorService);
			// Application settings come from embedded resource strings keyed by the class name,
			// while storages.xml and control.xml supply the /services and /control trees.
			Application.Configuration.Mount("/application", new ResourceStringConfigProvider(typeof(MasterReplicatorService).Name, type, false));
			
			Application.Configuration.Mount(ServicesConfig, new XmlConfigProvider(Path.Combine(ServiceSettingsPath, "storages.xml")), 1000);
            Application.Configuration.Mount(ControlConfig, new XmlConfigProvider(Path.Combine(ServiceSettingsPath, "control.xml")), 1000);

			return Ralnevio.Jacar.ApplicationCommandResult.Success;
		}

		private void MountServices(Assembly assembly)
		{
			ServiceMetadataConfigProvider provider;
			// Only the exact value yes enables the provider variant that also receives
			// ServiceSettingsPath; surrounding spaces are ignored and the match is case-sensitive.
			string p = (string) Application.Configuration.GetValue("/application/cacheMetadata");
			if (p == null || p.Trim() != "yes")
				provider = new ServiceMetadataConfigProvider(assembly);
			else
				provider = new ServiceMetadataConfigProvider(assembly, ServiceSettingsPath);
			// Also mounted at /services, the same point storages.xml was mounted at in
			// CommandConfigure.
			Application.Configuration.Mount(ServicesConfig, provider);
		}

		private ApplicationCommandResult CommandRegisterServices(ApplicationStage stage)
		{
			MountServices(typeof(LoggingService).Assembly);
			// These entries are looked up in the metadata just mounted from the assembly that
			// defines LoggingService.
			Application.Services.LoadService(Ralnevio.Jacar.Application.Configuration["/services/LoggingService"]);

			// Load runtime part
			Application.Services.LoadService(Application.Configuration["/services/LoggingService.Runtime"]);
			
			return (Ralnevio.Jacar.ApplicationCommandResult.Success);
		}

		private ApplicationCommandResult CommandConfigureLogging(ApplicationStage stage)
		{
			LoggingService loggingService = (LoggingService)Application.Services.GetService(typeof(LoggingService));
			// Fails the stage if CommandRegisterServices did not make a LoggingService available.
			if (loggingService == null)
				return Ralnevio.Jacar.ApplicationCommandResult.Failed;

			loggingService.SetParameter("path", Path.Combine(ServiceSettingsPath, "logs"));
			// 1048576 is 1024 × 1024, passed as a string like the other parameter.
			loggingService.SetParameter("size", "1048576");
			loggingService.Start();

			return Ralnevio.Jacar.ApplicationCommandResult.Success;
		}

		ThreadEx _workerThread;

		public static void Main(string[] args)
		{
			try
			{
				// using disposes the service whether Execute returns or throws.
				using (MasterReplicatorService mrs = new MasterReplicatorService())
					mrs.Execute();
			}
			catch (Exception ex)
			{
				// Any failure is written to the Windows Application event log with
				// ServicePublicName as the source, including the message and stack trace, and is
				// then swallowed.
				EventLog log = new EventLog();
				log.Source = ServicePublicName;
				log.Log = "Application";
				log.WriteEntry("Exception occured in " + ServicePublicName
					+ "\r\n" + ex.Message + "\r\n" + ex.StackTrace, EventLogEntryType.Error);
			}
		}
	}
}
