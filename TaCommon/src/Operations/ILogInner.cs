/*
 * Same levels as ILog, but each call names its LogType, letting one implementation write to
 * several log types.
 */
using System;

namespace TaCommon.Operations
{
    public interface ILogInner
    {
        void Info(LogType logType, string message);

        void Info(LogType logType, string message, object arg);

        void Debug(LogType logType, string message);

        void Warn(LogType logType, string message);

        void Error(LogType logType, string error);

        void Error(LogType logType, string error, Exception ex);
    }
}
