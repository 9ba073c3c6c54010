/*
 * Maintains one AsterNET manager (AMI) connection to an Asterisk server, forwards its call events
 * to an IAsteriskEvents consumer, and places outgoing calls with Originate. ConnectAmi builds a
 * fresh ManagerConnection through CreateManager and logs in. Any failure leaves _manager null, and
 * that null is what IsConnected, the 30-second connect timer and the connection-state handler test
 * to schedule another attempt. IsConnected is the gate DialNumber passes through, and it may
 * itself start a connect and wait. Event handlers log through ToDebug, which drops a message equal
 * to the previous one, and only a newly logged event is passed on to the consumer via SafeExec.
 */
using System;
using System.Linq;
using System.Threading;
using AsterNET.Manager;
using AsterNET.Manager.Action;
using AsterNET.Manager.Event;
using AsterNET.Manager.Response;
using Ralnevio.Common;
using Ralnevio.Common.ExtensionMethods;
using Ralnevio.Triceps.Core.TricepsAsterisk.Models;
using TaCommon.Operations;
using Timer = System.Timers.Timer;

namespace TaBrokerCore.Asterisk
{
    /// <summary>
    /// Extension for reading raw AMI header values that AsterNET keeps in the event's Attributes
    /// dictionary.
    /// </summary>
    public static class AstEventHelper
    {
        public static string GetAttribute(this ManagerEvent managerEvent, Attributes attr)
        {
            // Keys are looked up by the lower-cased enum name, so Attributes.LinkedId becomes
            // "linkedid". A missing dictionary or key yields an empty string rather than null.
            var attrName = attr.ToString().ToLower();
            return (managerEvent.Attributes != null &&
                    managerEvent.Attributes.ContainsKey(attrName))
                ? managerEvent.Attributes[attrName]
                : String.Empty;
        }
    }

    public class AstAmiBroker
    {
        private ManagerConnection _manager;
        private readonly AuthData _authData;
        private readonly IAsteriskEvents _asteriskEvents;
        private readonly ILog _log;
        /// <summary>
        /// DateTime.MinValue means no reconnect window is open; any other value is the time the
        /// last reconnect attempt started from a connection-state event.
        /// </summary>
        private DateTime _startReconnectingTime;

        //conn
        private readonly Timer _connectTimer = new Timer(30 * 1000) { AutoReset = false };
        /// <summary>
        /// One-shot timer: it fires once 30 s after ConnectAmi enables it, then stays off until the
        /// next successful connect re-enables it.
        /// </summary>
        private readonly Timer _imAliveTimer = new Timer(30 * 1000) { AutoReset = false };
        /// <summary>
        /// Guards ConnectAmi against re-entry when IsConnected, the connect timer and a
        /// connection-state event overlap. A call arriving while this is set returns at once
        /// without connecting.
        /// </summary>
        private bool _isConnecting = false;
        /// <summary>
        /// Length of the window during which further connection-state events after a reconnect
        /// attempt are ignored.
        /// </summary>
        private readonly TimeSpan _reconnectLag = TimeSpan.FromSeconds(7.0);
        /// <summary>
        /// Serializes IsConnected so only one caller at a time connects and waits.
        /// </summary>
        private readonly object _locker = new object();

        /// <summary>
        /// Last text logged by ToDebug, shared by every handler and by DialNumber.
        /// </summary>
        private string _lastMessage = "";

        public AstAmiBroker(SignalPlanInfo signalPlan, AuthData authData, IAsteriskEvents asteriskEvents, ILog log)
        {
            _authData = authData ?? throw new ArgumentNullException("authData");
            _asteriskEvents = asteriskEvents ?? throw new ArgumentNullException("asteriskEvents");
            _log = log ?? throw new ArgumentNullException("log");
            SignalPlan = signalPlan;
            _log.Info("SignalPlan=" + SignalPlan.Plan);

            _connectTimer.Elapsed += _connectTimer_Elapsed;
            _imAliveTimer.Elapsed += _imAliveTimer_Elapsed;
        }

        /// <summary>
        /// Heartbeat log line; calling IsConnected here can itself trigger a connect and wait up to
        /// 5 s.
        /// </summary>
        void _imAliveTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _log.Info(string.Format("AstAmiBroker is alive. IsConnected = {0}", IsConnected()));
        }

