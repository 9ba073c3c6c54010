/*
 * Session-level work for the EntityDomainTriceps domain against its database: a static registry of
 * supported entity types, the current user and site, login and password procedures, and typed
 * lookups. Most public getters cast the result of the domain's Load or List, looked up by numeric
 * EntityID, by Guid or by a Condition. The private helpers instead call stored procedures through
 * _database, formatting IDs and escaped strings into the command text. CurrentUser is a field held
 * in memory, while CurrentUserDB and CurrentSiteDB query the server on every call. Login returns
 * the user but does not store it in CurrentUser. The vehicle vendor and model name lookups share
 * one condition object, _conditionNameEquals, whose parameter is set just before each load.
 */
using System;
using System.Collections;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Класс <c>EntityDomainTriceps</c> представляет элемент системы <c>Triceps</c>.
    /// </summary>
    public partial class EntityDomainTriceps : EntityDomainSourced
    {
        /// <summary>
        /// Список поддерживаемых типов сущностей.
        /// </summary>
        public static Type[] ListSupportedTypes()
        {
            // Builds the array on the first call and caches it in the static _supportedTypes.
            // Every later call returns that same array instance, so any change a caller makes to
            // an element is seen by all callers.
            if (_supportedTypes == null)
            {
                // Task here resolves to a type visible through this namespace or the Jacar usings,
                // because System.Threading.Tasks is not imported. GlobalDBCommand is written with
                // its full namespace because it lives in the Configuration sub-namespace.
                _supportedTypes = new Type[]
                {
                    typeof(Site),
                    typeof(SiteNumber),
                    typeof(EnterpriseNumber),
                    typeof(Agent),
                    typeof(AgentBalance),
                    typeof(BalanceType),
                    typeof(BalanceChange),
                    typeof(CounterAgent),
                    typeof(BankAccount),
                    typeof(Address),
                    typeof(Contact),
                    typeof(Enterprise),
                    typeof(EnterpriseMarker),
                    typeof(EnterpriseAgent),
                    typeof(Vendor),
                    typeof(Conversation),
                    typeof(ConversationStep),
                    typeof(ConversationStepMap),
                    typeof(Measure),
                    typeof(ProductMeasure),
                    typeof(ProductCodeType),
                    typeof(Product),
                    typeof(ProductCode),
                    typeof(ProductKitItem),
                    typeof(ProductBatch),
                    typeof(LegalProduct),
                    typeof(PluralProduct),
                    typeof(PluralProductItem),
                    typeof(ProductGroup),
                    typeof(Campaign),
                    typeof(CampaignItem),
                    typeof(Country),
                    typeof(Currency),
                    typeof(CurrencyRate),
                    typeof(PriceList),
                    typeof(VehicleVendor),
                    typeof(VehicleModel),
                    typeof(Vehicle),
                    typeof(Note),
                    typeof(ViewFolder),
                    typeof(ViewReport),
                    typeof(ViewLink),
                    typeof(Price),
                    typeof(PriceHistory),
                    typeof(WarehouseItem),
                    typeof(Warehouse),
                    typeof(TransportItem),
                    typeof(SaleItem),
                    typeof(SaleReturnItem),
                    typeof(WarehouseReserveItem),
                    typeof(JournalItem),
                    typeof(SaleDemandItem),
                    typeof(InvoiceItem),
                    typeof(WayBillItem),
                    typeof(WayBillInItem),
                    typeof(ExpenseBillItem),
                    typeof(RetailSaleItem),
                    typeof(RetailSaleReturnItem),
                    typeof(DeliveryRequestItem),
                    typeof(DeliveryRequestAssociate),
                    typeof(DeliveryPoint),
                    typeof(DeliveryItem),
                    typeof(EntityTemplateMapping),
                    typeof(BalanceDelta),
                    typeof(SupplyDelta),
                    typeof(WarehouseReserveDelta),
                    typeof(WarehouseItemDelta),
                    typeof(ProductOrderItemDelta),
                    typeof(SiteReplicationInfo),
                    typeof(WarehouseProductSequence),
                    typeof(ExecutionRequest),
                    typeof(DiscussionCategory),
                    typeof(DiscussionTopic),
                    typeof(DiscussionMessage),
                    typeof(ContractClass),
                    typeof(ContractType),
                    typeof(ProductOrderItem),
                    typeof(ProductOrderVehicle),
                    typeof(ProductOrderSupplierChangeItem),
                    typeof(ProductOrderClientChangeItem),
                    typeof(ProductOrderSupplierStatus),
                    typeof(ProductOrderSupplierStatusItem),
                    typeof(ProductOrderClientStatus),
                    typeof(ProductOrderClientStatusItem),
                    typeof(ProductOrderClientSequence),
                    typeof(WarehouseQuantityCorrection),
                    typeof(WarehouseQuantityCorrectionItem),
                    typeof(Combine),
                    typeof(CombineItem),
                    typeof(CombineItemComponent),
                    typeof(ForceMajeur),
                    typeof(ForceMajeurItem),
                    typeof(Transport),
                    typeof(Payment),
                    typeof(Obligation),
                    typeof(PaymentCategory),
                    typeof(PaymentSubCategory),
                    typeof(PaymentType),
                    typeof(PaymentTypeCategoryItem),
                    typeof(BankPayment),
                    typeof(PaymentRequest),
                    typeof(Supply),
                    typeof(SupplyItem),
                    typeof(SupplyReturn),
                    typeof(SupplyReturnItem),
                    typeof(LastSupplyProductInfo),
                    typeof(SupplyChange),
                    typeof(SupplyChangeItem),
                    typeof(Sale),
                    typeof(SaleReturn),
                    typeof(WarehouseReserve),
                    typeof(Invoice),
                    typeof(WayBill),
                    typeof(WayBillIn),
                    typeof(ExpenseBill),
                    typeof(RetailSale),
                    typeof(RetailSaleReturn),
                    typeof(RetailPayment),
                    typeof(DeliveryRequest),
                    typeof(Delivery),
                    typeof(ProductSupplierYMCode),
                    typeof(DocumentRequest),
                    typeof(ProductSupplier),
                    typeof(ProductSupplierItem),
                    typeof(ProductSupplierAgent),
                    typeof(ProductSupplierContractType),
                    typeof(ProductOrderWorkflow),
                    typeof(ProductOrderWorkflowItem),
                    typeof(ProductOrder),
                    typeof(ProductOrderSupplyMarker),
                    typeof(ProductOrderSupplierChange),
                    typeof(ProductOrderClientChange),
                    typeof(User),
                    typeof(UserAgent),
                    typeof(WebSiteUser),
                    typeof(UserPermission),
                    typeof(AllowedOperation),
                    typeof(Department),
                    typeof(SecurityGroup),
                    typeof(SecurityGroupDefaultEntity),
                    typeof(SecurityGroupAllowedOperation),
                    typeof(RelationType),
                    typeof(RelationProtoType),
                    typeof(EntityRelation),
                    typeof(ConfigurationRole),
                    typeof(ConfigurationParameter),
                    typeof(ConfigurationParameterValue),
                    typeof(UserConfigurationRole),
                    typeof(ProductOrderSupplierSequence),
                    typeof(ExportTemplate),
                    typeof(ExportTemplateHistory),
                    typeof(ConductTemplate),
                    typeof(ConductTemplateItem),
                    typeof(CustomPropertyType),
                    typeof(CustomValue),
                    typeof(CustomEnum),
                    typeof(Qualification),
                    typeof(Mechanic),
                    typeof(MechanicQualification),
                    typeof(StationMechanic),
                    typeof(AbstractMaterialType),
                    typeof(AbstractMaterial),
                    typeof(AbstractMaterialUsage),
                    typeof(AbstractOperationCondition),
                    typeof(AbstractOperationType),
                    typeof(AbstractOperation),
                    typeof(AbstractServiceType),
                    typeof(AbstractService),
                    typeof(FilterType),
                    typeof(Filter),
                    typeof(FilterGroupExpression),
                    typeof(FilterGroupItemExpression),
                    typeof(Service),
                    typeof(ServiceItem),
                    typeof(ServiceOperation),
                    typeof(ServiceOperationMaterialUsage),
                    typeof(ServiceApplicability),
                    typeof(ServiceCondition),
                    typeof(ProductCondition),
                    typeof(Station),
                    typeof(Post),
                    typeof(Assignment),
                    typeof(AssignmentServiceUsage),
                    typeof(AssignmentOperationUsage),
                    typeof(AssignmentMaterialUsage),
                    typeof(AssignmentProductUsage),
                    typeof(AssignmentProductItem),
                    typeof(AssignmentPostUsage),
                    typeof(AssignmentMechanicUsage),
                    typeof(Ralnevio.Triceps.Core.Entities.Configuration.GlobalDBCommand),
                    typeof(Task),
                    typeof(TaskMember),
                    typeof(TaskRequester),
                    typeof(TaskRelation),
                    typeof(ExternalObjectBind),
                    typeof(Picture),
                    typeof(Bonus),
                    typeof(BonusTemplate),
                    typeof(BonusAppliesTo),
                    typeof(Team),
                    typeof(TeamMember),
                    typeof(LargeData),
                    typeof(Barcode),
                    typeof(Popup),
                    typeof(AgentVehicle),
                    typeof(AgentGroup),
                    typeof(AgentGroupMember)
                };
            }
            return _supportedTypes;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// База данных домена.
        /// </summary>
        public IDatabase Database
        {
            // Read-only: the property has no setter, so _database can only be assigned through the
            // field itself.
            get { return _database; }
        }

        /// <summary>
        /// Текущий пользователь.
        /// </summary>
        public User CurrentUser
        {
            // Holds only what was last assigned. It is not read from or written to the database,
            // so it can differ from what CurrentUserDB reports.
            get { return _currentUser; }
            set { _currentUser = value; }
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so the value can sit between the quotes in the formatted
            // command text; for example O'Neil becomes O''Neil. A null input stays null rather
            // than becoming an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        private ISiteEntity MoveDocument(ISiteEntity entity, Site site)
        {
            // Both arguments are checked before the descriptor lookup, so a null argument fails
            // with ArgumentNullException before any database call is made.
            if (site == null) throw new ArgumentNullException("site");
            if (entity == null) throw new ArgumentNullException("entity");
            EntityDescriptor descriptor = EntityDescriptor.GetDescriptor(entity);
            // Passes the entity instance itself to _database.Load along with the procedure call.
            // The arguments are the descriptor's entity name, the entity ID and the target site
            // ID. The method then returns that same instance, not a new object.
            _database.Load(entity, "exec sp_MoveDocument {0}, {1}, {2}",
                new object[] { descriptor.Name, ((IEntity)entity).ID, site.ID });
            return entity;
        }

        private ISiteEntity SetDocumentEnterprise(ISiteEntity entity, Enterprise enterprise)
        {
            if (enterprise == null) throw new ArgumentNullException("enterprise");
            if (entity == null) throw new ArgumentNullException("entity");
            EntityDescriptor descriptor = EntityDescriptor.GetDescriptor(entity);
            // Same pattern as MoveDocument, but with sp_SetDocumentEnterprise and the enterprise
            // ID as the third argument.
            _database.Load(entity, "exec sp_SetDocumentEnterprise {0}, {1}, {2}",
                new object[] { descriptor.Name, ((IEntity)entity).ID, enterprise.ID });
            return entity;
        }

        private ISignedEntity SignDocument(ISignedEntity entity, User user)
        {
            if (user == null) throw new ArgumentNullException("user");
            if (entity == null) throw new ArgumentNullException("entity");
            EntityDescriptor descriptor = EntityDescriptor.GetDescriptor(entity);
            // Same pattern again, with sp_SignDocument and the signing user's ID. The entity is
            // cast to IEntity to reach its ID because ISignedEntity is used as the parameter type.
            _database.Load(entity, "exec sp_SignDocument {0}, {1}, {2}",
                new object[] { descriptor.Name, ((IEntity)entity).ID, user.ID });
            return entity;
        }

        private EntityWorkflowBase ChangeDocumentSecurity(EntityWorkflowBase entity, SecurityGroup securityGroup)
        {
            if (securityGroup == null) throw new ArgumentNullException("SecurityGroup");
            if (entity == null) throw new ArgumentNullException("entity");
            EntityDescriptor descriptor = EntityDescriptor.GetDescriptor(entity);
            // EntityWorkflowBase exposes ID directly, so no IEntity cast is needed here. The third
            // argument is the security group's ID.
            _database.Load(entity, "exec sp_ChangeDocumentSecurity {0}, {1}, {2}",
                new object[] { descriptor.Name, entity.ID, securityGroup.ID });
            return entity;
        }

        /// <summary>
        /// Текущий пользователь по данным базы.
        /// </summary>
        public User CurrentUserDB()
        {
            // A fresh server query on every call. The scalar from fn_User_currentID is checked
            // first for DBNull and then for EntityID.Null; either case yields null instead of a
            // load.
            object value = _database.ExecuteScalar("select dbo.fn_User_currentID()", new object[0]);
            if (value is DBNull)
                return null;
            EntityID id = new EntityID(value);
            if (id == EntityID.Null)
                return null;
            // Loads through the domain's Load by ID, the same path GetUser uses.
            return (User)Load(typeof(User), id);
        }

        /// <summary>
        /// Текущий узел по данным базы.
        /// </summary>
        public Site CurrentSiteDB()
        {
            // Delegates to CurrentSite, so this public call has that method's side effect on the
            // database metadata Title.
            return CurrentSite();
        }

        private Site CurrentSite()
        {
            // Same null handling as CurrentUserDB: both DBNull and EntityID.Null give null.
            object value = _database.ExecuteScalar("select dbo.fn_Site_currentID()", new object[0]);
            if (value is DBNull)
                return null;
            EntityID id = new EntityID(value);
            if (id == EntityID.Null)
                return null;
            // Loads through the "Select" query with a filter string built from the ID. For
            // example, an ID of 7 produces the filter SiteID = 7.
            Site site = (Site)Load(typeof(Site), "Select", new object[] { string.Format("SiteID = {0}", id) });
            // Only a site that was found updates MetaData["Title"]; when nothing is found, the
            // previous title stays in place.
            if (site != null)
                _database.MetaData["Title"] = site.Name;
            return site;
        }

        private User ChangePassword(EntityID id, string oldPassword, string newPassword)
        {
            // The ID is formatted unquoted, while both passwords go inside quotes after escaping.
            // Any failure comes from ExecuteNonQuery, and on success the method returns null.
            _database.ExecuteNonQuery("exec sp_User_changePassword {0}, '{1}', '{2}'",
                new object[] { id.Value, EscapeSqlLiteral(oldPassword), EscapeSqlLiteral(newPassword) });
            return null;
        }

        private User DropPassword(EntityID id)
        {
            // Clears the password through sp_User_dropPassword using only the user's ID. The
            // return value is null in every case.
            _database.ExecuteNonQuery("exec sp_User_dropPassword {0}", new object[] { id.Value });
            return null;
        }

        private User Logout()
        {
            // Any exception from the logout procedure is caught and discarded, so Logout never
            // throws. It always returns null, and it leaves CurrentUser unchanged.
            try
            {
                _database.ExecuteNonQuery("exec sp_User_logout");
            }
            catch (Exception)
            {
            }
            return null;
        }

        private User Login(string username, string password)
        {
            // The username and password are escaped and quoted. They are followed by the constant
            // 1 and two quoted version-style strings that go to the procedure exactly as written.
            object value = _database.ExecuteScalar("exec sp_User_login '{0}', '{1}', {2}, '{3}', '{4}'",
                new object[] { EscapeSqlLiteral(username), EscapeSqlLiteral(password), 1, "1.10.19.0", "1.10.19.6" });
            // A DBNull result or a null EntityID means the login did not yield a user, and null is
            // returned. Otherwise the user is loaded by ID through GetUser.
            if (value is DBNull)
                return null;
            EntityID id = new EntityID(value);
            if (id == EntityID.Null)
                return null;
            return GetUser(id);
        }

        /// <summary>
        /// Список рабочих станций, подключённых к базе данных.
        /// </summary>
        public EntityCollection CheckUserPersistance()
        {
            // Loads every sp_who row as an EntityWho. It then keeps only rows whose database name
            // and login match this connection, compared case-insensitively through ToLower.
            EntityCollection processes = new EntityCollection();
            _database.LoadList(processes, typeof(EntityWho), "exec sp_who", new object[0]);
            Hashtable byHost = new Hashtable();
            foreach (EntityWho who in processes)
            {
                if (who.DatabaseName.ToLower() != _database.DatabaseConnectionInfo.DatabaseName.ToLower()
                    || who.DatabaseLogin.ToLower() != _database.DatabaseConnectionInfo.User.ToLower())
                    continue;
                // Only the first matching row for each ApplicationHostName is kept, so the result
                // has one entry per host. Later processes from the same host are dropped.
                if (!byHost.ContainsKey(who.ApplicationHostName))
                    byHost.Add(who.ApplicationHostName, who);
            }
            EntityCollection result = new EntityCollection();
            // The result follows the Hashtable's enumeration order, not the order of the sp_who
            // rows.
            foreach (DictionaryEntry entry in byHost)
                result.Add(entry.Value as EntityWho);
            return result;
        }

        private string GetSortedEntityAgeQuery(Type entityType, string ageField)
        {
            // Builds a top 1 query whose ID column is the type name plus "ID", read from a table
            // with the same name as the type. It skips null dates and dates not after 1900-01-01
            // and orders ascending. For WarehouseProductSequence with DateTimeOut this selects
            // WarehouseProductSequence.WarehouseProductSequenceID from table
            // WarehouseProductSequence ordered by DateTimeOut.
            return string.Format("select top 1 \r\n\t{0}.{0}ID as ID,  \r\n\t'{0}' as EntityType, \r\n\t{1} as EntityDate \r\nfrom {0} \r\nwhere {1} is not null and {1}>'1900-01-01' \r\norder by {1} asc\r\noption (fast 1)\r\n", entityType.Name, ageField);
        }

        private string GetEntityAgeQuery(Type entityType, string ageField)
        {
            // Same columns as the sorted query, but with no where or order by clause. The single
            // row returned is whichever one the server yields first. The ageField text is inserted
            // exactly as given, so a bracketed name like [DateTime] stays bracketed.
            return string.Format("select top 1 \r\n\t{0}.{0}ID as ID,  \r\n\t'{0}' as EntityType, \r\n\t{1} as EntityDate \r\nfrom {0} option (fast 1)\r\n", entityType.Name, ageField);
        }

        /// <summary>
        /// Самая ранняя дата данных в базе.
        /// </summary>
        public DateTime CheckDataBaseDateTime()
        {
            // All three LoadList calls append to the same collection, so it holds between zero and
            // three EntityInfo rows.
            EntityCollection infos = new EntityCollection();
            _database.LoadList(infos, typeof(EntityInfo), GetSortedEntityAgeQuery(typeof(WarehouseProductSequence), "DateTimeOut"), new object[0]);
            _database.LoadList(infos, typeof(EntityInfo), GetEntityAgeQuery(typeof(BalanceDelta), "[DateTime]"), new object[0]);
            _database.LoadList(infos, typeof(EntityInfo), GetEntityAgeQuery(typeof(ProductOrderClientSequence), "DateTimeIn"), new object[0]);
            // If none of the three tables returned a row, DateTime.MinValue is returned.
            if (infos.Count == 0)
                return DateTime.MinValue;
            ArrayList sorted = new ArrayList(infos);
            // The rows are copied into an ArrayList so they can be sorted with
            // EntityInfo.EntityInfoComparer. The date of the first element after sorting is the
            // result.
            sorted.Sort(new EntityInfo.EntityInfoComparer());
            return ((EntityInfo)sorted[0]).EntityDate;
        }

        /// <summary>
        /// Текущие дата и время сервера базы данных.
        /// </summary>
        public DateTime DataBaseDateTime()
        {
            // getdate() returns the server's local time, not this machine's time. The scalar is
            // cast directly to DateTime.
            object value = _database.ExecuteScalar("select getdate()", new object[0]);
            return (DateTime)value;
        }

        /// <summary>
        /// The ID and Guid overloads below all cast the result of the domain's Load for one entity
        /// type. They return whatever that Load returns when nothing matches.
        /// </summary>
        public User GetUser(EntityID id)
        {
            return (User)Load(typeof(User), id);
        }

        public User GetUser(Guid uuid)
        {
            return (User)Load(typeof(User), uuid);
        }

        public WebSiteUser GetWebSiteUser(EntityID id)
        {
            return (WebSiteUser)Load(typeof(WebSiteUser), id);
        }

        public WebSiteUser GetWebSiteUser(Guid uuid)
        {
            return (WebSiteUser)Load(typeof(WebSiteUser), uuid);
        }

        public WebSiteUser GetWebSiteUser(string login)
        {
            // A new Condition is built on every call to compare the Login property with the given
            // value. Unlike the vehicle name lookups, this method shares no condition state
            // between calls.
            Condition condition = new Condition(Expression.Equal(Expression.Property("Login"), Expression.Constant(login)));
            return (WebSiteUser)Load(typeof(WebSiteUser), "Condition", new object[] { condition });
        }

        public WebSiteUser GetWebSiteUser(Agent agent)
        {
            // Compares the Agent property with the agent object itself as a constant, rather than
            // with its ID.
            Condition condition = new Condition(Expression.Equal(Expression.Property("Agent"), Expression.Constant(agent)));
            return (WebSiteUser)Load(typeof(WebSiteUser), "Condition", new object[] { condition });
        }

        public RelationType GetRelationType(EntityID id)
        {
            return (RelationType)Load(typeof(RelationType), id);
        }

        public RelationType GetRelationType(Guid uuid)
        {
            return (RelationType)Load(typeof(RelationType), uuid);
        }

        public RelationProtoType GetRelationProtoType(EntityID id)
        {
            return (RelationProtoType)Load(typeof(RelationProtoType), id);
        }

        public RelationProtoType GetRelationProtoType(Guid uuid)
        {
            return (RelationProtoType)Load(typeof(RelationProtoType), uuid);
        }

        public EntityRelation GetEntityRelation(EntityID id)
        {
            return (EntityRelation)Load(typeof(EntityRelation), id);
        }

        public EntityRelation GetEntityRelation(Guid uuid)
        {
            return (EntityRelation)Load(typeof(EntityRelation), uuid);
        }

        public SecurityGroup GetSecurityGroup(EntityID id)
        {
            // Unlike the Guid overload, a missing group is never returned as null. A
            // NonSecurityGroup bound to this domain and the requested ID takes its place, so
            // callers always get a SecurityGroup object.
            SecurityGroup group = (SecurityGroup)Load(typeof(SecurityGroup), id);
            if (group == null)
                group = new SecurityGroup.NonSecurityGroup(this, id);
            return group;
        }

        public SecurityGroup GetSecurityGroup(Guid uuid)
        {
            return (SecurityGroup)Load(typeof(SecurityGroup), uuid);
        }

        public UserPermission GetUserPermission(EntityID id)
        {
            return (UserPermission)Load(typeof(UserPermission), id);
        }

        public UserPermission GetUserPermission(Guid uuid)
        {
            return (UserPermission)Load(typeof(UserPermission), uuid);
        }

        public UserCollection GetAllUsers()
        {
            // Casts the untyped List result to the typed collection. The call depends on List
            // returning a UserCollection for User; GetAllWebSiteUsers likewise depends on a
            // WebSiteUserCollection.
            return (UserCollection)List(typeof(User));
        }

        public WebSiteUserCollection GetAllWebSiteUsers()
        {
            return (WebSiteUserCollection)List(typeof(WebSiteUser));
        }

        private SupplyItem LastProductSupply(Product product)
        {
            // Loads straight through _database with procedure text and the product ID, bypassing
            // the domain's Load. The first and last supply lookups differ only in which procedure
            // they name.
            return (SupplyItem)_database.Load(typeof(SupplyItem), "sp_SupplyItem_LastProductSupply {0}",
                new object[] { product.ID });
        }

        private ProductOrderSupplierSequence LastProductSupplierSequence(Product product, ProductSupplier supplier)
        {
            // Passes the product ID, then the supplier ID, in that order, and returns a single
            // ProductOrderSupplierSequence.
            return (ProductOrderSupplierSequence)_database.Load(typeof(ProductOrderSupplierSequence),
                "sp_ProductOrderSupplierSequence_LastProductSequence {0}, {1}",
                new object[] { product.ID, supplier.ID });
        }

        private ProductOrderSupplierSequence ListProductSupplierSequences(SupplyItem supplyItem)
        {
            // Despite the plural name, this casts a single loaded ProductOrderSupplierSequence for
            // the supply item's ID.
            return (ProductOrderSupplierSequence)_database.Load(typeof(ProductOrderSupplierSequence),
                "sp_ListProductOrderSupplierSequence_BySupplyItem {0}",
                new object[] { supplyItem.ID });
        }

        private SupplyItem FirstProductSupply(Product product)
        {
            return (SupplyItem)_database.Load(typeof(SupplyItem), "sp_SupplyItem_FirstProductSupply {0}",
                new object[] { product.ID });
        }

        private SupplyItem ForSale(Product product, Warehouse warehouse)
        {
            // Product ID first, warehouse ID second. ForReturn below passes the same arguments to
            // its own procedure.
            return (SupplyItem)_database.Load(typeof(SupplyItem), "sp_SupplyItem_ForSale {0}, {1}",
                new object[] { product.ID, warehouse.ID });
        }

        private SupplyItem ForReturn(Product product, Warehouse warehouse)
        {
            return (SupplyItem)_database.Load(typeof(SupplyItem), "sp_SupplyItem_ForReturn {0}, {1}",
                new object[] { product.ID, warehouse.ID });
        }

        public Vendor GetVendor(EntityID id)
        {
            return (Vendor)Load(typeof(Vendor), id);
        }

        public Vendor GetVendor(Guid uuid)
        {
            return (Vendor)Load(typeof(Vendor), uuid);
        }

        public VehicleVendor GetVehicleVendor(string name)
        {
            // Sets the "Name" parameter on the shared _conditionNameEquals before loading. The
            // condition keeps that name until the next lookup overwrites it, and
            // GetVehicleModel(string) reuses the same object.
            _conditionNameEquals.SetParameterValue("Name", name);
            return (VehicleVendor)Load(typeof(VehicleVendor), "Condition", new object[] { _conditionNameEquals });
        }

        public VehicleVendor GetVehicleVendor(EntityID id)
        {
            return (VehicleVendor)Load(typeof(VehicleVendor), id);
        }

        public ProductOrderVehicle GetProductOrderVehicle(Guid uiid)
        {
            return (ProductOrderVehicle)Load(typeof(ProductOrderVehicle), uiid);
        }

        public ProductOrderVehicle GetProductOrderVehicle(EntityID id)
        {
            return (ProductOrderVehicle)Load(typeof(ProductOrderVehicle), id);
        }

        public ProductOrderVehicle GetProductOrderVehicle(EntityID id, Guid uiid)
        {
            // The numeric ID takes priority. The Guid is used only when the ID is null, and a null
            // ID together with Guid.Empty returns null without touching the database.
            if (!id.IsNull)
                return GetProductOrderVehicle(id);
            if (uiid != Guid.Empty)
                return (ProductOrderVehicle)Load(typeof(ProductOrderVehicle), uiid);
            return null;
        }

        public VehicleVendor GetVehicleVendor(Guid uuid)
        {
            return (VehicleVendor)Load(typeof(VehicleVendor), uuid);
        }

        public VehicleModel GetVehicleModel(Guid uuid)
        {
            return (VehicleModel)Load(typeof(VehicleModel), uuid);
        }

        public VehicleModel GetVehicleModel(EntityID id)
        {
            return (VehicleModel)Load(typeof(VehicleModel), id);
        }

        public VehicleModel GetVehicleModel(string name)
        {
            // Reuses the shared _conditionNameEquals, so the Name set here replaces any value left
            // by GetVehicleVendor(string). The parameter must be set before the Load that reads
            // it.
            _conditionNameEquals.SetParameterValue("Name", name);
            return (VehicleModel)Load(typeof(VehicleModel), "Condition", new object[] { _conditionNameEquals });
        }
    }
}
