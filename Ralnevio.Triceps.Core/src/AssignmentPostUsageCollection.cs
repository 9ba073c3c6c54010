using System;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// This is the class that represents the AssignmentPostUsage entity collection.
	/// </summary>
	public class AssignmentPostUsageCollection : Ralnevio.Jacar.Entity.EntityCollection 
	{
		/// <summary>
		/// This constructor is used by the class itself during the materialization procedure.
		/// It can also be used by developers to construct collection objects based
		/// on a given entity collection state (<see cref="Ralnevio.Jacar.Entity.EntityCollection.State"/>).
		/// </summary>
		/// <param name="state"> 
        /// The state of the <see cref="Ralnevio.Jacar.Entity.EntityCollection"/> to be created.
		/// </param>
		public AssignmentPostUsageCollection(Ralnevio.Jacar.Entity.CollectionState state) : base(state)
		{
		}

        /// <summary>
        /// This constructor is used for the user to create new instances of collection entities 
        /// which can be saved or added to parent entities that refer to this entity collection
        /// (such as one-to-one or many to one or many to many relationships).
        /// </summary>
	    public AssignmentPostUsageCollection()
	    {
	    }

		/// <summary>
		/// Inserts the specified entity into the collection at the given position.
		/// </summary>
        /// <param name="index">position to insert the entity to.</param>
		/// <param name="value">entity to be added to this collection.</param>
		public void Insert(int index, AssignmentPostUsage value)
		{
			// Goes through the untyped list, so the position is checked there and the value is
			// checked by OnValidate before it is stored.
			List.Insert(index, value);
		}

		
		/// <summary>
		/// Adds the specified object to the end of this collection.
		/// </summary>
		/// <param name="value">object to be added to the collection.</param>
		public int Add(AssignmentPostUsage value)
		{
			// Returns the position at which the list placed the new item, which callers can use
			// with the indexer.
			return List.Add(value);
		}
		
		/// <summary>
		/// Removes the specified object from this collection.
		/// </summary>
		/// <param name="value">the object to be removed.</param>
		public void Remove(AssignmentPostUsage value)
		{
			List.Remove(value);
		}


		/// <summary>
		/// Gets or sets the entity at the specified index of this collection.
		/// </summary>
		public AssignmentPostUsage this[int index]
		{
			get
			{
				// This cast holds only because OnValidate refuses anything that is not an
				// AssignmentPostUsage. If that check is loosened, reading back a foreign item
				// throws InvalidCastException here.
				return (AssignmentPostUsage)(List[index]);
			}
			set
			{
				// The setter takes the same route through OnValidate as Add and Insert, so a
				// replaced item meets the same type rule.
				List[index] = value;
			}
		}

		/// <summary>
		/// Returns the index of the specified entity in this collection.
		/// </summary>
		public int IndexOf(AssignmentPostUsage value) 
		{
			return List.IndexOf(value);
		}


		/// <summary>
		/// Determines wheather the specified object is member of this collection.
		/// </summary>
		/// <param name="value">The object to search in the collection.</param>
		/// <returns>true if the specified object is member of this collection, otherwise false.</returns>
		public bool Contains(AssignmentPostUsage value) 
		{
			return List.Contains(value);
		}

        /// <summary>
        /// This method is called by the base collection class for each item
        /// that is about to be added to the collection.
        /// </summary>
        /// <param name="value"> The item before it is added to the collection.</param>
        protected override void OnValidate(object value)
        {
            // The base checks run first, and the type rule is applied only after they pass.
            base.OnValidate(value);

            // A null value fails this test as well and is refused, so the collection never holds
            // null. Subclasses share this pattern, so each must name its own entity type here.
            if (!(value is AssignmentPostUsage))
                throw new ArgumentException("value should be AssignmentPostUsage for this collection", "value");
        }

	}
}
