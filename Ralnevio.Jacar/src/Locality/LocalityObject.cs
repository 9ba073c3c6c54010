using System;
using Ralnevio.Jacar.ServiceModel;

namespace Ralnevio.Jacar.Locality
{
	/// <summary>
	/// Provides services for specified object owner.
	/// </summary>
	public class LocalityObject
	{
		/// <summary>
		/// Owner and service are fixed at construction; neither is checked for null.
		/// </summary>
		private readonly object _owner;
		private readonly LocalityService _localityService;
		private ServiceCollectionHost _host;

		/// <summary>
		/// Initializes a new instance of the <see cref="LocalityObject"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="localityService"></param>
		public LocalityObject(object owner, LocalityService localityService)
		{
			_owner = owner;
			_localityService = localityService;
		}

		/// <summary>
		/// Owner object
		/// </summary>
		public object Owner
		{
			get { return _owner; }
		}

		/// <summary>
		/// Locality service that created this instance.
		/// </summary>
		protected LocalityService LocalityService
		{
			get { return _localityService; }
		}

		/// <summary>
		/// Returns null until LocalServices has been touched and a service added.
		/// </summary>
		public virtual object GetService(ServiceName name)
		{
			if (name == null) throw new ArgumentNullException("name");
			return _host != null ? _host.GetService(name) : null;
		}

		public object GetService(Type type)
		{
		    return GetService(new ServiceName(type));
		}

		public object GetService(Type type, string name)
		{
		    return GetService(new ServiceName(type, name));
		}

	    /// <summary>
		/// Local services. You can add any services here.
		/// </summary>
		public ServiceCollectionHost LocalServices
		{
			// Created lazily on first access, so objects that never use local services carry no
			// host.
			get
			{
			    if(_host == null)
			    {
			        _host = new ServiceCollectionHost();
			        _host.ServiceAdded += ServiceCollectionChanged;
			        _host.ServiceRemoved += ServiceCollectionChanged;
			    }
				
                return _host;
			}
		}

		/// <summary>
		/// Every add or remove in the host is reported as ContextChanged.
		/// </summary>
		private void ServiceCollectionChanged(object sender, ServiceEventArgs e)
		{
			OnContextChanged(e);
		}

		[field: NonSerialized]
		public event EventHandler ContextChanged;
        /// <summary>
		/// Raises the locality changed event.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected virtual void OnContextChanged(EventArgs e)
		{
			if (ContextChanged != null)
				ContextChanged(this, EventArgs.Empty);
		}

		[field: NonSerialized]
		public event EventHandler ContextChanging;

		/// <summary>
		/// Raises the locality changing event.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected virtual void OnContextChanging(EventArgs e)
		{
			if (ContextChanging != null)
				ContextChanging(this, EventArgs.Empty);
		}
	}
}
