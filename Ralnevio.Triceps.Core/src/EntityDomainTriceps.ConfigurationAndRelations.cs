/*
 * Builds filtered lookups for the domain's entities: each turns its arguments into equality
 * comparisons on named properties, joins them with Expression.And, wraps them in a Condition and
 * passes that to the inherited List or Load with the entity type, then casts the result to the
 * matching typed collection or entity. Lookups on references that can point at several entity
 * types first work out the stored type name, using the direct base class for any IHiddenEntity. A
 * smaller group calls _database directly to load a parameter record, run a per-type stored
 * procedure and merge two entities after journaling the merge.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Jacar.Data;
using Ralnevio.Triceps.Core;
using Ralnevio.Triceps.Core.Entities.Configuration;

namespace Ralnevio.Triceps.Core.Entities
{
    public partial class EntityDomainTriceps : EntityDomainSourced
    {
        /// <summary>
        /// Returns the SiteNumber rows whose Site property equals the given site; the comparison is
        /// passed to List as the single argument of its "Condition" variant, a pattern the other
        /// filtered lookups below repeat.
        /// </summary>
        public SiteNumberCollection ListSiteNumbers(Site site)
        {
            Condition condition = new Condition(Expression.Equal(Expression.Property("Site"), Expression.Constant(site)));
            return (SiteNumberCollection)List(typeof(SiteNumber), "Condition", new Object[] { condition });
        }

        /// <summary>
        /// Two overloads over SupplyItem: this one filters by owning supply, the next by product,
        /// so the same collection type can be reached from either side.
        /// </summary>
        public SupplyItemCollection ListSupplyItems(Supply supply)
        {
            Condition condition = new Condition(Expression.Equal(Expression.Property("Supply"), Expression.Constant(supply)));
            return (SupplyItemCollection)List(typeof(SupplyItem), "Condition", new Object[] { condition });
        }
        public SupplyItemCollection ListSupplyItems(Product product)
        {
            Condition condition = new Condition(Expression.Equal(Expression.Property("Product"), Expression.Constant(product)));
            return (SupplyItemCollection)List(typeof(SupplyItem), "Condition", new Object[] { condition });
        }

        public TransportItemCollection ListTransportItems(Transport transport)
        {
            Condition condition = new Condition(Expression.Equal(Expression.Property("Transport"), Expression.Constant(transport)));
            return (TransportItemCollection)List(typeof(TransportItem), "Condition", new Object[] { condition });
        }

        /// <summary>
        /// Matches AccountName exactly and returns a collection rather than one user, so the caller
        /// decides what to do on zero or several matches.
        /// </summary>
        public UserCollection ListUserByAccount(String accountName)
        {
            Condition condition = new Condition(Expression.Equal(Expression.Property("AccountName"), Expression.Constant(accountName)));
            return (UserCollection)List(typeof(User), "Condition", new Object[] { condition });
        }

        /// <summary>
        /// Unfiltered: List with only the type loads every User row.
        /// </summary>
        public UserCollection ListUsers()
        {
            return (UserCollection)List(typeof(User));
        }

        public WebSiteUserCollection ListWebSiteUsers()
        {
            return (WebSiteUserCollection)List(typeof(WebSiteUser));
        }

        /// <summary>
        /// Combines the product match with a dotted property path that reaches into each item's
        /// WarehouseReserve, so only items whose reserve State equals the literal "open" are
        /// returned.
        /// </summary>
        public WarehouseReserveItemCollection ListActiveWarehouseReserveItems(Product product)
        {
            Expression e1 = Expression.Equal(Expression.Property("Product"), Expression.Constant(product));
            Expression e2 = Expression.Equal(Expression.Property("WarehouseReserve.State"), Expression.Constant("open"));
            Condition condition = new Condition(Expression.And(e2, e1));
            return (WarehouseReserveItemCollection)List(typeof(WarehouseReserveItem), "Condition", new Object[] { condition });
        }

        public SecurityGroupCollection ListSecurityGroups()
        {
            return (SecurityGroupCollection)List(typeof(SecurityGroup));
        }

        public ContractTypeCollection ListContractTypes()
        {
            return (ContractTypeCollection)List(typeof(ContractType));
        }

        /// <summary>
        /// Unlike ListContractTypes, this filters to rows whose Active flag is true.
        /// </summary>
        public ContractTypeCollection ListActiveContractTypes()
        {
            Condition condition = new Condition(Expression.Equal(Expression.Property("Active"), Expression.Constant(true)));
            return (ContractTypeCollection)List(typeof(ContractType), "Condition", new Object[] { condition });
        }

        public ConfigurationParameterCollection ListConfigurationRoleParameters(ConfigurationRole configurationRole)
        {
            Condition condition = new Condition(Expression.Equal(Expression.Property("ConfigurationRole"), Expression.Constant(configurationRole)));
            return (ConfigurationParameterCollection)List(typeof(ConfigurationParameter), "Condition", new Object[] { condition });
        }

        public ConfigurationParameterValueCollection ListConfigurationParameterValues(ConfigurationParameter parameter)
        {
            Condition condition = new Condition(Expression.Equal(Expression.Property("ConfigurationParameter"), Expression.Constant(parameter)));
            return (ConfigurationParameterValueCollection)List(typeof(ConfigurationParameterValue), "Condition", new Object[] { condition });
        }

        /// <summary>
        /// Filters values through the parameter's role via the path
        /// "ConfigurationParameter.ConfigurationRole" and also by Site, so only values stored for
        /// that site and role come back.
        /// </summary>
        public ConfigurationParameterValueCollection ListConfigurationRoleParameterValues(ConfigurationRole role, Site site)
        {
            ExpressionEqual e1 = Expression.Equal(Expression.Property("ConfigurationParameter.ConfigurationRole"), Expression.Constant(role));
            ExpressionEqual e2 = Expression.Equal(Expression.Property("Site"), Expression.Constant(site));
            Condition condition = new Condition(Expression.And(e1, e2));
            return (ConfigurationParameterValueCollection)this.List(typeof(ConfigurationParameterValue), "Condition", new Object[] { condition });
        }

        /// <summary>
        /// Both operands of the And compare User with the same user, so the result is the same as a
        /// single User equality.
        /// </summary>
        public UserConfigurationRoleCollection ListUserConfigurationRoles(User user)
        {
            ExpressionEqual e1 = Expression.Equal(Expression.Property("User"), Expression.Constant(user));
            ExpressionEqual e2 = Expression.Equal(Expression.Property("User"), Expression.Constant(user));

            Condition condition = new Condition(Expression.And(e1,e2));
            return (UserConfigurationRoleCollection)this.List(typeof(UserConfigurationRole), "Condition", new Object[] { condition });
        }

        /// <summary>
        /// As in the user overload, both operands compare ConfigurationRole with the same role, so
        /// the filter is one role equality.
        /// </summary>
        public UserConfigurationRoleCollection ListUserConfigurationRoles(ConfigurationRole role)
        {
            ExpressionEqual e1 = Expression.Equal(Expression.Property("ConfigurationRole"), Expression.Constant(role));
            ExpressionEqual e2 = Expression.Equal(Expression.Property("ConfigurationRole"), Expression.Constant(role));

            Condition condition = new Condition(Expression.And(e1, e2));
            return (UserConfigurationRoleCollection)this.List(typeof(UserConfigurationRole), "Condition", new Object[] { condition });
        }

        /// <summary>
        /// Matches binds on source and type only, returning every external id bound under that
        /// pair.
        /// </summary>
        public ExternalObjectBindCollection ListExternalObjectBinds(String externalSource, String externalType)
        {
            Condition condition = new Condition(Expression.And(
                Expression.Equal(Expression.Property("ExternalSource"), Expression.Constant(externalSource)),
                Expression.Equal(Expression.Property("ExternalType"), Expression.Constant(externalType))));
            
            return (ExternalObjectBindCollection)List(typeof(ExternalObjectBind), "Condition", new Object[] { condition });
        }

        /// <summary>
        /// Narrows the two-key lookup with ExternalId as well; the And is nested as (source AND
        /// type) AND id.
        /// </summary>
        public ExternalObjectBindCollection ListExternalObjectBinds(String externalSource, String externalType, String externalId)
        {
            Condition condition = new Condition(Expression.And(
                Expression.And(
                    Expression.Equal(Expression.Property("ExternalSource"), Expression.Constant(externalSource)),
                    Expression.Equal(Expression.Property("ExternalType"), Expression.Constant(externalType))),
                Expression.Equal(Expression.Property("ExternalId"), Expression.Constant(externalId))));
            
            return (ExternalObjectBindCollection)List(typeof(ExternalObjectBind), "Condition", new Object[] { condition });
        }
        
        /// <summary>
        /// Bypasses the Condition-based List and has _database load the record through the name
        /// "sp_Database_Parameter".
        /// </summary>
        public DatabaseParameter GetDatabaseParameter()
        {
            return (DatabaseParameter)_database.Load(typeof(DatabaseParameter), "sp_Database_Parameter");
        }

        /// <summary>
        /// Builds the procedure name from the entity's runtime class name and the operation, e.g. a
        /// Transport with operation "Close" gives "exec sp_Transport_Close {0}"; the doubled braces
        /// survive String.Format as a literal {0}, which _database.Load then fills with entity.ID.
        /// </summary>
        public void Execute(EntityWorkflowBase entity, String operation)
        {
            if (entity == null) throw new ArgumentNullException("entity");
            // The operation is spliced into SQL text, so it must pass the character check before
            // the command string is built.
            if (!IsSafeSqlIdentifier(operation)) throw new ArgumentException("Invalid operation name.", "operation");
            _database.Load(entity, String.Format("exec sp_{0}_{1} {{0}}", entity.GetType().Name, operation), entity.ID);

        }

        /// <summary>
        /// Allows only letters, digits and underscores, checked one character at a time: "Close_1"
        /// passes, while "Close;x" fails at the semicolon. Char.IsLetterOrDigit also accepts
        /// non-ASCII letters.
        /// </summary>
        private static Boolean IsSafeSqlIdentifier(String value)
        {
            // Null or empty input returns true here, before the loop is reached.
            if (String.IsNullOrEmpty(value)) return true;
            foreach (Char c in value)
            {
                if (!Char.IsLetterOrDigit(c) && c != '_') return false;
            }
            return true;
        }

        /// <summary>
        /// Merges entitySecondary into entityMain: it checks that both have the same runtime type,
        /// writes a journal entry for TricepsEntityBase entities, then runs the merge procedure.
        /// </summary>
        public void MergeEntities(EntityBase entityMain, EntityBase entitySecondary)
        {
            // A type mismatch throws before anything is journaled or executed.
            if (entityMain.GetType() != entitySecondary.GetType())
            {
                throw new ArgumentNullException("entitySecondary");
            }
            else
            {
                if (entityMain is TricepsEntityBase)
                {
                    // The journal entry is created and stored before sp_EntityMerge runs, so a
                    // failing merge still leaves its journal record.
                    JournalItem jounalItem = (JournalItem)Create(typeof(JournalItem));
                    // DateTime.Now records local server time, not UTC.
                    jounalItem.DateTime = DateTime.Now;
                    jounalItem.Entity = (TricepsEntityBase)entityMain;
                    jounalItem.EntityType = entityMain.GetType().Name;
                    jounalItem.Site = CurrentSite();
                    jounalItem.User = CurrentUser;
                    // Action holds the procedure name and a label joined by a pipe.
                    jounalItem.Action = "sp_EntityMerge|Merge";
                    jounalItem.Store();
                }

                // Passes main ID, secondary ID and the type name, the last inside single quotes as
                // a SQL string literal.
                _database.ExecuteNonQuery("exec sp_EntityMerge {0}, {1}, '{2}'", entityMain.ID, entitySecondary.ID, entityMain.GetType().Name);
            }
        }

        /// <summary>
        /// Uses Load instead of List, so one warehouse is returned for the site, type and Default =
        /// true match.
        /// </summary>
        public Warehouse GetDefaultWarehouse(Site site, WarehouseType warehouseType)
        {
            Condition condition = new Condition(Expression.And(Expression.And(
                                    Expression.Equal(Expression.Property("Site"), Expression.Constant(site)),
                                    Expression.Equal(Expression.Property("Default"), Expression.Constant(true))),
                                    Expression.Equal(Expression.Property("WarehouseType"), Expression.Constant(warehouseType))));

            return (Warehouse)Load(typeof(Warehouse), "Condition", new Object[] { condition });
        }

        /// <summary>
        /// Resolves a reference from a type name by scanning Sources in order and loading from the
        /// first source whose Type.Name matches; only the short class name is compared, not the
        /// namespace.
        /// </summary>
        public TricepsEntityBase GetReference(String type, EntityID id)
        {
            foreach (IEntitySource src in Sources)
            {
                if (src.Type.Name == type) return (TricepsEntityBase)Load(src.Type, id);
            }
            // No source matched, so an unknown type name ends in ArgumentException instead of
            // returning null.
            throw new ArgumentException(LS.UnknownReferenceType(type));
        }

        /// <summary>
        /// Same scan as the EntityID overload, but loads by Guid.
        /// </summary>
        public TricepsEntityBase GetReference(String type, Guid uuid)
        {
            foreach (IEntitySource src in Sources)
            {
                if (src.Type.Name == type) return (TricepsEntityBase)Load(src.Type, uuid);
            }
            throw new ArgumentException(LS.UnknownReferenceType(type));
        }

        /// <summary>
        /// Shortcut for the from/to overload with defaultOnly set to true.
        /// </summary>
        public RelationProtoTypeCollection GetDefaultRelations(TricepsEntityBase from, TricepsEntityBase to)
        {
            return GetAllowedRelations(from, to, true);
        }

        /// <summary>
        /// Lists active prototypes starting from the entity's type, whatever their ToType.
        /// </summary>
        public RelationProtoTypeCollection GetAllowedRelations(TricepsEntityBase from, Boolean defaultOnly)
        {
            // For an IHiddenEntity the direct base class name is used, so a hidden subclass of X
            // is matched as X.
            String fromType = (from is IHiddenEntity)? from.GetType().BaseType.Name: from.GetType().Name;
            
            Expression e1 = Expression.Equal(Expression.Property("FromType"), Expression.Constant(fromType));
            Expression e3 = Expression.Equal(Expression.Property("IsActive"), Expression.Constant(true));
            Expression condition = Expression.And(e1, e3);

            // When defaultOnly is set, IsDefault = true is added by wrapping the existing
            // condition in another And.
            if (defaultOnly)
            {
                Expression eDef = Expression.Equal(Expression.Property("IsDefault"), Expression.Constant(true));
                condition = Expression.And(condition, eDef);
            }

            return (RelationProtoTypeCollection)List(typeof(RelationProtoType), "Condition", new Object[] { new Condition(condition) });
        }

        public RelationProtoTypeCollection GetAllowedRelations(TricepsEntityBase from, TricepsEntityBase to, Boolean defaultOnly)
        {
            // Entities from different domains get an empty collection without querying.
            if (from.EntityDomain != to.EntityDomain) return new RelationProtoTypeCollection();
            String fromType = (from is IHiddenEntity) ? from.GetType().BaseType.Name : from.GetType().Name;
            String toType = (to is IHiddenEntity) ? to.GetType().BaseType.Name : to.GetType().Name;
            Expression e1 = Expression.Equal(Expression.Property("FromType"), Expression.Constant(fromType));
            Expression e2 = Expression.Equal(Expression.Property("ToType"), Expression.Constant(toType));
            Expression e3 = Expression.Equal(Expression.Property("IsActive"), Expression.Constant(true));
            // The condition grows as ((FromType AND ToType) AND IsActive), plus IsDefault below
            // when requested.
            Expression condition = Expression.And(Expression.And(e1, e2), e3);

            if (defaultOnly)
            {
                Expression eDef = Expression.Equal(Expression.Property("IsDefault"), Expression.Constant(true));
                condition = Expression.And(condition, eDef);
            }

            return (RelationProtoTypeCollection)List(typeof(RelationProtoType), "Condition", new Object[] { new Condition(condition) });
         }

        /// <summary>
        /// Notes are matched on both ReferenceType and Reference, since a note's reference can
        /// point at more than one entity type.
        /// </summary>
        public NoteCollection ListNotesForDocument(EntityWorkflowBase document)
        {

            String type = (document is IHiddenEntity) ? document.GetType().BaseType.Name : document.GetType().Name;
            Expression e1 = Expression.Equal(Expression.Property("ReferenceType"), Expression.Constant(type));
            Expression e2 = Expression.Equal(Expression.Property("Reference"), Expression.Constant(document));
            Expression e3 = Expression.And(e1, e2);
           
            return (NoteCollection)List(typeof(Note), "Condition", new Object[] { new Condition(e3) });
        }

        /// <summary>
        /// Same two-part match as the notes lookup, applied to Picture for any audited entity.
        /// </summary>
        public PictureCollection ListPictures(EntityAuditedBase entity)
        {

            String type = (entity is IHiddenEntity) ? entity.GetType().BaseType.Name : entity.GetType().Name;
            Expression e1 = Expression.Equal(Expression.Property("ReferenceType"), Expression.Constant(type));
            Expression e2 = Expression.Equal(Expression.Property("Reference"), Expression.Constant(entity));
            Expression e3 = Expression.And(e1, e2);

            return (PictureCollection)List(typeof(Picture), "Condition", new Object[] { new Condition(e3) });
        }

        /// <summary>
        /// Finds relations pointing at the entity, matched through the ToType and To columns.
        /// </summary>
        public EntityRelationCollection ListRelatedFromEntities(IEntity entity)
        {

            String type = (entity is IHiddenEntity) ? entity.GetType().BaseType.Name : entity.GetType().Name;
            Expression e1 = Expression.Equal(Expression.Property("ToType"), Expression.Constant(type));
            Expression e2 = Expression.Equal(Expression.Property("To"), Expression.Constant(entity));
            Expression e3 = Expression.And(e1, e2);

            return (EntityRelationCollection)List(typeof(EntityRelation), "Condition", new Object[] { new Condition(e3) });
        }

        /// <summary>
        /// Finds relations leaving the entity, matched through the FromType and From columns.
        /// </summary>
        public EntityRelationCollection ListRelatedToEntities(IEntity entity)
        {

            String type = (entity is IHiddenEntity) ? entity.GetType().BaseType.Name : entity.GetType().Name;
            Expression e1 = Expression.Equal(Expression.Property("FromType"), Expression.Constant(type));
            Expression e2 = Expression.Equal(Expression.Property("From"), Expression.Constant(entity));
            Expression e3 = Expression.And(e1, e2);

            return (EntityRelationCollection)List(typeof(EntityRelation), "Condition", new Object[] { new Condition(e3) });
        }

        /// <summary>
        /// Passes true to the two-argument overload of ListRelatedEntities.
        /// </summary>
        public EntityRelationCollection ListRelatedEntities(IEntity entity)
        {
            return this.ListRelatedEntities(entity, true);
            
        }
    }
}
