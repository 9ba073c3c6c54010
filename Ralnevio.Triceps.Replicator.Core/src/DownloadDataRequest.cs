using System;
using Ralnevio.Jacar.Data;

namespace Ralnevio.Triceps.Replicator.Core
{
	/// <summary>
	/// Implementace pozadavku na download dat.
	/// </summary>
	[Serializable]
	public class DownloadDataRequest : DataPackageRequest
	{
		/// <summary>
		/// Target pozadavku
		/// </summary>
		private string _target;

		/// <summary>
		/// Vytvori pozadavek.
		/// </summary>
		/// <param name="sourceType">Typ zdroje pozadavku</param>
		/// <param name="connection">Source Connection</param>
		/// <param name="target">Target</param>
		/// <param name="session">Session</param>
		/// <param name="senderHost">Host odesilatele</param>
		/// <param name="companyName">Jmeno firmy</param>
		public DownloadDataRequest(PackageSourceType sourceType,IDatabaseConnectionInfo connection,string target,Guid session,string senderHost,string companyName)
			: base( PackageType.Download, sourceType, connection, session, senderHost, companyName )
		{
			_target=target;
		}

		/// <summary>
		/// Target pozadavku
		/// </summary>
		public string Target
		{
			get {return _target;}
		}
	}
}
