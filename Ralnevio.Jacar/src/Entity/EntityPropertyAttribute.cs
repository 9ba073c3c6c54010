/*
 * Property attribute with an optional name. The parameterless constructor leaves Name null, while
 * the string constructor rejects null, so a null Name means none was given.
 */
using System;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Atrybut informuje deskryptor o właściwości.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class EntityPropertyAttribute : System.Attribute
	{
		private readonly string _name;

		public EntityPropertyAttribute()
		{ }

		public EntityPropertyAttribute(string name)
		{
			if (name == null) throw new ArgumentNullException("name");
			_name = name;
		}

		public string Name
		{
			get { return _name; }
		}
	}
}
