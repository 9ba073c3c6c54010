/*
 * Runs an Application as a Windows service. The stages are the WindowsServiceStages names in
 * declaration order, each traced as it begins and ends. The Start stage command starts the
 * application's services, blocks in ServiceBase.Run while the service is running, then stops the
 * services. A start or stop failure is written to the Windows event log and the stage reports
 * Failed. Control requests from the Service Control Manager reach the virtual Service* methods
 * through the WindowsService wrapper built in the constructor.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using Ralnevio.Interfaces.TracerInterfaces;

namespace Ralnevio.Jacar.WindowsService
{
    public abstract class WindowsServiceApplication : Application
    {
        #region Members

        private WindowsService _service;
        public EventLog _eventLog;

        #endregion

        #region Constants

        protected const string ApplicationConfig = "/application";
        protected const string MachineConfig = "/machine";

        #endregion

        #region Constructors

        /// <summary>
        /// ServiceName is abstract and is read here, before a subclass constructor body runs, so
        /// overrides must not depend on fields that constructor sets.
        /// </summary>
        public WindowsServiceApplication()
            : base()
        {
            _service = new WindowsService( this );
            _service.ServiceName = ServiceName;
            // Lets the Service Control Manager send pause and continue requests, which end in
            // ServicePause and ServiceContinue.
            _service.CanPauseAndContinue = true;
        }

        #endregion

        #region Overrides

        protected override void OnConfigureStages( ApplicationStageCollection stages )
        {
            // Enum.GetNames returns names in declaration order, so stages run in the order the
            // enum is declared.
            foreach( string name in Enum.GetNames( typeof( WindowsServiceStages ) ) )
                stages.Add( name );
        }

        protected override void OnStageExecuting( ApplicationStage stage )
        {
            base.OnStageExecuting( stage );
            Tracer.Trace( this, TracerEventKind.Information, "Stage begin: " + stage.Name );
        }

        protected override void OnStageExecuted( ApplicationStage stage, ApplicationCommandResult result )
        {
            base.OnStageExecuted( stage, result );
            Tracer.Trace( this, TracerEventKind.Information, "Stage end: " + stage.Name + " result: " + result.ToString() );
        }

        protected override void OnRegisterCommands()
        {
            base.OnRegisterCommands();
            // Start is the only stage given a command here.
            RegisterStageCommand( WindowsServiceStages.Start.ToString(), new ApplicationStageCommand( StartServiceCommand ) );
        }

        private ApplicationCommandResult StartServiceCommand( ApplicationStage stage )
        {
            Tracer.Trace( this, TracerEventKind.Information, "Starting services..." );
            try
            {
                Services.Start();
            }
            catch( Exception exc )
            {
                // When starting fails, the error goes to the event log and ServiceBase.Run is
                // never reached, so the process does not register as a running service.
                EventLog.WriteEntry( String.Format( "Starting services failed\r\nException: {0}\r\nMessage: {1}\r\nStack trace: {2}\r\n", exc.GetType(), exc.Message, exc.StackTrace ), EventLogEntryType.Error );
                return ApplicationCommandResult.Failed;
            }

            Tracer.Trace( this, TracerEventKind.Information, "Starting windows service" );
            // Blocks until the Service Control Manager stops the service; Services.Stop runs only
            // after this returns.
            ServiceBase.Run( _service );
            Tracer.Trace( this, TracerEventKind.Information, "Windows service stopped" );

            Tracer.Trace( this, TracerEventKind.Information, "Stopped services..." );
            try
            {
                Services.Stop();
            }
            catch( Exception exc )
            {
                EventLog.WriteEntry( String.Format( "Stopping services failed\r\nException: {0}\r\nMessage: {1}\r\nStack trace: {2}\r\n", exc.GetType(), exc.Message, exc.StackTrace ), EventLogEntryType.Error );
                return ApplicationCommandResult.Failed;
            }

            return ApplicationCommandResult.Succeded;
        }

        #endregion

        #region Protected signature information

        public string ServiceSettingsPath
        {
            get
            {
                string specialPath = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData );
                // Dots in the signature become folder levels: "a.b.c" gives the ApplicationData
                // folder + "\a\b\c". The folder is created on each read if it is missing.
                string path = Path.Combine( specialPath, GetSignature().Replace( '.', '\\' ) );

                if( !Directory.Exists( path ) )
                    Directory.CreateDirectory( path );

                return path;
            }
        }

        #endregion

        #region Signature
        /// <summary>
        /// Reads the configuration directly, while the instance GetSignature can be overridden;
        /// ServiceSettingsPath uses the overridable one.
        /// </summary>
        public static string Signature
        {
            get
            {
                return (string) Configuration.GetValue( ApplicationConfig + "/signature" );
            }
        }

        public virtual string GetSignature()
        {
            return (string) Configuration.GetValue( ApplicationConfig + "/signature" );
        }

        #endregion

        #region Service stage methods

        protected internal virtual void ServiceStart( string[] args )
        {
            // Names the service thread so log output from it goes to a file named after the
            // service. Under mono-service OnStart runs on the thread Execute already named, and a
            // thread's name can be set only once.
            if( Thread.CurrentThread.Name == null )
                Thread.CurrentThread.Name = ServiceName;
            Tracer.Trace( this, TracerEventKind.Information, "SRV: Start" ); 
        }

        protected internal virtual void ServiceStop()
        {
            Tracer.Trace( this, TracerEventKind.Information, "SRV: Stop" );
        }

        protected internal virtual void ServiceContinue()
        {
            Tracer.Trace( this, TracerEventKind.Information, "SRV: Continue" );
        }

        protected internal virtual void ServicePause()
        {
            Tracer.Trace( this, TracerEventKind.Information, "SRV: Pause" );
        }

        protected internal virtual void ServicePauseEvent()
        {
            Tracer.Trace( this, TracerEventKind.Information, "SRV: PauseEvent" );
        }

        protected internal virtual void ServiceShutdown()
        {
            Tracer.Trace( this, TracerEventKind.Information, "SRV: Shutdown" );
        }

        protected internal virtual void ServiceCustomCommand( int command )
        {
            Tracer.Trace( this, TracerEventKind.Information, "SRV: Command: " + command.ToString() );
        }

        #endregion

        #region EventLog

        public EventLog EventLog
        {
            get
            {
                // Created on first use with the service name as its source and written to the
                // "Application" log.
                if( _eventLog == null )
                {
                    _eventLog = new EventLog();
                    _eventLog.Source = ServiceName;
                    _eventLog.Log = "Application";
                }

                return _eventLog;
            }
        }

        #endregion

        #region Properties

        public static new WindowsServiceApplication Instance
        {
            get
            {
                // The cast throws InvalidCastException if the current application is not a
                // WindowsServiceApplication.
                return (WindowsServiceApplication) Application.Instance;
            }
        }

        #endregion

        #region WindowsServiceStages

        /// <summary>
        /// Declaration order defines the stage order registered in OnConfigureStages.
        /// </summary>
        protected enum WindowsServiceStages
        {
            Configure,
            Create,
            Load,
            Ready,
            BeforeStart,
            Start,
            AfterStart,
            BeforeStop,
            Stop,
            AfterStop,
            Exit,
        }

        #endregion

        #region Abstract members

        /// <summary>
        /// Used as the ServiceBase name, the event log source and the service thread's name.
        /// </summary>
        public abstract string ServiceName
        {
            get;
        }

        #endregion
    }
}
