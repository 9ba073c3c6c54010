/*
 * Typed wrapper over EntityCollection for BonusTemplate entities: each member forwards to the base
 * List, reads are cast, and OnValidate rejects any value that is not a BonusTemplate.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="BonusTemplate"/> bonus templates.
	/// </summary>
	public class BonusTemplateCollection : EntityCollection
	{
		public BonusTemplateCollection(CollectionState state) : base(state)
		{
		}

		public BonusTemplateCollection()
		{
		}

		public void Insert(int index, BonusTemplate value)
		{
			List.Insert(index, value);
		}

		public int Add(BonusTemplate value)
		{
			return List.Add(value);
		}

		public void Remove(BonusTemplate value)
		{
			List.Remove(value);
		}

		public BonusTemplate this[int index]
		{
			// Throws InvalidCastException if the entry here is a non-null object of another type.
			get { return (BonusTemplate)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(BonusTemplate value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(BonusTemplate value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			// A null value fails this is-check as well, so it throws here unless the base check
			// rejects it first.
			if (!(value is BonusTemplate))
				throw new ArgumentException("value should be BonusTemplate for this collection", "value");
		}
	}
}
