/*
 * Typed wrapper over EntityCollection for Bonus entities: members forward to the base List, reads
 * are cast, and OnValidate rejects any value that is not a Bonus.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="Bonus"/> documents.
	/// </summary>
	public class BonusCollection : EntityCollection
	{
		public BonusCollection(CollectionState state) : base(state)
		{
		}

		public BonusCollection()
		{
		}

		public void Insert(int index, Bonus value)
		{
			List.Insert(index, value);
		}

		public int Add(Bonus value)
		{
			return List.Add(value);
		}

		public void Remove(Bonus value)
		{
			List.Remove(value);
		}

		public Bonus this[int index]
		{
			// Throws InvalidCastException if the entry here is a non-null object of another type.
			get { return (Bonus)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(Bonus value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Bonus value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			// Null fails this is-check too, so it throws here unless the base check rejects it
			// first.
			if (!(value is Bonus))
				throw new ArgumentException("value should be Bonus for this collection", "value");
		}
	}
}
