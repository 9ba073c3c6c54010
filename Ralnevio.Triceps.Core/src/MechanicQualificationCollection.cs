using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// This class represents a collection of MechanicQualification objects
    /// </summary>
    public class MechanicQualificationCollection : EntityCollection
    {
        #region Constructors

        /// <summary>
        /// This constructor creates a collection from the specified state
        /// </summary>
        /// <param name="state">The state of collection</param>
        public MechanicQualificationCollection(CollectionState state)
            : base(state)
        { }

        /// <summary>
        /// This constructor creates an empty collection
        /// </summary>
        public MechanicQualificationCollection()
        { }


        #endregion

        /// <summary>
        /// This method inserts a MechanicQualification object into the collection at index
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="value">The mechanic qualification object to insert</param>
        public void Insert(int index, MechanicQualification value)
        {
            // All additions go through List, so OnValidate checks the type of each one.
            List.Insert(index, value);
        }

        /// <summary>
        /// This method adds a MechanicQualification object into the collection
        /// </summary>
        /// <param name="value">The mechanic qualification object to add</param>
        /// <returns>The index into collection at which the value has been added to</returns>
        public int Add(MechanicQualification value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// This method removes a MechanicQualification object from the collection
        /// </summary>
        /// <param name="value">The mechanic qualification object to remove</param>
        public void Remove(MechanicQualification value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// This property accesses the collection item
        /// </summary>
        /// <param name="index">The index of item within the collection</param>
        public MechanicQualification this[int index]
        {
            get { return (MechanicQualification)List[index]; }
            // Replacing an item through the indexer is also validated.
            set { List[index] = value; }
        }

        /// <summary>
        /// This method returns the index of a MechanicQualification object within the collection
        /// </summary>
        /// <param name="value">The mechanic qualification object to find its index</param>
        /// <returns>The index of a MechanicQualification object within the collection</returns>
        public int IndexOf(MechanicQualification value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// This method returns a value to indicate whether the MechanicQualification object lays within the collection
        /// </summary>
        /// <param name="value">The mechanic qualification object for testing</param>
        /// <returns></returns>
        public bool Contains(MechanicQualification value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// This method validates each value being added to the collection
        /// </summary>
        /// <param name="value">The value to validate</param>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // A value that is not a MechanicQualification, including null, raises an
            // ArgumentException after the base validation.
            if (!(value is MechanicQualification))
                throw new ArgumentException("value should be MechanicQualification for this collection", "value");
        }

    }
}
