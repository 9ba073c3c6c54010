/*
 * Typed list of CurrencyRate entities over EntityCollection. The typed members delegate directly
 * to the base List, and the indexer casts stored items back to CurrencyRate. The OnValidate
 * override adds a type check after the base validation, so values of any other type are refused.
 */
using System;

using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class CurrencyRateCollection : EntityCollection 
	{
		public CurrencyRateCollection(CollectionState state) : base(state)
		{
		}

		public CurrencyRateCollection()
		{
		}

    public void Insert(int index, CurrencyRate value) 
    {
      List.Insert(index, value);
    }

    public int Add(CurrencyRate value) 
    {
      return (List.Add(value));
    }

    public void Remove(CurrencyRate value) 
    {
      List.Remove(value);
    }

    public CurrencyRate this[int index] 
    {
      get { return ((CurrencyRate)(List[index])); }
      set { List[index] = value; }
    }

    public int IndexOf(CurrencyRate value) 
    {
      return (List.IndexOf(value));
    }

    public bool Contains(CurrencyRate value)
    {
        return (List.Contains(value));
    }

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			// The is test also returns false for null, so a null rate throws ArgumentException
			// here.
			if (!(value is CurrencyRate))
				throw new ArgumentException("value should be CurrencyRate for this collection", "value");
		}

	}
}
