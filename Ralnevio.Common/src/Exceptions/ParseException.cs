using System;

namespace Ralnevio.Common.Exceptions
{
    /// <summary>
    /// Text could not be parsed; the inner exception tells why.
    /// </summary>
    [Serializable]
    public class ParseException : Exception
    {
        public ParseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
