/*
 * Repeatable, inherited property attribute that holds a string value and a create-only flag, both
 * stored as given with no null check on the value.
 */
using System;

namespace Ralnevio.Jacar.Entity
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public class EntityDispositionAutoAttribute : Attribute
	{
		private readonly string _value;
		private readonly bool _createOnly;

		public EntityDispositionAutoAttribute(string value, bool createOnly)
		{
			_value = value;
			_createOnly = createOnly;
		}

		public bool CreateOnly
		{
			get
			{
				return _createOnly;
			}
		}

		public string Value
		{
			get { return _value; }
		}
	}
}
