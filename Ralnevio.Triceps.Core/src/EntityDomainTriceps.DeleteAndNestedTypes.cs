/*
 * Adds query helpers to the Triceps entity domain. Each helper builds a Condition from parsed or
 * composed expressions, binds its parameters and passes it to the inherited List or Load under the
 * "Condition" key, then casts the result to the matching typed collection or entity. Two delete
 * helpers run raw SQL through GlobalDBCommand for entities that already have a database ID, then
 * clear the ID and mark the entity deleted. Nested types add a holder for login, host and database
 * name values that may be DBNull, a dated info entity with date comparers, and a comparer for
 * workflow items.
 */
using System;
using System.Collections;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Utils;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Triceps.Core.Entities.Configuration;

namespace Ralnevio.Triceps.Core.Entities
{
    public partial class EntityDomainTriceps : EntityDomainSourced
    {
        #region Entities

        #region ProductOrderSupplierSequenceCollection

        public ProductOrderSupplierSequenceCollection ListMarkedSequence(ProductOrderSupplyMarker marker)
        {

            // Both conditions keep only sequences with no ReferenceOut or whose Status.Type is 2
            // or 3. They differ only in whether Marker or InvoiceMarker is matched.
            Expression condDocMarker = Expression.Parse(
                "Marker = @marker && (ReferenceOut=null || Status.Type = 2 || Status.Type = 3)");
            Expression condInvMarker = Expression.Parse(
                "InvoiceMarker = @marker && (ReferenceOut=null || Status.Type = 2 || Status.Type = 3)");

            // A Supply marker is matched against Marker, and any other marker type against
            // InvoiceMarker. The marker's Type is read here, so a null marker throws before any
            // query runs.
            Condition condition = new Condition(marker.Type == ProductOrderSupplyMarkerType.Supply ? condDocMarker : condInvMarker);
            condition.SetParameterValue("marker", marker);

            return (ProductOrderSupplierSequenceCollection) List(typeof(ProductOrderSupplierSequence), "Condition", condition);
        }

        #endregion

        #region ProductOrderSupplyMarkerCollection

        public ProductOrderSupplyMarkerCollection ListAwailableSupplyMarkers(ProductSupplier productSupplier,
            Agent supplier, ProductOrderSupplierChangeType сhangeType)
        {
            Expression cond1 = Expression.Parse(
                "ProductSupplier = @ProductSupplier && Supplier = @Supplier && State = @State && Type = @Type");

            Condition condition = new Condition(cond1);
            condition.SetParameterValue("ProductSupplier", productSupplier);
            condition.SetParameterValue("Supplier", supplier);
            // Both parameters derive from the change type. CreateSupplyMarker gives State
            // "received" and Type Supply; ChangeSupplyMarker gives "expecting" and Supply; any
            // other value gives "received" and Invoice. Only ChangeSupplyMarker selects
            // "expecting".
            condition.SetParameterValue("State", сhangeType == ProductOrderSupplierChangeType.ChangeSupplyMarker ? "expecting" : "received");
            condition.SetParameterValue("Type", (сhangeType == ProductOrderSupplierChangeType.CreateSupplyMarker ||
                сhangeType == ProductOrderSupplierChangeType.ChangeSupplyMarker)
                ? ProductOrderSupplyMarkerType.Supply
                : ProductOrderSupplyMarkerType.Invoice);

            return (ProductOrderSupplyMarkerCollection) List(typeof(ProductOrderSupplyMarker), "Condition", condition);
        }

        #endregion

        #region DocumentRequestCollection

        public DocumentRequestCollection ListUnprocessedDocumentRequests(EntityAuditedBase entity, Site currentSite)
        {
            Expression cond1 = Expression.Parse(
                "Processed = 0 && DocumentType = @DocumentType && Document = @Document && ToSite = @Site");

            Condition condition = new Condition(cond1);
            // DocumentType is bound to the entity's runtime class name. A subclass instance
            // therefore matches only rows stored under the subclass name, and a null entity throws
            // here before the query runs.
            condition.SetParameterValue("DocumentType", entity.GetType().Name);
            condition.SetParameterValue("Document", entity);
            condition.SetParameterValue("Site", currentSite);

            return (DocumentRequestCollection)List(typeof(DocumentRequest), "Condition", condition);
        }

