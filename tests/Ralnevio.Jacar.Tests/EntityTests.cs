/*
 * Defines small entity types and uses them to exercise the entity layer: an owner, an item with
 * descriptor attributes and a typed collection, and a cache policy that asks for strong
 * references. The tests cover the property descriptor and its XML output, the identity key type,
 * change tracking in collections, the identity cache, conditions that walk property paths, and
 * editable copies that commit back into their original. Each test builds its own objects, so no
 * test depends on another's state. Item and Owner are also reused by the SQL compiler tests.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Xunit;

namespace Ralnevio.Jacar.Tests
{
    public class EntityTests
    {
        /// <summary>
        /// A minimal entity whose Name setter raises PropertyChanged after storing the field; it is
        /// the type of Item.Owner and the target of path conditions.
        /// </summary>
        public class Owner : EntityBase
        {
            private string _name;

            public string Name
            {
                get { return _name; }
                set { _name = value; OnPropertyChanged(new PropertyChangedEventArgs("Name")); }
            }
        }

        /// <summary>
        /// Names ItemCollection as the collection type for Item.
        /// </summary>
        [EntityCollection(typeof(ItemCollection))]
        public class Item : EntityBase
        {
            private string _name;
            private Owner _owner;

            /// <summary>
            /// Length 40, the default-column marker and List visibility are all read back through
            /// the descriptor in the first test.
            /// </summary>
            [EntityDispositionLength(40), EntityPropertyDefault]
            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
            public string Name
            {
                get { return _name; }
                set { _name = value; OnPropertyChanged(new PropertyChangedEventArgs("Name")); }
            }

            public Owner Owner
            {
                get { return _owner; }
                set { _owner = value; OnPropertyChanged(new PropertyChangedEventArgs("Owner")); }
            }

            /// <summary>
            /// EntityExclude keeps Secret out of the descriptor's property list, which the first
            /// test checks by its exact contents.
            /// </summary>
            [EntityExclude]
            public string Secret { get; set; }
        }

        public class ItemCollection : EntityCollection
        {
            public ItemCollection() { }
            /// <summary>
            /// Lets a test create a collection already in a given state, such as one being filled,
            /// whose adds are not recorded.
            /// </summary>
            public ItemCollection(CollectionState state) : base(state) { }

            public Item this[int index]
            {
                // The cast relies on only Item objects having been added.
                get { return (Item)List[index]; }
            }
        }

        /// <summary>
        /// Returning true makes the cache keep entities in its StrongCache set as well, which the
        /// cache test counts.
        /// </summary>
        private class StrongPolicy : EntityCachePolicy
        {
            public override bool StrongCache { get { return true; } }
        }

        [Fact]
        public void DescriptorListsPropertiesWithTheirAttributesAndStyles()
        {
            EntityDescriptor descriptor = EntityDescriptor.GetDescriptor(typeof(Item));
            var names = new System.Collections.Generic.List<string>();
            // GetProperties is read in order, so the expected array below fixes the order as well
            // as the members.
            foreach (EntityPropertyDescriptor property in descriptor.GetProperties()) names.Add(property.Name);

            // Own properties first, then the stored columns of EntityBase; excluded and state
            // properties are left out.
            Assert.Equal(new[] { "Name", "Owner", "ID", "Uuid", "Version", "DBVersion", "ReplVersion", "ReplModified" }, names);

            EntityPropertyDescriptor name = descriptor.GetProperty("Name");
            Assert.Equal(40, ((EntityDispositionLengthAttribute[])name.GetAttributes(typeof(EntityDispositionLengthAttribute)))[0].Length);
            Assert.False(name.IsAttributeDefined(typeof(EntityDispositionSkipAttribute)));
            // Masking with 7 keeps the three low bits of the style; Name has at least one of them
            // set, while ID has none.
            Assert.NotEqual(0, (int)name.VisibilityStyle & 7);
            Assert.NotEqual(EntityPropertyDefaultStyle.None, name.DefaultStyle & EntityPropertyDefaultStyle.Column);
            Assert.Equal(0, (int)descriptor.GetProperty("ID").VisibilityStyle & 7);
            // Version is not declared on Item, yet the test expects the skip attribute on it.
            Assert.True(descriptor.GetProperty("Version").IsAttributeDefined(typeof(EntityDispositionSkipAttribute)));
            // For a reference property, PropertyTypeDescriptor describes the referenced entity
            // class and carries its name.
            Assert.Equal("Owner", descriptor.GetProperty("Owner").PropertyTypeDescriptor.Name);

            var item = new Item { Name = "bolt" };
            Assert.Equal("bolt", name.GetValue(item));
            // Store2Xml writes the properties shown by default.
            Assert.Equal("<Item><Name>bolt</Name></Item>", EntityDescriptor.Store2Xml(item));
        }

        [Fact]
        public void EntityIdKeepsTheKeyAndNull()
        {
            Assert.True(EntityID.Null.IsNull);
            Assert.True(new EntityID(DBNull.Value).IsNull);
            // A long key and an int key of equal value compare equal, so equality goes by value
            // and not by the type passed in.
            Assert.True(new EntityID(5L) == new EntityID(5));
            Assert.True(new EntityID(5) != EntityID.Null);
            Assert.Equal("5", new EntityID(5).ToString());
            // A null key orders before a real one: CompareTo against key 1 gives -1.
            Assert.Equal(-1, EntityID.Null.CompareTo(new EntityID(1)));
        }

        [Fact]
        public void CollectionTracksChangesAndSetsTheOwner()
        {
            var owner = new Owner();
            var items = new ItemCollection { TrackingAll = true };
            // After SetRelation, each added Item gets owner in its Owner property; the test checks
            // it on the item that is still in the collection.
            items.SetRelation(typeof(Item), "Owner", owner);
            var first = new Item();
            var second = new Item();

            items.Add(first);
            items.Add(second);
            // With plain tracking, the remove is logged as its own entry, so there are three
            // changes in order: add, add, delete.
            items.Remove(first);

            Assert.Same(owner, second.Owner);
            Assert.Equal(typeof(Item), items.ElementType());
            Assert.Equal(new[] { ChangeType.ItemAdded, ChangeType.ItemAdded, ChangeType.ItemDeleted },
                new[] { items.Changes[0].ChangeType, items.Changes[1].ChangeType, items.Changes[2].ChangeType });
            // A string added through the non-generic IList is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => ((System.Collections.IList)items).Add("not an entity"));

            // Smart tracking drops an add that is undone; a collection being filled records nothing.
            var smart = new ItemCollection { TrackingAll = true, SmartTracking = true };
            smart.Add(first);
            smart.Remove(first);
            Assert.Equal(0, smart.Changes.Count);
            // Even with TrackAll set, a collection constructed in the Initialize state records no
            // change for an add.
            var loading = new ItemCollection(CollectionState.Initialize | CollectionState.TrackAll);
            loading.Add(first);
            Assert.Equal(0, loading.Changes.Count);
        }

        [Fact]
        public void CacheFindsEntitiesByIdAndUuidUntilRemoved()
        {
            var item = new Item { ID = new EntityID(7) };
            var cache = new EntityCache(new StrongPolicy(), typeof(Item));

            // Put stores the entity under both its ID and its Uuid, so a lookup by either key
            // returns the same instance.
            cache.Put(item.ID, item.Uuid, item);
            Assert.Same(item, cache.Get(new EntityID(7)));
            Assert.Same(item, cache.Get(item.Uuid));
            Assert.True(cache.StrongCache.Contains(item));

            cache.Remove(item.ID, item.Uuid);
            Assert.Null(cache.Get(item.ID));
            Assert.Null(cache.Get(item.Uuid));
            Assert.Equal(0, cache.StrongCache.Count);
            // The cache was made for Item, so putting an Owner throws ArgumentException.
            Assert.Throws<ArgumentException>(() => cache.Put(new EntityID(8), Guid.NewGuid(), new Owner()));
        }

        [Fact]
        public void ConditionReadsPropertyPathsAndComparesEntitiesById()
        {
            // The condition walks from the item to its Owner and then to the owner's Name.
            var item = new Item { Owner = new Owner { ID = new EntityID(3), Name = "Acme" } };

            Assert.Equal(true, new Condition(Expression.Parse("Owner.Name = 'Acme'")).Expression.Evaluate(item, null));

            var byOwner = new Condition(Expression.Parse("Owner = @owner"));
            // Comparing Owner with an entity parameter goes by ID: a different Owner instance with
            // ID 3 matches, and one with ID 4 does not.
            byOwner.SetParameterValue("owner", new Owner { ID = new EntityID(3) });
            Assert.Equal(true, byOwner.Expression.Evaluate(item, null));
            byOwner.SetParameterValue("owner", new Owner { ID = new EntityID(4) });
            Assert.Equal(false, byOwner.Expression.Evaluate(item, null));
        }

        [Fact]
        public void EditableCopyCommitsIntoItsOriginal()
        {
            var original = new Item { Name = "bolt", Version = 2 };
            // The copy links back through Original, and its edits leave the original untouched
            // until they are committed.
            var copy = (Item)original.GetEditableCopy();
            copy.Name = "nut";

            Assert.True(copy.IsClone && copy.IsModified);
            Assert.Same(original, copy.Original);
            Assert.Equal("bolt", original.Name);

            // CommitChange writes the copy's Name into the original, which is not itself a clone.
            copy.CommitChange();
            Assert.Equal("nut", original.Name);
            Assert.False(original.IsClone);

            // Once the original has moved on, the old copy conflicts.
            original.Version = 3;
            Assert.Throws<InvalidOperationException>(() => copy.CommitChange());
            // Passing true lets the commit complete despite the version mismatch; the test only
            // checks that it does not throw.
            copy.CommitChange(true);
        }
    }
}
