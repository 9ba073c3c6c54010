/*
 * Typed wrapper over the untyped List of an EntityCollection that stores AbstractOperation items;
 * each typed member forwards straight to List, and the OnValidate override refuses any value of
 * another type.
 */
#pragma warning disable 0219

namespace Ralnevio.Triceps.Core.Entities
{
	using System;
	using Ralnevio.Jacar.Entity;

	public class AbstractOperationCollection : EntityCollection
	{
		public AbstractOperationCollection(CollectionState state) : base(state) {}
		public AbstractOperationCollection() : base() {}

		public void Insert(int index, AbstractOperation value)
		{
			List.Insert(index, value);
		}

		public int Add(AbstractOperation value)
		{
			return List.Add(value);
		}

		public void Remove(AbstractOperation value)
		{
			List.Remove(value);
		}

		public AbstractOperation this[int index]
		{
			get
			{
				return ((AbstractOperation)(List[index]));
			}
			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(AbstractOperation value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(AbstractOperation value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			// Null also fails the is test, so a null item is rejected here with ArgumentException,
			// after base validation has run first.
			if (!(value is AbstractOperation))
				throw new System.ArgumentException("value should be AbstractOperation for this collection", "value");
		}
	}
}
