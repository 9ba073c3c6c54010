/*
 * Describes which columns and child collections of one entity type are replicated. Initialize
 * turns the column names of a query result into Properties, then visits every mapped collection
 * property of the entity. For each one it builds a PackageChildEntityCollection from the child
 * type's entity info and the property pointing back to the owner. The entity descriptor is not
 * serialized and is fetched again from the stored Type on first use.
 */
using System;
using System.Data.SqlClient;
using System.Collections;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Tracer;
using Ralnevio.Interfaces.TracerInterfaces;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Replicator.Core
{
	[Serializable]
	public class PackageEntityInfo
	{
		[NonSerialized]
		EntityDescriptor _entityDescriptor = null;
        Type _entityType = null;

		ArrayList _properties = new ArrayList();
		/// <summary>
		/// Stays null until the first child collection is added, so an entity without collections
		/// returns null, not an empty list.
		/// </summary>
		ArrayList _childCollections = null;

        public PackageEntityInfo()
        { 
        }

		public PackageEntityInfo(Type entityType)
		{
			_entityType = entityType;
		}

        public ArrayList ChildCollections
        {
            get { return _childCollections; }
        }


		public EntityDescriptor EntityDescriptor
		{
			get 
			{ 
                if (_entityDescriptor == null)
                    _entityDescriptor = EntityDescriptor.GetDescriptor(_entityType);

				return _entityDescriptor; 
			}
		}

		/// <summary>
		/// True once Properties holds at least one column.
		/// </summary>
		public bool Initialized
		{
			get { return !(Properties.Count==0); }
		}

		public ArrayList Properties
		{
			get { return _properties;}
		}


		/// <summary>
		/// Columns ending in Uuid become Guid-typed properties without a descriptor lookup; every
		/// other column name must match an entity property. Properties are appended, so each call
		/// adds all columns again.
		/// </summary>
		public void Initialize(SqlDataReader dataReader)
		{
			Application.Tracer.Trace(this, TracerEventKind.Entry, string.Format(" -- Initialize EntityInfo: " + _entityType.Name));
			for(int i = 0; i<dataReader.FieldCount; i++)
			{
				string name = dataReader.GetName(i);

				Application.Tracer.Trace(this, TracerEventKind.Entry, string.Format(" -- -- add property: "+name));

				if (name.EndsWith("Uuid"))
				{
					Properties.Add( new PackagePropertyInfo(name, typeof(Guid)) );
				}
				else
				{
					Properties.Add( new PackagePropertyInfo(this.EntityDescriptor.GetProperty(name)));
				}
			}

			InitializeChildCollections();
		}

		/// <summary>
		/// For each property with MapCollectionAttribute, the method first skips it if its
		/// replication direction is None. It then uses ChildEntityCollectionAttribute when that
		/// attribute names both a type and an existing owner property. Otherwise it derives the
		/// element type from the collection's type name and searches that type for the owner.
		/// </summary>
		protected void InitializeChildCollections()
		{
			Application.Tracer.Trace(this, TracerEventKind.Entry, string.Format("  --  InitializeChildCollections"));
			foreach(EntityPropertyDescriptor property in EntityDescriptor.GetProperties())
			{
				if (!property.IsAttributeDefined(typeof(MapCollectionAttribute))) continue;

				if (property.IsAttributeDefined(typeof(EntityPropertyReplicationAttribute)))
				{
					Application.Tracer.Trace(this, TracerEventKind.Entry, string.Format("  -- process property: [" + property.Name + "]  - EntityPropertyReplicationAttribute defined!"));
					EntityPropertyReplicationAttribute[] qq = (EntityPropertyReplicationAttribute[])property.GetAttributes(typeof(EntityPropertyReplicationAttribute));

					ReplicationDirection direction = qq[0].Direction;

					if (direction==ReplicationDirection.None) continue;
				}

				EntityPropertyDescriptor ownerProperty = null;

				if (property.IsAttributeDefined(typeof(ChildEntityCollectionAttribute)))
				{
					Application.Tracer.Trace(this, TracerEventKind.Entry, string.Format("  -- process property: [" + property.Name + "]  - ChildEntityCollectionAttribute defined!"));
					ChildEntityCollectionAttribute[] pp = (ChildEntityCollectionAttribute[])property.GetAttributes(typeof(ChildEntityCollectionAttribute)); 

					Type _collectionType=pp[0].Type;
					string _ownerPropertyName = pp[0].OwnerPropertyName;

					if (_collectionType!=null && _ownerPropertyName!=null)
					{
						ownerProperty = EntityDescriptor.GetDescriptor(_collectionType).GetProperty(_ownerPropertyName);

						// When the named owner property is missing, control falls through to the
						// name-based search below.
						if (ownerProperty!=null)
						{
							AddChildEntyties(new PackageChildEntityCollection(PackageInfo.GetEntityInfo(_collectionType),this,ownerProperty));
							continue;
						}
					}
				}

                Application.Tracer.Trace(this, TracerEventKind.Entry, string.Format("  -- process property: [" + property.Name + "]  - after Attributes check"));
				string propertyName = property.PropertyType.Name;

                // Example: in namespace Shop, OrderLineCollection gives Shop.OrderLine plus the
                // entity's assembly name. Replace removes every occurrence of Collection, not just
                // the suffix.
                if (!propertyName.EndsWith("Collection")) throw new InvalidOperationException(string.Format("Invalid collection property name [{0}]", propertyName));

                string typeString = string.Format("{0}.{1},{2}", new object[]{EntityDescriptor.Type.Namespace, propertyName.Replace("Collection",""), EntityDescriptor.Type.Assembly.FullName});
				Type type = Type.GetType( typeString , false);

                if (type == null) throw new InvalidOperationException(string.Format("Invalid type [{0}]", typeString));

				Application.Tracer.Trace(this, TracerEventKind.Entry, string.Format("  -- process property: [" + property.Name + "]  - find owners"));

				ArrayList owners = new ArrayList();
				foreach(EntityPropertyDescriptor prop in EntityDescriptor.GetDescriptor(type).GetProperties())
				{
					if (prop.PropertyType==_entityType) owners.Add(prop);
				}

				// Owners are child-type properties typed as this entity. With zero or several, the
				// one named like the entity type is taken; if none qualifies, an exception
				// follows.
				if (owners.Count==1)
				{
					Application.Tracer.Trace(this, TracerEventKind.Entry, string.Format("  -- process property: [" + property.Name + "]  - found 1 owner"));
					ownerProperty = (EntityPropertyDescriptor)owners[0];
				}
				else
				{
					Application.Tracer.Trace(this, TracerEventKind.Entry, string.Format("  -- process property: [" + property.Name + "]  - found "+owners.Count+" owners"));
					foreach(EntityPropertyDescriptor prop in owners)
					{
						if (prop.Name==_entityType.Name)
						{
							ownerProperty = prop;
							Application.Tracer.Trace(this, TracerEventKind.Entry, string.Format("  -- process property: [" + property.Name + "]  - owner detected"));
							break;
						}
					}
				}

                if (ownerProperty == null) throw new InvalidOperationException(string.Format("Owner not found [{0}]", typeString));
				
				AddChildEntyties(new PackageChildEntityCollection(PackageInfo.GetEntityInfo(type), this, ownerProperty));
			}
		}

		private void AddChildEntyties(PackageChildEntityCollection collection)
		{
			if (_childCollections == null) 
				_childCollections = new ArrayList();
			_childCollections.Add(collection);
		}
	}
}
