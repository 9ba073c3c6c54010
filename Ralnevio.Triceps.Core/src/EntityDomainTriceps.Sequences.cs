/*
 * Queries for order workflow records: statuses, changes, workflows and the client and supplier
 * sequences that move order items between statuses. Most methods build a filter from expression
 * nodes or a parsed string, bind any @parameters on the Condition, and pass it to the inherited
 * List method with the key "Condition", casting the result to the typed collection. Sequence
 * queries combine four tests: no outgoing reference yet (ReferenceOut null), the status type, an
 * owning order or item, and sometimes the outgoing reference's type name. One static method reads
 * a supplier's workflow in memory instead of querying. Storage is guarded against hidden entities,
 * and two properties report the database's timestamp and identity.
 */
using System;
using System.Collections;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
    public partial class EntityDomainTriceps : EntityDomainSourced
    {
        #region Class Methods

        /// <summary>
        /// Returns relations where the entity is on either the From or To side and whose IsActive
        /// equals active, so passing false yields only inactive relations, not all of them.
        /// </summary>
        public EntityRelationCollection ListRelatedEntities(IEntity entity, bool active)
        {
            // Store rejects IHiddenEntity instances, so stored relations carry non-hidden type
            // names; for a hidden instance the name is taken one step up the class hierarchy so it
            // can match them.
            string entityName;
            if (entity is IHiddenEntity)				// Then it is a subclass instance
                entityName = entity.GetType().BaseType.Name;
            else
                entityName = entity.GetType().Name;

            // Each side needs both the type-name column and the reference to match, so an entity
            // of another type that shares the same reference value is not picked up.
            Expression fromTypeExpression = Expression.Equal(Expression.Property("FromType"), Expression.Constant(entityName));
            Expression fromExpression = Expression.Equal(Expression.Property("From"), Expression.Constant(entity));
            Expression fromCondition = Expression.And(fromTypeExpression, fromExpression);

            Expression toTypeExpression = Expression.Equal(Expression.Property("ToType"), Expression.Constant(entityName));
            Expression toExpression = Expression.Equal(Expression.Property("To"), Expression.Constant(entity));
            Expression toCondition = Expression.And(toTypeExpression, toExpression);

            Expression activeFlagCondition = Expression.Equal(Expression.Property("IsActive"), Expression.Constant(active));

            // Combined as active AND (from side OR to side).
            Condition condition = new Condition(Expression.And(activeFlagCondition,Expression.Or(fromCondition, toCondition)));
            return (EntityRelationCollection)List(typeof(EntityRelation), "Condition", condition);
        }

        public ProductOrderSupplierStatusCollection ListProductOrderSupplierStatuses()
        {
            // Without a condition, List returns every status record.
            return (ProductOrderSupplierStatusCollection)List(typeof(ProductOrderSupplierStatus));
        }

        public ProductOrderSupplierStatusCollection ListProductOrderSupplierStatuses(bool isActive)
        {
            // Active is stored inverted as Obsolete: isActive true filters Obsolete == false, and
            // isActive false returns only obsolete statuses.
            Expression activeFlagCondition = Expression.Equal(Expression.Property("Obsolete"), Expression.Constant(!isActive));
            Condition condition = new Condition(activeFlagCondition);
            return (ProductOrderSupplierStatusCollection)List(typeof(ProductOrderSupplierStatus), "Condition", condition);
        }

        public ProductOrderSupplierStatusCollection ListProductOrderSupplierStatuses(ProductOrderStatusType type)
        {
            Expression typeCondition = Expression.Equal(Expression.Property("Type"), Expression.Constant(type));
            Condition condition = new Condition(typeCondition);
            return (ProductOrderSupplierStatusCollection)List(typeof(ProductOrderSupplierStatus), "Condition", condition);
        }

        public ProductOrderSupplierChangeCollection ListProductOrderSupplierChanges()
        {
            return (ProductOrderSupplierChangeCollection)List(typeof(ProductOrderSupplierChange));
        }

        public ProductOrderWorkflowCollection ListProductWorkflows()
        {
            return (ProductOrderWorkflowCollection)List(typeof(ProductOrderWorkflow));
        }

        /// <summary>
        /// Returns the first Success-type status in whatever order List yields them, or null when
        /// there are none or List returns null.
        /// </summary>
        public ProductOrderSupplierStatus GetFirstSuccessStatus()
        {
            // The parsed @statusType placeholder is bound by name two lines below; the names must
            // match.
            Expression typeCondition = Expression.Parse("Type=@statusType");
            Condition condition = new Condition(typeCondition);
            condition.SetParameterValue("statusType", ProductOrderStatusType.Success);
            ProductOrderSupplierStatusCollection statuses = (ProductOrderSupplierStatusCollection)List(typeof(ProductOrderSupplierStatus), "Condition", condition);
            return (statuses == null || statuses.Count <= 0) ? null : statuses[0];
        }

        /// <summary>
        /// Builds the distinct outgoing statuses reachable from statusIn in the supplier's
        /// workflow, without touching the database. A supplier with no workflow gives an empty
        /// collection; a null supplier throws NullReferenceException.
        /// </summary>
        public static ProductOrderSupplierStatusCollection ListProductOrderSupplierStatusItems(ProductSupplier supplier, ProductOrderSupplierStatus statusIn)
        {
            ProductOrderSupplierStatusCollection coll = new ProductOrderSupplierStatusCollection();

            if (supplier.Workflow != null)
            {
                // Only workflow items whose incoming status equals statusIn are collected.
                ArrayList workflowitems = new ArrayList();
                foreach (ProductOrderWorkflowItem item in supplier.Workflow.Items)
                    if (item.StatusIn == statusIn)
                        workflowitems.Add(item);

                // Sorting before removing duplicates fixes the order of the result: each outgoing
                // status appears where its first item falls in the comparer's order, and later
                // items leading to the same status are skipped.
                workflowitems.Sort(new WorkflowItemComparer());

                foreach (ProductOrderWorkflowItem item in workflowitems)
                    if (!coll.Contains(item.StatusOut))
                        coll.Add(item.StatusOut);

            }

            return coll;
        }

        /// <summary>
        /// Client sequences that reached a Success status and point forward to the given change
        /// item; the reference is paired with its type name "ProductOrderClientChangeItem".
        /// </summary>
        public ProductOrderClientSequenceCollection ListSuccessPOCSequence(ProductOrderClientChangeItem item)
        {
            Expression referenceTypeExpression = Expression.Equal(Expression.Property("ReferenceOutType"), Expression.Constant("ProductOrderClientChangeItem"));
            Expression referenceExpression = Expression.Equal(Expression.Property("ReferenceOut"),Expression.Constant(item));
            Expression successStatusCondition = Expression.Parse("Status.Type=@statusType");
            Condition condition = new Condition(Expression.And(successStatusCondition, Expression.And(referenceExpression, referenceTypeExpression)));
            condition.SetParameterValue("statusType", ProductOrderStatusType.Success);
            return (ProductOrderClientSequenceCollection)List(typeof(ProductOrderClientSequence), "Condition", condition);
        }

        public ProductOrderSupplierSequenceCollection ListAwaitingSupplyPOSSequence(ProductOrderSupplierChangeItem item)
        {
            // Supplier sequences that came in from the given change item and have not yet been
            // given an outgoing reference.
            Expression restriction = Expression.Parse("ReferenceIn = @item && ReferenceInType = \"ProductOrderSupplierChangeItem\" && ReferenceOut=null");

            Condition condition = new Condition(restriction);
            condition.SetParameterValue("item", item);

            return (ProductOrderSupplierSequenceCollection)List(typeof(ProductOrderSupplierSequence), "Condition", condition);
        }

        /// <summary>
        /// Supplier sequences of a single order item that are in a Success status, whatever their
        /// outgoing reference.
        /// </summary>
        public ProductOrderSupplierSequenceCollection ListSuccessPOSSequence(ProductOrderItem item)
        {
            Expression referenceExpression = Expression.Equal(Expression.Property("ProductOrderItem"), Expression.Constant(item));
            Expression successStatusCondition = Expression.Parse("Status.Type=@statusType");
            Condition condition = new Condition(Expression.And(successStatusCondition, referenceExpression));
            condition.SetParameterValue("statusType", ProductOrderStatusType.Success);
            return (ProductOrderSupplierSequenceCollection)List(typeof(ProductOrderSupplierSequence), "Condition", condition);
        }


        /// <summary>
        /// Two-stage filter. The query selects Success sequences of the order whose outgoing
        /// reference is a SupplyItem or a TransportItem. The loop then keeps a supply-item sequence
        /// only when its Supply state is "executed", and a transport-item sequence only when its
        /// Transport state is "received".
        /// </summary>
        public ProductOrderSupplierSequenceCollection ListSuccessPOSSequence (ProductOrder pOrder)
        {
            Expression restriction = Expression.Parse ("ProductOrderItem.ProductOrder = @ProductOrder && Status.Type=@statusType && (ReferenceOutType=\"SupplyItem\" || ReferenceOutType=\"TransportItem\" )");

            Condition condition = new Condition(restriction);
            condition.SetParameterValue("ProductOrder", pOrder);
            condition.SetParameterValue("statusType", ProductOrderStatusType.Success);

            ProductOrderSupplierSequenceCollection plist = (ProductOrderSupplierSequenceCollection)List(typeof(ProductOrderSupplierSequence), "Condition", condition), filtred;

            filtred = new ProductOrderSupplierSequenceCollection();

            // plist is enumerated directly, so a null result from List would throw here; an empty
            // one yields an empty filtred collection.
            foreach(ProductOrderSupplierSequence item in plist)
            {
                if (item.ReferenceOut is SupplyItem)
                {
                    // The state comparison is ordinal and case-sensitive, so "Executed" would not
                    // match.
                    if (((SupplyItem)item.ReferenceOut).Supply.State == "executed")
                        filtred.Add (item);
                }

                if (item.ReferenceOut is TransportItem)
                {
                    if (((TransportItem)item.ReferenceOut).Transport.State == "received")
                        filtred.Add (item);
                }
            }
           
            
            return filtred;
        }

        /// <summary>
        /// Sequences with this exact status for this supplier. For Start and Intermediate statuses
        /// only those still waiting (no outgoing reference) are returned; for any other status type
        /// every sequence with that status is returned.
        /// </summary>
        public ProductOrderSupplierSequenceCollection ListActualPOSSequence(ProductOrderSupplierStatus productOrderSupplierStatus, ProductSupplier productSupplier)
        {
            Condition condition = null;
            Expression restriction = Expression.And(Expression.Equal(Expression.Property("Status"), Expression.Constant(productOrderSupplierStatus))
                                                    , Expression.Equal(Expression.Property("Supplier"), Expression.Constant(productSupplier)));

            // Example: an Intermediate status adds ReferenceOut == null, while a Success status
            // leaves the restriction as is.
            if (productOrderSupplierStatus.Type == ProductOrderStatusType.Start || productOrderSupplierStatus.Type == ProductOrderStatusType.Intermediate)
            {
                Expression referenceNull = Expression.Equal(Expression.Property("ReferenceOut"), Expression.Constant(null));
                condition = new Condition(Expression.And(restriction, referenceNull));
            }
            else
                condition = new Condition(restriction);

            return (ProductOrderSupplierSequenceCollection)List(typeof(ProductOrderSupplierSequence), "Condition", condition);
        }

        /// <summary>
        /// Same rule as the supplier overload, but filters on the order item's contract type
        /// through the property path ProductOrderItem.ContractType.
        /// </summary>
        public ProductOrderSupplierSequenceCollection ListActualPOSSequence(ProductOrderSupplierStatus productOrderSupplierStatus, ContractType contractType)
        {
            Condition condition = null;
            Expression restriction = Expression.And(Expression.Equal(Expression.Property("Status"), Expression.Constant(productOrderSupplierStatus))
                                                    , Expression.Equal(Expression.Property("ProductOrderItem.ContractType"), Expression.Constant(contractType)));

            if (productOrderSupplierStatus.Type == ProductOrderStatusType.Start || productOrderSupplierStatus.Type == ProductOrderStatusType.Intermediate)
            {
                Expression referenceNull = Expression.Equal(Expression.Property("ReferenceOut"), Expression.Constant(null));
                condition = new Condition(Expression.And(restriction, referenceNull));
            }
            else
                condition = new Condition(restriction);

            return (ProductOrderSupplierSequenceCollection)List(typeof(ProductOrderSupplierSequence), "Condition", condition);
        }


        /// <summary>
        /// Filters only on Supplier; no ReferenceOut or status test is applied, so every sequence
        /// of the supplier is returned.
        /// </summary>
        public ProductOrderSupplierSequenceCollection ListOpenPOSSequence(ProductSupplier productSupplier)
        {
            Expression restriction = Expression.Equal(Expression.Property("Supplier"), Expression.Constant(productSupplier));

            Condition condition = new Condition(restriction);

            return (ProductOrderSupplierSequenceCollection)List(typeof(ProductOrderSupplierSequence), "Condition", condition);
        }

        /// <summary>
        /// Sequences for the product that have no outgoing reference; the variable name aside, the
        /// test is on Product.
        /// </summary>
        public ProductOrderSupplierSequenceCollection ListOpenPOSSequence(Product product)
        {
            Expression supplierExpression = Expression.Equal(Expression.Property("Product"), Expression.Constant(product));

            Expression referenceNull = Expression.Equal(Expression.Property("ReferenceOut"), Expression.Constant(null));
            Condition condition = new Condition(Expression.And(supplierExpression, referenceNull));

            return (ProductOrderSupplierSequenceCollection)List(typeof(ProductOrderSupplierSequence), "Condition", condition);
        }


        /// <summary>
        /// Sequences of the order item that are either still without an outgoing reference or in a
        /// Success status.
        /// </summary>
        public ProductOrderSupplierSequenceCollection ListOpenPOSSequence(ProductOrderItem item)
        {
            Expression referenceExpression = Expression.Equal(Expression.Property("ProductOrderItem"), Expression.Constant(item));
            Expression referenceNull = Expression.Equal(Expression.Property("ReferenceOut"), Expression.Constant(null));
            Expression successStatusCondition = Expression.Parse("Status.Type=@statusType");
            Condition condition = new Condition(Expression.And(referenceExpression, Expression.Or(referenceNull, successStatusCondition)));
            condition.SetParameterValue("statusType", ProductOrderStatusType.Success);
            return (ProductOrderSupplierSequenceCollection)List(typeof(ProductOrderSupplierSequence), "Condition", condition);
        }

        /// <summary>
        /// Sequences of any item of the order that are open, failed, or successful without going on
        /// to a supplier change item. Example: a Success sequence whose ReferenceOutType is
        /// "SupplyItem" is included, while one whose type is "ProductOrderSupplierChangeItem" is
        /// excluded unless its ReferenceOut is null.
        /// </summary>
        public ProductOrderSupplierSequenceCollection ListOpenPOSSequence(ProductOrder pOrder)
        {
            // The outer parentheses keep the order restriction applied to every alternative.
            Expression restriction = Expression.Parse("ProductOrderItem.ProductOrder = @ProductOrder && (ReferenceOut==null || (Status.Type=@SuccessType && ReferenceOutType != @RestrictedOutType ) || Status.Type=@FailureType)");

            Condition condition = new Condition(restriction);
            condition.SetParameterValue("ProductOrder", pOrder);
            condition.SetParameterValue("SuccessType", ProductOrderStatusType.Success);
            condition.SetParameterValue("FailureType", ProductOrderStatusType.Failure);
            condition.SetParameterValue("RestrictedOutType", "ProductOrderSupplierChangeItem");

            return (ProductOrderSupplierSequenceCollection)List(typeof(ProductOrderSupplierSequence), "Condition", condition);
        }

        /// <summary>
        /// Sequences of any item of the order that sit in a Start-type status.
        /// </summary>
        public ProductOrderSupplierSequenceCollection ListStartPOSSequence(ProductOrder pOrder)
        {
            Expression restriction = Expression.Parse("ProductOrderItem.ProductOrder = @ProductOrder && (Status.Type=@StartType)");

            Condition condition = new Condition(restriction);
            condition.SetParameterValue("ProductOrder", pOrder);
            condition.SetParameterValue("StartType", ProductOrderStatusType.Start);

            return (ProductOrderSupplierSequenceCollection)List(typeof(ProductOrderSupplierSequence), "Condition", condition);
        }

        /// <summary>
        /// Intermediate sequences without an outgoing reference, across all orders and products.
        /// </summary>
        public ProductOrderSupplierSequenceCollection ListAllActiveIntermediatePOSSequence()
        {
            Expression typeExpression = Expression.Parse("Status.Type == @IntermediateType");
            Expression referenceExpression = Expression.Equal(Expression.Property("ReferenceOut"), Expression.Constant(null));

            Expression restriction = Expression.And(typeExpression, referenceExpression);

            Condition condition = new Condition(restriction);
            condition.SetParameterValue("IntermediateType", ProductOrderStatusType.Intermediate);

            return (ProductOrderSupplierSequenceCollection)List(typeof(ProductOrderSupplierSequence), "Condition", condition);
        }

        /// <summary>
        /// Same as the parameterless overload limited to one product; the parsed part and the built
        /// ReferenceOut test are combined before the two parameters are bound on the condition.
        /// </summary>
        public ProductOrderSupplierSequenceCollection ListAllActiveIntermediatePOSSequence(Product product)
        {
            Expression typeExpression = Expression.Parse("Status.Type == @IntermediateType && Product == @Product ");
            Expression referenceExpression = Expression.Equal(Expression.Property("ReferenceOut"), Expression.Constant(null));

            Expression restriction = Expression.And(typeExpression, referenceExpression);

            Condition condition = new Condition(restriction);
            condition.SetParameterValue("IntermediateType", ProductOrderStatusType.Intermediate);
            condition.SetParameterValue("Product", product);
            return (ProductOrderSupplierSequenceCollection)List(typeof(ProductOrderSupplierSequence), "Condition", condition);
        }

        /// <summary>
        /// Supplier sequences whose outgoing reference is the given supply item, with the reference
        /// type pinned to "SupplyItem" so only that kind of reference can match.
        /// </summary>
        public ProductOrderSupplierSequenceCollection ListReferencedWithSupplyItemsPOSSequence(SupplyItem supplyItem)
        {
            Expression typeExpression = Expression.Parse("ReferenceOut==@ReferenceOut  && ReferenceOutType == @RestrictedOutType");

            Condition condition = new Condition(typeExpression);
            condition.SetParameterValue("ReferenceOut", supplyItem);
            condition.SetParameterValue("RestrictedOutType", "SupplyItem");

            return (ProductOrderSupplierSequenceCollection)List(typeof(ProductOrderSupplierSequence), "Condition", condition);
        }


        /// <summary>
        /// Client counterpart of the order-item overload for supplier sequences: open ones or those
        /// in a Success status.
        /// </summary>
        public ProductOrderClientSequenceCollection ListOpenPOCSequence(ProductOrderItem item)
        {
            Expression referenceExpression = Expression.Equal(Expression.Property("ProductOrderItem"), Expression.Constant(item));
            Expression referenceNull = Expression.Equal(Expression.Property("ReferenceOut"), Expression.Constant(null));
            Expression successStatusCondition = Expression.Parse("Status.Type=@statusType");
            Condition condition = new Condition(Expression.And(referenceExpression, Expression.Or(referenceNull, successStatusCondition)));
            condition.SetParameterValue("statusType", ProductOrderStatusType.Success);
            return (ProductOrderClientSequenceCollection)List(typeof(ProductOrderClientSequence), "Condition", condition);
        }

        /// <summary>
        /// Client sequences of the order that are open, successful or failed; unlike the supplier
        /// version, successful ones are not excluded by their outgoing reference type.
        /// </summary>
        public ProductOrderClientSequenceCollection ListOpenPOCSequence(ProductOrder pOrder)
        {
            Expression restriction = Expression.Parse("ProductOrderItem.ProductOrder = @ProductOrder && (ReferenceOut==null || Status.Type=@SuccessType|| Status.Type=@FailureType)");

            Condition condition = new Condition(restriction);
            condition.SetParameterValue("ProductOrder", pOrder);
            condition.SetParameterValue("SuccessType", ProductOrderStatusType.Success);
            condition.SetParameterValue("FailureType", ProductOrderStatusType.Failure);

            return (ProductOrderClientSequenceCollection)List(typeof(ProductOrderClientSequence), "Condition", condition);
        }


        /// <summary>
        /// Client sequences of any item of the order that sit in a Start-type status.
        /// </summary>
        public ProductOrderClientSequenceCollection ListStartPOCSequence(ProductOrder pOrder)
        {
            Expression restriction = Expression.Parse("ProductOrderItem.ProductOrder = @ProductOrder && (Status.Type=@StartType)");

            Condition condition = new Condition(restriction);
            condition.SetParameterValue("ProductOrder", pOrder);
            condition.SetParameterValue("StartType", ProductOrderStatusType.Start);

            return (ProductOrderClientSequenceCollection)List(typeof(ProductOrderClientSequence), "Condition", condition);
        }

        /// <summary>
        /// Hidden entities are rejected with InvalidOperationException before anything reaches the
        /// base store; otherwise the base result is returned unchanged.
        /// </summary>
        public override EntityID Store(IEntity entity)
        {
            if (entity is IHiddenEntity)
                throw new InvalidOperationException("Hidden Entity can not be stored");

            EntityID id = base.Store(entity);

            return id;
        }

        /// <summary>
        /// Replication goes through the source registered for the entity's runtime type. A null
        /// entity throws ArgumentNullException; a source that is not a TricepsEntitySource makes
        /// the explicit cast throw InvalidCastException.
        /// </summary>
        public void StoreReplication(EntityBase entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");

            TricepsEntitySource source = (TricepsEntitySource)GetSource(entity.GetType());
            source.StoreReplication(entity);
        }
        #endregion Class Methods

        #region Properties
        /// <summary>
        /// Get the current database version. The database timestamp will be inserted into database tables at every insert or update.
        /// </summary>
        public long DatabaseVersion
        {
            get
            {
                long DBTSversion;

                // @@DBTS is SQL Server's current rowversion value, which is binary; casting it to
                // bigint in SQL makes ExecuteScalar return a value that unboxes to long, which a
                // raw binary value would not.
                DBTSversion = (long)_database.ExecuteScalar("SELECT cast(@@DBTS as bigint)");

                return DBTSversion;
            }
        }

        public string Name
        {
            get
            {
                // Formats as database@host; for example, database "Sales" on host "db01" gives
                // "Sales@db01".
                return string.Format("{0}@{1}", _database.DatabaseConnectionInfo.DatabaseName, _database.DatabaseConnectionInfo.HostName);
            }
        }
        #endregion Properties

        /// <summary>
        /// Loads by numeric id and casts; a null from Load stays null, and an entity not derived
        /// from TricepsEntityBase throws InvalidCastException.
        /// </summary>
        public TricepsEntityBase GetEntity(Type type, EntityID id)
        {
            return (TricepsEntityBase)Load(type, id);
        }

        /// <summary>
        /// Same as the EntityID overload, but looks the entity up by its Guid.
        /// </summary>
        public TricepsEntityBase GetEntity(Type type, Guid uuid)
        {
            return (TricepsEntityBase)Load(type, uuid);
        }
       
    }
}
