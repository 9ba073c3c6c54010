namespace Ralnevio.Triceps.Replicator.Core
{
	/// <summary>
	/// The numeric values are fixed and form part of the message format.
	/// </summary>
	public enum PackageType
	{
		/// <summary>
		/// Download dat.
		/// </summary>
		Download=0,
		/// <summary>
		/// Upload dat
		/// </summary>
		Upload=1
	}
}
