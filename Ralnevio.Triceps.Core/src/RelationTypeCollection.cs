using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// RelationType collection.
	/// </summary>
	public class RelationTypeCollection : EntityCollection
	{	


		public RelationTypeCollection() 
		{
		}
		
		/// <summary>
		/// Add an instance of RelationType to the collection.
		/// </summary> 
		public void Insert(int index, RelationType value) 
		{
			List.Insert(index, value);
		}
		
		/// <summary>
		/// Adds an instance of RelationType to the collection.
		/// </summary>	
		public int Add(RelationType value) 
		{
			return List.Add(value);
		}
		
		/// <summary>
		/// Remove an instance of RelationType from the collection.
		/// </summary>	
		public void Remove(RelationType value) 
		{
			List.Remove(value);
		}
		
		/// <summary>
		/// RelationType collection indexer.
		/// </summary>
		public RelationType this [int index]
		{
			get { return (RelationType) List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// The IndexOf method takes an RelationType and returns its
		/// index in an RelationTypeCollection or -1 if it is not in the
		/// collection.
		/// </summary>
		/// <param name="value">
		/// RelationType intance to find in the collection.
		/// </param>
		public int IndexOf(RelationType value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// The Contains method takes an RelationType and returns a Boolean
		/// indicating whether the value is in the RelationTypeCollection.
		/// </summary>
		/// <param name="value">
		/// RelationType instance to look for in the collection.
		/// </param>
		public bool Contains(RelationType value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Runs for every insert and assignment through List, so entries that are not RelationType
		/// are refused with an ArgumentException.
		/// </summary>
		protected override void OnValidate(object value)
		{
            base.OnValidate(value);

            if (!(value is RelationType))
                throw new ArgumentException("value should be RelationType for this collection", "value");
		}

        /// <summary>
        /// Adds items one at a time, so each passes validation; a null collection fails at the
        /// foreach. Passing this same collection fails, because it grows while enumerated.
        /// </summary>
        public void AddRange(RelationTypeCollection collection)
        {
            foreach (RelationType item in collection)
                this.Add(item);
        }
    }
}
