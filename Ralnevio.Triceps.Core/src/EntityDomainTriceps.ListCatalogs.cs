/*
 * Adds catalog listing methods to the entity domain. Each method asks the inherited List method
 * for entities of one type, optionally with a filter, and casts the result to the matching typed
 * collection. Filters are Expression trees built from Property and Constant nodes, combined with
 * And or Or, wrapped in a Condition and passed under the "Condition" key, while raw SQL fragments
 * go under the "Query" key. A few methods instead filter or deduplicate in memory after listing,
 * or cache their result in a field. The casts assume List returns the collection class that
 * matches the requested entity type.
 */
using System;
using System.Text;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Triceps.Core.Entities;
using Elvezo.Collections;

namespace Ralnevio.Triceps.Core.Entities
{
	public partial class EntityDomainTriceps : EntityDomainSourced
	{
		/// <summary>
		/// Returns agents of the given type, narrowed by disabled state. With both flags true no
		/// IsDisabled clause is added, so every agent of that type is returned; with exactly one
		/// flag true the matching IsDisabled value is required.
		/// </summary>
		public AgentCollection ListAgent( AgentType agentType, bool disabled, bool enabled )
		{
			// Neither state is wanted, so nothing can match; an empty collection is returned
			// without querying.
			if( !disabled && !enabled )
				return new AgentCollection();

			Ralnevio.Jacar.Expressions.Expression e =
				Expression.Equal( Expression.Property( "AgentType" ), Expression.Constant( agentType ) );

			// Only disabled agents: for example disabled = true and enabled = false gives
			// AgentType = agentType And IsDisabled = true.
			if( disabled && !enabled )
				e = Expression.And( e,
					Expression.Equal( Expression.Property( "IsDisabled" ), Expression.Constant( true ) ) );

			// Only enabled agents: the condition requires IsDisabled = false.
			if( enabled && !disabled )
				e = Expression.And( e,
					Expression.Equal( Expression.Property( "IsDisabled" ), Expression.Constant( false ) ) );

			return (AgentCollection)List( typeof( Agent ), "Condition", new Condition( e ) );

		}
		/// <summary>
		/// Hands the query text to List unchanged and returns the base EntityCollection, so the
		/// caller must cast to the concrete collection type if needed.
		/// </summary>
		public Ralnevio.Jacar.Entity.EntityCollection Query( Type type, string query )
		{
			return (Ralnevio.Jacar.Entity.EntityCollection)this.List( type, "Query", query );
		}