        #endregion

        #region ProductMeasureCollection

        public ProductMeasureCollection ListProductMeasures(Product product)
        {
            // Built from expression objects rather than parsed text. Product is compared for
            // equality with the given product, which is passed as a constant.
            Condition condition = new Condition(

                Expression.Equal(

                    Expression.Property("Product"),

                    Expression.Constant(product)

                    )

                );

            return (ProductMeasureCollection)List(typeof(ProductMeasure), "Condition", condition);
        }

        #endregion

        #region ConversationCollection

        public ConversationCollection ListConversations()
        {
            return (ConversationCollection)List(typeof(Conversation));
        }

        public ConversationCollection ListConversations(DateTime from, DateTime to)
        {
            // Both bounds are inclusive, so a conversation dated exactly at from or to is
            // returned. When from equals to, only that exact instant matches, and a from later
            // than to matches nothing.
            Condition condition = new Condition(

                Expression.And(

                    Expression.LessOrEqual(Expression.Property("ConversationDate"), Expression.Constant(to)),

                    Expression.GreaterOrEqual(Expression.Property("ConversationDate"), Expression.Constant(from))

                )

            );

            return (ConversationCollection)List(typeof(Conversation), "Condition", condition);
        }

        #endregion

        #region LargeData

        public LargeDataCollection ListLargeData(TricepsEntityBase reference, string tag)
        {
            Expression cond1 = Expression.Equal(Expression.Property("Reference"), Expression.Constant(reference));
            // ReferenceType must equal the reference's runtime class name and Tag must match
            // exactly, in addition to Reference itself. A null reference throws at GetType.
            Expression cond2 = Expression.Equal(Expression.Property("ReferenceType"), Expression.Constant(((object)reference).GetType().Name));
            Expression cond3 = Expression.Equal(Expression.Property("Tag"), Expression.Constant(tag));

            Condition condition = new Condition(Expression.And(Expression.And(cond1, cond2), cond3));

            return (LargeDataCollection)List(typeof(LargeData), "Condition", condition);
        }

        #endregion

        #region MeasureCollection

        public MeasureCollection ListMeasures()
        {
            return (MeasureCollection)List(typeof(Measure));
        }

        /// <summary>
        /// Returns a new collection that is empty for a null product. Otherwise it holds the
        /// product's DefaultMeasure first, then each ProductMeasure's Measure in query order.
        /// Nothing here skips duplicates, so a default measure that is also listed among the
        /// product measures appears twice.
        /// </summary>
        public MeasureCollection ListMeasures(Product product)
        {
            MeasureCollection measures = new MeasureCollection();

            if (product != null)
            {
                measures.Add(product.DefaultMeasure);

                foreach (ProductMeasure productMeasure in ListProductMeasures(product))
                    measures.Add(productMeasure.Measure);
            }

            return measures;
        }

        public Measure GetDefaultMeasure()
        {
            Condition condition = new Condition(

                Expression.Equal(

                    Expression.Property("IsDefault"),

                    Expression.Constant(true)

                    )

                );

            Measure measure = (Measure)Load(typeof(Measure), "Condition", condition);
            // When Load yields null because no measure is flagged IsDefault, the fallback takes
            // the first row of the unfiltered list. The method returns null only when no measure
            // exists at all.
            if (measure == null)
            {
                MeasureCollection measures = ListMeasures();
                if (measures.Count > 0) { measure = measures[0]; }
            }

            return measure;
        }

        #endregion

        #region QualificationCollection

