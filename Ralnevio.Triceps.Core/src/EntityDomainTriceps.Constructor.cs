/*
 * Constructor part of the Triceps entity domain. It builds one TricepsEntitySource per entity
 * type, all over the same database, and registers each with the domain. Sources differ in three
 * ways. First, the cache policy they get: the caller's, a dictionary policy built here and shared,
 * or none through the shorter constructor. Second, the named queries bound to them as delegates to
 * this domain's methods. Third, the child collections they add to a parent type through one of the
 * child's properties. Each delegate captures this instance, so a query runs against the domain's
 * state at call time, not at construction.
 */
using System.Collections;

using Ralnevio.Utils;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;

using Ralnevio.Triceps.Core.Entities.Configuration;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Cущности
	/// </summary>
	public partial class EntityDomainTriceps : EntityDomainSourced
	{
		/// <summary>
		/// Lookup table of supported types keyed by name. It starts empty.
		/// </summary>
		private Hashtable _supportedTypesByName = new Hashtable();

		/// <summary>
		/// The current user starts as null, as does the enterprise and site state below, until it
		/// is assigned elsewhere in this class.
		/// </summary>
		private User _currentUser = null;
		/// <summary>
		/// The constructor registers the Enterprise and Site sources but never fills these two
		/// enterprise fields or the site collection.
		/// </summary>
		private EnterpriseCollection _enterprisesAll = null;
		private EnterpriseCollection _enterprisesEnabled = null;
		private SiteCollection _siteCollection = null;

		/// <summary>
		/// Конструктор
		/// </summary>
		public EntityDomainTriceps(IDatabase database, EntityCachePolicy cachePolicy)
		{
			// This policy object is shared by every source registered with dictCachePolicy below.
			// The caller's cachePolicy is used for the other cached sources.
			TricepsDictionaryCachePolicy dictCachePolicy = new TricepsDictionaryCachePolicy();
			// Every source below is handed _database, so the field has to be set before the first
			// source is built. If this line moved further down, each source would receive null.
			_database = database;

			// entitySource serves only the Site registration. Later multi-step registrations reuse
			// the separate variable source, and each reuse happens after the previous source was
			// passed to RegisterEntitySource, so reassigning the variable never loses a source.
			TricepsEntitySource entitySource;

			// Site uses the dictionary cache policy built here instead of the policy passed in.
			// The "CurrentSite" named query is attached to the source before registration so it is
			// available as soon as the source is registered.
			entitySource = new TricepsEntitySource(this, _database, typeof(Site), dictCachePolicy);
			entitySource.RegisterNamedQuery("CurrentSite", new SiteQuery(CurrentSite));
			RegisterEntitySource(entitySource);

			// SiteNumber and EnterpriseNumber take the caller's cachePolicy, whereas the Site and
			// Enterprise sources share dictCachePolicy. The policy is chosen per type on each
			// registration line and nowhere else in this constructor.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(SiteNumber), cachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(EnterpriseNumber), cachePolicy));

			// Agent and CounterAgent use the five-argument constructor with false as the last
			// argument, which most sources omit. Agent pairs it with dictCachePolicy and
			// CounterAgent with cachePolicy, so the flag and the policy are chosen independently.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Agent), dictCachePolicy, false));
			// Within the balance group only BalanceType shares dictCachePolicy; AgentBalance and
			// BalanceChange go through the caller's policy. Contact, at the end of this group, is
			// back on the shared policy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(BalanceType), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AgentBalance), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(BalanceChange), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(CounterAgent), cachePolicy, false));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(BankAccount), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Address), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Contact), dictCachePolicy));

			// The Enterprise source shares the same dictCachePolicy object as Site and Agent,
			// while its marker and agent link types use cachePolicy. Enterprise has a typed
			// collection, but no child collection or named query is attached to it here.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Enterprise), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(EnterpriseMarker), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(EnterpriseAgent), cachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Vendor), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Measure), dictCachePolicy));

			// In the product group, Product, ProductCodeType and ProductGroup share
			// dictCachePolicy, while ProductCode, LegalProduct and the plural product types use
			// cachePolicy. Product's child collections (prices, measures, conditions, remainders,
			// kit items, supplier items, barcodes) are attached further down by their own sources,
			// not here.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductCodeType), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Product), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductCode), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(LegalProduct), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(PluralProduct), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(PluralProductItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductGroup), dictCachePolicy));

			// Campaign and its items use cachePolicy, and no child collection links them.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Campaign), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(CampaignItem), cachePolicy));

			// Country, Currency, CurrencyRate and PriceList all share dictCachePolicy. PriceList
			// is later named by the Price source as the parent type of a second Prices collection.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Country), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Currency), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(CurrencyRate), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(PriceList), dictCachePolicy));

			// VehicleModel alone in the vehicle group uses cachePolicy; VehicleVendor and Vehicle
			// share the dictionary policy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(VehicleVendor), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(VehicleModel), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Vehicle), dictCachePolicy));

			// The conversation step types share dictCachePolicy and are registered long before the
			// Conversation document, which is built without any policy argument.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ConversationStep), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ConversationStepMap), dictCachePolicy));

			TricepsEntitySource source;

			source = new TricepsEntitySource(this, _database, typeof(AgentVehicle), cachePolicy);
			// The child collection is attached before registration, so Agent exposes
			// "AgentVehicles" through each vehicle's Agent property from the start.
			source.RegisterChildCollection(typeof(Agent), "AgentVehicles", "Agent");
			RegisterEntitySource(source);

			// Note and the view types (report, folder, link) are plain cachePolicy sources without
			// queries or child collections.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Note), cachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ViewReport), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ViewFolder), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ViewLink), cachePolicy));

			// PriceHistory is a plain cachePolicy source registered just before Price. Only the
			// Price source below attaches child collections, so prices reach Product and PriceList
			// while price history rows reach neither through a collection.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(PriceHistory), cachePolicy));
			source = new TricepsEntitySource(this, _database, typeof(Price), cachePolicy);
			// A Price appears in two parent collections, both named "Prices": one on Product
			// through the Product property and one on PriceList through PriceList. The same row is
			// reached from either side.
			source.RegisterChildCollection(typeof(Product), "Prices", "Product");
			source.RegisterChildCollection(typeof(PriceList), "Prices", "PriceList");
			RegisterEntitySource(source);

			// In RegisterChildCollection the first argument is the parent type, the second the
			// collection name on that parent, and the third the child property that points at the
			// parent. For example, a ProductMeasure whose Product is product P is listed in P's
			// ProductMeasures. ProductCondition below follows the same build, attach, register
			// pattern.
			source = new TricepsEntitySource(this, _database, typeof(ProductMeasure), cachePolicy);
			source.RegisterChildCollection(typeof(Product), "ProductMeasures", "Product");
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(ProductCondition), cachePolicy);
			source.RegisterChildCollection(typeof(Product), "ProductConditions", "Product");
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(WarehouseItem), cachePolicy);
			// A WarehouseItem is listed under its Product as "Remainders" and under its Warehouse
			// as "Items". The two collection names differ even though both parents point at the
			// same rows.
			source.RegisterChildCollection(typeof(Product), "Remainders", "Product");
			source.RegisterChildCollection(typeof(Warehouse), "Items", "Warehouse");
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(ProductKitItem), cachePolicy);
			// The kit collection is keyed by ParentProduct, not Product. A kit item is listed
			// under the product it belongs to, not under the product it contains.
			source.RegisterChildCollection(typeof(Product), "ProductKitItems", "ParentProduct");
			RegisterEntitySource(source);

			// ProductBatch goes through the source variable but gets neither a child collection
			// nor a named query, so it ends up registered exactly like the one-line registrations.
			source = new TricepsEntitySource(this, _database, typeof(ProductBatch), cachePolicy);
			RegisterEntitySource(source);

			// Warehouse gets its own source only here, after WarehouseItem has already named it as
			// the parent of Items. RegisterChildCollection receives the parent as a Type, not as a
			// registered source. Warehouse shares dictCachePolicy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Warehouse), dictCachePolicy));

			// TransportItem takes cachePolicy, while its Transport header below is built without a
			// policy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(TransportItem), cachePolicy));

			// The line types from SaleItem to ExpenseBillItem are all plain cachePolicy sources.
			// For Sale, SaleReturn, WarehouseReserve, Invoice, WayBill, WayBillIn and ExpenseBill
			// the headers come later with named queries, so a header and its lines get different
			// constructor arguments. None of these line types is linked to a header through
			// RegisterChildCollection here.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(SaleItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(SaleReturnItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(WarehouseReserveItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(JournalItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(SaleDemandItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(InvoiceItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(WayBillItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(WayBillInItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ExpenseBillItem), cachePolicy));

			// Retail sale and retail return lines follow the same rule: cachePolicy here, and
			// their headers later without a policy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(RetailSaleItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(RetailSaleReturnItem), cachePolicy));

			// DeliveryRequestItem, whose DeliveryRequest property loads its header through the
			// entity domain when only the ID is held, is a plain cachePolicy source. The
			// DeliveryRequest header is registered later with the three document queries. The
			// associate, point and delivery item types also use cachePolicy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(DeliveryRequestItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(DeliveryRequestAssociate), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(DeliveryPoint), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(DeliveryItem), cachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(EntityTemplateMapping), cachePolicy));

			// The five delta types are registered together, each with cachePolicy and nothing else
			// attached.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(BalanceDelta), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(SupplyDelta), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(WarehouseReserveDelta), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(WarehouseItemDelta), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductOrderItemDelta), cachePolicy));

			// SiteReplicationInfo and WarehouseProductSequence are plain cachePolicy sources, as
			// is ExecutionRequest below.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(SiteReplicationInfo), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(WarehouseProductSequence), cachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ExecutionRequest), cachePolicy));
			
			// The discussion types all use cachePolicy, including DiscussionCategory, an audited
			// entity with no properties of its own. No child collection joins categories, topics
			// and messages here.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(DiscussionCategory), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(DiscussionTopic), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(DiscussionMessage), cachePolicy));

			// Contract classes and contract types share dictCachePolicy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ContractClass), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ContractType), dictCachePolicy));

			// The product order line, vehicle, change-item, status and sequence types all use
			// cachePolicy with no queries. The ProductOrder header itself is registered far below
			// with the false flag.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductOrderItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductOrderVehicle), cachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductOrderSupplierChangeItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductOrderClientChangeItem), cachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductOrderSupplierStatus), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductOrderSupplierStatusItem), cachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductOrderClientStatus), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductOrderClientStatusItem), cachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductOrderClientSequence), cachePolicy));

			// ForceMajeur and its items are plain cachePolicy sources, placed just before the
			// document section.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ForceMajeur), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ForceMajeurItem), cachePolicy));

			// Документы

			// Docs

			source = new TricepsEntitySource(this, _database, typeof(Conversation));
			// Conversation gets MoveDocument and ChangeDocumentSecurity but no
			// ChangeDocumentEnterprise. Its enterprise cannot be changed through a named query.
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
            // ChangeDocumentSecurity is bound on every source that also gets MoveDocument except
            // ProductSupplier, ProductOrderWorkflow, TeamMember and Bonus. Those four accept moves
            // but not security changes.
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(Transport));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			// The query name ChangeDocumentEnterprise is bound to the method
			// SetDocumentEnterprise, so the two names differ. Every source that offers this query
			// points at that one method.
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			// The quantity correction header is built without a policy, while its item type,
			// registered right after, uses cachePolicy. Combine and its two item types below
			// follow the same split.
			source = new TricepsEntitySource(this, _database, typeof(WarehouseQuantityCorrection));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(WarehouseQuantityCorrectionItem), cachePolicy));

			source = new TricepsEntitySource(this, _database, typeof(Combine));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(CombineItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(CombineItemComponent), cachePolicy));

			source = new TricepsEntitySource(this, _database, typeof(Payment));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			// Payment, together with Obligation below, are the only sources here that register
			// SignDocument.
			source.RegisterNamedQuery("SignDocument", new SignDocumentQuery(SignDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			// Obligation has signing but no ChangeDocumentEnterprise, unlike Payment above.
			source = new TricepsEntitySource(this, _database, typeof(Obligation));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("SignDocument", new SignDocumentQuery(SignDocument));
			source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			// Payment categories, subcategories and types share dictCachePolicy, but
			// PaymentTypeCategoryItem uses cachePolicy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(PaymentCategory), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(PaymentSubCategory), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(PaymentType), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(PaymentTypeCategoryItem), cachePolicy));

			// PaymentRequest takes the standard three document queries and no policy.
			source = new TricepsEntitySource(this, _database, typeof(PaymentRequest));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			// Supply headers take the move, enterprise and security queries, while the supply
			// lookups by name sit on the SupplyItem source that follows.
			source = new TricepsEntitySource(this, _database, typeof(Supply));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
			source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			// SupplyItem is built with no policy, unlike the sale and invoice lines above. It is
			// the only line type in this constructor that receives named queries.
			source = new TricepsEntitySource(this, _database, typeof(SupplyItem));
			// ForSale and ForReturn share the SupplyItemWarehouseQuery delegate type, and
			// LastProductSupply and FirstProductSupply share SupplyItemQuery. Each name is bound
			// to its own method, so the name decides which lookup runs.
			source.RegisterNamedQuery("ForSale", new SupplyItemWarehouseQuery(ForSale));
			source.RegisterNamedQuery("ForReturn", new SupplyItemWarehouseQuery(ForReturn));
			source.RegisterNamedQuery("LastProductSupply", new SupplyItemQuery(LastProductSupply));
            source.RegisterNamedQuery("FirstProductSupply", new SupplyItemQuery(FirstProductSupply));
			RegisterEntitySource(source);

			// LastSupplyProductInfo is a plain cachePolicy source registered right after the
			// supply lookups.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(LastSupplyProductInfo), cachePolicy));

			// SupplyReturn, and SupplyChange below, each repeat the three document queries with no
			// policy.
			source = new TricepsEntitySource(this, _database, typeof(SupplyReturn));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			// Supply return items get their own local variable, but only plain registration is
			// done with it. No queries or child collections are attached.
			TricepsEntitySource sourceReturnItem = new TricepsEntitySource(this, _database, typeof(SupplyReturnItem));
			RegisterEntitySource(sourceReturnItem);

			source = new TricepsEntitySource(this, _database, typeof(SupplyChange));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			// Like sourceReturnItem, sourceChangeItem is used once for plain registration and not
			// touched again in this constructor. The change item type is built without a policy.
			TricepsEntitySource sourceChangeItem = new TricepsEntitySource(this, _database, typeof(SupplyChangeItem));
			RegisterEntitySource(sourceChangeItem);

			// Sale and ProductOrder are among the few document sources that take cachePolicy and
			// the extra false argument, as Agent, CounterAgent and WebSiteUser do.
			source = new TricepsEntitySource(this, _database, typeof(Sale), cachePolicy, false);
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			// SaleReturn uses the three-argument constructor, so it gets neither cachePolicy nor
			// the false flag that Sale has.
			source = new TricepsEntitySource(this, _database, typeof(SaleReturn));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(WarehouseReserve));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			// Invoice, BankPayment, both waybill types, ExpenseBill, the retail documents,
			// DeliveryRequest and Delivery all repeat one block: build without a policy, bind
			// MoveDocument, ChangeDocumentEnterprise and ChangeDocumentSecurity, then register.
			// Each name is bound per source, so a further document type that should offer the same
			// three operations needs the same block.
			source = new TricepsEntitySource(this, _database, typeof(Invoice));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(BankPayment));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(WayBill));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(WayBillIn));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(ExpenseBill));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(RetailSale));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(RetailSaleReturn));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(RetailPayment));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			// DeliveryRequest registers no child collection, so its lines are not attached to it
			// as a collection here. The DeliveryRequestItem entity reaches its header through its
			// own DeliveryRequest and DeliveryRequestID properties.
			source = new TricepsEntitySource(this, _database, typeof(DeliveryRequest));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(Delivery));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			// ProductSupplierYMCode and DocumentRequest reuse source with cachePolicy but attach
			// nothing. DocumentRequest therefore offers no named query here, even though it has a
			// typed collection.
			source = new TricepsEntitySource(this, _database, typeof(ProductSupplierYMCode), cachePolicy);
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(DocumentRequest), cachePolicy);
			RegisterEntitySource(source);

			// ProductSupplier is cached with the dictionary policy yet still supports
			// MoveDocument, as ProductOrderWorkflow does further down.
			source = new TricepsEntitySource(this, _database, typeof(ProductSupplier), dictCachePolicy);
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(ProductSupplierItem), dictCachePolicy);
			// Supplier items are listed under their Product as "SupplierItems".
			source.RegisterChildCollection(typeof(Product), "SupplierItems", "Product");
			RegisterEntitySource(source);

            // The supplier agent and supplier contract type links use cachePolicy.
            RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductSupplierAgent), cachePolicy));
            RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductSupplierContractType), cachePolicy));

			// ProductOrderWorkflow gets only MoveDocument, as ProductSupplier does, and its items
			// below use cachePolicy.
			source = new TricepsEntitySource(this, _database, typeof(ProductOrderWorkflow), dictCachePolicy);
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			RegisterEntitySource(source);

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ProductOrderWorkflowItem), cachePolicy));

			source = new TricepsEntitySource(this, _database, typeof(ProductOrder), cachePolicy, false);
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			// The supply marker and the supplier and client change documents of product orders
			// repeat the three-query block without a policy.
			source = new TricepsEntitySource(this, _database, typeof(ProductOrderSupplyMarker));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(ProductOrderSupplierChange));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(ProductOrderClientChange));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			// End Docs


			// Конфигурация

			TricepsEntitySource userSource = new TricepsEntitySource(this, database, typeof(User));
			// Login, Logout, ChangePassword and DropPassword are bound only to the User source.
			// Callers reach them by these string names, so renaming one breaks every caller that
			// uses the old string.
			userSource.RegisterNamedQuery("Login", new LoginQuery(Login));
			userSource.RegisterNamedQuery("Logout", new LogoutQuery(Logout));
			userSource.RegisterNamedQuery("ChangePassword", new ChangePasswordQuery(ChangePassword));
			userSource.RegisterNamedQuery("DropPassword", new DropPasswordQuery(DropPassword));
			
			RegisterEntitySource(userSource);

			// WebSiteUser shares dictCachePolicy and passes the false flag. It is the only
			// configuration type here that does.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(WebSiteUser), dictCachePolicy, false));

			// The permission, allowed operation and user-agent links use cachePolicy, as do the
			// security group types after them.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(UserPermission), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AllowedOperation), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(UserAgent), cachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(SecurityGroup), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(SecurityGroupDefaultEntity), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(SecurityGroupAllowedOperation), cachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(RelationType), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(RelationProtoType), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(EntityRelation), cachePolicy));

			// Configuration roles, parameters, values and user-role links are plain cachePolicy
			// sources.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ConfigurationRole), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ConfigurationParameter), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ConfigurationParameterValue), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(UserConfigurationRole), cachePolicy));

			// ExportTemplate shares dictCachePolicy, while its history uses cachePolicy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ExportTemplate), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ExportTemplateHistory), cachePolicy));

			// ConductTemplate is registered before ConductTemplateItem, whose source names it as
			// the parent of Items. The template itself gets no queries.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ConductTemplate), cachePolicy));
			source = new TricepsEntitySource(this, _database, typeof(ConductTemplateItem), cachePolicy);
			// Template items are listed on ConductTemplate as "Items" through their
			// ConductTemplate property.
			source.RegisterChildCollection(typeof(ConductTemplate), "Items", "ConductTemplate");
			RegisterEntitySource(source);

			// CustomPropertyType shares dictCachePolicy; CustomEnum and CustomValue use
			// cachePolicy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(CustomPropertyType), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(CustomEnum), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(CustomValue), cachePolicy));

			// This source has its own variable and uses cachePolicy. Its two queries use the
			// different delegate types ProductOrderSupplierSequenceQuery and
			// ProductOrderSupplierSequenceQueryBySupplyItem, so each name expects its own call
			// signature.
			TricepsEntitySource  productOrderSupplierSequenceEntitySource;
			productOrderSupplierSequenceEntitySource = new TricepsEntitySource(this, _database, typeof(ProductOrderSupplierSequence), cachePolicy);
			
			// Both supplier-sequence lookups are reached by name only on this source. The second
			// name is bound to ListProductSupplierSequences, not to a method of the same name.
			productOrderSupplierSequenceEntitySource.RegisterNamedQuery("LastProductSupplierSequence", new ProductOrderSupplierSequenceQuery(LastProductSupplierSequence));
			productOrderSupplierSequenceEntitySource.RegisterNamedQuery("GetProductSupplierSequenceBySupplyItem", new ProductOrderSupplierSequenceQueryBySupplyItem(ListProductSupplierSequences));
			
			RegisterEntitySource(productOrderSupplierSequenceEntitySource);

			// Department and Qualification share dictCachePolicy; Mechanic and StationMechanic use
			// cachePolicy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Department), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Qualification), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Mechanic), cachePolicy));
			source = new TricepsEntitySource(this, _database, typeof(MechanicQualification), cachePolicy);
			// Qualifications of a mechanic are exposed on Mechanic through the Mechanic property.
			source.RegisterChildCollection(typeof(Mechanic), "Qualifications", "Mechanic");
			RegisterEntitySource(source);
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(StationMechanic), cachePolicy));

			// The material types and materials share dictCachePolicy, while material usages use
			// cachePolicy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AbstractMaterialType), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AbstractMaterial), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AbstractMaterialUsage), cachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AbstractOperationCondition), cachePolicy));

			// Here the policy runs against the material group: AbstractOperationType uses
			// cachePolicy while AbstractOperation shares dictCachePolicy. The two service types
			// below both share dictCachePolicy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AbstractOperationType), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AbstractOperation), dictCachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AbstractServiceType), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AbstractService), dictCachePolicy));

			// FilterType and Filter share dictCachePolicy; the group and group item expressions
			// use cachePolicy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(FilterType), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Filter), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(FilterGroupExpression), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(FilterGroupItemExpression), cachePolicy));

			// Service shares dictCachePolicy. Its items, operations, material usages,
			// applicability and conditions use cachePolicy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Service), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ServiceItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ServiceOperation), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ServiceOperationMaterialUsage), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ServiceApplicability), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ServiceCondition), cachePolicy));

			// Station and Post share dictCachePolicy.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Station), dictCachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Post), dictCachePolicy));
			// Assignment is the workshop document. It gets the same move, enterprise and security
			// queries as the trade documents.
			source = new TricepsEntitySource(this, _database, typeof(Assignment));
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			source.RegisterNamedQuery("ChangeDocumentEnterprise", new ChangeDocumentEnterpriseQuery(SetDocumentEnterprise));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
			RegisterEntitySource(source);

			// The seven assignment usage and item types are plain cachePolicy sources, and none is
			// attached to Assignment as a child collection here.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AssignmentServiceUsage), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AssignmentMechanicUsage), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AssignmentOperationUsage), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AssignmentMaterialUsage), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AssignmentProductUsage), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AssignmentProductItem), cachePolicy));
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AssignmentPostUsage), cachePolicy));

			// GlobalDBCommand and LargeData are plain cachePolicy sources, as is Popup below.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(GlobalDBCommand), cachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(LargeData), cachePolicy));
			source = new TricepsEntitySource(this, _database, typeof(Barcode), cachePolicy);
			// Barcode feeds a "Barcodes" collection on both Product and Agent through the same
			// "Reference" property. One barcode row therefore belongs to whichever of the two
			// types its Reference points at.
			source.RegisterChildCollection(typeof(Product), "Barcodes", "Reference");
			source.RegisterChildCollection(typeof(Agent), "Barcodes", "Reference");
			RegisterEntitySource(source);

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Popup), cachePolicy));

            // Task supports moving and security changes but not enterprise re-assignment.
            source = new TricepsEntitySource(this, _database, typeof(Task));
            source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
            source.RegisterNamedQuery("ChangeDocumentSecurity", new ChangeDocumentSecurityQuery(ChangeDocumentSecurity));
            RegisterEntitySource(source);

			source = new TricepsEntitySource(this, _database, typeof(TaskRelation), cachePolicy);
			// TaskRelation links two tasks. It shows up on the main task's DependingTasks through
			// TaskMain, and on the dependent task's DependingFromTasks through TaskDepend. Each
			// relation row is therefore counted in one collection of each of two different tasks.
			source.RegisterChildCollection(typeof(Task), "DependingTasks", "TaskMain");
			source.RegisterChildCollection(typeof(Task), "DependingFromTasks", "TaskDepend");
            RegisterEntitySource(source); 
			
			source = new TricepsEntitySource(this, _database, typeof(TaskMember), cachePolicy);
			// Members and requesters are separate child collections of Task, each keyed by its own
			// Task property.
			source.RegisterChildCollection(typeof(Task), "TaskMembers", "Task");
			RegisterEntitySource(source);
			source = new TricepsEntitySource(this, _database, typeof(TaskRequester), cachePolicy);
			source.RegisterChildCollection(typeof(Task), "TaskRequesters", "Task");
			RegisterEntitySource(source);
			
			// Team is registered before TeamMember, whose source names it as the parent of
			// TeamMembers.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Team), cachePolicy));
			source = new TricepsEntitySource(this, _database, typeof(TeamMember), cachePolicy);
			source.RegisterChildCollection(typeof(Team), "TeamMembers", "Team");
			// TeamMember is a child of Team and also accepts MoveDocument, although it uses the
			// ordinary cachePolicy.
			source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
			RegisterEntitySource(source);

            // AgentGroup is registered before AgentGroupMember, the type that names it as parent.
            RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(AgentGroup), cachePolicy));
            source = new TricepsEntitySource(this, _database, typeof(AgentGroupMember), cachePolicy);
            // Group members are exposed on AgentGroup as "AgentGroupMembers".
            source.RegisterChildCollection(typeof(AgentGroup), "AgentGroupMembers", "AgentGroup");
            RegisterEntitySource(source);

			// ExternalObjectBind and Picture are plain cachePolicy sources.
			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(ExternalObjectBind), cachePolicy));

			RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(Picture), cachePolicy));

            // Bonus accepts MoveDocument but none of the other document queries.
            source = new TricepsEntitySource(this, _database, typeof(Bonus), cachePolicy);
            source.RegisterNamedQuery("MoveDocument", new MoveDocumentQuery(MoveDocument));
            RegisterEntitySource(source);
            // BonusTemplate and BonusAppliesTo are the last sources registered. A further entity
            // type is added with one more registration in this constructor, choosing its policy,
            // the optional false flag, named queries and child collections the way the lines above
            // do.
            RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(BonusTemplate), cachePolicy));
            RegisterEntitySource(new TricepsEntitySource(this, _database, typeof(BonusAppliesTo), cachePolicy));
		}
	}
}
