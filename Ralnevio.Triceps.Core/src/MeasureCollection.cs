/*
 * Holds Measure entities in an EntityCollection and gives it typed members that all forward to the
 * inherited List. Insert, Add, Remove, IndexOf, Contains and the indexer do no work of their own.
 * Type checking is left to OnValidate, which the base runs for added, inserted and index-set
 * items. It rejects anything that is not a Measure, so the indexer's cast on read depends on that
 * check.
 */
using System;

using Elvezo.Collections;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class MeasureCollection : EntityCollection
	{
		/// <summary>
		/// Hands the given CollectionState to the base unchanged; the class keeps no state of its
		/// own.
		/// </summary>
		public MeasureCollection(CollectionState state) : base(state)
		{
		}

		/// <summary> 
		///Creates instanse of <see cref="MeasureCollection"/>.
		///</summary>
		public MeasureCollection() : base()
		{
		}

		/// <summary> 
		///Adds an instance of type Measure to the <see cref="MeasureCollection"/>.
		///</summary>
		/// <param name="value">The <see cref="Measure"/> to be added to the <see cref="MeasureCollection"/>.</param>
		public void Insert(int index, Measure value)
		{
			// Range checking on index and the OnValidate type check both happen inside List.
			List.Insert(index, value);
		}

		/// <summary> 
		///Adds an instance of type Measure to the <see cref="MeasureCollection"/>.
		///</summary>
		/// <param name="value">The <see cref="Measure"/> to be added to the <see cref="MeasureCollection"/>.</param>
		public int Add(Measure value)
		{
			// Returns the position List assigned, which is the new last index for an append.
			return List.Add(value);
		}

		/// <summary> 
		///Removes a specific instance of type Measure from the <see cref="MeasureCollection"/>.
		///</summary>
		/// <param name="value">The <see cref="Measure"/> to be removed from the <see cref="MeasureCollection"/>.</param>
		public void Remove(Measure value)
		{
			List.Remove(value);
		}

		/// <summary> 
		///Represents the element at the specified index.
		///</summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		/// <value>The element at the specified index.</value>
		public Measure this[int index]
		{
			// The cast relies on OnValidate having let only Measure objects into List.
			get { return (Measure)List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		///Returns the zero-based index of the specified <see cref="Measure"/> object.
		///</summary>
		/// <param name="value">The <see cref="Measure"/> object to locate. The value can be null.</param>
		/// <returns>The zero-based index of the <paramref name="value"/> parameter, if it exists in the collection; otherwise, -1.</returns>
		public int IndexOf(Measure value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		///Determines whether the current <see cref="MeasureCollection"/> contains a specific <see cref="Measure"/> object.
		///</summary>
		/// <param name="value">The <see cref="Measure"/> object to locate. The value can be null.</param>
		/// <returns><b>true</b> if the <see cref="MeasureCollection"/> contains the value; otherwise, <b>false</b>.</returns>
		public bool Contains(Measure value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			// The base check runs first; then any non-Measure is rejected, and null is rejected
			// too, because "is" yields false for null.
			if (value is Measure == false)
				throw new ArgumentException("value should be Measure for this collection", "value");
		}
	}
}
