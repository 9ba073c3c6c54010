/*
 * Marks an entity class with action strings; several attributes may be applied to one class.
 */
using System;

namespace Ralnevio.Jacar.Entity
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class EntityStoreActionAttribute : Attribute
    {
        public readonly string Action;

        public EntityStoreActionAttribute(string action)
        {
            this.Action = action;
        }
    }
}