        /// <summary>
        /// Retry loop for failed connects: each one-shot tick tries ConnectAmi, and when that left
        /// _manager null the timer is started again. Attempts therefore repeat every 30 s until one
        /// succeeds.
        /// </summary>
        void _connectTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _log.Info("AstAmiBroker connectTimer_Elapsed");
            ConnectAmi();
            if (_manager == null && !_connectTimer.Enabled)
                _connectTimer.Start();
        }

        public SignalPlanInfo SignalPlan { get; }

        /// <summary>
        /// Returns whether a usable connection exists, creating one if needed. With no manager it
        /// calls ConnectAmi, then polls every 20 ms for up to 5 s for the connection to come up. On
        /// failure it starts the connect timer for background retries and returns false; on success
        /// it stops that timer. Exceptions are logged and reported as false.
        /// </summary>
        public bool IsConnected()
        {
            try
            {
                lock (_locker)
                {
                    if (_manager == null)
                    {
                        ConnectAmi();
                    }
                    _log.Debug("IsConnecting calculating....");
                    var startConnection = DateTime.Now;

                    while ((_manager == null || !_manager.IsConnected()) && 
                        DateTime.Now - startConnection < TimeSpan.FromSeconds(5.0))
                    {
                        Thread.Sleep(20);
                    }

                    if (_manager == null || !_manager.IsConnected())
                    {
                        _log.Error("IsConnected: _manager.IsConnected() == false");
                        if (!_connectTimer.Enabled)
                        {
                            _connectTimer.Start();
                        }
                        return false;
                    }
                    _log.Debug("IsConnected: _manager.IsConnected() == true");
                    _connectTimer.Enabled = false;
                    return true;
                }
            }
            catch (Exception ex)
            {
                _log.Error(string.Format("IsConnected: unknown error. {0}", ex));
                return false;
            }
        }

        /// <summary>
        /// Replaces any existing connection with a new, logged-in one. Success is signalled only by
        /// _manager being non-null afterwards: both catch blocks run DisconnectAmi, which nulls it,
        /// and no exception escapes.
        /// </summary>
        public void ConnectAmi()
        {
            if (_isConnecting)
                return;

            _isConnecting = true;

            {
                try
                {
                    DisconnectAmi();
                    _log.Info(string.Format("ConnectAmi: Host={0}:{1}", _authData.Host, _authData.Port));
                    CreateManager();

                    // Login waits up to 20000 ms; the response timeout is then set to 30000 ms for
                    // later actions.
                    _manager.Login(20000);
                    _manager.DefaultResponseTimeout = 30000;
                    _log.Info("Successfully connected.");
                    _log.Info(_manager.GetProtocolIdentifier());
                    _log.Info(DetermineAsteriskVersion());

                    // Re-arms the one-shot heartbeat so an alive message follows 30 s after this
                    // connect.
                    if (!_imAliveTimer.Enabled)
                    {
                        _imAliveTimer.Enabled = true;
                    }

                    if (_connectTimer.Enabled)
                    {
                        _connectTimer.Enabled = false;
                    }
                }
                catch (AuthenticationFailedException ex)
                {
                    _log.Error("AuthenticationFailed: " + ex.Message);
                    DisconnectAmi();
                }
                catch (Exception ex)
                {
                    _log.Error("ConnectionFailed", ex);
                    DisconnectAmi();
                }
                finally
                {
                    // Reset in finally so that a failed attempt doesn't block all later ones.
                    _isConnecting = false;
                }
            }
        }

        /// <summary>
        /// Handlers are detached before Logoff so the old connection can no longer push events or
        /// connection-state changes into this broker. _manager is cleared even when Logoff throws.
        /// </summary>
        public void DisconnectAmi()
        {
            {
                if (_manager != null)
                {
                    _manager.NewChannel -= ManageNewChannelEvent;
                    _manager.NewState -= ManageNewState;
                    _manager.DialBegin -= ManageDialBeginEvent;
                    _manager.BridgeEnter -= ManageBridgeEnterEvent;
                    _manager.Hangup -= ManageHangupEvent;
                    _manager.NewExten -= ManagerOnNewExten;
                    _manager.OriginateResponse -= ManagerOnOriginateResponse;
                    _manager.ConnectionState -= _manager_ConnectionState;

                    try
                    {
                        _manager.Logoff();
                        _log.Info("Disconnected");
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Error on disconnect", ex);
                    }
                    _manager = null;
                }
            }
        }

        /// <summary>
        /// Starts an outgoing call: Asterisk rings the local channel and, on answer, dials
        /// extenNumber in the context. For example, protocol "SIP" and sipNumber "101" give channel
        /// "SIP/101". Without a context, the first entry of the plan's comma-separated
        /// OriginateContext is used, so "from-internal,other" gives "from-internal". Returns a
        /// ResponseData with an empty string on success, or the error text.
        /// </summary>
        public ResponseData DialNumber(string asteriskChannelProtocol, string sipNumber, string extenNumber, string context)
        {
            if (!IsConnected())
                return new ResponseData("Asterisk is not connected");

            // Only the Piter1 plan rewrites a leading 7 or +7 of the dialled number to 8.
            if (SignalPlan.Plan == SignalConfigPlanEnum.Piter1)
                extenNumber = Replace7To8IfNeed(extenNumber);

            var action = new OriginateAction
            {
                Channel = asteriskChannelProtocol + "/" + sipNumber,
                Context = string.IsNullOrEmpty(context) ? SignalPlan.OriginateContext.Split(',')[0] : context,
                Exten = extenNumber,
                CallerId = sipNumber,
                Priority = "1",
                ActionId = Guid.NewGuid().ToString(),
                Async = true
            };
            // Sets the SIPADDHEADER channel variable so Asterisk adds a Call-Info header with
            // answer-after=0 to the outgoing SIP request; the backslash escapes the semicolon.
            action.SetVariable("SIPADDHEADER", "Call-Info:\\;answer-after=0");
            ToDebug("DialNumber: OriginateAction properties:" +
                           "Channel=" + action.Channel +
                           ";Context=" + action.Context +
                           ";Exten=" + action.Exten +
                           ";CallerId=" + action.CallerId +
                           ";ActionId=" + action.ActionId + ";");
            // Because the action is async, this response only tells whether Asterisk accepted the
            // request. The call's outcome arrives later as an OriginateResponse event, which is
            // only logged.
            ManagerResponse originateResponse = _manager.SendAction(action);
            ToDebug("DialNumber: OriginateActionResponse:" + originateResponse);
            return new ResponseData( originateResponse.IsSuccess() ? string.Empty : originateResponse.Message);
        }

        /// <summary>
        /// Builds the connection object and attaches every handler that DisconnectAmi detaches; the
        /// two lists must match, or a handler stays attached to a dropped manager.
        /// ReconnectRetryMax = Int32.MaxValue lets AsterNET keep retrying on its own after a drop.
        /// </summary>
        void CreateManager()
        {
            _log.Debug("Creating Manager - start...");
            DisconnectAmi();
            _manager = new ManagerConnection(_authData.Host, _authData.Port, _authData.User, _authData.Password)
            {
                ReconnectRetryMax = Int32.MaxValue,
                DefaultResponseTimeout = 30000
            };

            _manager.NewChannel += ManageNewChannelEvent;
            _manager.NewState += ManageNewState;
            _manager.DialBegin += ManageDialBeginEvent;
            _manager.BridgeEnter += ManageBridgeEnterEvent;
            _manager.Hangup += ManageHangupEvent;
            _manager.NewExten += ManagerOnNewExten;
            _manager.OriginateResponse += ManagerOnOriginateResponse;
            _manager.ConnectionState += _manager_ConnectionState;
            _log.Debug("Creating Manager - done...");
        }

        /// <summary>
        /// Reacts to AsterNET's own reconnect notifications by rebuilding the connection. The first
        /// event with Reconnect set records the time and calls ConnectAmi, and further events are
        /// ignored until one arrives more than 7 s later. That one only clears the marker, so the
        /// next reconnect event acts again. If the rebuild failed, the connect timer takes over.
        /// </summary>
        void _manager_ConnectionState(object sender, ConnectionStateEvent e)
        {
            if (_startReconnectingTime != DateTime.MinValue)
            {
                if (DateTime.Now - _startReconnectingTime > _reconnectLag)
                {
                    _startReconnectingTime = DateTime.MinValue;
                }
            }
            else if (e.Reconnect && _startReconnectingTime == DateTime.MinValue)
            {
                _log.Info(string.Format("Reconnecting to Ami (AsterNet down): Host={0}:{1}", _authData.Host, _authData.Port));
                _startReconnectingTime = DateTime.Now;
                try
                {
                    ConnectAmi();
                }
                catch (Exception ex)
                {
                    _log.Error("Reconnecting to Ami exception: " + ex);
                }
                if (_manager == null && !_connectTimer.Enabled)
                {
                    _connectTimer.Start();
                }
            }
        }

        /// <summary>
        /// Like the other call-event handlers, this passes the event on only when its logged text
        /// differs from the last message ToDebug saw. Consumer exceptions are logged by SafeExec
        /// and don't reach AsterNET.
        /// </summary>
        void ManageNewState(object sender, NewStateEvent e)
        {
            if (ToDebug(e.GetPropertyValuesString()))
            {
                SafeExec("NewState", () => _asteriskEvents.NewState(e));
            }
        }

        void ManagerOnOriginateResponse(object sender, OriginateResponseEvent responseEvent)
        {
            ToDebug(responseEvent.ToString());
        }

        /// <summary>
        /// Picks up call recordings: only MixMonitor dialplan steps matter, and the first
        /// comma-separated argument of AppData is taken as the file name, so "/rec/abc.wav,b" gives
        /// "/rec/abc.wav". The name is trimmed and stored against the call's linkedid attribute,
        /// and only when ToDebug logged the message.
        /// </summary>
        void ManagerOnNewExten(object sender, NewExtenEvent exten)
        {
            if (exten.Application != "MixMonitor")
                return;

            var fileName = exten.AppData.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();

            if (ToDebug("ManagerOnNewExten: MixMonitor: exten.AppData=" + exten.AppData + ", fileName=" + fileName) &&
                !string.IsNullOrEmpty(fileName))
            {
                fileName = fileName.Trim();
                _asteriskEvents.SetFileName(exten.GetAttribute(Attributes.LinkedId), fileName);
            }
        }

        void ManageNewChannelEvent(object sender, NewChannelEvent e)
        {
            if (ToDebug(e.ToString()))
            {
                SafeExec("NewChannel", () => _asteriskEvents.NewChannel(e));
            }
        }

        void ManageDialBeginEvent(object sender, DialBeginEvent e)
        {
            if (ToDebug(e.ToString()))
            {
                SafeExec("Dial", () => _asteriskEvents.Dial(e));
            }
        }

        void ManageBridgeEnterEvent(object sender, BridgeEnterEvent e)
        {
            if (ToDebug(e.ToString()))
            {
                SafeExec("Bridge", () => _asteriskEvents.Bridge(e));
            }
        }

        void ManageHangupEvent(object sender, HangupEvent e)
        {
            if (ToDebug(e.ToString()))
            {
                SafeExec("Hangup", () => _asteriskEvents.Hangup(e));
            }
        }

        /// <summary>
        /// Rewrites a leading country code to 8: the 11-character "79991234567" becomes
        /// "89991234567", and "+79991234567" also becomes "89991234567". Other numbers are returned
        /// unchanged, and null or empty gives an empty string.
        /// </summary>
        static string Replace7To8IfNeed(string number)
        {
            if (string.IsNullOrEmpty(number))
                return string.Empty;

            var newNumber = number;
            if (number.Length == 11 && number.StartsWith("7")) newNumber = "8" + number.Substring(1);
            else if (number.StartsWith("+7")) newNumber = number.Replace("+7", "8");
            return newNumber;
        }

        /// <summary>
        /// Runs the CLI command "core show version" through AMI and returns the first output line.
        /// A fixed text is returned when the response isn't a command response or has no lines.
        /// </summary>
        private string DetermineAsteriskVersion()
        {
            var version = "AsteriskVersion not detected";

            var response = _manager.SendAction(new CommandAction("core show version")) as CommandResponse;
            if (response == null)
                return version;

            if (response.Result == null || !response.Result.Any())
                return version;
            
            version = response.Result.First();
            return version;
        }

        /// <summary>
        /// Logs a message unless it equals the previous one, and returns whether it was logged;
        /// handlers use the result to skip forwarding a repeated event. The comparison is only with
        /// the single last message, so A, B, A logs all three.
        /// </summary>
        bool ToDebug(string message)
        {
            if (message != _lastMessage)
            {
                _lastMessage = message;
                _log.Debug(message);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs a consumer call and logs any exception under the given name instead of letting it
        /// propagate.
        /// </summary>
        private void SafeExec(string functionName, Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception ex)
            {
                _log.Error(functionName + " - Error", ex);
            }
        }
    }
}
