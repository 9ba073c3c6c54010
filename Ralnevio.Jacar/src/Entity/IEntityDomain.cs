/*
 * Contract for a store of entities chosen by Type. It creates entities and loads them by EntityID,
 * by Guid or by a named query with arguments. It also lists, reloads, stores and deletes IEntity
 * objects, refreshes either all types or one, and exposes its IDatabase, tracer and custom values
 * by property name.
 */
using Ralnevio.Interfaces.DbInterfaces;
using Ralnevio.Interfaces.TracerInterfaces;

namespace Ralnevio.Jacar.Entity
{
    using System;
    using Ralnevio.Jacar.Data;
    
    public interface IEntityDomain: IDbTimeSynchronizer
    {
        Type[] GetSupportedTypes();

        IEntity Create(Type entityType);        
        IEntity Load(Type entityType, EntityID id);
        IEntity Load(Type entityType, Guid uuid);
        IEntity Load(Type entityType, string namedQuery, params object[] queryArguments);
        IEntityCollection List(Type entityType);
        IEntityCollection List(Type entityType, string namedQuery, params object[] queryArguments);

        bool Reload(IEntity entity);        

        /// <summary>
        /// This is a single settable delegate, not an event, so assigning it replaces any earlier
        /// handler; use += to keep the others.
        /// </summary>
        Action<IEntity> EntityStored { get; set; }
        EntityID Store(IEntity entity);
        void Delete(IEntity entity);

        void Refresh();
        void Refresh(Type entityType);

        IDatabase GetDatabase();

        ITracerService Tracer { get; set; }

        string GetCustomValue(string property);
    }
}
