using System;

namespace Ralnevio.Jacar.ServiceModel
{
	/// <summary>
	/// Declares dependency of runtime services.
	/// </summary>
	[AttributeUsage (AttributeTargets.Class,
		Inherited = false, AllowMultiple = true)]
	public sealed class ServiceDependsOnAttribute : Attribute
	{
		/// <summary>
		/// Not checked for null.
		/// </summary>
		private Type type;

		/// <summary>
		/// Gets the type <see cref="Type"/> of service.
		/// </summary>
		public Type Type
		{
			get { return type; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceDependsOnAttribute"/> class.
		/// </summary>
		/// <param name="t"><see cref="Type"/> of dependency.</param>
		public ServiceDependsOnAttribute(Type t)
		{
			type = t;
		}
	}
}
