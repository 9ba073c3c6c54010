/*
 * Typed EntityCollection of Price entities. PriceHistory.GetHistory casts the result of a domain
 * List call to this type. The typed members forward directly to the inherited List. OnValidate
 * refuses anything that is not a Price, so reads through the indexer can cast without checking.
 */
using System;

using Elvezo.Collections;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class PriceCollection : EntityCollection
	{
		/// <summary>
		/// Hands the CollectionState to the base unchanged.
		/// </summary>
		public PriceCollection(CollectionState state) : base(state)
		{
		}

		/// <summary> 
		///Creates instanse of <see cref="PriceCollection"/>.
		///</summary>
		public PriceCollection() : base()
		{
		}

		/// <summary> 
		///Adds an instance of type Price to the <see cref="PriceCollection"/>.
		///</summary>
		/// <param name="value">The <see cref="Price"/> to be added to the <see cref="PriceCollection"/>.</param>
		public void Insert(int index, Price value)
		{
			// Positioning and range checks are done by List.
			List.Insert(index, value);
		}

		/// <summary> 
		///Adds an instance of type Price to the <see cref="PriceCollection"/>.
		///</summary>
		/// <param name="value">The <see cref="Price"/> to be added to the <see cref="PriceCollection"/>.</param>
		public int Add(Price value)
		{
			// Returns the index List gives the appended Price.
			return List.Add(value);
		}

		/// <summary> 
		///Removes a specific instance of type Price from the <see cref="PriceCollection"/>.
		///</summary>
		/// <param name="value">The <see cref="Price"/> to be removed from the <see cref="PriceCollection"/>.</param>
		public void Remove(Price value)
		{
			List.Remove(value);
		}

		/// <summary> 
		///Represents the element at the specified index.
		///</summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		/// <value>The element at the specified index.</value>
		public Price this[int index]
		{
			// Cast backed by the OnValidate type check.
			get { return (Price)List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		///Returns the zero-based index of the specified <see cref="Price"/> object.
		///</summary>
		/// <param name="value">The <see cref="Price"/> object to locate. The value can be null.</param>
		/// <returns>The zero-based index of the <paramref name="value"/> parameter, if it exists in the collection; otherwise, -1.</returns>
		public int IndexOf(Price value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		///Determines whether the current <see cref="PriceCollection"/> contains a specific <see cref="Price"/> object.
		///</summary>
		/// <param name="value">The <see cref="Price"/> object to locate. The value can be null.</param>
		/// <returns><b>true</b> if the <see cref="PriceCollection"/> contains the value; otherwise, <b>false</b>.</returns>
		public bool Contains(Price value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			// Runs after base validation; null and non-Price values raise ArgumentException.
			if (value is Price == false)
				throw new ArgumentException("value should be Price for this collection", "value");
		}
	}
}
