using System;

namespace Ralnevio.Jacar.ServiceModel
{
	/// <summary>
	/// Provides services factory for global services.
	/// </summary>
	/// <remarks>
	/// Typicaly provides access to data bound services.
	/// </remarks>
	public class SingletonServiceFactory : IServiceFactory
	{
		private Type _type;
		/// <summary>
		/// Stays null until the first Create when built on demand, otherwise it is filled in the
		/// constructor.
		/// </summary>
		private object _instance;

		/// <summary>
		/// Initializes a new instance of the <see cref="SingletonServiceFactory"/> class.
		/// </summary>
		/// <param name="serviceType">Type of the service.</param>
		/// <param name="onDemand">if set to <c>true</c>, service gets
		/// created on first request.</param>
		public SingletonServiceFactory(Type serviceType, bool onDemand)
		{
			if (serviceType == null)
				throw new ArgumentNullException(nameof(serviceType));

			this._type = serviceType;

			// Eager creation always uses the parameterless constructor, so later Create arguments
			// are ignored.
			if (!onDemand)
				this._instance = Activator.CreateInstance(serviceType);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SingletonServiceFactory"/> class.
		/// </summary>
		/// <param name="serviceType">Type of the service.</param>
		public SingletonServiceFactory(Type serviceType) : this(serviceType, true)
		{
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
		/// <param name="args">The args.</param>
		/// <returns>
		/// A <see cref="System.Object"/> to use, or <b>null</b>.
		/// </returns>
		public object Create(params object[] args)
		{
			// Double-checked creation: the outer test skips the lock once an instance exists, and
			// the inner test stops two threads from both creating one.
			if (this._instance == null)
			{
				// The lock is taken on the factory object itself.
				lock (this)
				{
					if (this._instance == null)
						this._instance = Activator.CreateInstance(this._type, args);
				}
			}
			// Only the first successful Create uses its args. Every later call returns the same
			// instance whatever it passes.
			return this._instance;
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
			return "Singleton factory for type " + this._type.FullName;
		}

		/// <summary>
		/// Equality looks only at the type, not at whether an instance exists yet.
		/// </summary>
		public override bool Equals(object obj)
		{
			SingletonServiceFactory sf = obj as SingletonServiceFactory;
			if (sf == null)
				return false;

			return sf._type.Equals(this._type);
		}

		public override int GetHashCode()
		{
			return typeof(SingletonServiceFactory).GetHashCode() ^ _type.GetHashCode();
		}
	}
}
