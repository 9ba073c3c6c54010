/*
 * Typed wrapper over the inherited List for CustomPropertyType items. Each member forwards to the
 * matching untyped List call.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="CustomPropertyType"/> custom property definitions.
	/// </summary>
	public class CustomPropertyTypeCollection : EntityCollection
	{
		public CustomPropertyTypeCollection(CollectionState state) : base(state)
		{
		}

		public CustomPropertyTypeCollection()
		{
		}

		public void Insert(int index, CustomPropertyType value)
		{
			List.Insert(index, value);
		}

		public int Add(CustomPropertyType value)
		{
			// Returns the index that List.Add reports for the added definition.
			return List.Add(value);
		}

		public void Remove(CustomPropertyType value)
		{
			List.Remove(value);
		}

		public CustomPropertyType this[int index]
		{
			// The cast fails with InvalidCastException if the slot holds another type.
			get { return (CustomPropertyType)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(CustomPropertyType value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(CustomPropertyType value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			// After the base checks, anything that is not a CustomPropertyType, null included
			// since is yields false for null, is refused with ArgumentException.
			base.OnValidate(value);

			if (!(value is CustomPropertyType))
				throw new ArgumentException("value should be CustomPropertyType for this collection", "value");
		}
	}
}
