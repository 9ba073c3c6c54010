using System;		
using System.Collections.Generic;		
using System.Linq;
using Ralnevio.Interfaces.DbInterfaces;		
using Ralnevio.Interfaces.TracerInterfaces;		
using Ralnevio.Jacar.Data;		

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Default entity domain implementation.
	/// </summary>
	public abstract class EntityDomainBase : IEntityDomain, IDbTimeSynchronizer
	{
		/// <summary>
		/// Read through GetCustomValue; derived domains fill it.
		/// </summary>
		protected Dictionary<string,string> CustomProperties = new Dictionary<string, string>();
		
		/// <summary>
		/// Gets a list of supported entity types by the domain. Do not change the array returned
		/// by this function!
		/// </summary>
		/// <returns>New array with supported types.</returns>
		public abstract Type[] GetSupportedTypes();

		/// <summary>
		/// Creates a new entity instance for the domain.
		/// </summary>
		/// <param name="entityType">Type of entity to create.</param>
		/// <returns>Entity instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown if the <paramref name="entityType"/> is null.</exception>
		public abstract IEntity Create(Type entityType);

		/// <summary>
		/// Creates a new entity instance for the domain.
		/// </summary>
		/// <returns>Entity instance.</returns>
		public abstract T Create<T>();

		/// <summary>
		/// Loads entity using specified identifier.
		/// </summary>
		/// <param name="entityType">Type of entity to load.</param>
		/// <param name="id">Identifier of entity to create.</param>
		/// <returns>Entity instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown if the <paramref name="entityType"/> is null.</exception>
		public abstract IEntity Load(Type entityType, EntityID id);

		/// <summary>
		/// Loads entity using specified uuid.
		/// </summary>
		/// <param name="entityType">Type of entity to load.</param>
		/// <param name="uuid">Uuid of entity to create.</param>
		/// <returns>Entity instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown if the <paramref name="entityType"/> is null.</exception>
		public abstract IEntity Load(Type entityType, Guid uuid);

		/// <summary>
		/// Invokes a pre-registered named query.
		/// </summary>
		/// <param name="entityType">Type of entity to load.</param>
		/// <param name="namedQuery">Name of the query to invoke.</param>
		/// <param name="queryArguments">Arguments to pass to the query.</param>
		/// <returns>Entity instance or null.</returns>
		/// <exception cref="ArgumentNullException">Thrown if the <paramref name="entityType"/> is null.</exception>
		public abstract IEntity Load(Type entityType, string namedQuery, params object[] queryArguments);

		/// <summary>
		/// Reloads entity instance from database.
		/// </summary>
		/// <param name="entity">Entity reference to reload instance in.</param>
		/// <returns>True if reload succeeded, otherwise false.</returns>
		public abstract bool Reload(IEntity entity);

		/// <summary>
		/// Gets or sets a delegate called after entity was stored to database.
		/// </summary>
		public abstract Action<IEntity> EntityStored { get; set; }

		/// <summary>
		/// Stores entity to data storage.
		/// </summary>
		/// <param name="entity">Entity instance to store.</param>
		/// <returns>Identifier of entity.</returns>
		/// <exception cref="ArgumentNullException">Thrown if the <paramref name="entity"/> is null.</exception>
		public abstract EntityID Store(IEntity entity);
		
		/// <summary>
		/// Deletes stored entity instance from domain. Entity reference is cleared if possible, but client code
		/// must not use the entity reference for anything else except testing if it's an entity that is deleted without
		/// having to check the <see cref="IEntity.IsDeleted"/> property.
		/// </summary>
		/// <param name="entity">Entity instance to delete.</param>
		/// <exception cref="ArgumentNullException">Thrown if the <paramref name="entity"/> is null.</exception>
		public abstract void Delete(IEntity entity);

		/// <summary>
		/// Reloads all entity instances in all cached source.
		/// </summary>
		public abstract void Refresh();

		/// <summary>
		/// Reloads all entity instances for the specified type.
		/// </summary>
		/// <param name="entityType">Type to reload.</param>
		/// <exception cref="ArgumentNullException">Thrown if the <paramref name="entityType"/> is null.</exception>
		public abstract void Refresh(Type entityType);
		
		/// <summary>
		/// Provides access to database abstraction.
		/// </summary>
		/// <returns>Implementation of <see cref="IDatabase"/>.</returns>
		public abstract IDatabase GetDatabase();

		/// <summary>
		/// Loads all entity instances for a specified type.
		/// </summary>
		/// <param name="entityType">Type of entity to load.</param>
		/// <returns>List of entity instances.</returns>
		/// <exception cref="ArgumentNullException">Thrown if the <paramref name="entityType"/> is null.</exception>
		public abstract IEntityCollection List(Type entityType);

		/// <summary>
		/// Loads all entity instances for a specified type using a named query.
		/// </summary>
		/// <param name="entityType">Type of entity to load.</param>
		/// <param name="namedQuery">Named query to use.</param>
		/// <param name="queryArguments">Arguments for the query.</param>
		/// <returns>List of entity instances.</returns>
		/// <exception cref="ArgumentNullException">Thrown if the <paramref name="entityType"/> is null.</exception>
		public abstract IEntityCollection List(Type entityType, string namedQuery, params object[] queryArguments);

		/// <summary>
		/// Local machine time by default; a derived domain can return the database server's time.
		/// </summary>
		public virtual DateTime DbDateTime
		{
			get { return DateTime.Now; }
		}

		public ITracerService Tracer { get; set; }

		public string GetCustomValue(string property)
		{
		    // Returns null for a missing key instead of throwing.
		    if (CustomProperties.ContainsKey(property))
			{
				return CustomProperties[property];
			}
		    return null;
		}
	}
}
