/*
 * Maps each entity type to one IEntitySource and routes the domain's create, load, store, delete,
 * list and refresh calls to the source registered for that type. Lookups use the exact type given,
 * or the entity's runtime type, so a derived type that was not registered gets no source. Most
 * operations return null, false, EntityID.Null or nothing when no source is found, rather than
 * throwing. Sources must be registered through RegisterEntitySource before any call can reach
 * them.
 */
using System;
using System.Collections;
using System.Reflection;
using Ralnevio.Jacar.Data;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Default entity domain implementation using <see cref="IEntitySource"/> objects.
	/// </summary>
	public class EntityDomainSourced : EntityDomainBase
	{
		/// <summary>
		/// Keys are entity types and values are their sources; Sources and GetSupportedTypes both
		/// read from this table.
		/// </summary>
		private Hashtable _typeMap = new Hashtable();

		protected ICollection Sources
		{
			get
			{
				return _typeMap.Values;
			}
		}

		/// <summary>
		/// Write-only; the flag is passed to the cache of every source that implements
		/// IEntityCachedSource, and other sources are skipped.
		/// </summary>
		public bool Initializing
		{
			set
            {
                foreach(DictionaryEntry entry in _typeMap)
                {
                	var source = entry.Value;
                	if(source is IEntityCachedSource)
                	{
                		((IEntityCachedSource) source).Cache.Initializing = value;
                	}
                }
			}
		}

		/// <summary>
		/// Registering a second source for the same type replaces the first.
		/// </summary>
		protected void RegisterEntitySource(IEntitySource entitySource)
		{
			// must be locked when called from subclass
			_typeMap[entitySource.Type] = entitySource;
		}

		public override Type[] GetSupportedTypes()
		{
			// Builds a new array on each call, in the Hashtable's own order, which is not
			// specified.
			return (Type[])new ArrayList(_typeMap.Keys).ToArray(typeof(Type));
		}

		public IEntitySource GetSource(Type type)
		{
			return (IEntitySource) _typeMap[type];
		}

		public override IEntity Create(Type entityType)
		{
			if(entityType == null)
				throw new ArgumentNullException("entityType");

			IEntitySource entitySource = GetSource(entityType);
			if(entitySource == null) return null; 

			return entitySource.Create();
		}

		public override T Create<T>()
		{
			Type entityType = typeof(T);
			if (entityType == null)
				throw new ArgumentNullException("entityType");

			IEntitySource entitySource = GetSource(entityType);
			if (entitySource == null) return default(T);

			return (T)(object)entitySource.Create();
		}

		public override IEntity Load(Type entityType, EntityID id)
		{
			if(entityType == null)
				throw new ArgumentNullException("entityType");

			IEntitySource entitySource = GetSource(entityType);
			if(entitySource == null) return null; 

			IEntity entity = entitySource.Load(id);

			if(entity == null)
			{
				if(!id.IsNull)
				{
					if(entityType.IsDefined(typeof(EntityHiddenTypeAttribute), true))
					{
						EntityHiddenTypeAttribute[] atts = (EntityHiddenTypeAttribute[]) EntityDescriptor.GetDescriptor(entityType).GetAttributes(
							typeof(EntityHiddenTypeAttribute));

						// Uses only the first EntityHiddenTypeAttribute and calls that type's
						// constructor with this domain and the id.
						return (IEntity) Activator.CreateInstance(atts[0].Type, new object[] { this, id });
					}
				}
			}
            
			return entity;
		}

		public override IEntity Load(Type entityType, Guid uuid)
		{
			if (entityType == null)
				throw new ArgumentNullException("entityType");

			IEntitySource entitySource = GetSource(entityType);
			if (entitySource == null) return null;

			IEntity entity = entitySource.Load(uuid);

			return entity;
		}

		public override IEntity Load(Type entityType, string namedQuery, params object[] queryArguments)
		{
			if(entityType == null)
				throw new ArgumentNullException("entityType");

			IEntitySource entitySource = GetSource(entityType);
			if(entitySource == null) return null; 

			return entitySource.Load(namedQuery, queryArguments);
		}

		public override bool Reload(IEntity entity)
		{
			if(entity == null)
				throw new ArgumentNullException("entity");

			IEntitySource entitySource = GetSource(entity.GetType());
			if(entitySource == null) return false;

			return entitySource.Reload(entity);
		}

		/// <summary>
		/// Nothing in this class invokes this delegate.
		/// </summary>
		public override Action<IEntity> EntityStored { get; set; }

		public override EntityID Store(IEntity entity)
		{
			if(entity == null)
				throw new ArgumentNullException("entity");

			// GetType gives the runtime type, so a subclass instance needs its own registered
			// source.
			IEntitySource entitySource = GetSource(entity.GetType());
			if(entitySource == null)  return EntityID.Null;

			return entitySource.Store(entity);
		}

		public override void Delete(IEntity entity)
		{
			if(entity == null)
				throw new ArgumentNullException("entity");

			IEntitySource entitySource = GetSource(entity.GetType());
			if(entitySource == null) return;
			
			entitySource.Delete(entity);
		}

		public override void Refresh()
		{
			foreach (IEntitySource entitySource in Sources)
				entitySource.Refresh();
		}

		public override void Refresh(Type entityType)
		{
			// This overload has no null check, unlike the others here.
			GetSource(entityType).Refresh();
		}

		public override IDatabase GetDatabase()
		{
		    // A source built against this domain without its own database gets null here, and the
		    // EntityDatabaseSource constructor then throws, unless a subclass overrides this
		    // method.
		    return null;
		}

		public override IEntityCollection List(Type entityType)
		{
			if(entityType == null)
				throw new ArgumentNullException("entityType");

			IEntitySource entitySource = GetSource(entityType);
			if(entitySource == null) return null; 

			return entitySource.List();
		}
		
		public override IEntityCollection List(Type entityType, string namedQuery,
			params object[] queryArguments)
		{
			if(entityType == null)
				throw new ArgumentNullException("entityType");

			IEntitySource entitySource = GetSource(entityType);
			if(entitySource == null) return null;

			IEntityCollection collection = entitySource.List(namedQuery, queryArguments);

			// An empty named-query result is replaced with a fresh typed collection from the
			// source, so callers get the entity's collection type even when nothing matched.
			if(collection.Count == 0)
				return entitySource.CreateTypedCollection();

			return collection;
		}
	}
}
