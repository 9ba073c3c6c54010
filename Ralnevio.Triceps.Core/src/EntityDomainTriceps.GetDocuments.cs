/*
 * Looks up domain entities for the partial EntityDomainTriceps class by delegating to the
 * inherited Load and List methods, passing the entity type plus an EntityID, a Guid, or a
 * Condition built from Jacar expressions. Most methods are one-line lookups that cast Load's
 * result to the requested type. A few build property conditions by name, code, OEM, reference and
 * tag, status type, or currency pair and validity date. Four name lookups share one stored
 * condition field and overwrite its Name parameter on each call. The two collection lookups reduce
 * List's result to a single element or null.
 */
using System;
using Elvezo.Collections;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
	public partial class EntityDomainTriceps : EntityDomainSourced
	{
		#region VehicleModel
		public VehicleModel GetVehicleModel(VehicleVendor vendor, string modelName)
		{
			// Both clauses must hold: the model's VehicleVendor must equal the given vendor and
			// its Name must equal modelName, so the same model name under two vendors is told
			// apart by the vendor.
			var conditionExpression = Expression.And(Expression.Equal(
				Expression.Property("VehicleVendor"), Expression.Constant(vendor)),
				Expression.Equal(
				Expression.Property("Name"), Expression.Constant(modelName)));
			var condition = new Condition(conditionExpression);
			// A fresh Condition is built on every call and passed to Load's "Condition" query, so
			// nothing carries over between calls, unlike the name lookups further down that reuse
			// one stored condition.
			return (VehicleModel)this.Load(typeof(VehicleModel), "Condition", condition);
		}
		#endregion
	    #region Vehicle
		/// <summary>
		/// Most entity types in this class get this pair of loaders: one takes the EntityID key and
		/// the overload below takes the Guid uuid, and both simply cast what Load returns.
		/// </summary>
		public Vehicle GetVehicle( EntityID id )
		{
		    // The explicit cast throws InvalidCastException if Load hands back an object of
		    // another type; a null result passes through the cast as null.
		    return (Vehicle) Load(typeof(Vehicle), id);
		}
		public Vehicle GetVehicle( System.Guid uuid )
		{
		    return (Vehicle) Load(typeof(Vehicle), uuid);
		}
		#endregion

		#region ViewReport
		/// <summary>
		/// ViewReport, like PluralProductItem and several order change items below, has only a Guid
		/// lookup in this class.
		/// </summary>
		public ViewReport GetViewReport(System.Guid uuid)
		{
			return (ViewReport)Load(typeof(ViewReport), uuid);
		}
		#endregion
		#region JournalItem
		public JournalItem GetJournalItem( EntityID id )
		{
			return (JournalItem) Load(typeof(JournalItem), id);
		}
		public JournalItem GetJournalItem( System.Guid uuid )
		{
			return (JournalItem) Load(typeof(JournalItem), uuid);
		}
		#endregion
		#region Vendor
		public Vendor GetVendor(string name)
		{
			// _conditionNameEquals is one field shared by GetVendor, GetMeasure(string),
			// GetProductSupplier and GetAgent(string); its Name parameter still holds whatever the
			// last of these calls set, so it must be overwritten here before Load runs.
			_conditionNameEquals.SetParameterValue("Name", name);
			// The same Condition object serves all four name lookups; only the type passed to Load
			// changes, so the Name equality is checked against Vendor entities here.
			return (Vendor)Load(typeof(Vendor), "Condition", _conditionNameEquals);
		}
		#endregion
		#region Measure
		public Measure GetMeasure(string name)
		{
			// Overwrites the shared Name parameter just as GetVendor does, then runs the same
			// condition against Measure instead of Vendor.
			_conditionNameEquals.SetParameterValue("Name", name);
			return (Measure)(Load(typeof(Measure), "Condition", _conditionNameEquals));
		}
		#endregion
		#region SiteReplicationInfo
		public SiteReplicationInfo GetSiteReplicationInfo(EntityID id)
		{
		    return (SiteReplicationInfo) Load(typeof(SiteReplicationInfo), id);
		}
		#endregion
		#region ProductSupplier
		public ProductSupplier GetProductSupplier(string name)
		{
			// Same shared-condition sequence as GetVendor: set Name first, then load, here for
			// ProductSupplier.
			_conditionNameEquals.SetParameterValue("Name", name);
			return (ProductSupplier)Load(typeof(ProductSupplier), "Condition", _conditionNameEquals);
		}
		#endregion
		#region Agent
		public Agent GetAgent(string name)
		{
			// Agent by name goes through the shared condition; the EntityID overload of GetAgent
			// at the end of the class loads by key instead.
			_conditionNameEquals.SetParameterValue("Name", name);
			return (Agent)Load(typeof(Agent), "Condition", _conditionNameEquals);
		}
		#endregion
		#region Product
		/// <summary>
		/// Key lookup of a single Product; GetProduct(string) below returns a collection matched on
		/// OEM.
		/// </summary>
		public Product GetProduct(EntityID id)
		{
			return (Product)Load(typeof(Product), id);
		}
		#endregion
		#region LargeData
	    #region LargeData

	    public LargeData GetLargeData(EntityID id)
		{
		    return (LargeData) Load(typeof(LargeData), id);
		}
		public LargeData GetLargeData(System.Guid uuid)
		{
		    return (LargeData) Load(typeof(LargeData), uuid);
		}
		#endregion
		#region LargeData Extension
		/// <summary>
		/// Finds the LargeData attached to an entity under a given tag, matching the owner by both
		/// its value and its type name.
		/// </summary>
		public LargeData GetLargeData(TricepsEntityBase reference, string tag)
		{
			// Reference is compared with the entity object itself as the constant, whereas the
			// ReferenceOut lookup further down compares with the entity's ID value.
			var referenceCondition = Expression.Equal(Expression.Property("Reference"),
				Expression.Constant(reference));
			// ReferenceType is matched with reference.GetType().Name, the runtime type's simple
			// name without namespace, so a subclass instance is matched under the subclass name; a
			// null reference throws NullReferenceException at this call.
			var referenceTypeCondition = Expression.Equal(Expression.Property("ReferenceType"),
				Expression.Constant(reference.GetType().Name));
			var referenceAndType = Expression.And(referenceCondition, referenceTypeCondition);

			var tagCondition = Expression.Equal(Expression.Property("Tag"), Expression.Constant(tag));

			// All three clauses must hold; for example a Product entity with tag "photo" matches
			// only LargeData whose Reference is that entity, whose ReferenceType is "Product", and
			// whose Tag is "photo".
			var condition = new Condition(Expression.And(referenceAndType, tagCondition));
			return (LargeData) Load(typeof (LargeData), "Condition", condition);
		}
		#endregion

		#endregion
		#region Measure
		//=============ct:method1.tpl=============
		public Measure GetMeasure(EntityID id)
		{
		    // Key-based GetMeasure overloads; the string overload above finds a Measure by Name
		    // through the shared condition instead.
		    return (Measure) Load(typeof(Measure), id);
		}
		public Measure GetMeasure( System.Guid uuid )
		{
		    return (Measure) Load(typeof(Measure), uuid);
		}
		#endregion
		#region ProductCodeType
		/// <summary>
		/// ProductCodeType, SiteReplicationInfo and SupplyReturn are looked up only by EntityID in
		/// this class.
		/// </summary>
		public ProductCodeType GetProductCodeType(EntityID id)
		{
		    return (ProductCodeType) Load(typeof(ProductCodeType), id);
		}
		#endregion
		#region Product
		public Product GetProduct( System.Guid uuid )
		{
		    return (Product) Load(typeof(Product), uuid);
		}
		#endregion
		#region PluralProduct
		public PluralProduct GetPluralProduct(EntityID id)
		{
			return (PluralProduct)Load(typeof(PluralProduct), id);
		}
		public PluralProduct GetPluralProduct(System.Guid uuid)
		{
			return (PluralProduct)Load(typeof(PluralProduct), uuid);
		}
		#endregion
		#region PluralProductItem
		/// <summary>
		/// Only a Guid lookup exists for PluralProductItem, while PluralProduct above has both key
		/// forms.
		/// </summary>
		public PluralProductItem GetPluralProductItem(System.Guid uuid)
		{
			return (PluralProductItem)Load(typeof(PluralProductItem), uuid);
		}
		#endregion
		#region Product
		/// <summary>GetProduct by oem</summary>
		public ProductCollection GetProduct(string oem)
		{
			// Matches on the OEM property and goes through List rather than Load, so the result is
			// every product with that OEM as a ProductCollection, not a single Product.
			Condition condition = new Condition(Expression.Equal(
				Expression.Property("OEM"),
				Expression.Constant(oem)));

			return (ProductCollection) List(typeof(Product), "Condition", condition);
		}
		#endregion
		#region Campaign
		public Campaign GetCampaign( EntityID id )
		{
		    return (Campaign) Load(typeof(Campaign), id);
		}
		public Campaign GetCampaign( System.Guid uuid )
		{
		    return (Campaign) Load(typeof(Campaign), uuid);
		}
		#endregion
		#region CampaignItem
		public CampaignItem GetCampaignItem(EntityID id)
		{
			return (CampaignItem)Load(typeof(CampaignItem), id);
		}
		public CampaignItem GetCampaignItem(System.Guid uuid)
		{
			return (CampaignItem)Load(typeof(CampaignItem), uuid);
		}
		#endregion
		#region Warehouse
		public Warehouse GetWarehouse( EntityID id )
		{
		    return (Warehouse) Load(typeof(Warehouse), id);
		}
		public Warehouse GetWarehouse( System.Guid uuid )
		{
		    return (Warehouse) Load(typeof(Warehouse), uuid);
		}
		#endregion
		#region Sale
		public Sale GetSale(EntityID id)
		{
		    return (Sale) Load(typeof(Sale), id);
		}
		public Sale GetSale( System.Guid uuid )
		{
		    return (Sale) Load(typeof(Sale), uuid);
		}
		#endregion
		#region Assignment
		public Assignment GetAssignment( EntityID id)
		{
		    return (Assignment) Load(typeof(Assignment), id);
		}
		public Assignment GetAssignment( System.Guid uuid )
		{
		    return (Assignment) Load(typeof(Assignment), uuid);
		}
		#endregion
		#region SupplyReturn
		public SupplyReturn GetSupplyReturn( EntityID id)
		{
		    return (SupplyReturn) Load(typeof(SupplyReturn), id);
		}
		#endregion
		#region ProductOrderWorkflow
        /// <summary>
        /// Named GetWorkflow, but both overloads load and cast to ProductOrderWorkflow
        /// specifically.
        /// </summary>
        public ProductOrderWorkflow GetWorkflow(EntityID id)
		{
		    return (ProductOrderWorkflow)Load(typeof(ProductOrderWorkflow), id);
		}
        public ProductOrderWorkflow GetWorkflow(System.Guid uuid)
		{
		    return (ProductOrderWorkflow)Load(typeof(ProductOrderWorkflow), uuid);
		}
		#endregion
		#region ProductOrder
		public ProductOrder GetProductOrder(EntityID id)
		{
		    return (ProductOrder) Load(typeof(ProductOrder), id);
		}
		public ProductOrder GetProductOrder( System.Guid uuid )
		{
		    return (ProductOrder) Load(typeof(ProductOrder), uuid);
		}
		#endregion
		#region ProductOrderSupplierStatus
		public ProductOrderSupplierStatus GetProductOrderSupplierStatus(EntityID id)
		{
		    return (ProductOrderSupplierStatus) Load(typeof(ProductOrderSupplierStatus), id);
		}
		public ProductOrderSupplierStatus GetProductOrderSupplierStatus(ProductOrderStatusType statusType)
		{
			// The condition text refers to a named parameter @statusType; the value is bound by
			// name after the Condition is created and before List runs.
			var expression = Expression.Parse("Type=@statusType");
			var condition = new Condition(expression);
			condition.SetParameterValue("statusType", statusType);

			// List is used instead of Load, so any number of statuses of that type can come back
			// as a ProductOrderSupplierStatusCollection.
			var statuses = (ProductOrderSupplierStatusCollection)List(typeof(ProductOrderSupplierStatus), "Condition", condition);
			// A null or empty collection gives null; with several matches, for example three
			// statuses of the same type, only statuses[0], the first in List's order, is returned.
			return (statuses != null && statuses.Count > 0) ? statuses[0] : null;
		}
		public ProductOrderSupplierStatus GetProductOrderSupplierStatus( System.Guid uuid )
		{
		    return (ProductOrderSupplierStatus) Load(typeof(ProductOrderSupplierStatus), uuid);
		}
		#endregion
		#region ProductOrderItem
		/// <summary>
		/// Loads a ProductOrderItem by EntityID, the same call GetProductOrderItem(EntityID) makes
		/// further down.
		/// </summary>
		public ProductOrderItem ProductOrderItem(EntityID id)
		{
			return (ProductOrderItem)Load(typeof(ProductOrderItem), id);
		}
		#endregion
		#region ProductOrderClientStatus
		public ProductOrderClientStatus GetProductOrderClientStatus(EntityID id)
		{
		    return (ProductOrderClientStatus) Load(typeof(ProductOrderClientStatus), id);
		}

		public ProductOrderClientStatus GetProductOrderClientStatus( System.Guid uuid )
		{
		    return (ProductOrderClientStatus) Load(typeof(ProductOrderClientStatus), uuid);
		}
		#endregion
		#region ProductOrderSupplierChange
		public ProductOrderSupplierChange GetProductOrderSupplierChange(EntityID id)
		{
		    return (ProductOrderSupplierChange) Load(typeof(ProductOrderSupplierChange), id);
		}

		public ProductOrderSupplierChange GetProductOrderSupplierChange( System.Guid uuid )
		{
		    return (ProductOrderSupplierChange) Load(typeof(ProductOrderSupplierChange), uuid);
		}
		#endregion
		#region ProductOrderSupplierChangeItem
		public ProductOrderSupplierChangeItem GetProductOrderSupplierChangeItem( System.Guid uuid )
		{
		    return (ProductOrderSupplierChangeItem) Load(typeof(ProductOrderSupplierChangeItem), uuid);
		}
		#endregion
		#region ProductOrderSupplierSequence
		public ProductOrderSupplierSequence GetProductOrderSupplierSequence(EntityID id)
		{
			return (ProductOrderSupplierSequence)Load(typeof(ProductOrderSupplierSequence), id);
		}
		public ProductOrderSupplierSequence GetProductOrderSupplierSequence(System.Guid uuid)
		{
			return (ProductOrderSupplierSequence)Load(typeof(ProductOrderSupplierSequence), uuid);
		}
		#endregion
		#region ProductOrderSupplierSequence extension
		public ProductOrderSupplierSequence GetProductOrderSupplierSequence(TricepsEntityBase referenceOut)
		{
			// Finds the sequence entry whose outgoing reference is the given entity:
			// ReferenceOutType must equal the runtime type's simple name and ReferenceOut must
			// equal referenceOut.ID.Value, the raw key value rather than the entity object; a null
			// referenceOut throws at GetType.
			var condition = new Condition(Expression.And(
				Expression.Equal(Expression.Property("ReferenceOutType"), Expression.Constant(referenceOut.GetType().Name)),
				Expression.Equal(Expression.Property("ReferenceOut"), Expression.Constant(referenceOut.ID.Value))));

			return (ProductOrderSupplierSequence)Load(typeof(ProductOrderSupplierSequence), "Condition", condition);
		}
		#endregion
		#region ProductOrderClientChange
		public ProductOrderClientChange GetProductOrderClientChange(EntityID id)
		{
			return (ProductOrderClientChange) Load(typeof(ProductOrderClientChange), id);
		}
		public ProductOrderClientChange GetProductOrderClientChange( System.Guid uuid )
		{
			return (ProductOrderClientChange) Load(typeof(ProductOrderClientChange), uuid);
		}
		#endregion
		#region ProductOrderSupplyMarker
		public ProductOrderSupplyMarker GetProductOrderSupplyMarker( System.Guid uuid )
		{
		    return (ProductOrderSupplyMarker) Load(typeof(ProductOrderSupplyMarker), uuid);
		}
		#endregion
		#region ProductOrderClientChangeItem
		public ProductOrderClientChangeItem GetProductOrderClientChangeItem( System.Guid uuid )
		{
		    return (ProductOrderClientChangeItem) Load(typeof(ProductOrderClientChangeItem), uuid);
		}
		#endregion
		#region WayBill
		/// <summary>
		/// WayBill and WayBillIn follow the EntityID and Guid pattern; GetBill between them makes
		/// no Load call.
		/// </summary>
		public WayBill GetWayBill(EntityID id)
		{
		    return (WayBill) Load(typeof(WayBill), id);
		}
		
		//============ct:method-bill2way.tpl==============
		public Bill GetBill(EntityID id)
		{
			return null;
		}

		
		//=============ct:method1.tpl=============
		public WayBill GetWayBill( System.Guid uuid )
		{
		    return (WayBill) Load(typeof(WayBill), uuid);
		}
		#endregion
		#region WayBillIn
		public WayBillIn GetWayBillIn(EntityID id)
		{
		    return (WayBillIn) Load(typeof(WayBillIn), id);
		}
		public WayBillIn GetWayBillIn( System.Guid uuid )
		{
		    return (WayBillIn) Load(typeof(WayBillIn), uuid);
		}
		#endregion
		#region ExpenseBill
		public ExpenseBill GetExpenseBill(EntityID id)
		{
		    return (ExpenseBill)Load( typeof(ExpenseBill), id);
			
		}
		public ExpenseBill GetExpenseBill( System.Guid uuid )
		{
		    return (ExpenseBill)Load( typeof(ExpenseBill), uuid);
		}
		#endregion
		#region Invoice
		public Invoice GetInvoice(EntityID id)
		{
		    return (Invoice) Load(typeof(Invoice), id);
		}
		public Invoice GetInvoice( System.Guid uuid )
		{
		    return (Invoice) Load(typeof(Invoice), uuid);
		}
		#endregion
		#region RetailSale
		public RetailSale GetRetailSale(EntityID id)
		{
			return (RetailSale)Load(typeof(RetailSale), id);
		}
		public RetailSale GetRetailSale(Guid uuid)
		{
			return (RetailSale)Load(typeof(RetailSale), uuid);
		}
		#endregion

		#region RetailSaleReturn
		public RetailSaleReturn GetRetailSaleReturn(EntityID id)
		{
			return (RetailSaleReturn)Load(typeof(RetailSaleReturn), id);
		}
		public RetailSaleReturn GetRetailSaleReturn(Guid uuid)
		{
			return (RetailSaleReturn)Load(typeof(RetailSaleReturn), uuid);
		}
		#endregion

		#region RetailPayment
		public RetailPayment GetRetailPayment(EntityID id)
		{
			return (RetailPayment)Load(typeof(RetailPayment), id);
		}
		public RetailPayment GetRetailPayment(Guid uuid)
		{
			return (RetailPayment)Load(typeof(RetailPayment), uuid);
		}
		#endregion
		#region DeliveryRequest
		public DeliveryRequest GetDeliveryRequest(EntityID id)
		{
		    return (DeliveryRequest) Load(typeof(DeliveryRequest), id);
		}
		public DeliveryRequest GetDeliveryRequest( System.Guid uuid )
		{
		    return (DeliveryRequest) Load(typeof(DeliveryRequest), uuid);
		}
		#endregion
		#region Delivery
		public Delivery GetDelivery(EntityID id)
		{
		    return (Delivery) Load(typeof(Delivery), id);
		}
		public Delivery GetDelivery( System.Guid uuid )
		{
		    return (Delivery) Load(typeof(Delivery), uuid);
		}
		#endregion
		#region SaleReturn
		public SaleReturn GetSaleReturn( EntityID id )
		{
		    return (SaleReturn) Load(typeof(SaleReturn), id);
		}
		public SaleReturn GetSaleReturn( System.Guid uuid )
		{
		    return (SaleReturn) Load(typeof(SaleReturn), uuid);
		}
		#endregion
		#region SaleItem
		public SaleItem GetSaleItem(EntityID id)
		{
		    return (SaleItem) Load(typeof(SaleItem), id);
		}
		public SaleItem GetSaleItem(System.Guid uuid )
		{
		    return (SaleItem) Load(typeof(SaleItem), uuid);
		}
		#endregion
		#region SaleReturnItem
		public SaleReturnItem GetSaleReturnItem(EntityID id)
		{
		    return (SaleReturnItem) Load(typeof(SaleReturnItem), id);
		}
		public SaleReturnItem GetSaleReturnItem( System.Guid uuid )
		{
		    return (SaleReturnItem) Load(typeof(SaleReturnItem), uuid);
		}
		#endregion
		#region ProductOrderItem
		public ProductOrderItem GetProductOrderItem(EntityID id)
		{
			return (ProductOrderItem)Load(typeof(ProductOrderItem), id);
		}
		public ProductOrderItem GetProductOrderItem( System.Guid uuid )
		{
		    return (ProductOrderItem) Load(typeof(ProductOrderItem), uuid);
		}
		#endregion
		#region WarehouseItem
		public WarehouseItem GetWarehouseItem(EntityID id)
		{
		    return (WarehouseItem) Load(typeof(WarehouseItem), id);
		}
		public WarehouseItem GetWarehouseItem( System.Guid uuid )
		{
		    return (WarehouseItem) Load(typeof(WarehouseItem), uuid);
		}
		#endregion
		#region PriceList
		public PriceList GetPriceList(EntityID id)
		{
		    return (PriceList) Load(typeof(PriceList), id);
		}
		#endregion
		#region PriceList extension
		/// <summary>
		/// Code lookup for price lists goes through List so the number of matches can be checked
		/// before one is returned.
		/// </summary>
		public PriceList GetPriceList(string code)
		{
		    Condition condition = new Condition(Expression.Equal(
                Expression.Property("Code"), Expression.Constant(code)));
		    PriceListCollection priceLists = 
                (PriceListCollection)List(typeof (PriceList), "Condition", condition);

		    // Only a unique match is returned: no match gives null, and two price lists sharing a
		    // code also give null, whereas GetCurrency(string) passes its code condition straight
		    // to Load.
		    return (priceLists.Count != 1) ? null : priceLists[0];
		}
		#endregion
		#region PriceList
		public PriceList GetPriceList( System.Guid uuid )
		{
		    return (PriceList) Load(typeof(PriceList), uuid);
		}
		#endregion
		#region Currency
		public Currency GetCurrency(EntityID id)
		{
		    return (Currency) Load(typeof(Currency), id);
		}

		public Currency GetCurrency( System.Guid uuid )
		{
		    return (Currency) Load(typeof(Currency), uuid);
		}

		/// <summary>
		/// Finds a Currency whose Code equals the given code and returns whatever Load yields for
		/// that condition, with no count check as in GetPriceList(string).
		/// </summary>
		public Currency GetCurrency(string code)
		{
		    Condition condition = new Condition(Expression.Equal(
		        Expression.Property("Code"), Expression.Constant(code)));

		    return (Currency)Load(typeof(Currency), "Condition", condition);
		}
		#endregion
		#region CurrencyRate
		public CurrencyRate GetCurrencyRate(Currency currencyFrom, Currency currencyTo,
				DateTime date, bool exactDates)
		{ 
			// Matches a rate stored in either direction: asking for A to B also finds a rate
			// stored as B to A, so callers get the record without knowing which way it was saved,
			// and the returned CurrencyFrom may be currencyTo.
			Expression sameCondition =
				Expression.Or(
					Expression.And(
						Expression.Equal(Expression.Property("CurrencyFrom"),Expression.Constant(currencyFrom)),
						Expression.Equal(Expression.Property("CurrencyTo"),Expression.Constant(currencyTo))),
					Expression.And(
						Expression.Equal(Expression.Property("CurrencyFrom"),Expression.Constant(currencyTo)),
						Expression.Equal(Expression.Property("CurrencyTo"),Expression.Constant(currencyFrom))));

			// dateCondition stays null unless exactDates is set, and is then passed to
			// Expression.And unchanged as the second operand.
			Expression dateCondition = null;
			if (exactDates)
			{
				// With exactDates the rate must be valid on the date in a half-open range,
				// ValidFrom <= date < ValidTo; a rate with ValidFrom on day 10 and ValidTo on day
				// 20 matches a date on day 10 but not one on day 20.
				dateCondition = 
					Expression.And(Expression.LessOrEqual(Expression.Property("ValidFrom"), Expression.Constant(date)),
									Expression.Greater(Expression.Property("ValidTo"), Expression.Constant(date)));
			}

			// The currency-pair clause and the date clause are combined with And, so with
			// exactDates a rate must satisfy both the pair match and the validity range.
			Condition condition = new Condition(Expression.And(sameCondition, dateCondition));

			return (CurrencyRate)Load(typeof(CurrencyRate), "Condition", condition);
		}
		#endregion
		#region CustomPropertyType
		public CustomPropertyType GetCustomPropertyType(EntityID id)
		{
		    return (CustomPropertyType) Load(typeof(CustomPropertyType), id);
		}
		public CustomPropertyType GetCustomPropertyType( System.Guid uuid )
		{
		    return (CustomPropertyType) Load(typeof(CustomPropertyType), uuid);
		}
		#endregion
		#region Price
		public Price GetPrice(EntityID id)
		{
			return (Price)Load(typeof(Price), id);
		}
		public Price GetPrice(Guid uuid)
		{
			return (Price)Load(typeof(Price), uuid);
		}
		#endregion
		#region WarehouseReserve
		/// <summary>
		/// WarehouseReserve uses the usual pair of EntityID and Guid loaders.
		/// </summary>
		public WarehouseReserve GetWarehouseReserve(EntityID id)
		{
		    return (WarehouseReserve) Load(typeof(WarehouseReserve), id);
		}
		public WarehouseReserve GetWarehouseReserve(System.Guid uuid)
		{
		    return (WarehouseReserve) Load(typeof(WarehouseReserve), uuid);
		}
	    #endregion

        #region Agent
        /// <summary>
        /// Key-based counterpart of GetAgent(string), which finds an Agent by name through the
        /// shared condition.
        /// </summary>
        public Agent GetAgent(EntityID id)
        {
            return (Agent) Load(typeof(Agent), id);
        }
        #endregion

        #region Bonus
        /// <summary>
        /// Bonus, BonusTemplate and Enterprise are loaded only by EntityID; no Guid overload is
        /// declared for them in this class.
        /// </summary>
        public Bonus GetBonus(EntityID id)
        {
            return (Bonus) Load(typeof (Bonus), id);
        }
        #endregion

        #region BonusTemplate
        public BonusTemplate GetBonusTemplate(EntityID id)
        {
            return (BonusTemplate) Load(typeof (BonusTemplate), id);
        }
        #endregion

        #region Enterprise
        public Enterprise GetEnterprise(EntityID id)
        {
            return (Enterprise) Load(typeof (Enterprise), id);
        }
        #endregion
    }
}
