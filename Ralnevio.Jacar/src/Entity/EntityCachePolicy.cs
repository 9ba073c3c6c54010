using System;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// How a source caches its entities. The base policy caches weakly, serves cached entities
	/// instead of loading them again, and keeps one instance per id.
	/// </summary>
	public class EntityCachePolicy
	{
		/// <summary>
		/// Cycles a cached entity outlives unused; this cache holds entities weakly and keeps no
		/// count, so the base gives 1.
		/// </summary>
		public virtual int ExpirationCycles(IEntity entity)
		{
			return 1;
		}

		/// <summary>
		/// Whether the cache holds every entity strongly, so the whole list stays loaded.
		/// </summary>
		public virtual bool StrongCache
		{
			get { return false; }
		}

		/// <summary>
		/// Whether a load by id goes to the database even when the entity is cached.
		/// </summary>
		public virtual bool ForceLoad(Type type, EntityID id)
		{
			return false;
		}

		public virtual bool ForceLoad(Type type, Guid uuid)
		{
			return false;
		}

		/// <summary>
		/// Whether a row read again is mapped onto the cached instance instead of a new one.
		/// </summary>
		public virtual bool MaintainReferenceEquality(Type type, EntityID id)
		{
			return true;
		}
	}
}
