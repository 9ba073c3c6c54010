/*
 * Wraps the base entity collection with methods typed to DiscussionCategory, each passing straight
 * to the inherited List, while the OnValidate override rejects any value of another type.
 */
using System;
using System.Xml.Serialization;
using Ralnevio.Utils;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;


namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// EntityCollection class for DiscussionCategory Entity
	/// </summary>
	[Serializable]
	public class DiscussionCategoryCollection : EntityCollection
	{

		//------------------------------------------------------------
		#region Constructors
		//------------------------------------------------------------

		public DiscussionCategoryCollection(CollectionState state) : base(state)
		{
		}

		public DiscussionCategoryCollection()
		{
		}
		
		#endregion

		#region Indexer

		public DiscussionCategory this[int index]
		{
			get
			{
				// The cast throws InvalidCastException if the stored item is not a
				// DiscussionCategory.
				return (DiscussionCategory)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		#endregion

		#region Collection methods

		public void Insert(int index, DiscussionCategory value)
		{
			List.Insert(index, value);
		}

		public int Add(DiscussionCategory value)
		{
			return List.Add(value);
		}

		public void Remove(DiscussionCategory value)
		{
			List.Remove(value);
		}

		public int IndexOf(DiscussionCategory value) 
		{
			return List.IndexOf(value);
		}

		public bool Contains(DiscussionCategory value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			// This runs after the base check. A null value fails the is test, so null is rejected
			// here as well as values of other types.
			if (!(value is DiscussionCategory)) throw new ArgumentException("value should be DiscussionCategory for this collection", "value");
		}
		#endregion
	}
}
