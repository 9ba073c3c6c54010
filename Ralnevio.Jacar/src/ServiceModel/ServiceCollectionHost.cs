using System;
using System.Collections;

namespace Ralnevio.Jacar.ServiceModel
{
	/// <summary>
	/// Provides base implementation for a simple services holder.
	/// </summary>
	public class ServiceCollectionHost : IServiceCollectionHost
	{
		/// <summary>
		/// A private lock object, so outside code cannot lock on it.
		/// </summary>
		private object _sentry = new object();

		/// <summary>
		/// Maps each ServiceName to a service object or to an IServiceFactory.
		/// </summary>
		private IDictionary _services = new Hashtable();
		/// <summary>
		/// Maps a service type to an ArrayList of the names registered under it, for lookup by
		/// type.
		/// </summary>
		private IDictionary _types = new Hashtable();

		public event ServiceEventHandler ServiceAdded
		{
			// A new subscriber is first added, then called once for every service already
			// registered, so it never misses earlier additions.
			add
			{
				if (value == null)
					throw new ArgumentNullException(nameof(value));

				_serviceAdded += value;

				// Raise event on existing services
				foreach (DictionaryEntry entry in this._services)
					value(this, new ServiceEventArgs((ServiceName) entry.Key, entry.Value));
			}
			remove { _serviceAdded -= value; }
		}

		private ServiceEventHandler _serviceAdded;

		/// <summary>
		/// Raises <see cref="ServiceAdded"/> event.
		/// </summary>
		protected virtual void OnServiceAdded(ServiceEventArgs e)
		{
			if (_serviceAdded != null)
				_serviceAdded(this, e);
		}

		public event ServiceEventHandler ServiceRemoved;

		/// <summary>
		/// Raises <see cref="ServiceRemoved"/> event.
		/// </summary>
		protected virtual void OnServiceRemoved(ServiceEventArgs e)
		{
			if (ServiceRemoved != null)
				ServiceRemoved(this, e);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceCollectionHost"/> class.
		/// </summary>
		public ServiceCollectionHost()
		{
			// default services available
			Add(new ServiceName(typeof(IServiceCollectionHost)), this);
			// The host registers itself under both interfaces so it can be found like any other
			// service.
			Add(new ServiceName(typeof(IServiceHost)), this);
		}

		#region IServiceCollectionHost Members

		public void Add(Type type, object service)
		{
			Add(new ServiceName(type), service);
		}

		public void Add(ServiceName name, object service)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));
			if (service == null)
				throw new ArgumentNullException(nameof(service));

			// Check service or service factory
			if (!(service is IServiceFactory) && !name.Type.IsAssignableFrom(service.GetType()))
				throw new ArgumentException(LS.InvalidServiceObject);

			lock (this._sentry)
			{
				// A duplicate name is ignored quietly and raises no event.
				if (this._services.Contains(name))
					return; // already exists

				this._services.Add(name, service);

				// For quick type-based fetching add to type table
				ArrayList al = (ArrayList) this._types[name.Type];
				if (al == null)
				{
					al = new ArrayList();
					this._types.Add(name.Type, al);
				}

				al.Add(name);

				// Raise services event
				OnServiceAdded(new ServiceEventArgs(name, service));
			}
		}

		public void Remove(ServiceName name)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));

			lock (this._sentry)
			{
				// Removing an unknown name still raises ServiceRemoved, with a null service.
				object u = this._services[name];
				this._services.Remove(name);

				// Remove from type table
				ArrayList al = (ArrayList) this._types[name.Type];
				if (al != null)
					al.Remove(name);

				// Raise service event
				OnServiceRemoved(new ServiceEventArgs(name, u));
			}
		}

		public bool Contains(ServiceName name)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));

			lock (this._sentry)
			{
				bool u = this._services.Contains(name);

				// As a fallback, a registered name whose Name equals the short name of the
				// requested type also counts as contained.
				if (!u)
				{
					foreach (DictionaryEntry entry in this._services)
					{
						ServiceName n = entry.Key as ServiceName;
						if (n != null)
						{
							if (n.Name == name.Type.Name)
							{
								return true;
							}
						}
					}
				}
				return u;
			}
		}

		public object GetService(ServiceName name, params object[] args)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));

			lock (this._sentry)
			{
				// Quick search by type
				ArrayList al = (ArrayList) this._types[name.Type];
				if (al == null)
					return null;

				// Find best services match
				int n = 0;
				ServiceName u = null;
				foreach (ServiceName n2 in al)
				{
					int m = n2.MatchScore(name);
					if (m > n)
					{
						n = m;
						u = n2;
					}
				}

				// if no services matched
				if (u == null)
					return null;

				// Fetch services object
				object o = this._services[u];

				if (o is IServiceFactory)
				{
					// Use service factory to create services
					IServiceFactory f = (IServiceFactory) o;

					// A factory is asked for a new object on every lookup. Whether the result is
					// shared depends on the factory.
					o = f.Create(args);
					// A factory that returns null makes GetType throw here.
					if (!name.Type.IsAssignableFrom(o.GetType()))
						throw new ArgumentException(LS.InvalidServiceObject);
				}
				return o;
			}
		}

		public object GetService(Type type, params object[] args)
		{
			return GetService(new ServiceName(type), args);
		}

		/// <summary>
		/// Gets an array of the <see cref="ServiceName"/> objects that identifies
		/// available services of the specified type.
		/// </summary>
		/// <param name="type">Type of the service.</param>
		/// <returns>An array of services.</returns>
		/// <remarks>
		/// Use this method to determine available services of the specific type.
		/// </remarks>
		public ServiceName[] Enumerate(Type type)
		{
			if (type == null)
				throw new ArgumentNullException(nameof(type));

			lock (this._sentry)
			{
				ArrayList al = (ArrayList) this._types[type];
				if (al == null)
					return new ServiceName[0];
				// A copy is returned, so callers cannot change the type table.
				return (ServiceName[]) al.ToArray(typeof(ServiceName));
			}
		}

		/// <summary>
		/// Gets an array of the <see cref="ServiceName"/> objects that identifies all
		/// available services.
		/// </summary>
		/// <returns>An array of services.</returns>
		public ServiceName[] Enumerate()
		{
			ArrayList al = new ArrayList();
			lock (this._sentry)
			{
				foreach (ArrayList al2 in this._types.Values)
					al.AddRange(al2);
			}
			return (ServiceName[]) al.ToArray(typeof(ServiceName));
		}

		#endregion
	}
}
