/*
 * Describes a supply marker in the same order workflow: a product supplier, a supplier agent, two
 * read-only dates, a marker type, and the sequences it marks. Each link is a cached object plus an
 * EntityID, and the object is fetched from EntityDomain on first read. Setting either side updates
 * or drops the other and raises the object property's event. Items come from
 * EntityDomain.ListMarkedSequence on first access and are cached until Reload clears them.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityDescription("Под заказ")]
    [EntityCollection(typeof(ProductOrderSupplyMarkerCollection))]
    [EntityReplication(300)]
    public class ProductOrderSupplyMarker : EntityWorkflowBase
    {
        #region ProductSupplier

        /// <summary>
        /// _productSupplier may be null while _productSupplierID still names a supplier; the ID is
        /// the stored value.
        /// </summary>
        private ProductSupplier _productSupplier;
        private EntityID _productSupplierID = EntityID.Null;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display |
                                  EntityPropertyVisibilityStyle.Search), MapIgnore,
         EntityDispositionNull(true)]
        public ProductSupplier ProductSupplier
        {
            get
            {
                // Loads by ID through GetProductSupplier and caches the result after the first
                // fetch.
                if (_productSupplier == null && !_productSupplierID.IsNull)
                    _productSupplier = EntityDomain.GetProductSupplier(_productSupplierID);
                return _productSupplier;
            }
            set
            {
                // The first clause returns on the same object only when that object is non-null or
                // the ID is already null, so assigning null while only the ID is held falls
                // through and clears the ID. The second clause skips an unloaded object whose
                // non-null ID matches, leaving it to be fetched later.
                if ((_productSupplier == value && (value != null || _productSupplierID.IsNull)) || (_productSupplier == null && value != null &&
                    _productSupplierID == value.ID && !value.ID.IsNull))
                    return;
                _productSupplier = value;
                if (_productSupplier != null)
                    _productSupplierID = _productSupplier.ID;
                else
                    _productSupplierID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductSupplier"));
            }
        }

        [EntityExclude]
        public EntityID ProductSupplierID
        {
            get
            {
                // Syncs the ID from a loaded object before returning it.
                if (_productSupplier != null) _productSupplierID = _productSupplier.ID;
                return _productSupplierID;
            }
            set
            {
                if (_productSupplierID == value) return;
                _productSupplierID = value;
                // Clearing the cache forces the next ProductSupplier read to fetch the entity for
                // the new ID; the event uses the ProductSupplier name.
                _productSupplier = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductSupplier"));
            }
        }
        #endregion

        #region Supplier

        private Agent _supplier;
        private EntityID _supplierID = EntityID.Null;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display |
                                  EntityPropertyVisibilityStyle.Search), MapIgnore,
         EntityDispositionNull(true)]
        public Agent Supplier
        {
            get
            {
                if (_supplier == null && !_supplierID.IsNull)
                    _supplier = EntityDomain.GetAgent(_supplierID);
                return _supplier;
            }
            set
            {
                // Uses the same guard as ProductSupplier. For example, with _supplier null and
                // _supplierID set, assigning null passes the guard, resets _supplierID to
                // EntityID.Null and raises Supplier.
                if ((_supplier == value && (value != null || _supplierID.IsNull)) || (_supplier == null && value != null &&
                    _supplierID == value.ID && !value.ID.IsNull))
                    return;
                _supplier = value;
                if (_supplier != null)
                    _supplierID = _supplier.ID;
                else
                    _supplierID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Supplier"));
            }
        }

        [EntityExclude]
        public EntityID SupplierID
        {
            get
            {
                if (_supplier != null) _supplierID = _supplier.ID;
                return _supplierID;
            }
            set
            {
                if (_supplierID == value) return;
                _supplierID = value;
                _supplier = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Supplier"));
            }
        }

        #endregion

        /// <summary>
        /// Starts at 1 January 1900, the value given to MapNullValue, and carries ReadOnly(true)
        /// while its setter stays public.
        /// </summary>
        private DateTime _nextStatusDate = new DateTime(1900, 1, 1);
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Search), 
        Ralnevio.Jacar.Data.Mapping.MapNullValueAttribute("01/01/1900", typeof(DateTime)), ReadOnly(true)]
        public DateTime NextStatusDate
        {
            get { return _nextStatusDate; }
            set
            {
                if (_nextStatusDate == value) return;
                _nextStatusDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("NextStatusDate"));
            }
        }
        private DateTime _expectedSuccessDate = new DateTime(1900, 1, 1);
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Search),
        Ralnevio.Jacar.Data.Mapping.MapNullValueAttribute("01/01/1900", typeof(DateTime)), ReadOnly(true)]
        public DateTime ExpectedSuccessDate
        {
            get { return _expectedSuccessDate; }
            set
            {
                if (_expectedSuccessDate == value) return;
                _expectedSuccessDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ExpectedSuccessDate"));
            }
        }

        /// <summary>
        /// Defaults to the enum's zero value in memory, matching the disposition default "0".
        /// </summary>
        private ProductOrderSupplyMarkerType _type;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Search),
         EntityDispositionDefault("0")]
        public ProductOrderSupplyMarkerType Type
        {
            get { return _type; }
            set
            {
                if (_type == value) return;
                _type = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Type"));
            }
        }

        /// <summary>
        /// Cached result of ListMarkedSequence; null means the list is not loaded yet.
        /// </summary>
        private ProductOrderSupplierSequenceCollection _tems = null;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None),
        MapIgnore, EntityDispositionSkip, EntityPropertyReplication(ReplicationDirection.From)]
        public ProductOrderSupplierSequenceCollection Items
        {
            get
            {
                // Queried once per load through EntityDomain.ListMarkedSequence for this marker;
                // no ID or clone check is made, so the domain is asked even for a new marker.
                if (_tems == null)
                    _tems = EntityDomain.ListMarkedSequence(this);
                return _tems;
            }
        }

        public override void Reload(bool onlyChilds)
        {
            // After the base reload, drops the cached sequences and raises Items only if they had
            // been loaded, so the next read asks the domain again.
            base.Reload(onlyChilds);
            if (_tems != null)
            {
                _tems = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Items"));
            }
        }

        /// <summary>
        /// Passes the domain to the base; links start null and the sequence list starts unloaded.
        /// </summary>
        public ProductOrderSupplyMarker(IEntityDomain entityDomain) : base(entityDomain)
        {
        }
    }
}
