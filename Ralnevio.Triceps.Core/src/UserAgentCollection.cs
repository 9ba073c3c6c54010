//@generated
//To modify edit the xmlschema file: 4_Assemblies/Core/SemanticSchema.xmlschema
namespace Ralnevio.Triceps.Core.Entities
{
	using System;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	
	
using Ralnevio.Jacar.Entity;

public class UserAgentCollection : EntityCollection {
		public UserAgentCollection(CollectionState state) : base(state){}
		public UserAgentCollection() {}
		public void Insert(int index, UserAgent value)
		{
			List.Insert(index, value);
		}
		
		public int Add(UserAgent value)
		{
			return List.Add(value);
		}
		
		public void Remove(UserAgent value)
		{
			List.Remove(value);
		}
		
		public UserAgent this[int index]
		{
			get 
			{
				return (UserAgent) List[index];
			}
			set 
			{
				List[index] = value;
			}
		}
		
		public int IndexOf(UserAgent value)
		{
			return List.IndexOf(value);
		}
		
		public bool Contains(UserAgent value)
		{
			return List.Contains(value);
		}
		
		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			
			if (!(value is UserAgent))
				throw new ArgumentException("value should be UserAgent for this collection", "value");
		}
	}	
}
