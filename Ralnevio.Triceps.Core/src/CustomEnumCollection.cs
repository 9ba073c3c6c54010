/*
 * Typed wrapper over the inherited List for CustomEnum items, forwarding each member to the
 * matching untyped call.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="CustomEnum"/> values of enumerated custom properties.
	/// </summary>
	public class CustomEnumCollection : EntityCollection
	{
		public CustomEnumCollection(CollectionState state) : base(state)
		{
		}

		public CustomEnumCollection()
		{
		}

		public void Insert(int index, CustomEnum value)
		{
			List.Insert(index, value);
		}

		public int Add(CustomEnum value)
		{
			// Returns the index that List.Add reports.
			return List.Add(value);
		}

		public void Remove(CustomEnum value)
		{
			List.Remove(value);
		}

		public CustomEnum this[int index]
		{
			// The cast fails with InvalidCastException if the slot holds another type.
			get { return (CustomEnum)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(CustomEnum value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(CustomEnum value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			// After the base checks, anything not a CustomEnum, null included, is refused with
			// ArgumentException.
			base.OnValidate(value);

			if (!(value is CustomEnum))
				throw new ArgumentException("value should be CustomEnum for this collection", "value");
		}
	}
}
