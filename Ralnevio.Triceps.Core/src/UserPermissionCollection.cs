/*
 * Gives the base entity collection typed UserPermission calls for insert, add, remove, index
 * access, lookup and membership, all passing straight to the base List, while OnValidate is meant
 * to keep anything else out of that list.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	#region ---  UserPermissionCollection Class -----
	public class  UserPermissionCollection : EntityCollection 
	{
		#region Constructors
		public UserPermissionCollection( CollectionState state ) : base(state) {}
		public UserPermissionCollection() {}
		#endregion
		
		#region Methods

		public void Insert(int index, UserPermission value) 
		{
			List.Insert(index, value);
		}
		
		public int Add(UserPermission value) 
		{
			return (List.Add(value));
		}
		public void Remove(UserPermission value) 
		{
			List.Remove(value); 
		}
		
		public UserPermission this[int index] 
		{
			get { return ((UserPermission)(List[index])); }
			set { List[index] = value; }
		}

		public int IndexOf(UserPermission value) 
		{
			return (List.IndexOf(value));
		}
		
		public bool  Contains(UserPermission value) 
		{
			return (List.Contains(value));
		}
		
		/// <summary>
		/// Base validation runs first, then any value that fails the UserPermission type test
		/// throws ArgumentException, and that includes null because a null reference is never
		/// matched by "is".
		/// </summary>
		protected override void OnValidate(object value) 
		{
			base.OnValidate(value);
			if (!(value is UserPermission))
				throw new ArgumentException("value should be UserPermission for this collection", "value");
		}
		
		#endregion
	}


	#endregion
}
