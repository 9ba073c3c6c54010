/*
 * Entity for one line of a sale return, built on ProductItemQuantitied. It holds a return price,
 * an overdraft count and three references, to a SupplyItem, a SaleItem and the parent SaleReturn.
 * Each reference is kept as a cached object plus an EntityID: the getter loads the object through
 * the entity domain only when the ID is set and nothing is cached, and the ID setter drops the
 * cached object so the next read reloads. Setters raise PropertyChanged only on a real change. The
 * SaleReturn setter differs from the others: a clone skips the shortcut that ignores an unloaded
 * link with a matching ID.
 */
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using System.ComponentModel;
using System.Web.UI;

namespace Ralnevio.Triceps.Core.Entities {
        [EntityNonParameter]
        [EntityDefaultProperty("Product")]
        [EntityCollection(typeof(SaleReturnItemCollection))]
        [EntitySkipRefresh]
        public class SaleReturnItem : ProductItemQuantitied, IPricedProductItem, IFQuantitiedProductItem, IQuantitiedProductItem, IProductItem {
            private SupplyItem _supplyItem;
            private EntityID _supplyItemID = EntityID.Null;
            private SaleReturn _saleReturn;
            private EntityID _saleReturnID = EntityID.Null;
            private SaleItem _saleItem;
            private EntityID _saleItemID = EntityID.Null;
            /// <summary>
            /// A double here, while its column disposition is declared as decimal(24,2).
            /// </summary>
            private double _returnPrice;
            /// <summary>
            /// Starts at 0, matching the column default declared on Overdraft.
            /// </summary>
            private int _overdraft = 0;

            public SaleReturnItem(IEntityDomain entityDomain) : base(entityDomain) {
            }
            [EntityExclude]
            public EntityID SupplyItemID {
                get {
                    // Refreshes the stored ID from a cached SupplyItem, so the ID follows the
                    // object's current ID.
                    if (_supplyItem != null)
                        _supplyItemID = _supplyItem.ID;
                    return _supplyItemID;
                }
                set {
                    if (_supplyItemID == value)
                        return;
                    _supplyItemID = value;
                    // Clearing the cached object makes the next SupplyItem read fetch the entity
                    // for the new ID; the event is raised under "SupplyItem".
                    _supplyItem = null;
                    OnPropertyChanged(new PropertyChangedEventArgs("SupplyItem"));
                }
            }

            [MapIgnore]
            [EntityPropertyDefault(EntityPropertyDefaultStyle.WhenNull)]
            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
            public SupplyItem SupplyItem {
                get {
                    // Loads through EntityDomain.GetSupplyItem only when an ID exists and nothing
                    // is cached, so a null ID returns null without a lookup.
                    if (_supplyItem == null && !_supplyItemID.IsNull)
                        _supplyItem = EntityDomain.GetSupplyItem(_supplyItemID);
                    return _supplyItem;
                }
                set {
                    // No change is raised for the same object, or when nothing is loaded but the
                    // stored non-null ID already equals value.ID; for example, with ID 12 stored,
                    // assigning supply item 12 is ignored.
                    if (_supplyItem == value || (_supplyItem == null && value != null && _supplyItemID == value.ID && !value.ID.IsNull))
                        return;
                    _supplyItem = value;
                    if (_supplyItem != null)
                        _supplyItemID = _supplyItem.ID;
                    else
                        _supplyItemID = EntityID.Null;
                    OnPropertyChanged(new PropertyChangedEventArgs("SupplyItem"));
                }
            }

            [EntityPropertyDefault(EntityPropertyDefaultStyle.WhenNull)]
            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
            [EntityDispositionType("decimal(24,2)")]
            public double ReturnPrice {
                get {
                    return _returnPrice;
                }
                set {
                    // An exact double comparison, so only a bit-identical value skips the event.
                    if (_returnPrice == value)
                        return;
                    _returnPrice = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ReturnPrice"));
                }
            }

            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
            [EntityDispositionDefault("0")]
            public int Overdraft {
                get {
                    return _overdraft;
                }
                set {
                    // Equal counts return early, so no PropertyChanged is raised for them.
                    if (_overdraft == value)
                        return;
                    _overdraft = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Overdraft"));
                }
            }

