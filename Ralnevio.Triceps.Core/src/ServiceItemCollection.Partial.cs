using System;

using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed list of ServiceItem; OnValidate rejects any other type, including items added through
	/// the untyped IList.
	/// </summary>
	public class ServiceItemCollection : EntityCollection 
	{
		public ServiceItemCollection(CollectionState state) : base(state)
		{
		}

		public ServiceItemCollection()
		{
		}

    public void Insert(int index, ServiceItem value) 
    {
      List.Insert(index, value);
    }

    public int Add(ServiceItem value) 
    {
      return (List.Add(value));
    }

    public void Remove(ServiceItem value) 
    {
      List.Remove(value);
    }

    public ServiceItem this[int index] 
    {
      get { return ((ServiceItem)(List[index])); }
      set { List[index] = value; }
    }

    public int IndexOf(ServiceItem value) 
    {
      return (List.IndexOf(value));
    }

    public bool Contains(ServiceItem value)
    {
        return (List.Contains(value));
    }

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			// Runs after base validation; adding a non-ServiceItem throws ArgumentException.
			if (!(value is ServiceItem))
				throw new ArgumentException("value should be ServiceItem for this collection", "value");
		}

	}
}