		/// <summary>
		/// Agents that appear as SupplierID in at least one Supply row. The fragment joins onto
		/// Agent.AgentID, so the statement List builds for Agent must expose the table under that
		/// name.
		/// </summary>
		public AgentCollection ListSuppliers()
		{
			return (AgentCollection)List( typeof( Agent ), "Query", @"
inner join (
select distinct SupplierID AgentID from Supply
group by SupplierID
) data on data.AgentID = Agent.AgentID" );
		}

		public VendorCollection ListVendors()
		{
			return (VendorCollection)List( typeof( Vendor ) );
		}
		public VehicleVendorCollection ListVehicleVendors()
		{
			return (VehicleVendorCollection)List( typeof( VehicleVendor ) );
		}
		/// <summary>
		/// Loads every vehicle model and keeps those whose VehicleVendorID equals the vendor's ID.
		/// The work grows with the total number of models, not with the vendor's share.
		/// </summary>
		public VehicleModelCollection ListVehicleModels( VehicleVendor vehicleVendor )
		{
			VehicleModelCollection result = new VehicleModelCollection();
			// A null vendor yields an empty collection and skips the query entirely.
			if( vehicleVendor != null )
			{
				VehicleModelCollection vehicleModelCollection = (VehicleModelCollection)List( typeof( VehicleModel ) );

				foreach( VehicleModel vehicleModel in vehicleModelCollection )
				{
					if( vehicleModel.VehicleVendorID == vehicleVendor.ID )
					{
						result.Add( vehicleModel );
					}
				}
			}
			return result;
		}

		public JournalItemCollection ListJournalItems()
		{
			return (JournalItemCollection)List( typeof( JournalItem ) );
		}
		public PriceListCollection ListPriceLists()
		{
			return (PriceListCollection)List( typeof( PriceList ) );
		}
		public ProductOrderWorkflowCollection ListWorkflows()
		{
			return (ProductOrderWorkflowCollection)List( typeof( ProductOrderWorkflow ) );
		}
		/// <summary>
		/// Rows whose ReferenceOut property equals the given entity; how an entity constant is
		/// compared is left to the Condition handling inside List.
		/// </summary>
		public ProductOrderSupplierSequenceCollection ListProductOrderSupplierSequence( IEntity referenceOut )
		{
			Expression e =
				Expression.Equal( Expression.Property( "ReferenceOut" ), Expression.Constant( referenceOut ) );

			Condition c = new Condition( e );
			return (ProductOrderSupplierSequenceCollection)List( typeof( ProductOrderSupplierSequence ), "Condition", c );
		}
		public ContractClassCollection ListContractClasses()
		{
			return (ContractClassCollection)List( typeof( ContractClass ) );
		}
		public CurrencyCollection ListCurrencies()
		{
			return (CurrencyCollection)List( typeof( Currency ) );
		}
		public CustomPropertyTypeCollection ListCustomPropertyTypes()
		{
			return (CustomPropertyTypeCollection)List( typeof( CustomPropertyType ) );
		}

		/// <summary>
		/// Only custom property types whose EntityType equals the given string; the match is on the
		/// exact text passed in.
		/// </summary>
		public CustomPropertyTypeCollection ListCustomPropertyTypes( string entityType )
		{
			Expression e =
				Expression.Equal( Expression.Property( "EntityType" ), Expression.Constant( entityType ) );

			return (CustomPropertyTypeCollection)List( typeof( CustomPropertyType ), "Condition", new Condition( e ) );
		}
		public CustomEnumCollection ListCustomEnums()
		{
			return (CustomEnumCollection)List( typeof( CustomEnum ) );
		}
		public CustomEnumCollection ListCustomEnums( CustomPropertyType customPropertyType )
		{
			Expression e =
				Expression.Equal( Expression.Property( "CustomPropertyType" ), Expression.Constant( customPropertyType ) );

			return (CustomEnumCollection)List( typeof( CustomEnum ), "Condition", new Condition( e ) );
		}

		public CustomValueCollection ListCustomValues()
		{
			return (CustomValueCollection)List( typeof( CustomValue ) );
		}

		/// <summary>
		/// A custom value matches only when both Reference and ReferenceType agree. ReferenceType
		/// is the runtime class name of the reference without namespace, so a Warehouse instance is
		/// matched with "Warehouse". A null reference throws NullReferenceException at GetType.
		/// </summary>
		public CustomValueCollection ListCustomValues( TricepsEntityBase reference )
		{
			Expression e = Expression.Equal( Expression.Property( "Reference" ),
				Expression.Constant( reference ) );

			Expression e2 = Expression.Equal( Expression.Property( "ReferenceType" ),
				Expression.Constant( reference.GetType().Name ) );

			Condition c = new Condition( Expression.And( e, e2 ) );
			return (CustomValueCollection)List( typeof( CustomValue ), "Condition", c );
		}
		public WarehouseCollection ListWarehouses()
		{
			return (WarehouseCollection)List( typeof( Warehouse ) );
		}
		public WarehouseCollection ListWarehouses( WarehouseType warehouseType )
		{
			Expression e =
				Expression.Equal( Expression.Property( "WarehouseType" ), Expression.Constant( warehouseType ) );

			return (WarehouseCollection)List( typeof( Warehouse ), "Condition", new Condition( e ) );
		}
		public StationCollection ListStations()
		{
			return (StationCollection)List( typeof( Station ) );
		}
		/// <summary>
		/// The flag is inverted for the stored column: enabled = true asks for IsDisabled = false,
		/// and enabled = false asks for IsDisabled = true.
		/// </summary>
		public StationCollection ListStations( bool enabled )
		{
			Expression e =
				Expression.Equal( Expression.Property( "IsDisabled" ), Expression.Constant( !enabled ) );

			return (StationCollection)List( typeof( Station ), "Condition", new Condition( e ) );
		}
		public PostCollection ListPost()
		{
			return (PostCollection)List( typeof( Post ) );
		}
		/// <summary>
		/// Active templates whose EntityType equals documentType.Name, the short class name without
		/// namespace. A null documentType throws before any query runs.
		/// </summary>
		public ConductTemplateCollection ListConductTemplatesActive( Type documentType )
		{
			Expression e =
				Expression.And(
					Expression.Equal( Expression.Property( "EntityType" ), Expression.Constant( documentType.Name ) ),
					Expression.Equal( Expression.Property( "IsActive" ), Expression.Constant( true ) ) );

			return (ConductTemplateCollection)List( typeof( ConductTemplate ), "Condition", new Condition( e ) );
		}
		public WarehouseReserveCollection ListWarehouseReserves()
		{
			return (WarehouseReserveCollection)List( typeof( WarehouseReserve ) );
		}
		public PaymentCollection ListPayments()
		{
			return (PaymentCollection)List( typeof( Payment ) );
		}
		public PopupCollection ListPopups()
		{
			return (PopupCollection)List( typeof( Popup ) );
		}
		public PopupCollection ListPopups( User user )
		{
			Expression e = Expression.Equal( Expression.Property( "User" ),
				Expression.Constant( user ) );

			return (PopupCollection)List( typeof( Popup ), "Condition", new Condition( e ) );
		}
		/// <summary>
		/// Popups addressed to the user that also have the given status; both clauses must hold.
		/// </summary>
		public PopupCollection ListPopups( User user, PopupStatus status )
		{
			Expression e = Expression.And(
				Expression.Equal( Expression.Property( "User" ), Expression.Constant( user ) ),
				Expression.Equal( Expression.Property( "Status" ), Expression.Constant( status ) )
				);

			return (PopupCollection)List( typeof( Popup ), "Condition", new Condition( e ) );
		}
		/// <summary>
		/// Arguments are in sender, recipient order: userTo is matched against User and userFrom
		/// against CreatedBy.
		/// </summary>
		public PopupCollection ListPopups( User userFrom, User userTo )
		{
			Expression e = Expression.And(
				Expression.Equal( Expression.Property( "User" ), Expression.Constant( userTo ) ),
				Expression.Equal( Expression.Property( "CreatedBy" ), Expression.Constant( userFrom ) )
				);

			return (PopupCollection)List( typeof( Popup ), "Condition", new Condition( e ) );
		}

		public ProductCollection ListProducts()
		{
			return (ProductCollection)List( typeof( Product ) );
		}
		public ProductSupplierCollection ListProductSuppliers()
		{
			return (ProductSupplierCollection)List( typeof( ProductSupplier ) );
		}
		/// <summary>
		/// Lists the contract type link rows, then collects their ProductSupplier values in first
		/// seen order.
		/// </summary>
		public ProductSupplierCollection ListProductSuppliers( ContractType contractType )
		{
			Expression e =
				Expression.Equal( Expression.Property( "ContractType" ), Expression.Constant( contractType ) );

			ProductSupplierContractTypeCollection productSupplierContractTypeCollection = (ProductSupplierContractTypeCollection)List( typeof( ProductSupplierContractType ), "Condition", new Condition( e ) );
			ProductSupplierCollection productSupplierCollection = new ProductSupplierCollection();

			// The Contains check keeps one entry per supplier, even when a supplier has several
			// link rows for this contract type.
			foreach( ProductSupplierContractType productSupplierContractType in productSupplierContractTypeCollection )
				if( !productSupplierCollection.Contains( productSupplierContractType.ProductSupplier ) )
					productSupplierCollection.Add( productSupplierContractType.ProductSupplier );

			return productSupplierCollection;
		}
		public ProductSupplierCollection ListProductSuppliers( Agent agent )
		{
			Expression e =
				Expression.Equal( Expression.Property( "Agent" ), Expression.Constant( agent ) );

			return (ProductSupplierCollection)List( typeof( ProductSupplier ), "Condition", new Condition( e ) );
		}
		/// <summary>
		/// Supplier items linked to the given product through their Product property.
		/// </summary>
		public ProductSupplierItemCollection ListProductSupplierItems( Product product )
		{
			Expression e =
				Expression.Equal( Expression.Property( "Product" ), Expression.Constant( product ) );

			return (ProductSupplierItemCollection)List( typeof( ProductSupplierItem ), "Condition", new Condition( e ) );
		}
		public ProductGroupCollection ListProductGroups()
		{
			return (ProductGroupCollection)List( typeof( ProductGroup ) );
		}
		/// <summary>
		/// The first call loads all sites into _siteCollection and every later call returns that
		/// same instance without querying. Sites added afterwards do not appear, and a caller that
		/// changes the returned collection changes the cached one.
		/// </summary>
		public SiteCollection ListSites()
		{
			if( _siteCollection == null )
				_siteCollection = (SiteCollection)List( typeof( Site ) );

			return _siteCollection;
		}
		public SupplyCollection ListSupplies()
		{
			return (SupplyCollection)List( typeof( Supply ) );
		}
		public SupplyCollection ListSupplies( Agent supplier )
		{
			Expression e =
				Expression.Equal( Expression.Property( "Supplier" ), Expression.Constant( supplier ) );

			return (SupplyCollection)List( typeof( Supply ), "Condition", new Condition( e ) );
		}
		/// <summary>
		/// Builds a raw SQL fragment with the product's ID formatted into it; a null product throws
		/// NullReferenceException at product.ID.
		/// </summary>
		public SupplyCollection ListSupplies( Product product )
		{
			// The join links each supply to its items, and the where clause then keeps only
			// supplies that contain the product.
			StringBuilder sb = new StringBuilder( "left join SupplyItem si on si.SupplyID = [Supply].[SupplyID] " );
			sb.AppendFormat( "where si.ProductID = {0}", product.ID );

			return (SupplyCollection)List( typeof( Supply ), "Query", sb.ToString() );
		}
		public SaleCollection ListSales()
		{
			return (SaleCollection)List( typeof( Sale ) );
		}
		public SaleCollection ListSales( Agent customer )
		{
			Expression e =
				Expression.Equal( Expression.Property( "Customer" ), Expression.Constant( customer ) );

			return (SaleCollection)List( typeof( Sale ), "Condition", new Condition( e ) );
		}
		public SaleReturnCollection ListSaleReturns()
		{
			return (SaleReturnCollection)List( typeof( SaleReturn ) );
		}
		public TransportCollection ListTransports()
		{
			return (TransportCollection)List( typeof( Transport ) );
		}
		public TaskCollection ListTasks()
		{
			return (TaskCollection)List( typeof( Task ) );
		}
		/// <summary>
		/// Returns tasks that overlap the range, endpoints included: a task with DateIn on or
		/// before to and DateOut on or after from. Example: a task from 10:00 to 12:00 against a
		/// range from 11:00 to 13:00 passes, since 10:00 &lt;= 13:00 and 12:00 &gt;= 11:00.
		/// </summary>
		public TaskCollection ListTasks( DateTime from, DateTime to )
		{
			Expression e = Expression.And(
				Expression.LessOrEqual( Expression.Property( "DateIn" ), Expression.Constant( to ) ),
				Expression.GreaterOrEqual( Expression.Property( "DateOut" ), Expression.Constant( from ) )
				);

			return (TaskCollection)List( typeof( Task ), "Condition", new Condition( e ) );
		}
		public TeamCollection ListTeams()
		{
			return (TeamCollection)List( typeof( Team ) );
		}
		/// <summary>
		/// Teams whose DateTimeIn to DateTimeOut interval contains dateTime, endpoints included.
		/// </summary>
		public TeamCollection ListTeams( DateTime dateTime, Station station )
		{
			Expression e1 = Expression.LessOrEqual( Expression.Property( "DateTimeIn" ), Expression.Constant( dateTime ) );
			Expression e2 = Expression.GreaterOrEqual( Expression.Property( "DateTimeOut" ), Expression.Constant( dateTime ) );

			Expression e = Expression.And( e1, e2 );

			// A null station leaves out the station clause, so teams at every station are
			// returned.
			if( station != null )
			{
				Expression e3 = Expression.Equal( Expression.Property( "Station" ), Expression.Constant( station ) );
				e = Expression.And( e, e3 );
			}

			Condition c = new Condition( e );

			return (TeamCollection)List( typeof( Team ), "Condition", c );
		}
		public AssignmentCollection ListAssignments()
		{
			return (AssignmentCollection)List( typeof( Assignment ) );
		}
		/// <summary>
		/// A mechanic matches an assignment either as the working Mechanic or as the Examiner.
		/// </summary>
		public AssignmentCollection ListAssignments( Mechanic mechanic )
		{
			Expression e =
				Expression.Or(
					Expression.Equal( Expression.Property( "Mechanic" ), Expression.Constant( mechanic ) ),
					Expression.Equal( Expression.Property( "Examiner" ), Expression.Constant( mechanic ) )
				);

			return (AssignmentCollection)List( typeof( Assignment ), "Condition", new Condition( e ) );
		}
		/// <summary>
		/// Unlike the two date overload, this requires the whole assignment to lie inside the
		/// range. Example: an assignment from 09:00 to 11:00 with a range from 10:00 to 18:00
		/// fails, because 09:00 is earlier than 10:00.
		/// </summary>
		public AssignmentCollection ListAssignments( Mechanic mechanic, DateTime dateTimeFrom, DateTime dateTimeTo )
		{
			Expression e = Expression.And(
				Expression.Or(
					Expression.Equal( Expression.Property( "Mechanic" ), Expression.Constant( mechanic ) ),
					Expression.Equal( Expression.Property( "Examiner" ), Expression.Constant( mechanic ) )
				),
				Expression.And(
					Expression.GreaterOrEqual( Expression.Property( "DateTimeIn" ), Expression.Constant( dateTimeFrom ) ),
					Expression.LessOrEqual( Expression.Property( "DateTimeOut" ), Expression.Constant( dateTimeTo ) )
				)
			);

			return (AssignmentCollection)List( typeof( Assignment ), "Condition", new Condition( e ) );
		}
		public AssignmentCollection ListAssignments( Agent customer )
		{
			Expression e =
				Expression.Equal( Expression.Property( "Customer" ), Expression.Constant( customer ) );

			return (AssignmentCollection)List( typeof( Assignment ), "Condition", new Condition( e ) );
		}
		/// <summary>
		/// Assignments starting at or after dateTimeFrom; the end time is not checked.
		/// </summary>
		public AssignmentCollection ListAssignments( DateTime dateTimeFrom )
		{
			Expression e =
				Expression.GreaterOrEqual( Expression.Property( "DateTimeIn" ), Expression.Constant( dateTimeFrom ) );

			return (AssignmentCollection)List( typeof( Assignment ), "Condition", new Condition( e ) );
		}
		/// <summary>
		/// Overlap test with endpoints included: DateTimeIn &lt;= dateTimeTo and DateTimeOut &gt;=
		/// dateTimeFrom. Example: an assignment from 09:00 to 11:00 with a range from 10:00 to
		/// 18:00 passes, because it only has to overlap the range.
		/// </summary>
		public AssignmentCollection ListAssignments( DateTime dateTimeFrom, DateTime dateTimeTo )
		{
			Expression e =
				Expression.And(
					Expression.LessOrEqual( Expression.Property( "DateTimeIn" ), Expression.Constant( dateTimeTo ) ),
					Expression.GreaterOrEqual( Expression.Property( "DateTimeOut" ), Expression.Constant( dateTimeFrom ) )
				);

			return (AssignmentCollection)List( typeof( Assignment ), "Condition", new Condition( e ) );
		}
	}
}
