/*
 * A product-order supplier status entity with a name, a status type, a code-required flag, a
 * supply type, an obsolete flag, a comment and a day count. Items lazily queries the
 * ProductOrderSupplierStatusItem entities whose StatusIn property points at this status, and links
 * new items back through StatusIn. Days is rounded to five decimals on every assignment. All other
 * setters are plain change-checked stores that raise PropertyChanged with the property's name.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
    #region ProductOrderSupplierStatus entity class

    [
    EntityDefaultProperty("Name"),
    EntityReplication(300),
    EntityCollection(typeof(ProductOrderSupplierStatusCollection)),
    EntityDescription("Под заказ")]
    public class ProductOrderSupplierStatus : EntityAuditedBase
    {
        public ProductOrderSupplierStatus(IEntityDomain entityDomain) : base(entityDomain) { }

        #region Name property (default)

        /// <summary>
        /// Starts as null, so an unset Name is null rather than an empty string.
        /// </summary>
        string _name;
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Default)]
        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
            }
        }

        #endregion

        #region Items

        [
        ChildEntityCollection(typeof(ProductOrderSupplierStatusItem), "StatusIn"),
        MapIgnore,
        MapCollection,
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.None),
        EntityDispositionSkip
        ]
        [Obsolete]
        public ProductOrderSupplierStatusItemCollection Items
        {
            get
            {
                // Built on first read only; later reads return the same collection.
                if (_items == null)
                {
                    // A new or cloned status gets an empty collection. Otherwise the domain lists
                    // items whose StatusIn equals this entity and casts the result to the typed
                    // collection.
                    if (ID.IsNull || IsClone) _items = new ProductOrderSupplierStatusItemCollection();
                    else _items = (ProductOrderSupplierStatusItemCollection)EntityDomain.List(typeof(ProductOrderSupplierStatusItem), "Condition", new Condition(Expression.Equal(Expression.Property("StatusIn"), Expression.Constant(this))));
                    // Enables tracking and sets the relation so items added here get StatusIn set
                    // to this status.
                    _items.TrackingAll = true;
                    _items.SetRelation(typeof(ProductOrderSupplierStatusItem), "StatusIn", this);
                }

                return _items;
            }
        }
        /// <summary>
        /// Backing field for Items, null until the first read.
        /// </summary>
        private ProductOrderSupplierStatusItemCollection _items = null;

        #endregion

        #region Type property

        /// <summary>
        /// Left at the enum's default value; the column default is 0.
        /// </summary>
        ProductOrderStatusType _type;
        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ,EntityPropertyDefault(EntityPropertyDefaultStyle.Default)
        ,EntityDispositionDefault("0")
        ]
        public ProductOrderStatusType Type
        {
            get { return _type; }
            set
            {
                if (_type == value) return;
                _type = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Type"));
            }
        }

        #endregion

        #region CodeRequired

        /// <summary>
        /// Defaults to false.
        /// </summary>
        bool _codeRequired = false;
        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ]
        public bool CodeRequired
        {
            get { return _codeRequired; }
            set
            {
                if (_codeRequired == value) return;
                _codeRequired = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CodeRequired"));
            }
        }

        #endregion

        #region SupplyType

        /// <summary>
        /// Left at the enum's default value; the column default is 0.
        /// </summary>
        ProductOrderSupplyType _supplyType;
        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ,EntityPropertyDefault(EntityPropertyDefaultStyle.Default)
        ,EntityDispositionDefault("0")
        ]
        public ProductOrderSupplyType SupplyType
        {
            get { return _supplyType; }
            set
            {
                if (_supplyType == value) return;
                _supplyType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SupplyType"));
            }
        }

        #endregion

        #region Obsolete

        /// <summary>
        /// A flag stored as an indexed tinyint defaulting to 0, separate from the Obsolete
        /// attribute on Items.
        /// </summary>
        bool _obsolete = false;
        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ,EntityDispositionIndex
        ,EntityDispositionType("tinyint")
        ,EntityDispositionDefault("0")
        ]
        public bool Obsolete
        {
            get { return _obsolete; }
            set
            {
                if (_obsolete == value) return;
                _obsolete = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Obsolete"));
            }
        }

        #endregion

        #region Comment

        /// <summary>
        /// Capped at 4000 by its disposition; ordinal equality prevents events for an unchanged
        /// value.
        /// </summary>
        string _comment;
        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ,EntityDispositionLength(4000)
        ]
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment == value) return;
                _comment = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
            }
        }

        #endregion

        #region Days

        /// <summary>
        /// Stored in a decimal(24,5) column, so the value is kept to five decimal places.
        /// </summary>
        double _days = 0;
        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Filter)
        ,EntityPropertyDefault(EntityPropertyDefaultStyle.Default)
        ,EntityDispositionType("decimal(24,5)")
        ]
        public double Days
        {
            get { return _days; }
            set
            {
                // Both the comparison and the store use the rounded value. For example, after
                // setting 1.234564 (stored as 1.23456), setting 1.2345601 rounds to the same
                // 1.23456 and raises no event.
                if (_days == Math.Round(value, 5)) return;
                _days = Math.Round(value, 5);
                OnPropertyChanged(new PropertyChangedEventArgs("Days"));
            }
        }

        #endregion


    }

    #endregion
}
