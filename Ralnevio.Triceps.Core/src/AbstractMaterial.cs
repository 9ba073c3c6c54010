/*
 * Dictionary entity for a material that links to a material type and records how the material is
 * used. The type link is held both as a cached entity reference and as its ID, and each of the two
 * properties keeps the other in step. The reference is loaded from the entity domain only when it
 * is first read. Every setter returns early on an unchanged value, so change events fire only on
 * real changes.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core.Properties;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityCollection(typeof(AbstractMaterialCollection))]
    [EntityDefaultProperty("Name")]
    [EntityDescription("СТО")]
    [EntityDispositionSoftDelete]
    [EntityJournal]
    [EntityNonParameter]
    [EntityReplication(55)]
    public class AbstractMaterial : AbstractDictionaryValue
    {
        private AbstractMaterialType _materialType;
        private EntityID _materialTypeID = EntityID.Null;
        private MaterialUsageType _usageType;

        public AbstractMaterial(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

        [MapIgnore]
        [EntityDispositionNull(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditableEntityGrid | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Miscellaneous)]
        public AbstractMaterialType MaterialType
        {
            get
            {
                // On first read the type is fetched by its stored ID and cached. A null ID yields
                // null, and if the lookup returns null it is tried again on the next read.
                if (_materialType == null && !_materialTypeID.IsNull) _materialType = (AbstractMaterialType)EntityDomain.GetEntity(typeof(AbstractMaterialType), _materialTypeID);
                return _materialType;
            }

            set
            {
                if (_materialType == value) return;
                // Outside clones, assigning the entity whose non-null ID is already stored, while
                // nothing is cached yet, is ignored. This way no change is reported when the call
                // only resolves the ID that is already there.
                if (!IsClone && (_materialType == value || (_materialType == null && value != null && _materialTypeID == value.ID && !value.ID.IsNull))) return;
                _materialType = value;
                _materialTypeID = (_materialType == null ? EntityID.Null : _materialType.ID);
                OnPropertyChanged(new PropertyChangedEventArgs("MaterialType"));
            }
        }

        [EntityExclude]
        public EntityID MaterialTypeID
        {
            get
            {
                // The ID is refreshed from the cached entity, so a later change to that entity's
                // ID is picked up here.
                if (_materialType != null) _materialTypeID = _materialType.ID;
                return _materialTypeID;
            }

            set
            {
                if (_materialTypeID == value) return;
                _materialTypeID = value;
                // Dropping the cached reference makes the next MaterialType read load the entity
                // for the new ID. The change is reported under the MaterialType name, not the
                // ID's.
                _materialType = null;
                OnPropertyChanged(new PropertyChangedEventArgs("MaterialType"));
            }
        }

        [EntityDispositionDefault("0")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditableEntityGrid | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Miscellaneous)]
        public MaterialUsageType UsageType
        {
            get { return _usageType; }
            set
            {
                if (_usageType == value) return;
                _usageType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("UsageType"));
            }
        }
    }
}
