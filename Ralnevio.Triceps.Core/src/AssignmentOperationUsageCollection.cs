/*
 * Holds a list limited to AssignmentOperationUsage items. The typed Insert, Add, Remove, indexer,
 * IndexOf and Contains all pass straight to the base List, and OnValidate rejects values of any
 * other type whenever the base calls it.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public class AssignmentOperationUsageCollection 
		: EntityCollection
	{
        #region ctors

        public AssignmentOperationUsageCollection(CollectionState state)
            : base(state)
        {
        }

        public AssignmentOperationUsageCollection()
        {
        }

        #endregion
		
        # region extra implementations
		
		public void Insert(int index, AssignmentOperationUsage value)
		{
			base.List.Insert(index, value);
		}
		
		public int Add(AssignmentOperationUsage value)
		{
			return base.List.Add(value);
		}
		
		public void Remove(AssignmentOperationUsage value)
		{
			base.List.Remove(value);
		}
		
		public AssignmentOperationUsage this[int index]
		{
			get
			{
				return (AssignmentOperationUsage)base.List[index];
			}
			set
			{
				base.List[index]=value;
			}
		}
		
		public int IndexOf(AssignmentOperationUsage value)
		{
			return (base.List.IndexOf(value));
		}
		
		public bool Contains(AssignmentOperationUsage value)
		{
			return base.List.Contains(value);
		}
		
		
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// A null value also fails the is test, so null is rejected here with ArgumentException
			// unless the base check has already thrown.
			if (!(value is AssignmentOperationUsage))
				throw new ArgumentException("value should be AssignmentOperationUsage for this collection","value");
		}



        #endregion

    }
}
