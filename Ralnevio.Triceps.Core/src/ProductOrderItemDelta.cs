/*
 * Holds a time-stamped pair of client and supplier status strings tied to a user and a product
 * order item, together with a typed collection of order items. Each reference is kept as a cached
 * object plus its ID. The object getter loads the object from EntityDomain by ID when needed, and
 * the ID getter re-reads the ID from any cached object. Setting either side updates or clears the
 * other and raises PropertyChanged under the object property's name. The collection forwards its
 * typed members to the inherited List, and its OnValidate rejects any value of another type.
 */
using System;
using System.Security;
using System.ComponentModel;
using System.Collections.Generic;

using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    [Obsolete]
    [EntityCollection(typeof(ProductOrderItemDeltaCollection))]
    [EntityReplication(290)]
    [EntityNonParameter]
    [EntityDispositionSoftDelete]
    [EntityDescription("Под заказ")]
    [EntitySkipRefresh]
    public class ProductOrderItemDelta : EntitySecureBase
    {
        private User _user;
        /// <summary>
        /// EntityID.Null means no user, and both getters and setters test for it.
        /// </summary>
        private EntityID _userID = EntityID.Null;
        private ProductOrderItem _productOrderItem;
        private EntityID _productOrderItemID = EntityID.Null;
        /// <summary>
        /// Starting value until DateTime is set; the attributes mark it as read-only and
        /// automatically defaulted.
        /// </summary>
        private DateTime _dateTime = new DateTime(1900, 1, 1);
        private string _clientStatus;
        private string _supplierStatus;

        public ProductOrderItemDelta(IEntityDomain entityDomain)
            :
            base(entityDomain)
        {
        }

        [MapIgnore]
        public User User
        {
            get
            {
                // The lookup runs only while nothing is cached and the ID is non-null; if it
                // returns null, the next get tries again.
                if (_user == null && !_userID.IsNull) _user = EntityDomain.GetUser(_userID);
                return _user;
            }
            set
            {
                // Skips the same instance, and also an object whose non-null ID equals the stored
                // ID when nothing is cached yet. Example: _userID is 5, _user is null, value.ID is
                // 5, so the setter returns without caching value or notifying, and the next get
                // loads user 5 from EntityDomain.
                if (_user == value || _user == null && value != null && _userID == value.ID && !value.ID.IsNull) return;
                _user = value;
                // Assigning null clears the ID as well, so the getter will not load again.
                if (_user != null) _userID = _user.ID; else _userID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("User"));
            }
        }

        [EntityExclude]
        public EntityID UserID
        {
            get
            {
                // The ID is re-read from the cached object, so it follows that object's current
                // ID.
                if (_user != null) _userID = _user.ID;
                return _userID;
            }
            set
            {
                if (_userID == value) return;
                _userID = value;
                // The stale object is dropped so that the next User get loads the object matching
                // the new ID.
                _user = null;
                // The event names "User", not "UserID", so listeners see one property for both
                // sides.
                OnPropertyChanged(new PropertyChangedEventArgs("User"));
            }
        }

        [MapIgnore]
        public ProductOrderItem ProductOrderItem
        {
            get
            {
                // This is the same lazy load as User, using the order-item lookup on EntityDomain.
                if (_productOrderItem == null && !_productOrderItemID.IsNull) _productOrderItem = EntityDomain.GetProductOrderItem(_productOrderItemID);
                return _productOrderItem;
            }
            set
            {
                // This applies the same matching-ID skip as the User setter.
                if (_productOrderItem == value || _productOrderItem == null && value != null && _productOrderItemID == value.ID && !value.ID.IsNull) return;
                _productOrderItem = value;
                if (_productOrderItem != null) _productOrderItemID = _productOrderItem.ID; else _productOrderItemID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductOrderItem"));
            }
        }

        [EntityExclude]
        public EntityID ProductOrderItemID
        {
            get
            {
                if (_productOrderItem != null) _productOrderItemID = _productOrderItem.ID;
                return _productOrderItemID;
            }
            set
            {
                if (_productOrderItemID == value) return;
                _productOrderItemID = value;
                // Clearing the cache forces the next ProductOrderItem get to load by the new ID.
                _productOrderItem = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductOrderItem"));
            }
        }

        [EntityPropertyDefault(EntityPropertyDefaultStyle.AutomaticOnly), EntityDispositionDefault("getdate()"), EntityPropertyVisibility(EntityPropertyVisibilityStyle.ReadOnly)]
        public DateTime DateTime
        {
            get
            {
                return _dateTime;
            }
            set
            {
                // Unchanged values return early, so no change event is raised for them.
                if (_dateTime == value) return;
                _dateTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DateTime"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ReadOnly)]
        public string ClientStatus
        {
            get
            {
                return _clientStatus;
            }
            set
            {
                // String == compares contents, so assigning an equal string raises no event.
                if (_clientStatus == value) return;
                _clientStatus = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ClientStatus"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ReadOnly)]
        public string SupplierStatus
        {
            get
            {
                return _supplierStatus;
            }
            set
            {
                if (_supplierStatus == value) return;
                _supplierStatus = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SupplierStatus"));
            }
        }
    }

    public class ProductOrderItemCollection : EntityCollection
    {
        public ProductOrderItemCollection(CollectionState state)
            :
            base(state)
        {
        }

        public ProductOrderItemCollection()
        {
        }

        public void Insert(int index, ProductOrderItem value)
        {
            List.Insert(index, value);
        }

        public int Add(ProductOrderItem value)
        {
            return List.Add(value);
        }

        public void Remove(ProductOrderItem value)
        {
            List.Remove(value);
        }

        public ProductOrderItem this[int index]
        {
            // The cast relies on OnValidate having rejected values of other types.
            get { return (ProductOrderItem)List[index]; }
            set { List[index] = value; }
        }

        public int IndexOf(ProductOrderItem value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(ProductOrderItem value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // Null also fails the is test, so null elements raise ArgumentException.
            if (!(value is ProductOrderItem)) throw new ArgumentException("value should be ProductOrderItem for this collection", "value");
        }
    }
}
