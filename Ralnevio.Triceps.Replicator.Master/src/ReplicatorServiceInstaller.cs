/*
 * Installer that registers the master replication service with Windows, taking its names from
 * MasterReplicatorService.
 */
using System.ComponentModel;
using Ralnevio.Jacar.WindowsService;

namespace Ralnevio.Triceps.Replicator.Master
{
	/// <summary>
	/// RunInstaller(true) lets installation tools such as InstallUtil find and run this installer.
	/// </summary>
	[RunInstaller(true)]
	public class ReplicatorServiceInstaller : WindowsServiceInstallerBase
	{
		protected override string DisplayName
		{
			get { return MasterReplicatorService.DisplayPublicName; }
		}

		protected override string ServiceName
		{
			get { return MasterReplicatorService.ServicePublicName; }
		}

		protected override string Description
		{
			get { return "Master replication companion service, provides data to the Master Replicator Instance"; }
		}
	}
}
