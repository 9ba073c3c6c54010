/*
 * Gives entities a security group that is stored two ways: a lazily fetched SecurityGroup object,
 * backed by an EntityID that holds the durable value. Setting the ID drops the cached object, and
 * setting the object updates the ID. Both setters raise a SecurityGroup change event. FillCopy
 * passes the group to another entity through that entity's object setter.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    [DataContract()]
    public abstract class EntitySecureBase : TricepsEntityBase, ISecureEntity
    {
        #region Constructors & Destructor

        protected EntitySecureBase() { }
        protected EntitySecureBase(IEntityDomain entityDomain) : base(entityDomain) { }

        #endregion
        #region Fields

        private SecurityGroup _securityGroup;
        private EntityID _securityGroupID = EntityID.Null;

        #endregion
        #region Properties

        /// <summary>
        /// Passes true to EntityDispositionNull, where the audit user properties in
        /// EntityAuditedBase pass false.
        /// </summary>
        [MapIgnore,
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Details | EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List),
        EntityDispositionNull(true)]
        public SecurityGroup SecurityGroup
        {
            get
            {
                // Fetched from the domain only when nothing is cached and an ID exists.
                if (_securityGroup == null && !_securityGroupID.IsNull) _securityGroup = EntityDomain.GetSecurityGroup(_securityGroupID);
                return _securityGroup;
            }
            set
            {
                // Returns without an event when the same object is assigned, or when nothing is
                // cached and the stored ID already equals the value's non-null ID. In that case
                // the object is not cached and is fetched on the next read.
                if (
                            _securityGroup == value
                        || (
                                _securityGroup == null
                                && value != null
                                && _securityGroupID == value.ID
                                && !value.ID.IsNull
                           )
                   ) return;
                _securityGroup = value;
                if (_securityGroup != null) _securityGroupID = _securityGroup.ID;
                else _securityGroupID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("SecurityGroup"));
            }
        }

        [EntityExclude]
        public EntityID SecurityGroupID
        {
            get
            {
                if (_securityGroup != null) _securityGroupID = _securityGroup.ID;
                return _securityGroupID;
            }
            set
            {
                if (_securityGroupID == value) return;
                _securityGroupID = value;
                // Clearing the cache makes the next read fetch the group for the new ID.
                _securityGroup = null;
                OnPropertyChanged(new PropertyChangedEventArgs("SecurityGroup"));
            }
        }

        #endregion

        public void FillCopy(EntitySecureBase entitySecureBaseCopy)
        {
            // Reading through the getter may first trigger a domain fetch on this entity; the copy
            // then gets the object and its ID through its own setter.
            entitySecureBaseCopy.SecurityGroup = this.SecurityGroup;
        }
    }
}
