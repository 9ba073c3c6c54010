/*
 * An audited entity holding a named period (From, To), an Active flag and free-text Comment and
 * Explanation. Each setter returns early when the value is unchanged and raises PropertyChanged
 * only on a real change. Items is filled lazily on first read. A new or cloned instance gets an
 * empty collection, and a stored one gets its ForceMajeurItem rows queried from EntityDomain.
 * Either collection is then bound back to this instance as the ForceMajeur side of the relation.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityDescription("Под заказ")]
    [EntityCollection(typeof(ForceMajeurCollection))]
    [EntityReplication(2)]
    [EntityDefaultProperty("Name")]
    public class ForceMajeur : EntityAuditedBase
    {
        private DateTime _from;
        /// <summary>
        /// No ordering between _from and _to is enforced here, so To may be set earlier than From.
        /// </summary>
        private DateTime _to;
        private bool _active;
        private string _name;
        private string _comment;
        private string _explanation;
        /// <summary>
        /// Stays null until Items is first read. After that the same collection is returned and
        /// never requeried.
        /// </summary>
        private ForceMajeurItemCollection _items = null;

        public ForceMajeur(IEntityDomain entityDomain) : base(entityDomain)
        {
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Update)]
        public DateTime From
        {
            get { return _from; }
            set
            {
                // The early return keeps listeners from seeing a change notification when the same
                // date is assigned again.
                if (_from == value)
                    return;
                _from = value;
                OnPropertyChanged(new PropertyChangedEventArgs("From"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Update)]
        public DateTime To
        {
            get { return _to; }
            set
            {
                if (_to == value)
                    return;
                _to = value;
                OnPropertyChanged(new PropertyChangedEventArgs("To"));
            }
        }
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Update)]
        public bool Active
        {
            get { return _active; }
            set
            {
                if (_active == value)
                    return;
                _active = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Active"));
            }
        }
        
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Update)]
        public string Name
        {
            get { return _name; }
            set
            {
                // String == compares text, so assigning an equal string held in a different
                // instance is still a no-op.
                if (_name == value)
                    return;
                _name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }
        
        /// <summary>
        /// This is the only text property here with a declared length of 4000. Name and Explanation
        /// carry no length attribute.
        /// </summary>
        [EntityDispositionLength(4000)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Update)]
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment == value)
                    return;
                _comment = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Update)]
        public string Explanation
        {
            get { return _explanation; }
            set
            {
                if (_explanation == value)
                    return;
                _explanation = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Explanation"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Default)]
        [MapCollection]
        [MapIgnore]
        [EntityDispositionSkip]
        public ForceMajeurItemCollection Items
        {
            get
            {
                if (_items == null)
                {
                    // A null ID means there are no stored rows to look up. A clone also starts
                    // with its own empty collection instead of querying by this instance.
                    if (ID.IsNull || IsClone)
                        _items = new ForceMajeurItemCollection();
                    else
                    {
                        // The filter selects items whose ForceMajeur property equals this entity.
                        // The result is cast to ForceMajeurItemCollection, so the domain must
                        // return that collection type for ForceMajeurItem.
                        Condition condition = new Condition(Expression.Equal(Expression.Property("ForceMajeur"), Expression.Constant(this)));
                        _items = (ForceMajeurItemCollection)EntityDomain.List(typeof(ForceMajeurItem), "Condition", condition);
                    }
                    // Both branches reach these two calls, so an empty new collection is tracked
                    // and related to this parent just as a loaded one is.
                    _items.TrackingAll = true;
                    _items.SetRelation(typeof(ForceMajeurItem), "ForceMajeur", this);
                }
                return _items;
            }
        }
    }
}
