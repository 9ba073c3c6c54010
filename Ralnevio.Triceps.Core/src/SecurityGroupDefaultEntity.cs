/*
 * Entity that ties a SecurityGroup to an EntityName string; its attributes give the entity
 * framework its collection type, default property, description and replication code. The group is
 * held twice, as a cached object and as an EntityID, and the SecurityGroup and SecurityGroupID
 * properties share those two fields. Setting the ID drops the cached object, so the next read
 * loads it from EntityDomain, and setting the object rewrites the ID. Both setters raise
 * PropertyChanged as "SecurityGroup".
 */
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;


namespace Ralnevio.Triceps.Core.Entities {
	[EntityNonParameter()]
	[EntityCollection(typeof(SecurityGroupDefaultEntityCollection))]
	[EntityDefaultProperty("EntityName")]
	[EntityDescription("Административные")]
	[EntityReplication(400)]
	public class SecurityGroupDefaultEntity : TricepsEntityBase {
		
		public SecurityGroupDefaultEntity(IEntityDomain entityDomain) : base(entityDomain) { }
		
		#region properties
		
		private SecurityGroup _securityGroup = null;
		private EntityID _securityGroupID = EntityID.Null;
		
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		[EntityPropertyReplication(ReplicationDirection.ManyToOne)]
		[EntityDispositionNull(false)]
		[MapIgnore()]
		public SecurityGroup SecurityGroup {
			get {
				if (_securityGroup==null && !_securityGroupID.IsNull)
					_securityGroup = (SecurityGroup)EntityDomain.GetEntity(typeof(SecurityGroup), _securityGroupID);
				return _securityGroup;
			}
			set {
				if (_securityGroup==value) return;
				// Outside a clone, a group whose non-null ID equals the stored ID while nothing is
				// cached counts as no change: it is neither cached nor announced. On a clone the
				// assignment goes through.
				if (!IsClone && (_securityGroup==value || (_securityGroup==null && value!=null && _securityGroupID==value.ID && !value.ID.IsNull))) return;
				_securityGroup = value;
				if (_securityGroup!=null)
					_securityGroupID = _securityGroup.ID;
				else
					_securityGroupID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("SecurityGroup"));
			}
		}
		[EntityExclude()]
		public EntityID SecurityGroupID {
			get {
				// Refreshes the stored ID from the cached object, so the ID follows the object's
				// current ID.
				if (_securityGroup!=null) _securityGroupID = _securityGroup.ID;
				return _securityGroupID;
			}
			set {
				if (_securityGroupID == value) return;
				_securityGroupID = value;
				// Dropping the cached group makes the next SecurityGroup read load it by the new
				// ID.
				_securityGroup = null;
				OnPropertyChanged(new PropertyChangedEventArgs("SecurityGroup"));
			}
		}
		
		private string _entityName = null;
		
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Key)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		public string EntityName {
			get {
				return _entityName;
			}
			set {
				if (_entityName == value) return;
				_entityName = value;
				OnPropertyChanged(new PropertyChangedEventArgs("EntityName"));
			}
		}
		#endregion properties
	}
}
