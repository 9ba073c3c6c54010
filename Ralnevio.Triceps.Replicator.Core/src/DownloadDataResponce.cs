/*
 * Download reply carrying a Package and a target string; its package type is always Download.
 */
using System;

using Ralnevio.Jacar.Data;

namespace Ralnevio.Triceps.Replicator.Core
{
	[Serializable]
	public class DownloadDataResponce  : DataPackageResponce
	{
		Package _package;
		string _target;

		/// <summary>
		/// The source type is taken from the package, the connection is null and the sender is this
		/// machine's name, so package must not be null.
		/// </summary>
		public DownloadDataResponce(Package package, string target, Guid session, string companyName): this(package, package.SourceType, null, target, session, Environment.MachineName, companyName)
		{
		}

        public DownloadDataResponce(Package package, PackageSourceType sourceType, IDatabaseConnectionInfo connection, string target, Guid session, string senderHost, string companyName) : base(PackageType.Download, sourceType, connection, session, senderHost, companyName)
		{
			_package=package;
			_target = target;
		}

		public Package Package
		{
			get { return _package; }
		}


		public string Target
		{
			get { return _target; }
		}
	}
}
