/*
 * Identifies a log by kind plus an optional company name. Equality and hashing both go through the
 * ToString form, so separate instances with the same kind and company compare equal and can serve
 * as the same dictionary key. Common and WebController are shared instances created on first read.
 */
namespace TaCommon.Operations
{
    public class LogType
    {
        private static LogType _common;
        private static LogType _webController;

        public LogType(LogTypes type)
        {
            Type = type;
        }

        public LogType(LogTypes type, string companyName) : this(type)
        {
            CompanyName = companyName;
        }

        public static LogType Common
        {
            get { return _common ?? (_common = new LogType(LogTypes.Common)); }
        }

        public static LogType WebController
        {
            get { return _webController ?? (_webController = new LogType(LogTypes.WebController)); }
        }

        public LogTypes Type { get; }

        public string CompanyName { get; }

        public override string ToString()
        {
            // Example: EventManager with company "X" gives "EventManager_X"; a null company gives
            // just "EventManager" with no underscore.
            return $"{Type}{(CompanyName == null ? "" : "_")}{CompanyName}";
        }

        public override bool Equals(object obj)
        {
            var l = obj as LogType;
            if (l == null)
            {
                return false;
            }

            return ToString() == l.ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
