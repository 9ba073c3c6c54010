/*
 * Filter expression that groups child expressions, with an operand that says how the children are
 * logically joined. Its item collection is created on first access, and the owning filter is then
 * asked to initialize the group items. An internal setter lets those items be supplied from
 * outside.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core.Properties;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityCollection(typeof(FilterGroupExpressionCollection))]
    [EntityDescription("СТО")]
    [EntitySkipRefresh]
    [EntityNonParameter]
    [EntityDispositionSoftDelete]
    public class FilterGroupExpression : FilterExpression
    {
        private LogicalJoinOperand _childJoinOperand;
        private FilterGroupItemExpressionCollection _items = null;

        public FilterGroupExpression(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

        [MapNullValue(LogicalJoinOperand.Or)]
        [EntityDispositionDefault("0")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditableEntityGrid | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Miscellaneous)]
        public LogicalJoinOperand ChildJoinOperand
        {
            // Events are raised only when the operand actually changes.
            get { return _childJoinOperand; }
            set
            {
                if (_childJoinOperand == value) return;
                _childJoinOperand = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ChildJoinOperand"));
            }
        }

        [EntityDispositionSkipStore(true)]
        [EntityDispositionSkip(typeof(FilterGroupExpression))]
        public override bool Deleted
        {
            // The override only forwards to the base property, so that disposition attributes
            // specific to this type can be attached.
            get { return base.Deleted; }
            set { base.Deleted = value; }
        }

        internal void SetGroupItems(FilterGroupItemExpressionCollection items)
        {
            // After this call, Items returns the supplied collection without creating one or
            // initializing again. Passing null makes the next Items read start over.
            _items = items;
        }

        [MapIgnore]
        [EntityDispositionSkip]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        public FilterGroupItemExpressionCollection Items
        {
            get
            {
                if (_items == null)
                {
                    // The empty collection is stored before the filter is called. Any Items read
                    // during initialization therefore gets this collection and does not trigger
                    // initialization a second time.
                    _items = new FilterGroupItemExpressionCollection();
                    Filter.InitializeGroupItems();
                }

                return _items;
            }
        }
    }
}
