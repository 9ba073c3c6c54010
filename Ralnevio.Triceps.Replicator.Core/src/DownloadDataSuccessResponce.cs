/*
 * Marks a successful download reply. Both constructors pass every argument unchanged to
 * DownloadDataResponce, so it adds no state of its own and carries the same package, target,
 * source type and connection.
 */
using System;

using Ralnevio.Jacar.Data;

namespace Ralnevio.Triceps.Replicator.Core
{
	[Serializable]
	public class DownloadDataSuccessResponce  : DownloadDataResponce
	{
        public DownloadDataSuccessResponce(Package package, string target, Guid session, string companyName) : base(package, target, session, companyName)
		{
		}

        public DownloadDataSuccessResponce(Package package, PackageSourceType sourceType, IDatabaseConnectionInfo connection, string target, Guid session, string senderHost, string companyName)
            : base(package, sourceType, connection, target, session, senderHost, companyName)
		{
        }
    }
}
