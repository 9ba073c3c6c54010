/*
 * Typed EntityCollection for PluralProductItem entities. Each member hands its call to the
 * inherited List without extra logic, so behaviour on bad indexes or duplicates is List's.
 * OnValidate runs the base validation and then refuses any item that is not a PluralProductItem,
 * null included. That keeps the indexer's cast on read valid for items added through List.
 */
using System;

using Elvezo.Collections;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class PluralProductItemCollection : EntityCollection
	{
		/// <summary>
		/// Passes the CollectionState to the base; use this to build the collection around existing
		/// state.
		/// </summary>
		public PluralProductItemCollection(CollectionState state) : base(state)
		{
		}

		/// <summary> 
		///Creates instanse of <see cref="PluralProductItemCollection"/>.
		///</summary>
		public PluralProductItemCollection() : base()
		{
		}

		/// <summary> 
		///Adds an instance of type PluralProductItem to the <see cref="PluralProductItemCollection"/>.
		///</summary>
		/// <param name="value">The <see cref="PluralProductItem"/> to be added to the <see cref="PluralProductItemCollection"/>.</param>
		public void Insert(int index, PluralProductItem value)
		{
			// Items at and after index move up by one; the type check happens in OnValidate.
			List.Insert(index, value);
		}

		/// <summary> 
		///Adds an instance of type PluralProductItem to the <see cref="PluralProductItemCollection"/>.
		///</summary>
		/// <param name="value">The <see cref="PluralProductItem"/> to be added to the <see cref="PluralProductItemCollection"/>.</param>
		public int Add(PluralProductItem value)
		{
			// Appends and returns the index List reports.
			return List.Add(value);
		}

		/// <summary> 
		///Removes a specific instance of type PluralProductItem from the <see cref="PluralProductItemCollection"/>.
		///</summary>
		/// <param name="value">The <see cref="PluralProductItem"/> to be removed from the <see cref="PluralProductItemCollection"/>.</param>
		public void Remove(PluralProductItem value)
		{
			// Deletes through List's matching of the given item.
			List.Remove(value);
		}

		/// <summary> 
		///Represents the element at the specified index.
		///</summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		/// <value>The element at the specified index.</value>
		public PluralProductItem this[int index]
		{
			// The cast depends on OnValidate having admitted only PluralProductItem values.
			get { return (PluralProductItem)List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		///Returns the zero-based index of the specified <see cref="PluralProductItem"/> object.
		///</summary>
		/// <param name="value">The <see cref="PluralProductItem"/> object to locate. The value can be null.</param>
		/// <returns>The zero-based index of the <paramref name="value"/> parameter, if it exists in the collection; otherwise, -1.</returns>
		public int IndexOf(PluralProductItem value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		///Determines whether the current <see cref="PluralProductItemCollection"/> contains a specific <see cref="PluralProductItem"/> object.
		///</summary>
		/// <param name="value">The <see cref="PluralProductItem"/> object to locate. The value can be null.</param>
		/// <returns><b>true</b> if the <see cref="PluralProductItemCollection"/> contains the value; otherwise, <b>false</b>.</returns>
		public bool Contains(PluralProductItem value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			// After base validation, an object of any other type, or null, raises
			// ArgumentException naming "value".
			if (value is PluralProductItem == false)
				throw new ArgumentException("value should be PluralProductItem for this collection", "value");
		}
	}
}
