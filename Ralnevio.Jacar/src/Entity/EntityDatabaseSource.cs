using System;
using System.Collections;
using System.Reflection;

using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Abstract base for all <see cref="IEntitySource"/> implementations.
	/// </summary>
	public abstract class EntityDatabaseSource : IEntityCachedSource, IEntitySource, IMapObjectFactory
	{
		private EntityCache			_cache;			// cached entity instances
		private IDatabase			_database;		// the source's own database
		private readonly Type		_entityType;	// type of entity this source provides access to		
		private readonly ConstructorInfo _entityTypeConstructorInfo;

		private EntityCachePolicy	_cachePolicy;	// policy defining how to cache entities

		private long				_maxVersion =  Int64.MinValue;	// max version found
		private bool				_checkVersion = true;

		private EntityDomainSourced	_entityDomain;	// containing domain

		private Hashtable			_namedQueries;	// named queries
	    private ArrayList _childCollections = new ArrayList();	// child collections
        private bool _listInitialized = false;
		
		/////////////////////////////////////////////////////////////////////////////////////////
		

		/// <summary>
		/// Gets stored procedure name for load procedure.
		/// </summary>
		protected abstract string StoredProcedureLoad { get; }

		/// <summary>
		/// Gets stored procedure name for load uuid procedure.
		/// </summary>
		protected abstract string StoredProcedureLoadUuid { get; }

		/// <summary>
		/// Gets stored procedure name for store procedure.
		/// </summary>
		protected abstract string StoredProcedureStore { get; }

		/// <summary>
		/// Gets stored procedure name for store replication procedure.
		/// </summary>
		protected abstract string StoredProcedureStoreReplication { get; }

		/// <summary>
		/// Gets stored procedure name for delete procedure.
		/// </summary>
		protected abstract string StoredProcedureDelete { get; }

		/// <summary>
		/// Gets stored procedure name for list procedure.
		/// </summary>
		protected abstract string StoredProcedureList { get; }

		/// <summary>
		/// Gets stored procedure name for replication list procedure.
		/// </summary>
		protected abstract string StoredProcedureReplicationList { get; }

		/// <summary>
		/// Initializes the source with specified entity type, cache policy and reference to owner domain.
		/// </summary>
		/// <param name="domain">Domain the source belogs to.</param>
		/// <param name="entityType">Type of entity this source provides access to.</param>
		/// <param name="cachePolicy">Cache policy to use.</param>
		protected EntityDatabaseSource(EntityDomainSourced domain, Type entityType, EntityCachePolicy cachePolicy, bool checkVersion)
			: this(domain, null, entityType, cachePolicy, checkVersion)
		{
		}

		/// <summary>
		/// Initializes the source with its own database, or the domain's when none is given;
		/// GetDatabase returns it.
		/// </summary>
		protected EntityDatabaseSource(EntityDomainSourced domain, IDatabase database, Type entityType, EntityCachePolicy cachePolicy, bool checkVersion)
		{
			// The domain is required because entity construction and child-collection lookups go
			// through it.
			if(domain == null)
				throw new ArgumentNullException("domain");
			_database = database ?? domain.GetDatabase();

			// GetDatabase is virtual and called from the constructor, so an override runs before
			// derived fields are set; the source needs either its own database or the domain's.
			if(GetDatabase() == null && domain.GetDatabase() == null)
				throw new ArgumentNullException("database");

			if(entityType == null)
				throw new ArgumentNullException("entityType");

			_cachePolicy = cachePolicy;
			_entityDomain = domain;
			_cache = new EntityCache(_cachePolicy, entityType);
			_checkVersion = checkVersion;

			// The source's own database takes precedence over the domain's; this is the database
			// the source registers itself with as object factory.
			(GetDatabase() ?? domain.GetDatabase()).RegisterObjectFactory(entityType, this);

			_entityType = entityType;
			// make sure the descriptor is initialized
			EntityDescriptor.GetDescriptor(_entityType);
			// Cached so CreateEntity can skip reflection for the common case; null when the entity
			// type has no constructor taking IEntityDomain, which only fails later at creation.
			_entityTypeConstructorInfo = _entityType.GetConstructor(new Type[] { typeof(IEntityDomain) });
			
			_namedQueries = new Hashtable();
		}

	    /// <summary>
        /// Provides access to database abstraction.
        /// </summary>
        /// <returns>Implementation of <see cref="IDatabase"/>.</returns>
	    public virtual IDatabase GetDatabase()
	    {
	        return _database;
	    }

	    /// <summary>
		/// Gets entity cache.
		/// </summary>
		EntityCache IEntityCachedSource.Cache
		{
			get
			{
				return _cache;
			}
		}

		/// <summary>
		/// Gets type of entity source provides access to.
		/// </summary>
		public Type Type
		{
			get
			{
				return _entityType;
			}
		}

		/// <summary>
		/// Provides access to containing domain.
		/// </summary>
		public IEntityDomain EntityDomain
		{
			get
			{
				return _entityDomain;
			}
		}
		
		/// <summary>
		/// Provides access to database abstraction.
		/// </summary>
		public IDatabase Database
		{
			get
			{
				return GetDatabase();
			}
		}
		
		/// <summary>
		/// Creates new entity instance.
		/// </summary>
		/// <returns>Entity instance.</returns>
		public virtual IEntity Create()
		{
			return CreateEntity(Type);
		}

		/// <summary>
		/// Loads entity instance from stored procedure defined in derived class.
		/// </summary>
		/// <param name="id">Entity identifier.</param>
		/// <returns>Entity instance or null if not found.</returns>
		public virtual IEntity Load(EntityID id)
		{
            // The cache is consulted only when the policy does not force a database load for this
            // id; a cache miss also falls through to the load procedure.
            if (!_cachePolicy.ForceLoad(Type, id))
            {
                IEntity cachedEntity = _cache.Get(id);
                if (cachedEntity != null)
                {
                    return cachedEntity;
                }
            }

		    // GetDatabase gives the source's own database, or else the domain's, taken at construction.
		    return (IEntity) GetDatabase().Load(_entityType, StoredProcedureLoad, id);
		}

		/// <summary>
		/// Loads entity instance from stored procedure defined in derived class.
		/// </summary>
		/// <param name="uuid">Entity uuid.</param>
		/// <returns>Entity instance or null if not found.</returns>
		public virtual IEntity Load(Guid uuid)
		{
            // Same cache rule as the id overload, keyed by uuid and using the uuid load procedure.
            if (!_cachePolicy.ForceLoad(Type, uuid))
            {
                IEntity cachedEntity = _cache.Get(uuid);
                if (cachedEntity != null)
                {
                    return cachedEntity;
                }
            }

		    return (IEntity) GetDatabase().Load(_entityType, StoredProcedureLoadUuid, uuid);
        }

	    /// <summary>
		/// Invokes a pre-registered named query.
		/// </summary>
		/// <param name="namedQuery">Name of the query to invoke.</param>
		/// <param name="queryArguments">Arguments to pass to the query.</param>
		/// <returns>Entity instance or null.</returns>
		public IEntity Load(string namedQuery, params object[] queryArguments)
		{
		    // A missing or unregistered name yields null from the Hashtable rather than throwing,
		    // hence the explicit check.
		    Delegate queryDelegate = (Delegate) _namedQueries[namedQuery];
			if(queryDelegate == null)
				throw new InvalidOperationException(LS.NoNamedQuery(namedQuery));

		    // Arguments are bound by DynamicInvoke, so a count or type mismatch surfaces as a
		    // reflection exception at call time.
		    object result = queryDelegate.DynamicInvoke(queryArguments);

		    // A collection result is reduced to its first item, or null when empty; any other
		    // result must be an IEntity or the cast throws.
		    IEntityCollection ec = result as IEntityCollection;
		    if (ec != null)
		        return ec.Count > 0 ? ec[0] : null;
		    return (IEntity) result;
		}

		/// <summary>
		/// Stores entity instance using stored procedure defined in derived class.
		/// </summary>
		/// <param name="entity">Entity instance.</param>
		/// <returns>Entity identifier.</returns>
		public virtual EntityID Store(IEntity entity)
		{
		    // The store procedure runs first so entity.ID and Uuid hold their stored values before
		    // they are used as cache keys.
		    GetDatabase().Store(entity, StoredProcedureStore);
		    EntityID id = entity.ID;
		    Guid uuid = entity.Uuid;
		    // Double-checked insert: the unlocked Get avoids the lock when cached, the locked Get
		    // stops two threads both adding the entity and its child-collection links.
		    IEntity cachedEntity = _cache.Get(id);
            if (cachedEntity == null)
            {
                lock(_cache.SyncRoot)
                {
                    cachedEntity = _cache.Get(id);
                    if(cachedEntity == null)
                    {
                        _cache.Put(id, uuid, entity);
                        // Only a newly cached entity is added to loaded parent collections; an
                        // entity already in the cache is assumed to be linked.
                        UpdateChildCollections(entity);
                    }
                }
            }

            return id;
		}

		/// <summary>
		/// Stores entity instance using replication procedure defined in derived class.
		/// </summary>
		/// <param name="entity">Entity instance.</param>
		/// <returns>Entity identifier.</returns>
		public virtual EntityID StoreReplication(IEntity entity)
		{
		    // Same as Store but through the replication procedure; caching and child-collection
		    // updates follow the same double-checked rule.
		    GetDatabase().Store(entity, StoredProcedureStoreReplication);
		    EntityID id = entity.ID;
		    Guid uuid = entity.Uuid;
		    IEntity cachedEntity = _cache.Get(id);
            if (cachedEntity == null)
            {
                lock(_cache.SyncRoot)
                {
                    cachedEntity = _cache.Get(id);
                    if(cachedEntity == null)
                    {
                        _cache.Put(id, uuid, entity);
                        UpdateChildCollections(entity);
                    }
                }
            }

            return id;
		}

		/// <summary>
		/// Deletes entity instance using store procedure defined in derived class.
		/// </summary>
		/// <param name="entity">Entity instance.</param>
		public virtual void Delete(IEntity entity)
		{
			// An entity that was never stored has a null ID, so it skips the database and cache
			// and is only marked deleted.
			if(EntityID.Null != entity.ID)
			{
			    GetDatabase().ExecuteNonQuery(StoredProcedureDelete, new object[] {entity.ID});
				_cache.Remove(entity.ID, entity.Uuid);
				// The ID is cleared after cache removal, because Remove needs the old ID as its
				// key.
				entity.ID = EntityID.Null;
			}

			entity.IsDeleted = true;
		}

		/// <summary>
		/// Executes a stored procedure to load all entity instances from database into the list and puts them
		/// to entity cache.
		/// </summary>
		/// <param name="items">Entity list to load data from database into.</param>
		public virtual void List(IEntityCollection items)
		{
		    GetDatabase().LoadList(items, _entityType, StoredProcedureList);
		}

		/// <summary>
		/// Reloads entity instance from database.
		/// </summary>
		/// <param name="entity">Entity reference to reload instance in.</param>
		/// <returns>True if reload succeeded, otherwise false.</returns>
		public virtual bool Reload(IEntity entity)
		{
		    // On a failed reload the entity is treated as gone and dropped from the cache and, if
		    // list caching is active, from the strong cache.
		    if(GetDatabase().Load(entity, StoredProcedureLoad, entity.ID))
                return true;

		    _cache.Remove(entity.ID, entity.Uuid);
		    // The strong cache is read outside its lock here, and only the removal is locked.
		    if (_listInitialized && _cachePolicy.StrongCache && _cache.StrongCache.Contains(entity))
		    {
		        lock (_cache.StrongCache)
		        {
		            _cache.StrongCache.Remove (entity);
		        }
		    }

		    return false;		    
		}

		public virtual void ResetCache()
		{
			_cache = new EntityCache(_cachePolicy, _entityType);
			_listInitialized = false;
			// Resets to Int64.MinValue + 1, one above the field's initial value, so MaxVersion
			// after a reset differs from a never-loaded source by one.
			_maxVersion = -9223372036854775807L;
		}

	    /// <summary>
		/// Executes a stored procedure to load all entity instances from database into the list and puts them
		/// to entity cache.
		/// </summary>
		public virtual IEntityCollection List()
		{
		    EntityCollection typedCollection = CreateTypedCollection();
		    // Once a full list has been loaded and the policy keeps strong references, later calls
		    // build the result from the strong cache instead of running the list procedure.
		    if (_listInitialized && _cachePolicy.StrongCache && _cache.StrongCache.Count > 0)
		    {
                // Refresh brings the cached entities up to date before they are copied.
                Refresh();
		        lock (_cache.StrongCache)
		        {
                    // BeginUpdate and EndUpdate bracket the adds under the strong-cache lock so
                    // the copy sees a consistent set.
                    typedCollection.BeginUpdate();
		            foreach (IEntity entity in _cache.StrongCache)
		                typedCollection.Add(entity);
                    typedCollection.EndUpdate();
		        }
		        return typedCollection;
		    }

		    // The first call, or any call after ResetCache, runs the list procedure and marks the
		    // list as initialized.
		    List(typedCollection);
            _listInitialized = true;

		    return typedCollection;
		}

		public void RegisterNamedQuery(string name, Delegate dlg)
		{
            // A query must return an entity collection or a single entity; the return type is
            // checked here so Load and List can cast the result.
            if (!typeof(IEntityCollection).IsAssignableFrom(dlg.Method.ReturnType))
            {
                if (!typeof(IEntity).IsAssignableFrom(dlg.Method.ReturnType))
                    throw new InvalidOperationException(LS.InvalidNamedQueryReturnValue(name));
            }
		    // Registering an existing name replaces the earlier delegate.
		    _namedQueries[name] = dlg;
		}

		/// <summary>
		/// Invokes a pre-registered named query.
		/// </summary>
		/// <param name="namedQuery">Name of the query to invoke.</param>
		/// <param name="queryArguments">Arguments to pass to the query.</param>
		/// <returns>List of entities or null.</returns>
		public virtual IEntityCollection List(string namedQuery, params object[] queryArguments)
		{
		    Delegate queryDelegate = (Delegate) _namedQueries[namedQuery];
            if(queryDelegate == null)
				throw new InvalidOperationException(LS.NoNamedQuery(namedQuery));
            
		    object result = queryDelegate.DynamicInvoke(queryArguments);
		    // A single-entity result is wrapped in a one-item typed collection so callers always
		    // get a collection.
		    IEntity entityResult = result as IEntity;
            if (entityResult != null)
            {
                EntityCollection typedCollection = CreateTypedCollection();
                typedCollection.Add(entityResult);
                return typedCollection;
            }

		    return (IEntityCollection) result;
		}

        /// <summary>
        /// Creates new typed collection based on <see cref="EntityCollectionAttribute"/> on entity type.
        /// </summary>
        /// <returns>
        /// Type collection instance or simple <see cref="EntityCollection"/> is not defined.
        /// </returns>
        public virtual EntityCollection CreateTypedCollection()
        {
            // Attributes are inherited, so a collection type declared on a base entity applies to
            // derived types; the first match wins and must derive from EntityCollection with a
            // public parameterless constructor.
            object[] attributes = Type.GetCustomAttributes(typeof(EntityCollectionAttribute), true);
            EntityCollection typedCollection;

            if (attributes.Length > 0)
            {
                EntityCollectionAttribute collectionAttribute = (EntityCollectionAttribute)attributes[0];
                typedCollection = (EntityCollection)Activator.CreateInstance(collectionAttribute.Type);
            }
            else
            {
                typedCollection = new EntityCollection();
            }

            return typedCollection;
        }
		/// <summary>
		/// Called by <see cref="IDataStorage"/> implementations to query if objectFactory is able to create an
		/// instance given the type and the DataRow and entity source can check the entity cache for existing, already loaded,
		/// instance of the entity.
		/// </summary>
		/// <param name="type">Type of object to create.</param>
		/// <param name="dataMapper">Mapping strategy.</param>
		/// <param name="dataSource">Data source.</param>
		/// <param name="stopMapping">True if mapping should stop after instance is created, otherwise false.</param>
		/// <returns>
		/// Object instance or null if instance cannot be created. If null is returned
		/// the data implementation will make a normal instance of type. 
		/// </returns>
		object IMapObjectFactory.CreateInstance(Type type, IMapDataSource dataMapper, object dataSource,
			ref bool stopMapping)
		{
			// Rows without an id or a Guid uuid produce no instance and stop mapping; the caller
			// falls back to a plain instance of the type.
			object idObject = dataMapper.GetFieldValue("id", dataSource);
			if (idObject == null)
			{
				stopMapping = true;
				return null;
			}

			object uuidObject = dataMapper.GetFieldValue("Uuid", dataSource);
			if (uuidObject == null || !(uuidObject is Guid))
			{
				stopMapping = true;
				return null;
			}

			object version = dataMapper.GetFieldValue("Version", dataSource);
			long uVersion = 0;
			// A missing, DBNull or non-Int64 version is treated as 0, which never matches in the
			// version check below.
			if(version == null || version is DBNull || !(version is Int64))
		    {
			}
			else
		        uVersion = (long)version;

			EntityID id = new EntityID(idObject);
			Guid uuid = (Guid)uuidObject;
            
			// When the policy does not require one instance per id, a fresh entity is returned and
			// nothing is cached or tracked.
			if (!_cachePolicy.MaintainReferenceEquality(type, id))
			{
				IEntity entity = CreateEntity(type);
				return entity;
			}

			IEntity cachedEntity = _cache.Get(id);
			if(cachedEntity == null)
			{
                lock(_cache.SyncRoot)
                {
                    cachedEntity = _cache.Get(id);
                    if(cachedEntity == null)
                    {
                        cachedEntity = CreateEntity(type);
                        _cache.Put(id, uuid, cachedEntity);
                        // Only a newly created instance links itself into loaded parent
                        // collections, reading parent ids from the row since the entity is not yet
                        // mapped.
                        UpdateChildCollections(cachedEntity, dataMapper, dataSource);
                    }
                }
			}
			else
            {
                // A cached instance with the same non-zero version is current, so mapping stops
                // and its field values are kept; any other version is remapped onto the same
                // instance.
                if(_checkVersion && cachedEntity.Version == uVersion && uVersion != 0)
					stopMapping = true;
			}

			// _maxVersion is updated without a lock, so concurrent loads can lose a larger value.
			if (uVersion > _maxVersion)
				_maxVersion = uVersion;

			return cachedEntity;
		}

		/// <summary>
		/// Registers child collection with master entity. When early binding is used the entity domain generator can take
		/// advantage of this to generate better versions of parent entities with typed collections instead of
		/// <see cref="IEntityCollection"/> objects. The generator assumes the property name given in <paramref name="collectionPropertyName"/>
		/// has a "Loaded" property that notifies if the collection has been loaded or not.
		/// </summary>
		/// <param name="masterEntityType">Type of master entity.</param>
		/// <param name="collectionPropertyName">Name of collection property.</param>
		/// <param name="parentPropertyName">Name of parent property.</param>
		/// <exception cref="InvalidOperationException">Thrown if <paramref name="collectionPropertyName"/> is not a valid name or
		/// there is now corresponding "Loaded" property available or if the <paramref name="parentPropertyName"/> is not
		/// a valid name.</exception>
		public void RegisterChildCollection(Type masterEntityType, string collectionPropertyName,
			string parentPropertyName)
		{
			// The master type must expose both the collection property and a matching "Loaded"
			// flag, and the child type a parent property ending in "ID"; e.g. Orders, OrdersLoaded
			// and CustomerID.
			PropertyInfo collectionProperty = masterEntityType.GetProperty(collectionPropertyName);
			PropertyInfo collectionPropertyLoaded = masterEntityType.GetProperty(collectionPropertyName + "Loaded");
			PropertyInfo parentPropertyID = _entityType.GetProperty(parentPropertyName + "ID");

			if(collectionProperty == null)
				throw new InvalidOperationException("collectionProperty");

			if(collectionPropertyLoaded == null)
				throw new InvalidOperationException("collectionPropertyLoaded");

			if(parentPropertyID == null)
				throw new InvalidOperationException("parentPropertyID");

			// register the collection
			_childCollections.Add(
				new ChildCollectionEntry(masterEntityType, collectionProperty, collectionPropertyLoaded, parentPropertyID));
		}

		private void UpdateChildCollections(IEntity entity, IMapDataSource dataMapper, object dataSource)
		{
			// update child collections
			foreach(ChildCollectionEntry entry in _childCollections)
			{
				// The parent id is read from the mapped row by the name of the child's parent-id
				// property, since the entity fields are not populated yet.
				object parentIDPropertyValue = dataMapper.GetFieldValue(entry.ParentPropertyID.Name, dataSource);

				if(parentIDPropertyValue == null || parentIDPropertyValue is DBNull)
					continue;

				EntityID parentID = new EntityID(parentIDPropertyValue);

				// Parents that are not cached, or whose collection is not loaded yet, are skipped;
				// a later load of that collection picks up the child.
				if(!parentID.IsNull)
				{
					IEntitySource parentSource = _entityDomain.GetSource(entry.Master);
					object parentEntity = parentSource.GetCached(parentID);

					if(parentEntity != null)
					{
						if((bool)entry.CollectionPropertyLoaded.GetValue(parentEntity, null))
						{
							IList collection = (IList)entry.CollectionProperty.GetValue(parentEntity, null);
							// Contains guards against adding the same child twice when it is
							// reached by both store and load.
							if(!collection.Contains(entity))
								collection.Add(entity);
						}
					}
				}
			}
		}

		private void UpdateChildCollections(IEntity entity)
		{
			// update child collections
			foreach(ChildCollectionEntry entry in _childCollections)
			{
				// Here the entity is already populated, so the parent id comes from its property;
				// the cast requires that property to be EntityID.
				EntityID parentID = (EntityID)entry.ParentPropertyID.GetValue(entity, null);

				if(!parentID.IsNull)
				{
					IEntitySource parentSource = _entityDomain.GetSource(entry.Master);
					object parentEntity = parentSource.GetCached(parentID);

					if(parentEntity != null)
					{
						if((bool)entry.CollectionPropertyLoaded.GetValue(parentEntity, null))
						{
							IList collection = (IList)entry.CollectionProperty.GetValue(parentEntity, null);
							if(!collection.Contains(entity))
								collection.Add(entity);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets cache policy.
		/// </summary>
		public EntityCachePolicy CachePolicy
		{
			get
			{
				return _cachePolicy;
			}
		}

		protected virtual IEntity CreateEntity(Type type)
		{
			if(typeof(IEntity).IsAssignableFrom(type))
			{
				// use cached constructor if possible
				ConstructorInfo constructorInfo;
				// Only the source's own entity type uses the cached constructor; other types are
				// looked up on every call.
				if(type == _entityType)
					constructorInfo = _entityTypeConstructorInfo;
				else
					constructorInfo = type.GetConstructor(new Type[] { typeof(IEntityDomain) });

				IEntity entity = (IEntity)constructorInfo.Invoke(new object[] { _entityDomain });

                return entity;
			}

		    // Types that are not entities produce null rather than an exception.
		    return null;
		}

		/// <summary>
		/// Gets the maximum version encountered while loading entity instances from the database. Is initialized to
		/// value Int64.MinValue if no entity loaded.
		/// </summary>
		public long MaxVersion
		{
			get
			{
				return _maxVersion;
			}
		}

	    /// <summary>
	    /// Refresh reloads by running the list procedure, whatever the strong cache holds.
	    /// </summary>
	    public virtual void Refresh()
	    {
	        List(CreateTypedCollection());
	    }

	    public virtual object GetCached(EntityID id)
	    {
	        return _cache.Get(id);
	    }

	    private class ChildCollectionEntry
		{
			private readonly Type _master;
			private readonly PropertyInfo _collectionProperty;
			private readonly PropertyInfo _collectionPropertyLoaded;
			private readonly PropertyInfo _parentPropertyID;

			public ChildCollectionEntry(Type master, PropertyInfo collectionProperty, PropertyInfo collectionPropertyLoaded,
									    PropertyInfo parentPropertyID)
			{
				_master = master;
				_collectionProperty = collectionProperty;
				_collectionPropertyLoaded = collectionPropertyLoaded;
				_parentPropertyID = parentPropertyID;
			}

			public Type Master
			{
				get
				{
					return _master;
				}
			}

			public PropertyInfo CollectionProperty
			{
				get
				{
					return _collectionProperty;
				}
			}

			public PropertyInfo CollectionPropertyLoaded
			{
				get
				{
					return _collectionPropertyLoaded;
				}
			}

			public PropertyInfo ParentPropertyID
			{
				get
				{
					return _parentPropertyID;
				}
			}
		}
	}
}
