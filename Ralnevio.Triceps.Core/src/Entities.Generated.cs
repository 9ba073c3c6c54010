using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using System.Collections.Generic;
using Ralnevio.Triceps.Core;

namespace Ralnevio.Triceps.Core.Entities
{
    #region WebSiteUser
    
    /// <summary>
    /// Represents static collection of type WebSiteUser.
    /// </summary>
    public class WebSiteUserCollection : Ralnevio.Jacar.Entity.EntityCollection
    {
        
        /// <summary>
        /// Collection constructor that accepts initial collection sate as a parameter.
        /// </summary>
        /// <param name="state">Initial collection state.</param>
        public WebSiteUserCollection(CollectionState state) : 
                base(state)
        {
        }
        
        /// <summary>
        /// Collection constructor.
        /// </summary>
        public WebSiteUserCollection()
        {
        }

        #region List Methods

        /// <summary>
        /// Inserts the value to the index of the collection.
        /// </summary>
        /// <param name="index">Index of the collection.</param>
        /// <param name="value">The object to insert.</param>
        public void Insert(System.Int32 index, WebSiteUser value)
        {
            // The index may equal Count, which appends. A larger index, or a negative one, throws.
            List.Insert(index, value);
        }

        /// <summary>
        /// Adds the value to the end of the collection.
        /// </summary>
        /// <param name="value">The object to add.</param>
        /// <returns>The position into which the new element was inserted.</returns>
        public int Add(WebSiteUser value)
        {
            // This returns the zero-based position of the new element. For example, adding to a
            // list of 3 returns 3.
            return (List.Add(value));
        }

        /// <summary>
        /// Removes the first occurrence of the specified value from the collection.
        /// </summary>
        /// <param name="value">The object to remove.</param>
        public void Remove(WebSiteUser value)
        {
            // Only the first matching occurrence is removed. A value that is absent leaves the
            // list unchanged.
            List.Remove(value);
        }
        #endregion
        
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="index">The position of element.</param>
        public WebSiteUser this[int index] 
        {
            get 
            { 
                // The cast cannot fail because OnValidate admits only WebSiteUser instances. An
                // index outside 0 to Count minus 1 throws from the underlying list.
                return ((WebSiteUser)(List[index])); 
            }
            set 
            { 
                // The new value is checked by OnValidate before it replaces the old element.
                List[index] = value; 
            }
        } 
        
        /// <summary>
        /// Obtains position of the element in this collection.
        /// </summary>
        /// <param name="value">Element to find in this collection.</param>
        /// <returns>Position of the element in the collection.</returns>
        public int IndexOf(WebSiteUser value)
        {
            // This returns -1 when the value is absent. For duplicates it returns the first
            // position.
            return (List.IndexOf(value));
        }

        /// <summary>
        /// Determines whether the specified element exists within this collection.
        /// </summary>
        /// <param name="value">Element to find in this collection.</param>
        /// <returns>True if the specified value exists within this collection, false otherwise.</returns>
        public bool Contains(WebSiteUser value)
        {
            return (List.Contains(value));
        }
        