        public Qualification GetDefaultQualification()
        {
            Condition condition = new Condition(

                Expression.Equal(

                    Expression.Property("IsDefault"),

                    Expression.Constant(true)

                    )

                );

            // Unlike GetDefaultMeasure there is no fallback, so the result may be null when no
            // qualification is flagged default.
            return (Qualification)Load(typeof(Qualification), "Condition", condition);
        }

        #endregion

        #endregion

        #region Queries

        /// <summary>
        /// Built once per type and shared by all domain instances. It compares Name with a string
        /// parameter called "Name", which must be bound before the condition is used.
        /// </summary>
        private static readonly Condition _conditionNameEquals = new Condition(

            Expression.Equal(

                Expression.Property("Name"),

                Expression.Parameter("Name", typeof(string))

                )

            );

        #endregion

        #region Query methods

        #region Delete

        public void DeleteEntitySingle(IEntity entityToDelete)
        {
            // Only an entity that already has a database ID triggers SQL. An unsaved entity skips
            // straight to being flagged deleted.
            if (EntityID.Null != entityToDelete.ID)
            {
                GlobalDBCommand command = new GlobalDBCommand(this);

                // The table name is the runtime class name. Each single quote in the Uuid text is
                // doubled so the value stays inside the quoted literal.
                command.CommandBody = "delete from [" + entityToDelete.GetType().Name + "] where uuid = '" + Convert.ToString((object)entityToDelete.Uuid).Replace("'", "''") + "'";

                command.Store();
                // Reset only after Store returns. If Store throws, ID and IsDeleted keep their old
                // values.
                entityToDelete.ID = EntityID.Null;
            }

            entityToDelete.IsDeleted = true;
        }

        public void DeleteEntityFull(IEntity entityToDelete)
        {
            if (EntityID.Null != entityToDelete.ID)
            {
                GlobalDBCommand command = new GlobalDBCommand(this);

                // Instead of a direct delete, the stored procedure sp_EntityDelete receives the
                // quoted Uuid followed by the class name. The same ID check, ID reset and deleted
                // flag apply as in DeleteEntitySingle.
                command.CommandBody = string.Format("exec sp_EntityDelete '{0}','{1}'", Convert.ToString((object)entityToDelete.Uuid).Replace("'", "''"), entityToDelete.GetType().Name);

                command.Store();
                entityToDelete.ID = EntityID.Null;
            }

            entityToDelete.IsDeleted = true;
        }

        #endregion

        #endregion

        /// <summary>
        /// Holds raw loginame, hostname and dbname values as plain objects because any of them may
        /// arrive as DBNull. The read-only string properties turn DBNull into an empty string.
        /// </summary>
        private class EntityWho : EntityBase
        {
            public EntityWho()
                : base(null)
                {}

            private Object _loginame;
            private Object _hostname;
            private Object _dbname;

            public Object loginame
            {
                get { return _loginame; }
                set { _loginame = value; }
            }
            public Object hostname 
            {
                get { return _hostname; }
                set { _hostname = value; }
            }
            public Object dbname
            {
                get { return _dbname; }
                set { _dbname = value; }
            }

            public String DatabaseLogin 
            { 
                get { return (_loginame is DBNull ? "" : Convert.ToString(_loginame)); }
               }
            public String DatabaseName
            {
                get { return (_dbname is DBNull ? "" : Convert.ToString(_dbname)); }
            }
            public String ApplicationHostName
            {
                // Double quotes are removed first, then surrounding whitespace is trimmed: a host
                // name wrapped in double quotes with a trailing space comes back bare. A plain
                // null also ends as an empty string, since Convert.ToString on a null object
                // returns one.
                get { return (_hostname is DBNull ? "" : Convert.ToString(_hostname).Replace("\"", "").Trim()); }
            }
        }

        #region EntityInfoCollection

        [Serializable]
        [EntityDefaultProperty("Name")]
        public class EntityInfo : EntityBase
        {
            public EntityInfo() : base(null) {}

