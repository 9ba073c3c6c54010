/*
 * Base for replication replies, mirroring the request base: the message type is always Responce,
 * and the package type, source type and connection from the constructor are exposed read-only.
 */
using System;
using Ralnevio.Jacar.Data;

namespace Ralnevio.Triceps.Replicator.Core
{
	[Serializable]
	public abstract class DataPackageResponce : Message
	{
		PackageSourceType _sourceType;
		PackageType _packageType;
        /// <summary>
        /// May stay null; the short DownloadDataResponce constructor always passes null here.
        /// </summary>
        IDatabaseConnectionInfo _connection = null;

        public DataPackageResponce(PackageType packageType, PackageSourceType sourceType, IDatabaseConnectionInfo connection, Guid session, string senderHost, string companyName)
            : base(MessageType.Responce, session, senderHost, companyName)
		{
			_packageType = packageType;
			_sourceType = sourceType;
            _connection = connection;
		}

		public PackageType PackageType
		{
			get { return _packageType;}
		}

        public PackageSourceType SourceType
		{
			get { return _sourceType;}
		}


        public IDatabaseConnectionInfo Connection
        {
            get { return _connection; }
        }
    }
}
