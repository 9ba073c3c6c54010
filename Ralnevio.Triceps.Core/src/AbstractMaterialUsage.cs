/*
 * Entity that ties a named usage to one material and one operation. Each link is stored both as a
 * lazily loaded entity reference and as its ID. The reference properties resolve the entity
 * through the entity domain and cache it, while the ID properties overwrite the ID and discard the
 * cached reference. Setters raise no event when the value is unchanged. ID setters announce their
 * change under the reference property's name, so listeners only need to watch Material and
 * Operation.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core.Properties;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityCollection(typeof(AbstractMaterialUsageCollection))]
    [EntityDefaultProperty("Name")]
    [EntityDescription("СТО")]
    [EntityNonParameter]
    [EntitySkipRefresh]
    public class AbstractMaterialUsage : EntitySecureBase
    {
        private string _name;
        private AbstractMaterial _material;
        private EntityID _materialID = EntityID.Null;
        private AbstractOperation _operation;
        private EntityID _operationID = EntityID.Null;

        public AbstractMaterialUsage(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditableEntityGrid | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Miscellaneous)]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value) return;
                _name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }

        [MapIgnore]
        [EntityDispositionNull(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditableEntityGrid | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Miscellaneous)]
        public AbstractMaterial Material
        {
            get
            {
                // The material is loaded from its ID on first access and kept. A null ID returns
                // null without a lookup, and a null lookup result is retried on the next read.
                if (_material == null && !_materialID.IsNull) _material = (AbstractMaterial)EntityDomain.GetEntity(typeof(AbstractMaterial), _materialID);
                return _material;
            }

            set
            {
                if (_material == value) return;
                // For a non-clone, assigning the entity whose non-null ID already matches the
                // stored ID, while no reference is cached, is a no-op with no event. A clone
                // stores the reference and reports the change.
                if (!IsClone && (_material == value || (_material == null && value != null && _materialID == value.ID && !value.ID.IsNull))) return;
                _material = value;
                // The ID is rewritten together with the reference, so assigning null also resets
                // the ID to EntityID.Null.
                _materialID = (_material == null ? EntityID.Null : _material.ID);
                OnPropertyChanged(new PropertyChangedEventArgs("Material"));
            }
        }

        [EntityExclude]
        public EntityID MaterialID
        {
            get
            {
                // The getter copies the ID from the cached material, so the value follows that
                // entity's current ID and not the one stored at assignment.
                if (_material != null) _materialID = _material.ID;
                return _materialID;
            }

            set
            {
                if (_materialID == value) return;
                _materialID = value;
                // The reference is cleared instead of being looked up now, so the next Material
                // read resolves the new ID.
                _material = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Material"));
            }
        }

        /// <summary>
        /// Unlike Material, this link is marked as not nullable for disposition, and it is
        /// replicated only toward publication.
        /// </summary>
        [MapIgnore]
        [EntityPropertyReplication(ReplicationDirection.ToPublication)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditableEntityGrid | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Miscellaneous)]
        [EntityDispositionNull(false)]
        public AbstractOperation Operation
        {
            get
            {
                if (_operation == null && !_operationID.IsNull) _operation = (AbstractOperation)EntityDomain.GetEntity(typeof(AbstractOperation), _operationID);
                return _operation;
            }

            set
            {
                if (_operation == value) return;
                // The early return here mirrors Material: a non-clone assigned the entity its
                // stored ID already names, with nothing cached, reports no change.
                if (!IsClone && (_operation == value || (_operation == null && value != null && _operationID == value.ID && !value.ID.IsNull))) return;
                _operation = value;
                _operationID = (_operation == null ? EntityID.Null : _operation.ID);
                OnPropertyChanged(new PropertyChangedEventArgs("Operation"));
            }
        }

        [EntityExclude]
        public EntityID OperationID
        {
            get
            {
                // This getter syncs the ID from the cached operation before returning it, just as
                // MaterialID does.
                if (_operation != null) _operationID = _operation.ID;
                return _operationID;
            }

            set
            {
                if (_operationID == value) return;
                _operationID = value;
                // Clearing the cache defers loading until the next Operation read. The event uses
                // the Operation name.
                _operation = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Operation"));
            }
        }
    }
}
