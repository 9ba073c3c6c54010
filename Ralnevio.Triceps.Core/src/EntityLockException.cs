/*
 * Declares a custom exception type whose three constructors pass an optional message and inner
 * exception straight to the base Exception.
 */
using System;

namespace Ralnevio.Triceps.Core.Entities
{
    public class EntityLockException : Exception
    {
        public EntityLockException( string message, Exception innerException ) : base( message, innerException )
        {
        }

        public EntityLockException( string message ) : base( message )
        {
        }

        public EntityLockException() : base()
        {
        }
    }
}
