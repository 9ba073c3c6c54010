namespace Ralnevio.Triceps.Replicator.Core
{
	/// <summary>
	/// Typ zdroje, u download udava odkud se bere pozadavek, u upload udava komu 
	/// je uploadovano.
	/// </summary>
	public enum PackageSourceType
	{
		/// <summary>
		/// Distributor chce stahnout data od Subscribera.
		/// </summary>
		Subscriber=0,
		/// <summary>
		/// Subscriber chce stahnout data od Distributora.
		/// </summary>
		Distributor=1
	}
}
