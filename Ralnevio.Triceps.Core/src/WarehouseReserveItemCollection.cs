/*
 * Strongly typed list of WarehouseReserveItem entities on top of EntityCollection. Each typed
 * member forwards to the base List, and OnValidate rejects values of other types.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{

	public class WarehouseReserveItemCollection : EntityCollection
	{

		public WarehouseReserveItemCollection( CollectionState state ) : base( state )
		{
		}

		public WarehouseReserveItemCollection()
		{
		}
		
		public void Insert( int index, WarehouseReserveItem value ) 
		{
			base.List.Insert( index, value );
		}

		public int Add( WarehouseReserveItem value )
		{
			return base.List.Add( value );
		}

		public void Remove( WarehouseReserveItem value )
		{
			base.List.Remove( value );
		}
		
		public WarehouseReserveItem this[int index]
		{
			get
			{
				// The cast throws InvalidCastException if a value of another type reached the
				// list.
				return ( (WarehouseReserveItem)List[index] );
			}
			set
			{				
				List[index] = value;
			}
		}

		public int IndexOf( WarehouseReserveItem value )
		{
			return( List.IndexOf( value ) );
		}

		public bool Contains( WarehouseReserveItem value )
		{
			return( List.Contains( value ) );
		}
		protected override void OnValidate( object value )
		{
			base.OnValidate ( value );
			// After the base check, anything that is not a WarehouseReserveItem is rejected with
			// ArgumentException, which also guards values added through the untyped base list.
			if ( !( value is WarehouseReserveItem ) ) 
				throw new ArgumentException(  "value should be WarehouseReserveItem for this collection" ,"value" );
		}
		
	}
}
