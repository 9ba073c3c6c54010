/*
 * Typed wrapper over EntityCollection for AbstractServiceType entities: Insert, Add, Remove, the
 * indexer, IndexOf and Contains each forward to the base List with the element type fixed, and
 * OnValidate adds a type check on top of the base validation.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
	public class AbstractServiceTypeCollection: EntityCollection
	{
		public AbstractServiceTypeCollection( CollectionState state ): base (state){}

		public AbstractServiceTypeCollection():base ()
		{
		}
		public void
			Insert(
				int index,
				AbstractServiceType value	)
		{
			base.List.Insert(index,value);
		}
		
		public int
			Add(
				AbstractServiceType value )
		{
			return base.List.Add(value );
		}
		
		public void
			Remove(
				AbstractServiceType value )
		{
			base.List.Remove(value );
		}
		
		public AbstractServiceType
			this[
				int index ]
		{
			get
			{
				return (AbstractServiceType)base.List[index];
			}
			set
			{
				base.List[index] = value;
			}
		}
		
		public int
			IndexOf(
				AbstractServiceType value )
		{
			return base.List.IndexOf( value );
		}
		
		public bool
			Contains(
				AbstractServiceType value )
		{
			return base.List.Contains( value );
		}
		
		protected override void
			OnValidate( object value )
		{
			base.OnValidate( value );
			// Any object that is not an AbstractServiceType, including null if the base check lets
			// it through, fails here with an ArgumentException after the base checks have run.
			if (!(value is AbstractServiceType))
				throw new ArgumentException("value should be AbstractServiceType for this collection", "value");
		}
	}

}
