/*
 * Typed wrapper over EntityCollection for AbstractMaterialUsage entities. Insert, Add, Remove,
 * IndexOf, Contains and the indexer forward unchanged to the base List, and the getter casts the
 * stored object back. The OnValidate override narrows validation to this one element type on top
 * of whatever the base checks.
 */
using System;

using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class AbstractMaterialUsageCollection : EntityCollection 
	{
		public AbstractMaterialUsageCollection(CollectionState state) : base(state)
		{
		}

		public AbstractMaterialUsageCollection()
		{
		}

    public void Insert(int index, AbstractMaterialUsage value) 
    {
      List.Insert(index, value);
    }

    public int Add(AbstractMaterialUsage value) 
    {
      return (List.Add(value));
    }

    public void Remove(AbstractMaterialUsage value) 
    {
      List.Remove(value);
    }

    public AbstractMaterialUsage this[int index] 
    {
      get { return ((AbstractMaterialUsage)(List[index])); }
      set { List[index] = value; }
    }

    public int IndexOf(AbstractMaterialUsage value) 
    {
      return (List.IndexOf(value));
    }

    public bool Contains(AbstractMaterialUsage value)
    {
        return (List.Contains(value));
    }

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			// The is test is false for null as well as for other types, so null values are
			// rejected here with ArgumentException.
			if (!(value is AbstractMaterialUsage))
				throw new ArgumentException("value should be AbstractMaterialUsage for this collection", "value");
		}

	}
}
