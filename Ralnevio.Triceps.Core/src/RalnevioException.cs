/*
 * An application exception type that takes a message and an optional inner exception and adds no
 * members of its own.
 */
using System;

namespace Ralnevio.Triceps.Core.Entities
{

    public class RalnevioException : Exception
    {
        public RalnevioException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public RalnevioException(string message)
            : base(message)
        {
        }
    }
}
