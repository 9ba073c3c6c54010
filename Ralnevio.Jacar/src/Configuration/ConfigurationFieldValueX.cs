/*
 * Attribute that carries one string value, set by its constructor and kept read-only.
 */
using System;

namespace Ralnevio.Jacar.Configuration
{
	public class ConfigurationFieldValueX : Attribute
	{
		private readonly string _value;

		public ConfigurationFieldValueX(string value)
		{
			_value = value;
		}
	}
}
