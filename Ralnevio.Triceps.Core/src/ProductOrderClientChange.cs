/*
 * Holds a workflow entity with a timestamp and a lazily loaded set of child items. DateTime starts
 * at 1 January 1900 and raises a change notification only when a different value is assigned.
 * Items is built on first access: an empty collection when the entity has no ID yet or is a clone,
 * otherwise a domain query for items whose ProductOrderClientChange property equals this entity.
 * Reload discards a loaded Items collection so that the next access queries again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Ralnevio.Triceps.Core.Entities
{
    [Ralnevio.Jacar.Entity.EntityReplication(301)]
    [Ralnevio.Jacar.Entity.EntityCollection(typeof(ProductOrderClientChangeCollection))]
    [EntityDescription(@"Под заказ")]
    public class ProductOrderClientChange : EntityWorkflowBase
    {
        private ProductOrderClientChangeItemCollection _items;
        private DateTime _dateTime = new DateTime(1900, 1, 1);

        #region .ctor

        public ProductOrderClientChange(Ralnevio.Jacar.Entity.IEntityDomain entityDomain) : base(entityDomain) { }

        #endregion

        #region .properties

        [Ralnevio.Jacar.Data.Mapping.MapNullValue("01/01/1900", typeof(System.DateTime))]
        [Ralnevio.Jacar.Entity.EntityPropertyDefault(Ralnevio.Jacar.Entity.EntityPropertyDefaultStyle.Current)]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.All)]
        public DateTime DateTime
        {
            get => _dateTime;
            set
            {
                // Assigning the current value returns early, so listeners see no notification for
                // a no-op set.
                if (_dateTime == value) return;
                _dateTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DateTime"));
            }
        }

        [Ralnevio.Jacar.Data.Mapping.MapIgnore, Ralnevio.Jacar.Entity.EntityDispositionSkip, Ralnevio.Jacar.Data.Mapping.MapCollection, Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.None)]
        public ProductOrderClientChangeItemCollection Items
        {
            get
            {
                if (this._items == null)
                {
                    // An unsaved entity or a clone gets an empty collection, because querying by
                    // this entity could not match stored children.
                    this._items = ID.IsNull || IsClone
                        ? new ProductOrderClientChangeItemCollection()
                        : (ProductOrderClientChangeItemCollection)EntityDomain.List(typeof(ProductOrderClientChangeItem), "Condition",
                            new Ralnevio.Jacar.Expressions.Condition(
                                Ralnevio.Jacar.Expressions.Expression.Equal(
                                    Ralnevio.Jacar.Expressions.Expression.Property("ProductOrderClientChange"),
                                    Ralnevio.Jacar.Expressions.Expression.Constant(this))));
                    _items.TrackingAll = true;
                    // Each branch ties the collection to this parent through the
                    // ProductOrderClientChange property.
                    this._items.SetRelation(typeof(ProductOrderClientChangeItem), "ProductOrderClientChange", this);
                }
                return this._items;
            }
        }

        #endregion

        #region reload

        public override void Reload(bool onlyChilds)
        {
            base.Reload(onlyChilds);
            // If Items was never read, there is nothing cached, so no query or notification
            // happens.
            if (_items != null)
            {
                this._items = null;
                // Setting the field to null first makes this getter call rebuild the collection
                // before each child reloads.
                foreach (ProductOrderClientChangeItem item in this.Items)
                    item.Reload(false);
                OnPropertyChanged(new PropertyChangedEventArgs("Items"));
            }
        }

        #endregion reload
    }
}