        /// <summary>
        /// Called when validation is occurring during collection modification.
        /// </summary>
        /// <param name="value">Value being validated.</param>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // Every insert, add or indexed set passes through this check. Anything that is not a
            // WebSiteUser, including null, is rejected with an ArgumentException naming "value".
            if ((value is WebSiteUser) == false)
                throw new ArgumentException("value should be WebSiteUser for this collection", "value");
        }
    }

    #endregion

    #region SecurityGroupAllowedOperation

    /// <summary>
    /// Component import for SecurityGroupAllowedOperation
    /// </summary>
    [EntityNonParameter()]
    [EntityDescription(@"Административные")]
    [EntityDefaultProperty(@"Operation")]
    [EntityReplication(400)]
    [EntityCollection(typeof(SecurityGroupAllowedOperationCollection))]
    public class SecurityGroupAllowedOperation : TricepsEntityBase
    {
        
        /// <summary>
        /// This caches the loaded group. The ID field beside it is the persisted link.
        /// </summary>
        private SecurityGroup _securityGroup;
        
        /// <summary>
        /// Starting at EntityID.Null means a fresh instance never triggers a lookup in the
        /// SecurityGroup getter.
        /// </summary>
        private EntityID _securityGroupID = EntityID.Null;

        private string _operation;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SecurityGroupAllowedOperation(IEntityDomain entityDomain) : base(entityDomain)
        {
        }
        
        /// <summary>
        /// Property definition for "SecurityGroup" property.
        /// </summary>
        [EntityPropertyReplication(ReplicationDirection.BothDirections)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Default | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.Search)]
		[EntityDispositionNull(false)]
		[MapIgnore()]
        public SecurityGroup SecurityGroup
        {            
            get
            {            
                // The group is loaded lazily from the entity domain on first read, and only when
                // an ID is present. The result is cached, so later reads do not go back to the
                // domain until the ID setter clears the cache.
                if (_securityGroup == null && !_securityGroupID.IsNull)
                    _securityGroup = (SecurityGroup)EntityDomain.GetEntity(typeof(SecurityGroup), _securityGroupID);
                return _securityGroup;
            }
            set
            {
                if (_securityGroup == value)
                    return;
                // When not cloning, assigning the loaded entity for the ID already stored is a
                // no-op. This covers the case where only the ID was set and the object not yet
                // fetched, so no change event fires. A clone skips that check, so the reference is
                // stored and the event raised even when the ID already matches.
                if (!IsClone && (_securityGroup == value || (_securityGroup == null && value != null && _securityGroupID == value.ID && !value.ID.IsNull)))
                    return;
                _securityGroup = value;
                if (_securityGroup != null)
                    _securityGroupID = _securityGroup.ID;
				else
					_securityGroupID = EntityID.Null;
                // The ID is kept in step with the object. Null clears it to EntityID.Null, so the
                // getter will not try to reload the old group.
                OnPropertyChanged(new PropertyChangedEventArgs("SecurityGroup"));
            }
        }
        
        /// <summary>
        /// Property definition for "SecurityGroupID" property.
        /// </summary>
		[EntityExclude()]
        public EntityID SecurityGroupID
        {            
            get
            {
                // A cached object wins over the stored ID. The ID is refreshed from it on every
                // read, so an ID the group obtains after being assigned is still picked up here.
                if (_securityGroup != null)
                    _securityGroupID = _securityGroup.ID;
                return _securityGroupID;
            }
            set
            {
                if (_securityGroupID == value)
                    return;
                _securityGroupID = value;
                // The cached object is dropped so the next SecurityGroup read reloads the entity
                // matching the new ID. Without this, the getter would keep returning the old
                // group.
                _securityGroup = null;
                // The notification uses the "SecurityGroup" name rather than "SecurityGroupID", so
                // listeners see one property whether the ID or the object changed.
                OnPropertyChanged(new PropertyChangedEventArgs("SecurityGroup"));
            }
        }
        
        /// <summary>
        /// Property definition for "Operation" property.
        /// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Default | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.Search)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Sort)]
        public string Operation
        {            
            get
            {
                return _operation;
            }
            set
            {
                // An equal string value raises no event.
                if (_operation == value)
                    return;
                _operation = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Operation"));
            }
        }
    }

    #endregion

    #region SupplyItem
    
    /// <summary>
    /// Represents static collection of type SupplyItem.
    /// </summary>
    public class SupplyItemCollection : Ralnevio.Jacar.Entity.EntityCollection
    {
        
        /// <summary>
        /// Collection constructor that accepts initial collection sate as a parameter.
        /// </summary>
        /// <param name="state">Initial collection state.</param>
        public SupplyItemCollection(CollectionState state) : 
                base(state)
        {
        }
        
        /// <summary>
        /// Collection constructor.
        /// </summary>
        public SupplyItemCollection()
        {
        }

        #region List Methods

        /// <summary>
        /// Inserts the value to the index of the collection.
        /// </summary>
        /// <param name="index">Index of the collection.</param>
        /// <param name="value">The object to insert.</param>
        public void Insert(System.Int32 index, SupplyItem value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Adds the value to the end of the collection.
        /// </summary>
        /// <param name="value">The object to add.</param>
        /// <returns>The position into which the new element was inserted.</returns>
        public int Add(SupplyItem value)
        {
            // Returns the index of the appended item, for example 0 for an empty collection.
            return (List.Add(value));
        }

        /// <summary>
        /// Removes the first occurrence of the specified value from the collection.
        /// </summary>
        /// <param name="value">The object to remove.</param>
        public void Remove(SupplyItem value)
        {
            List.Remove(value);
        }
        #endregion
        
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="index">The position of element.</param>
        public SupplyItem this[int index] 
        {
            get 
            { 
                // The cast is safe because OnValidate rejects anything that is not a SupplyItem.
                return ((SupplyItem)(List[index])); 
            }
            set 
            { 
                List[index] = value; 
            }
        } 
        
        /// <summary>
        /// Obtains position of the element in this collection.
        /// </summary>
        /// <param name="value">Element to find in this collection.</param>
        /// <returns>Position of the element in the collection.</returns>
        public int IndexOf(SupplyItem value)
        {
            return (List.IndexOf(value));
        }

        /// <summary>
        /// Determines whether the specified element exists within this collection.
        /// </summary>
        /// <param name="value">Element to find in this collection.</param>
        /// <returns>True if the specified value exists within this collection, false otherwise.</returns>
        public bool Contains(SupplyItem value)
        {
            return (List.Contains(value));
        }
        
        /// <summary>
        /// Called when validation is occurring during collection modification.
        /// </summary>
        /// <param name="value">Value being validated.</param>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // Null and objects of other types are refused here. This guarantees that the cast in
            // the indexer cannot fail.
            if ((value is SupplyItem) == false)
                throw new ArgumentException("value should be SupplyItem for this collection", "value");
        }
    }
    
    /// <summary>
    /// Represents static collection of type SupplyChange.
    /// </summary>
    public class SupplyChangeCollection : Ralnevio.Jacar.Entity.EntityCollection
    {
        
        /// <summary>
        /// Collection constructor that accepts initial collection sate as a parameter.
        /// </summary>
        /// <param name="state">Initial collection state.</param>
        public SupplyChangeCollection(CollectionState state) : 
                base(state)
        {
        }
        
        /// <summary>
        /// Collection constructor.
        /// </summary>
        public SupplyChangeCollection()
        {
        }

        #region List Methods

        /// <summary>
        /// Inserts the value to the index of the collection.
        /// </summary>
        /// <param name="index">Index of the collection.</param>
        /// <param name="value">The object to insert.</param>
        public void Insert(System.Int32 index, SupplyChange value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Adds the value to the end of the collection.
        /// </summary>
        /// <param name="value">The object to add.</param>
        /// <returns>The position into which the new element was inserted.</returns>
        public int Add(SupplyChange value)
        {
            return (List.Add(value));
        }

        /// <summary>
        /// Removes the first occurrence of the specified value from the collection.
        /// </summary>
        /// <param name="value">The object to remove.</param>
        public void Remove(SupplyChange value)
        {
            // Only the first equal element is removed. Removing a value that is not present
            // changes nothing.
            List.Remove(value);
        }
        #endregion
        
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="index">The position of element.</param>
        public SupplyChange this[int index] 
        {
            get 
            { 
                // The cast relies on OnValidate admitting only SupplyChange instances.
                return ((SupplyChange)(List[index])); 
            }
            set 
            { 
                List[index] = value; 
            }
        } 
        
        /// <summary>
        /// Obtains position of the element in this collection.
        /// </summary>
        /// <param name="value">Element to find in this collection.</param>
        /// <returns>Position of the element in the collection.</returns>
        public int IndexOf(SupplyChange value)
        {
            return (List.IndexOf(value));
        }

        /// <summary>
        /// Determines whether the specified element exists within this collection.
        /// </summary>
        /// <param name="value">Element to find in this collection.</param>
        /// <returns>True if the specified value exists within this collection, false otherwise.</returns>
        public bool Contains(SupplyChange value)
        {
            return (List.Contains(value));
        }
        
        /// <summary>
        /// Called when validation is occurring during collection modification.
        /// </summary>
        /// <param name="value">Value being validated.</param>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // Null and anything other than a SupplyChange are rejected before the list changes.
            if ((value is SupplyChange) == false)
                throw new ArgumentException("value should be SupplyChange for this collection", "value");
        }
    }

    #endregion

    #region ProductSupplierItem
    
    /// <summary>
    /// Component import for ProductSupplierItem
    /// </summary>
    [EntityNonParameter()]
    [EntityDescription(@"Под заказ")]
    [EntityDefaultProperty(@"ProductName")]
    [EntityReplication(400)]
    [EntityCollection(typeof(ProductSupplierItemCollection))]
    [EntitySkipRefresh()]
    public class ProductSupplierItem : TricepsEntityBase
    {
        
        /// <summary>
        /// This caches the loaded product. _productID is the stored link, and the two are kept in
        /// step by both setters.
        /// </summary>
        private Product _product;
        
        private string _productName;
        
        private EntityID _productID = EntityID.Null;
        
        private ProductSupplier _supplier;
        
        /// <summary>
        /// Unlike the other ID fields, this one has no explicit EntityID.Null initializer.
        /// </summary>
        private EntityID _supplierID;

        /// <summary>
        /// The comment is stored with a length of 4000.
        /// </summary>
        private string _comment;

        /// <summary>
        /// This value defaults to 0 in storage. No check ties it to MaxSupplyDuration, so a minimum
        /// larger than the maximum is accepted.
        /// </summary>
        private int _minSupplyDuration;

        private int _maxSupplyDuration;

        private string _oem;

		/// <summary>
		/// This value has no length or type override, unlike ProductName at nvarchar(512) and OEM
		/// at 50.
		/// </summary>
		private string _originalName;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProductSupplierItem(IEntityDomain entityDomain) : base(entityDomain)
        {
        }
        
        /// <summary>
        /// Property definition for "ProductName" property.
        /// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Default | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.Search)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Sort)]
		[EntityDispositionType("nvarchar(512)")]
        public string ProductName
        {            
            get
            {
                return _productName;
            }
            set
            {
                // An equal string, including null to null, returns before raising ProductName.
                // Only real edits are reported.
                if (_productName == value)
                    return;
                _productName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductName"));
            }
        }
        
        /// <summary>
        /// Property definition for "OriginalName" property.
        /// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Default | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.Search)]
        public string OriginalName
        {            
            get
            {
                return _originalName;
            }
            set
            {
                if (_originalName == value)
                    return;
                _originalName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("OriginalName"));
            }
        }
        
        /// <summary>
        /// Property definition for "OEM" property.
        /// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Default | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.Search)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Sort)]
		[EntityDispositionLength(50)]
        public string OEM
        {            
            get
            {
                return _oem;
            }
            set
            {
                if (_oem == value)
                    return;
                _oem = value;
                OnPropertyChanged(new PropertyChangedEventArgs("OEM"));
            }
        }
        
        /// <summary>
        /// Property definition for "ProductID" property.
        /// </summary>
		[EntityExclude()]
        public EntityID ProductID
        {            
            get
            {
                // A cached product overrides the stored ID, so the value returned always matches
                // the object when one is present.
                if (_product != null)
                    _productID = _product.ID;
                return _productID;
            }
            set
            {
                if (_productID == value)
                    return;
                _productID = value;
                // Clearing the cached product forces the Product getter to load the entity for the
                // new ID.
                _product = null;
                // This raises "Product" rather than "ProductID", so a single property name reports
                // both kinds of change.
                OnPropertyChanged(new PropertyChangedEventArgs("Product"));
            }
        }
        
        /// <summary>
        /// Property definition for "Product" property.
        /// </summary>
        [EntityPropertyReplication(ReplicationDirection.BothDirections)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Default | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.Search)]
		[EntityDispositionNull(false)]
		[MapIgnore()]
        public Product Product
        {            
            get
            {            
                // The product is fetched through the domain's dedicated GetProduct lookup on first
                // read when an ID exists. It is then cached until ProductID is changed.
                if (_product == null && !_productID.IsNull)
                    _product = EntityDomain.GetProduct(_productID);
                return _product;
            }
            set
            {
                if (_product == value)
                    return;
                // Outside a clone, assigning the product whose ID is already stored only fills
                // nothing and raises no event. This prevents a spurious change when the lazily
                // loaded object arrives after only ProductID was set.
                if (!IsClone && (_product == null && value != null && _productID == value.ID && !value.ID.IsNull))
                    return;
                _product = value;
                if (_product != null)
                    _productID = _product.ID;
				else
					_productID = EntityID.Null;
                // Assigning null also resets the ID to EntityID.Null, so no reload happens
                // afterwards.
                OnPropertyChanged(new PropertyChangedEventArgs("Product"));
            }
        }
        
        /// <summary>
        /// Property definition for "Supplier" property.
        /// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Default | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.Search)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Sort)]
		[EntityDispositionNull(false)]
		[MapIgnore()]
        public ProductSupplier Supplier
        {            
            get
            {            
                // The supplier is loaded lazily through GetProductSupplier and cached until
                // SupplierID changes.
                if (_supplier == null && !_supplierID.IsNull)
                    _supplier = EntityDomain.GetProductSupplier(_supplierID);
                return _supplier;
            }
            set
            {
                // This setter has no clone exemption. Assigning the supplier whose ID is already
                // stored is ignored even on a clone, and no event is raised.
                if (_supplier == value || (_supplier == null && value != null && _supplierID == value.ID && !value.ID.IsNull))
                    return;
                _supplier = value;
                if (_supplier != null)
                    _supplierID = _supplier.ID;
				else
					_supplierID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Supplier"));
            }
        }
        
        /// <summary>
        /// Property definition for "SupplierID" property.
        /// </summary>
		[EntityExclude()]
        public EntityID SupplierID
        {            
            get
            {
                // A cached supplier overrides the stored ID, so an ID it obtains after being
                // assigned is still picked up here.
                if (_supplier != null)
                    _supplierID = _supplier.ID;
                return _supplierID;
            }
            set
            {
                if (_supplierID == value)
                    return;
                _supplierID = value;
                // Dropping the cached supplier makes the next Supplier read reload the entity
                // matching the new ID.
                _supplier = null;
                // This raises "Supplier" rather than "SupplierID", the same single name used by
                // the Supplier setter.
                OnPropertyChanged(new PropertyChangedEventArgs("Supplier"));
            }
        }
        
        /// <summary>
        /// Property definition for "MinSupplyDuration" property.
        /// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Default | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.Search)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Sort)]
		[EntityDispositionDefault("0")]
        public int MinSupplyDuration
        {            
            get
            {
                return _minSupplyDuration;
            }
            set
            {
                // Setting an equal value returns early, so no change event fires and the entity is
                // not marked as modified.
                if (_minSupplyDuration == value)
                    return;
                _minSupplyDuration = value;
                OnPropertyChanged(new PropertyChangedEventArgs("MinSupplyDuration"));
            }
        }
        
        /// <summary>
        /// Property definition for "MaxSupplyDuration" property.
        /// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Default | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.Search)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Sort)]
		[EntityDispositionDefault("0")]
        public int MaxSupplyDuration
        {            
            get
            {
                return _maxSupplyDuration;
            }
            set
            {
                if (_maxSupplyDuration == value)
                    return;
                _maxSupplyDuration = value;
                OnPropertyChanged(new PropertyChangedEventArgs("MaxSupplyDuration"));
            }
        }
        
        /// <summary>
        /// Property definition for "Comment" property.
        /// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Default | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.Search)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Sort)]
		[EntityDispositionLength(4000)]
        public string Comment
        {            
            get
            {
                return _comment;
            }
            set
            {
                if (_comment == value)
                    return;
                _comment = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
            }
        }
    }

    #endregion
}
