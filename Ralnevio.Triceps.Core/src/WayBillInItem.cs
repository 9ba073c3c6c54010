/*
 * Line of an incoming waybill that holds two references, the parent WayBillIn and an optional
 * LegalProduct. Each one is kept as a cached entity plus an EntityID and loaded from the entity
 * domain on first read. The ID getters take the ID from the cached entity when one exists. The ID
 * setters drop the cached entity, and the entity setters copy the new ID, so the two halves of
 * each pair stay consistent. Changes to either half raise the event named after the entity
 * property.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Configuration;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityCollection(typeof (WayBillInItemCollection))]
    [EntitySkipRefresh]
    [EntityDefaultProperty("Name")]
    [EntityNonParameter]
    [EntityReplication(400)]
    public class WayBillInItem : FormalItem, IQuantitiedProductItem
    {
        private LegalProduct _legalProduct;
        private EntityID _legalProductID = EntityID.Null;
        private WayBillIn _wayBillIn;
        private EntityID _wayBillInID = EntityID.Null;

        public WayBillInItem(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

        #region WayBillIn

        [EntityExclude]
        public EntityID WayBillInID
        {
            get
            {
                // A loaded parent wins: its current ID is copied back, so an ID the parent gains
                // later is picked up here.
                if (_wayBillIn != null)
                    _wayBillInID = _wayBillIn.ID;
                return _wayBillInID;
            }
            set
            {
                if (_wayBillInID == value)
                    return;
                _wayBillInID = value;
                // The cached parent is cleared so the next WayBillIn read loads the entity for the
                // new ID. The event uses the entity property's name, not "WayBillInID".
                _wayBillIn = null;
                OnPropertyChanged(new PropertyChangedEventArgs("WayBillIn"));
            }
        }

        [EntityPropertyDefault(EntityPropertyDefaultStyle.Default)]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden | EntityPropertyVisibilityStyle.List |
                                  EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.EditFirst)]
        [EntityDispositionNull(false)]
        [EntityPropertyReplication(ReplicationDirection.Out)]
        public WayBillIn WayBillIn
        {
            get
            {
                // Loads only when nothing is cached and the ID is set, so a null ID yields null
                // without a domain call.
                if (_wayBillIn == null && !_wayBillInID.IsNull)
                    _wayBillIn = EntityDomain.GetWayBillIn(_wayBillInID);
                return _wayBillIn;
            }
            set
            {
                // Skips the same instance. When not a clone, it also skips an unloaded parent
                // whose non-null ID already equals the stored one. In that case nothing is cached
                // and no event fires, so the getter later loads the entity itself. A clone always
                // takes the assigned object.
                if (ReferenceEquals(_wayBillIn, value) || ((!IsClone) && (_wayBillIn == null) && (value != null) &&
                                                           ((_wayBillInID == value.ID) && !value.ID.IsNull)))
                    return;
                _wayBillIn = value;
                if (_wayBillIn != null)
                    _wayBillInID = _wayBillIn.ID;
                else
                    _wayBillInID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("WayBillIn"));
            }
        }

        #endregion

        #region LegalProduct

        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden | EntityPropertyVisibilityStyle.List |
                                  EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.EditFirst)]
        [EntityDispositionNull(true)]
        public LegalProduct LegalProduct
        {
            get
            {
                if (_legalProduct == null && !_legalProductID.IsNull)
                    _legalProduct = (LegalProduct) EntityDomain.GetEntity(typeof (LegalProduct), _legalProductID);
                return _legalProduct;
            }
            set
            {
                // Same skip rules as WayBillIn, except there is no clone test, so clones also skip
                // a value whose ID matches the stored, still unloaded one.
                if (ReferenceEquals(_legalProduct, value) || ((_legalProduct == null) && (value != null) &&
                                                              ((_legalProductID == value.ID) && !value.ID.IsNull)))
                    return;
                _legalProduct = value;
                if (_legalProduct != null)
                    _legalProductID = _legalProduct.ID;
                else
                    _legalProductID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("LegalProduct"));
            }
        }

        [EntityExclude]
        public EntityID LegalProductID
        {
            get
            {
                if (_legalProduct != null)
                    _legalProductID = _legalProduct.ID;
                return _legalProductID;
            }
            set
            {
                if (_legalProductID == value)
                    return;
                _legalProductID = value;
                // Clearing the cache forces the next LegalProduct read to resolve the new ID. The
                // event is raised under "LegalProduct".
                _legalProduct = null;
                OnPropertyChanged(new PropertyChangedEventArgs("LegalProduct"));
            }
        }

        #endregion
    }
}
