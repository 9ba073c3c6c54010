/*
 * Typed wrappers over EntityCollection for SecurityGroup and Department entities, both built the
 * same way. Each forwards its typed operations to the inherited List and casts on read. OnValidate
 * adds a type check after the base validation.
 */
using System;

using Elvezo.Collections;

using Ralnevio.Jacar.Entity;

#pragma warning disable 1591

namespace Ralnevio.Triceps.Core.Entities
{
	#region SecurityGroupCollection class
	public class SecurityGroupCollection : EntityCollection
	{
		public SecurityGroupCollection(CollectionState state) : base(state) { }
		public SecurityGroupCollection() : base() { }
		public void Insert(int index, SecurityGroup value)
		{
			List.Insert(index, value);
		}
		public int Add(SecurityGroup value)
		{
			return List.Add(value);
		}
		/// <summary>
		/// The new keyword hides the base Remove, so code holding the typed collection reaches this
		/// SecurityGroup overload.
		/// </summary>
		public new void Remove(SecurityGroup value) 
		{
			List.Remove(value);
		}
		public new SecurityGroup this[int index]
		{ 
			get { return (SecurityGroup)List[index]; }
			set { List[index] = value; }
		}
		public int IndexOf(SecurityGroup value)
		{
			return List.IndexOf(value);
		}
		public bool Contains(SecurityGroup value)
		{
			return List.Contains(value);
		}
		protected override void OnValidate(object value)
		{
			// Base validation runs first. Any value that is not a SecurityGroup is then rejected
			// with an ArgumentException; null also fails the is test, so it is rejected here if
			// the base check lets it through.
			base.OnValidate( value );
			if ( ! (value is SecurityGroup) )
				throw new ArgumentException( "value should be SecurityGroup for this collection", "value" );
		}
	}
	#endregion
	
	// =================================================================================
	
	#region DepartmentCollection class
	public class DepartmentCollection : EntityCollection
	{
		public DepartmentCollection(CollectionState state) : base(state) { }
		public DepartmentCollection() : base() { }
		public void Insert(int index, Department value)
		{
			List.Insert(index, value);
		}
		public int Add(Department value)
		{
			return List.Add(value);
		}
		public new void Remove(Department value) 
		{
			List.Remove(value);
		}
		public new Department this[int index]
		{ 
			get { return (Department)List[index]; }
			set { List[index] = value; }
		}
		public int IndexOf(Department value)
		{
			return List.IndexOf(value);
		}
		public bool Contains(Department value)
		{
			return List.Contains(value);
		}
		protected override void OnValidate(object value)
		{
			base.OnValidate( value );
			// Same check as the SecurityGroup collection: null or any non-Department value throws.
			if ( ! (value is Department) )
				throw new ArgumentException( "value should be Department for this collection", "value" );
		}
	}
	#endregion
}
