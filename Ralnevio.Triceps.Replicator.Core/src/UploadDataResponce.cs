using System;
using Ralnevio.Jacar.Data;

namespace Ralnevio.Triceps.Replicator.Core
{
	/// <summary>
	/// Upload response carrying the package and its target back to the sender.
	/// </summary>
	[Serializable]
	public class UploadDataResponce : DataPackageResponce
	{
		private Package _package;
		private string _target;

		/// <summary>
		/// Vytvori odpoved typu data package response. 
		/// </summary>
		/// <param name="package">Hodnota</param>
		/// <param name="target">Hodnota</param>
		/// <param name="session">Hodnota</param>
		/// <param name="companyName">Hodnota</param>
		public UploadDataResponce(Package package,string target,Guid session,string companyName)
			: this(package,package.SourceType,null,target,session,System.Environment.MachineName,companyName)
		{
		}


		/// <summary>
		/// Vytvori odpoved typu data package response. 
		/// </summary>
		/// <param name="package">Hodnota</param>
		/// <param name="target">Hodnota</param>
		/// <param name="session">Hodnota</param>
		/// <param name="companyName">Hodnota</param>
		/// <param name="sourceType">Hodnota</param>
		/// <param name="connection"></param>
		/// <param name="senderHost"></param>
		public UploadDataResponce(Package package,PackageSourceType sourceType,IDatabaseConnectionInfo connection,string target,Guid session,string senderHost,string companyName)
			: base(PackageType.Upload,sourceType,connection,session,senderHost,companyName)
		{
			_package=package;
			_target=target;
		}

		/// <summary>
		/// Vrati package k upload.
		/// </summary>
		public Package Package
		{
			get {return _package;}
		}

		/// <summary>
		/// Vrati target k upload.
		/// </summary>
		public string Target
		{
			get {return _target;}
		}
	}
}
