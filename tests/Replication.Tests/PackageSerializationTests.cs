/*
 * Tests package serialization and the topological sort used before storing folder rows. The
 * round-trip test prepares the Sale entity info with its child collection and fills one sale with
 * values of many types plus one child item. It packs and unpacks the package through DataTransfer,
 * then checks values and their runtime types. It also checks that one shared entity info comes
 * back with the owner cycle closed and the descriptors found again. The sort test calls
 * DataBaseReplicator's private SortByTopology by reflection on rows given out of order.
 */
using System;
using System.Collections;
using System.Linq;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Triceps.Replicator.Core;
using Xunit;

namespace Replication.Tests
{
    /// <summary>
    /// A package as the slave packs it, through DataTransfer.Pack/Unpack (Elvezo BinarySerializer + GZip).
    /// </summary>
    public class PackageSerializationTests
    {
        [Fact]
        public void PackageWithChildCollection_RoundTrips_KeepingValuesOwnerCycleAndDescriptors()
        {
            using (new MasterHost("<root/>"))   // the entity info traces through the application
            {
                // As DataBaseReplicator.Initialize prepares an entity type: child collections from the
                // [MapCollection] properties, each pointing back to the owner's info.
                PackageEntityInfo saleInfo = PackageInfo.GetEntityInfo(typeof(Sale));
                // The initializer is called through reflection only while ChildCollections is
                // still null, so an info already prepared is not initialized twice.
                if (saleInfo.ChildCollections == null)
                    Private.Call(saleInfo, "InitializeChildCollections");
                // Sale is expected to have exactly one child collection, used as the prototype for
                // the item collection below.
                var itemsPrototype = (PackageChildEntityCollection)Assert.Single(saleInfo.ChildCollections);

                Guid saleUuid = Guid.NewGuid(), replVersion = Guid.NewGuid();
                DateTime stamp = new DateTime(2024, 5, 6, 7, 8, 9, 123);
                // Each slot holds a different type, so the round trip is checked for Guid, string,
                // int, long, short, byte, bool, decimal, double, DateTime, byte array and an empty
                // value.
                object[] values =
                {
                    saleUuid, "S-2024-0017", 42, 7L, (short)3, (byte)1, true, 12.50m, 0.25, stamp, new byte[] { 1, 2, 3 }, null, replVersion, 1
                };
                string[] names =
                {
                    "Uuid", "Name", "Code", "Version", "Kind", "Flags", "Active", "Credit", "Rate", "Created", "Password", "Comment", "ReplVersion", "ReplModified"
                };
                var sale = new PackageEntity(values.Length);
                for (int i = 0; i < values.Length; i++)
                    sale.AddProperty(i, names[i], names[i] == "Comment" ? DBNull.Value : values[i]);

                var item = new PackageEntity(3);
                item.AddProperty(0, "Uuid", Guid.NewGuid());
                item.AddProperty(1, "SaleUuid", saleUuid);
                item.AddProperty(2, "Version", 9L);
                var items = new PackageChildEntityCollection(itemsPrototype);
                items.Add(item);
                sale.AddChildEntyties(items);

                var sales = new PackageEntityCollection(saleInfo);
                sales.Add(sale);
                var package = new Package(PackageSourceType.Subscriber, PackageType.Download);
                package.AddEntityCollection(sales);

                // The package goes through the same Pack/Unpack pair used on the wire, without a
                // socket.
                var copy = (Package)DataTransfer.Unpack(DataTransfer.Pack(package));

                Assert.Equal(package.Uuid, copy.Uuid);
                // The sale carries Version 7 and its item 9; the package reports 9.
                Assert.Equal(9L, copy.DbVersion);   // the child's version counts for the package
                Assert.Equal(package.BeginDateTime, copy.BeginDateTime);
                var copiedSales = (PackageEntityCollection)Assert.Single(copy.Entities);
                var copiedSale = (PackageEntity)Assert.Single(copiedSales);
                Assert.Equal(saleUuid, copiedSale.Uuid);
                for (int i = 0; i < values.Length; i++)
                {
                    Assert.Equal(values[i], copiedSale.Properties[i]);
                    // The runtime type is checked separately from the value; for the Comment slot
                    // both sides must be null.
                    Assert.Equal(values[i]?.GetType(), copiedSale.Properties[i]?.GetType());
                }
                Assert.Equal(replVersion, copiedSale.ReplVersion);   // the property indexes travel too
                Assert.Equal(1, copiedSale.ReplModified);

                // The entity info comes back once, shared by the collection and the child's owner,
                // with the cycle info -> child collection -> owner info closed.
                PackageEntityInfo copiedInfo = copiedSales.EntityInfo;
                Assert.Equal(saleInfo.ChildCollections.Count, copiedInfo.ChildCollections.Count);
                foreach (PackageChildEntityCollection c in copiedInfo.ChildCollections)
                    Assert.Same(copiedInfo, Private.Get(c, "_ownerInfo"));
                var copiedItems = (PackageChildEntityCollection)Assert.Single(copiedSale.ChildEntyties);
                Assert.Same(copiedInfo, Private.Get(copiedItems, "_ownerInfo"));
                Assert.Equal(item.Uuid, ((PackageEntity)Assert.Single(copiedItems)).Uuid);

                // The descriptors are not sent; the receiver finds them again from the types and names.
                Assert.Same(typeof(Sale), copiedInfo.EntityDescriptor.Type);
                Assert.Same(typeof(SaleItem), copiedItems.EntityInfo.EntityDescriptor.Type);
                Assert.Equal("Sale", copiedItems.OwnerProperty.Name);
            }
        }

        [Fact]
        public void SortByTopology_PutsEveryFolderAfterItsOwner()
        {
            using (new MasterHost("<root/>"))   // the sort traces through the application
            {
                // As UploadDataPackage sorts the ViewFolder rows before storing them.
                var info = new PackageEntityInfo(typeof(ViewFolder));
                // Only the two properties the sort reads are declared: the row key and its owner's
                // key.
                info.Properties.Add(new PackagePropertyInfo("Uuid", typeof(Guid)));
                info.Properties.Add(new PackagePropertyInfo("OwnerFolderUuid", typeof(Guid)));
                Guid a = Guid.NewGuid(), b = Guid.NewGuid(), c = Guid.NewGuid();
                var folders = new PackageEntityCollection(info);
                // Rows arrive as c (owner b), a (no owner, DBNull) and b (owner a); the only order
                // with every owner before its folder is a, b, c.
                foreach (object[] row in new[] { new object[] { c, b }, new object[] { a, DBNull.Value }, new object[] { b, a } })
                {
                    var folder = new PackageEntity(2);
                    folder.AddProperty(0, "Uuid", row[0]);
                    folder.AddProperty(1, "OwnerFolderUuid", row[1]);
                    folders.Add(folder);
                }

                // The collection is sorted in place: the arguments are the entity type, the rows,
                // their info and the name of the owner property, and the assertion reads the same
                // folders object afterwards.
                Private.Call(new DataBaseReplicator(), "SortByTopology", typeof(ViewFolder), folders, info, "OwnerFolderUuid");

                Assert.Equal(new[] { a, b, c }, folders.Cast<PackageEntity>().Select(f => f.Uuid));
            }
        }
    }
}
