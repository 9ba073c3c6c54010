/*
 * Walks every type the Triceps entity domain lists as supported and checks the shape the entity
 * sources rely on. Each type must be an entity, have an (IEntityDomain) constructor, yield a
 * descriptor and fit the collection its attribute names. Faults are gathered rather than thrown,
 * so one run reports every bad type at once in a single assertion message.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core.Entities;
using Xunit;

namespace Ralnevio.Triceps.Core.Tests
{
    public class SupportedTypesTests
    {
        /// <summary>
        /// The entity sources build each supported type through its (IEntityDomain) constructor and
        /// gather it into the collection its [EntityCollection] names, so each must fit.
        /// </summary>
        [Fact]
        public void EverySupportedTypeCanBeBuiltAndCollected()
        {
            var faults = new List<string>();
            foreach (Type type in EntityDomainTriceps.ListSupportedTypes())
            {
                if (!typeof(IEntity).IsAssignableFrom(type))
                    faults.Add(type.Name + ": not an entity");
                if (type.GetConstructor(new[] { typeof(IEntityDomain) }) == null)
                    faults.Add(type.Name + ": no public (IEntityDomain) constructor");
                try
                {
                    // The empty loop only enumerates the properties, so any exception from
                    // building the descriptor or reading its properties is caught and recorded.
                    foreach (EntityPropertyDescriptor property in EntityDescriptor.GetDescriptor(type).GetProperties()) { }
                }
                catch (Exception e)
                {
                    faults.Add(type.Name + ": descriptor fails: " + e.Message);
                }

                // Passing true also counts an [EntityCollection] declared on a base class.
                foreach (EntityCollectionAttribute attribute in type.GetCustomAttributes(typeof(EntityCollectionAttribute), true))
                {
                    Type collection = attribute.Type;
                    // The collection needs a public parameterless constructor because the next
                    // branch creates an instance to ask for its element type; the else keeps
                    // Activator from running on a type that failed.
                    if (!typeof(EntityCollection).IsAssignableFrom(collection) || collection.GetConstructor(Type.EmptyTypes) == null)
                        faults.Add(type.Name + ": " + collection.Name + " is not a creatable EntityCollection");
                    else if (!((EntityCollection)Activator.CreateInstance(collection)).ElementType().IsAssignableFrom(type))
                        faults.Add(type.Name + ": " + collection.Name + " does not hold it");
                }
            }

            Assert.True(faults.Count == 0, string.Join("\n", faults));
        }
    }
}
