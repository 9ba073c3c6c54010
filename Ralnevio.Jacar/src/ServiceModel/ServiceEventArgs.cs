using System;

namespace Ralnevio.Jacar.ServiceModel
{
	/// <summary>
	/// Provides event sender arguments for the services events.
	/// </summary>
	public class ServiceEventArgs : EventArgs
	{
		private ServiceName _name;
		private object _service;

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceEventArgs"/> class.
		/// </summary>
		/// <param name="name">The <see cref="ServiceName"/> object.</param>
		/// <param name="service">The <see cref="Object"/> object.</param>
		public ServiceEventArgs(ServiceName name, object service)
		{
			// The service may be null, as when Remove finds no entry.
			this._name = name;
			this._service = service;
		}

		/// <summary>
		/// Gets the <see cref="ServiceName"/> object.
		/// </summary>
		public ServiceName ServiceName
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the <see cref="Object"/> object.
		/// </summary>
		public object Service
		{
			get { return _service; }
		}
	}
}
