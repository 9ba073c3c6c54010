/*
 * Round-trips an object graph through BinarySerializer and BinaryDeserializer over a MemoryStream,
 * then checks each field by value, runtime type and identity. The graph mixes private fields
 * inherited from a base class, a [NonSerialized] field, a struct, a Hashtable, a Type and an
 * ArrayList subclass. That subclass has fields of its own, one of them pointing back to its owner,
 * so the cycle must come back as the same instance. A second test checks that an object without
 * [Serializable], whether it is the root or sits inside a list, makes Serialize throw
 * SerializationException.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Elvezo.Serialization.Binary;
using Xunit;

namespace Foundation.Tests
{
    public class BinarySerializerTests
    {
        /// <summary>
        /// The short underlying type lets the type comparison below show that Kind.Upload comes
        /// back as Kind and not as its bare number.
        /// </summary>
        private enum Kind : short { None = 0, Upload = 3, Download = 7 }

        /// <summary>Message-like base: its private fields are serialized under "Base+name".</summary>
        [Serializable]
        private class MessageBase
        {
            [NonSerialized] private int _packageSize;
            private Kind _kind;
            private Guid _session;
            private string _sender;

            public MessageBase(Kind kind, Guid session, string sender, int packageSize)
            {
                _kind = kind; _session = session; _sender = sender; _packageSize = packageSize;
            }
            public Kind Kind { get { return _kind; } }
            public Guid Session { get { return _session; } }
            public string Sender { get { return _sender; } }
            public int PackageSize { get { return _packageSize; } }
        }

        [Serializable]
        private struct Point
        {
            public int X;
            public string Label;
        }

        /// <summary>Owner (A): holds the children list whose collection points back to it.</summary>
        [Serializable]
        private class Owner : MessageBase
        {
            public DateTime Stamp;
            public decimal Amount;
            public byte[] Data;
            /// <summary>
            /// Left unset so a null field is round-tripped too.
            /// </summary>
            public string Missing;
            public Type EntityType;
            public Point Position;
            public Hashtable Tags;
            /// <summary>
            /// Receives the ChildList whose _owner points back to this object, closing the cycle.
            /// </summary>
            public ArrayList Children = new ArrayList();

            public Owner(Guid session) : base(Kind.Download, session, "host-1", 42) { }
        }

        /// <summary>ArrayList subclass (B) with its own fields, one of them back to the owner.</summary>
        [Serializable]
        private class ChildList : ArrayList
        {
            private Owner _owner;
            private long _version;

            public ChildList(Owner owner, long version) { _owner = owner; _version = version; }
            public Owner Owner { get { return _owner; } }
            public long Version { get { return _version; } }
        }

        [Serializable]
        private class Property
        {
            public string Name;
            public Type PropertyType;
        }

        /// <summary>
        /// Has no [Serializable] attribute and serves only to make serialization fail.
        /// </summary>
        private class Plain
        {
            public int X;
        }

        [Serializable]
        private class Holder
        {
            public ArrayList Items = new ArrayList();
        }

        /// <summary>
        /// The stream must be rewound after writing, or the reader would start at its end. Separate
        /// serializer and deserializer instances mean only the bytes pass between the two sides.
        /// </summary>
        private static object RoundTrip(object root)
        {
            var ms = new MemoryStream();
            new BinarySerializer().Serialize(ms, root);
            ms.Seek(0, SeekOrigin.Begin);
            return new BinaryDeserializer().Deserialize(ms);
        }

        [Fact]
        public void BinarySerializer_RoundTripsGraphWithCycle()
        {
            var session = Guid.NewGuid();
            // A local kind and extra ticks check that both the kind and sub-second precision
            // survive.
            var stamp = new DateTime(2024, 2, 29, 13, 45, 10, DateTimeKind.Local).AddTicks(1234);
            var owner = new Owner(session)
            {
                Stamp = stamp,
                Amount = 12345.6789m,
                Data = new byte[] { 0, 1, 254, 255 },
                EntityType = typeof(Property),
                Position = new Point { X = -5, Label = "p" },
                Tags = new Hashtable { { "a", 1 }, { 2, "b" } },
            };
            var list = new ChildList(owner, 99);
            owner.Children.Add(list);
            // One value of each simple kind, plus a null, so that, for example, 8L must return as
            // long and (short)9 as short, not as int.
            var values = new object[]
            {
                Guid.NewGuid(), "text", 7, 8L, (short)9, (byte)10, true, 1.5m, 2.25,
                new DateTime(2001, 1, 2, 3, 4, 5, DateTimeKind.Utc), new byte[] { 5, 6 }, null, Kind.Upload,
            };
            list.AddRange(values);
            list.Add(new Property { Name = "Uuid", PropertyType = typeof(Guid) });

            var copy = Assert.IsType<Owner>(RoundTrip(owner));

            Assert.Equal(Kind.Download, copy.Kind);
            Assert.Equal(session, copy.Session);
            Assert.Equal("host-1", copy.Sender);
            Assert.Equal(0, copy.PackageSize);              // [NonSerialized] is skipped
            Assert.Equal(stamp, copy.Stamp);
            Assert.Equal(DateTimeKind.Local, copy.Stamp.Kind);
            Assert.Equal(12345.6789m, copy.Amount);
            Assert.Equal(new byte[] { 0, 1, 254, 255 }, copy.Data);
            Assert.Null(copy.Missing);
            Assert.Equal(typeof(Property), copy.EntityType);
            Assert.Equal(-5, copy.Position.X);
            Assert.Equal("p", copy.Position.Label);
            Assert.Equal(1, copy.Tags["a"]);
            Assert.Equal("b", copy.Tags[2]);

            // The cycle A -> list -> B -> A comes back to the same instance.
            var copyList = Assert.IsType<ChildList>(Assert.Single(copy.Children.Cast<object>()));
            // Same, not Equal: the back reference resolves to the one deserialized owner rather
            // than to a second copy.
            Assert.Same(copy, copyList.Owner);
            Assert.Equal(99, copyList.Version);

            // The values plus the Property added after them.
            Assert.Equal(values.Length + 1, copyList.Count);
            var got = copyList.Cast<object>().Take(values.Length).ToArray();
            // Compares runtime types position by position; a null entry maps to null through ?. on
            // both sides.
            Assert.Equal(values.Select(v => v?.GetType()), got.Select(v => v?.GetType()));
            for (int i = 0; i < values.Length; i++)
            {
                // The array is cast so its contents are compared element by element.
                if (values[i] is byte[] bytes) Assert.Equal(bytes, (byte[])got[i]);
                else Assert.Equal(values[i], got[i]);
            }
            var property = Assert.IsType<Property>(copyList[values.Length]);
            Assert.Equal("Uuid", property.Name);
            Assert.Equal(typeof(Guid), property.PropertyType);
        }

        [Fact]
        public void BinarySerializer_NotSerializableObjectThrows()
        {
            Assert.Throws<SerializationException>(() => new BinarySerializer().Serialize(new MemoryStream(), new Plain()));
            var holder = new Holder();
            holder.Items.Add(new Plain { X = 1 });
            // The failure also comes when the unserializable object is reachable only through a
            // collection inside a serializable one.
            Assert.Throws<SerializationException>(() => new BinarySerializer().Serialize(new MemoryStream(), holder));
        }
    }
}
