/*
 * A test double that records calls from both logging interfaces as pipe-separated lines holding
 * the method name, category, message, argument and exception message. Each non-null LogType is
 * also appended to Categories, and both lists are filled under the same lock.
 */
using System;
using System.Collections.Generic;
using TaCommon.Operations;

namespace Telephony.Tests
{
    /// <summary>
    /// An ILog and an ILogInner that keep every call as "Method|category|message|arg|exception".
    /// </summary>
    internal sealed class RecordingLog : ILog, ILogInner
    {
        private readonly List<string> _lines = new List<string>();

        public List<LogType> Categories { get; } = new List<LogType>();

        public string[] Lines
        {
            // Returns a copy taken under the lock, so a test can read it while other threads keep
            // logging.
            get { lock (_lines) return _lines.ToArray(); }
        }

        private void Add(string method, LogType logType, string message, object arg = null, Exception ex = null)
        {
            lock (_lines)
            {
                // The untyped overloads pass null, so Categories only holds typed calls; null
                // fields print as empty, so Info("x") records "Info||x||".
                if (logType != null) Categories.Add(logType);
                _lines.Add($"{method}|{logType}|{message}|{arg}|{ex?.Message}");
            }
        }

        public void Info(string message) => Add("Info", null, message);
        public void Info(string message, object arg) => Add("Info", null, message, arg);
        public void Debug(string message) => Add("Debug", null, message);
        public void Warn(string message) => Add("Warn", null, message);
        public void Error(string error) => Add("Error", null, error);
        public void Error(string error, Exception ex) => Add("Error", null, error, null, ex);

        public void Info(LogType logType, string message) => Add("Info", logType, message);
        public void Info(LogType logType, string message, object arg) => Add("Info", logType, message, arg);
        public void Debug(LogType logType, string message) => Add("Debug", logType, message);
        public void Warn(LogType logType, string message) => Add("Warn", logType, message);
        public void Error(LogType logType, string error) => Add("Error", logType, error);
        public void Error(LogType logType, string error, Exception ex) => Add("Error", logType, error, null, ex);
    }
}
