//@generated
//To modify edit the xmlschema file: 4_Assemblies/Core/SemanticSchema.xmlschema
namespace Ralnevio.Triceps.Core.Entities
{
	using System;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	
	
using Ralnevio.Jacar.Entity;

public class AddressCollection : EntityCollection {
		public AddressCollection(CollectionState state) : base(state){}
		public AddressCollection() {}
		public void Insert(int index, Address value)
		{
			List.Insert(index, value);
		}
		
		public int Add(Address value)
		{
			return List.Add(value);
		}
		
		public void Remove(Address value)
		{
			List.Remove(value);
		}
		
		public Address this[int index]
		{
			get 
			{
				return (Address) List[index];
			}
			set 
			{
				List[index] = value;
			}
		}
		
		public int IndexOf(Address value)
		{
			return List.IndexOf(value);
		}
		
		public bool Contains(Address value)
		{
			return List.Contains(value);
		}
		
		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			
			if (!(value is Address))
				throw new ArgumentException("value should be Address for this collection", "value");
		}
	}	
}
