/*
 * Query helpers for the entity domain that return typed collections of entities filtered by
 * equality on one or two properties. Most methods build a Condition from Expression.Equal over a
 * property name and a constant, pass it to the inherited List under the "Condition" key, and cast
 * the result to the matching collection type. A few then reshape the result: barcodes are resolved
 * to distinct agents, delivery points are sorted, and contract-type links are unwrapped into their
 * suppliers. Payment, bonus and reserve lookups match both an object reference and a type tag
 * string. These methods keep no state of their own, and each one reaches data only through List,
 * Load or ListBarcodes.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
	public partial class EntityDomainTriceps : EntityDomainSourced
	{
		#region CORE

		/// <summary>
		/// Lists assignments whose Vehicle property equals the given vehicle; the explicit cast
		/// throws InvalidCastException if List returns a different collection type.
		/// </summary>
		public AssignmentCollection ListAssignments(Vehicle vehicle)
		{
			return (AssignmentCollection)List(typeof(Assignment), "Condition", new Condition(Expression.Equal(Expression.Property("Vehicle"), Expression.Constant(vehicle))));
		}

		/// <summary>
		/// Lists the mechanic usages whose AssignmentServiceUsage property equals the given usage.
		/// </summary>
		public AssignmentMechanicUsageCollection ListAssignmentMechanicUsages(AssignmentServiceUsage asu)
		{
			return (AssignmentMechanicUsageCollection)List(typeof(AssignmentMechanicUsage), "Condition", new Condition(Expression.Equal(Expression.Property("AssignmentServiceUsage"), Expression.Constant(asu))));
		}

		/// <summary>
		/// Resolves a barcode to agents: a null or empty barcode returns an empty collection
		/// without any query, otherwise barcodes filtered by the type name "Agent" are looked up
		/// and their references collected.
		/// </summary>
		public AgentCollection ListAgents(string barcode)
		{
			AgentCollection collection = new AgentCollection();
			if (!String.IsNullOrEmpty(barcode))
			{
				BarcodeCollection barcodeCollection = ListBarcodes(barcode, typeof(Agent).Name);
				foreach (Barcode barcodeEntity in barcodeCollection)
				{
					// Skips barcodes with no Reference and adds each agent only once, so two
					// barcodes pointing at the same agent yield a single entry.
					if (barcodeEntity.Reference != null && !collection.Contains(barcodeEntity.Reference))
					{
						collection.Add(barcodeEntity.Reference);
					}
				}
			}
			return collection;
		}

		/// <summary>
		/// Matches Name exactly as a constant, so this is not a partial or pattern search.
		/// </summary>
		public AgentCollection ListAgentsByName(String name)
		{
			return (AgentCollection)List(typeof(Agent), "Condition", new Condition(Expression.Equal(Expression.Property("Name"), Expression.Constant(name)))); ;
		}

		/// <summary>
		/// Loads a single Service by id and casts it; what comes back for an unknown id depends on
		/// Load.
		/// </summary>
		public Service GetService(EntityID id)
		{
			return (Service)Load(typeof(Service), id);
		}

		/// <summary>
		/// Lists every Service with no condition applied.
		/// </summary>
		public ServiceCollection ListServices()
		{
			return (ServiceCollection)List(typeof(Service));
		}

		public ServiceCollection ListServicesByName(String name)
		{
			return (ServiceCollection)List(typeof(Service), "Condition", new Condition(Expression.Equal(Expression.Property("Name"), Expression.Constant(name))));
		}

		public AbstractOperationCollection ListAbstractOperationsByName(String name)
		{
			return (AbstractOperationCollection)List(typeof(AbstractOperation), "Condition", new Condition(Expression.Equal(Expression.Property("Name"), Expression.Constant(name))));
		}

		/// <summary>
		/// Lists every mechanic regardless of the Obsolete flag; the overload below filters on it.
		/// </summary>
		public MechanicCollection ListMechanics()
		{
			return (MechanicCollection)List(typeof(Mechanic));
		}

		/// <summary>
		/// Maps the flag onto Obsolete inverted: active = true selects mechanics with Obsolete ==
		/// false, and active = false selects those with Obsolete == true.
		/// </summary>
		public MechanicCollection ListMechanics(Boolean active)
		{
			return (MechanicCollection)List(typeof(Mechanic), "Condition", new Condition(Expression.Equal(Expression.Property("Obsolete"), Expression.Constant(!active))));
		}

		public PriceCollection ListPrices(PriceList priceList)
		{
			return (PriceCollection)List(typeof(Price), "Condition", new Condition(Expression.Equal(Expression.Property("PriceList"), Expression.Constant(priceList))));
		}

		/// <summary>
		/// Both conditions must hold, because they are joined with And: only prices in this price
		/// list and for this product are returned.
		/// </summary>
		public PriceCollection ListPrices(PriceList priceList, Product product)
		{
			ExpressionEqual x = Expression.Equal(Expression.Property("PriceList"), Expression.Constant(priceList));
			ExpressionEqual y = Expression.Equal(Expression.Property("Product"), Expression.Constant(product));
			Condition condition = new Condition(Expression.And(x, y));
			return (PriceCollection)List(typeof(Price), "Condition", condition);
		}

		public PriceCollection ListPrices(Product product)
		{
			return (PriceCollection)List(typeof(Price), "Condition", new Condition(Expression.Equal(Expression.Property("Product"), Expression.Constant(product))));
		}

		public ProductConditionCollection ListProductConditions(Product product)
		{
			return (ProductConditionCollection)List(typeof(ProductCondition), "Condition", new Condition(Expression.Equal(Expression.Property("Product"), Expression.Constant(product))));
		}

		public DeliveryRequestCollection ListDeliveryRequests(Delivery delivery)
		{
			return (DeliveryRequestCollection)List(typeof(DeliveryRequest), "Condition", new Condition(Expression.Equal(Expression.Property("Delivery"), Expression.Constant(delivery))));
		}

		public DeliveryItemCollection ListDeliveryItems(Delivery delivery)
		{
			return (DeliveryItemCollection)List(typeof(DeliveryItem), "Condition", new Condition(Expression.Equal(Expression.Property("Delivery"), Expression.Constant(delivery))));
		}

		public DeliveryItemCollection ListDeliveryItems(DeliveryRequest deliveryRequest)
		{
			return (DeliveryItemCollection)List(typeof(DeliveryItem), "Condition", new Condition(Expression.Equal(Expression.Property("DeliveryRequest"), Expression.Constant(deliveryRequest))));
		}

		/// <summary>
		/// Loads the points of the delivery and returns the result of Sort, so callers get them in
		/// the collection's sort order rather than in load order.
		/// </summary>
		public DeliveryPointCollection ListDeliveryPoints(Delivery delivery)
		{
			DeliveryPointCollection deliveryPoints = (DeliveryPointCollection)List(typeof(DeliveryPoint), "Condition", new Condition(Expression.Equal(Expression.Property("Delivery"), Expression.Constant(delivery))));
			return deliveryPoints.Sort();
		}

		/// <summary>
		/// Finds the link entities for the contract type, then returns the ProductSupplier of each
		/// link in link order; nulls and repeated suppliers are not filtered out.
		/// </summary>
		public ProductSupplierCollection ListContractTypeProductSuppliers(ContractType contractType)
		{
			ProductSupplierContractTypeCollection contractTypeProductSuppliers = (ProductSupplierContractTypeCollection)List(typeof(ProductSupplierContractType), "Condition", new Condition(Expression.Equal(Expression.Property("ContractType"), Expression.Constant(contractType))));
			ProductSupplierCollection productSuppliers = new ProductSupplierCollection();
			foreach (ProductSupplierContractType supplier in contractTypeProductSuppliers)
			{
				productSuppliers.Add(supplier.ProductSupplier);
			}
			return productSuppliers;
		}

		#endregion

		#region PROMO

		/// <summary>
		/// Lists campaign items that refer to the given product, across all campaigns.
		/// </summary>
		public CampaignItemCollection ListCampaignItems(Product product)
		{
			return (CampaignItemCollection)List(typeof(CampaignItem), "Condition", new Condition(Expression.Equal(Expression.Property("Product"), Expression.Constant(product))));
		}

		/// <summary>
		/// Lists the items belonging to one campaign.
		/// </summary>
		public CampaignItemCollection ListCampaignItems(Campaign campaign)
		{
			return (CampaignItemCollection)List(typeof(CampaignItem), "Condition", new Condition(Expression.Equal(Expression.Property("Campaign"), Expression.Constant(campaign))));
		}

		#endregion

		#region FINANCE

		/// <summary>
		/// Payments are matched on both Reference and a ReferenceType tag; the tag literal differs
		/// per overload: "sale", "ProductOrder", "supply" and "salereturn".
		/// </summary>
		[Obsolete("Заменяем Reference на Relation")]
		public PaymentCollection ListPayments(Sale sale)
		{
			Expression expressionReference = Expression.Equal(Expression.Property("Reference"), Expression.Constant(sale));
			Expression expressionReferenceType = Expression.Equal(Expression.Property("ReferenceType"), Expression.Constant("sale"));
			Condition condition = new Condition(Expression.And(expressionReference, expressionReferenceType));

			return (PaymentCollection)List(typeof(Payment), "Condition", condition);
		}

		/// <summary>
		/// Same pattern as the Sale overload, but with the tag "ProductOrder", and this overload
		/// carries no Obsolete attribute.
		/// </summary>
		public PaymentCollection ListPayments(ProductOrder ProductOrder)
		{
			Expression expressionReference = Expression.Equal(Expression.Property("Reference"), Expression.Constant(ProductOrder));
			Expression expressionReferenceType = Expression.Equal(Expression.Property("ReferenceType"), Expression.Constant("ProductOrder"));
			Condition condition = new Condition(Expression.And(expressionReference, expressionReferenceType));

			return (PaymentCollection)List(typeof(Payment), "Condition", condition);
		}

		[Obsolete("Заменяем Reference на Relation")]
		public PaymentCollection ListPayments(Supply supply)
		{
			Expression expressionReference = Expression.Equal(Expression.Property("Reference"), Expression.Constant(supply));
			Expression expressionReferenceType = Expression.Equal(Expression.Property("ReferenceType"), Expression.Constant("supply"));
			Condition condition = new Condition(Expression.And(expressionReference, expressionReferenceType));

			return (PaymentCollection)List(typeof(Payment), "Condition", condition);
		}

		[Obsolete("Заменяем Reference на Relation")]
		public PaymentCollection ListPayments(SaleReturn saleReturn)
		{
			Expression expressionReference = Expression.Equal(Expression.Property("Reference"), Expression.Constant(saleReturn));
			Expression expressionReferenceType = Expression.Equal(Expression.Property("ReferenceType"), Expression.Constant("salereturn"));
			Condition condition = new Condition(Expression.And(expressionReference, expressionReferenceType));

			return (PaymentCollection)List(typeof(Payment), "Condition", condition);
		}

		/// <summary>
		/// The tag is taken from the runtime type name, so a Sale instance yields "Sale", not the
		/// "sale" literal used above. Overload resolution picks the specific Sale overload only
		/// when the argument's static type is Sale. A null argument throws NullReferenceException
		/// at GetType.
		/// </summary>
		[Obsolete("Заменяем Reference на Relation")]
		public PaymentCollection ListPayments(TricepsEntityBase entityBase)
		{
			Expression expressionReference = Expression.Equal(Expression.Property("Reference"), Expression.Constant(entityBase));
			Expression expressionReferenceType = Expression.Equal(Expression.Property("ReferenceType"), Expression.Constant(entityBase.GetType().Name));
			Condition condition = new Condition(Expression.And(expressionReference, expressionReferenceType));

			return (PaymentCollection)List(typeof(Payment), "Condition", condition);
		}

		/// <summary>
		/// Selects bonuses whose ReferenceOut is this entity and whose ReferenceOutType equals its
		/// runtime type name; a null argument throws at GetType.
		/// </summary>
		public BonusCollection ListUsedBonuses(TricepsEntityBase entityBase)
		{
			Expression expressionReference = Expression.Equal(Expression.Property("ReferenceOut"), Expression.Constant(entityBase));
			Expression expressionReferenceType = Expression.Equal(Expression.Property("ReferenceOutType"), Expression.Constant(entityBase.GetType().Name));
			Condition condition = new Condition(Expression.And(expressionReference, expressionReferenceType));

			return (BonusCollection)List(typeof(Bonus), "Condition", condition);
		}

		#endregion

		#region WAREHOUSE

		/// <summary>
		/// Reserves are tied to a document the same way payments are, by Reference plus a lowercase
		/// "sale" tag.
		/// </summary>
		public WarehouseReserveCollection ListReserves(Sale sale)
		{
			Expression expressionReference = Expression.Equal(Expression.Property("Reference"), Expression.Constant(sale));
			Expression expressionReferenceType = Expression.Equal(Expression.Property("ReferenceType"), Expression.Constant("sale"));
			Condition condition = new Condition(Expression.And(expressionReference, expressionReferenceType));

			return (WarehouseReserveCollection)List(typeof(WarehouseReserve), "Condition", condition);
		}

		/// <summary>
		/// Same as above, but with the "supply" tag for supply documents.
		/// </summary>
		public WarehouseReserveCollection ListReserves(Supply supply)
		{
			Expression expressionReference = Expression.Equal(Expression.Property("Reference"), Expression.Constant(supply));
			Expression expressionReferenceType = Expression.Equal(Expression.Property("ReferenceType"), Expression.Constant("supply"));
			Condition condition = new Condition(Expression.And(expressionReference, expressionReferenceType));

			return (WarehouseReserveCollection)List(typeof(WarehouseReserve), "Condition", condition);
		}

		/// <summary>
		/// Lists products whose Vendor property equals the given vendor.
		/// </summary>
		public ProductCollection ListProducts(Vendor vendor)
		{
			return (ProductCollection)List(typeof(Product), "Condition", new Condition(Expression.Equal(Expression.Property("Vendor"), Expression.Constant(vendor))));
		}

		/// <summary>
		/// Lists products that use the given measure.
		/// </summary>
		public ProductCollection ListProducts(Measure measure)
		{
			return (ProductCollection)List(typeof(Product), "Condition", new Condition(Expression.Equal(Expression.Property("Measure"), Expression.Constant(measure))));
		}

		/// <summary>
		/// Lists every product batch, unfiltered.
		/// </summary>
		public ProductBatchCollection ListProductBatches()
		{
			return (ProductBatchCollection)List(typeof(ProductBatch));
		}

		/// <summary>
		/// Lists the batches of one product.
		/// </summary>
		public ProductBatchCollection ListProductBatches(Product product)
		{
			return (ProductBatchCollection)List(typeof(ProductBatch), "Condition", new Condition(Expression.Equal(Expression.Property("Product"), Expression.Constant(product))));
		}

		#endregion

		#region VEHICLE

		/// <summary>
		/// Lists every vehicle, unfiltered.
		/// </summary>
		public VehicleCollection ListVehicles()
		{
			return (VehicleCollection)List(typeof(Vehicle));
		}

		/// <summary>
		/// Filters vehicles on their Vendor property, which here holds a VehicleVendor rather than
		/// the product Vendor type.
		/// </summary>
		public VehicleCollection ListVehicles(VehicleVendor vendor)
		{
			return (VehicleCollection)List(typeof(Vehicle), "Condition", new Condition(Expression.Equal(Expression.Property("Vendor"), Expression.Constant(vendor))));
		}

		/// <summary>
		/// Filters on the Vehicle entity's own Agent property, unlike ListAgentVehicles, which
		/// queries the AgentVehicle link entities.
		/// </summary>
		public VehicleCollection ListVehicles(Agent agent)
		{
			return (VehicleCollection)List(typeof(Vehicle), "Condition", new Condition(Expression.Equal(Expression.Property("Agent"), Expression.Constant(agent))));
		}
		#endregion

		#region AGENT
		/// <summary>
		/// Returns the AgentVehicle link records for the agent, not the vehicles themselves.
		/// </summary>
		public AgentVehicleCollection ListAgentVehicles(Agent agent)
		{
			return (AgentVehicleCollection)List(typeof(AgentVehicle), "Condition", new Condition(Expression.Equal(Expression.Property("Agent"), Expression.Constant(agent))));
		}
		#endregion
	}
}
