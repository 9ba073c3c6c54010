using System;

namespace Ralnevio.Jacar.Entity
{
    /// <summary>
    /// Entity replicaiton as item only attribute class
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Method)]
    public class ReplicateAsItemOnlyAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReplicateAsItemOnlyAttribute"/> class.
        /// </summary>
        public ReplicateAsItemOnlyAttribute()
        {            
        }
    }

    /// <summary>
    /// Property for fake methods attribute class
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FakePropertyAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FakePropertyAttribute"/> class.
        /// </summary>
        public FakePropertyAttribute()
        {            
        }
    }

    /// <summary>
    /// Indicates that this Entity should be not removed when domain is reset.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class IgnoreEntityExcludeOnResetAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IgnoreEntityExcludeOnResetAttribute"/> class.
        /// </summary>
        public IgnoreEntityExcludeOnResetAttribute()
        {            
        }
    }
}
