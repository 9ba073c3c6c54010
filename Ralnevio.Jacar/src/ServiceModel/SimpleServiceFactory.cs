using System;

namespace Ralnevio.Jacar.ServiceModel
{
	/// <summary>
	/// Provides factory for services
	/// </summary>
	/// <remarks>
	/// Creates service instance with standard Activator
	/// </remarks>
	public class SimpleServiceFactory : IServiceFactory
	{
		/// <summary>
		/// Fixed at construction and never null, so Equals, GetHashCode and ToString can use it
		/// directly.
		/// </summary>
		private Type _type;

		/// <summary>
		/// Initializes a new instance of the <see cref="SimpleServiceFactory"/> class.
		/// </summary>
		/// <param name="serviceType">Type of the service.</param>
		public SimpleServiceFactory(Type serviceType)
		{
			if (serviceType == null)
				throw new ArgumentNullException(nameof(serviceType));
			this._type = serviceType;
		}

		/// <summary>
		/// Creates a service object.
		/// </summary>
		/// <returns>
		/// A <see cref="System.Object"/> to use, or <b>null</b>.
		/// </returns>
		public object Create()
		{
			return Create(null);
		}

		/// <summary>
		/// Creates a service object.
		/// </summary>
		/// <param name="args">Initialization arguments. If no arguments are specified, 
		/// service is created with default constructor.</param>
		/// <returns>
		/// A <see cref="System.Object"/> to use, or <b>null</b>.
		/// </returns>
		public object Create(params object[] args)
		{
			// A null or empty args selects the parameterless constructor. A missing matching
			// constructor throws from Activator.
			return Activator.CreateInstance(this._type, args);
		}

		/// <summary>
		/// Gets type of the service provided by the factory.
		/// </summary>
		public Type Type
		{
			get { return _type; }
		}

		public override string ToString()
		{
			return "Simple factory for type " + this._type.FullName;
		}

		/// <summary>
		/// Two simple factories are equal when they build the same type, which lets a shared
		/// factory entry be reused.
		/// </summary>
		public override bool Equals(object obj)
		{
			SimpleServiceFactory sf = obj as SimpleServiceFactory;
			if (sf == null)
				return false;

			return sf._type.Equals(this._type);
		}

		public override int GetHashCode()
		{
			// The factory type is mixed into the hash, so simple and singleton factories for one
			// type hash differently.
			return typeof(SimpleServiceFactory).GetHashCode() ^ _type.GetHashCode();
		}
	}
}
