/*
 * Groups RelationProtoType records by their target type name into ordered items. It keeps a
 * hashtable keyed by that name for lookup and an ArrayList for index order and enumeration. The
 * constructor sorts the prototypes, then builds one item per distinct name and appends each
 * prototype to its item. FilterForVisible later prunes prototypes for a given document and drops
 * items left empty from both structures, which must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public class RelationProtoTypesDictionary :
        ICollection,
        IEnumerable
    {
        #region Constructors

        public RelationProtoTypesDictionary(RelationProtoTypeCollection coll,
            EntityDomainTriceps domain)
        {
            if (domain == null) throw new ArgumentNullException("domain");
            _domain = domain;

            // A null or empty collection leaves the dictionary empty, but the domain is still
            // required.
            if (coll == null || coll.Count == 0) return;

            //Сортировка коллекции
            EntityCollection.Sort(coll, new RelationProtoTypeComparer_ByIsDefault(true));

            // The sort orders prototypes by ToType, then IsDefault, then Name. Groups are
            // therefore created in target-name order, and within each group prototypes arrive with
            // IsDefault false before true, then by name.
            foreach (RelationProtoType proto in coll)
            {
                string s = proto.ToType;
                // A null ToType is grouped under the empty-string key.
                if (s == null) s = "";
                
                // The looked-up type is stored as is, and FilterForVisible strips every prototype
                // from a group whose type is null and so removes that group.
                Type toType = (Type)domain.SupportedTypesByName[s];

                if (!_ht.ContainsKey(s))
                {
                    RelationProtoTypesDictionaryItem item =
                        new RelationProtoTypesDictionaryItem(toType, s);
                    _ht[s] = item;
                    _al.Add(item);
                }

                ((RelationProtoTypesDictionaryItem)_ht[s]).ProtoTypes.Add(proto);
            }
        }
        #endregion

        #region Other Methods

        public RelationProtoTypesDictionaryItem this[int index]
        {
            get { return (RelationProtoTypesDictionaryItem)_al[index]; }
        }
        public RelationProtoTypesDictionaryItem this[Type toType]
        {
            // Looks up by the simple Type.Name, so it finds a group only when the ToType strings
            // hold that short name. A missing key yields null.
            get { return (RelationProtoTypesDictionaryItem)_ht[toType.Name]; }
        }
        public RelationProtoTypesDictionaryItem this[string toTypeName]
        {
            get { return (RelationProtoTypesDictionaryItem)_ht[toTypeName]; }
        }

        #endregion

        #region Methods
        public void CopyTo(Array array, int index)
        {
            _al.CopyTo(array, index);
        }

        public int Count
        {
            get { return _al.Count; }
        }

        public object SyncRoot
        {
            get { return _al.SyncRoot; }
        }

        public bool IsSynchronized
        {
            get { return _al.IsSynchronized; }
        }

        public IEnumerator GetEnumerator()
        {
            return _al.GetEnumerator();
        }

        public void FilterForVisible(Ralnevio.Jacar.Documents.IDocument document,
            RelationProtoTypeIsVisibleCallback isVisibleCallback)
        {
            // Iterates over copies of the group list and of each prototype list because removing
            // from an ArrayList while enumerating it would throw.
            ArrayList arr = new ArrayList(_al);
            foreach (RelationProtoTypesDictionaryItem i in arr)
            {
                ArrayList protoTypes = new ArrayList(i.ProtoTypes);
                foreach (RelationProtoType p in protoTypes)
                {
                    if (i.ToType == null
                        || !p.IsVisible(document)
                        || (isVisibleCallback != null && !isVisibleCallback(i, p)))
                        i.ProtoTypes.Remove(p);
                }
                if (i.ProtoTypes.Count == 0)
                {
                    _al.Remove(i);
                    _ht.Remove(i.ToTypeName);
                }
            }
        }
        #endregion

        #region Fields
        private EntityDomainTriceps _domain;

        private Hashtable _ht = new Hashtable();
        private ArrayList _al = new ArrayList();
        #endregion

        #region Other Methods

        //Компоратор для сортировки
        private class RelationProtoTypeComparer_ByIsDefault : IComparer
        {
            public RelationProtoTypeComparer_ByIsDefault(bool groupByTo)
            {
                _groupByTo = groupByTo;
            }
            public int Compare(object x, object y)
            {
                RelationProtoType item1 = x as RelationProtoType;
                RelationProtoType item2 = y as RelationProtoType;

                // Null entries sort after all prototypes, and bool ordering puts IsDefault false
                // first.
                if (item1 == null && item2 == null) return 0;
                if (item1 == null) return 1;
                if (item2 == null) return -1;

                int result = 0;
                if (_groupByTo) result = string.Compare(item1.ToType, item2.ToType);
                if (result == 0) result = item1.IsDefault.CompareTo(item2.IsDefault);
                if (result == 0) result = item1.Name.CompareTo(item2.Name);

                return result;
            }
            private bool _groupByTo;
        }
        #endregion
    }
}
