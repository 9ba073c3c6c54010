/*
 * Entity that links a ProductSupplier to a Year, a Month and an N3 value, and raises a
 * PropertyChanged event whenever one of them really changes. The supplier link is stored twice: as
 * a cached object and as its EntityID. The object is loaded lazily from the entity domain when
 * only the ID is known, and setting the ID drops the cached object, so the two are kept
 * consistent.
 */
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core;
using System.ComponentModel;

namespace Ralnevio.Triceps.Core.Entities {
    [EntityCollection(typeof(ProductSupplierYMCodeCollection))]
    [EntityReplication(7)]
    [Entity(false)]
    public class ProductSupplierYMCode : TricepsEntityBase {

        /// <summary>
        /// Cached supplier object; it stays null until it is assigned or loaded from
        /// _productSupplierID.
        /// </summary>
        private ProductSupplier _productSupplier;
        private EntityID _productSupplierID = EntityID.Null;
        private int _year;
        private int _month;
        private int _n3;

        public ProductSupplierYMCode(IEntityDomain entityDomain) : base(entityDomain) {
        }

        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
        [EntityDispositionNull(false)]
        public ProductSupplier ProductSupplier {
            get {
                // Lazy load: the domain is queried only when nothing is cached and the ID is not
                // null, so an unset link returns null without a lookup.
                if (_productSupplier == null && !_productSupplierID.IsNull)
                    _productSupplier = (ProductSupplier) EntityDomain.GetEntity(typeof(ProductSupplier), _productSupplierID);
                return _productSupplier;
            }
            set {
                // Skips the event for the same object, and also for an unloaded link whose stored
                // ID already equals the new object's non-null ID; for example, with ID 5 stored
                // and nothing cached, assigning supplier 5 changes nothing.
                if (_productSupplier == value || (_productSupplier == null && value != null && _productSupplierID == value.ID && !value.ID.IsNull))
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
        public EntityID ProductSupplierID {
            get {
                // Re-reads the ID from a cached object, so a supplier whose ID changed after
                // assignment is reported with its current ID.
                if (_productSupplier != null)
                    _productSupplierID = _productSupplier.ID;
                return _productSupplierID;
            }
            set {
                if (_productSupplierID == value)
                    return;
                _productSupplierID = value;
                // Drops the cached object so that the next ProductSupplier read loads the entity
                // for the new ID; the event uses the object property's name, not
                // ProductSupplierID.
                _productSupplier = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductSupplier"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
        public int Year {
            get { return _year; }
            set {
                // Each of the three int setters returns early on an equal value, so
                // PropertyChanged fires only on a real change.
                if (_year == value)
                    return;
                _year = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Year"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
        public int Month {
            get { return _month; }
            set {
                if (_month == value)
                    return;
                _month = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Month"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
        public int N3 {
            get { return _n3; }
            set {
                if (_n3 == value)
                    return;
                _n3 = value;
                OnPropertyChanged(new PropertyChangedEventArgs("N3"));
            }
        }

    }
}
