/*
 * Holds packaged entities of one entity type and tracks the highest DbVersion added. The child
 * variant also keeps the property linking each child to its owner and, after deserialization,
 * restores it by its saved name.
 */
using System;
using System.Collections;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Replicator.Core
{
	[Serializable]
	public class PackageEntityCollection : ArrayList
	{
		PackageEntityInfo _entityInfo;
        long _dbVersion = 0;

		public PackageEntityCollection(PackageEntityInfo entityInfo)
		{
			_entityInfo = entityInfo;
		}

		/// <summary>
		/// Only this overload raises DbVersion; the base Add(object) leaves it alone. Adding
		/// versions 5, 9 and 7 gives 9.
		/// </summary>
		public void Add(PackageEntity entity)
		{
			_dbVersion = Math.Max(_dbVersion, entity.DbVersion);
			base.Add(entity);
		}

		public PackageEntityInfo EntityInfo
		{
			get { return _entityInfo;}
		}

        public long DbVersion
        {
            get { return _dbVersion; }
        }
	}


	[Serializable]
	public class PackageChildEntityCollection: PackageEntityCollection
	{
		[NonSerialized]
		EntityPropertyDescriptor _ownerProperty;
		string _ownerPropertyName;

		PackageEntityInfo _ownerInfo;

		public PackageChildEntityCollection(PackageEntityInfo entityInfo, PackageEntityInfo ownerInfo, EntityPropertyDescriptor ownerProperty) : base(entityInfo) 
		{
			_ownerInfo = ownerInfo;
			_ownerProperty = ownerProperty;
			_ownerPropertyName = ownerProperty.Name;
		}

		public PackageChildEntityCollection(PackageChildEntityCollection prototype): this(prototype.EntityInfo, prototype._ownerInfo, prototype.OwnerProperty) 
		{
		}

		/// <summary>
		/// After deserialization the descriptor is null and is looked up by name on the child
		/// entity's descriptor.
		/// </summary>
		public EntityPropertyDescriptor OwnerProperty
		{
			get 
			{ 
				if (_ownerProperty == null)
					_ownerProperty = EntityInfo.EntityDescriptor.GetProperty(_ownerPropertyName);

				return _ownerProperty;	
			}
		}
	}
}
