/*
 * Defines a named, audited status entity with a type, plus a typed collection for it. The
 * collection forwards its typed members to the inherited List and refuses other values in
 * OnValidate. The entity raises PropertyChanged only when Name or Type really changes. It builds
 * its Items list lazily: empty for an unsaved or cloned status, otherwise queried from the entity
 * domain by the StatusIn reference, then bound back to this status.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Ralnevio.Jacar.Entity;
    using Ralnevio.Jacar.Expressions;
    using Ralnevio.Jacar.Data.Mapping;

    #endregion

    #region collection

    public class ProductOrderClientStatusCollection : TricepsEntityCollection
    {

        public ProductOrderClientStatusCollection(CollectionState state) : base(state)
        {
        }

        public ProductOrderClientStatusCollection()
        {
        }

        public void Insert(int index, ProductOrderClientStatus value)
        {
            List.Insert(index, value);
        }

        public int Add(ProductOrderClientStatus value)
        {
            return List.Add(value);
        }

        public void Remove(ProductOrderClientStatus value)
        {
            List.Remove(value);
        }

        public ProductOrderClientStatus this[int index]
        {
            get
            {
                return (ProductOrderClientStatus)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(ProductOrderClientStatus value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(ProductOrderClientStatus value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// After the base check, anything that is not a ProductOrderClientStatus is refused with an
        /// ArgumentException. This includes a null that the base lets through.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is ProductOrderClientStatus)) throw new ArgumentException("value should be ProductOrderClientStatus for this collection", "value");
        }

    }

    #endregion

    #region entity

	[EntityCollection(typeof(ProductOrderClientStatusCollection))]
    [EntityDefaultProperty("Name")]
    [EntityReplication(300)]
    [EntityDescription("Под заказ")]
    public class ProductOrderClientStatus : EntityAuditedBase
    {

        #region construct

        public ProductOrderClientStatus(IEntityDomain entityDomain) : base(entityDomain)
        {
        }

        #endregion

        #region entity properties

        #region Name

        private string _name;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.UserDefined)]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Equal values return early, so setting the same name twice raises no
                // PropertyChanged.
                if (_name == value) return;
                _name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }

        #endregion

        #region Items

        /// <summary>
        /// Built on the first read of Items and kept here; no member of this class clears it
        /// afterwards.
        /// </summary>
        private ProductOrderClientStatusItemCollection _items;
        [ChildEntityCollection(typeof(ProductOrderClientStatusItem), "StatusIn")]
        [MapCollection]
        [EntityDispositionSkip]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenSystem)]
        [MapIgnore]
        public ProductOrderClientStatusItemCollection Items
        {
            get
            {
                if (_items == null)
                {
                    // A status with a null ID, or a clone, gets an empty list without any query.
                    // Any other status loads the items whose StatusIn equals this instance.
                    if (ID == EntityID.Null || IsClone) _items = new ProductOrderClientStatusItemCollection();
                    else _items = (ProductOrderClientStatusItemCollection)EntityDomain.List(typeof(ProductOrderClientStatusItem), "Condition", new Condition(Expression.Equal(Expression.Property("StatusIn"), Expression.Constant(this))));
                    // Both branches then get full tracking and a StatusIn relation pointing at
                    // this status.
                    _items.TrackingAll = true;
                    _items.SetRelation(typeof(ProductOrderClientStatusItem), "StatusIn", this);
                }
                return _items;
            }
        }

        #endregion

        #region Type

        /// <summary>
        /// Enum-typed kind of the status, with a disposition default of "0".
        /// </summary>
        private ProductOrderStatusType _type;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.UserDefined)]
        [EntityDispositionDefault("0")]
        public ProductOrderStatusType Type
        {
            get
            {
                return _type;
            }
            set
            {
                // Same early return as Name: PropertyChanged fires only when the type actually
                // differs.
                if (_type == value) return;
                _type = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Type"));
            }
        }

        #endregion

        #endregion

    }

    #endregion
}
