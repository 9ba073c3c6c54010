using System;
using System.Reflection;

namespace Ralnevio.Jacar.ServiceModel
{
	/// <summary>
	/// Provides service declaration that is valid for single type only.
	/// </summary>
	/// <remarks>
	/// Specify various manifests of the service implemented in a class.
	/// The service can be derived from base class that also marked as service, however inheritance
	/// of the attributes is not handled.
	/// </remarks>
	[AttributeUsage(AttributeTargets.Class, Inherited = false,
		AllowMultiple = true)]
	public sealed class ServiceAttribute : Attribute
	{
		private ServiceName _name;

		/// <summary>
		/// Gets a full name of the service.
		/// </summary>
		public ServiceName ServiceName
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets a user friendly name of the service.
		/// </summary>
		public string Name
		{
			get { return this._name.Name; }
		}

		/// <summary>
		/// Gets a type of the service.
		/// </summary>
		public Type Type
		{
			get { return this._name.Type; }
		}

		/// <summary>
		/// Declares a service of the specifed type.
		/// </summary>
		/// <param name="type">Type of the service.</param>
		public ServiceAttribute(Type type)
		{
			// With only a type, the service name is left to ServiceName.
			this._name = new ServiceName(type);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceAttribute"/> class.
		/// </summary>
		/// <param name="type">Type of service.</param>
		/// <param name="name">Service name.</param>
		public ServiceAttribute(Type type, string name)
		{
			this._name = new ServiceName(type, name);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceAttribute"/> class.
		/// </summary>
		/// <param name="type">Type of the service.</param>
		/// <param name="name">Service name.</param>
		/// <param name="strong">if set to <c>true</c>, binds service to
		/// the culture and version of the type's assembly.</param>
		public ServiceAttribute(Type type, string name, bool strong)
		{
			this._name = new ServiceName(type, name);
			// A strong name pins the culture and version of the type's own assembly into the name,
			// which narrows which requests can match it.
			if (strong)
			{
				AssemblyName an = type.Assembly.GetName();
				_name.CultureInfo = an.CultureInfo;
				_name.Version = an.Version;
			}
		}
	}
}
