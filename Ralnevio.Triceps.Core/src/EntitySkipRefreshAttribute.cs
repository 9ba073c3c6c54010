/*
 * Attribute that marks an entity class with a Skip flag and is inherited by subclasses; the bare
 * form sets Skip to true.
 */
using System;

namespace Ralnevio.Triceps.Core.Entities
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class EntitySkipRefreshAttribute : Attribute
    {
        public readonly bool Skip;

        public EntitySkipRefreshAttribute() : this(true) { }

        public EntitySkipRefreshAttribute(bool skip)
        {
            Skip = skip;
        }
    }
}
