/*
 * Exception type carrying only a message, passed to ApplicationException.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
    public class ParserException : System.ApplicationException
    {
        public ParserException(string message) : base(message) { }
    }
}
