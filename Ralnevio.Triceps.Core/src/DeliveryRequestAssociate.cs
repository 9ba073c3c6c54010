/*
 * Holds one named association between a delivery request and another entity of any type, along
 * with an action string. Each link is stored twice, as a cached object and as an EntityID, and the
 * getters keep the two in step. The ID getters copy the cached object's ID. The object getters
 * load through EntityDomain only when the cache is empty and the ID is not null. Setting an ID
 * drops the cached object, so the next object read reloads it, while setting an object rewrites
 * its ID. Every setter returns early on an equal value and otherwise raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Xml.Schema;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityDefaultProperty("Name")]
    [EntityNonParameter]
    [EntityCollection(typeof(DeliveryRequestAssociateCollection))]
    public class DeliveryRequestAssociate : TricepsEntityBase
    {
        #region Private Members
        /// <summary>
        /// Cached delivery request; it is null either when no request is linked or when only
        /// _deliveryRequestID is known and the object has not been loaded yet.
        /// </summary>
        DeliveryRequest _deliveryRequest;
        EntityID _deliveryRequestID = EntityID.Null;
        string _referenceType;
        /// <summary>
        /// Cached referenced entity; _referenceType holds the type name handed to the lazy load in
        /// Reference, so it must describe the entity behind _referenceID.
        /// </summary>
        TricepsEntityBase _reference;
        EntityID _referenceID = EntityID.Null;
        string _name;
        string _action;
        #endregion
        public DeliveryRequestAssociate(IEntityDomain entityDomain)
            :
            base(entityDomain)
        {
        }
        #region DeliveryRequestID
        /// <summary>
        /// Gets or sets the Id of the DeliveryRequest to use.
        /// </summary>
        [EntityExclude]
        public EntityID DeliveryRequestID
        {
            get
            {
                // The loaded object wins over the stored ID, so an ID read after setting
                // DeliveryRequest reflects that object's current ID.
                if (_deliveryRequest != null)
                {
                    _deliveryRequestID = _deliveryRequest.ID;
                }
                return _deliveryRequestID;
            }
            set
            {
                if (_deliveryRequestID == value)
                {
                    return;
                }
                _deliveryRequestID = value;
                // Dropping the cached object forces the DeliveryRequest getter to reload by the
                // new ID; the event names DeliveryRequest because both properties describe the
                // same link.
                _deliveryRequest = null;
                OnPropertyChanged(new PropertyChangedEventArgs("DeliveryRequest"));
            }
        }
        #endregion
        #region DeliveryRequest
        /// <summary>
        /// Gets or sets the DeliveryRequest to use.
        /// </summary>
        [MapIgnore]
        [EntityPropertyReplication(ReplicationDirection.None)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Collection | EntityPropertyVisibilityStyle.Detail | EntityPropertyVisibilityStyle.Filter)]
		[EntityDispositionNull(false)]
        public DeliveryRequest DeliveryRequest
        {
            get
            {
                // Loads at most once per ID: once the domain returns an object the cache is
                // non-null, and the domain is not asked again until DeliveryRequestID is set.
                if (_deliveryRequest == null && !_deliveryRequestID.IsNull)
                {
                    _deliveryRequest = EntityDomain.GetDeliveryRequest(_deliveryRequestID);
                }
                return _deliveryRequest;
            }
            set
            {
                if (_deliveryRequest == value)
                {
                    return;
                }
                // Example: with _deliveryRequestID 7 and nothing loaded, assigning a request whose
                // ID is 7 returns here without caching it or raising an event, so the next read
                // still loads through EntityDomain; clones skip this check and keep the object as
                // given.
                if (!IsClone && _deliveryRequest == null && value != null && _deliveryRequestID == value.ID && !value.ID.IsNull)
                {
                    //if the internal object is not set, but the _deliveryRequestID is equal (and NOT null)
                    //then do not set the reference
                    return;
                }
                _deliveryRequest = value;
                if (_deliveryRequest != null)
                {
                    _deliveryRequestID = _deliveryRequest.ID;
                }
                else
                {
                    // Clearing the object also clears the ID, so assigning null fully unlinks the
                    // request rather than leaving an ID the getter would reload from.
                    _deliveryRequestID = EntityID.Null;
                }
                OnPropertyChanged(new PropertyChangedEventArgs("DeliveryRequest"));
            }
        }
        #endregion
        #region Name
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Collection | EntityPropertyVisibilityStyle.Detail | EntityPropertyVisibilityStyle.Filter)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.DetailUser)]
        [EntityDispositionIndex]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name == value)
                {
                    return;
                }
                _name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }
        #endregion
        #region Action
        [EntityPropertyDefault(EntityPropertyDefaultStyle.DetailUser)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Collection | EntityPropertyVisibilityStyle.Detail | EntityPropertyVisibilityStyle.Filter)]
        [EntityDispositionIndex]
        public string Action
        {
            get
            {
                return _action;
            }
            set
            {
                if (_action == value)
                {
                    return;
                }
                _action = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Action"));
            }
        }
        #endregion
        #region ReferenceType
        [EntityPropertyReplication(ReplicationDirection.None)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Collection | EntityPropertyVisibilityStyle.Detail | EntityPropertyVisibilityStyle.Filter)]
        public string ReferenceType
        {
            get
            {
                return _referenceType;
            }
            set
            {
                if (_referenceType == value)
                {
                    return;
                }
                _referenceType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ReferenceType"));
            }
        }
        #endregion
        #region ReferenceID
        [EntityExclude]
        [EntityPropertyReplication(ReplicationDirection.None)]
        public EntityID ReferenceID
        {
            get
            {
                if (_reference != null)
                {
                    _referenceID = _reference.ID;
                }
                return _referenceID;
            }
            set
            {
                if (_referenceID == value)
                {
                    return;
                }
                _referenceID = value;
                _reference = null;
                // Unlike the Reference setter, this leaves _referenceType unchanged, so the lazy
                // load pairs the new ID with whatever type name was last set.
                OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
            }
        }
        #endregion
        #region Reference
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Collection | EntityPropertyVisibilityStyle.Detail | EntityPropertyVisibilityStyle.Filter)]
        [MapIgnore]
        public TricepsEntityBase Reference
        {
            get
            {
                if (_reference == null &&
                    !_referenceID.IsNull)
                {
                    // The lookup needs both the type name and the ID; if ReferenceType is null or
                    // names another type, that value is passed to GetReference exactly as it
                    // stands.
                    _reference = EntityDomain.GetReference(_referenceType, _referenceID);
                }
                
                return _reference;
            }
            set
            {
                if (_reference == value)
                {
                    return;
                }
                _reference = value;
                if (_reference != null)
                {
                    _referenceID = _reference.ID;
                }
                else
                {
                    _referenceID = EntityID.Null;
                }
                // Records the runtime class name, so the stored type matches the object actually
                // assigned, including any subclass; clearing the reference clears the type too.
                if (_reference == null) _referenceType = null; else _referenceType = _reference.GetType().Name;
                OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
            }
        }
        #endregion
    }
}
