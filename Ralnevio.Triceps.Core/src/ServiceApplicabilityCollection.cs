/*
 * Wraps the inherited List of an EntityCollection with ServiceApplicability-typed insert, add,
 * remove, indexer, IndexOf and Contains members that pass each call straight through. OnValidate
 * runs the base check and then throws ArgumentException for any value of another type.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class ServiceApplicabilityCollection : EntityCollection
	{
		public ServiceApplicabilityCollection(CollectionState state)
			: base(state)
		{
		}

		public ServiceApplicabilityCollection()
		{
		}
		
		public void Insert(int index, ServiceApplicability value)
		{
			List.Insert(index, value);
		}

		public int Add(ServiceApplicability value)
		{
			return List.Add(value);
		}
		
		public void Remove(ServiceApplicability value)
		{
			List.Remove(value);
		}

		public ServiceApplicability this[int index]
		{
			get { return (ServiceApplicability)List[index]; }
			set { List[index] = value; }
		}
		
		public int IndexOf(ServiceApplicability value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(ServiceApplicability value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// Null fails this type test as well, so a null value is rejected unless the base check
			// has already thrown.
			if (! (value is ServiceApplicability)) 
				throw new ArgumentException("value should be ServiceApplicability for this collection", "value");
		}
	}
}
