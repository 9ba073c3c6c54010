/*
 * Typed EntityCollection for AssignmentProductItem entities, with each member forwarding to the
 * base List and OnValidate refusing other types.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using System.Runtime.Serialization;

namespace Ralnevio.Triceps.Core.Entities
{
	
	/// <summary>
	/// DataContract marks the collection for DataContractSerializer, and KnownType lets that
	/// serializer accept AssignmentProductItem instances held through the untyped base list.
	/// </summary>
	[DataContract]
	[KnownType(typeof(AssignmentProductItem))]
	public class AssignmentProductItemCollection: EntityCollection
	{
		public AssignmentProductItemCollection( CollectionState state ): base (state){}
		
		public AssignmentProductItemCollection():base (){}
		public void
			Insert(
				int index,
				AssignmentProductItem value	)
		{
			base.List.Insert(index,value);
		}
		
		public int
			Add(
				AssignmentProductItem value )
		{
			return base.List.Add(value );
		}
		
		public void
			Remove(
				AssignmentProductItem value )
		{
			base.List.Remove(value );
		}
		
		public AssignmentProductItem
			this[
				int index ]
		{
			get
			{
				// Items come back from the untyped base list and are cast to AssignmentProductItem
				// on every read.
				return (AssignmentProductItem)base.List[index];
			}
			set
			{
				base.List[index] = value;
			}
		}
		
		public int
			IndexOf(
				AssignmentProductItem value )
		{
			return base.List.IndexOf( value );
		}
		
		public bool
			Contains(
				AssignmentProductItem value )
		{
			return base.List.Contains( value );
		}
		
		protected override void
			OnValidate( object value )
		{
			base.OnValidate( value );
			// Values that are not AssignmentProductItem raise an ArgumentException after the base
			// validation.
			if (!(value is AssignmentProductItem))
				throw new ArgumentException("value should be AssignmentProductItem for this collection", "value");
		}
	}
}
