/*
 * Typed collection of AssignmentProductUsage entities built on EntityCollection. Each member is a
 * one-line pass-through to the base List, with a cast on indexed reads. OnValidate first lets the
 * base validate and then throws ArgumentException for any value that is not an
 * AssignmentProductUsage.
 */
using System;

using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class AssignmentProductUsageCollection : EntityCollection 
	{
		public AssignmentProductUsageCollection(CollectionState state) : base(state)
		{
		}

		public AssignmentProductUsageCollection()
		{
		}

    public void Insert(int index, AssignmentProductUsage value) 
    {
      List.Insert(index, value);
    }

    public int Add(AssignmentProductUsage value) 
    {
      return (List.Add(value));
    }

    public void Remove(AssignmentProductUsage value) 
    {
      List.Remove(value);
    }

    public AssignmentProductUsage this[int index] 
    {
      // An InvalidCastException cannot come from a value that passed OnValidate, because only
      // AssignmentProductUsage instances get through that check.
      get { return ((AssignmentProductUsage)(List[index])); }
      set { List[index] = value; }
    }

    public int IndexOf(AssignmentProductUsage value) 
    {
      return (List.IndexOf(value));
    }

    public bool Contains(AssignmentProductUsage value)
    {
        return (List.Contains(value));
    }

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			// Null does not satisfy the is test, so it is refused here along with values of other
			// types.
			if (!(value is AssignmentProductUsage))
				throw new ArgumentException("value should be AssignmentProductUsage for this collection", "value");
		}

	}
}
