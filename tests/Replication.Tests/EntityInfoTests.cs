using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Triceps.Replicator.Core;
using Xunit;

namespace Replication.Tests
{
    /// <summary>
    /// The child collections the slave packs with each replicated entity type.
    /// </summary>
    public class EntityInfoTests
    {
        [Fact]
        public void EveryReplicatedType_FindsTheOwnerOfEachChildCollection()
        {
            var failures = new List<string>();
            using (new MasterHost("<root/>"))   // the entity info traces through the application
            {
                // The types DataBaseReplicator.InitializeTypes keeps, each prepared as Initialize prepares it.
                foreach (Type type in EntityDomainTriceps.ListSupportedTypes())
                {
                    var replication = (EntityReplicationAttribute[])type.GetCustomAttributes(typeof(EntityReplicationAttribute), true);
                    if (replication.Length == 0 || !replication[0].Replicated) continue;

                    try
                    {
                        Private.Call(new PackageEntityInfo(type), "InitializeChildCollections");
                    }
                    catch (InvalidOperationException e)
                    {
                        failures.Add(type.Name + ": " + e.Message);
                    }
                }
            }

            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }
    }
}
