using Elvezo.ComponentModel;
using System;
using System.Collections.Specialized;

namespace Ralnevio.Jacar.ServiceModel
{
	/// <summary>
	/// Represents base class for runtime services.
	/// </summary>
	/// <remarks>
	/// Simplifies implementation of runtime techniques by providing
	/// most of the required operations: starting and stopping, and 
	/// notification of the events.
	/// </remarks>
	[Serializable()]
	public abstract class RuntimeServiceBase : MarshalByRefObject, IRuntimeService
	{
		/// <summary>
		/// Stays false if StartService throws, because the flag is set only after it returns.
		/// </summary>
		private bool _isStarted = false;

		/// <summary>
		/// The parameters are not serialized, so after deserialization this field is null.
		/// </summary>
		[NonSerialized]
		private StringDictionary _parameters = new StringDictionary();

		#region IRuntimeService Members

		protected abstract void StartService(IProgress progress);

		/// <summary>
		/// Gets the started.
		/// </summary>
		/// <value>The started.</value>
		public bool Started
		{
			get { return _isStarted; }
		}

		protected abstract void StopService(IProgress progress);

		#endregion

		#region IRAS3Service Members

		/// <summary>
		/// Gets the <see cref="StringDictionary"/> collection with a service parameters,
		/// filled with host.
		/// </summary>
		protected StringDictionary Parameters
		{
			get { return _parameters; }
		}

		public void SetParameter(string name, string value)
		{
			// StringDictionary.Add throws on a duplicate name. Keys are case-insensitive, so names
			// differing only in case also collide.
			_parameters.Add(name, value);
		}

		public void Start(IProgress progress = null)
		{
			// The flag is set after StartService, so a failed start leaves the service marked as
			// not started.
			StartService(progress);
			_isStarted = true;
		}

		public void Stop(IProgress progress)
		{
			// The service counts as stopped before StopService runs, even if stopping then throws.
			_isStarted = false;
			StopService(progress);
		}

		#endregion
	}
}