            private String _entityType;
            public String EntityType
            {
                get { return _entityType; }
                set { _entityType = value; }
            }
            /// <summary>
            /// Starts at 1 January 1900, the same date named in MapNullValue. An info whose date
            /// was never set therefore sorts before any later date under the comparers below.
            /// </summary>
            private DateTime _entityDate = new DateTime(1900, 01, 01);

            [MapNullValue("01/01/1900", typeof(DateTime))]
            public DateTime EntityDate
            {
                get { return _entityDate; }
                set { _entityDate = value; }
            }

            #region EntityInfoCollection.Comparer
            /// <summary>
            /// Sorts ascending by EntityDate. Both arguments are cast directly, so a non-EntityInfo
            /// element throws InvalidCastException and a null one throws NullReferenceException.
            /// </summary>
            internal class EntityInfoComparer : IComparer
            {
                public int Compare(Object x, Object y)
                {
                    EntityInfo dx = (EntityInfo)x;
                    EntityInfo dy = (EntityInfo)y;

                    return Comparer.Default.Compare(dx.EntityDate, dy.EntityDate);
                }

            }
            #endregion

        }

        /// <summary>
        /// Orders EntityInfo objects by EntityDate ascending, with the same casting behaviour as
        /// the comparer nested in EntityInfo.
        /// </summary>
        internal class EntityInfoComparer : IComparer
        {
            public int Compare(Object x, Object y)
            {
                EntityInfo first = (EntityInfo)x;
                EntityInfo second = (EntityInfo)y;

                return Comparer.Default.Compare(first.EntityDate, second.EntityDate);
            }

        }

        #endregion

        #region ProductOrderWorkflowItemCollection

        #region ProductOrderWorkflowItemCollection.Comparer
        /// <summary>
        /// Sorts by Order, then StatusOut.Type, then StatusOut.Name. For example, two items with
        /// Order 1 and equal status types fall back to the status name, so "Approved" precedes
        /// "Closed". StatusOut must be non-null whenever the orders tie.
        /// </summary>
        internal class WorkflowItemComparer : IComparer
        {
            public int Compare(Object x, Object y)
            {
                ProductOrderWorkflowItem w1 = (ProductOrderWorkflowItem)x;
                ProductOrderWorkflowItem w2 = (ProductOrderWorkflowItem)y;

                int r = Comparer.Default.Compare(w1.Order, w2.Order);
                if (r != 0) return r;

                r = Comparer.Default.Compare(w1.StatusOut.Type, w2.StatusOut.Type);
                if (r != 0) return r;

                return Comparer.Default.Compare(w1.StatusOut.Name, w2.StatusOut.Name);
            }

        }
        #endregion

        #endregion

        #region DelegateDictionary
        /// <summary>
        /// Delegate types naming the signatures of domain queries, such as login, password changes,
        /// document moves and supply lookups.
        /// </summary>
        delegate ISiteEntity ChangeDocumentEnterpriseQuery(ISiteEntity entity, Enterprise enterprise);
        delegate EntityWorkflowBase ChangeDocumentSecurityQuery(EntityWorkflowBase entity, SecurityGroup securityGroup);
        delegate User ChangePasswordQuery(EntityID id, String oldPassword, String newPassword);
        delegate User DropPasswordQuery(EntityID id);
        delegate User LoginQuery(String username, String password);
        delegate User LogoutQuery();
        delegate ISiteEntity MoveDocumentQuery(ISiteEntity entity, Site toSite);
        delegate ProductOrderSupplierSequence ProductOrderSupplierSequenceQuery(Product product, ProductSupplier supplier);
        delegate ProductOrderSupplierSequence ProductOrderSupplierSequenceQueryBySupplyItem(SupplyItem supplyItem);
        delegate ISignedEntity SignDocumentQuery(ISignedEntity entity, User user);
        delegate Site SiteQuery();
        delegate SupplyItem SupplyItemQuery(Product product);
        delegate SupplyItem SupplyItemWarehouseQuery(Product product, Warehouse warehouse);
        #endregion

        private static Type[] _supportedTypes = null;
    }
}
