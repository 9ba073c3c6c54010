using System;
using System.Collections;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Entities of one type that a source has loaded or stored, by id and by uuid. Entities are
	/// held by weak reference, so unused ones are dropped by the collector; under a strong-cache
	/// policy, and while the domain is initializing, they are also held in StrongCache.
	/// </summary>
	public class EntityCache
	{
		private readonly EntityCachePolicy _policy;
		private readonly Type _entityType;
		private readonly Hashtable _byId = new Hashtable();
		private readonly Hashtable _byUuid = new Hashtable();
		private readonly ArrayList _strongCache = new ArrayList();
		private readonly object _syncRoot = new object();
		private bool _initializing;

		public EntityCache(EntityCachePolicy policy, Type entityType)
		{
			_policy = policy;
			_entityType = entityType;
		}

		public object SyncRoot
		{
			get { return _syncRoot; }
		}

		public ArrayList StrongCache
		{
			get { return _strongCache; }
		}

		public bool Initializing
		{
			get { return _initializing; }
			set { _initializing = value; }
		}

		public IEntity Get(EntityID id)
		{
			return Get(_byId, id);
		}

		public IEntity Get(Guid uuid)
		{
			return Get(_byUuid, uuid);
		}

		private IEntity Get(Hashtable map, object key)
		{
			lock (map.SyncRoot)
			{
				WeakReference reference = (WeakReference) map[key];
				return reference == null ? null : (IEntity) reference.Target;
			}
		}

		public void Put(EntityID id, Guid uuid, IEntity entity)
		{
			if (!_entityType.IsInstanceOfType(entity)) throw new ArgumentException(LS.InvalidArgumentType, "entity");
			WeakReference reference = new WeakReference(entity);
			lock (_byId.SyncRoot) _byId[id] = reference;
			lock (_byUuid.SyncRoot) _byUuid[uuid] = reference;
			// Sources put an entity only when its id is not cached, so it is not held here yet.
			if (_policy.StrongCache || _initializing)
				lock (_strongCache) _strongCache.Add(entity);
		}

		public void Remove(EntityID id, Guid uuid)
		{
			IEntity entity = Get(id) ?? Get(uuid);
			lock (_byId.SyncRoot) _byId.Remove(id);
			lock (_byUuid.SyncRoot) _byUuid.Remove(uuid);
			if (entity != null)
				lock (_strongCache) _strongCache.Remove(entity);
		}
	}
}
