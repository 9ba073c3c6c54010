/*
 * Unit tests for the Elvezo foundation library. They cover string encryption, TimeValue parsing,
 * formatting and arithmetic, the notifying and binding collections, a string-keyed dictionary, the
 * object-graph XML serializer and ThreadEx. Each test builds its own objects, so no state is
 * shared between tests. Tests that depend on the culture pin it with CultureScope.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Elvezo;
using Elvezo.Collections;
using Elvezo.ComponentModel;
using Elvezo.Encryption;
using Elvezo.Serialization.Xml;
using Elvezo.Threading;
using Xunit;
using Method = Elvezo.Encryption.StringEncryption.StringEncryptionMethod;

namespace Foundation.Tests
{
    /// <summary>Sets the current thread's culture for one test and restores it.</summary>
    internal sealed class CultureScope : IDisposable
    {
        /// <summary>
        /// A field initializer runs before the constructor body, so this captures the culture
        /// before it is replaced.
        /// </summary>
        private readonly CultureInfo _old = Thread.CurrentThread.CurrentCulture;
        public CultureScope(string name) { Thread.CurrentThread.CurrentCulture = new CultureInfo(name); }
        /// <summary>
        /// Used in using blocks, so the original culture comes back even when an assertion inside
        /// throws.
        /// </summary>
        public void Dispose() { Thread.CurrentThread.CurrentCulture = _old; }
    }

    public class ElvezoTests
    {
        // ---- StringEncryption ----

        [Theory]
        [InlineData(Method.DES, "abc")]                 // short key padded to 8 chars
        [InlineData(Method.DES, "a-much-longer-key")]   // long key cut to 8 chars
        [InlineData(Method.RC2, "8charkey")]
        [InlineData(Method.Rijndael, "sixteen-char-key")]
        [InlineData(Method.Rijndael, "a-twenty-char-secret")]   // 160 bits: not a Rijndael key size
        public void Encryption_RoundTrips(Method method, string key)
        {
            using (var enc = new StringEncryption(method))
            {
                // Non-ASCII text checks that characters outside ASCII survive the encode and
                // decode.
                var cipher = enc.Encrypt("Привет, world", key);
                Assert.NotEqual("Привет, world", cipher);
                Assert.Equal("Привет, world", enc.Decrypt(cipher, key));
            }
        }

        [Fact]
        public void Encryption_DesDecryptsStandardCipherText()
        {
            // DES-CBC/PKCS7 with key = IV = "12345678" (same as openssl enc -des-cbc); stored secrets must stay readable.
            using (var enc = new StringEncryption(Method.DES))
                Assert.Equal("Привет, world", enc.Decrypt("gt+yuqan7HJZ5ty3ytSMTkP5hbfq8hj5", "12345678"));
        }

        // ---- TimeValue ----

        [Theory]
        [InlineData("1:30", 1, 30)]
        [InlineData("130", 1, 30)]    // no separator: last two digits are minutes
        [InlineData("45", 0, 45)]
        [InlineData(":45", 0, 45)]
        [InlineData("2:", 2, 0)]
        [InlineData("1:75", 2, 15)]   // minutes carry into hours
        [InlineData("1.25", 1, 15)]   // decimal hours
        [InlineData("  ", 0, 0)]
        public void TimeValue_FromText_Parses(string text, long hours, int minutes)
        {
            // The culture is pinned to en-US because "1.25" is read with '.' as the decimal point:
            // 0.25 of an hour is 15 minutes. "1:75" gives 75 minutes, which carry into 2:15.
            using (new CultureScope("en-US"))
                Assert.Equal(new TimeValue(hours, (byte)minutes, 0), TimeValue.FromText(text));
        }

        [Theory]
        [InlineData("1:30:00")]
        [InlineData("1:123")]
        [InlineData("abc")]
        public void TimeValue_FromText_RejectsBadText(string text)
        {
            // No culture scope is needed: three fields, letters and a three-digit minute part are
            // all rejected, while the two-digit "75" in the other test is accepted.
            Assert.Throws<FormatException>(() => TimeValue.FromText(text));
        }

        [Fact]
        public void TimeValue_FromText_UsesGivenCultureSeparator()
        {
            // Under fi-FI, '.' is the time separator, so "1.30" means 1 hour 30 minutes and not
            // 1.3 hours. The en-US scope around the ru-RU case shows that the culture passed in
            // decides, and "1,5" is read as 1.5 hours, which is 1:30.
            Assert.Equal(new TimeValue(1, 30, 0), TimeValue.FromText("1.30", new CultureInfo("fi-FI")));
            using (new CultureScope("en-US"))
                Assert.Equal(new TimeValue(1, 30, 0), TimeValue.FromText("1,5", new CultureInfo("ru-RU")));
        }

        [Fact]
        public void TimeValue_EqualValuesHashAlike()
        {
            // Finding a separate but equal instance in a HashSet needs GetHashCode to agree with
            // Equals.
            var set = new HashSet<TimeValue> { new TimeValue(1, 2, 3) };
            Assert.Contains(new TimeValue(1, 2, 3), set);
        }

        [Fact]
        public void TimeValue_Format_UsesCurrentCultureTimeSeparator()
        {
            var t = new TimeValue(2, 5, 7);
            using (new CultureScope("ru-RU"))
            {
                // ToString shows hours and zero-padded minutes only, while FullString adds seconds
                // and a two-digit fraction.
                Assert.Equal("2:05", t.ToString());
                Assert.Equal("2:05:07.00", t.FullString());
            }
            using (new CultureScope("fi-FI"))
                Assert.Equal("2.05", t.ToString());
        }

        [Fact]
        public void TimeValue_AddAndSubtract_CarryBorrowAndClamp()
        {
            // Seconds 50 + 20 = 70 carry 1 minute and leave 10. Minutes 50 + 20 + 1 = 71 carry 1
            // hour and leave 11. Hours 1 + 0 + 1 give 2.
            Assert.Equal(new TimeValue(2, 11, 10), new TimeValue(1, 50, 50) + new TimeValue(0, 20, 20));
            // Seconds 5 - 10 borrow a minute to give 55. Minutes 10 - 1 - 20 then borrow an hour
            // to give 49. Hours end at 0.
            Assert.Equal(new TimeValue(0, 49, 55), new TimeValue(1, 10, 5) - new TimeValue(0, 20, 10));
            // A result below zero clamps to TimeValue.Zero instead of going negative.
            Assert.Equal(TimeValue.Zero, new TimeValue(0, 20, 10) - new TimeValue(1, 10, 5));
        }

        [Theory]
        [InlineData(0, 0, 50, 75, 0, 2, 5)]
        [InlineData(1, 0, 10, -20, 0, 59, 50)]
        [InlineData(0, 0, 10, -20, 0, 0, 0)]
        public void TimeValue_AddSeconds(long h, int m, int s, long add, long eh, int em, int es)
        {
            // The cases are: 50 s + 75 s = 125 s = 2 min 5 s; 1:00:10 minus 20 s = 0:59:50; and 10
            // s minus 20 s clamps to zero.
            Assert.Equal(new TimeValue(eh, (byte)em, (byte)es), new TimeValue(h, (byte)m, (byte)s).AddSeconds(add));
        }

        [Theory]
        [InlineData(20, 2, 10)]
        [InlineData(-80, 0, 30)]
        [InlineData(-200, 0, 0)]
        public void TimeValue_AddMinutes(long add, long eh, int em)
        {
            // From 1:50, adding 20 minutes gives 2:10. Subtracting 80 minutes from 110 leaves 30
            // minutes. Subtracting 200 minutes clamps to zero.
            Assert.Equal(new TimeValue(eh, (byte)em, 0), new TimeValue(1, 50, 0).AddMinutes(add));
        }

        [Fact]
        public void TimeValue_ScaleAndAddToDate()
        {
            var t = new TimeValue(1, 10, 6);
            Assert.Equal(new TimeValue(2, 20, 12), t * 2);
            // Multiplying by 2 carries per field. Dividing works on the whole value: 4206 s / 2 =
            // 2103 s, which is 35 min 3 s.
            Assert.Equal(new TimeValue(0, 35, 3), t / 2);
            Assert.Equal(new DateTime(2024, 1, 1, 1, 10, 6), new DateTime(2024, 1, 1) + t);
            Assert.True(new TimeValue(1, 0, 0) < new TimeValue(1, 0, 1));
        }

        // ---- NotifyCollection ----

        private class Notify : NotifyCollection
        {
            public void Add(object o) => ((IList)this).Add(o);
            public void Remove(object o) => ((IList)this).Remove(o);
            public object this[int i] { get => ((IList)this)[i]; set => ((IList)this)[i] = value; }
        }

        [Fact]
        public void NotifyCollection_RaisesEventsAroundEachChange()
        {
            var c = new Notify();
            var log = new List<string>();
            c.Inserting += (s, e) => log.Add("Inserting" + e.Index + e.Value);
            c.Inserted += (s, e) => log.Add("Inserted" + e.Index + e.Value);
            c.Setting += (s, e) => log.Add("Setting" + e.Index + e.Value);
            c.Set += (s, e) => log.Add("Set" + e.Index + e.Value);
            c.Removing += (s, e) => log.Add("Removing" + e.Index + e.Value);
            c.Removed += (s, e) => log.Add("Removed" + e.Index + e.Value);
            // Clear events carry no index, so the log records Count to show the state before and
            // after.
            c.Clearing += (s, e) => log.Add("Clearing" + c.Count);
            c.Cleared += (s, e) => log.Add("Cleared" + c.Count);

            c.Add("a"); c[0] = "b"; c.Add("x"); c.Remove("b"); c.Clear();

            // Setting reports the new value and Set reports the replaced one. "b" is removed at
            // index 0 because "x" was added after it. One item is left when Clear starts.
            Assert.Equal(new[] { "Inserting0a", "Inserted0a", "Setting0b", "Set0a", "Inserting1x", "Inserted1x",
                "Removing0b", "Removed0b", "Clearing1", "Cleared0" }, log);
            // Null items are refused with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => c.Add(null));
        }

        [Fact]
        public void NotifyCollection_SortAndBinarySearch()
        {
            var c = new Notify();
            c.Add("c"); c.Add("a"); c.Add("b");
            c.Sort(Comparer.Default);
            Assert.Equal(new object[] { "a", "b", "c" }, c.Cast<object>());
            // BinarySearch works on the sorted order, and "c" is now last, at index 2.
            Assert.Equal(2, c.BinarySearch("c", Comparer.Default));
        }

        // ---- BindingCollection ----

        private class Item : IBindingObject
        {
            private string _name;
            /// <summary>
            /// Raising PropertyChanged is what BindingCollection listens to when it forwards item
            /// changes as ListChanged.
            /// </summary>
            public string Name { get => _name; set { _name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Name")); } }
            public event PropertyChangedEventHandler PropertyChanged;
        }

        private class Items : BindingCollection
        {
            public Items(params Item[] items) { foreach (var i in items) ((IList)this).Add(i); }
            public Item this[int i] => (Item)((IList)this)[i];
        }

        [Fact]
        public void BindingCollection_ForwardsItemPropertyChangedUntilRemoved()
        {
            Item a = new Item { Name = "a" }, b = new Item { Name = "b" };
            var list = new Items(a, b);
            var events = new List<ListChangedEventArgs>();
            list.ListChanged += (s, e) => events.Add(e);

            b.Name = "bb";
            // Exactly one ItemChanged event is raised, and it points to b's index, 1.
            Assert.Equal(ListChangedType.ItemChanged, Assert.Single(events).ListChangedType);
            Assert.Equal(1, events[0].NewIndex);

            ((IList)list).Remove(b);
            events.Clear();
            b.Name = "bbb";
            // Once b is removed, the collection no longer relays its changes.
            Assert.Empty(events);
        }

        [Fact]
        public void BindingCollection_ApplySortOrdersView()
        {
            Item c = new Item { Name = "c" }, a = new Item { Name = "a" }, b = new Item { Name = "b" };
            var list = new Items(c, a, b);
            // Sorting takes a PropertyDescriptor, obtained here through TypeDescriptor.
            var name = TypeDescriptor.GetProperties(typeof(Item))["Name"];

            list.ApplySort(name, ListSortDirection.Ascending);
            Assert.Equal(new[] { a, b, c }, list.Cast<Item>());
            Assert.Same(a, list[0]);
            // The indexer and IndexOf follow the sorted view: a was added second but now sits at
            // index 0.
            Assert.Equal(0, ((IList)list).IndexOf(a));

            list.ApplySort(name, ListSortDirection.Descending);
            Assert.Equal(new[] { c, b, a }, list.Cast<Item>());
        }

        [Fact]
        public void BindingCollection_SortedInsertAtCountAppendsAndKeepsTheOrder()
        {
            Item c = new Item { Name = "c" }, a = new Item { Name = "a" }, b = new Item { Name = "b" };
            var list = new Items(c, a);
            list.ApplySort(TypeDescriptor.GetProperties(typeof(Item))["Name"], ListSortDirection.Ascending);

            ((IList)list).Insert(2, b);

            Assert.Equal(new[] { a, b, c }, list.Cast<Item>());
        }

        // ---- StringValueDictionary ----

        [Fact]
        public void StringValueDictionary_CaseSensitiveKeys()
        {
            var d = new StringValueDictionary();
            d.Add("k", 1);
            // Setting a missing key through the indexer adds it. Keys are case-sensitive, so "K"
            // and "k" are separate entries.
            d["K"] = 2;
            d["k"] = 3;
            Assert.Equal(3, d["k"]);
            Assert.Equal(2, d["K"]);
            // Add on an existing key throws, unlike the indexer, which overwrites.
            Assert.Throws<ArgumentException>(() => d.Add("k", 4));
            d.Remove("k");
            Assert.False(d.Contains("k"));
            // After "k" is removed, only "K" remains.
            Assert.Equal(new[] { "K" }, d.Keys);
        }

        // ---- XmlSerializer ----

        [Serializable]
        private class Node
        {
            public int Value;
            public string Name;
            /// <summary>
            /// Because of [NonSerialized], this field must not appear in the serialized field list
            /// checked below.
            /// </summary>
            [NonSerialized] public int Skipped;
            public Node Next;
        }

        [Fact]
        public void XmlSerializer_WritesTypesAndObjectsChildrenFirst()
        {
            var root = new Node { Value = 5, Name = "root", Skipped = 9 };
            // The child points back to the root, so the serializer must write references instead
            // of recursing forever.
            root.Next = new Node { Value = 7, Name = "child", Next = root }; // cycle must terminate
            var ms = new MemoryStream();
            new XmlSerializer().Serialize(ms, root, null);
            var doc = new XmlDocument();
            doc.LoadXml(System.Text.Encoding.UTF8.GetString(ms.ToArray()));

            // The output lists each type's fields and object ids under /netdb/types, and lists the
            // objects themselves under /netdb/objects.
            var type = doc.SelectSingleNode("/netdb/types/type[@name='" + typeof(Node).FullName + "']");
            Assert.Equal(new[] { "Value", "Name", "Next" },
                type.SelectNodes("fields/field").Cast<XmlNode>().Select(n => n.Attributes["name"].Value));
            // Ids follow discovery order: the root is 1 and the child it references is 2.
            Assert.Equal(new[] { "1", "2" }, type.SelectNodes("objects/id").Cast<XmlNode>().Select(n => n.InnerText));

            var objects = doc.SelectNodes("/netdb/objects/object").Cast<XmlNode>().ToList();
            // The child is written before the root. Each Next field holds only a rid reference to
            // an id, which is how the cycle ends.
            Assert.Equal(new[] { "2", "1" }, objects.Select(o => o.Attributes["id"].Value));
            Assert.Equal(new[] { "7", "child" }, objects[0].ChildNodes.Cast<XmlNode>().Take(2).Select(n => n.InnerText));
            Assert.Equal(new[] { "5", "root" }, objects[1].ChildNodes.Cast<XmlNode>().Take(2).Select(n => n.InnerText));
            Assert.Equal("2", objects[1].ChildNodes[2].Attributes["rid"].Value);
            Assert.Equal("1", objects[0].ChildNodes[2].Attributes["rid"].Value);
        }

        // ---- ThreadEx ----

        [Fact]
        public void ThreadEx_RunsDelegateOnWorkerAndGivesResult()
        {
            // The worker thread gets the given name, Start passes 6 and 7 to the delegate, and
            // Result is read after Join, so 6 * 7 = 42.
            var t = new ThreadEx("worker", new Func<int, int, string>((x, y) => Thread.CurrentThread.Name + (x * y)));
            t.Start(6, 7);
            t.Join();
            Assert.Equal("worker42", t.Result);
        }

        [Fact]
        public void ThreadEx_RunsDelegateOfAStaticMethod()
        {
            // Without a name argument, ThreadEx still runs a delegate that wraps a static method.
            var t = new ThreadEx(new Func<int, int, int>(Math.Max));
            t.Start(6, 7);
            t.Join();
            Assert.Equal(7, t.Result);
        }

        [Fact]
        public void ThreadEx_ResultWhileRunningThrows()
        {
            using (var gate = new ManualResetEvent(false))
            {
                var t = new ThreadEx("worker", new Func<bool>(() => gate.WaitOne()));
                t.Start();
                // The gate keeps the worker blocked, so Result is read while the thread is still
                // running and the throw is certain.
                Assert.Throws<ThreadStateException>(() => t.Result);
                gate.Set();
                t.Join();
                // WaitOne returns true once the gate is set, and that value becomes the Result.
                Assert.Equal(true, t.Result);
            }
        }
    }
}
