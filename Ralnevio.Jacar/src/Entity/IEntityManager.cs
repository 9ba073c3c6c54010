/*
 * Finds entity domains: all of them, one by domain name, or the one for an entity type.
 */
namespace Ralnevio.Jacar.Entity
{
    using System;

    public interface IEntityManager
    {
        IEntityDomain[] Domains { get; }
        IEntityDomain this[string domainName] { get; }
        IEntityDomain this[Type entityType] { get; }
    }
}
