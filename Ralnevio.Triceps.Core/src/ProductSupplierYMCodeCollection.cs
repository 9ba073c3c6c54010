/*
 * Keeps ProductSupplierYMCode entities in a typed wrapper over the List inherited from
 * EntityCollection. Each member forwards to List with the entity type in its signature, and the
 * indexer getter casts the stored object back to ProductSupplierYMCode.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class ProductSupplierYMCodeCollection : EntityCollection
	{
		public ProductSupplierYMCodeCollection( CollectionState state ) : base( state )
		{
		}

		public ProductSupplierYMCodeCollection() : base()
		{
		}

		public void Insert( int index, ProductSupplierYMCode value )
		{
			this.List.Insert( index, value );
		}

		public int Add( ProductSupplierYMCode value )
		{
			return ( this.List.Add( value ) );
		}

		public void Remove( ProductSupplierYMCode value )
		{
			this.List.Remove( value );
		}

		public ProductSupplierYMCode this[ int index ]
		{
			get
			{
				return ( ProductSupplierYMCode ) ( this.List[ index ] );
			}
			set
			{
				this.List[ index ] = value;
			}
		}

		public int IndexOf( ProductSupplierYMCode value )
		{
			return ( this.List.IndexOf( value ) );
		}

		public bool Contains( ProductSupplierYMCode value )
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
			if ( !( value is ProductSupplierYMCode ) )
				throw new ArgumentException( "value should be ProductSupplierYMCode for this collection", "value" );
		}
	}
}
