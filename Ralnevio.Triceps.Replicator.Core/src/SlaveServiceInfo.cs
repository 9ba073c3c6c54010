using System;
using Ralnevio.Jacar.Configuration;
using Ralnevio.Jacar.Data;
using System.Collections;

namespace Ralnevio.Triceps.Replicator.Core
{
	/// <summary>
	/// Informace o konfiguraci odberatele replikace (tzn. o info pro distributora jak k
	/// nemu komunikovat).
	/// </summary>
	public class SlaveServiceInfo
	{
		private bool _enabled;
		private string _host;
		private int _port;
		private bool _lasyHost;
		private IDatabaseConnectionInfo[] _connections; 
		private IDatabaseConnectionInfo _distributor;

		/// <summary>
		/// Values of the wrong type or missing values leave the defaults false, null and 0;
		/// Connections must exist or this throws.
		/// </summary>
		public SlaveServiceInfo(ConfigurationNode configuration)
		{
			// informace o tom, ze je server aktivni
			object enabled=configuration["Enabled"].Value;
			if (null!=enabled && enabled is bool)
				_enabled=(bool)enabled;

			// host
			object host=configuration["Host"].Value;
			if (null!=host && host is string )
				_host=(string)host;

			// port
			object port=configuration["Port"].Value;
			if (null!=port && port is int )
				_port=(int)port;

			// lasy host
			object lasyHost=configuration["LasyHost"].Value;
			if (null!=lasyHost && lasyHost is bool)
				_lasyHost=(bool)lasyHost;

			ArrayList connectionList=new ArrayList();
			ConfigurationNode connection=configuration["Connections"];
			foreach (ConfigurationNode e in connection.Nodes)
			{
				// Each node's value is a connection type built with the node and true as
				// arguments.
				IDatabaseConnectionInfo database=(IDatabaseConnectionInfo)Activator.CreateInstance((Type)e.Value,new object[] {e,true});
				// A connection counts as the distributor by its node name or its database name; a
				// later match overwrites an earlier one.
				if (e.Name=="Distributor" || database.DatabaseName.IndexOf("Distributor")!=-1)
				{
					_distributor=database;
				}
				else
					connectionList.Add(database);
			}
			// Connections never includes the distributor connection.
			_connections=(IDatabaseConnectionInfo[])connectionList.ToArray(typeof(IDatabaseConnectionInfo));
		}

		/// <summary>
		/// Podporovane databazove spojeni odberatele replikace.
		/// </summary>
		public IDatabaseConnectionInfo[] Connections
		{
			get { return _connections; }
		}

		/// <summary>
		/// Je-li nastaveno na true je dany odberatel aktivni a zaslani replikace mu
		/// mohou byt zaslany.
		/// </summary>
		public bool Enabled
		{
			get { return _enabled; }
		}

		/// <summary>
		/// Odkaz na "databazove" spojeni distributora.
		/// </summary>
		public IDatabaseConnectionInfo Distributor
		{
			get { return _distributor; }
		}

		/// <summary>
		/// Host odberatele replikace, jmeno nebo IP adresa na kterou se musi nahlasit
		/// distributor. 
		/// </summary>
		public string Host
		{
			get { return _host; }
		}

		/// <summary>
		/// Priznak LasyHost z konfigurace odberatele.
		/// </summary>
		public bool LasyHost
		{
			get { return _lasyHost; }
		}

		/// <summary>
		/// Port odberatele replikace.
		/// </summary>
		public int Port
		{
			get { return _port; }
		}

		/// <returns>Return string dump objektu.</returns>
		public override string ToString()
		{
			return string.Format("[{0}:{1}]",Host,Port);
		}
	}
}
