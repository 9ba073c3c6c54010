using System;

namespace Ralnevio.Jacar.Entity
{
    /// <summary>
    /// Defines a replication eligibility for an entity object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class EntityReplicationAttribute : Attribute
    {
        private bool _replicated = false;
        /// <summary>
        /// Stays 0 when the bool constructor is used, including when it is passed false.
        /// </summary>
        private int _priority = 0;

        /// <summary>
        /// Constructs new instance of the <see cref="EntityReplicationAttribute"/>.
        /// </summary>
        /// <param name="replicated">Indication whethe the object is elligible for replication.</param>
        public EntityReplicationAttribute(bool replicated)
        {
            _replicated = replicated;
        }

        /// <summary>
        /// Constructs new instance of the <see cref="EntityReplicationAttribute"/>.
        /// </summary>
        /// <param name="priority">The replication priority for the object.</param>
        public EntityReplicationAttribute(int priority)
        {
            // Giving a priority always marks the entity as replicated; only the bool constructor
            // can set Replicated to false.
            _replicated = true;
            _priority = priority;
        }

        /// <summary>
        /// Indicates whether the object can be replicated.
        /// </summary>
        public bool Replicated { get { return _replicated; } }

        /// <summary>
        /// Indicates the object replication priority.
        /// </summary>
        public int Priority { get { return _priority; } }
    }
}
