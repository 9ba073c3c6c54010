/*
 * Incoming waybill entity whose properties each store a backing field and raise PropertyChanged
 * only when the value actually changes. Its line items load lazily: a new or cloned waybill starts
 * with an empty collection, while a saved one asks the entity domain for its items. TotalMoney is
 * always summed from those items rather than taken from the assigned value. Reload discards the
 * cached items so the next Items read fetches them again, and AutocompleteAgent copies the
 * contract text from the "To" agent.
 */
using System;
using System.ComponentModel;
using Elvezo.Collections;
using Ralnevio.Jacar.Configuration;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityCollection(typeof (WayBillInCollection))]
    [EntityNonParameter]
    [EntityReplication(21)]
    public class WayBillIn : EntityFormalBase
    {
        private string _actNumber;
        private string _billNumber;
        private string _contract;
        /// <summary>
        /// Starts at 1 January 1900, the same date the MapNullValue attribute names on
        /// ConfirmDateTime, so an unset date and a mapped null look alike.
        /// </summary>
        private DateTime _confirmDateTime = new DateTime(1900, 1, 1);
        private bool _includeInBook;
        private bool _includeNDS;
        private DateTime _incomingDocumentDate = new DateTime(1900, 1, 1);
        /// <summary>
        /// Unlike the other string fields, which start as null, this one starts as an empty string.
        /// </summary>
        private string _incomingDocumentDateAndNumber = "";
        private WayBillInItemCollection _items;
        /// <summary>
        /// Cache only: the TotalMoney getter overwrites it from the items on every read.
        /// </summary>
        private double _totalMoney;

        public WayBillIn(IEntityDomain entityDomain) : base(entityDomain)
        {
        }

        #region Поля приходной накладной

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.VisibleFirst |
                                  EntityPropertyVisibilityStyle.FilterSimple)]
        [Category("RegistrationInfo")]
        public string IncomingDocumentDateAndNumber
        {
            get { return _incomingDocumentDateAndNumber; }
            set
            {
                // Returning early on an equal value keeps an unchanged assignment from raising
                // PropertyChanged.
                if (_incomingDocumentDateAndNumber == value)
                    return;
                _incomingDocumentDateAndNumber = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IncomingDocumentDateAndNumber"));
            }
        }

        [Category("RegistrationInfo")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.VisibleFirst |
                                  EntityPropertyVisibilityStyle.FilterSimple)]
        [MapNullValue("01/01/1900", typeof (DateTime))]
        public DateTime IncomingDocumentDate
        {
            get { return _incomingDocumentDate; }
            set
            {
                if (_incomingDocumentDate == value)
                    return;
                _incomingDocumentDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IncomingDocumentDate"));
            }
        }

        [EntityDispositionLength(50)]
        [Category("RegistrationInfo")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.VisibleFirst |
                                  EntityPropertyVisibilityStyle.FilterSimple)]
        public string BillNumber
        {
            get { return _billNumber; }
            set
            {
                if (_billNumber == value)
                    return;
                _billNumber = value;
                OnPropertyChanged(new PropertyChangedEventArgs("BillNumber"));
            }
        }

        [EntityDispositionLength(50)]
        [Category("RegistrationInfo")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.VisibleFirst |
                                  EntityPropertyVisibilityStyle.FilterSimple)]
        public string ActNumber
        {
            get { return _actNumber; }
            set
            {
                if (_actNumber == value)
                    return;
                _actNumber = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ActNumber"));
            }
        }

        #endregion

        #region Переопределение методов

        public override void AutocompleteAgent(string agentPrefix, bool allowChangeName, bool allowChangeLegalInfo,
            bool allowChangeAddress)
        {
            base.AutocompleteAgent(agentPrefix, allowChangeName, allowChangeLegalInfo, allowChangeAddress);
            // Only the "To" prefix refreshes the contract, and a missing To agent clears it to "".
            // The field is written directly, so no "Contract" event fires here.
            if (agentPrefix == "To")
                _contract = To != null ? To.Contract : "";
            // Raised for every prefix, so bound views refresh all properties, including a contract
            // changed above without its own event.
            OnPropertyChanged(new PropertyChangedEventArgs("All"));
        }

        #endregion

        [EntityPropertyDefault(EntityPropertyDefaultStyle.Default)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.VisibleFirst |
                                  EntityPropertyVisibilityStyle.FilterSimple)]
        [EntityDispositionLength(100)]
        public string Contract
        {
            get { return _contract; }
            set
            {
                if (_contract == value)
                    return;
                _contract = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Contract"));
            }
        }

        [MapNullValue("01/01/1900", typeof (DateTime))]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Default)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.VisibleFirst |
                                  EntityPropertyVisibilityStyle.FilterSimple)]
        public DateTime ConfirmDateTime
        {
            get { return _confirmDateTime; }
            set
            {
                if (_confirmDateTime == value)
                    return;
                _confirmDateTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ConfirmDateTime"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [MapIgnore]
        [MapCollection]
        [EntityDispositionSkip]
        public WayBillInItemCollection Items
        {
            get
            {
                if (_items == null)
                {
                    // A waybill with a null ID or a clone gets a fresh empty collection. Otherwise
                    // the domain loads the stored items for this waybill.
                    if (ID.IsNull || IsClone)
                        _items = new WayBillInItemCollection();
                    else
                        _items = EntityDomain.ListWayBillInItems(this);
                    // Tracking and the relation are set on both paths, so items added later are
                    // linked to this waybill through the WayBillIn property of WayBillInItem.
                    _items.TrackingAll = true;
                    _items.SetRelation(typeof (WayBillInItem), "WayBillIn", this);
                }
                return _items;
            }
        }

        [EntityDispositionType("decimal(24,2)")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.VisibleFirst |
                                  EntityPropertyVisibilityStyle.FilterSimple)]
        public override double TotalMoney
        {
            get
            {
                // Summed as Price times MeasureQuantity per item, without rounding. For example,
                // items 10.5×2 and 3×4 give 21 + 12 = 33.
                _totalMoney = 0;
                foreach (FormalItem item in Items)
                    _totalMoney += item.Price*item.MeasureQuantity;
                return _totalMoney;
            }
            set
            {
                // The assigned value is used only in this comparison, after rounding to 2 places.
                // For example, with 33 stored, assigning 33.004 rounds to 33.00 and returns.
                // Otherwise the total is recomputed from the items, so the setter can only trigger
                // a notification and never store the value passed in.
                if (_totalMoney == Math.Round(value, 2))
                    return;
                _totalMoney = 0;
                foreach (FormalItem item in Items)
                    _totalMoney += item.Price*item.MeasureQuantity;
                OnPropertyChanged(new PropertyChangedEventArgs("TotalMoney"));
            }
        }

        [EntityPropertyVisibility(
            EntityPropertyVisibilityStyle.FilterSimple | EntityPropertyVisibilityStyle.List |
            EntityPropertyVisibilityStyle.VisibleFirst)]
        [MapNullValue(false)]
        [EntityDispositionDefault("0")]
        public bool IncludeNDS
        {
            get { return _includeNDS; }
            set
            {
                if (_includeNDS == value)
                    return;
                _includeNDS = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IncludeNDS"));
            }
        }

        [MapNullValue(false)]
        [EntityPropertyVisibility(
            EntityPropertyVisibilityStyle.FilterSimple | EntityPropertyVisibilityStyle.List |
            EntityPropertyVisibilityStyle.VisibleFirst)]
        [EntityDispositionDefault("0")]
        public bool IncludeInBook
        {
            get { return _includeInBook; }
            set
            {
                if (_includeInBook == value)
                    return;
                _includeInBook = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IncludeInBook"));
            }
        }

        public override void Reload(bool onlyChilds)
        {
            base.Reload(onlyChilds);
            // Cached items are dropped only if they were ever loaded, so the next Items read
            // rebuilds them. The "Items" event fires only in that case.
            if (_items != null)
            {
                _items = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Items"));
            }
        }
    }
}
