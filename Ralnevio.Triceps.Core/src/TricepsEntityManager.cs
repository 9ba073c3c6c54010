/*
 * Routes lookups of entity domains by domain name or by entity type. The constructor builds one
 * Triceps domain over the given database and registers it under the name "triceps" and under every
 * type that domain reports as supported. After that, callers resolve domains through the two
 * indexers or list them all through Domains.
 */
using System;
using System.Collections;
using System.Globalization;

using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class TricepsEntityManager: IEntityManager
	{
		private Hashtable _nameMap = new Hashtable();
		private Hashtable _typeMap = new Hashtable();

		public TricepsEntityManager(IDatabase database)
		{
			// A null database is rejected before any domain is created.
			if (database == null) throw new ArgumentNullException("database");

			RegisterDomain(new EntityDomainTriceps(database), "triceps");
		}

		private void RegisterDomain(IEntityDomain domain, string name)
		{
			Type[] supportedTypes = domain.GetSupportedTypes();

			// Hashtable.Add throws on a duplicate key. The name is added before the types, so a
			// type that is already claimed fails after the name is registered.
			_nameMap.Add(name, domain);

			foreach (Type type in supportedTypes)
			{
				_typeMap.Add(type, domain);
			}
		}

		public IEntityDomain[] Domains
		{
			get
			{
				// Hashtable gives no defined order, so the order of the returned array is not
				// fixed.
				ArrayList list = new ArrayList(_nameMap.Values);
				return (IEntityDomain[])list.ToArray(typeof (IEntityDomain));
			}
		}

		public IEntityDomain this[string domainName]
		{
			get
			{
				// A null name returns null. The name is lowercased with the invariant culture, so
				// "Triceps" finds "triceps", and an unknown name also returns null.
				return domainName == null ? null : (IEntityDomain) _nameMap[domainName.ToLower(CultureInfo.InvariantCulture)];
			}
		}

		public IEntityDomain this[Type entityType]
		{
			get
			{
				// A type that was never registered returns null. A null type makes the Hashtable
				// indexer throw ArgumentNullException.
				return (IEntityDomain) _typeMap[entityType];
			}
		}
	}
}
