/*
 * Logging contract with info, debug, warn and error levels; one Error overload also takes an
 * exception.
 */
using System;

namespace TaCommon.Operations
{
    public interface ILog
    {
        void Info(string message);

        void Info(string message, object arg);

        void Debug(string message);

        void Warn(string message);

        void Error(string error);

        void Error(string error, Exception ex);
    }
}
