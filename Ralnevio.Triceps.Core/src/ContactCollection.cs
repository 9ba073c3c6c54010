/*
 * Typed pass-through over the inherited List for Contact items. It adds no checks of its own
 * beyond the type test in OnValidate.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="Contact"/>.
	/// </summary>
	public class ContactCollection : EntityCollection
	{
		public ContactCollection(CollectionState state) : base(state) { }
		public ContactCollection() { }

		public void Insert(int index, Contact value)
		{
			List.Insert(index, value);
		}

		public int Add(Contact value)
		{
			// Returns the position that List.Add reports.
			return List.Add(value);
		}

		public void Remove(Contact value)
		{
			List.Remove(value);
		}

		public Contact this[int index]
		{
			get
			{
				// The cast throws InvalidCastException if the slot holds a non-Contact object.
				return (Contact) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(Contact value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Contact value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(Object value)
		{
			// After the base checks, anything but a Contact, including null, is refused with
			// ArgumentException.
			base.OnValidate(value);

			if (!(value is Contact))
				throw new ArgumentException("value should be Contact for this collection", "value");
		}
	}
}
