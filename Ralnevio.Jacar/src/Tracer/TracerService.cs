/*
 * Routes trace messages to an NLog logger and to the debug output, and raises C# events chosen by
 * kind. Every Trace overload funnels into InnerTrace, which picks the log level and the events
 * from the TracerEventKind and hands each raised event one TracerEventArgs built from sender,
 * kind, message and tag.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.Drawing;

using NLog;

using Ralnevio.Interfaces.TracerInterfaces;
using Ralnevio.Jacar.ServiceModel;

#endregion

namespace Ralnevio.Jacar.Tracer
{
	/// <summary>
	/// The metadata provider passes this type and false to the singleton factory, so the instance
	/// is created eagerly, through the parameterless constructor, when the factory itself is built.
	/// </summary>
	[Service(typeof(ITracerService), "TracerService")]
	[ServiceFactory(typeof(SingletonServiceFactory), false)]
	public class TracerService : ITracerService
	{
		#region Private Constraints

		private readonly Logger _logger;

		#endregion

		#region Public Constructors

		public TracerService() : this("Triceps", "Start Ralnevio.Triceps Application") { }

		public TracerService(string appName, string firstMessage)
		{
			_logger = LogManager.GetLogger(appName);
			// The first message goes only to the logger at Info level, with no debug output and no
			// event.
			_logger.Info(firstMessage);
		}

		#endregion

        #region Events

        public event TracerEventHandler InfoEvent;
        public event TracerEventHandler WarningEvent;
        public event TracerEventHandler ErrorEvent;
        public event TracerEventHandler JournalEvent;
        public event TracerEventHandler TrackingEvent;
        public event TracerEventHandler NotifyEvent;
        public event TracerEventHandler UserEvent;

        #endregion

        #region Public Methods

        /// <summary>
        /// Without a kind the message is traced as Info, so it is logged, printed, and raises both
        /// InfoEvent and UserEvent.
        /// </summary>
        public void Trace (object sender, string message)
        {
            InnerTrace(sender, TracerEventKind.Info, message, null, null);
        }

        public void Trace (object sender, TracerEventKind kind, string message)
        {
            InnerTrace(sender, kind, message, null, null);
        }

        /// <summary>
        /// The tag travels only inside the event arguments; it is never written to the log or the
        /// debug output.
        /// </summary>
        public void Trace(object sender, TracerEventKind kind, string message, object tag)
        {
            InnerTrace(sender, kind, message, tag, null);
        }

        public void Trace (object sender, TracerEventKind kind, string message, object tag, Color color)
        {
            InnerTrace(sender, kind, message, tag, color);
        }

        #endregion

		#region Private Methods

		private void InnerTrace (object sender, TracerEventKind kind, string message, object tag, Color? color)
		{
			TracerEventArgs e = new TracerEventArgs(sender, kind, message, tag);

			// Only Info (with the service and process kinds routed to it), Warning and Error also
			// raise UserEvent. Debug and the detail kinds routed to it raise no event, and None is
			// neither logged nor raised.
			switch (kind)
			{
				case TracerEventKind.Info:
				case TracerEventKind.Information:
				case TracerEventKind.Process:
				case TracerEventKind.Management:
				case TracerEventKind.FullInfo:
				case TracerEventKind.Success:
					// The logged text is the sender's type name, then " > ", then the message; a
					// string sender with message "ok" gives "String > ok".
					_logger.Info(GetSender(sender) + " > " + message);
					PrintDebug(sender, "Info", message);
					OnInfoEvent(sender, e);
					// The kind-specific event fires before UserEvent, so a handler on both sees
					// the same call twice.
					OnUserEvent(sender, e);
					break;

				case TracerEventKind.Warning:
					_logger.Warn(GetSender(sender) + " > " + message);
					PrintDebug(sender, "Warning", message);
					OnWarningEvent(sender, e);
					OnUserEvent(sender, e);
					break;

				case TracerEventKind.Error:
					_logger.Error(GetSender(sender) + " > " + message);
					PrintDebug(sender, "Error", message);
					OnErrorEvent(sender, e);
					OnUserEvent(sender, e);
					break;

				case TracerEventKind.Journal:
					_logger.Info(GetSender(sender) + " > " + message);
					PrintDebug(sender, "Journal", message);
					OnJournalEvent(sender, e);
					break;

				case TracerEventKind.Tracking:
					_logger.Trace(GetSender(sender) + " > " + message);
					PrintDebug(sender, "Tracking", message);
					OnTrackingEvent(sender, e);
					break;

				case TracerEventKind.Notify:
					_logger.Info(GetSender(sender) + " > " + message);
					PrintDebug(sender, "Notify", message);
					OnNotifyEvent(sender, e);
					break;

				case TracerEventKind.Debug:
				case TracerEventKind.Entry:
				case TracerEventKind.FineDebug:
				case TracerEventKind.CallerPropertyInfo:
					_logger.Debug(GetSender(sender) + " > " + message);
					PrintDebug(sender, "Debug", message);
					break;
			}
		}

		/// <summary>
		/// Each raiser calls subscribers synchronously on the tracing thread, so an exception from
		/// a handler propagates back out of Trace.
		/// </summary>
		protected virtual void OnUserEvent (object sender, TracerEventArgs e)
		{
			if (UserEvent != null)
				UserEvent(sender, e);
		}

		protected virtual void OnErrorEvent (object sender, TracerEventArgs e)
		{
			if (ErrorEvent != null)
				ErrorEvent(sender, e);
		}

		protected virtual void OnWarningEvent (object sender, TracerEventArgs e)
		{
			if (WarningEvent != null)
				WarningEvent(sender, e);
		}

		protected virtual void OnInfoEvent (object sender, TracerEventArgs e)
		{
			if (InfoEvent != null)
				InfoEvent(sender, e);
		}

		protected virtual void OnJournalEvent (object sender, TracerEventArgs e)
		{
			if (JournalEvent != null)
				JournalEvent(sender, e);
		}

		protected virtual void OnTrackingEvent (object sender, TracerEventArgs e)
		{
			if (TrackingEvent != null)
				TrackingEvent(sender, e);
		}

		protected virtual void OnNotifyEvent(object sender, TracerEventArgs e)
		{
			if (NotifyEvent != null)
				NotifyEvent(sender, e);
		}

		private void PrintDebug(object sender, string messageType, string message) 
		{
			// FFF prints up to three fractional-second digits and drops trailing zeros, so a time
			// at exactly 250 ms shows ".25"; the local clock is used.
			string s = string.Format("{0:dd.MM.yyyy HH:mm:ss.FFF}: {1} > {2} > {3}", DateTime.Now, messageType, GetSender(sender), message);
			// The lock keeps threads tracing through this instance from writing to the debug
			// output at the same time.
			lock (this) 
			{
				Debug.WriteLine(s);
			}
		}

		private static string GetSender(object sender) 
		{
			// Only the short type name is used, without its namespace; a null sender is written as
			// the text null.
			if (sender != null) return sender.GetType().Name;
			else return "null";
		}

		#endregion
	}
}
