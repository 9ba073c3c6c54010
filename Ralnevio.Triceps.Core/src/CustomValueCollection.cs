/*
 * Typed wrapper over the inherited List for CustomValue items, forwarding each member to one
 * untyped call.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="CustomValue"/> custom property values.
	/// </summary>
	public class CustomValueCollection : EntityCollection
	{
		public CustomValueCollection(CollectionState state) : base(state)
		{
		}

		public CustomValueCollection()
		{
		}

		public void Insert(int index, CustomValue value)
		{
			List.Insert(index, value);
		}

		public int Add(CustomValue value)
		{
			// Returns the index that List.Add reports.
			return List.Add(value);
		}

		public void Remove(CustomValue value)
		{
			List.Remove(value);
		}

		public CustomValue this[int index]
		{
			// The cast fails with InvalidCastException if the slot holds another type.
			get { return (CustomValue)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(CustomValue value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(CustomValue value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			// After the base checks, anything not a CustomValue, null included, is refused with
			// ArgumentException.
			base.OnValidate(value);

			if (!(value is CustomValue))
				throw new ArgumentException("value should be CustomValue for this collection", "value");
		}
	}
}
