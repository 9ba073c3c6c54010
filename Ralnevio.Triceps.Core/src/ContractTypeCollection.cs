/*
 * Gives typed ContractType access over the inherited List by passing each operation straight to
 * it, while OnValidate rejects values of any other type.
 */
using System;
using System.Xml.Serialization;
using Ralnevio.Jacar.Entity;
using System.Security.Cryptography;
using System.Collections.Generic;


namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	///Wrapper around an IList to restrict the content to ContractType.	///</summary>
	public class ContractTypeCollection: EntityCollection		
	{
		public void Insert(int index, ContractType value)
		{
			List.Insert(index, value);
		}
	
		public int Add(ContractType value)
		{
			return List.Add(value);
		}
		
		public void Remove(ContractType value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// The new modifier hides the base indexer, so callers read ContractType values without
		/// casting.
		/// </summary>
		public new ContractType this[int index]
		{
			get { return (ContractType)(List[index]); }
			set { List[index]=value; }
		}
	
		public int IndexOf(ContractType value)
		{
			return List.IndexOf(value);
		}
		
		public bool Contains(ContractType value)
		{
			return List.Contains(value);
		}
		
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// A null value also fails this test, so null is rejected here along with values of
			// other types.
			if(!(value is ContractType))
				throw new ArgumentException ("value should be ContractType for this collection","value");
		}
	}

}
