/*
 * Typed EntityCollection for ServiceOperationMaterialUsage entities. Insert, Add, Remove, the
 * indexer, IndexOf and Contains delegate to the base List, while OnValidate runs the base
 * validation and then refuses other types.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class ServiceOperationMaterialUsageCollection: EntityCollection
	{
		public ServiceOperationMaterialUsageCollection( CollectionState state ): base (state){}
		
		public ServiceOperationMaterialUsageCollection():base (){}
		public void
			Insert(
				int index,
				ServiceOperationMaterialUsage value	)
		{
			base.List.Insert(index,value);
		}
		
		public int
			Add(
				ServiceOperationMaterialUsage value )
		{
			// Returns the index the base list reports for the added item.
			return base.List.Add(value );
		}
		
		public void
			Remove(
				ServiceOperationMaterialUsage value )
		{
			base.List.Remove(value );
		}
		
		public ServiceOperationMaterialUsage
			this[
				int index ]
		{
			get
			{
				return (ServiceOperationMaterialUsage)base.List[index];
			}
			set
			{
				base.List[index] = value;
			}
		}
		
		public int
			IndexOf(
				ServiceOperationMaterialUsage value )
		{
			return base.List.IndexOf( value );
		}
		
		public bool
			Contains(
				ServiceOperationMaterialUsage value )
		{
			return base.List.Contains( value );
		}
		
		protected override void
			OnValidate( object value )
		{
			base.OnValidate( value );
			// Anything that is not a ServiceOperationMaterialUsage ends in an ArgumentException
			// for the value parameter.
			if (!(value is ServiceOperationMaterialUsage))
				throw new ArgumentException("value should be ServiceOperationMaterialUsage for this collection", "value");
		}
	}
}
