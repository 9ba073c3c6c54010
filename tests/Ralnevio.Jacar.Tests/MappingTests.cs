/*
 * Checks the map descriptor that lists an entity type's mappable members. Two entity types share
 * member names, but Quantity has a different type in each, so the copy test can show that values
 * move only where name and member type both match. The descriptor is cached per type, and lookup
 * by name ignores case, as the lowercase shipped lookup shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Xunit;

namespace Ralnevio.Jacar.Tests
{
    public class MappingTests
    {
        private class MappingOrder : EntityBase
        {
            private string _hidden;

            public string Name { get; set; }

            public int Quantity { get; set; }

            /// <summary>
            /// Gives Shipped a fixed DateTime that the mapper lists as its null value, because a
            /// DateTime member cannot itself hold null.
            /// </summary>
            [MapNullValue("1900-01-01", typeof(DateTime))]
            public DateTime Shipped { get; set; }

            [MapIgnore]
            public string Hidden
            {
                get { return _hidden; }
                set { _hidden = value; }
            }

            /// <summary>
            /// Summary has only a getter, so the descriptor leaves it out.
            /// </summary>
            public string Summary
            {
                get { return Name + " x" + Quantity; }
            }
        }

        private class MappingOrderCopy : EntityBase
        {
            public string Name { get; set; }

            // Same name as MappingOrder.Quantity but another type, so it is not copied.
            public long Quantity { get; set; }

            public DateTime Shipped { get; set; }
        }

        [Fact]
        public void DescriptorListsReadWriteMembersWithoutMapIgnore()
        {
            List<string> names = MapDescriptor.GetDescriptor(typeof(MappingOrder)).Select(m => m.Name).ToList();

            Assert.Contains("Name", names);
            Assert.Contains("Quantity", names);
            Assert.Contains("Shipped", names);
            Assert.Contains("ID", names);
            Assert.Contains("Version", names);
            Assert.DoesNotContain("Hidden", names);      // MapIgnore
            Assert.DoesNotContain("Summary", names);     // read-only
            Assert.DoesNotContain("IsModified", names);  // MapIgnore on EntityBase
            // Two calls return one instance, so the descriptor is built once per type and then
            // reused.
            Assert.Same(MapDescriptor.GetDescriptor(typeof(MappingOrder)), MapDescriptor.GetDescriptor(typeof(MappingOrder)));
        }

        [Fact]
        public void MembersCopyByNameAndTypeAndCarryTheirNullValue()
        {
            // The copy loop of TricepsEntityBase.MapEntityProperties.
            MappingOrder source = new MappingOrder { Name = "Bolt", Quantity = 3, Shipped = new DateTime(2020, 5, 1) };
            MappingOrderCopy target = new MappingOrderCopy();
            // Every source member is tried against every target member; ID and Uuid are skipped so
            // that the target keeps its own identity.
            foreach (BaseMemberMapper sourceMapper in MapDescriptor.GetDescriptor(typeof(MappingOrder)))
                foreach (BaseMemberMapper targetMapper in MapDescriptor.GetDescriptor(typeof(MappingOrderCopy)))
                    if (sourceMapper.Name == targetMapper.Name && sourceMapper.MemberType == targetMapper.MemberType
                        && sourceMapper.Name != "ID" && sourceMapper.Name != "Uuid")
                        targetMapper.SetValue(target, sourceMapper.GetValue(source));

            Assert.Equal("Bolt", target.Name);
            // Quantity is an int on the source and a long on the target, so it is not copied and
            // stays 0.
            Assert.Equal(0L, target.Quantity);
            Assert.Equal(new DateTime(2020, 5, 1), target.Shipped);

            BaseMemberMapper shipped = MapDescriptor.GetDescriptor(typeof(MappingOrder))["shipped"];
            Assert.NotNull(shipped);
            // Shipped is a non-nullable DateTime, so IsNullable is false and its null case is
            // carried by the single MapNullValue attribute.
            Assert.False(shipped.IsNullable);
            MapNullValueAttribute nullValue = Assert.IsType<MapNullValueAttribute>(Assert.Single(shipped.MapValueAttributeList));
            Assert.Equal(new DateTime(1900, 1, 1), nullValue.NullValue);
            Assert.Empty(MapDescriptor.GetDescriptor(typeof(MappingOrder))["Name"].MapValueAttributeList);
        }
    }
}
