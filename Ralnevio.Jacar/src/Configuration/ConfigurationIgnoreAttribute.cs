using System;

namespace Ralnevio.Jacar.Configuration
{
	/// <summary>
	/// Marks a control whose settings are not saved to or loaded from the configuration.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ConfigurationIgnoreAttribute : Attribute
	{
	}
}
