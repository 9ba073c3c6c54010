/*
 * Adapts ServiceBase to WindowsServiceApplication. Each Service Control Manager callback runs the
 * base handler and then the matching application method, except the power event, where the
 * application is told first. The event log is the one the application owns.
 */
using System.Diagnostics;
using System.ServiceProcess;

namespace Ralnevio.Jacar.WindowsService
{
    internal class WindowsService : ServiceBase
    {
        #region Members

        private WindowsServiceApplication _application;

        #endregion

        #region Constructors

        public WindowsService(WindowsServiceApplication application)
        {
            _application = application;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Callers reading this property get the application's lazily created log, whose source is
        /// the service name.
        /// </summary>
        public override EventLog EventLog
        {
            get
            {
                return _application.EventLog;
            }
        }

        #endregion

        #region Overrides

        protected override void OnStart(string[] args)
        {
            base.OnStart(args);
            _application.ServiceStart(args);
        }

        protected override void OnStop()
        {
            base.OnStop();
            _application.ServiceStop();
        }

        protected override void OnContinue()
        {
            base.OnContinue();
            _application.ServiceContinue();
        }

        protected override void OnPause()
        {
            base.OnPause();
            _application.ServicePause();
        }

        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            _application.ServicePauseEvent();
            // The base handler's return value is what is reported back for the power event.
            return base.OnPowerEvent(powerStatus);
        }

        protected override void OnShutdown()
        {
            base.OnShutdown();
            _application.ServiceShutdown();
        }

        protected override void OnCustomCommand(int command)
        {
            base.OnCustomCommand(command);
            _application.ServiceCustomCommand(command);
        }
        
        #endregion
    }
}
