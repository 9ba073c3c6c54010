/*
 * Wraps an EntityCollection so that it holds only PaymentTypeCategoryItem entities.
 * PaymentTypeCategoryItem names this class in its EntityCollection attribute. Every typed member
 * passes straight through to the inherited List, so ordering, index ranges and duplicate handling
 * are List's. Items added, inserted or set by index reach OnValidate, which applies the base
 * validation and then throws ArgumentException for anything that is not a PaymentTypeCategoryItem.
 * That check is what makes the indexer's cast on read hold.
 */
using System;

using Elvezo.Collections;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class PaymentTypeCategoryItemCollection : EntityCollection
	{
		/// <summary>
		/// Builds the collection over an existing CollectionState supplied by the caller; nothing
		/// else is set up here.
		/// </summary>
		public PaymentTypeCategoryItemCollection(CollectionState state) : base(state)
		{
		}

		/// <summary> 
		///Creates instanse of <see cref="PaymentTypeCategoryItemCollection"/>.
		///</summary>
		public PaymentTypeCategoryItemCollection() : base()
		{
		}

		/// <summary> 
		///Adds an instance of type PaymentTypeCategoryItem to the <see cref="PaymentTypeCategoryItemCollection"/>.
		///</summary>
		/// <param name="value">The <see cref="PaymentTypeCategoryItem"/> to be added to the <see cref="PaymentTypeCategoryItemCollection"/>.</param>
		public void Insert(int index, PaymentTypeCategoryItem value)
		{
			// Insert shifts later items up by one; an index outside List's range is rejected by
			// List.
			List.Insert(index, value);
		}

		/// <summary> 
		///Adds an instance of type PaymentTypeCategoryItem to the <see cref="PaymentTypeCategoryItemCollection"/>.
		///</summary>
		/// <param name="value">The <see cref="PaymentTypeCategoryItem"/> to be added to the <see cref="PaymentTypeCategoryItemCollection"/>.</param>
		public int Add(PaymentTypeCategoryItem value)
		{
			// The returned value is whatever index List reports for the appended item.
			return List.Add(value);
		}

		/// <summary> 
		///Removes a specific instance of type PaymentTypeCategoryItem from the <see cref="PaymentTypeCategoryItemCollection"/>.
		///</summary>
		/// <param name="value">The <see cref="PaymentTypeCategoryItem"/> to be removed from the <see cref="PaymentTypeCategoryItemCollection"/>.</param>
		public void Remove(PaymentTypeCategoryItem value)
		{
			// Removes by List's own matching; a value that is absent is left to List to handle.
			List.Remove(value);
		}

		/// <summary> 
		///Represents the element at the specified index.
		///</summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		/// <value>The element at the specified index.</value>
		public PaymentTypeCategoryItem this[int index]
		{
			// Safe to cast only because OnValidate screens every stored item.
			get { return (PaymentTypeCategoryItem)List[index]; }
			// Assigning through the indexer also goes through OnValidate.
			set { List[index] = value; }
		}

		/// <summary>
		///Returns the zero-based index of the specified <see cref="PaymentTypeCategoryItem"/> object.
		///</summary>
		/// <param name="value">The <see cref="PaymentTypeCategoryItem"/> object to locate. The value can be null.</param>
		/// <returns>The zero-based index of the <paramref name="value"/> parameter, if it exists in the collection; otherwise, -1.</returns>
		public int IndexOf(PaymentTypeCategoryItem value)
		{
			// Returns -1 when the item is not present, as documented above.
			return List.IndexOf(value);
		}

		/// <summary>
		///Determines whether the current <see cref="PaymentTypeCategoryItemCollection"/> contains a specific <see cref="PaymentTypeCategoryItem"/> object.
		///</summary>
		/// <param name="value">The <see cref="PaymentTypeCategoryItem"/> object to locate. The value can be null.</param>
		/// <returns><b>true</b> if the <see cref="PaymentTypeCategoryItemCollection"/> contains the value; otherwise, <b>false</b>.</returns>
		public bool Contains(PaymentTypeCategoryItem value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			// Null fails the "is" test as well, so a null item is refused with the same
			// ArgumentException.
			if (value is PaymentTypeCategoryItem == false)
				throw new ArgumentException("value should be PaymentTypeCategoryItem for this collection", "value");
		}
	}
}
