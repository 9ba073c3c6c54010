/*
 * Represents one item of a supplier order change as an entity that pairs In and Out values for
 * product, supplier, status, price, currency, quantity, weight and batch, next to its own base
 * values. Related entities are stored as an ID plus a cached object that is loaded through
 * EntityDomain on first read. Each Out value falls back to its base value. Each In value falls
 * back to its base value for new items, and otherwise to the sequence EntityDomain returns for
 * this item. ChangedItems lists one row for each pair that differs, and once it has been read it
 * is rebuilt after every property change.
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

using System;
using System.ComponentModel;

namespace Ralnevio.Triceps.Core.Entities
{
    ///<summary category='Заказы поставщику'>
    ///</summary>
    [
    Ralnevio.Jacar.Entity.EntityDefaultProperty("Product"),
    Ralnevio.Jacar.Entity.EntityCollectionAttribute(typeof(Ralnevio.Triceps.Core.Entities.ProductOrderSupplierChangeItemCollection)),
    Ralnevio.Jacar.Entity.EntityNonParameter,
    EntityDescription("Под заказ"),
    Ralnevio.Jacar.Entity.EntityReplication(400),
    EntitySkipRefresh()
    ]
    public class ProductOrderSupplierChangeItem : EntitySecureBase
    {
        #region Constructors
        /// <summary>
        /// The domain passed here is what every lazy getter below uses to load related entities and
        /// the In sequence, so it has to be usable for the whole life of the item.
        /// </summary>
        public ProductOrderSupplierChangeItem(Ralnevio.Jacar.Entity.IEntityDomain entityDomain) : base(entityDomain) { }
        #endregion Constructors

        #region Properties
        #region Transport

        /// <summary>
        /// Each reference is kept as an ID field plus a cached object field. The ID is what
        /// identifies the link. The object is loaded from it on demand and cleared whenever the ID
        /// is set directly.
        /// </summary>
        private Ralnevio.Jacar.Entity.EntityID _productOrderSupplierChangeID = Ralnevio.Jacar.Entity.EntityID.Null;
        private Ralnevio.Triceps.Core.Entities.ProductOrderSupplierChange _productOrderSupplierChange;
        private Ralnevio.Jacar.Entity.EntityID _productOrderItemID = Ralnevio.Jacar.Entity.EntityID.Null;
        private Ralnevio.Triceps.Core.Entities.ProductOrderItem _productOrderItem;
        private int _invoicePosition;
        private Ralnevio.Jacar.Entity.EntityID _productInID = Ralnevio.Jacar.Entity.EntityID.Null;
        private Ralnevio.Triceps.Core.Entities.Product _productIn;
        private Ralnevio.Jacar.Entity.EntityID _productOutID = Ralnevio.Jacar.Entity.EntityID.Null;
        private Ralnevio.Triceps.Core.Entities.Product _productOut;
        private Ralnevio.Jacar.Entity.EntityID _supplierInID = Ralnevio.Jacar.Entity.EntityID.Null;
        private Ralnevio.Triceps.Core.Entities.ProductSupplier _supplierIn;
        private Ralnevio.Jacar.Entity.EntityID _supplierOutID = Ralnevio.Jacar.Entity.EntityID.Null;
        private Ralnevio.Triceps.Core.Entities.ProductSupplier _supplierOut;
        private Ralnevio.Jacar.Entity.EntityID _statusInID = Ralnevio.Jacar.Entity.EntityID.Null;
        private Ralnevio.Triceps.Core.Entities.ProductOrderSupplierStatus _statusIn;
        private Ralnevio.Jacar.Entity.EntityID _statusOutID = Ralnevio.Jacar.Entity.EntityID.Null;
        private Ralnevio.Triceps.Core.Entities.ProductOrderSupplierStatus _statusOut;
        /// <summary>
        /// NaN marks a price that has not been set. PriceOut and PriceIn only copy from this field
        /// while it holds a real number.
        /// </summary>
        private double _price = double.NaN;
        private Ralnevio.Jacar.Entity.EntityID _currencyID = Ralnevio.Jacar.Entity.EntityID.Null;
        private Ralnevio.Triceps.Core.Entities.Currency _currency;
        private Ralnevio.Jacar.Entity.EntityID _measureID;
        private Ralnevio.Triceps.Core.Entities.Measure _measure;
        /// <summary>
        /// Unlike Price and Quantity, this starts at 0 rather than NaN. Nothing below treats it as
        /// an unset marker.
        /// </summary>
        private double _measureQuantity = 0;
        private bool _fQuantity = false;
        private int _weight;
        /// <summary>
        /// NaN marks an unset quantity. QuantityOut and QuantityIn skip copying from it while it
        /// stays NaN.
        /// </summary>
        private double _quantity = double.NaN;
        /// <summary>
        /// 1 January 1900 is also the date named in MapNullValue on NextStatusDate, so a new item
        /// starts out holding that mapped null date.
        /// </summary>
        private System.DateTime _nextStatusDate = new DateTime(1900, 1, 1);
        private System.DateTime _expectedSuccessDate = new DateTime(1900, 1, 1);
        /// <summary>
        /// NaN here means no Out price has been given yet. The PriceOut getter then copies the base
        /// price into this field.
        /// </summary>
        private double _priceOut = double.NaN;
        /// <summary>
        /// Null means no Out currency yet. The CurrencyOut getter fills it from Currency on read.
        /// </summary>
        private Ralnevio.Triceps.Core.Entities.Currency _currencyOut;
        private Ralnevio.Jacar.Entity.EntityID _ProductBatchID = Ralnevio.Jacar.Entity.EntityID.Null;
        /// <summary>
        /// Null until set or until the ProductBatchOut getter copies the current ProductBatch into
        /// it.
        /// </summary>
        private Ralnevio.Triceps.Core.Entities.ProductBatch _productBatchOut;
        private double _quantityOut = double.NaN;
        /// <summary>
        /// -1 is the unset marker for the Out weight. The getter replaces it with the base weight,
        /// so an Out weight of -1 can't be kept.
        /// </summary>
        private int _weightOut = -1;
        /// <summary>
        /// DateTime.MinValue is the unset marker here. It differs from the 1900 default of the base
        /// dates, so a base date of 1900 is still copied as a real value.
        /// </summary>
        private System.DateTime _nextStatusDateOut = DateTime.MinValue;
        private System.DateTime _expectedSuccessDateOut = DateTime.MinValue;
        /// <summary>
        /// The In fields use the same markers as the Out fields (NaN, null, -1). Their getters
        /// choose the fallback source depending on IsNew.
        /// </summary>
        private double _priceIn = double.NaN;
        private Ralnevio.Triceps.Core.Entities.Currency _currencyIn;
        private Ralnevio.Triceps.Core.Entities.ProductBatch _productBatchIn;
        private double _quantityIn = double.NaN;
        /// <summary>
        /// -1 is the unset marker. WeightIn copies the base weight whenever it finds this value.
        /// </summary>
        private int _weightIn = -1;
        /// <summary>
        /// Cached result of EntityDomain.GetProductOrderSupplierSequence(this). It stays null and
        /// is looked up again on each read while the domain returns null.
        /// </summary>
        private Ralnevio.Triceps.Core.Entities.ProductOrderSupplierSequence _sequenceIn;
        private string _comment;
        /// <summary>
        /// Backing object for ProductBatch. Its ID lives in _ProductBatchID, which is also the
        /// source the ProductBatchOut and ProductBatchIn fallbacks reach through the ProductBatch
        /// getter.
        /// </summary>
        private Ralnevio.Triceps.Core.Entities.ProductBatch _productBatch;
        /// <summary>
        /// Stays null until ChangedItems is first read. OnPropertyChanged uses that null check to
        /// decide whether the change list must be rebuilt.
        /// </summary>
        private Ralnevio.Jacar.Entity.EntityCollection _changedItems = null;
        #endregion Transport

        #region ProductOrderSupplierChange

        /// <summary category='Связи'></summary> 
        [
        Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.Pull),
        MapIgnore
        ]
        public Ralnevio.Triceps.Core.Entities.ProductOrderSupplierChange ProductOrderSupplierChange
        {
            // Loads the change from EntityDomain only when no object is cached and a non-null ID
            // is known. With a null ID the getter returns null and makes no domain call.
            get
            {
                if (_productOrderSupplierChange == null && !_productOrderSupplierChangeID.IsNull)
                    _productOrderSupplierChange = EntityDomain.GetProductOrderSupplierChange(_productOrderSupplierChangeID);
                return _productOrderSupplierChange;
            }
            set
            {
                // Skips the assignment when the same object is given again. It also skips when
                // nothing is cached and the value carries the stored non-null ID. Handing in the
                // loaded object for an already known ID therefore raises no change event and keeps
                // the cache empty until the next read.
                if (_productOrderSupplierChange == value ||
                _productOrderSupplierChange == null && value != null &&
                _productOrderSupplierChangeID == value.ID && !value.ID.IsNull)
                    return;

                // The object is stored first and the ID is taken from it, so the two fields agree
                // before listeners are told. Assigning null resets the ID to EntityID.Null.
                _productOrderSupplierChange = value;
                if (_productOrderSupplierChange != null)
                    _productOrderSupplierChangeID = _productOrderSupplierChange.ID;
                else
                    _productOrderSupplierChangeID = Ralnevio.Jacar.Entity.EntityID.Null;
                // The event carries the object property's name, and the ID setter below raises the
                // same name. A listener sees one kind of change whichever side was assigned.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductOrderSupplierChange"));
            }
        }

        /// <summary category='Связи'></summary> 
        [EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID ProductOrderSupplierChangeID
        {
            // Re-reads the ID from the cached object on each call. An ID the object receives after
            // assignment, for example on save, becomes visible here without a setter call.
            get
            {
                if (_productOrderSupplierChange != null)
                    _productOrderSupplierChangeID = _productOrderSupplierChange.ID;
                return _productOrderSupplierChangeID;
            }
            set
            {
                if (_productOrderSupplierChangeID == value) return;

                // Setting a new ID drops the cached object, so the next read of
                // ProductOrderSupplierChange loads the entity for this ID.
                _productOrderSupplierChangeID = value;
                _productOrderSupplierChange = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductOrderSupplierChange"));
            }
        }

        #endregion ProductOrderSupplierChange

        #region ProductOrderItem

        /// <summary category='Связи'></summary> 
        [MapIgnore()]
        [EntityDispositionNull(true),
        Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle)]
        public Ralnevio.Triceps.Core.Entities.ProductOrderItem ProductOrderItem
        {
            // Loaded through EntityDomain.ProductOrderItem when only the ID is known. The object
            // and ID pair follows the same rules as ProductOrderSupplierChange.
            get
            {
                if (_productOrderItem == null && !_productOrderItemID.IsNull)
                    _productOrderItem = EntityDomain.ProductOrderItem(_productOrderItemID);
                return _productOrderItem;
            }
            set
            {
                // Same early-return rule as the other references: the same object, or a first
                // assignment whose ID matches the stored non-null ID, changes nothing and raises
                // no event.
                if (_productOrderItem == value ||
                _productOrderItem == null && value != null &&
                _productOrderItemID == value.ID && !value.ID.IsNull)
                    return;

                _productOrderItem = value;
                if (_productOrderItem != null)
                    _productOrderItemID = _productOrderItem.ID;
                else
                    _productOrderItemID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductOrderItem"));
            }
        }

        /// <summary category='Связи'></summary> 
        [EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID ProductOrderItemID
        {
            get
            {
                if (_productOrderItem != null)
                    _productOrderItemID = _productOrderItem.ID;
                return _productOrderItemID;
            }
            set
            {
                // A new ID clears the cached item and raises the event under the name
                // "ProductOrderItem", not the ID property's name.
                if (_productOrderItemID == value) return;

                _productOrderItemID = value;
                _productOrderItem = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductOrderItem"));
            }
        }

        #endregion ProductOrderItem

        /// <summary category='Связи'></summary> 
        [
        Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle),
        Ralnevio.Jacar.Entity.EntityDispositionDefault("0")
        ]
        public System.Int32 InvoicePosition
        {
            get { return _invoicePosition; }
            set
            {
                // Equal values return early, so re-assigning the current position raises no event
                // and triggers no rebuild of ChangedItems.
                if (_invoicePosition == value) return;
                _invoicePosition = (Int32)value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("InvoicePosition"));
            }
        }
        #region ProductIn

        /// <summary category='Связи'></summary> 
        [MapIgnore()]
        [Ralnevio.Jacar.Entity.EntityPropertyDefault(
        EntityPropertyDefaultStyle.Caption |
        EntityPropertyDefaultStyle.Value),
        ReadOnly(true),
        Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle)]
        public Ralnevio.Triceps.Core.Entities.Product ProductIn
        {
            // ProductIn is loaded by ID through EntityDomain.GetProduct. InitChangedItems compares
            // it with ProductOut to decide whether to add the product row.
            get
            {
                if (_productIn == null && !_productInID.IsNull)
                    _productIn = EntityDomain.GetProduct(_productInID);
                return _productIn;
            }
            set
            {
                // If the loaded product for the current ID is assigned while nothing is cached,
                // this returns without storing it. The next read then loads it again from the
                // domain.
                if (_productIn == value ||
                _productIn == null && value != null &&
                _productInID == value.ID && !value.ID.IsNull)
                    return;

                _productIn = value;
                if (_productIn != null)
                    _productInID = _productIn.ID;
                else
                    _productInID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductIn"));
            }
        }

        /// <summary category='Связи'></summary> 
        [EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID ProductInID
        {
            get
            {
                if (_productIn != null)
                    _productInID = _productIn.ID;
                return _productInID;
            }
            set
            {
                // Changing the In product by ID clears the cached product and raises "ProductIn".
                // Once ChangedItems exists, that event rebuilds it.
                if (_productInID == value) return;

                _productInID = value;
                _productIn = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductIn"));
            }
        }

        #endregion ProductIn

        #region ProductOut

        /// <summary category='Связи'></summary> 
        [MapIgnore(),
        Ralnevio.Jacar.Entity.EntityPropertyDefault(
        EntityPropertyDefaultStyle.Caption |
        EntityPropertyDefaultStyle.Value),
        Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle)]
        public Ralnevio.Triceps.Core.Entities.Product ProductOut
        {
            get
            {
                // Loaded with the same EntityDomain.GetProduct call as ProductIn. Both sides can
                // load the same product ID independently, since each keeps its own cached object.
                if (_productOut == null && !_productOutID.IsNull)
                    _productOut = EntityDomain.GetProduct(_productOutID);
                return _productOut;
            }
            set
            {
                if (_productOut == value ||
                _productOut == null && value != null &&
                _productOutID == value.ID && !value.ID.IsNull)
                    return;

                _productOut = value;
                if (_productOut != null)
                    _productOutID = _productOut.ID;
                else
                    _productOutID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductOut"));
            }
        }

        /// <summary category='Связи'></summary> 
        [EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID ProductOutID
        {
            get
            {
                if (_productOut != null)
                    _productOutID = _productOut.ID;
                return _productOutID;
            }
            set
            {
                // Clears the cached Out product, so the next read fetches the product for the new
                // ID.
                if (_productOutID == value) return;

                _productOutID = value;
                _productOut = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductOut"));
            }

        }

        #endregion ProductOut

        #region SupplierIn

        /// <summary category='Связи'></summary> 
        [MapIgnore(),
        ReadOnly(true),
        Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle)]
        public Ralnevio.Triceps.Core.Entities.ProductSupplier SupplierIn
        {
            get
            {
                // Supplier lookups use EntityDomain.GetProductSupplier. The In and Out suppliers
                // are compared in InitChangedItems and shown by Name.
                if (_supplierIn == null && !_supplierInID.IsNull)
                    _supplierIn = EntityDomain.GetProductSupplier(_supplierInID);
                return _supplierIn;
            }
            set
            {
                if (_supplierIn == value ||
                _supplierIn == null && value != null &&
                _supplierInID == value.ID && !value.ID.IsNull)
                    return;

                _supplierIn = value;
                if (_supplierIn != null)
                    _supplierInID = _supplierIn.ID;
                else
                    _supplierInID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SupplierIn"));
            }
        }

        /// <summary category='Связи'></summary> 
        [EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID SupplierInID
        {
            get
            {
                if (_supplierIn != null)
                    _supplierInID = _supplierIn.ID;
                return _supplierInID;
            }
            set
            {
                // Resetting the ID drops the cached supplier and raises "SupplierIn" rather than
                // "SupplierInID".
                if (_supplierInID == value) return;

                _supplierInID = value;
                _supplierIn = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SupplierIn"));
            }
        }

        #endregion SupplierIn

        #region SupplierOut

        /// <summary category='Связи'></summary> 
        [MapIgnore(),
        Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle)]
        public Ralnevio.Triceps.Core.Entities.ProductSupplier SupplierOut
        {
            get
            {
                // Same lazy load as SupplierIn, against the Out supplier ID.
                if (_supplierOut == null && !_supplierOutID.IsNull)
                    _supplierOut = EntityDomain.GetProductSupplier(_supplierOutID);
                return _supplierOut;
            }
            set
            {
                if (_supplierOut == value ||
                _supplierOut == null && value != null &&
                _supplierOutID == value.ID && !value.ID.IsNull)
                    return;

                _supplierOut = value;
                if (_supplierOut != null)
                    _supplierOutID = _supplierOut.ID;
                else
                    _supplierOutID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SupplierOut"));
            }
        }

        /// <summary category='Связи'></summary> 
        [EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID SupplierOutID
        {
            get
            {
                if (_supplierOut != null)
                    _supplierOutID = _supplierOut.ID;
                return _supplierOutID;
            }
            set
            {
                // A new Out supplier ID forces a reload on the next read of SupplierOut.
                if (_supplierOutID == value) return;

                _supplierOutID = value;
                _supplierOut = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SupplierOut"));
            }
        }

        #endregion SupplierOut

        #region StatusIn

        /// <summary category='Связи'></summary> 
        [ReadOnly(true),
        MapIgnore()]
        public Ralnevio.Triceps.Core.Entities.ProductOrderSupplierStatus StatusIn
        {
            get
            {
                // Statuses are loaded through EntityDomain.GetProductOrderSupplierStatus. The In
                // and Out statuses feed the status row of ChangedItems.
                if (_statusIn == null && !_statusInID.IsNull)
                    _statusIn = EntityDomain.GetProductOrderSupplierStatus(_statusInID);
                return _statusIn;
            }
            set
            {
                if (_statusIn == value ||
                _statusIn == null && value != null &&
                _statusInID == value.ID && !value.ID.IsNull)
                    return;

                _statusIn = value;
                if (_statusIn != null)
                    _statusInID = _statusIn.ID;
                else
                    _statusInID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StatusIn"));
            }
        }

        /// <summary category='Связи'></summary> 
        [EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID StatusInID
        {
            get
            {
                if (_statusIn != null)
                    _statusInID = _statusIn.ID;
                return _statusInID;
            }
            set
            {
                // Clearing the cached status here means a stale status object can't be compared
                // against StatusOut after the ID changes.
                if (_statusInID == value) return;

                _statusInID = value;
                _statusIn = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StatusIn"));
            }

        }

        #endregion StatusIn

        #region StatusOut

        /// <summary category='Связи'></summary> 
        [MapIgnore()]
        public Ralnevio.Triceps.Core.Entities.ProductOrderSupplierStatus StatusOut
        {
            get
            {
                // The Out status is loaded the same way as the In status, from its own ID field.
                if (_statusOut == null && !_statusOutID.IsNull)
                    _statusOut = EntityDomain.GetProductOrderSupplierStatus(_statusOutID);
                return _statusOut;
            }
            set
            {
                if (_statusOut == value ||
                _statusOut == null && value != null &&
                _statusOutID == value.ID && !value.ID.IsNull)
                    return;

                _statusOut = value;
                if (_statusOut != null)
                    _statusOutID = _statusOut.ID;
                else
                    _statusOutID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StatusOut"));
            }
        }

        /// <summary category='Связи'></summary> 
        [EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID StatusOutID
        {
            get
            {
                if (_statusOut != null)
                    _statusOutID = _statusOut.ID;
                return _statusOutID;
            }
            set
            {
                // Raises "StatusOut" so that an existing ChangedItems list re-evaluates the status
                // row.
                if (_statusOutID == value) return;

                _statusOutID = value;
                _statusOut = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StatusOut"));
            }

        }

        #endregion StatusOut

        #region Price

        /// <summary category='Связи'></summary> 
        [
        ReadOnly(true),
        Ralnevio.Jacar.Entity.EntityDispositionType("decimal(24,2)"),
        Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle),
        Ralnevio.Jacar.Entity.EntityPropertyDefault()]
        public double Price
        {
            get { return _price; }
            set
            {
                // Because NaN never equals NaN, assigning NaN passes this check every time and
                // raises the event again, even when the price is already NaN.
                if (_price == value) return;
                _price = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Price"));
            }
        }

        #endregion Price

        #region Currency

        /// <summary category='Связи'></summary> 
        [MapIgnore(),
        EntityDispositionNull(true),
        Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle)]
        public Ralnevio.Triceps.Core.Entities.Currency Currency
        {
            get
            {
                // Currency has no dedicated domain method here. It goes through GetEntity with the
                // Currency type and casts the result.
                if (_currency == null && !_currencyID.IsNull)
                    _currency = (Ralnevio.Triceps.Core.Entities.Currency)EntityDomain.GetEntity(typeof(Ralnevio.Triceps.Core.Entities.Currency), _currencyID);
                return _currency;
            }
            set
            {
                // Same early-return rule as the other references. Assigning the loaded currency
                // for the stored ID, while nothing is cached, is a no-op.
                if (_currency == value ||
                _currency == null && value != null &&
                _currencyID == value.ID && !value.ID.IsNull)
                    return;

                _currency = value;
                if (_currency != null)
                    _currencyID = _currency.ID;
                else
                    _currencyID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Currency"));
            }
        }

        /// <summary category='Связи'></summary> 
        [EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID CurrencyID
        {
            get
            {
                if (_currency != null)
                    _currencyID = _currency.ID;
                return _currencyID;
            }
            set
            {
                // A different ID drops the cached currency. CurrencyOut and CurrencyIn only read
                // Currency while their own fields are null, so they may keep an earlier currency.
                if (_currencyID == value) return;
                _currencyID = value;
                _currency = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Currency"));
            }
        }

        #endregion Currency

        #region Quantity

        /// <summary category='Остатки'></summary> 
        [Ralnevio.Jacar.Entity.EntityDispositionType("decimal(24,2)"),
        Ralnevio.Jacar.Entity.EntityPropertyDefault(),
        ReadOnly(true),
        Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle)]
        public double Quantity
        {
            get { return _quantity; }
            set
            {
                // The comparison and the stored value both use the value rounded to 2 decimals.
                // With 3.14 stored, assigning 3.14159 rounds to 3.14 and returns without an event,
                // while assigning 3.146 stores 3.15.
                if (_quantity == Math.Round(value, 2)) return;
                _quantity = Math.Round(value, 2);
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Quantity"));
            }
        }

        #endregion Quantity

        #region Measure

        /// <summary category='Связи'></summary> 
        [Ralnevio.Jacar.Entity.EntityExclude,
        EntityDispositionNull(true)]
        public Ralnevio.Jacar.Entity.EntityID MeasureID
        {
            get
            {
                // Like the other ID getters, this refreshes the ID from the cached Measure object
                // before returning it.
                if (_measure != null)
                    _measureID = _measure.ID;
                return _measureID;
            }
            set
            {
                // The event is raised under "Measure", so listeners on the object property also
                // learn about an ID change.
                if (_measureID == value) return;
                _measureID = value;
                _measure = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Measure"));
            }
        }

        /// <summary category='Связи'></summary> 
        [MapIgnore(),
        EntityDispositionNull(true),
        Ralnevio.Jacar.Entity.EntityPropertyDefault(),
        Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle)]
        public Ralnevio.Triceps.Core.Entities.Measure Measure
        {
            get
            {
                // Measure is loaded through EntityDomain.GetMeasure once its ID is not null, and
                // it is cached until MeasureID is set again.
                if (_measure == null && !_measureID.IsNull)
                    _measure = EntityDomain.GetMeasure(_measureID);
                return _measure;
            }
            set
            {
                if (_measure == value ||
                _measure == null && value != null &&
                _measureID == value.ID && !value.ID.IsNull)
                    return;

                _measure = value;
                if (_measure != null)
                    _measureID = _measure.ID;
                else
                    _measureID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Measure"));
            }
        }

        #endregion Measure

        #region MeasureQuantity

        [Ralnevio.Jacar.Entity.EntityPropertyDefault()]
        /// <summary category='Остатки'></summary> 
        [Ralnevio.Jacar.Entity.EntityDispositionType("decimal(24,5)"),
        Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInListView |
        EntityPropertyVisibilityStyle.VisibleInDetailView |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle)]
        public double MeasureQuantity
        {
            get { return _measureQuantity; }
            set
            {
                // Rounds to 5 decimals to match the decimal(24,5) storage type. Assigning 1.234567
                // stores 1.23457, and a later 1.2345704 rounds to the same value and raises
                // nothing.
                if (_measureQuantity == Math.Round(value, 5)) return;
                _measureQuantity = Math.Round(value, 5);
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MeasureQuantity"));
            }
        }

        #endregion MeasureQuantity

        #region FQuantity

        /// <summary category='Остатки'></summary> 
        [
        Ralnevio.Jacar.Entity.EntityDispositionType("tinyint"),
        Ralnevio.Jacar.Entity.EntityDispositionDefault("0")
        ]
        public bool FQuantity
        {
            get { return _fQuantity; }
            set
            {
                // Stored as a tinyint with a default of 0, which matches the field's initial
                // false.
                if (_fQuantity == value) return;
                _fQuantity = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FQuantity"));
            }
        }

        #endregion FQuantity

        #region Weight

        /// <summary category='Остатки'></summary> 
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle)]
        public int Weight
        {
            get { return _weight; }
            set
            {
                // Weight is also the fallback for WeightOut and WeightIn, but only while those
                // still hold -1.
                if (_weight == value) return;
                _weight = (Int32)value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Weight"));
            }
        }

        #endregion Weight

        #region NextStatusDate

        /// <summary category='Даты реализации'></summary> 
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle),
        MapNullValue("01/01/1900", typeof(System.DateTime)),
        ReadOnly(true)]
        public System.DateTime NextStatusDate
        {
            get { return _nextStatusDate; }
            set
            {
                // Plain equality on the full DateTime, so a change in time of day raises the
                // event. The ChangedItems comparison only looks at the date part.
                if (_nextStatusDate == value) return;
                _nextStatusDate = (DateTime)value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NextStatusDate"));
            }
        }

        #endregion NextStatusDate

        #region ExpectedSuccessDate

        /// <summary category='Даты реализации'></summary> 
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle),
        MapNullValue("01/01/1900", typeof(System.DateTime)),
        ReadOnly(true)]
        public System.DateTime ExpectedSuccessDate
        {
            get { return _expectedSuccessDate; }
            set
            {
                // ExpectedSuccessDate is copied into ExpectedSuccessDateOut while that field holds
                // DateTime.MinValue. InitChangedItems does not compare it.
                if (_expectedSuccessDate == value) return;
                _expectedSuccessDate = (DateTime)value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ExpectedSuccessDate"));
            }
        }

        #endregion ExpectedSuccessDate

        #region PriceOut

        /// <summary category='Связи'></summary> 
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.Pull),
        EntityDispositionSkip()]
        public double PriceOut
        {
            get
            {
                // Copies the base price into the Out price on first read, but only when the base
                // price is set. The copy is made once, so later Price changes don't reach an Out
                // price that was already filled. The getter raises no event while filling it.
                if (double.IsNaN(_priceOut) && !double.IsNaN(_price))
                    _priceOut = _price;
                return _priceOut;
            }
            set
            {
                // An explicit Out price replaces the copied value. Setting it back to NaN lets the
                // next read copy the base price again.
                if (_priceOut == value) return;
                _priceOut = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PriceOut"));
            }
        }

        #endregion PriceOut

        #region CurrencyOut

        /// <summary category='Связи'></summary> 
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.Pull),
        EntityDispositionSkip()]
        public Ralnevio.Triceps.Core.Entities.Currency CurrencyOut
        {
            get
            {
                // Falls back to Currency, which may load from EntityDomain. If Currency is null,
                // the field stays null and the fallback is tried again on the next read.
                if (_currencyOut == null)
                    _currencyOut = Currency;
                return _currencyOut;
            }
            set
            {
                // Assigning null clears the Out currency, so the next read falls back to Currency
                // again.
                if (_currencyOut == value) return;
                _currencyOut = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CurrencyOut"));
            }
        }

        #endregion CurrencyOut

        #region ProductBatchOut

        [EntityDispositionSkip()]
        /// <summary category='Связи'></summary> 
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.Pull)]
        public Ralnevio.Triceps.Core.Entities.ProductBatch ProductBatchOut
        {
            get
            {
                // Takes the base ProductBatch on first read and keeps it from then on. A null base
                // batch leaves the field null, so the fallback runs again on the next read.
                if (_productBatchOut == null)
                    _productBatchOut = ProductBatch;
                return _productBatchOut;
            }
            set
            {
                if (_productBatchOut == value) return;
                _productBatchOut = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductBatchOut"));
            }
        }

        #endregion ProductBatchOut

        #region QuantityOut

        /// <summary category='Связи'></summary> 
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.Pull),
        EntityDispositionSkip(),
        Ralnevio.Jacar.Entity.EntityDispositionType("decimal(24,2)"),
        ]
        public double QuantityOut
        {
            get
            {
                // Copies the base quantity only when it is set. The base quantity is already
                // rounded to 2 decimals, so the copied value needs no further rounding.
                if (double.IsNaN(_quantityOut) && !double.IsNaN(_quantity))
                    _quantityOut = _quantity;
                return _quantityOut;
            }
            set
            {
                // Rounds to 2 decimals like Quantity, so QuantityIn and QuantityOut compare at the
                // same precision in InitChangedItems.
                if (_quantityOut == Math.Round(value, 2)) return;
                _quantityOut = Math.Round(value, 2);
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("QuantityOut"));
            }
        }

        #endregion QuantityOut

        #region WeightOut

        /// <summary category='Связи'></summary> 
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.Pull),
        EntityDispositionSkip()]
        public int WeightOut
        {
            get
            {
                // -1 triggers a copy of the base weight. The comparison uses the field directly,
                // so reading Weight elsewhere has no part in it.
                if (_weightOut == -1)
                    _weightOut = _weight;
                return _weightOut;
            }
            set
            {
                // An Out weight of -1 is accepted here, but the next read turns it back into the
                // base weight.
                if (_weightOut == value) return;
                _weightOut = (Int32)value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("WeightOut"));
            }
        }

        #endregion WeightOut

        #region NextStatusDateOut

        /// <summary category='Связи'></summary> 
        [EntityDispositionSkip()]
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.Pull)]
        public System.DateTime NextStatusDateOut
        {
            get
            {
                // Copies the base next-status date only while the Out date still holds
                // DateTime.MinValue. The 1900 null date counts as a real value and is copied.
                if (_nextStatusDateOut == DateTime.MinValue)
                    _nextStatusDateOut = _nextStatusDate;
                return _nextStatusDateOut;
            }
            set
            {
                if (_nextStatusDateOut == value) return;
                _nextStatusDateOut = (DateTime)value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NextStatusDateOut"));
            }
        }

        #endregion NextStatusDateOut

        #region ExpectedSuccessDateOut

        /// <summary category='Связи'></summary> 
        [EntityDispositionSkip()]
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.Pull)]
        public System.DateTime ExpectedSuccessDateOut
        {
            get
            {
                // Same fallback as NextStatusDateOut, applied to the expected success date.
                if (_expectedSuccessDateOut == DateTime.MinValue)
                    _expectedSuccessDateOut = _expectedSuccessDate;
                return _expectedSuccessDateOut;
            }
            set
            {
                if (_expectedSuccessDateOut == value) return;
                _expectedSuccessDateOut = (DateTime)value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ExpectedSuccessDateOut"));
            }
        }

        #endregion ExpectedSuccessDateOut

        #region PriceIn

        /// <summary category='Связи'></summary> 
        [EntityDispositionSkip()]
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.Pull)]
        public double PriceIn
        {
            get
            {
                // Fills the In price only while it is NaN, and the fallback depends on whether the
                // item is new. A new item takes the base price, when set. A stored item takes the
                // price of SequenceIn, when that sequence exists.
                if (double.IsNaN(_priceIn))
                {
                    // For a new item no sequence is consulted, so SequenceIn is not loaded just to
                    // read a price.
                    if (IsNew)
                    {
                        if (!double.IsNaN(_price))
                        {
                            _priceIn = _price;
                        }
                    }
                    else
                    {
                        // Reading SequenceIn may call EntityDomain. If no sequence is found, the
                        // In price stays NaN and the lookup is repeated on each read.
                        if (SequenceIn != null)
                        {
                            _priceIn = SequenceIn.Price;
                        }
                    }
                }
                return _priceIn;
            }
            set
            {
                // An explicit In price stops the fallback. Setting NaN makes the getter look up
                // the base price or sequence again.
                if (_priceIn == value) return;
                _priceIn = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PriceIn"));
            }
        }

        #endregion PriceIn

        #region CurrencyIn

        /// <summary category='Связи'></summary> 
        [EntityDispositionSkip()]
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.Pull)]
        public Ralnevio.Triceps.Core.Entities.Currency CurrencyIn
        {
            get
            {
                // A new item takes Currency. A stored item takes the currency of SequenceIn, and
                // the In currency stays null while no sequence is found.
                if (_currencyIn == null)
                {
                    if (IsNew)
                    {
                        _currencyIn = Currency;
                    }
                    else
                    {
                        if (SequenceIn != null)
                        {
                            _currencyIn = SequenceIn.Currency;
                        }
                    }
                }
                return _currencyIn;
            }
            set
            {
                if (_currencyIn == value) return;
                _currencyIn = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CurrencyIn"));
            }
        }

        #endregion CurrencyIn

        #region ProductBatchIn

        [EntityDispositionSkip()]
        /// <summary category='Связи'></summary> 
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.Pull)]
        public Ralnevio.Triceps.Core.Entities.ProductBatch ProductBatchIn
        {
            get
            {
                // Same rule as CurrencyIn: ProductBatch for a new item, otherwise the batch of
                // SequenceIn. The result is cached only once it is not null.
                if (_productBatchIn == null)
                {
                    if (IsNew)
                    {
                        _productBatchIn = ProductBatch;
                    }
                    else
                    {
                        if (SequenceIn != null)
                        {
                            _productBatchIn = SequenceIn.ProductBatch;
                        }
                    }
                }
                return _productBatchIn;
            }
            set
            {
                if (_productBatchIn == value) return;
                _productBatchIn = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductBatchIn"));
            }
        }

        #endregion ProductBatchIn

        #region QuantityIn

        /// <summary category='Связи'></summary> 
        [EntityDispositionSkip(),
        Ralnevio.Jacar.Entity.EntityDispositionType("decimal(24,2)"),
        Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.Pull)]
        public double QuantityIn
        {
            get
            {
                // A new item copies the base quantity when it is set. A stored item copies the
                // sequence quantity, which is kept as returned and not rounded here.
                if (double.IsNaN(_quantityIn))
                {
                    if (IsNew)
                    {
                        if (!double.IsNaN(_quantity))
                        {
                            _quantityIn = _quantity;
                        }
                    }
                    else
                    {
                        if (SequenceIn != null)
                        {
                            _quantityIn = SequenceIn.Quantity;
                        }
                    }
                }
                return _quantityIn;
            }
            set
            {
                // Setting the In quantity rounds to 2 decimals before comparing, in the same way
                // as Quantity and QuantityOut.
                if (_quantityIn == Math.Round(value, 2)) return;
                _quantityIn = Math.Round(value, 2);
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("QuantityIn"));
            }
        }

        #endregion QuantityIn

        #region WeightIn

        /// <summary category='Связи'></summary> 
        [EntityDispositionSkip()]
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.Pull)]
        public int WeightIn
        {
            get
            {
                // Unlike the other In values, the weight fallback doesn't look at IsNew or
                // SequenceIn. It always uses the base weight.
                if (_weightIn == -1)
                    _weightIn = _weight;
                return _weightIn;
            }
            set
            {
                if (_weightIn == value) return;
                _weightIn = (Int32)value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("WeightIn"));
            }
        }

        #endregion WeightIn

        #region SequenceIn

        /// <summary category='Связи'></summary> 
        [EntityDispositionSkip()]
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.Pull)]
        public Ralnevio.Triceps.Core.Entities.ProductOrderSupplierSequence SequenceIn
        {
            get
            {
                // Passes this item to the domain to find its sequence. A null result is not
                // cached, so each read of PriceIn, CurrencyIn, ProductBatchIn or QuantityIn on a
                // stored item can query again while nothing is found.
                if (_sequenceIn == null)
                {
                    _sequenceIn = EntityDomain.GetProductOrderSupplierSequence(this);
                }
                return _sequenceIn;
            }
        }

        #endregion SequenceIn

        #region Comment

        /// <summary category='Основные'></summary> 
        [
        Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle),
        EntityDispositionLength(4000)
        ]
        public string Comment
        {
            get { return _comment; }
            set
            {
                // String equality on the comment. A null comment and an empty one count as
                // different and raise the event.
                if (_comment == value) return;
                _comment = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Comment"));
            }
        }

        #endregion Comment

        #region ProductBatch

        /// <summary category='Структура'></summary> 
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(
        EntityPropertyVisibilityStyle.VisibleInAllViews |
        EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
        EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
        EntityPropertyVisibilityStyle.DefaultValueStyle),
        MapIgnore()]
        [EntityDispositionNull(true)]
        public Ralnevio.Triceps.Core.Entities.ProductBatch ProductBatch
        {
            get
            {
                // ProductBatch is loaded through the generic GetEntity call and cast, the same way
                // as Currency. It is the source that ProductBatchOut and new-item ProductBatchIn
                // fall back to.
                if (_productBatch == null && !_ProductBatchID.IsNull)
                    _productBatch = (Ralnevio.Triceps.Core.Entities.ProductBatch)EntityDomain.GetEntity(typeof(Ralnevio.Triceps.Core.Entities.ProductBatch), _ProductBatchID);
                return _productBatch;
            }
            set
            {
                // Same early-return rule as the other references. Re-assigning the batch that
                // matches the stored ID, with nothing cached, raises no event.
                if (_productBatch == value ||
                _productBatch == null && value != null &&
                _ProductBatchID == value.ID && !value.ID.IsNull)
                    return;

                _productBatch = value;
                if (_productBatch != null)
                    _ProductBatchID = _productBatch.ID;
                else
                    _ProductBatchID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductBatch"));
            }
        }

        /// <summary category='Структура'></summary> 
        [Ralnevio.Jacar.Entity.EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID ProductBatchID
        {
            get
            {
                if (_productBatch != null)
                    _ProductBatchID = _productBatch.ID;
                return _ProductBatchID;
            }
            set
            {
                // Drops the cached batch and raises "ProductBatch". ProductBatchOut and
                // ProductBatchIn keep whatever batch they already copied.
                if (_ProductBatchID == value) return;
                _ProductBatchID = value;
                _productBatch = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductBatch"));
            }
        }

        #endregion ProductBatch

        #region ChangedItems

        /// <summary>
        /// Every property setter ends here, so after ChangedItems has been read once, each raised
        /// change rebuilds the list from the current values.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The base notification runs first, so listeners are told about the change before the
            // change list is rebuilt.
            base.OnPropertyChanged(e);
            // Before the first read of ChangedItems there is no list to rebuild. This skips the
            // work, which would otherwise run on every assignment, including loading.
            if (_changedItems != null)
            {
                InitChangedItems();
            }
        }

        /// <summary>
        /// Rebuilds the change rows in place. The getters it reads can fill In and Out fields and
        /// call EntityDomain, but they don't call OnPropertyChanged, so the rebuild doesn't
        /// re-enter itself.
        /// </summary>
        private void InitChangedItems()
        {
            // Clears the existing collection instead of creating a new one, so anyone holding the
            // ChangedItems reference sees the new rows in the same object.
            _changedItems.Clear();

            // Rows are added in a fixed order: product, supplier, status, price, quantity, weight,
            // currency, batch, then next status date. Each row appears only when its two sides
            // differ under !=.
            if (ProductIn != ProductOut)
            {
                ProductOrderSupplierChangeItemProperty item = new ProductOrderSupplierChangeItemProperty(EntityDomain);
                item.PropertyName = "Товар";
                // A null side is shown as an empty string. If only ProductIn is set, the row shows
                // its FullName as the In value and "" as the Out value.
                item.InValue = ProductIn != null ? ProductIn.FullName : "";
                item.OutValue = ProductOut != null ? ProductOut.FullName : "";
                _changedItems.Add(item);
            }

            if (SupplierIn != SupplierOut)
            {
                ProductOrderSupplierChangeItemProperty item = new ProductOrderSupplierChangeItemProperty(EntityDomain);
                item.PropertyName = "Поставщик";
                item.InValue = SupplierIn != null ? SupplierIn.Name : "";
                item.OutValue = SupplierOut != null ? SupplierOut.Name : "";
                _changedItems.Add(item);
            }

            if (StatusIn != StatusOut)
            {
                ProductOrderSupplierChangeItemProperty item = new ProductOrderSupplierChangeItemProperty(EntityDomain);
                item.PropertyName = "Статус";
                item.InValue = StatusIn != null ? StatusIn.Name : "";
                item.OutValue = StatusOut != null ? StatusOut.Name : "";
                _changedItems.Add(item);
            }

            // Doubles are compared directly. Since NaN != NaN is true, a row is also added when
            // both prices are still NaN, showing "NaN" on both sides.
            if (PriceIn != PriceOut)
            {
                ProductOrderSupplierChangeItemProperty item = new ProductOrderSupplierChangeItemProperty(EntityDomain);
                item.PropertyName = "Цена";
                // double.ToString() formats with the current culture, so the text of this row can
                // vary between machines.
                item.InValue = PriceIn.ToString();
                item.OutValue = PriceOut.ToString();
                _changedItems.Add(item);
            }

            // Both quantities have already been rounded to 2 decimals when set through their
            // setters. A copied sequence quantity is compared as returned, without that rounding.
            if (QuantityIn != QuantityOut)
            {
                ProductOrderSupplierChangeItemProperty item = new ProductOrderSupplierChangeItemProperty(EntityDomain);
                item.PropertyName = "Количество";
                item.InValue = QuantityIn.ToString();
                item.OutValue = QuantityOut.ToString();
                _changedItems.Add(item);
            }

            // Reading WeightIn and WeightOut here can turn a -1 field into the base weight. If
            // neither was set, both sides equal Weight and no row is added.
            if (WeightIn != WeightOut)
            {
                ProductOrderSupplierChangeItemProperty item = new ProductOrderSupplierChangeItemProperty(EntityDomain);
                item.PropertyName = "Вес";
                item.InValue = WeightIn.ToString();
                item.OutValue = WeightOut.ToString();
                _changedItems.Add(item);
            }

            // Currencies are shown by Code. A null currency on one side appears as an empty
            // string.
            if (CurrencyIn != CurrencyOut)
            {
                ProductOrderSupplierChangeItemProperty item = new ProductOrderSupplierChangeItemProperty(EntityDomain);
                item.PropertyName = "Валюта";
                item.InValue = CurrencyIn != null ? CurrencyIn.Code : "";
                item.OutValue = CurrencyOut != null ? CurrencyOut.Code : "";
                _changedItems.Add(item);
            }

            // Batches are shown by Identifier. For a new item with no explicit values, both sides
            // come from ProductBatch, so they usually match.
            if (ProductBatchIn != ProductBatchOut)
            {
                ProductOrderSupplierChangeItemProperty item = new ProductOrderSupplierChangeItemProperty(EntityDomain);
                item.PropertyName = "Партия";
                item.InValue = ProductBatchIn != null ? ProductBatchIn.Identifier : "";
                item.OutValue = ProductBatchOut != null ? ProductBatchOut.Identifier : "";
                _changedItems.Add(item);
            }

            // Compares the base NextStatusDate with the Out date by calendar day only. Times that
            // differ on the same day give no row.
            if (NextStatusDate.Date != NextStatusDateOut.Date)
            {
                ProductOrderSupplierChangeItemProperty item = new ProductOrderSupplierChangeItemProperty(EntityDomain);
                item.PropertyName = "Дата следующего статуса:";
                // ToShortDateString uses the current culture's short date pattern for both sides
                // of the row.
                item.InValue = NextStatusDate.ToShortDateString();
                item.OutValue = NextStatusDateOut.ToShortDateString();
                _changedItems.Add(item);
            }
        }

        [EntityDispositionSkip()]
        public Ralnevio.Jacar.Entity.EntityCollection ChangedItems
        {
            // Creates the list on first read and fills it at once. From then on OnPropertyChanged
            // keeps it current, and this getter just returns the same instance.
            get
            {
                if (_changedItems == null)
                {
                    // Assigning the field before calling InitChangedItems is what makes later
                    // OnPropertyChanged calls see a non-null list and start rebuilding it.
                    _changedItems = new Jacar.Entity.EntityCollection();
                    InitChangedItems();
                }
                return _changedItems;
            }
        }

        #endregion

        #endregion Properties

        /// <summary>
        /// A plain row of three strings built by InitChangedItems: a label, the In text and the Out
        /// text. Its setters don't raise change notifications, so a row is replaced on rebuild
        /// rather than updated.
        /// </summary>
        public class ProductOrderSupplierChangeItemProperty: Ralnevio.Jacar.Entity.EntityBase
        {
            public ProductOrderSupplierChangeItemProperty(Jacar.Entity.IEntityDomain entityDomain) : base(entityDomain) { }

            #region Properties

            [
            Ralnevio.Jacar.Entity.EntityPropertyVisibility(
            EntityPropertyVisibilityStyle.VisibleInAllViews |
            EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
            EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
            EntityPropertyVisibilityStyle.DefaultValueStyle),
            EntityPropertyDefault(
            EntityPropertyDefaultStyle.Caption |
            EntityPropertyDefaultStyle.Tag)
            ]
            public string PropertyName
            {
                // Holds the row's label, set by InitChangedItems from a fixed string for each
                // compared pair.
                get { return _propertyName; }
                set { _propertyName = value; }
            }
            private string _propertyName;

            [
            Ralnevio.Jacar.Entity.EntityPropertyVisibility(
            EntityPropertyVisibilityStyle.VisibleInAllViews |
            EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
            EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
            EntityPropertyVisibilityStyle.DefaultValueStyle),
            EntityPropertyDefault(
            EntityPropertyDefaultStyle.Caption |
            EntityPropertyDefaultStyle.Tag)
            ]
            public string InValue
            {
                // Text of the In side. Entity values use a display property, numbers use ToString,
                // and a null entity becomes "".
                get { return _inValue; }
                set { _inValue = value; }
            }
            private string _inValue;

            [
            Ralnevio.Jacar.Entity.EntityPropertyVisibility(
            EntityPropertyVisibilityStyle.VisibleInAllViews |
            EntityPropertyVisibilityStyle.ReadOnlyInAllViews |
            EntityPropertyVisibilityStyle.DefaultValueCaptionStyle |
            EntityPropertyVisibilityStyle.DefaultValueStyle),
            EntityPropertyDefault(
            EntityPropertyDefaultStyle.Caption |
            EntityPropertyDefaultStyle.Tag)]
            public string OutValue
            {
                // Text of the Out side, built the same way as InValue for the same pair.
                get { return _outValue; }
                set { _outValue = value; }
            }
            private string _outValue;
            #endregion Properties
        }
    }
}
