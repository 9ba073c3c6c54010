/*
 * Defines a filter expression that belongs to a group expression. The group is kept as an ID plus
 * a cached object, which Group loads through EntityDomain.GetEntity on the first read. The ID
 * setter drops the cached object, and Deleted is overridden to carry its attributes while passing
 * reads and writes straight to the base.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityDescription("СТО")]
    [EntityCollection(typeof(FilterGroupItemExpressionCollection))]
    [EntityDispositionSoftDelete()]
    [EntityNonParameter()]
    [EntitySkipRefresh()]
    public class FilterGroupItemExpression : FilterExpression
    {
        private FilterGroupExpression _group = null;
        private EntityID _groupID = EntityID.Null;

        public FilterGroupItemExpression(IEntityDomain entityDomain)
            : base(entityDomain)
        { }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Data)]
        [EntityDispositionNull(false)]
        [MapIgnore]
        public FilterGroupExpression Group
        {
            get
            {
                if (_group == null && !_groupID.IsNull)
                    _group = (FilterGroupExpression)EntityDomain.GetEntity(typeof(FilterGroupExpression), _groupID);
                return _group;
            }
            set
            {
                if (_group == value)
                    return;
                // On a clone only the identical-object check above applies, so assigning a
                // different object with the stored ID still replaces the cache and raises Group.
                // On other instances that same assignment returns early.
                if (!IsClone && (_group == value || _group == null && value != null && _groupID == value.ID && value.ID != EntityID.Null))
                    return;
                _group = value;
                if (_group != null)
                    _groupID = _group.ID;
                else
                    _groupID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Group"));
            }
        }

        [EntityExclude]
        public EntityID GroupID
        {
            get
            {
                if (_group != null)
                    _groupID = _group.ID;
                return _groupID;
            }
            set
            {
                if (_groupID == value)
                    return;
                _groupID = value;
                // The next Group read loads the group for the new ID.
                _group = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Group"));
            }
        }


        [EntityDispositionSkip(typeof(FilterGroupItemExpression))]
        [EntityDispositionSkipStore(true)]
        public override bool Deleted
        {
            get { return base.Deleted; }
            set { base.Deleted = value; }
        }

    }

}
