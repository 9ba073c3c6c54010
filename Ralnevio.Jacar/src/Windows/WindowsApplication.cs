using System;
using System.Threading;
using System.Windows.Forms;
using Ralnevio.Interfaces.TracerInterfaces;
using Ralnevio.Jacar.Locality;
using Ralnevio.Jacar.ServiceModel;

namespace Ralnevio.Jacar.Windows
{
	/// <summary>
	/// Base for a desktop (Windows-UI) program built on Jacar; the desktop counterpart of
	/// WindowsServiceApplication. Its signature is read from the configuration, as for a service
	/// host. It registers a locality service under which every control gets its own service scope
	/// (LocalityControl; forms get LocalityForm, which falls back to the application's services),
	/// and runs the stages Configure, Create, Load, Ready, Start (starts the runtime services),
	/// Run (the message loop of <see cref="CreateMainForm"/>), Stop (stops them) and Exit.
	/// Subclasses mount "/application" (with its "signature") in an early stage.
	/// </summary>
	public abstract class WindowsApplication : Application
	{
		protected const string ApplicationConfig = "/application";

		private Form _mainForm;

		protected WindowsApplication()
			: base()
		{
		}

		#region Initialization

		protected override void InitializeLifetimeServices()
		{
			base.InitializeLifetimeServices();
			InitializeLocality();
		}

		private void InitializeLocality()
		{
			global::Ralnevio.Jacar.Locality.LocalityService localities = new global::Ralnevio.Jacar.Locality.LocalityService();
			Services.Add(new ServiceName(typeof(ILocalityService), "LocalityService"), localities);
			Services.Add(new ServiceName(typeof(IRuntimeService), "LocalityService.Runtime"), localities);

			// A form is looked up before its base class Control, so forms end the parent chain.
			localities.RegisterLocalityType(typeof(Control), typeof(LocalityControl));
			localities.RegisterLocalityType(typeof(Form), typeof(LocalityForm));
		}

		#endregion

		#region Stages

		protected enum WindowsApplicationStages
		{
			Configure,
			Create,
			Load,
			Ready,
			Start,
			Run,
			Stop,
			Exit,
		}

		protected override void OnConfigureStages(ApplicationStageCollection stages)
		{
			foreach (string name in Enum.GetNames(typeof(WindowsApplicationStages)))
				stages.Add(name);
		}

		protected override void OnRegisterCommands()
		{
			base.OnRegisterCommands();
			RegisterStageCommand(WindowsApplicationStages.Start.ToString(), new ApplicationStageCommand(StartServicesCommand));
			RegisterStageCommand(WindowsApplicationStages.Run.ToString(), new ApplicationStageCommand(RunCommand));
			RegisterStageCommand(WindowsApplicationStages.Stop.ToString(), new ApplicationStageCommand(StopServicesCommand));
		}

		protected override void OnStageExecuting(ApplicationStage stage)
		{
			base.OnStageExecuting(stage);
			Trace(TracerEventKind.Debug, "Stage begin: " + stage.Name);
		}

		protected override void OnStageExecuted(ApplicationStage stage, ApplicationCommandResult result)
		{
			base.OnStageExecuted(stage, result);
			Trace(TracerEventKind.Debug, "Stage end: " + stage.Name + " result: " + result.ToString());
		}

		private ApplicationCommandResult StartServicesCommand(ApplicationStage stage)
		{
			Trace(TracerEventKind.Information, LS.LoadingServices);
			try
			{
				return Services.Start() ? ApplicationCommandResult.Succeded : ApplicationCommandResult.Failed;
			}
			catch (Exception exc)
			{
				Trace(TracerEventKind.Error, "Starting services failed: " + exc);
				return ApplicationCommandResult.Failed;
			}
		}

		/// <summary>
		/// Blocks until the main form closes, like the service host's Start stage blocks while the
		/// service runs. Exceptions escaping an event handler go to <see cref="OnThreadException"/>
		/// and the loop goes on.
		/// </summary>
		private ApplicationCommandResult RunCommand(ApplicationStage stage)
		{
			Trace(TracerEventKind.Information, LS.StartingApplication);

			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.ThreadException += new ThreadExceptionEventHandler(ThreadException);
			try
			{
				_mainForm = CreateMainForm();
				if (_mainForm == null)
					return ApplicationCommandResult.Failed;

				System.Windows.Forms.Application.Run(_mainForm);
			}
			finally
			{
				System.Windows.Forms.Application.ThreadException -= new ThreadExceptionEventHandler(ThreadException);
				_mainForm = null;
			}
			return ApplicationCommandResult.Succeded;
		}

		private ApplicationCommandResult StopServicesCommand(ApplicationStage stage)
		{
			try
			{
				return Services.Stop() ? ApplicationCommandResult.Succeded : ApplicationCommandResult.Warning;
			}
			catch (Exception exc)
			{
				Trace(TracerEventKind.Error, "Stopping services failed: " + exc);
				return ApplicationCommandResult.Warning;
			}
		}

		private void ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			Trace(TracerEventKind.Error, LS.ExceptionInMessageLoop + ": " + e.Exception);
			OnThreadException(e.Exception);
		}

		/// <summary>
		/// Called for an exception that escaped an event handler of the message loop; shows it by
		/// default.
		/// </summary>
		protected virtual void OnThreadException(Exception exception)
		{
			MessageBox.Show(_mainForm, exception.Message, LS.ExceptionInMessageLoop, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void Trace(TracerEventKind kind, string message)
		{
			if (Tracer != null)
				Tracer.Trace(this, kind, message);
		}

		#endregion

		#region Main form

		/// <summary>
		/// The window the Run stage shows; the program ends when it closes.
		/// </summary>
		protected abstract Form CreateMainForm();

		/// <summary>
		/// The form of the running message loop; null outside the Run stage.
		/// </summary>
		public Form MainForm
		{
			get { return _mainForm; }
		}

		#endregion

		#region Signature and services

		/// <summary>
		/// The value of /application/signature, e.g. "Ralnevio.Triceps"; null when it is not configured.
		/// </summary>
		public static string Signature
		{
			get { return (string)Configuration.GetValue(ApplicationConfig + "/signature"); }
		}

		/// <summary>
		/// The registered <see cref="ILocalityService"/>; null when none is registered.
		/// </summary>
		public static ILocalityService LocalityService
		{
			get { return Services == null ? null : (ILocalityService)Services.GetService(typeof(ILocalityService)); }
		}

		public static new WindowsApplication Instance
		{
			get { return Application.Instance as WindowsApplication; }
		}

		#endregion
	}
}
