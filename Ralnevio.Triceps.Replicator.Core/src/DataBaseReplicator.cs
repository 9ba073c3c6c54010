/*
 * Builds, applies and acknowledges replication packages between SQL Server databases through
 * per-entity views named with a "_U" suffix. A static list of replicated entity types, filtered by
 * EntityReplicationAttribute and sorted once, sets the order in which rows are read into a
 * Package. The download methods read changed rows, and their child rows, inside one serializable
 * transaction per package. The upload methods write each row through a per-type stored procedure
 * and then sync its child rows. The *Success and *Complete calls record the outcome on the source
 * afterwards. The public entry points return either the Package or the caught Exception instead of
 * throwing.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Ralnevio.Triceps.Core.Entities;
using static Ralnevio.Jacar.Application;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Tracer;
using Ralnevio.Interfaces.TracerInterfaces;

namespace Ralnevio.Triceps.Replicator.Core
{

	/// <summary>
	/// All fields are static, so the connection cache, the replicated type list and the view suffix
	/// are shared by every instance. Each public operation clones the caller's connection info, so
	/// the pool size it sets never changes the caller's object.
	/// </summary>
	public class DataBaseReplicator
	{
		/// <summary>
		/// Orders rows so that a row comes before the rows whose parent column points at it. When
		/// built with the list of rows, rows are ordered by their depth in the parent chain within
		/// that list; otherwise only direct parent and child pairs compare unequal.
		/// </summary>
		private class TopologyComparer: IComparer
		{
			/// <summary>
			/// Ordinal of the parent column within a row's Properties, found by matching the
			/// property name. Both compare modes read the parent Guid at this index.
			/// </summary>
			private int _propertyIndex;
			private PackageEntityInfo _entityInfo;
			/// <summary>
			/// Maps each row's Uuid to its parent Uuid, with Guid.Empty for a null parent. It stays
			/// null when the three-argument constructor is used alone, which selects the
			/// direct-pair mode in Compare.
			/// </summary>
			private Hashtable _parents;

			/// <summary>
			/// Chains to the three-argument constructor first, so _propertyIndex is set before the
			/// parent map is filled from the rows.
			/// </summary>
			public TopologyComparer(Type type, PackageEntityInfo entityInfo, string propertyName, IList entities)
				: this(type, entityInfo, propertyName)
			{
				_parents = new Hashtable();
				foreach (PackageEntity entity in entities)
					_parents[entity.Uuid] = (entity.Properties[_propertyIndex] != null) ? (Guid) entity.Properties[_propertyIndex] : Guid.Empty;
			}

			/// <summary>
			/// Counts how many parent links can be followed while the parent is itself a row of the
			/// list. Example: A has no parent, B's parent is A and C's parent is B. C gives B (1),
			/// then A (2), then Guid.Empty, which is not a key, so C returns 2 and A returns 0.
			/// </summary>
			private int Depth(Guid uuid)
			{
				int depth = 0;
				object parent = _parents[uuid];
				// The depth bound stops the walk after at most Count + 1 steps when parent links
				// form a loop, so a cycle yields a finite depth instead of spinning.
				while (parent != null && _parents.ContainsKey(parent) && depth <= _parents.Count)
				{
					depth++;
					parent = _parents[parent];
				}
				return depth;
			}

			/// <summary>
			/// The index counts the properties of the entityInfo argument, not those of
			/// _entityInfo. If no name matches, the index ends equal to the number of properties.
			/// </summary>
			public TopologyComparer(Type type, PackageEntityInfo entityInfo, string propertyName)
			{
				_entityInfo = PackageInfo.GetEntityInfo(type);

				_propertyIndex = 0;
				foreach (PackagePropertyInfo property in entityInfo.Properties)
				{
					if (property.PropertyName == propertyName)
						break;
					_propertyIndex++;
				}
			}

			public int Compare(object x, object y)
			{
				// The same reference is equal without reading any property.
				if (x == y)
					return 0;
				PackageEntity currentEntity = (PackageEntity) x;
				PackageEntity nextEntity = (PackageEntity) y;
				// In depth mode, shallower rows sort first, so owners are placed before everything
				// nested under them within the list.
				if (_parents != null)
					return Depth(currentEntity.Uuid).CompareTo(Depth(nextEntity.Uuid));
				Guid nextParentUuid = (nextEntity.Properties[_propertyIndex] != null) ? (Guid) nextEntity.Properties[_propertyIndex] : Guid.Empty;
				Guid currentParentUuid = (currentEntity.Properties[_propertyIndex] != null) ? (Guid) currentEntity.Properties[_propertyIndex] : Guid.Empty;
				// Returns -1 when y's parent is x, which places x first. Rows unrelated by a
				// direct link compare as equal.
				if (nextParentUuid == currentEntity.Uuid)
					return -1;
				if (currentParentUuid == nextEntity.Uuid)
					return 1;
				return 0;
			}
		}

		/// <summary>
		/// Process-wide list of CacheConnection entries, keyed by application role, host name and
		/// database name.
		/// </summary>
		private static ArrayList _cachedConnections = new ArrayList();
		/// <summary>
		/// Returns the first entry whose role, host and database match. An open connection is
		/// returned as is; any other state is replaced by a new entry whose connection is not yet
		/// open. Returns null when nothing matches.
		/// </summary>
		private DataBaseReplicator.CacheConnection FindConnection(IDatabaseConnectionInfo connectionInfo, string applicationRole)
		{
			foreach (DataBaseReplicator.CacheConnection connection in _cachedConnections)
				if (
					(connection.ApplicationRole == applicationRole) 
					&& (connection.ConnectionInfo.HostName == connectionInfo.HostName) 
					&& (connection.ConnectionInfo.DatabaseName == connectionInfo.DatabaseName)
					)
				{
					if (connection.Connection != null && connection.Connection.State == ConnectionState.Open)
						return connection;
					// The replacement entry is added at the end of the list, and its connection
					// still has to be opened by the caller.
					UnregisterConnection(connectionInfo,applicationRole);
					return RegisterConnection(connectionInfo, applicationRole);
				}				
			return null;
		}
		
		private void UnregisterConnection(IDatabaseConnectionInfo connectionInfo, string applicationRole)
		{
			foreach (DataBaseReplicator.CacheConnection connection in _cachedConnections)
			{
				if (
					(connection.ApplicationRole == applicationRole) 
					&& (connection.ConnectionInfo.HostName == connectionInfo.HostName) 
					&& (connection.ConnectionInfo.DatabaseName == connectionInfo.DatabaseName)
					)
				{
					// The loop breaks right after Remove, so the enumerator is never advanced over
					// the list it has just changed.
					_cachedConnections.Remove( connection );
					try
					{
						if(connection.Connection != null && connection.Connection.State != ConnectionState.Closed)
							connection.Connection.Close();
					}
					catch{}
					break;
				}				
			}
		}

		private DataBaseReplicator.CacheConnection RegisterConnection(IDatabaseConnectionInfo connectionInfo, string applicationRole)
		{
			DataBaseReplicator.CacheConnection connection = new CacheConnection(connectionInfo, applicationRole);
			_cachedConnections.Add(connection);
			return connection;
		}
		private class CacheConnection
		{
			public readonly IDatabaseConnectionInfo ConnectionInfo;
			public readonly SqlConnection Connection;
			public readonly string ApplicationRole;

			/// <summary>
			/// Clones the connection info so that the pool size of 1 applies only to this entry.
			/// The SqlConnection is created here but not opened.
			/// </summary>
			public CacheConnection(IDatabaseConnectionInfo connectionInfo, string applicationRole)
			{
				ApplicationRole = applicationRole;
				ConnectionInfo = connectionInfo.Clone();
				ConnectionInfo.ConnectionPoolSize = 1;
				Connection = new SqlConnection(ConnectionInfo.ConnectionString);
			}
		}

		/// <summary>
		/// Fills the replicated type list before any instance method can use it.
		/// </summary>
		static DataBaseReplicator()
		{			
			InitializeTypes();

			// Static field initializers run before the static constructor body, so _u already
			// holds "_U" here. Every view, select and stored procedure name built below gets this
			// suffix.
			_uPrefix = _u;
		}

		private static string _u = "_U";
		private static string _uu = "_UU";
		
		private static string _uPrefix;

		/// <summary>
		/// Holds the replicated entity types in EntityReplicationComparer order. Downloads iterate
		/// this list, so it also sets the order of collections inside a package.
		/// </summary>
		private static ArrayList _types = null;
		private static object Locker = new object();

		/// <summary>
		/// Guarded by Locker and the null check, so the list is built once even if several threads
		/// race to it.
		/// </summary>
		private static void InitializeTypes()
		{
			lock(Locker)
			{
				if(_types == null)
				{
					_types = new ArrayList();

					foreach (Type type in EntityDomainTriceps.ListSupportedTypes())
					{
						EntityReplicationAttribute[] replAttrs = (EntityReplicationAttribute[]) type.GetCustomAttributes(typeof(EntityReplicationAttribute), true);
						// Only the first EntityReplicationAttribute is consulted. A type is
						// skipped when it has no such attribute or the attribute says it is not
						// replicated.
						if ((replAttrs.Length == 0) || (!replAttrs[0].Replicated))
							continue;

						_types.Add(type);
					}
					_types.Sort(new EntityReplicationComparer());
				}
			}
		}

		/// <summary>
		/// Opens a pool-size-10 connection and reads the column schema of every replicated type
		/// while holding Locker. The nested Initialize takes Locker again, which works because
		/// Monitor locks are reentrant on the same thread. Failures are only traced. A later
		/// DownloadEntitiesData can still initialize an entity info from its own reader.
		/// </summary>
		private void Initialize(IDatabaseConnectionInfo connection)
		{	
			lock(Locker)
			{
				IDatabaseConnectionInfo connectionInfo = connection.Clone();
				connectionInfo.ConnectionPoolSize = 10;

				using(SqlConnection myCon = new SqlConnection(connectionInfo.ConnectionString))
				{
					try
					{
						if(myCon.State == ConnectionState.Closed)
							myCon.Open();

						foreach (Type type in _types)
							Initialize(myCon, type);
					}
					catch(Exception e)
					{
						Tracer.Trace(this, "Exception on initialize!\r\n" + e.Message + "\r\n" + e.StackTrace);
					}
					finally
					{
						myCon.Close();
					}
				}
			}
		}

		/// <summary>
		/// Checks Initialized three times: once outside the lock as a fast path, once inside the
		/// lock, and once after the reader opens. As a result, only one caller ever runs
		/// info.Initialize.
		/// </summary>
		private void Initialize(SqlConnection srcConnection, Type type)
		{
			PackageEntityInfo info = PackageInfo.GetEntityInfo(type);
			if (!info.Initialized)
				lock(Locker)
				{
					if (!info.Initialized)
						using(SqlCommand cmd = new SqlCommand())
						{
							cmd.Connection = srcConnection;
							cmd.CommandType = CommandType.Text;
							// "top 0" returns no rows, only the column schema. For a type named
							// Folder, the view read is [Folder_U].
							cmd.CommandText = string.Format("select top 0 * from [{0}{1}]", type.Name, _uPrefix);
							cmd.CommandTimeout = 60;
							using(SqlDataReader reader = cmd.ExecuteReader())
							{
								if (!info.Initialized)
									info.Initialize(reader);
							}
						}
				}
		}

		/// <summary>
		/// Runs two site stored procedures on a subscriber database and returns at once for a
		/// distributor. It runs without a transaction, and any error is traced and swallowed, so
		/// callers never see a failure.
		/// </summary>
		public void PreProcessSite(IDatabaseConnectionInfo connection, PackageSourceType sourceType)
		{
			if (sourceType == PackageSourceType.Distributor)
				return;
			IDatabaseConnectionInfo connectionInfo = connection.Clone();
			connectionInfo.ConnectionPoolSize = 1;
			using(SqlConnection myCon = new SqlConnection(connectionInfo.ConnectionString))
			{
				try
				{
					if(myCon.State == ConnectionState.Closed)
						myCon.Open();
					ExecuteNonQuery("exec sp_MoveRequestedDocument", myCon, null);
					ExecuteNonQuery("exec sp_WPS_fixSecurityGroup", myCon, null);
				}
				catch(Exception e)
				{
					Tracer.Trace(this, "Exception on PreProcessSite!\r\n" + e.Message + "\r\n" + e.StackTrace);
				}
				finally
				{
					myCon.Close();
				}
			}
		}

		/// <summary>
		/// Exceptions never escape: the result is either the built Package or the caught Exception,
		/// and callers must check which type they got.
		/// </summary>
		public object DownloadPackage(IDatabaseConnectionInfo connection, PackageSourceType sourceType, PackageType packageType, string siteName)
		{
			try
			{
				Initialize(connection);

				Tracer.Trace(
					this,
					TracerEventKind.Management,
					String.Format("Packing data from {0}@{1} ...", connection.DatabaseName, connection.HostName));
				Tracer.Trace(this, SafeConnectionString(connection.ConnectionString));

				Package pkg = DownloadDataPackage(connection, sourceType, packageType, siteName);

				Tracer.Trace(
					this,
					TracerEventKind.Management,
					String.Format("Packing complete"));

				return pkg;
			}
			catch(Exception ex)
			{
				return ex;
			}
		}


		/// <summary>
		/// Opens a pool-size-1 connection with the download application role and starts one
		/// serializable transaction. For a distributor, it reads the site's upload version and
		/// registers this package as the site's upload package. It then reads each replicated type
		/// with its child rows and commits. Any error rolls back the transaction and is rethrown,
		/// wrapped.
		/// </summary>
		private Package DownloadDataPackage(IDatabaseConnectionInfo connection, PackageSourceType sourceType, PackageType packageType, string siteName)
		{
			Package package = new Package(sourceType, packageType);

			// Traces the collections a new Package already holds, before any row is read.
			foreach (PackageEntityCollection collection in package.Entities)
			{
				Tracer.Trace(this, collection.ToString());
			}

			IDatabaseConnectionInfo connectionInfo = connection.Clone();
			connectionInfo.ConnectionPoolSize = 1;

			using(SqlConnection myCon = new SqlConnection(connectionInfo.ConnectionString))
			{
				SqlTransaction trans = null;
				
				try
				{
					Tracer.Trace(this, String.Format("Connection: {0}", SafeConnectionString(myCon.ConnectionString)));
					if(myCon.State == ConnectionState.Closed)
					{
						// The handler is attached only around Open, so the application role is set
						// exactly when this connection opens. It is detached so that later state
						// changes, such as Close, do not run it.
						myCon.StateChange += new StateChangeEventHandler( DownloadConnectionAcquired );
						myCon.Open();
						myCon.StateChange -= new StateChangeEventHandler( DownloadConnectionAcquired );
						// Marks this session as the preferred deadlock victim.
						ExecuteNonQuery("SET DEADLOCK_PRIORITY LOW", myCon, null);
					}
					Tracer.Trace(this, String.Format("Connection state: {0}", myCon.State));

					package.Begin();

					// Serializable isolation keeps the rows read here, and the marks written
					// below, from changing until commit.
					trans = myCon.BeginTransaction(IsolationLevel.Serializable, "DownloadReplicationPackage");
					
					Tracer.Trace(this, String.Format("Trans start"));

					// Stays 0 for subscriber packages. A distributor uses the site's recorded
					// upload version, so only rows with a higher Version are read.
					long siteVersion = 0;
					if (sourceType == PackageSourceType.Distributor)
					{
						Tracer.Trace(this, String.Format("DEBUG: siteName  {0}", siteName));
						siteVersion = GetSiteDbVersion(myCon, trans, packageType, siteName);
						// Recorded inside the same transaction, so a rollback also undoes the
						// registration.
						SetSiteUploadPackage(myCon, trans, package.Uuid, siteName);
					}

					Tracer.Trace(this, String.Format("DEBUG: siteVersion  {0}", siteVersion));
					foreach (Type type in _types)
					{
						PackageEntityCollection collection = DownloadEntitiesData(myCon, trans, type, package, siteVersion);
						// A null collection means the type returned no rows, and that type is left
						// out of the package.
						if (collection == null) 
							continue;

						EntityReplicationAttribute[] replAttrs = (EntityReplicationAttribute[]) type.GetCustomAttributes(typeof(EntityReplicationAttribute), true);
						// replAttrs[0] always exists here, because InitializeTypes only admits
						// types that carry the attribute.
						string priority = replAttrs[0].Priority.ToString();
						Tracer.Trace(this, String.Format("Start with entity type {0}  EntityReplication[{1}]",type.Name,  priority));

						if (collection.EntityInfo.ChildCollections != null)
						{
							foreach (PackageEntity entity in collection)
							{	
								Tracer.Trace(this, String.Format(" -- loading entity {0}", entity.Uuid));
					
								foreach (PackageChildEntityCollection childCollection in collection.EntityInfo.ChildCollections)
								{
									PackageChildEntityCollection childEntities = DownloadChildEntitiesData(myCon, trans, entity, childCollection);
									if (childEntities != null)
									{
										Tracer.Trace(this, String.Format("   -- adding children {0}  {1}", childEntities.Count, childEntities.EntityInfo.EntityDescriptor.Name));
										entity.AddChildEntyties(childEntities);
									}
								}
							}
						}
						Tracer.Trace(
							this,
							TracerEventKind.Management,
							String.Format(" * {0,-30}: Packed {1} item(s)", collection.EntityInfo.EntityDescriptor.Type.Name, collection.Count));
					
						// Snapshots Version into PackageVersion and tags the row with this
						// package. DownloadDataPackageSuccess clears ReplModified only where
						// Version still equals PackageVersion. Example: a row packed at Version 7
						// and edited to 8 before success stays marked for the next package.
						if (package.SourceType == PackageSourceType.Subscriber && package.PackageType == PackageType.Download)
						{
							// mark modified items as packed into this package
							string sql = String.Format("update [{0}] set PackageVersion = Version, PackageUuid = @PackageUuid where ReplModified<>0", type.Name);
							ExecuteNonQuery(sql, myCon, trans, new SqlParameter("@PackageUuid", package.Uuid.ToString()));
						}

						package.AddEntityCollection(collection);
					}

					// Setting trans to null after commit keeps the catch block from rolling back a
					// committed transaction.
					trans.Commit();
					trans = null;

					package.End();

					Tracer.Trace(
						this,
						TracerEventKind.Management,
						String.Format("Transaction commited."));
				}
				catch(Exception ex)
				{
					if (trans != null)
						try
						{
							trans.Rollback("DownloadReplicationPackage");
						}
						catch(SqlException)
						{
						}

					DumpException(ex);

					// Wraps with the same message and keeps the original as InnerException.
					// DumpException has already traced the whole chain.
					throw new Exception(ex.Message, ex);
				}
				finally
				{
					myCon.Close();
				}
			}

			return package;
		}

		/// <summary>
		/// Returns the first column of the first row as a long. A DBNull value throws as "not found
		/// or restricted", and an empty result throws InvalidOperationException.
		/// </summary>
		private long GetSiteDbVersion(SqlConnection connection, SqlTransaction transaction, PackageType type, string siteName)
		{
			string sql = "select dbo.fn_GetSiteUploadVersion(@SiteName)";

			using (SqlCommand cmd = new SqlCommand())
			{
				cmd.Connection = connection;
				cmd.Transaction = transaction;
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = sql;
				cmd.CommandTimeout = 60;
				// A null site name is sent as an empty string instead of DBNull.
				cmd.Parameters.Add(new SqlParameter("@SiteName", siteName ?? string.Empty));

				using(SqlDataReader reader = cmd.ExecuteReader())
				{
					while(reader.Read())
					{
						object val = reader[0];
						if (val is System.DBNull)
							throw new Exception(String.Format("Subscriber Site not found or Replication restricted [{0}]",siteName));
						return (Convert.ToInt64(val));
					}
				}
			}
			// Reached only when the function's select returns no row at all.
			throw new InvalidOperationException(String.Format("Site [{0}] not found", siteName));
		}

		private void SetSiteUploadPackage(SqlConnection connection, SqlTransaction transaction, Guid packageUuid, string siteName)
		{
			string sql = "exec sp_SetSiteUploadPackage @SiteName, @PackageUuid";
			ExecuteNonQuery(sql, connection, transaction,
				new SqlParameter("@SiteName", siteName ?? string.Empty),
				new SqlParameter("@PackageUuid", packageUuid.ToString()));
		}


		private void SetSiteDownloadPackage(SqlConnection connection, SqlTransaction transaction, Guid packageUuid, string siteName)
		{
			string sql = "exec sp_SetSiteDownloadPackage @SiteName, @PackageUuid";
			ExecuteNonQuery(sql, connection, transaction,
				new SqlParameter("@SiteName", siteName ?? string.Empty),
				new SqlParameter("@PackageUuid", packageUuid.ToString()));
		}

		private void SetSiteDownloadDateTime(SqlConnection connection, SqlTransaction transaction, string siteName)
		{
			string sql = "exec sp_SetSiteDownloadDateTime @SiteName";
			ExecuteNonQuery(sql, connection, transaction, new SqlParameter("@SiteName", siteName ?? string.Empty));
		}


		/// <summary>
		/// Returns the ReplVersion stored for one row, read through its string form. The result is
		/// Guid.Empty when the view has no row with that Uuid.
		/// </summary>
		private Guid GetReplVersion(SqlConnection srcConnection, SqlTransaction srcTransaction, PackageEntityInfo entity, Guid uuid)
		{
			using(SqlCommand cmd = new SqlCommand())
			{
				cmd.Connection = srcConnection;
				cmd.Transaction = srcTransaction;
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = String.Format("select ReplVersion, ReplModified from [{0}{1}] where Uuid=@Uuid", entity.EntityDescriptor.Type.Name, _uPrefix);
				cmd.Parameters.Add(new SqlParameter("@Uuid", uuid.ToString()));
				cmd.CommandTimeout = 40;

				using (SqlDataReader reader = cmd.ExecuteReader())
				{
					while(reader.Read())
						return new Guid(Convert.ToString(reader.GetValue(0)));
				}
			}
			// NOTE: NO ENTITY  - return empty GUID
			return Guid.Empty;
		}

		/// <summary>
		/// Returns null when the query yields no rows, otherwise one PackageEntity per row. A
		/// subscriber download selects by flag. Any other combination selects Version greater than
		/// uploadVersion, which is 0 when the caller is not a distributor.
		/// </summary>
		private PackageEntityCollection DownloadEntitiesData(SqlConnection srcConnection, SqlTransaction srcTransaction, Type type, Package package, long uploadVersion)
		{
			PackageEntityCollection collection = null;

			using(SqlCommand cmd = new SqlCommand())
			{
				cmd.Connection = srcConnection;
				cmd.Transaction = srcTransaction;
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = 60;
				// A subscriber download takes every row still marked ReplModified = 1. A distributor
				// takes the rows with Version above the site's upload version.
				if (package.SourceType == PackageSourceType.Subscriber && package.PackageType == PackageType.Download)
					cmd.CommandText = String.Format("select * from [{0}{1}] where ReplModified = 1", type.Name, _uPrefix);
				else
				{
					cmd.CommandText = String.Format("select * from [{0}{1}] where Version>@Version", type.Name, _uPrefix);
					cmd.Parameters.Add(new SqlParameter("@Version", uploadVersion));
				}


				using(SqlDataReader reader = cmd.ExecuteReader())
				{
					while(reader.Read())
					{
						// Initializes the entity info lazily from this reader when the earlier
						// schema pass did not run or failed.
						PackageEntityInfo entityInfo = PackageInfo.GetEntityInfo(type);
						if (!entityInfo.Initialized)
							entityInfo.Initialize(reader);

						if (collection == null)
							collection = new PackageEntityCollection(entityInfo);
					
						// Properties are stored by column ordinal. UploadEntity later pairs
						// entity.Properties[i] with entityInfo.Properties[i], so both sides depend
						// on the view keeping the same column order.
						PackageEntity entity = new PackageEntity( reader.FieldCount );
					
						for (int i = 0; i < reader.FieldCount; i++)
							entity.AddProperty( i, reader.GetName(i), reader.GetValue(i) );
					
						collection.Add(entity);				
					}
				}
			}
			return collection;
		}
		
		/// <summary>
		/// Always returns a collection, which is empty when the owner has no children, so the null
		/// checks in callers always pass. Grandchildren are loaded recursively on the same
		/// connection and transaction.
		/// </summary>
		public PackageChildEntityCollection DownloadChildEntitiesData(SqlConnection srcConnection, SqlTransaction srcTransaction, PackageEntity owner, PackageChildEntityCollection collection)
		{
			Type type = collection.EntityInfo.EntityDescriptor.Type;
			PackageChildEntityCollection childCollection = null;
			using(SqlCommand cmd = new SqlCommand())
			{
				cmd.Connection = srcConnection;
				cmd.Transaction = srcTransaction;
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = 60;
				// The owner column is the owner property name plus "Uuid". Example: an owner
				// property named Folder filters on [FolderUuid] in the child's _U view.
				cmd.CommandText = String.Format("select * from [{0}{2}] where [{1}Uuid]=@OwnerUuid", type.Name, collection.OwnerProperty.Name, _uPrefix);
				cmd.Parameters.Add(new SqlParameter("@OwnerUuid", owner.Uuid.ToString()));
				// Created before reading, so an owner without children still gets an empty
				// collection attached.
				childCollection = new PackageChildEntityCollection(collection);

				PackageEntityInfo entityInfo = PackageInfo.GetEntityInfo(type);

				using(SqlDataReader reader = cmd.ExecuteReader())
				{
					while(reader.Read())
					{
						if (!entityInfo.Initialized)
							entityInfo.Initialize(reader);

						PackageEntity entity = new PackageEntity( reader.FieldCount );
					
						for (int i = 0; i < reader.FieldCount; i++)
							entity.AddProperty( i, reader.GetName(i), reader.GetValue(i) );

						childCollection.Add(entity);				
					}
				}

				// Process deep level childs
				if (entityInfo.ChildCollections != null)
				{
					// Recurses once per child row for each of its own child collections, so the
					// depth of the load follows the entity info tree.
					foreach (PackageEntity entity in childCollection)
					{
						if (entityInfo.ChildCollections != null)
							foreach (PackageChildEntityCollection subcc in entityInfo.ChildCollections)
							{
								PackageChildEntityCollection childEntities = DownloadChildEntitiesData(srcConnection, srcTransaction, entity, subcc);
								if (childEntities != null)
								{
									Tracer.Trace(this, String.Format("   -- adding childs of children  {0}  {1}", childEntities.Count, childEntities.EntityInfo.EntityDescriptor.Name));
									entity.AddChildEntyties(childEntities);
								}
							}
					}
				}
			}

			return childCollection;
		}
		
		/// <summary>
		/// Same contract as DownloadPackage: the result is the Package on success or the caught
		/// Exception on failure.
		/// </summary>
		public object DownloadPackageSuccess(Package package, IDatabaseConnectionInfo connection, PackageSourceType sourceType, PackageType packageType, string target)
		{
			try
			{
				Initialize(connection);

				Tracer.Trace(
					this,
					TracerEventKind.Management,
					String.Format("Updating Success Mark for Package on {0}@{1} ...", connection.DatabaseName, connection.HostName));

				DownloadDataPackageSuccess(package, connection, sourceType, packageType, target);

				Tracer.Trace(
					this,
					TracerEventKind.Management,
					String.Format("Updating Package complete"));

				return package;
			}
			catch(Exception ex)
			{
				return ex;
			}
		}


		/// <summary>
		/// Acknowledges a delivered package on its source. It writes each row's ReplVersion into
		/// the base table and clears ReplModified and PackageUuid on rows packed by this package
		/// and unchanged since. After commit, it empties the package.
		/// </summary>
		private void DownloadDataPackageSuccess(Package package, IDatabaseConnectionInfo connection, PackageSourceType sourceType, PackageType packageType, string siteName)
		{
			IDatabaseConnectionInfo connectionInfo = connection.Clone();
			connectionInfo.ConnectionPoolSize = 1;
			
			using(SqlConnection myCon = new SqlConnection(connectionInfo.ConnectionString))
			{
				package.Begin();

				SqlTransaction trans = null;

				try
				{
					if(myCon.State == ConnectionState.Closed)
					{
						myCon.StateChange += new StateChangeEventHandler( DownloadConnectionAcquired );
						myCon.Open();
						myCon.StateChange -= new StateChangeEventHandler( DownloadConnectionAcquired );
						ExecuteNonQuery("SET DEADLOCK_PRIORITY LOW", myCon, null);
					}

					trans = myCon.BeginTransaction(IsolationLevel.Serializable, "UnmarkReplicationPackage");

					foreach (PackageEntityCollection collection in package.Entities)
					{
						foreach (PackageEntity entity in collection)
						{
							// NOTE: update fields
							string sql;
								// Writes to the base table named after the type, not to the _U
								// view that was read.
								sql = "update [" + collection.EntityInfo.EntityDescriptor.Type.Name 
									+ "] set ReplVersion=@ReplVersion where Uuid=@Uuid";
							ExecuteNonQuery(sql, myCon, trans,
								new SqlParameter("@ReplVersion", entity.ReplVersion.ToString()),
								new SqlParameter("@Uuid", entity.Uuid.ToString()));

							if (entity.ChildEntyties != null)
							{
								// NOTE: update fields
								foreach (PackageChildEntityCollection childCollection in entity.ChildEntyties)
								{
									foreach (PackageEntity childEntity in childCollection)
									{
											sql = "update [" + childCollection.EntityInfo.EntityDescriptor.Type.Name 
												+ "] set ReplVersion=@ReplVersion where Uuid=@Uuid";
										ExecuteNonQuery(sql, myCon, trans,
											new SqlParameter("@ReplVersion", childEntity.ReplVersion.ToString()),
											new SqlParameter("@Uuid", childEntity.Uuid.ToString()));
									}

									// Runs once per child collection of each owner row, clearing
									// every child row still tagged with this package whose Version
									// has not moved since packing.
									sql = "update [" + childCollection.EntityInfo.EntityDescriptor.Type.Name 
										+ "] set ReplModified=0, PackageUuid = null where PackageUuid=@PackageUuid"
										+ " and Version=PackageVersion";
									ExecuteNonQuery(sql, myCon, trans, new SqlParameter("@PackageUuid", package.Uuid.ToString()));
								}
							}
						}

						// Same clearing rule for the owner type, run once per collection after all
						// of its rows have had ReplVersion written.
						string mySql = "update [" + collection.EntityInfo.EntityDescriptor.Type.Name 
							+ "] set ReplModified=0, PackageUuid = null where PackageUuid=@PackageUuid"
							+ " and Version=PackageVersion";
						ExecuteNonQuery(mySql, myCon, trans, new SqlParameter("@PackageUuid", package.Uuid.ToString()));
						
						Tracer.Trace(
							this,
							TracerEventKind.Management,
							String.Format(" * {0,-30}: ReplVersion updated {1} item(s)", collection.EntityInfo.EntityDescriptor.Type.Name, collection.Count));
					}
				
					trans.Commit();

					trans = null;
				}
				catch(Exception ex)
				{
					if(trans != null)
						try
						{
							trans.Rollback("UnmarkReplicationPackage");
						}
						catch(SqlException)
						{
						}

					DumpException(ex);
					throw new Exception(ex.Message, ex);
				}
				finally
				{
					myCon.Close();
				}
			}
			package.Entities.Clear();
			
			package.End();
		}

		
		/// <summary>
		/// Same contract as DownloadPackage: the result is the Package on success or the caught
		/// Exception on failure.
		/// </summary>
		public object DownloadPackageComplete(Package package, IDatabaseConnectionInfo connection, PackageSourceType sourceType, PackageType packageType, string target)
		{
			try
			{
				Initialize(connection);

				Tracer.Trace(
					this,
					TracerEventKind.Management,
					String.Format("Remove Blocking Package on {0}@{1} ...", connection.DatabaseName, connection.HostName));

				DownloadDataPackageComplete(package, connection, sourceType, packageType, target);

				Tracer.Trace(
					this,
					TracerEventKind.Management,
					String.Format("Remove Blocking Package complete"));

				return package;
			}
			catch(Exception ex)
			{
				return ex;
			}
		}


		/// <summary>
		/// Only records the site's download time in a short serializable transaction, then empties
		/// the package. Unlike the download path, the connection opens under the upload application
		/// role.
		/// </summary>
		private void DownloadDataPackageComplete(Package package, IDatabaseConnectionInfo connection, PackageSourceType sourceType, PackageType packageType, string siteName)
		{
			IDatabaseConnectionInfo connectionInfo = connection.Clone();
			connectionInfo.ConnectionPoolSize = 1;
			
			using(SqlConnection myCon = new SqlConnection(connectionInfo.ConnectionString))
			{
				package.Begin();

				SqlTransaction trans = null;

				try
				{
					if(myCon.State == ConnectionState.Closed)
					{
						myCon.StateChange += new StateChangeEventHandler( UploadConnectionAcquired );
						myCon.Open();
						myCon.StateChange -= new StateChangeEventHandler( UploadConnectionAcquired );
						ExecuteNonQuery("SET DEADLOCK_PRIORITY LOW", myCon, null);
					}

					trans = myCon.BeginTransaction(IsolationLevel.Serializable, "UnmarkReplicationPackage");
					
					SetSiteDownloadDateTime(myCon, trans, siteName);
				
					trans.Commit();

					trans = null;
				}
				catch(Exception ex)
				{
					if (trans != null)
						try
						{
							trans.Rollback("UnmarkReplicationPackage");
						}
						catch(SqlException)
						{
						}

					DumpException(ex);
					throw new Exception(ex.Message, ex);
				}
				finally
				{
					myCon.Close();
				}
			}

			package.Entities.Clear();
			
			package.End();
		}

		/// <summary>
		/// Stores the site's upload version, which GetSiteDbVersion reads back on the next
		/// distributor download.
		/// </summary>
		private void SetSiteDbVersion(SqlConnection connection, SqlTransaction transaction, string siteName, long dbVersion)
		{
			string sql = "exec sp_SetSiteUploadVersion @SiteName, @DbVersion";
			ExecuteNonQuery(sql, connection, transaction,
				new SqlParameter("@SiteName", siteName ?? string.Empty),
				new SqlParameter("@DbVersion", dbVersion));
		}

		/// <summary>
		/// Same contract as the other entry points: the result is the Package on success or the
		/// caught Exception on failure.
		/// </summary>
		public object UploadPackageSuccess(Package package, IDatabaseConnectionInfo connection, PackageSourceType sourceType, PackageType packageType, string siteName)
		{
			try
			{
				Initialize(connection);

				Tracer.Trace(
					this,
					TracerEventKind.Management,
					String.Format("Update SiteReplicationInfo on {0}@{1} ...", connection.DatabaseName, connection.HostName));

				UploadDataPackageSuccess(package, connection, sourceType, packageType, siteName);

				Tracer.Trace(
					this,
					TracerEventKind.Management,
					String.Format("Update SiteReplicationInfo complete"));

				return package;
			}
			catch(Exception ex)
			{
				return ex;
			}
		}


		/// <summary>
		/// Records package.DbVersion as the site's upload version. The package entities are cleared
		/// before that call, so a later failure and rollback still leave the package empty in
		/// memory.
		/// </summary>
		private void UploadDataPackageSuccess(Package package, IDatabaseConnectionInfo connection, PackageSourceType sourceType, PackageType packageType, string siteName)
		{
			IDatabaseConnectionInfo connectionInfo = connection.Clone();
			connectionInfo.ConnectionPoolSize = 1;
			
			using(SqlConnection myCon = new SqlConnection(connectionInfo.ConnectionString))
			{
				package.Begin();

				SqlTransaction trans = null;

				try
				{
					if(myCon.State == ConnectionState.Closed)
					{
						myCon.StateChange += new StateChangeEventHandler( UploadConnectionAcquired );
						myCon.Open();
						myCon.StateChange -= new StateChangeEventHandler( UploadConnectionAcquired );
						ExecuteNonQuery("SET DEADLOCK_PRIORITY LOW", myCon, null);
					}

					trans = myCon.BeginTransaction(IsolationLevel.Serializable, "UnmarkReplicationPackage");
					
					package.Entities.Clear();

					SetSiteDbVersion(myCon, trans, siteName, package.DbVersion);
				
					trans.Commit();

					trans = null;
				}
				catch(Exception ex)
				{
					if (trans != null)
						try
						{
							trans.Rollback("UnmarkReplicationPackage");
						}
						catch(SqlException)
						{
						}

					DumpException(ex);
					throw new Exception(ex.Message, ex);
				}
				finally
				{
					myCon.Close();
				}
			}
			
			package.End();
		}

		/// <summary>
		/// Source and package type come from the package itself. sourceName is passed on as the
		/// site name recorded for subscriber packages.
		/// </summary>
		public object UploadPackage(Package package, IDatabaseConnectionInfo connection, string sourceName)
		{
			try
			{
				Initialize(connection);

				Tracer.Trace(
					this,
					TracerEventKind.Management,
					String.Format("Unpacking to {0}@{1} ...", connection.DatabaseName, connection.HostName));

				UploadDataPackage(package, connection, package.SourceType, package.PackageType, sourceName);

				Tracer.Trace(
					this,
					TracerEventKind.Management,
					String.Format("Unpacking complete"));

				return package;
			}
			catch(Exception ex)
			{
				return ex;
			}
		}

		/// <summary>
		/// ArrayList.Adapter wraps the collection as an IList, so Sort reorders the collection
		/// itself. Uses the depth comparer built from the same list.
		/// </summary>
		private void SortByTopology(Type type, PackageEntityCollection list, PackageEntityInfo entityInfo, String propertyName)
		{
			Tracer.Trace(
							this,
							TracerEventKind.Management,
							String.Format(" -- tracing point 2: sorting by topology"));
			ArrayList.Adapter(list).Sort(new TopologyComparer(type, entityInfo, propertyName, list));
		}


		/// <summary>
		/// Applies every collection of the package through UploadEntity inside one serializable
		/// transaction under the upload role. On success, each collection keeps only the rows that
		/// were actually written.
		/// </summary>
		private void UploadDataPackage(Package package, IDatabaseConnectionInfo connection, PackageSourceType sourceType, PackageType packageType, string sourceName)
		{
			Tracer.Trace(this, TracerEventKind.Management, string.Format("Source type is {0}", sourceType.ToString()));

			IDatabaseConnectionInfo connectionInfo = connection.Clone();
			connectionInfo.ConnectionPoolSize = 1;
			
			using(SqlConnection myCon = new SqlConnection(connectionInfo.ConnectionString))
			{
				package.Begin();

				SqlTransaction trans = null;

				try
				{
					if(myCon.State == ConnectionState.Closed)
					{
						myCon.StateChange += new StateChangeEventHandler( UploadConnectionAcquired );
						myCon.Open();
						myCon.StateChange -= new StateChangeEventHandler( UploadConnectionAcquired );
						ExecuteNonQuery("SET DEADLOCK_PRIORITY LOW", myCon, null);
					}

					trans = myCon.BeginTransaction(IsolationLevel.Serializable, "UploadReplicationPackage");
					
					foreach (PackageEntityCollection collection in package.Entities)
					{
						int processed = 0;
							
						Type type = collection.EntityInfo.EntityDescriptor.Type;
						// Only ViewFolder rows are reordered. Every other type is applied in the
						// order it arrived.
						if (type == typeof(ViewFolder))
						{
							Tracer.Trace(
							this,
							TracerEventKind.Management,
							String.Format(" -- tracing point 1 {0} {1} {2}", type, collection, collection.EntityInfo));

							// Sort ViewFolders so that owner folders come before the folders they hold
							SortByTopology(type, collection, collection.EntityInfo, "OwnerFolderUuid");
						}
						
						ArrayList newCollection = new ArrayList();

						foreach (PackageEntity entity in collection)
						{
							if (sourceType == PackageSourceType.Distributor)
							{
								// From a distributor, a row whose stored ReplVersion equals the
								// incoming one is skipped. A missing row reads as Guid.Empty, so
								// an incoming Guid.Empty version is skipped as well.
								if (GetReplVersion(myCon, trans, collection.EntityInfo, entity.Uuid) == entity.ReplVersion)
									continue;
							}
							newCollection.Add(entity);

							processed++;
							UploadEntity(collection.EntityInfo, entity, myCon, trans, sourceType, packageType);
						}

						// The collection is rebuilt from the applied rows only, so later success
						// handling sees just those rows.
						collection.Clear();
						foreach (PackageEntity entity in newCollection)
						{
							collection.Add(entity);
						}

						Tracer.Trace(
							this,
							TracerEventKind.Management,
							String.Format(" * {0,-30}: Unpacked {1} item(s)", collection.EntityInfo.EntityDescriptor.Type.Name, processed));
					}
					
					// For a subscriber package, registers it as the named site's download package
					// before commit.
					if(sourceType == PackageSourceType.Subscriber)
					{
						SetSiteDownloadPackage(myCon, trans, package.Uuid, sourceName);
					}

					trans.Commit();

					trans = null;
				}
				catch(Exception ex)
				{
					// The exception is traced before rollback. An InvalidOperationException from
					// Rollback is also ignored, and the original exception is rethrown.
					DumpException(ex);

					if (trans != null)
						try
						{
							trans.Rollback("UploadReplicationPackage");
						}
						catch(SqlException)
						{
						}
						catch(InvalidOperationException)
						{
						}

					throw ex;
				}
				finally
				{
						myCon.Close();
				}
			}
			
			package.End();
		}
		
		/// <summary>
		/// Calls the type's store procedure, named "ep_" + type name + "_store_repl_U", with one
		/// parameter per property. It then replaces the row's children: it flags the owner's
		/// current child rows, stores each incoming child recursively, and deletes rows still
		/// flagged. Finally, it calls entity.Clean.
		/// </summary>
		private void UploadEntity(PackageEntityInfo entityInfo, PackageEntity entity, SqlConnection connection, SqlTransaction transaction, PackageSourceType sourceType, PackageType packageType)
		{
			SqlCommand command = new SqlCommand(String.Format("ep_{0}_store_repl{1}", entityInfo.EntityDescriptor.Type.Name, _uPrefix), connection, transaction);

			command.CommandTimeout = 100;

			// From a subscriber, every stored row gets a fresh ReplVersion. From a distributor,
			// the incoming version is kept. ReplModified is reset to 0 in both cases.
			if (sourceType == PackageSourceType.Subscriber)
				entity.ReplVersion = Guid.NewGuid();
			
			entity.ReplModified = 0;
			
			// The parameter for property i takes its value from entity.Properties[i], which relies
			// on the ordinal pairing set when the rows were read.
			for (int i = 0; i < entityInfo.Properties.Count; i++)
			{
				try
				{
					PackagePropertyInfo propertyInfo = (PackagePropertyInfo) entityInfo.Properties[i];
					
					object val = entity.Properties[i];
					
					String propertyName = propertyInfo.PropertyName;
					// Copies whatever array the Password value holds into a new byte array of the
					// same length, so that the parameter receives a byte[].
					if(propertyName == "Password" && val!=null)
					{
						byte[] p = new byte[((Array)(val)).Length];
						((Array)(val)).CopyTo(p, 0);
						
						val = p;
					}

					SqlParameter parameter = command.CreateParameter();
					parameter.ParameterName = "@" + propertyName;
					// A null value is sent as DBNull.Value.
					parameter.Value = (val == null) ? DBNull.Value : val;

					// The Uuid suffix alone decides the type: such parameters never reach the
					// descriptor lookup or a size setting.
					if (propertyName.EndsWith("Uuid") )
						// NOTE: UniqueID parameters have to be typed explicitly
						parameter.SqlDbType = SqlDbType.UniqueIdentifier;
					else
					{
						EntityPropertyDescriptor pd = entityInfo.EntityDescriptor.GetProperty(propertyName);

						SetParamType(parameter, pd);

						// Only non-text string columns and Password get a size. It is 255 by
						// default, or the length from the first EntityDispositionLengthAttribute.
						if ( (parameter.SqlDbType!=SqlDbType.NText && parameter.SqlDbType!=SqlDbType.Text) && (propertyName == "Password" || pd.PropertyType == typeof(string)) )
						{
							// determine maximum string length

							int maxLength = 0xFF;
							
							Attribute[] dispAttrs = pd.GetAttributes(typeof(EntityDispositionLengthAttribute));
							for (int pdai = 0; pdai < dispAttrs.Length; pdai++)
							{
								EntityDispositionLengthAttribute attr = (EntityDispositionLengthAttribute) dispAttrs[pdai];
								maxLength = attr.Length;
								break;
							}

							parameter.Size = maxLength;
						}
					}
					
					command.Parameters.Add(parameter);
				}
				catch(Exception ex)
				{
					Tracer.Trace(this, TracerEventKind.Management, String.Format("Exception on process entity: [{0}] property_index: [{1}] property_info_name: [{2}]",
					                                 entityInfo.EntityDescriptor.Type.Name, i, ((PackagePropertyInfo)entityInfo.Properties[i]).PropertyName));
					throw ex;
				}
			}
			
			// Set after all parameters are added and before Prepare, so the command runs as a
			// stored procedure call.
			command.CommandType = CommandType.StoredProcedure;
			command.Prepare();

			try
			{
				command.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				Tracer.Trace(this, TracerEventKind.Management, String.Format("command execution failed {0} {2}:Uuid {1}", command.CommandText, entity.Uuid, entityInfo.EntityDescriptor.Type.Name));
				throw ex;
			}
			

			if (entity.ChildEntyties != null)
			{
				foreach (PackageChildEntityCollection collection in entity.ChildEntyties)
				{
					// Flags every current child row of this owner. Owner rows are matched by
					// [OwnerName + "Id"], which is converted from the owner's Uuid and type name.
					string sql = String.Format("update [{0}] set [PackageDeleted] = 1 where [{1}Id]=dbo.fn_ConvertUUID_ID(@OwnerUuid,@OwnerType)", collection.EntityInfo.EntityDescriptor.Type.Name, collection.OwnerProperty.Name);
					ExecuteNonQuery(sql, connection, transaction,
						new SqlParameter("@OwnerUuid", entity.Uuid.ToString()),
						new SqlParameter("@OwnerType", entityInfo.EntityDescriptor.Type.Name));

					foreach (PackageEntity childEntity in collection)
						UploadEntity(collection.EntityInfo, childEntity, connection, transaction, sourceType, packageType);
					// Deletes the owner's child rows whose flag is still set after the incoming
					// children were stored.
					sql = String.Format("delete from [{0}] where [PackageDeleted] = 1 and [{1}Id]=dbo.fn_ConvertUUID_ID(@OwnerUuid,@OwnerType)", collection.EntityInfo.EntityDescriptor.Type.Name, collection.OwnerProperty.Name);
					ExecuteNonQuery(sql, connection, transaction,
						new SqlParameter("@OwnerUuid", entity.Uuid.ToString()),
						new SqlParameter("@OwnerType", entityInfo.EntityDescriptor.Type.Name));
				}
			}
			
			entity.Clean();
		}

		/// <summary>
		/// Sets SqlDbType from SqlType. It returns early when a disposition attribute names a
		/// concrete SqlDbType. Otherwise, a double property gets decimal precision 24 with scale 2,
		/// or scale 5 when the attribute's Type text is exactly "decimal(24,5)".
		/// </summary>
		public static
		void
		SetParamType(SqlParameter param, EntityPropertyDescriptor pd)
		{
			param.SqlDbType = SqlType(pd);
			if (pd.IsAttributeDefined(typeof(EntityDispositionTypeAttribute)))
			{
				EntityDispositionTypeAttribute[] attrs = (EntityDispositionTypeAttribute[])
					pd.GetAttributes(typeof(EntityDispositionTypeAttribute));

				// Precision and scale are left unset for attribute-typed properties.
				if (attrs.Length > 0 && attrs[0].SqlDbType != SqlDbType.Variant)
					return;
			}

			// Example: a double property with no attribute becomes Decimal with precision 24 and
			// scale 2, so 3.14159 is sent with two decimal places.
			if (pd.PropertyType == typeof(double))
			{
				// WARNING: THIS MIGHT BREAK
				// source db money might be decimal(24,2) or float in subscr
				param.Precision = 24;
				param.Scale = 2;

				if (pd.IsAttributeDefined(typeof(EntityDispositionTypeAttribute)))
				{
					EntityDispositionTypeAttribute[] attrs = (EntityDispositionTypeAttribute[])
						pd.GetAttributes(typeof(EntityDispositionTypeAttribute));

					if (attrs.Length > 0 && attrs[0].Type == "decimal(24,5)")
						param.Scale = 5;
				}
			}
		}

		/// <summary>
		/// Picks the type in this order: a non-Variant SqlDbType from a disposition attribute, then
		/// text or ntext by the attribute's Type name for strings, then a fixed CLR-to-SQL mapping.
		/// Variant is returned when nothing matches.
		/// </summary>
		private static
		SqlDbType
		SqlType(EntityPropertyDescriptor pd)
		{
			if (pd.IsAttributeDefined(typeof(EntityDispositionTypeAttribute)))
			{
				EntityDispositionTypeAttribute[] attrs = (EntityDispositionTypeAttribute[])
					pd.GetAttributes(typeof(EntityDispositionTypeAttribute));
				if (attrs.Length > 0)
					if (attrs[0].SqlDbType != SqlDbType.Variant)
						return attrs[0].SqlDbType;
			}
			if (pd.PropertyType == typeof(string))
			{
				if (pd.IsAttributeDefined(typeof(EntityDispositionTypeAttribute)))
				{
					EntityDispositionTypeAttribute[] attrs = (EntityDispositionTypeAttribute[])
						pd.GetAttributes(typeof(EntityDispositionTypeAttribute));
					// The comparison is case-insensitive through ToLower, so "TEXT" and "text"
					// both select Text.
					if (attrs.Length > 0)
						if (attrs[0].Type.ToLower() == "text")
							{ return SqlDbType.Text; }
					if (attrs.Length > 0)
						if (attrs[0].Type.ToLower() == "ntext")
							{ return SqlDbType.NText; }
				}
				return SqlDbType.VarChar;
			}
			if (pd.PropertyType == typeof(byte[]))
				return SqlDbType.VarBinary;
			if (pd.PropertyType == typeof(bool))
				return SqlDbType.Bit;
			if (pd.PropertyType == typeof(Int32))
				return SqlDbType.Int;
			if (pd.PropertyType == typeof(Int64))
				return SqlDbType.BigInt;
			if (pd.PropertyType == typeof(DateTime))
				return SqlDbType.DateTime;
			if (pd.PropertyType == typeof(Byte))
				return SqlDbType.TinyInt;
			if (pd.PropertyType == typeof(double))
				return SqlDbType.Decimal;
			if (pd.PropertyType == typeof(Int16))
				return SqlDbType.SmallInt;
			if (pd.PropertyType == typeof(Guid))
				return SqlDbType.UniqueIdentifier;
			// Enums are checked after the concrete types and are always sent as TinyInt.
			if (pd.PropertyType.IsEnum)
				return SqlDbType.TinyInt;
			return SqlDbType.Variant;
		}
		
		/// <summary>
		/// Runs a command on the given connection. A null transaction runs it outside any
		/// transaction. Parameters are added only when some were passed.
		/// </summary>
		private void ExecuteNonQuery(string cmdText, SqlConnection connection, SqlTransaction transaction, params SqlParameter[] parameters)
		{
			SqlCommand command = new SqlCommand(cmdText, connection, transaction);
			if (parameters != null && parameters.Length > 0)
				command.Parameters.AddRange(parameters);
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Returns the connection string with any password replaced by asterisks. When the string
		/// cannot be parsed, it returns an empty string, so the raw text is never traced.
		/// </summary>
		private static string SafeConnectionString(string connectionString)
		{
			try
			{
				SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
				if (!String.IsNullOrEmpty(builder.Password))
					builder.Password = "*****";
				return builder.ConnectionString;
			}
			catch (Exception)
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// Activates the package application role with sp_setapprole once the connection reaches
		/// Open. It runs inside Open, before any other command on that connection.
		/// </summary>
		private void DownloadConnectionAcquired(object sender, StateChangeEventArgs e)
		{
			if(e.CurrentState == ConnectionState.Open)
			{
				ExecuteNonQuery("exec sp_setapprole 'replication_package', 'REPLICATION_PACKAGE_ROLE_PASSWORD'", (SqlConnection) sender, null);
			}
		}

		/// <summary>
		/// Same as the download handler, but for the upload application role.
		/// </summary>
		private void UploadConnectionAcquired(object sender, StateChangeEventArgs e)
		{
			if(e.CurrentState == ConnectionState.Open)
			{
				ExecuteNonQuery("exec sp_setapprole 'replication_upload', 'REPLICATION_UPLOAD_ROLE_PASSWORD'", (SqlConnection) sender, null);
			}
		}

		/// <summary>
		/// Recurses into InnerException first, so the innermost exception is traced first and the
		/// outermost last, each with its type, message and stack trace.
		/// </summary>
		private void DumpException(Exception ex)
		{
			if (ex.InnerException != null)
				DumpException(ex.InnerException);

			Tracer.Trace(
				this,
				TracerEventKind.Error,
				"--------------------- EXCEPTION INFORMATION ---------------------\r\n");
			Tracer.Trace(
				this,
				TracerEventKind.Error,
				String.Format("\r\nType: {0}\r\nMessage: {1}\r\nStack trace:\r\n{2}\r\n", ex.GetType(), ex.Message, ex.StackTrace));
		}
	}
}
