using System;

namespace Ralnevio.Jacar.Entity
{
    /// <summary>
    /// Defines the attribute that determined a property eligibility for replication
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class EntityPropertyReplicationAttribute : Attribute
    {
        /// <summary>
        /// Stores direction of replicated data in the way of Local and Remote
        /// </summary>
        public readonly ReplicationDirection Direction;

        /// <summary>
        /// Initializes an instance of <see cref="EntityPropertyReplicationAttribute"/>
        /// </summary>
        public EntityPropertyReplicationAttribute()
            : this(ReplicationDirection.Both)
        { }

        /// <summary>
        /// Initializes an instance of <see cref="EntityPropertyReplicationAttribute"/>
        /// </summary>
        /// <param name="direction"></param>
        public EntityPropertyReplicationAttribute(ReplicationDirection direction)
        {
            // The parameterless constructor passes Both, so a bare attribute marks the property
            // for replication in both directions.
            Direction = direction;
        }
    }
}
