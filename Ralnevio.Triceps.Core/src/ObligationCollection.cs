/*
 * Wraps the base collection's untyped List so that callers can insert, add, remove, index, search
 * and test membership using Obligation values, with each member passing straight through to List.
 */
using System;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Summary description for OrderCollection
	/// </summary>
	public class ObligationCollection : TricepsEntityCollection
	{
		public ObligationCollection()
		{
		}

		public ObligationCollection(CollectionState state)
			:base (state)
		{
		}

		public void Insert(int index, Obligation value)
		{
			this.List.Insert(index, value);
		}
		
		public int Add(Obligation value)
		{
			return this.List.Add(value);
		}

		public void Remove(Obligation value) 
		{
			this.List.Remove(value);
		}

		public Obligation this[int index]
		{
			get
			{
				return (Obligation)this.List[index];
			}
			set
			{ 
				this.List[index] = value; 
			}
		}


		public int IndexOf(Obligation value) 
		{
			return this.List.IndexOf(value);
		}

		public bool Contains(Obligation value) 
		{
			return this.List.Contains(value);
		}

		/// <summary>
		/// Runs the base check first, then throws ArgumentException for anything that is not an
		/// Obligation; null is rejected too, because the is test is false for null.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			base.OnValidate (value);
			if (!(value is Obligation)) 
			{
				throw new ArgumentException("value should be Obligation for this collection", "value");
			}
		}
	}
}
