/*
 * The same create, load, list, store and delete calls as IEntityDomain but with no Type argument,
 * plus the owning domain, cache access by EntityID, a cache reset and a typed collection factory.
 */
namespace Ralnevio.Jacar.Entity
{
    using System;

    public interface IEntitySource
    {
        IEntityDomain EntityDomain { get; }

        Type Type { get; }

        IEntity Create();

        IEntity Load(EntityID id);        
        IEntity Load(Guid uuid);
        IEntity Load(string namedQuery, params object[] queryArguments);
        
        bool Reload(IEntity entity);
        void ResetCache();

        EntityID Store(IEntity entity);
        void Delete(IEntity entity);

        IEntityCollection List();
        IEntityCollection List(string namedQuery, params object[] queryArguments);
        void Refresh();

        object GetCached(EntityID id);
        EntityCollection CreateTypedCollection();
    }
}
