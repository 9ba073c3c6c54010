using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// A strongly-typed collection of FilterGroupItemExpression objects.
	/// </summary>
	[Serializable()]
	public class FilterGroupItemExpressionCollection : EntityCollection
	{
		/// <summary>
		/// Initializes a new instance of the FilterGroupItemExpressionCollection class.
		/// </summary>
		public FilterGroupItemExpressionCollection( CollectionState state ) : base( state )
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the FilterGroupItemExpressionCollection class.
		/// </summary>
		public FilterGroupItemExpressionCollection()
		{
		}
		
		/// <summary>
		/// Inserts a FilterGroupItemExpression object into the collection at a specific index.
		/// </summary>
		public void Insert( int index, FilterGroupItemExpression value )
		{
			this.List.Insert( index, value );
		}

		/// <summary>
		/// Adds a FilterGroupItemExpression object to the collection.
		/// </summary>
		public int Add( FilterGroupItemExpression value )
		{
			// Returns the index at which the item was stored, as reported by List.Add.
			return this.List.Add( value );
		}

		/// <summary>
		/// Removes a FilterGroupItemExpression object from the collection.
		/// </summary>
		public void Remove( FilterGroupItemExpression value )
		{
			this.List.Remove( value );
		}

		/// <summary>
		/// Returns an instance of FilterGroupItemExpression at the specified zero-based index. Accessor.
		/// </summary>
		public FilterGroupItemExpression this[ int index ]
		{
			get
			{
				// This cast only holds while every stored item has passed OnValidate. An object of
				// another type placed into List some other way would make it throw
				// InvalidCastException.
				return (FilterGroupItemExpression)(this.List[index]);
			}
			set
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Searches for the specified FilterGroupItemExpression object in the collection and returns its zero-based index.
		/// </summary>
		public int IndexOf( FilterGroupItemExpression value )
		{
			return this.List.IndexOf( value );
		}

		/// <summary>
		/// Determines if an FilterGroupItemExpression object is in this collection.
		/// </summary>
		public bool Contains( FilterGroupItemExpression value )
		{
			return this.List.Contains( value );
		}

		protected override void OnValidate( object value )
		{
			// The base check runs before the type test, so any rules it enforces stay in force for
			// this collection.
			base.OnValidate( value );
			// Only FilterGroupItemExpression instances pass. Null is rejected too, because "is" is
			// false for null, so callers must not try to store empty entries.
			if( !( value is FilterGroupItemExpression ) ) throw new ArgumentException( "value should be FilterGroupItemExpression for this collection", "value" );
		}
	}
}
