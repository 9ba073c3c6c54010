using System;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

#pragma warning disable 1591
namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// A strongly-typed collection of RetailSaleReturn instances.
	/// </summary>
	public class RetailSaleReturnCollection : EntityCollection
	{
		

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RetailSaleReturnCollection"/> class.
		/// </summary>
    public RetailSaleReturnCollection(CollectionState state) : base(state) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="RetailSaleReturnCollection"/> class.
		/// </summary>
		public RetailSaleReturnCollection() {}
		#endregion
		
		#region Properties/Methods

		/// <summary>
		/// Inserts a RetailSaleReturn into
		/// the collection at the specified index.
		/// </summary>
		public void Insert(int index, RetailSaleReturn value)
		{
			List.Insert(index, value);
		}

		/// <summary>
		/// Appends the specified RetailSaleReturn instance to the
		/// end of the collection.
		/// </summary>
		public int Add(RetailSaleReturn value)
		{
			return List.Add(value);
		}

		/// <summary>
		/// Removes the first occurrence of the specified RetailSaleReturn instance from the collection.
		/// </summary>
		public void Remove(RetailSaleReturn value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Gets or sets the RetailSaleReturn at the specified index.
		/// </summary>
		public RetailSaleReturn this[int index] 
		{
			// The cast relies on OnValidate having admitted only RetailSaleReturn instances into
			// the list.
			get { return ((RetailSaleReturn)(List[index])); }
			set { List[index] = value; }
		}

		/// <summary>
		/// Returns the index of the specified RetailSaleReturn
		/// in the collection.
		/// </summary>
		public int IndexOf(RetailSaleReturn value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Determines if the specified RetailSaleReturn
		/// exists in the collection.
		/// </summary>
		public bool Contains(RetailSaleReturn value)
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
			// Every insert, add and indexer set goes through this check, so any object that is not
			// a RetailSaleReturn is rejected with an ArgumentException before it is stored.
			if (!(value is RetailSaleReturn)) throw new ArgumentException("value should be RetailSaleReturn for this collection", "value");
		}
		#endregion
	}
}
