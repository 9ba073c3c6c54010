/*
 * Links a product order to a vehicle, with a copy-to-customer flag and a deleted flag. Each
 * reference is stored twice, as an EntityID and as a cached object. The object getters lazily load
 * from EntityDomain by ID, and the ID getters refresh the ID from the cached object. Setting an ID
 * drops the cached object so the next read reloads it. Change events use the object property
 * names, so both the ID and object setters report the same property.
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityCollection(typeof(ProductOrderVehicleCollection))]
    [EntityDispositionSoftDelete()]
    [EntityDefaultProperty("FullName")]
    [EntityNonParameter()]
    [EntityDescription("Под заказ")]
    [EntityReplication(21)]
    public class ProductOrderVehicle : VehicleBase
    {
        #region Reference Fields
        /// <summary>
        /// Starts as EntityID.Null, so the lazy getter makes no lookup until an ID or object is
        /// assigned.
        /// </summary>
        private EntityID _productOrderID = EntityID.Null;
        private ProductOrder _productOrder;
        private EntityID _vehicleID = EntityID.Null;
        private Vehicle _vehicle;
        #endregion

        private bool _copyToCustomer;
        private bool _deleted;

        #region Constructors
        public ProductOrderVehicle(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }
        #endregion

        #region Reference Properties

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse |
                                  EntityPropertyVisibilityStyle.Display |
                                  EntityPropertyVisibilityStyle.Select )]
        [MapIgnore()]
        [EntityDispositionNull(false)]
        public ProductOrder ProductOrder
        {
            get
            {
                // With a null ID the getter returns null without calling EntityDomain; otherwise
                // the loaded entity is cached for later reads.
                if (this._productOrder == null && ! _productOrderID.IsNull )
                    this._productOrder = this.EntityDomain.GetProductOrder(this._productOrderID);
                return this._productOrder;
            }
            set
            {
                if( _productOrder == value )
                    return;

                // Assigning an object whose ID already equals the stored ID while nothing is
                // cached (say ID 5 stored, order with ID 5 assigned) returns without caching it or
                // raising an event; clones skip this shortcut and always take the object.
                if (!IsClone && _productOrder == null && value != null && _productOrderID == value.ID && !value.ID.IsNull)
                    return;

                _productOrder = value;

                if (_productOrder != null)
                    _productOrderID = _productOrder.ID;
                else
                    _productOrderID = EntityID.Null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductOrder"));
            }
        }
        [EntityExclude()]
        public EntityID ProductOrderID
        {
            get
            {
                // A cached object wins over the stored ID, so the returned ID follows that
                // object's current ID.
                if (this._productOrder != null)
                    this._productOrderID = this._productOrder.ID;
                return this._productOrderID;
            }
            set
            {
                if (this._productOrderID == value )
                    return;

                _productOrderID = value;
                // Clearing the cache makes the next ProductOrder read load the entity for the new
                // ID.
                _productOrder = null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductOrder"));
            }
        }


        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse |
                                  EntityPropertyVisibilityStyle.Display |
                                  EntityPropertyVisibilityStyle.Select)]
        [MapIgnore()]
        [EntityDispositionNull(true)]
        public Vehicle Vehicle
        {
            get
            {
                if (this._vehicle == null && !_vehicleID.IsNull)
                    this._vehicle = this.EntityDomain.GetVehicle(this._vehicleID);
                return this._vehicle;
            }
            set
            {
                // Because && binds tighter than ||, this returns either for the same object or for
                // a matching ID with nothing cached; unlike ProductOrder there is no clone
                // exception.
                if( _vehicle == value  ||
                    _vehicle == null && value != null && _vehicleID == value.ID &&
                    !value.ID.IsNull )
                    return;

                _vehicle = value;

                if (_vehicle != null)
                    _vehicleID = _vehicle.ID;
                else
                    _vehicleID = EntityID.Null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Vehicle"));
            }
        }
        [EntityExclude()]
        public EntityID VehicleID
        {
            get
            {
                if (this._vehicle != null)
                    this._vehicleID = this._vehicle.ID;
                return this._vehicleID;
            }
            set
            {
                if (this._vehicleID == value )
                    return;

                _vehicleID = value;
                // Dropping the cached vehicle forces the Vehicle getter to load by the new ID.
                _vehicle = null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Vehicle"));
            }
        }
        #endregion

        [EntityDispositionDefault("0")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse |
                                  EntityPropertyVisibilityStyle.Display |
                                  EntityPropertyVisibilityStyle.Select)]
        public bool CopyToCustomer { get{return this._copyToCustomer;} set{
                // Assigning the current value returns early, so PropertyChanged fires only on a
                // real change.
                if( this._copyToCustomer == value )
                    return;
                this._copyToCustomer = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CopyToCustomer"));
            }
        }


        [EntityDispositionSkipStore(true)]
        [EntityDispositionSkip(typeof(ProductOrderVehicle))]
        public bool Deleted
        {
            get { return _deleted; }
            set
            {
                // As with the other setters, an unchanged value raises no event.
                if (_deleted == value )
                    return;

                _deleted = value;
                OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs("Deleted") );
            }
        }
    }

}