            [EntityExclude]
            public EntityID SaleItemID {
                get {
                    if (_saleItem != null)
                        _saleItemID = _saleItem.ID;
                    return _saleItemID;
                }
                set {
                    if (_saleItemID == value)
                        return;
                    _saleItemID = value;
                    // Resets the cached SaleItem so the getter reloads it for the new ID, and
                    // announces the change as "SaleItem".
                    _saleItem = null;
                    OnPropertyChanged(new PropertyChangedEventArgs("SaleItem"));
                }
            }

            [MapIgnore]
            [EntityPropertyDefault(EntityPropertyDefaultStyle.WhenNull)]
            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
            public SaleItem SaleItem {
                get {
                    // Lazy fetch through EntityDomain.GetSaleItem, tried only when the ID is not
                    // null and no object is cached.
                    if (_saleItem == null && !_saleItemID.IsNull)
                        _saleItem = EntityDomain.GetSaleItem(_saleItemID);
                    return _saleItem;
                }
                set {
                    // Same guard as SupplyItem: the same object, or an unloaded link already
                    // holding the new object's non-null ID, leaves state and events untouched.
                    if (_saleItem == value || (_saleItem == null && value != null && _saleItemID == value.ID && !value.ID.IsNull))
                        return;
                    _saleItem = value;
                    if (_saleItem != null)
                        _saleItemID = _saleItem.ID;
                    else
                        _saleItemID = EntityID.Null;
                    OnPropertyChanged(new PropertyChangedEventArgs("SaleItem"));
                }
            }

            [EntityExclude]
            public EntityID SaleReturnID {
                get {
                    // Takes the ID from a loaded SaleReturn if there is one, so this value and the
                    // object cannot drift apart.
                    if (_saleReturn != null)
                        _saleReturnID = _saleReturn.ID;
                    return _saleReturnID;
                }
                set {
                    if (_saleReturnID == value)
                        return;
                    _saleReturnID = value;
                    // Discards the cached parent so that the next SaleReturn read loads it for
                    // this ID.
                    _saleReturn = null;
                    OnPropertyChanged(new PropertyChangedEventArgs("SaleReturn"));
                }
            }

            [MapIgnore]
            [EntityDispositionNull(false)]
            [EntityPropertyDefault(EntityPropertyDefaultStyle.WhenNull)]
            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
            [EntityPropertyReplication(ReplicationDirection.None)]
            public SaleReturn SaleReturn {
                get {
                    if (_saleReturn == null && !_saleReturnID.IsNull)
                        _saleReturn = EntityDomain.GetSaleReturn(_saleReturnID);
                    return _saleReturn;
                }
                set {
                    // An identical reference is always a no-op, clone or not.
                    if (_saleReturn == value) 
                        return;
                    // The matching-ID shortcut applies only to non-clones. On a clone, assigning a
                    // SaleReturn whose ID equals the stored one still caches the object and raises
                    // "SaleReturn".
                    if (!IsClone && (_saleReturn == null && value != null && _saleReturnID == value.ID && !value.ID.IsNull)) 
                        return;
                    _saleReturn = value;
                    // Keeps _saleReturnID in step with the assigned object, or resets it to
                    // EntityID.Null when the object is cleared.
                    if (_saleReturn != null)
                        _saleReturnID = _saleReturn.ID;
                    else
                        _saleReturnID = EntityID.Null;
                    OnPropertyChanged(new PropertyChangedEventArgs("SaleReturn"));
                }
            }

         #region -- IPricedProductItem Members --

            /// <summary>
            /// Explicit implementation: through IPricedProductItem, Price reads ReturnPrice, and it
            /// has no setter.
            /// </summary>
            double IPricedProductItem.Price {
            get { return ReturnPrice; }
            }

        #endregion

    }
}
