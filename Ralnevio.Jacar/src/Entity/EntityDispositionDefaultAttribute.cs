/*
 * Repeatable, inherited property attribute that stores one string value as given, null included,
 * and returns it through Value.
 */
using System;

namespace Ralnevio.Jacar.Entity
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public class EntityDispositionDefaultAttribute : Attribute
	{
		private readonly string _value;

		public EntityDispositionDefaultAttribute(string value)
		{
			_value = value;
		}

		public string Value
		{
			get { return _value; }
		}
	}
}
