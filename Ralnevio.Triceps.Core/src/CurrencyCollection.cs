/*
 * Keeps Currency entities in a typed wrapper over the List inherited from EntityCollection. Each
 * method forwards to List with a Currency parameter, and the indexer casts stored items back to
 * Currency.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class CurrencyCollection : EntityCollection
	{
		public CurrencyCollection( CollectionState state ) : base( state )
		{
		}

		public CurrencyCollection() : base()
		{
		}

		public void Insert( int index, Currency value )
		{
			this.List.Insert( index, value );
		}

		public int Add( Currency value )
		{
			return ( this.List.Add( value ) );
		}

		public void Remove( Currency value )
		{
			this.List.Remove( value );
		}

		public Currency this[ int index ]
		{
			get
			{
				return ( Currency ) ( this.List[ index ] );
			}
			set
			{
				this.List[ index ] = value;
			}
		}

		public int IndexOf( Currency value )
		{
			return ( this.List.IndexOf( value ) );
		}

		public bool Contains( Currency value )
		{
			return this.List.Contains( value );
		}

		/// <summary>
		/// Runs the base check first, then throws ArgumentException for anything that is not a
		/// Currency; a null value also fails the is-test, so null is rejected here.
		/// </summary>
		protected override void OnValidate( object value )
		{
			base.OnValidate( value );
			if ( !( value is Currency ) )
				throw new ArgumentException( "value should be Currency for this collection", "value" );
		}
	}
}
