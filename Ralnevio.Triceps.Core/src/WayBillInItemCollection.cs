using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>Collection class for WayBillInItem objects.</summary>
	public class WayBillInItemCollection : FormalItemCollection
	{
        /// <summary>
        /// Создает экземпляр коллекции.
        /// </summary>
        /// <param name="state">Состояние</param>
        public WayBillInItemCollection(CollectionState state)
            : base(state)
        {
        }

        /// <summary>
        /// Создает экземпляр коллекции.
        /// </summary>
        public WayBillInItemCollection()
        {
        }

        /// <summary>Insert a WayBillInItem object at the given index.</summary>
        public void Insert(int index, WayBillInItem value) { List.Insert(index, value); }
        /// <summary>Add a WayBillInItem object at the end of the collection.</summary>
        public int Add(WayBillInItem value) { return(List.Add(value)); }
        /// <summary>Remove a WayBillInItem object from the collection.</summary>
        public void Remove(WayBillInItem value) { List.Remove(value); }

        /// <summary>Indexer that can take or return a WayBillInItem object.</summary>
        public WayBillInItem this[int index]
        {
            // The cast cannot fail for items added through the list, since OnValidate rejects
            // anything that is not a WayBillInItem.
            get { return (WayBillInItem)(List[index]); }
            set { List[index] = value; }
        }

        /// <summary>
        /// Get the index of a WayBillInItem object in the collection.
        /// </summary>
        public int IndexOf(WayBillInItem value)
        {
            // Returns -1 when the item is absent, following IList.IndexOf.
            return (List.IndexOf(value));
        }

        /// <summary>
        /// Whether the collection contains a WayBillInItem object.
        /// </summary>
        public bool Contains(WayBillInItem value)
        {
            return (List.Contains(value));
        }

		/// <summary>
		/// Validates a reference that is added to the collection.
		/// </summary>
		/// <param name="value">The object to validate.</param>
		protected override void OnValidate(object value) {
			base.OnValidate(value);
			// Runs after the base check, so whatever the base rejects is rejected first; any other
			// type, null included, throws ArgumentException.
			if(!(value is WayBillInItem)) throw(new ArgumentException("value should be WayBillInItem for this collection", "value"));
		}
		}
}
