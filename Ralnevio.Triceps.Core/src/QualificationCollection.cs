/*
 * Typed EntityCollection holding Qualification entities; every member casts to Qualification or
 * forwards to the base List, and OnValidate adds a type check after the base one.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class QualificationCollection: EntityCollection
	{
		public QualificationCollection( CollectionState state ): base (state){}
		
		public QualificationCollection():base (){}
		public void
			Insert(
				int index,
				Qualification value	)
		{
			base.List.Insert(index,value);
		}
		
		public int
			Add(
				Qualification value )
		{
			return base.List.Add(value );
		}
		
		public void
			Remove(
				Qualification value )
		{
			base.List.Remove(value );
		}
		
		public Qualification
			this[
				int index ]
		{
			get
			{
				return (Qualification)base.List[index];
			}
			set
			{
				base.List[index] = value;
			}
		}
		
		public int
			IndexOf(
				Qualification value )
		{
			return base.List.IndexOf( value );
		}
		
		public bool
			Contains(
				Qualification value )
		{
			return base.List.Contains( value );
		}
		
		protected override void
			OnValidate( object value )
		{
			base.OnValidate( value );
			// A value that is not a Qualification, such as an entity of another type, is rejected
			// with an ArgumentException naming the value parameter.
			if (!(value is Qualification))
				throw new ArgumentException("value should be Qualification for this collection", "value");
		}
	}
}
