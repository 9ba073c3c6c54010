/*
 * Typed Insert, Add, Remove, indexer, IndexOf and Contains for ServiceOperation all delegate to
 * the inherited List, while OnValidate enforces the element type.
 */
#pragma warning disable 0219

namespace Ralnevio.Triceps.Core.Entities
{
	using System;
	using Ralnevio.Jacar.Entity;

	public class ServiceOperationCollection : EntityCollection
	{
		public ServiceOperationCollection(CollectionState state) : base(state) {}
		public ServiceOperationCollection() : base() {}

		public void Insert(int index, ServiceOperation value)
		{
			List.Insert(index, value);
		}

		public int Add(ServiceOperation value)
		{
			return List.Add(value);
		}

		public void Remove(ServiceOperation value)
		{
			List.Remove(value);
		}

		public ServiceOperation this[int index]
		{
			get
			{
				return ((ServiceOperation)(List[index]));
			}
			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(ServiceOperation value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(ServiceOperation value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			// The is test is false for null as well as for other types, so both throw
			// ArgumentException naming the value parameter; base.OnValidate runs before this
			// check.
			if (!(value is ServiceOperation))
				throw new System.ArgumentException("value should be ServiceOperation for this collection", "value");
		}
	}
}
