using System;

namespace Ralnevio.Jacar.ServiceModel
{
	/// <summary>
	/// Defines a service, that is instantiated by user.
	/// </summary>
	[AttributeUsage (AttributeTargets.Class,
		Inherited = false, AllowMultiple = false)]
	public sealed class ServiceManualAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceManualAttribute"/> class.
		/// </summary>
		public ServiceManualAttribute()
		{
		}
	}
}
