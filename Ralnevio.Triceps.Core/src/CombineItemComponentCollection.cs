/*
 * Keeps a list limited to CombineItemComponent items that can take part in data contract
 * serialization, with the KnownType attribute naming the element type to the serializer. The typed
 * members forward to the base List, and OnValidate enforces the element type.
 */
using System;
using Ralnevio.Jacar.Entity;
using System.Runtime.Serialization;

namespace Ralnevio.Triceps.Core.Entities
{
    [DataContract]
    [System.Runtime.Serialization.KnownType(typeof(CombineItemComponent))]
    public class CombineItemComponentCollection 
		: EntityCollection
	{
        #region ctors

        public CombineItemComponentCollection(CollectionState state)
            : base(state)
        {
        }

        public CombineItemComponentCollection()
        {
        }

        #endregion
		
        # region extra implementations
		
		public void Insert(int index, CombineItemComponent value)
		{
			base.List.Insert(index, value);
		}
		
		public int Add(CombineItemComponent value)
		{
			return base.List.Add(value);
		}
		
		public void Remove(CombineItemComponent value)
		{
			base.List.Remove(value);
		}
		
		public CombineItemComponent this[int index]
		{
			get
			{
				// The getter casts without a check of its own, so it depends on OnValidate having
				// kept other types out of the list.
				return (CombineItemComponent)base.List[index];
			}
			set
			{
				base.List[index]=value;
			}
		}
		
		public int IndexOf(CombineItemComponent value)
		{
			return (base.List.IndexOf(value));
		}
		
		public bool Contains(CombineItemComponent value)
		{
			return base.List.Contains(value);
		}
		
		
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// Any other type, null included, ends in an ArgumentException for the value parameter.
			if (!(value is CombineItemComponent))
				throw new ArgumentException("value should be CombineItemComponent for this collection","value");
		}



        #endregion

    }
}
