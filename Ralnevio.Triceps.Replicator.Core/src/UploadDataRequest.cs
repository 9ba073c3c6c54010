/*
 * Upload request that carries a Package and a target name. The base is built with
 * PackageType.Upload and the package's own source type, so package is dereferenced before the body
 * runs and must not be null.
 */
using System;
using Ralnevio.Jacar.Data;

namespace Ralnevio.Triceps.Replicator.Core
{
	[Serializable]
	public class UploadDataRequest : DataPackageRequest
	{
		private string _target;
		private Package _package;

		public UploadDataRequest(Package package,IDatabaseConnectionInfo connection,string target,Guid session,string senderHost,string companyName)
			: base( PackageType.Upload, package.SourceType, connection, session, senderHost, companyName )
		{
			_target=target;
			_package=package;
		}

		/// <summary>
		/// Target
		/// </summary>
		public string Target
		{
			get {return _target;}
		}

		/// <summary>
		/// Package
		/// </summary>
		public Package Package
		{
			get {return _package;}
		}
	}
}
