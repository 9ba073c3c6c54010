using Ralnevio.Jacar.Data;

namespace Ralnevio.Triceps.Replicator.Core
{
	/// <summary>
	/// Informace o stranach replikace pro danou firmu (distributor muze obsluhovat
	/// vice firem). Je predavana jako predvypocetena informace v volani SendReplicaes.
	/// </summary>
	public class CompanyReplicationInfo
	{
		/// <summary>
		/// Name identifies the company's database; the distributor may serve several.
		/// </summary>
		private string _name;
		/// <summary>
		/// Services lists the subscriber servers for this company, kept apart from the
		/// distributor's own entry.
		/// </summary>
		private SlaveServiceInfo[] _services;
		private SlaveServiceInfo _distributor;

		/// <summary>
		/// Identifikace databaze
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Servery odberatelu replikace
		/// </summary>
		public SlaveServiceInfo[] Services
		{
			get { return _services; }
			set { _services = value; }
		}

		/// <summary>
		/// Server distributora
		/// </summary>
		public SlaveServiceInfo Distributor
		{
			get { return _distributor; }
			set { _distributor = value; }
		}
	}
}
