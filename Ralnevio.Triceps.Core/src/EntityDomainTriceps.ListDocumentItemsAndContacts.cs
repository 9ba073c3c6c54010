/*
 * Looks up document items, contacts, relation and export settings, bonuses and barcodes for the
 * domain, and each method builds a filter that it hands to the inherited List or Load. Most
 * methods state "this property equals the given object" with Expression.Equal on a property name
 * and a constant, wrap that in a Condition and pass it under the "Condition" key. The text contact
 * search instead passes a raw where clause under the "Query" key. Each result is cast to a typed
 * collection, so List must return that collection type for the requested entity type, or the cast
 * throws. The two bonus lookups also change data while reading, because they expire overdue
 * bonuses.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Zajistuje veskerou praci s daty.
	/// </summary>
	public partial class EntityDomainTriceps: EntityDomainSourced
	{	
		/// <summary>
		/// Returns the items whose WayBillIn property equals the given document. The property is
		/// named by a string, so renaming the entity property breaks this filter only at run time;
		/// the same holds for every lookup below.
		/// </summary>
		public WayBillInItemCollection ListWayBillInItems(WayBillIn wayBillIn)
		{
			Expression condition = Expression.Equal(Expression.Property("WayBillIn"), Expression.Constant(wayBillIn));
			return (WayBillInItemCollection) List(typeof(WayBillInItem), "Condition", new Condition(condition));
		}
		
		public ExpenseBillItemCollection ListExpenseBillItems(ExpenseBill expenseBill)
		{
			Expression condition = Expression.Equal(Expression.Property("ExpenseBill"), Expression.Constant(expenseBill));
			return (ExpenseBillItemCollection) List(typeof(ExpenseBillItem), "Condition", new Condition(condition));
		}
		
		public InvoiceItemCollection ListInvoiceItems(Invoice invoice)
		{
			Expression condition = Expression.Equal(Expression.Property("Invoice"), Expression.Constant(invoice));
			return (InvoiceItemCollection) List(typeof(InvoiceItem), "Condition", new Condition(condition));
		}
		
		public RetailSaleItemCollection ListRetailSaleItems(RetailSale sale)
		{
			Expression condition = Expression.Equal(Expression.Property("RetailSale"), Expression.Constant(sale));
			return (RetailSaleItemCollection) List(typeof(RetailSaleItem), "Condition", new Condition(condition));
		}
		
		public RetailSaleReturnItemCollection ListRetailSaleReturnItems(RetailSaleReturn saleReturn)
		{
			Expression condition = Expression.Equal(Expression.Property("RetailSaleReturn"), Expression.Constant(saleReturn));
			return (RetailSaleReturnItemCollection) List(typeof(RetailSaleReturnItem), "Condition", new Condition(condition));
		}
		
		public DeliveryRequestItemCollection ListDeliveryRequestItems(DeliveryRequest deliveryRequest)
		{
			Expression condition = Expression.Equal(Expression.Property("DeliveryRequest"), Expression.Constant(deliveryRequest));
			return (DeliveryRequestItemCollection) List(typeof(DeliveryRequestItem), "Condition", new Condition(condition));
		}
		
		/// <summary>
		/// Uses the same DeliveryRequest key as the item lookup above, but returns associate
		/// records instead of items.
		/// </summary>
		public DeliveryRequestAssociateCollection ListDeliveryRequestAssociates(DeliveryRequest deliveryRequest)
		{
			Expression condition = Expression.Equal(Expression.Property("DeliveryRequest"), Expression.Constant(deliveryRequest));
			return (DeliveryRequestAssociateCollection) List(typeof(DeliveryRequestAssociate), "Condition", new Condition(condition));
		}
		
		public WarehouseReserveItemCollection ListWarehouseReserveItems(WarehouseReserve warehouseReserve)
		{
			Expression condition = Expression.Equal(Expression.Property("WarehouseReserve"), Expression.Constant(warehouseReserve));
			return (WarehouseReserveItemCollection) List(typeof(WarehouseReserveItem), "Condition", new Condition(condition));
		}
		
		/// <summary>
		/// Returns the return items of one return document; the next overload reaches the same item
		/// type from the sale item that was returned.
		/// </summary>
		public SaleReturnItemCollection ListSaleReturnItems(SaleReturn saleReturn)
		{
			Expression condition = Expression.Equal(Expression.Property("SaleReturn"), Expression.Constant(saleReturn));
			return (SaleReturnItemCollection) List(typeof(SaleReturnItem), "Condition", new Condition(condition));
		}
		
		public SaleReturnItemCollection ListSaleReturnItems(SaleItem saleItem)
		{
			Expression condition = Expression.Equal(Expression.Property("SaleItem"), Expression.Constant(saleItem));
			return (SaleReturnItemCollection) List(typeof(SaleReturnItem), "Condition", new Condition(condition));
		}
		
		
		/// <summary>
		/// Lists direct children only, meaning agents whose Parent equals the given agent; deeper
		/// levels need repeated calls.
		/// </summary>
		public AgentCollection ListChildAgents(Agent agent){
			Expression condition = Expression.Equal(Expression.Property("Parent"),Expression.Constant(agent));
			return (AgentCollection) List(typeof(Agent),"Condition", new Condition(condition));
		}
		
		/// <summary>
		/// Permissions come from one UserPermission entity, filtered here by User and in the next
		/// overload by SecurityGroup.
		/// </summary>
		public UserPermissionCollection ListPermissions(User user){
			Expression condition= Expression.Equal(Expression.Property("User"),Expression.Constant(user));
			return (UserPermissionCollection) List (typeof(UserPermission),"Condition", new Condition(condition));
		}
		
		public UserPermissionCollection ListPermissions(SecurityGroup secutityGroup){
			Expression condition= Expression.Equal(Expression.Property("SecurityGroup"),Expression.Constant(secutityGroup));
			return (UserPermissionCollection) List (typeof(UserPermission),"Condition", new Condition(condition));
		}
        
        public ProductCodeCollection ListProductCodes(Product product)
        {
            Expression condition = Expression.Equal(Expression.Property("Product"), Expression.Constant(product));
            return (ProductCodeCollection)List(typeof(ProductCode), "Condition", new Condition(condition));
        }
		
		/// <summary>
		/// Loads one contact by its identifier through the inherited Load; the cast expects Load to
		/// return a Contact.
		/// </summary>
		public Contact GetContact(EntityID id){
			return (Contact) Load(typeof(Contact), id);
		}
		
		public ContactCollection ListContacts(){
			return (ContactCollection) List(typeof(Contact));
		}
		
		public ContactCollection ListContacts(Agent agent){
			Expression condition = Expression.Equal(Expression.Property("Agent"),Expression.Constant(agent));
			return (ContactCollection) List(typeof(Contact), "Condition", new Condition(condition));
		}

		/// <summary>
		/// Finds contacts by a fragment of their value while ignoring formatting characters, so the
		/// input "(12) 3-4" and the stored value "12-34" can match.
		/// </summary>
		public ContactCollection ListContacts(String searchedString)
		{
			// The same array strips these characters from the input and is passed to
			// MakeReplaceQuery together with the stored column, so one list drives both sides of
			// the comparison. Adding a character here changes both.
			String[] eqReplaces = new String[] {" ", "+", "(", ")", ".", "-"};
			foreach (String rep in eqReplaces)
			{
   				// Trace: "(12) 3-4" loses the space, then the parentheses, then the dash, and
   				// becomes "1234". A "+" or "." would be removed the same way.
   				searchedString = searchedString.Replace(rep, "");
			}
			// The value is placed between single quotes in the where clause below, so a lone quote
			// in the input would otherwise end that literal early.
			searchedString = searchedString.Replace("'", "''");  // "escape chararcter" pro '
            // The first test checks the stored value as it is, and the second checks the
            // expression that MakeReplaceQuery builds from the column and the character list. Both
            // wrap the cleaned input in % wildcards, so the fragment can match at any position.
            String query = String.Format("where [Contact].Value like '%{0}%' or {1} like '%{0}%'", searchedString, MakeReplaceQuery("[Contact].Value", eqReplaces));
			// The query text is passed as the only element of an object array under the "Query"
			// key, not as a Condition object like the other lookups.
			return (ContactCollection) List(typeof(Contact), "Query", new object[] {query});
		}
		
		public BankAccountCollection ListBankAccounts(Agent agent){
			Expression condition = Expression.Equal(Expression.Property("Agent"),Expression.Constant(agent));
			return(BankAccountCollection)List(typeof(BankAccount),"Condition",new Condition(condition));
		}
		
		/// <summary>
		/// Lists addresses by the Agent property, with the same one-property filter as the bank
		/// account lookup above.
		/// </summary>
		public AddressCollection ListAddresses(Agent agent){
			Expression condition = Expression.Equal(Expression.Property("Agent"),Expression.Constant(agent));
			return (AddressCollection) List(typeof(Address), "Condition", new Condition(condition));
		}
		
		
		public ProductGroupCollection ListChildProductGroups (ProductGroup productGroup){
			Expression condition = Expression.Equal(Expression.Property("Parent"),Expression.Constant(productGroup));
			return (ProductGroupCollection) List(typeof(ProductGroup),"Condition",new Condition(condition));
        }
        
        /// <summary>
        /// Returns agent groups whose Parent is the given group; only one level is returned.
        /// </summary>
        public AgentGroupCollection ListChildAgentGroups(AgentGroup productGroup)
        {
            Expression condition = Expression.Equal(Expression.Property("Parent"), Expression.Constant(productGroup));
            return (AgentGroupCollection)List(typeof(AgentGroup), "Condition", new Condition(condition));
        }

        public DiscussionMessageCollection ListChildDiscussionMessages(DiscussionMessage DiscussionMessage)
        {
            Expression condition = Expression.Equal(Expression.Property("Parent"), Expression.Constant(DiscussionMessage));
            return (DiscussionMessageCollection)List(typeof(DiscussionMessage), "Condition", new Condition(condition));
        }

        /// <summary>
        /// This overload filters on Topic, not Parent, so it returns messages that carry the given
        /// topic, not the replies to one particular message.
        /// </summary>
        public DiscussionMessageCollection ListChildDiscussionMessages(DiscussionTopic DiscussionTopic)
        {
            Expression condition = Expression.Equal(Expression.Property("Topic"), Expression.Constant(DiscussionTopic));
            return (DiscussionMessageCollection)List(typeof(DiscussionMessage), "Condition", new Condition(condition));
        }

        public DiscussionCategoryCollection ListDiscussionCategories()
        {
            return (DiscussionCategoryCollection)List(typeof(DiscussionCategory));
        }

       public RelationTypeCollection ListRelationTypes()
		{
			return (RelationTypeCollection)List(typeof(RelationType));
		}
		
		
		public RelationProtoTypeCollection ListRelationProtoTypes()
		{
			return (RelationProtoTypeCollection)List(typeof(RelationProtoType));
		}
		
		/// <summary>
		/// Wraps the active prototypes from ListActiveRelationProtoTypes in a dictionary and passes
		/// this domain along. Null type arguments are passed through unchanged.
		/// </summary>
		public RelationProtoTypesDictionary GetRelationProtoTypesDictionary(string fromType, string toType)
		{
			return new RelationProtoTypesDictionary(ListActiveRelationProtoTypes(fromType, toType), this);
		}
		
		/// <summary>
		/// Starts from IsActive == true and adds a FromType or ToType test only for an argument
		/// that is not null. For example, (null, "Invoice") returns active prototypes with ToType
		/// "Invoice" from any source type. An empty string is not null, so it filters for an empty
		/// type name.
		/// </summary>
		public RelationProtoTypeCollection ListActiveRelationProtoTypes(string fromType, string toType)
		{
			Expression condition = Expression.Equal(Expression.Property("IsActive"), Expression.Constant(true));
			if (fromType != null) condition = Expression.And(condition, Expression.Equal(Expression.Property("FromType"), Expression.Constant(fromType)));
			if (toType != null) condition = Expression.And(condition, Expression.Equal(Expression.Property("ToType"), Expression.Constant(toType)));
			return (RelationProtoTypeCollection)List(typeof(RelationProtoType), "Condition", new Condition(condition));
		}
		
		/// <summary>
		/// Returns the active templates, narrowed by EntityType only when entityType is not null.
		/// The collection is sorted in place before it is returned, in the order that its own Sort
		/// defines.
		/// </summary>
		public ExportTemplateCollection ListExportTemplatesByType(string entityType)
		{
			Expression condition = Expression.Equal(Expression.Property("IsActive"), Expression.Constant(true));
			if (entityType != null) condition = Expression.And(condition, Expression.Equal(Expression.Property("EntityType"), Expression.Constant(entityType)));
			ExportTemplateCollection returnCollection = (ExportTemplateCollection)List(typeof(ExportTemplate), "Condition", new Condition(condition));
			returnCollection.Sort();
			return returnCollection;
		}
		
		/// <summary>
		/// Same shape as the lookup above, but it matches templateType against the FileName
		/// property.
		/// </summary>
		public ExportTemplateCollection ListExportTemplatesByTemplateType(string templateType)
		{
			Expression condition = Expression.Equal(Expression.Property("IsActive"), Expression.Constant(true));
			if (templateType != null) condition = Expression.And(condition, Expression.Equal(Expression.Property("FileName"), Expression.Constant(templateType)));
			ExportTemplateCollection returnCollection = (ExportTemplateCollection)List(typeof(ExportTemplate), "Condition", new Condition(condition));
			returnCollection.Sort();
			return returnCollection;
		}
		
		
		#region BONUS
		
		/// <summary>
		/// Passes a null state, and the overload treats a null state as no state filter.
		/// </summary>
		public BonusCollection ListBonusByAgent(Agent agent)
		{
			return ListBonusByAgent(agent, null);
		}
		
		/// <summary>
		/// Matches the Customer property against the agent, and the State property too when state
		/// is not null or empty.
		/// </summary>
		public BonusCollection ListBonusByAgent(Agent agent, String state)
		{
			Expression condition = Expression.Equal(Expression.Property("Customer"), Expression.Constant(agent));
			if (!String.IsNullOrEmpty(state))
			{
				condition = Expression.And(condition, Expression.Equal(Expression.Property("State"), Expression.Constant(state)));
			}
			
			BonusCollection returnList = new BonusCollection();
			
			foreach (Bonus bonus in (BonusCollection)List(typeof(Bonus), "Condition", new Condition(condition)))
			{
				// An active bonus whose ExpirationDate has passed is given the "expire" action and
				// is not returned. For example, state "active" with an expiry yesterday leads to
				// Execute and no Add. A bonus in any other state is returned whatever its date.
				if (bonus.State == "active" && bonus.ExpirationDate < DateTime.Now)
				{
					try
					{
						// Any exception from the expire action is discarded, so one failing bonus
						// does not stop the listing. The bonus is left out of the result either
						// way.
						bonus.Execute((String)"expire");
					}
					catch (Exception)
					{
					}
				}
				else
				{
					returnList.Add(bonus);
				}
			}
			
			return returnList;
		}
		
		/// <summary>
		/// Runs the same expiry pass as the agent lookup, keyed on ReferenceIn and with no state
		/// filter.
		/// </summary>
		public BonusCollection ListBonusByReference(TricepsEntityBase inputReference)
		{
			Expression condition = Expression.Equal(Expression.Property("ReferenceIn"),Expression.Constant(inputReference));
			
			BonusCollection returnList = new BonusCollection();
			
			foreach (Bonus bonus in (BonusCollection)List(typeof(Bonus), "Condition", new Condition(condition)))
			{
				if (bonus.State == "active" && bonus.ExpirationDate < DateTime.Now)
				{
					try
					{
						bonus.Execute((String)"expire");
					}
					catch (Exception)
					{
					}
				}
				else
				{
					returnList.Add(bonus);
				}
			}
			
			return returnList;
		}
		
		public BonusTemplateCollection ListBonusTemplates()
		{
			return (BonusTemplateCollection)List(typeof(BonusTemplate));
		}
		
		/// <summary>
		/// Both IsActive and the given creation type are required; neither part is optional, unlike
		/// in the relation and export lookups.
		/// </summary>
		public BonusTemplateCollection ListBonusTemplatesByType(BonusCreationType creationType)
		{
			Expression condition = Expression.Equal(Expression.Property("IsActive"), Expression.Constant(true));
			condition = Expression.And(condition, Expression.Equal(Expression.Property("CreationType"), Expression.Constant(creationType)));
			return (BonusTemplateCollection)List(typeof(BonusTemplate), "Condition", new Condition(condition));
		}
		
		#endregion
		
		
		#region Barcode
		
		public Barcode GetBarcode(EntityID id) {
			return (Barcode) Load(typeof(Barcode), id);
		}
		
		public BarcodeCollection ListBarcodes() {
			return (BarcodeCollection) List(typeof(Barcode));
		}
		
		/// <summary>
		/// Matches Code exactly across all reference types, so a code that is shared by several
		/// entity types returns all of their barcodes.
		/// </summary>
		public BarcodeCollection ListBarcodes(string code)
		{
			Expression condition = Expression.Equal(Expression.Property("Code"), Expression.Constant(code));
			return (BarcodeCollection) List(typeof(Barcode), "Condition", new Condition(condition));
		}
		
		public BarcodeCollection ListBarcodes(string code, string referenceType)
		{
			Expression conditionCode = Expression.Equal(Expression.Property("Code"), Expression.Constant(code));
			Expression conditionReferenceType = Expression.Equal(Expression.Property("ReferenceType"), Expression.Constant(referenceType));
			// Both tests must hold, so the same code under another reference type is left out.
			Condition condition = new Condition(Expression.And(conditionReferenceType, conditionCode));
			return (BarcodeCollection) List(typeof(Barcode), "Condition", condition);
		}
		
		public BarcodeCollection ListBarcodes(TricepsEntityBase entity)
		{
			// The compared reference type is the short Name of the runtime class. An instance of a
			// derived class therefore matches barcodes stored under the derived name, not the base
			// name. A null entity throws at GetType.
			Expression conditionType = Expression.Equal(Expression.Property("ReferenceType"), Expression.Constant((entity.GetType().Name)));
			Expression conditionEntity = Expression.Equal(Expression.Property("Reference"), Expression.Constant(entity));
			Condition condition = new Condition(Expression.And(conditionType, conditionEntity));
			return (BarcodeCollection) List(typeof(Barcode), "Condition", condition);
		}
		
		
		#endregion Barcode

        #region Combined Items

        /// <summary>
        /// Returns the ProductKitItem entries whose ParentProduct equals the given product.
        /// </summary>
        public ProductKitItemCollection ListProductCombinedItems(Product parentProduct)
        {
            Expression condition = Expression.Equal(Expression.Property("ParentProduct"), Expression.Constant(parentProduct));
            return (ProductKitItemCollection)List(typeof(ProductKitItem), "Condition", new Condition(condition));
        }

        #endregion ProductCombinedItems

	}
}
