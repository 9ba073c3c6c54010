/*
 * Gives typed access to BankAccount items held in the base collection's untyped List, so callers
 * can add, insert, find and index them without casts. OnValidate rejects any other type.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;


namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Collection of: BankAccount
	/// </summary>
	public class BankAccountCollection : TricepsEntityCollection
	{
		public BankAccountCollection(CollectionState state) : base(state)
		{
		}
		
		public BankAccountCollection() : base()
		{
		}

        // Strongly typed methods

		public void Insert(int index, BankAccount value)
		{
			base.List.Insert(index, value);
		}

	
		public int Add(BankAccount value)
		{
			return base.List.Add(value);
		}

		public void Remove(BankAccount value)
		{
			base.List.Remove(value);
		}

		public BankAccount this[int index]  
		{
			// This cast relies on OnValidate having kept out every non-BankAccount value.
			get { return ((BankAccount)(base.List[index])); }
			set { base.List[index] = value; }
		}

		public int IndexOf(BankAccount value)
		{
			return base.List.IndexOf(value);
		}

		public bool Contains(BankAccount value)
		{
			return base.List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// A null value also fails this test and throws ArgumentException, because null is
			// never a BankAccount.
			if (!(value is BankAccount))
				throw new ArgumentException("value should be BankAccount for this collection", "value");
		}
	}
}
