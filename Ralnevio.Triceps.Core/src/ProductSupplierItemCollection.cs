/*
 * Keeps ProductSupplierItem entities in a typed wrapper over the List inherited from
 * EntityCollection. Insert, Add, Remove, IndexOf, Contains and the indexer forward to List, and
 * the getter casts each stored item back to ProductSupplierItem.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class ProductSupplierItemCollection : EntityCollection
	{
		public ProductSupplierItemCollection( CollectionState state ) : base( state )
		{
		}

		public ProductSupplierItemCollection() : base()
		{
		}

		public void Insert( int index, ProductSupplierItem value )
		{
			this.List.Insert( index, value );
		}

		public int Add( ProductSupplierItem value )
		{
			return ( this.List.Add( value ) );
		}

		public void Remove( ProductSupplierItem value )
		{
			this.List.Remove( value );
		}

		public ProductSupplierItem this[ int index ]
		{
			get
			{
				return ( ProductSupplierItem ) ( this.List[ index ] );
			}
			set
			{
				this.List[ index ] = value;
			}
		}

		public int IndexOf( ProductSupplierItem value )
		{
			return ( this.List.IndexOf( value ) );
		}

		public bool Contains( ProductSupplierItem value )
		{
			return this.List.Contains( value );
		}

		/// <summary>
		/// The base check runs before the type test, and a null value fails the is-test, so it is
		/// rejected with ArgumentException.
		/// </summary>
		protected override void OnValidate( object value )
		{
			base.OnValidate( value );
			if ( !( value is ProductSupplierItem ) )
				throw new ArgumentException( "value should be ProductSupplierItem for this collection", "value" );
		}
	}
}
