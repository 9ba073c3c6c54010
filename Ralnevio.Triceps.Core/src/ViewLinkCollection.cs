/*
 * A ViewLink collection over TricepsEntityCollection. Its typed Add, Insert, Remove, Contains and
 * indexer all pass straight to the inner List, and OnValidate rejects other value types.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public class ViewLinkCollection : TricepsEntityCollection
    {
        #region Constructors

        public ViewLinkCollection()
        {
        }

        #endregion

        #region Public Methods
        public void Insert(int index, ViewLink value)
        {
            List.Insert(index, value);
        }

        public int Add(ViewLink value)
        {
            return List.Add(value);
        }

        public void Remove(ViewLink value)
        {
            List.Remove(value);
        }

        public new ViewLink this[int index]
        {
            get { return ((ViewLink)List[index]); }
            set { List[index] = value; }
        }

        /// <summary>
        /// Accepts any RelationProtoType and returns its position in the list, or -1 when it is
        /// absent, as IList defines.
        /// </summary>
        public int IndexOf(RelationProtoType value)
        {
            return (List.IndexOf(value));
        }

        public bool Contains(ViewLink value)
        {
            return (List.Contains(value));
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // Rejects any value that is not a ViewLink, so the cast in the indexer getter holds
            // for validated items.
            if (!(value is ViewLink))
                throw new ArgumentException("value should be ViewLink for this collection",
                                            "value");
        }

        public void AddRange(ViewReportCollection collection)
        {
            // Each item of the report collection is passed to the base Add as a RelationProtoType.
            foreach (RelationProtoType link in collection) base.Add(link);
        }

        #endregion
    }
}
