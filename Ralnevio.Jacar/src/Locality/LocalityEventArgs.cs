using System;

namespace Ralnevio.Jacar.Locality
{
	/// <summary>
	/// Event args, that contains locality information.
	/// </summary>
	public class LocalityEventArgs: EventArgs
	{
		/// <summary>
		/// Not checked for null.
		/// </summary>
		private readonly LocalityObject _locality;
		/// <summary>
		/// Initializes a new instance of the <see cref="LocalityEventArgs"/> class.
		/// </summary>
		/// <param name="locality">The locality.</param>
		public LocalityEventArgs(LocalityObject locality)
		{
			_locality = locality;
		}

		/// <summary>
		/// Locality object
		/// </summary>
		public LocalityObject Locality
		{
			get { return _locality; }
		}
	
	}
}
