/*
 * Base for replication request messages. The message type is always Request. The package type,
 * package source type and database connection given to the constructor are passed on by subclasses
 * and cannot change after construction.
 */
using System;
using System.Data.SqlClient;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Replicator.Core
{
	[Serializable]
	public abstract class DataPackageRequest : Message
	{
		PackageSourceType _sourceType;
		PackageType _packageType;
        /// <summary>
        /// Null unless a subclass passes a connection; the getter returns whatever was given.
        /// </summary>
        IDatabaseConnectionInfo _connection = null;

        public DataPackageRequest(PackageType packageType, PackageSourceType sourceType, IDatabaseConnectionInfo connection, Guid session, string senderHost, string companyName): base(MessageType.Request, session, senderHost, companyName)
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
