using System;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

#pragma warning disable 1591
namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// A strongly-typed collection of Invoice instances.
	/// </summary>
	public class InvoiceCollection : EntityCollection
	{
		

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="InvoiceCollection"/> class.
		/// </summary>
    public InvoiceCollection(CollectionState state) : base(state) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="InvoiceCollection"/> class.
		/// </summary>
		public InvoiceCollection() {}
		#endregion
		
		#region Properties/Methods

		/// <summary>
		/// Inserts a Invoice into
		/// the collection at the specified index.
		/// </summary>
		public void Insert(int index, Invoice value)
		{
			List.Insert(index, value);
		}

		/// <summary>
		/// Appends the specified Invoice instance to the
		/// end of the collection.
		/// </summary>
		public int Add(Invoice value)
		{
			return List.Add(value);
		}

		/// <summary>
		/// Removes the first occurrence of the specified Invoice instance from the collection.
		/// </summary>
		public void Remove(Invoice value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Gets or sets the Invoice at the specified index.
		/// </summary>
		public Invoice this[int index] 
		{
			// The cast relies on OnValidate having rejected every value that is not an Invoice.
			get { return ((Invoice)(List[index])); }
			set { List[index] = value; }
		}

		/// <summary>
		/// Returns the index of the specified Invoice
		/// in the collection.
		/// </summary>
		public int IndexOf(Invoice value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Determines if the specified Invoice
		/// exists in the collection.
		/// </summary>
		public bool Contains(Invoice value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Indicates whether or not the inserted
		/// value is allowable.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate (value);
			// Every insert, add and indexer set goes through this check, so only Invoice instances
			// can enter the collection.
			if (!(value is Invoice)) throw new ArgumentException("value should be Invoice for this collection", "value");
		}
		#endregion
	}
}
