/*
 * Keeps a list of AbstractMaterial entities on top of EntityCollection. Each typed member passes
 * its argument straight to the base List, and the indexer casts items back on read. OnValidate
 * adds a type test after the base checks, so anything that is not an AbstractMaterial is refused
 * with ArgumentException.
 */
using System;

using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class AbstractMaterialCollection : EntityCollection 
	{
		public AbstractMaterialCollection(CollectionState state) : base(state)
		{
		}

		public AbstractMaterialCollection()
		{
		}

    public void Insert(int index, AbstractMaterial value) 
    {
      List.Insert(index, value);
    }

    public int Add(AbstractMaterial value) 
    {
      return (List.Add(value));
    }

    public void Remove(AbstractMaterial value) 
    {
      List.Remove(value);
    }

    public AbstractMaterial this[int index] 
    {
      get { return ((AbstractMaterial)(List[index])); }
      set { List[index] = value; }
    }

    public int IndexOf(AbstractMaterial value) 
    {
      return (List.IndexOf(value));
    }

    public bool Contains(AbstractMaterial value)
    {
        return (List.Contains(value));
    }

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			// The is test is also false for null, so a null value fails here after the base
			// validation has run.
			if (!(value is AbstractMaterial))
				throw new ArgumentException("value should be AbstractMaterial for this collection", "value");
		}

	}
}
