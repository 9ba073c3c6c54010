/*
 * Adapts the ILog interface onto an ILogInner, passing the LogType fixed at construction with
 * every call so each message carries that type.
 */
using System;
using TaCommon.Operations;

namespace TaBrokerCore
{
    public class TypedLog : ILog
    {
        private readonly LogType _logType;
        private readonly ILogInner _logInner;

        public TypedLog(LogType logType, ILogInner logInner)
        {
            if (logInner == null) throw new ArgumentNullException("logInner");

            _logType = logType;
            _logInner = logInner;
        }

        public void Info(string message)
        {
            _logInner.Info(_logType, message);
        }
        public void Info(string message, object arg)
        {
            _logInner.Info(_logType, message, arg);
        }
        public void Debug(string message)
        {
            _logInner.Debug(_logType, message);
        }
        public void Warn(string message)
        {
            _logInner.Warn(_logType, message);
        }
        public void Error(string error)
        {
            _logInner.Error(_logType, error);
        }
        public void Error(string error, System.Exception ex)
        {
            _logInner.Error(_logType, error, ex);
        }
    }
}
