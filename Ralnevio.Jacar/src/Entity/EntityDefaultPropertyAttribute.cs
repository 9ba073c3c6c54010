/*
 * Attribute, used at most once on a class or interface and inherited by subclasses, that names the
 * property EntityDescriptorReflected reports as the type's default property.
 */
using System;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Summary description for EntityDefaultPropertyAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface|AttributeTargets.Class, AllowMultiple=false, Inherited=true)]
	public class EntityDefaultPropertyAttribute : System.Attribute
	{
		private readonly string _name;

		public EntityDefaultPropertyAttribute(string name)
		{
			// A null name is rejected here, so Name is never null.
			if (name == null) throw new ArgumentNullException("name");
			_name = name;
		}

		public string Name
		{
			get { return _name; }
		}
	}
}
