/*
 * Represents one supplier delivery of an ordered product. It links a product order item to a
 * supplier, a status, optional supply and invoice markers, a currency and a product batch, and it
 * carries price, weight, code, comment and date fields. Each reference is kept as a pair: a cached
 * entity and its EntityID. The entity getter loads from EntityDomain when needed, and the two
 * setters keep the pair consistent and call OnPropertyChanged under the entity property's name.
 * Scalar setters ignore a value equal to the current one. TotalPrice is worked out on every read
 * from Price and the quantity kept by QuantitySequenceBase.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Utils;
using System.ComponentModel;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// One or few ProductItems can be delivered in different supply
	/// </summary>
	[EntityDefaultProperty( "Product" )]
	[EntityCollection( typeof( ProductOrderSupplierSequenceCollection ) )]
	[EntityDescription("Под заказ")]
	[EntityReplication(302)]
	[EntitySkipRefresh]
	public class ProductOrderSupplierSequence : QuantitySequenceBase, IPricedProductItem, IQuantitiedProductItem
	{
		/// <summary>
		/// Инициализация
		/// </summary>
		public ProductOrderSupplierSequence( IEntityDomain entityDomain ) : base( entityDomain )
		{
		}
		#region ProductOrderItem

		/// <summary>
		/// Cached order item. It stays null until the getter loads it or a setter assigns it, and
		/// it is dropped whenever ProductOrderItemID is set to a different value.
		/// </summary>
		private ProductOrderItem _productOrderItem;

		/// <summary>
		/// Stored order item reference, where EntityID.Null means none. While the cache is empty,
		/// this ID alone decides what the getter loads.
		/// </summary>
		private EntityID _productOrderItemID = EntityID.Null;


		/// <summary>
		/// MapIgnore keeps this entity-typed property out of data mapping, and the ID pair beside
		/// it holds the reference.
		/// </summary>
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change )]
		public ProductOrderItem ProductOrderItem
		{
			get
			{
				// Each reference in this class follows the same pattern: the entity is loaded
				// lazily from its stored ID and then cached until the ID is replaced.
				if ( this._productOrderItem == null && !this._productOrderItemID.IsNull )
					this._productOrderItem = this.EntityDomain.GetProductOrderItem( this._productOrderItemID );

				// If GetProductOrderItem returns null, the cache stays empty and the next read
				// asks the domain again.
				return this._productOrderItem;
			}
			set
			{
				// Assigning the entity that the stored ID already names, before it has been
				// loaded, is treated as no change and raises no event.
				if ( this._productOrderItem == value ||
					this._productOrderItem == null && value != null && this._productOrderItemID == value.ID && !value.ID.IsNull ) return;
				// The cache is written before the ID, so the ID is taken from the new entity.
				// Assigning null resets the ID to EntityID.Null.
				this._productOrderItem = value;

				if ( this._productOrderItem != null )
					this._productOrderItemID = this._productOrderItem.ID;
				else
					this._productOrderItemID = EntityID.Null;

				OnPropertyChanged( new PropertyChangedEventArgs( "ProductOrderItem" ) );
			}
		}

		[EntityExclude]
		public EntityID ProductOrderItemID
		{
			get
			{
				// The ID is refreshed from the cached entity, so it follows an entity that only
				// received its ID after being attached.
				if ( this._productOrderItem != null )
					this._productOrderItemID = this._productOrderItem.ID;
				return this._productOrderItemID;
			}
			set
			{
				// Setting the same ID returns early, so an entity that is already loaded stays
				// cached and no event is raised.
				if ( this._productOrderItemID == value ) return;
				this._productOrderItemID = value;
				// Clearing the cache makes the next ProductOrderItem read load the entity for the
				// new ID.
				this._productOrderItem = null;
				// Both setters of this pair raise the event under ProductOrderItem, so a listener
				// that filters on the name ProductOrderItemID is not notified.
				OnPropertyChanged( new PropertyChangedEventArgs( "ProductOrderItem" ) );
			}
		}





		#endregion

		#region Status

		/// <summary>
		/// Cached status entity, paired with _statusID in the same way as the order item reference.
		/// </summary>
		private ProductOrderSupplierStatus _status;

		private EntityID _statusID = EntityID.Null;


		/// <summary>
		/// Текущий статус 
		/// </summary>
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityPropertyDefault( EntityPropertyDefaultStyle.Unique )]
		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change )]
		public ProductOrderSupplierStatus Status
		{
			get
			{
				if ( this._status == null && !this._statusID.IsNull )
					this._status = this.EntityDomain.GetProductOrderSupplierStatus( this._statusID );

				return this._status;
			}
			set
			{
				// Example: if the cache is empty and the stored ID equals the incoming entity's
				// ID, the call returns with no event, while an entity with another ID is cached,
				// its ID stored and the event raised. Because of the IsNull test, a new entity
				// whose ID is still null is taken in unless it is already the cached object, even
				// when the stored ID is null too.
				if ( this._status == value ||
					this._status == null && value != null && this._statusID == value.ID && !value.ID.IsNull ) return;
				this._status = value;

				if ( this._status != null )
					this._statusID = this._status.ID;
				else
					this._statusID = EntityID.Null;

				OnPropertyChanged( new PropertyChangedEventArgs( "Status" ) );
			}
		}

		[EntityExclude]
		public EntityID StatusID
		{
			get
			{
				// Reading StatusID writes back into _statusID, so the read also refreshes the
				// stored field from the cached status.
				if ( this._status != null )
					this._statusID = this._status.ID;
				return this._statusID;
			}
			set
			{
				if ( this._statusID == value ) return;
				this._statusID = value;
				this._status = null;
				OnPropertyChanged( new PropertyChangedEventArgs( "Status" ) );
			}
		}





		#endregion

		#region Supplier

		/// <summary>
		/// Cached supplier, loaded through GetProductSupplier from _supplierID.
		/// </summary>
		private ProductSupplier _supplier;

		private EntityID _supplierID = EntityID.Null;


		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change )]
		[EntityPropertyDefault( EntityPropertyDefaultStyle.Unique )]
		public ProductSupplier Supplier
		{
			get
			{
				if ( this._supplier == null && !this._supplierID.IsNull )
					this._supplier = this.EntityDomain.GetProductSupplier( this._supplierID );

				return this._supplier;
			}
			set
			{
				// Only the not-yet-loaded case compares IDs. Once a supplier is cached, assigning
				// a different instance with the same ID replaces it and raises the event.
				if ( this._supplier == value ||
					this._supplier == null && value != null && this._supplierID == value.ID && !value.ID.IsNull ) return;
				this._supplier = value;

				if ( this._supplier != null )
					this._supplierID = this._supplier.ID;
				else
					this._supplierID = EntityID.Null;

				OnPropertyChanged( new PropertyChangedEventArgs( "Supplier" ) );
			}
		}

		[EntityExclude]
		public EntityID SupplierID
		{
			get
			{
				if ( this._supplier != null )
					this._supplierID = this._supplier.ID;
				return this._supplierID;
			}
			set
			{
				if ( this._supplierID == value ) return;
				this._supplierID = value;
				this._supplier = null;
				OnPropertyChanged( new PropertyChangedEventArgs( "Supplier" ) );
			}
		}





		#endregion

		#region Marker
		/// <summary>
		/// Marker entity cache. Unlike the order item, status and supplier, it is fetched through
		/// the generic GetEntity with an explicit cast.
		/// </summary>
		private ProductOrderSupplyMarker _marker;
		private EntityID _markerID = EntityID.Null;

		/// <summary>
		/// Empty if haven't asiggned to the order or free of any order.
		/// </summary>
		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change )]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityDispositionNull( true )]
		public ProductOrderSupplyMarker Marker
		{
			get
			{
				// The cast throws InvalidCastException if the domain returns another type for this
				// ID. A null result stays null, leaves the cache empty and causes another fetch on
				// the next read.
				if ( this._marker == null && !this._markerID.IsNull )
                    this._marker = (ProductOrderSupplyMarker)this.EntityDomain.GetEntity( typeof(ProductOrderSupplyMarker),this._markerID );

				return this._marker;
			}
			set
			{
				if ( this._marker == value ||
					this._marker == null && value != null && this._markerID == value.ID && !value.ID.IsNull ) return;
				this._marker = value;

				if ( this._marker != null )
					this._markerID = this._marker.ID;
				else
					this._markerID = EntityID.Null;

				OnPropertyChanged( new PropertyChangedEventArgs( "Marker" ) );
			}
		}

		[EntityExclude]
		public EntityID MarkerID
		{
			get
			{
				if ( this._marker != null )
					this._markerID = this._marker.ID;
				return this._markerID;
			}
			set
			{
				if ( this._markerID == value ) return;
				this._markerID = value;
				// Setting a new ID discards the cached marker, and the change event is raised
				// under the name Marker.
				this._marker = null;
				OnPropertyChanged( new PropertyChangedEventArgs( "Marker" ) );
			}
		}
		#endregion

		#region InvoicePosition
		/// <summary>
		/// Plain int with a stored default of 0. Unlike the references, it has no ID pair and no
		/// lazy loading.
		/// </summary>
		private int _invoicePosition;
		/// <summary>
		/// Position without charge
		/// </summary>
		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change )]
		[EntityDispositionDefault( "0" )]
		public int InvoicePosition
		{
			get
			{
				return this._invoicePosition;
			}
			set
			{
				if ( this._invoicePosition == value ) return;
				this._invoicePosition = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "InvoicePosition" ) );
			}
		}
		#endregion

		#region InvoiceMarker
		/// <summary>
		/// Second marker of the same type, kept in its own pair of fields. Changing it never
		/// touches Marker or MarkerID, and changing those never touches it.
		/// </summary>
		private ProductOrderSupplyMarker _invoiceMarker;
		private EntityID _invoiceMarkerID = EntityID.Null;

		/// <summary>
		/// Empty if haven't asiggned to the order or free of any order.
		/// </summary>
		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change )]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityDispositionNull( true )]
		public ProductOrderSupplyMarker InvoiceMarker
		{
			get
			{
				// Loaded with the same cast as Marker, so the same InvalidCastException and null
				// cases apply.
				if ( this._invoiceMarker == null && !this._invoiceMarkerID.IsNull )
                    this._invoiceMarker = (ProductOrderSupplyMarker)this.EntityDomain.GetEntity( typeof( ProductOrderSupplyMarker ), this._invoiceMarkerID );

				return this._invoiceMarker;
			}
			set
			{
				if ( this._invoiceMarker == value ||
					this._invoiceMarker == null && value != null && this._invoiceMarkerID == value.ID && !value.ID.IsNull ) return;
				this._invoiceMarker = value;

				if ( this._invoiceMarker != null )
					this._invoiceMarkerID = this._invoiceMarker.ID;
				else
					this._invoiceMarkerID = EntityID.Null;

				OnPropertyChanged( new PropertyChangedEventArgs( "InvoiceMarker" ) );
			}
		}

		[EntityExclude]
		public EntityID InvoiceMarkerID
		{
			get
			{
				if ( this._invoiceMarker != null )
					this._invoiceMarkerID = this._invoiceMarker.ID;
				return this._invoiceMarkerID;
			}
			set
			{
				if ( this._invoiceMarkerID == value ) return;
				this._invoiceMarkerID = value;
				this._invoiceMarker = null;
				OnPropertyChanged( new PropertyChangedEventArgs( "InvoiceMarker" ) );
			}
		}
		#endregion

		#region Code
		private string _code;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		public string Code
		{
			get
			{
				return this._code;
			}
			set
			{
				// String == compares text. An equal string raises no event, but null and an empty
				// string count as different values.
				if ( this._code == value ) return;
				this._code = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "Code" ) );
			}
		}
		#endregion

		#region CodeDateTime

		/// <summary>
		/// 1 January 1900 marks "no date" and is stored as a database null through MapNullValue, so
		/// it must stay equal to the mapped null value.
		/// </summary>
		private DateTime _codeDateTime = new DateTime(1900, 1, 1);

		
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[Ralnevio.Jacar.Data.Mapping.MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime CodeDateTime
		{
			get
			{
				return this._codeDateTime;
			}
			set
			{
				// Because the field starts at 1 January 1900, setting that date on a new entity
				// raises no event: it equals the default.
				if ( this._codeDateTime == value ) return;
				this._codeDateTime = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "CodeDateTime" ) );
			}
		}
		#endregion

		#region Price
		private double _price;

		/// <summary>
		/// decimal(24,2) describes the stored column. In memory the property keeps whatever double
		/// was assigned.
		/// </summary>
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Unique)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[EntityDispositionType("decimal(24,2)")]
		public double Price
		{
			get
			{
				return this._price;
			}
			set
			{
				// The double comparison is exact, so a value that differs only in a far decimal
				// place still raises the event. Since NaN never equals itself, assigning NaN
				// raises the event on every call.
				if ( this._price == value ) return;
				this._price = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "Price" ) );
			}
		}
		#endregion

		#region TotalPrice

		/// <summary>
		/// Calculated and never stored (disposition skip); for example a Price of 12.50 and a
		/// MeasureQuantity of 4 give 50.
		/// </summary>
		[EntityPropertyReplication(ReplicationDirection.Upward)]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Unique)]
		public double TotalPrice
		{
			get
			{
                // Depends on MeasureQuantity from the base class, so changing Price or quantity
                // raises no change event for TotalPrice.
                return this.Price * MeasureQuantity;

			}
		}


		#endregion

		#region Currency
		/// <summary>
		/// Cached currency, loaded with GetEntity and a cast like the markers, and paired with
		/// _currencyID.
		/// </summary>
		private Currency _currency;
		private EntityID _currencyID = EntityID.Null;

		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change )]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityDispositionNull( true )]
		public Currency Currency
		{
			get
			{
				if ( this._currency == null && !this._currencyID.IsNull )
                    this._currency = (Currency)this.EntityDomain.GetEntity( typeof( Currency ), this._currencyID );

				return this._currency;
			}
			set
			{
				// Same early return as the other references: an identical object, or an unloaded
				// reference whose stored ID already equals the incoming entity's ID, is not
				// treated as a change.
				if ( this._currency == value ||
					this._currency == null && value != null && this._currencyID == value.ID && !value.ID.IsNull ) return;
				this._currency = value;

				if ( this._currency != null )
					this._currencyID = this._currency.ID;
				else
					this._currencyID = EntityID.Null;

				OnPropertyChanged( new PropertyChangedEventArgs( "Currency" ) );
			}
		}

		[EntityExclude]
		public EntityID CurrencyID
		{
			get
			{
				if ( this._currency != null )
					this._currencyID = this._currency.ID;
				return this._currencyID;
			}
			set
			{
				if ( this._currencyID == value ) return;
				this._currencyID = value;
				this._currency = null;
				OnPropertyChanged( new PropertyChangedEventArgs( "Currency" ) );
			}
		}





		#endregion

		#region Weight
		private int _weight;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		public int Weight
		{
			get
			{
				return this._weight;
			}
			set
			{
				// Integer weight with no default attribute. It starts at 0 like any int field.
				if ( this._weight == value ) return;
				this._weight = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "Weight" ) );
			}
		}
		#endregion

		#region NextStatusDate

		/// <summary>
		/// Both dates default to 1 January 1900, which the mapping writes as a database null.
		/// </summary>
		private DateTime _nextStatusDate = new DateTime(1900, 1, 1);

		private DateTime _expectedSuccessDate = new DateTime(1900, 1, 1);


		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[Ralnevio.Jacar.Data.Mapping.MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime NextStatusDate
		{
			get
			{
				return this._nextStatusDate;
			}
			set
			{
				// DateTime equality compares ticks only and ignores Kind. Two values with the same
				// ticks but different Kind count as equal here and raise no event.
				if ( this._nextStatusDate == value ) return;
				this._nextStatusDate = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "NextStatusDate" ) );
			}
		}

		
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
        [Ralnevio.Jacar.Data.Mapping.MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime ExpectedSuccessDate
		{
			get
			{
				return this._expectedSuccessDate;
			}
			set
			{
				// Same tick-only comparison as NextStatusDate. A value equal to the 1 January 1900
				// default is treated as unchanged.
				if ( this._expectedSuccessDate == value ) return;
				this._expectedSuccessDate = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "ExpectedSuccessDate" ) );
			}
		}
        #endregion

        #region Comment
		private string _comment;

		/// <summary>
		/// EntityDispositionLength(4000) sets the stored length. The setter itself accepts text of
		/// any length.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[EntityDispositionLength(4000)]
		public string Comment
		{
			get
			{
				return this._comment;
			}
			set
			{
				if ( this._comment == value ) return;
				this._comment = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "Comment" ) );
			}
		}
		#endregion

		#region ProductBatch

		private ProductBatch _productBatch;

		/// <summary>
		/// Stored batch reference, EntityID.Null when no batch is linked. It is read and written by
		/// both ProductBatch and ProductBatchID.
		/// </summary>
		private EntityID _ProductBatchID = EntityID.Null;


		/// <summary>
		/// Партия затребованная под данную потребность. 
		/// После выполнения заказа у партии и заказа может измениться состояние.
		/// </summary>
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityDispositionNull( true )]
		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change )]
		public ProductBatch ProductBatch
		{
			get
			{
				// The batch is loaded by GetEntity and cast. A null result leaves the cache empty,
				// so the domain is asked again on the next read.
				if ( this._productBatch == null && !this._ProductBatchID.IsNull )
                    this._productBatch = (ProductBatch)this.EntityDomain.GetEntity(typeof(ProductBatch),this._ProductBatchID);

				return this._productBatch;
			}
			set
			{
				if ( this._productBatch == value ||
					this._productBatch == null && value != null && this._ProductBatchID == value.ID && !value.ID.IsNull ) return;
				this._productBatch = value;

				if ( this._productBatch != null )
					this._ProductBatchID = this._productBatch.ID;
				else
					this._ProductBatchID = EntityID.Null;

				OnPropertyChanged( new PropertyChangedEventArgs( "ProductBatch" ) );
			}
		}

		[EntityExclude]
		public EntityID ProductBatchID
		{
			get
			{
				// Reading ProductBatchID can change _ProductBatchID when the cached batch's ID has
				// changed since it was assigned.
				if ( this._productBatch != null )
					this._ProductBatchID = this._productBatch.ID;
				return this._ProductBatchID;
			}
			set
			{
				if ( this._ProductBatchID == value ) return;
				this._ProductBatchID = value;
				// Clearing the cached batch makes the next ProductBatch read reload it for the new
				// ID.
				this._productBatch = null;
				OnPropertyChanged( new PropertyChangedEventArgs( "ProductBatch" ) );
			}
		}

		#endregion
	}
}
