using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// A strongly-typed collection of Service objects.
	/// </summary>
	[Serializable()]
	public class ServiceCollection : EntityCollection
	{
		/// <summary>
		/// Initializes a new instance of the ServiceCollection class.
		/// </summary>
		public ServiceCollection( CollectionState state ) : base( state )
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the ServiceCollection class.
		/// </summary>
		public ServiceCollection()
		{
		}
		
		/// <summary>
		/// Inserts a Service object into the collection at a specific index.
		/// </summary>
		public void Insert( int index, Service value )
		{
			this.List.Insert( index, value );
		}

		/// <summary>
		/// Adds a Service object to the collection.
		/// </summary>
		public int Add( Service value )
		{
			return this.List.Add( value );
		}

		/// <summary>
		/// Removes a Service object from the collection.
		/// </summary>
		public void Remove( Service value )
		{
			this.List.Remove( value );
		}

		/// <summary>
		/// Returns an instance of Service at the specified zero-based index. Accessor.
		/// </summary>
		public Service this[ int index ]
		{
			get
			{
				// The cast cannot fail for items that passed OnValidate. It throws
				// InvalidCastException only if something else put a different object into List.
				return (Service)(this.List[index]);
			}
			set
			{
				// Items assigned through the indexer are typed as Service here. The OnValidate
				// type check still guards values that reach List by other paths.
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Searches for the specified Service object in the collection and returns its zero-based index.
		/// </summary>
		public int IndexOf( Service value )
		{
			return this.List.IndexOf( value );
		}

		/// <summary>
		/// Determines if an Service object is in this collection.
		/// </summary>
		public bool Contains( Service value )
		{
			return this.List.Contains( value );
		}

		protected override void OnValidate( object value )
		{
			// The base check runs first, so its rules still apply before the type test.
			base.OnValidate( value );
			// Rejects any value that is not a Service. A null value also fails this test, because
			// "is" returns false for null, so nulls never get past this check.
			if( !( value is Service ) ) throw new ArgumentException( "value should be Service for this collection", "value" );
		}
	}
}
