using System;

namespace Ralnevio.Jacar.ServiceModel
{
	/// <summary>
	/// Registers a <see cref="IServiceFactory"/> implementation type.
	/// </summary>
	/// <remarks>
	/// Factory's type can be inherited from the parent type, however arguments cannot.
	/// </remarks>
	[AttributeUsage(AttributeTargets.Class, Inherited = true,
		AllowMultiple = false)]
	public sealed class ServiceFactoryAttribute : Attribute
	{
		private Type type;
		/// <summary>
		/// Null when no arguments were given.
		/// </summary>
		private object[] args;

		/// <summary>
		/// Registered service factory type.
		/// </summary>
		public Type Type
		{
			get { return type; }
		}

		/// <summary>
		/// Factory arguments passed to the <see cref="IServiceFactory.Create"/>.
		/// </summary>
		public object[] Arguments
		{
			get { return args; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceFactoryAttribute"/> class.
		/// </summary>
		/// <param name="type">Type of the service factory class.</param>
		/// <param name="args">Arguments required for service instantiation.</param>
		public ServiceFactoryAttribute(Type type, params object[] args)
		{
			// The interface is looked up by short name only, so an unrelated interface named
			// IServiceFactory would also pass.
			if (type.GetInterface(typeof(IServiceFactory).Name) == null)
				throw new ArgumentException(LS.InvalidServiceFactory(type.FullName));

			this.type = type;
			this.args = args;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceFactoryAttribute"/> class.
		/// </summary>
		/// <param name="type">Type of the service factory class.</param>
		/// <remarks>
		/// Service created without any arguments passed.
		/// </remarks>
		public ServiceFactoryAttribute(Type type) : this(type, null)
		{
		}
	}
}
