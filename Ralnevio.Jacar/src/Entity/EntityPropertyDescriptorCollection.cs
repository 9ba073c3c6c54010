/*
 * Typed list of EntityPropertyDescriptor values; additions are checked in OnValidate, and lookup
 * is by index only.
 */
using System;
using Elvezo.Collections;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// The property descriptors of an entity descriptor.
	/// </summary>
	[Serializable]
	public class EntityPropertyDescriptorCollection : TypedCollectionBase
	{
		public int Add(EntityPropertyDescriptor value)
		{
			return List.Add(value);
		}

		public void AddRange(EntityPropertyDescriptorCollection values)
		{
			// Each value goes through Add, so it is validated like a single addition.
			foreach (EntityPropertyDescriptor value in values) Add(value);
		}

		public void Remove(EntityPropertyDescriptor value)
		{
			List.Remove(value);
		}

		public EntityPropertyDescriptor this[int index]
		{
			get { return (EntityPropertyDescriptor) List[index]; }
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// A null or wrongly typed value throws here, before the list changes.
			if (!(value is EntityPropertyDescriptor))
				throw new ArgumentException(LS.InvalidArgument, "value");
		}
	}
}
