/*
 * Entity for one step of a product order workflow: the owning workflow, an incoming and an
 * outgoing supplier status, and an integer position. Each of the three references is held as a
 * cached object plus an ID. ID setters clear the object, object getters load it lazily from the
 * entity domain, and ID getters resync from a loaded object. Change notifications always use the
 * object property's name, so the ID and object forms report as one property.
 */
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using System;
using System.ComponentModel;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Состояние PO
    /// </summary>
    [
        EntityDescription("Под заказ"),
        EntityCollection(typeof(ProductOrderWorkflowItemCollection)),
        EntityDefaultProperty("Product"),
        EntityReplication(400),
        EntityNonParameter,
        EntitySkipRefresh
    ]
    public class ProductOrderWorkflowItem : EntitySecureBase
    {

        /// <summary>
        /// Cached references. Null means not loaded or unassigned, depending on the matching ID
        /// field.
        /// </summary>
        private ProductOrderWorkflow _workflow;
        private Ralnevio.Triceps.Core.Entities.ProductOrderSupplierStatus _statusIn;
        private Ralnevio.Triceps.Core.Entities.ProductOrderSupplierStatus _statusOut;
        private int _order;
        /// <summary>
        /// IDs start as EntityID.Null, so no lazy load is attempted for a new item.
        /// </summary>
        private EntityID _workflowID = EntityID.Null;
        private EntityID _statusInID = EntityID.Null;
        private EntityID _statusOutID = EntityID.Null;

        public ProductOrderWorkflowItem(IEntityDomain entityDomain) : base(entityDomain)
        {
        }

        [EntityExclude()]
        public EntityID WorkflowID
        {
            get
            {
                // A loaded workflow overrides the stored ID, so the returned ID follows the
                // object.
                if (_workflow != null) _workflowID = _workflow.ID;
                return _workflowID;
            }
            set
            {
                if (_workflowID == value) return;
                _workflowID = value;

                // Clearing the cached workflow makes the next Workflow read load it by the new ID.
                _workflow = null;


                OnPropertyChanged(new PropertyChangedEventArgs("Workflow"));
            }
        }

        [
            EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal | EntityPropertyVisibilityStyle.Multiple),
            EntityPropertyDefault(EntityPropertyDefaultStyle.Nullable),
            EntityDispositionNull(false),
            MapIgnore,
            EntityPropertyReplication(ReplicationDirection.None)
        ]
        public ProductOrderWorkflow Workflow
        {
            get
            {
                // Loads through the domain only when nothing is cached and the ID is set.
                // Otherwise it returns the cache, or null.
                if (_workflow == null && !_workflowID.IsNull) _workflow = EntityDomain.GetWorkflow(_workflowID);
                return _workflow;
            }
            set
            {
                if (_workflow == value) return;
                // Outside clones, assigning the workflow whose ID is already stored, while none is
                // cached, returns without caching it or raising a change. Example: _workflowID 7,
                // _workflow null, value.ID 7 → return.
                if (!IsClone && (_workflow == null && value != null && _workflowID == value.ID && !value.ID.IsNull)) return;
                _workflow = value;
                if (_workflow != null)
                    _workflowID = _workflow.ID;
                else
                    _workflowID = EntityID.Null;



                OnPropertyChanged(new PropertyChangedEventArgs("Workflow"));
            }
        }

        [
            MapIgnore,
            EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal | EntityPropertyVisibilityStyle.Multiple),
            EntityPropertyDefault(EntityPropertyDefaultStyle.Nullable)
        ]
        public ProductOrderSupplierStatus StatusIn
        {
            get
            {
                // Both status properties load through GetProductOrderSupplierStatus, each from its
                // own ID field.
                if (_statusIn == null && !_statusInID.IsNull) _statusIn = EntityDomain.GetProductOrderSupplierStatus(_statusInID);
                return _statusIn;
            }
            set
            {
                if (_statusIn == value) return;
                // Same early return as Workflow, but with no IsClone exception, so it also applies
                // to clones.
                if (_statusIn == null && value != null && _statusInID == value.ID && !value.ID.IsNull) return;
                _statusIn = value;
                if (_statusIn != null)
                    _statusInID = _statusIn.ID;
                else
                    _statusInID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("StatusIn"));
            }
        }

        [EntityExclude()]
        public EntityID StatusInID
        {
            get
            {
                // Resyncs the ID from the cached status when one is loaded.
                if (_statusIn != null) _statusInID = _statusIn.ID;
                return _statusInID;
            }
            set
            {
                if (_statusInID == value) return;
                _statusInID = value;
                // Dropping the cached status forces a reload by the new ID on the next StatusIn
                // read.
                _statusIn = null;

                OnPropertyChanged(new PropertyChangedEventArgs("StatusIn"));
            }
        }
        [
            MapIgnore,
            EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal | EntityPropertyVisibilityStyle.Multiple),
            EntityPropertyDefault(EntityPropertyDefaultStyle.Nullable)
        ]
        public ProductOrderSupplierStatus StatusOut
        {
            get
            {
                // Lazy load for the outgoing status, mirroring StatusIn.
                if (_statusOut == null && !_statusOutID.IsNull) _statusOut = EntityDomain.GetProductOrderSupplierStatus(_statusOutID);
                return _statusOut;
            }
            set
            {
                if (_statusOut == value) return;
                // Identical early return to StatusIn: a matching stored ID with an empty cache
                // leaves everything unchanged.
                if (_statusOut == null && value != null && _statusOutID == value.ID && !value.ID.IsNull) return;
                _statusOut = value;
                if (_statusOut != null)
                    _statusOutID = _statusOut.ID;
                else
                    _statusOutID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("StatusOut"));
            }
        }

        [EntityExclude()]
        public EntityID StatusOutID
        {
            get
            {
                if (_statusOut != null) _statusOutID = _statusOut.ID;
                return _statusOutID;
            }
            set
            {
                if (_statusOutID == value) return;
                _statusOutID = value;
                // Clears the cache so StatusOut reloads by the new ID.
                _statusOut = null;

                OnPropertyChanged(new PropertyChangedEventArgs("StatusOut"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal | EntityPropertyVisibilityStyle.Multiple)]
        public int Order
        {
            get
            {
                return _order;
            }
            set
            {
                // Equal values return early, so no change notification is raised.
                if (_order == value) return;
                _order = value;
              
                OnPropertyChanged(new PropertyChangedEventArgs("Order"));
            }
        }
    }
}
