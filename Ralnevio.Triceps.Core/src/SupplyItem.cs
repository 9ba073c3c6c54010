/*
 * Defines a supply document line entity, a typed collection for supplies, a typed collection for
 * entity template mappings, and an obsolete sub-order status transition entity. Each entity
 * reference (supply, warehouse, primordial product, in/out status, in/out supplier) is kept as a
 * cached object plus an ID: the object getter loads from the entity domain when only the ID is
 * known, the ID getter re-reads the ID from a loaded object, and setting the ID drops the cached
 * object. SupplyItem keeps Price and TotalPrice in step with rounding to two places and exposes
 * the inherited Quantity and FQuantity under supply-specific names. The collections reject any
 * value of the wrong type in OnValidate.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;

#pragma warning disable 1591
namespace Ralnevio.Triceps.Core.Entities
{
  /// <summary>
  /// Строка документа "Поставки"
  /// </summary>
  [EntityCollection(typeof(SupplyItemCollection))]
  [EntityDefaultProperty("Product")]
  [EntityNonParameter]
  [EntityReplication(400)]
	[EntitySkipRefresh]
	public class SupplyItem : ProductItemQuantitied, IPricedProductItem, IFQuantitiedProductItem
	{

		#region Fields

    /// <summary>
    /// Cached supply object and its key; either can be set alone, and the Supply and SupplyID
    /// accessors bring the other one in line on read.
    /// </summary>
    private Supply _supply;
    /// <summary>
    /// EntityID.Null marks "no supply"; the Supply getter only queries the domain when this key is
    /// not null.
    /// </summary>
    private EntityID _supplyID = EntityID.Null;
    private Warehouse _warehouse;
    private EntityID _warehouseID = EntityID.Null;
    /// <summary>
    /// Holds the price already rounded to two places by the Price and TotalPrice setters.
    /// </summary>
    private double _price;
    /// <summary>
    /// Cached line total; a value within 0.001 of zero is treated by the TotalPrice getter as not
    /// yet computed.
    /// </summary>
    private double _totalPrice;
    private double _quantityLeft;
    /// <summary>
    /// Starts at 1900-01-01, the same date the MapNullValue attribute on Arrived names, so an unset
    /// arrival date carries that value.
    /// </summary>
    private DateTime _arrived = new DateTime(1900, 1, 1);
		private double _quantitySupplied;
		private bool _fQuantitySupplied;
    private Product _primordialProduct;
    private EntityID _primordialProductID = EntityID.Null;
    private string _WarehouseItemCode;
 	  /// <summary>
 	  /// Filled on the first read of ClosedPOSS and reset by Reload, so it reflects the data as of
 	  /// the first read after the last reload.
 	  /// </summary>
 	  private ProductOrderSupplierSequenceCollection _closedPOSS;
    #endregion
		
		#region Constructors

		/// <summary>
		/// Конструктор нового объекта.
		/// </summary>
		public SupplyItem(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
		#endregion

		
		#region Non-mapped propeties

    /// <summary>
    /// Дополнительное количество
    /// </summary>
		[EntityDispositionDefault("0")]
		[EntityDispositionType("tinyint")]
    public bool FQuantitySupplied
    {
      // Has no storage of its own: it reads and writes the inherited FQuantity flag, and the early
      // return avoids raising a change event when the flag is unchanged.
      get { return FQuantity; }
      set { 
        if (FQuantity == value) return;
        FQuantity = value; 
        OnPropertyChanged(new PropertyChangedEventArgs("FQuantitySupplied"));
      }
    }

    /// <summary>
    /// Количество
    /// </summary>
		[EntityDispositionType("decimal(24,5)")]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Find | EntityPropertyVisibilityStyle.Other)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.DefaultValue)]
		public double QuantitySupplied
    {
      // Alias over the inherited Quantity, so QuantitySupplied and Quantity always read the same
      // value.
      get { return Quantity; }
      set
      {
			// The incoming value is rounded to five places only for the comparison: with Quantity
			// 2.5, assigning 2.500001 rounds to 2.5 and returns without raising an event.
			if (Quantity  == Math.Round(value, 5)) return;
      Quantity = value; 
			OnPropertyChanged(new PropertyChangedEventArgs("QuantitySupplied"));
      }
    }

    /// <summary>
    /// Integer-значение количества
    /// </summary>
    [EntityDispositionSkip]
    [EntityPropertyReplication(ReplicationDirection.Primary)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Find)]
    [MapIgnore]
    public int QuantitySuppliedValue
    {
      // Convert.ToInt32 rounds to the nearest integer with halves going to the even neighbour, so
      // 2.6 reads as 3, 2.5 as 2 and 3.5 as 4; a quantity outside the int range throws
      // OverflowException.
      get { return Convert.ToInt32(QuantitySupplied); }
      set
      {
        // The comparison uses the rounded integer view, so with Quantity 2.6 (read as 3) assigning
        // 3 changes nothing.
        if (QuantitySuppliedValue == value) return;
        // Going through the QuantitySupplied setter means that property's change event fires
        // before this one.
        QuantitySupplied = Convert.ToDouble(value); 
        OnPropertyChanged(new PropertyChangedEventArgs("QuantitySuppliedValue"));
      }
    }

    /// <summary>
    /// Первичный продукт
    /// </summary>
    [MapIgnore]
    [EntityDispositionNull(true)]
    public Product PrimordialProduct
    {
      get
      {
      // Lazy load: the product is fetched through the generic GetEntity call only when the object
      // is missing but a key is present.
      if (_primordialProduct == null && !_primordialProductID.IsNull)
        _primordialProduct = (Product)EntityDomain.GetEntity(typeof(Product), _primordialProductID);

        return _primordialProduct;
      }
      set
      {
        if (_primordialProduct == value) return;
        // Outside clones, assigning a product whose non-null ID equals the stored key while the
        // object is not yet loaded is treated as no change and raises no event; for a clone the
        // object is stored and the event raised.
        if (!IsClone && (_primordialProduct == value || _primordialProduct == null && value != null && _primordialProductID == value.ID && !value.ID.IsNull)) return;
        
        _primordialProduct = value;
        // Keeps the key in step with the object; assigning null resets it to EntityID.Null.
        if (_primordialProduct != null)
          _primordialProductID = _primordialProduct.ID;
        else
          _primordialProductID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("PrimordialProduct"));
      }
    }

    [EntityExclude ( )]
    public EntityID PrimordialProductID
    {
      get
      {
        // When the object is loaded its ID wins over the stored key, so the key follows the
        // object's current ID.
        if (_primordialProduct != null)
          _primordialProductID = _primordialProduct.ID;

        return _primordialProductID;
      }
      set
      {
        if (_primordialProductID == value) return;
        _primordialProductID = value; 
        // Dropping the cached object forces the next PrimordialProduct read to load the entity for
        // the new key; the event is raised under the object property's name.
        _primordialProduct = null;
        OnPropertyChanged(new PropertyChangedEventArgs("PrimordialProduct"));
      }
    }

    /// <summary>
    /// Поставка
    /// </summary>
    [EntityExclude ( )]
    public EntityID SupplyID
    {
      get
      {
        if (_supply != null)
          _supplyID = _supply.ID;

        return _supplyID;
      }
      set
      {
        if (_supplyID == value) return;
        _supplyID = value; 
        _supply = null;
        OnPropertyChanged(new PropertyChangedEventArgs("Supply"));
      }
    }

    /// <summary>
    /// Поставка
    /// </summary>
    [MapIgnore]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.DefaultValue)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Normal|EntityPropertyVisibilityStyle.Find)]
    [EntityDispositionNull(false)]
    [EntityPropertyReplication(ReplicationDirection.Primary)]
    public Supply Supply
    {
      get 
		  {
        // Same lazy load as the other references, through GetSupply; with a null key the getter
        // returns null without a lookup.
        if (_supply == null && !_supplyID.IsNull)
			    _supply = EntityDomain.GetSupply (_supplyID);
          return _supply;
      }
      set
      {
        if (_supply == value) return;
        // Outside clones, assigning a supply whose non-null ID matches the stored key while no
        // object is loaded is a no-op, so loading by key and then assigning the same entity raises
        // no change.
        if (!IsClone && (_supply == null && value != null && _supplyID == value.ID && !value.ID.IsNull)) return;
        
        _supply = value; 
        if (_supply != null)
          _supplyID = _supply.ID;
        else
          _supplyID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("Supply"));
      }
    }

    /// <summary>
    /// Цена
    /// </summary>
    [EntityPropertyDefault(EntityPropertyDefaultStyle.DefaultValue)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Find)]
    [EntityDispositionType("decimal(24,2)")]
    public double Price
    {
      get { return _price; }
      set
      {
        // Compares against the value rounded to two places: with price 10.00, assigning 10.004
        // rounds to 10.00 and returns early.
        if (_price == Math.Round(value, 2)) return;
        _price = Math.Round(value, 2);
        // The total is taken from the unrounded argument: MeasureQuantity 3 and value 10.004 give
        // price 10.00 and total Round(30.012, 2) = 30.01.
        _totalPrice = Math.Round(MeasureQuantity * value, 2);

        // Both events are raised because the setter changed both the price and the cached total.
        OnPropertyChanged(new PropertyChangedEventArgs("Price"));
        OnPropertyChanged(new PropertyChangedEventArgs("TotalPrice"));
      }
    }

    /// <summary>
    /// Сумма
    /// </summary>
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Find)]
    [EntityDispositionType("decimal(24,2)")]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.DefaultValue)]
    public double TotalPrice
    {
      get
      {
        // A near-zero cached total is recomputed as Price times MeasureQuantity without rounding,
        // e.g. 1.25 × 4 = 5.0; if either factor is zero the total stays zero and is recomputed on
        // every read.
        if (Math.Abs(_totalPrice) < 0.001)
        {
          _totalPrice = Price*MeasureQuantity;
        }
        return _totalPrice;
      }
      set
      {
        // With MeasureQuantity zero or negative the assignment is ignored without an error, which
        // also keeps the division below from dividing by zero.
        if ( MeasureQuantity > 0 )
        {
          if ( _totalPrice == Math.Round ( value, 2 ) ) return;
          // The price is derived from the total: total 100 with MeasureQuantity 3 gives price
          // 33.33 while the stored total stays 100, so Price × MeasureQuantity (99.99) can differ
          // from TotalPrice.
          _price = Math.Round ( value/MeasureQuantity, 2 );
          _totalPrice = Math.Round ( value, 2 );
          OnPropertyChanged ( new PropertyChangedEventArgs ( "Price" ) );
          OnPropertyChanged ( new PropertyChangedEventArgs ( "TotalPrice" ) );
        }
      }
    }

    /// <summary>
    /// Склад
    /// </summary>
    [MapIgnore]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Find)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.DefaultValue)]
    public Warehouse Warehouse
    {
      get
      {
        // Loads the warehouse through GetWarehouse only when the object is missing and the key is
        // not null.
        if (_warehouse == null && !_warehouseID.IsNull)
          _warehouse = EntityDomain.GetWarehouse (_warehouseID);
          return _warehouse;
      }
      set 
      {
        // Unlike Supply and PrimordialProduct there is no IsClone test, so the same-ID shortcut
        // applies to clones as well.
        if (_warehouse == value || _warehouse == null && value != null && _warehouseID == value.ID && !value.ID.IsNull)
          return;
        
        _warehouse = value; 
        if (_warehouse != null)
          _warehouseID = _warehouse.ID;
        else
          _warehouseID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
      }
    }

    [EntityExclude]
    public EntityID WarehouseID
    {
      get
      {
        // A loaded warehouse object's ID overrides the stored key on read.
        if (_warehouse != null)
          _warehouseID = _warehouse.ID;

        return _warehouseID;
      }
      set
      {
        if (_warehouseID == value) return;
        _warehouseID = value; 
        // Clearing the object makes the next Warehouse read reload by the new key; listeners are
        // notified under the name Warehouse.
        _warehouse = null;
        OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
      }
    }

    /// <summary>
    /// Дата прибытия
    /// </summary>
    [MapNullValue ( "01/01/1900", typeof ( DateTime ) )]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Find)]
    public DateTime Arrived
    {
      get { return _arrived;}
      set 
      {
        if (_arrived == value) return;
        _arrived = value;
        OnPropertyChanged(new PropertyChangedEventArgs("Arrived"));
      }
    }

    /// <summary>
    /// Артикул на складе
    /// </summary>
    [EntityDispositionDefault("''")]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Find)]
    public string WarehouseItemCode
    {
      get { return _WarehouseItemCode; }
      set { 
        // Plain string equality, so only a different text (or a change between null and a value)
        // raises the event.
        if (_WarehouseItemCode == value) return;
        _WarehouseItemCode = value; 
        OnPropertyChanged(new PropertyChangedEventArgs("WarehouseItemCode"));
      }
    }

    #endregion
    
    #region Mapped propeties

    /// <summary>
    /// Only the attributes differ from the base: Quantity is skipped and ignored for mapping, while
    /// the QuantitySupplied alias carries the decimal(24,5) column type.
    /// </summary>
    [EntityDispositionSkip]
    [MapIgnore]
    [EntityPropertyReplication(ReplicationDirection.Primary)]
    public override double Quantity
    {
      get { return base.Quantity; }
      set { base.Quantity = value; }
    }

    /// <summary>
    /// Same arrangement for the flag: FQuantity is skipped and ignored for mapping, while
    /// FQuantitySupplied carries the tinyint type and default.
    /// </summary>
    [EntityDispositionSkip]
    [MapIgnore]
    [EntityPropertyReplication(ReplicationDirection.Primary)]
    public override bool FQuantity
    {
      get { return base.FQuantity; }
      set { base.FQuantity = value; }
    }

    /// <summary>
    /// Остаток количества
    /// </summary>
    [EntityDispositionType("decimal(24,2)")]
    [EntityDispositionDefault("0")]
    [EntityPropertyReplication(ReplicationDirection.Primary)]
    public double QuantityLeft
    {
      get { return _quantityLeft; }
      set
      {
        // Rounded to two places both for the comparison and for storage, so assigning 1.234 stores
        // 1.23; this matches the decimal(24,2) column but is coarser than QuantitySupplied's five
        // places.
        if (_quantityLeft == Math.Round(value, 2)) return;
        _quantityLeft = Math.Round(value, 2);
        OnPropertyChanged(new PropertyChangedEventArgs("QuantityLeft"));
      }
    }

    /// <summary>
    /// C кем и на какое количество закрыта строка
    /// </summary>
    [EntityDispositionSkip]
    [EntityPropertyReplication(ReplicationDirection.Primary)]
    [EntityPropertyVisibility(default(EntityPropertyVisibilityStyle))]
    [MapIgnore]
    public ProductOrderSupplierSequenceCollection ClosedPOSS
    {
      get
      {
        // Loaded once through ListProductOrderSupplierSequence for this line; there is no setter,
        // and Reload clears the cache so the next read queries again.
        if (_closedPOSS == null )
        {
          _closedPOSS = EntityDomain.ListProductOrderSupplierSequence ( this );
        }
        return _closedPOSS;
      }
    }

    #endregion
		/// <summary>
		/// Заполнение полей объекта из другого
		/// </summary>
		/// <param name="source">Объект источник</param>
		public void FillCopy(SupplyItem source)
		{
			// Every value is copied through the public setters, so each one applies its own
			// rounding, early-return check and change event.
			SecurityGroup = source.SecurityGroup;
			Measure = source.Measure;
			// MeasureQuantity is set before Price so that, when the price differs, the Price
			// setter computes the total from the new measure quantity; TotalPrice itself is not
			// assigned.
			MeasureQuantity = source.MeasureQuantity;
			Product = source.Product;
			Arrived = source.Arrived;
			FQuantity = source.FQuantity;
			// FQuantity and FQuantitySupplied are the same flag, so this second assignment only
			// repeats the first.
			FQuantitySupplied = source.FQuantitySupplied;
			ProductBatch = source.ProductBatch;
			Price = source.Price;
			PrimordialProduct = source.PrimordialProduct;
			// Quantity, QuantitySupplied and QuantitySuppliedValue all write the same inherited
			// quantity; the last write goes through the integer view, which rounds as described on
			// QuantitySuppliedValue.
			Quantity = source.Quantity;
			QuantityLeft = source.QuantityLeft;
			QuantitySupplied = source.QuantitySupplied;
			QuantitySuppliedValue = source.QuantitySuppliedValue;
			// Goes through the Supply setter, so outside clones a supply already held by key is
			// not reassigned.
			Supply = source.Supply;
		}

    public override void Reload ( bool onlyChilds )
    {
      // The cached closing sequence is dropped before the base reload so the next ClosedPOSS read
      // fetches current data.
      _closedPOSS = null;
      base.Reload ( onlyChilds );
    }

  }
}

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// A strongly-typed collection of Supply instances.
	/// </summary>
	public class SupplyCollection : EntityCollection
	{
		

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SupplyCollection"/> class.
		/// </summary>
    public SupplyCollection(CollectionState state) : base(state) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="SupplyCollection"/> class.
		/// </summary>
		public SupplyCollection() {}
		#endregion
		
		#region Properties/Methods

		/// <summary>
		/// Inserts a Supply into
		/// the collection at the specified index.
		/// </summary>
		public void Insert(int index, Supply value)
		{
			// Typed wrappers over the untyped List; the values they pass still go through
			// OnValidate.
			List.Insert(index, value);
		}

		/// <summary>
		/// Appends the specified Supply instance to the
		/// end of the collection.
		/// </summary>
		public int Add(Supply value)
		{
			// Returns the position reported by the underlying List.Add.
			return List.Add(value);
		}

		/// <summary>
		/// Removes the first occurrence of the specified Supply instance from the collection.
		/// </summary>
		public void Remove(Supply value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Gets or sets the Supply at the specified index.
		/// </summary>
		public Supply this[int index] 
		{
			// The cast cannot fail for values added through this class, because OnValidate admits
			// only Supply instances.
			get { return ((Supply)(List[index])); }
			set { List[index] = value; }
		}

		/// <summary>
		/// Returns the index of the specified Supply
		/// in the collection.
		/// </summary>
		public int IndexOf(Supply value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Determines if the specified Supply
		/// exists in the collection.
		/// </summary>
		public bool Contains(Supply value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Indicates whether or not the inserted
		/// value is allowable.
		/// </summary>
		protected override void OnValidate(object value)
		{
			// Base validation runs first; the type test then rejects anything that is not a
			// Supply, including null, since the is operator is false for null.
			base.OnValidate (value);
			if (!(value is Supply)) throw new ArgumentException("value should be Supply for this collection", "value");
		}
		#endregion
	}
}

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Strongly typed collection of Ralnevio.Triceps.Core.Entities.EntityTemplateMapping
	/// </summary>
	public class EntityTemplateMappingCollection : EntityCollection
	{
		#region Constructors
		///<summary>
		/// Initializes a new instance of the 
		/// <see cref="EntityTemplateMappingCollection"/> class.
		///</summary>
    public EntityTemplateMappingCollection() {}
		#endregion
		#region Properties/Methods
		/// <summary>
		/// Inserts a RelationProtoType into
		/// the collection at the specified index.
		/// </summary>
		public void Insert(int index, RelationProtoType value)
		{
			// This overload stores whatever it is given; OnValidate below decides whether the
			// value is accepted.
			List.Insert(index, value);
		}
		/// <summary>
		/// Inserts an EntityTemplateMapping into
		/// the collection at the specified index.
		/// </summary>
		public void Insert(int index, EntityTemplateMapping value)
		{
			List.Insert(index, value);
		}
		/// <summary>
		/// Appends the specified EntityTemplateMapping instance to the
		/// end of the collection.
		/// </summary>
		public int Add(EntityTemplateMapping value)
		{
			return List.Add(value);
		}
		/// <summary>
		/// Removes the first occurrence of the specified EntityTemplateMapping instance from the collection.
		/// </summary>
		public void Remove(EntityTemplateMapping value)
		{
			List.Remove(value);
		}
		/// <summary>
		/// Gets or sets the EntityTemplateMapping at the specified index.
		/// </summary>
		public EntityTemplateMapping this[int index] 
		{
			// The cast relies on OnValidate having admitted only EntityTemplateMapping values.
			get { return ((EntityTemplateMapping)(List[index])); }
			set { List[index] = value; }
		}
		/// <summary>
		/// Returns the index of the specified EntityTemplateMapping
		/// in the collection.
		/// </summary>
		public int IndexOf(EntityTemplateMapping value)
		{
			return List.IndexOf(value);
		}
		/// <summary>
		/// Determines if the specified EntityTemplateMapping
		/// exists in the collection.
		/// </summary>
		public bool Contains(EntityTemplateMapping value)
		{
			return List.Contains(value);
		}
		/// <summary>
		/// Indicates whether or not the inserted
		/// value is allowable.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate (value);
      // Only EntityTemplateMapping instances pass, so a RelationProtoType given to the other
      // Insert overload is accepted only if it is also an EntityTemplateMapping.
      if (!(value is EntityTemplateMapping)) throw new ArgumentException("value should be EntityTemplateMapping for this collection", "value");
		}
		#endregion
	}
}

namespace Ralnevio.Triceps.Core.Entities
{
  /// <summary>
  /// Состояние под заказа
  /// </summary>

  [EntityDescription("Под заказ")]
  [EntityCollection(typeof(ProductOrderSupplierStatusItemCollection))]
  [EntityDefaultProperty("Name")]
  [Obsolete]
  [EntityNonParameter]
  [EntityReplication(400)]
  [EntitySkipRefresh]
  public class ProductOrderSupplierStatusItem : TricepsEntityBase
  {
    #region Fields
    /// <summary>
    /// Four reference pairs of cached object and key, each starting at EntityID.Null and handled by
    /// the same load-on-read and key-refresh pattern as in SupplyItem.
    /// </summary>
    private ProductOrderSupplierStatus _statusIn;
    private EntityID _statusInID = EntityID.Null;
    private ProductOrderSupplierStatus _statusOut;
    private EntityID _statusOutID = EntityID.Null;
    private ProductSupplier _supplierIn;
    private EntityID _supplierInID = EntityID.Null;
    private ProductSupplier _supplierOut;
    private EntityID _supplierOutID = EntityID.Null;
    private string _comment;
    /// <summary>
    /// Backing fields for the day-shift properties, whose public names themselves start with one
    /// underscore; both start at 0.
    /// </summary>
    private int __nextStatusDateShift = 0;
    private int __expectedSuccessDateShift = 0;
    private int _order = 0;
    #endregion

    #region Constructors

    /// <summary>
    /// Конструктор нового объекта.
    /// </summary>
    public ProductOrderSupplierStatusItem(IEntityDomain entityDomain)
      : base(entityDomain)
    {
    }
    #endregion

    #region Mapped propeties

    /// <summary>
    /// Состояние под заказа "слева"
    /// </summary>
    [MapIgnore]
    [EntityPropertyReplication(ReplicationDirection.Primary)]
    public ProductOrderSupplierStatus StatusIn
    {
      get
      {
        // Loads the status through GetProductOrderSupplierStatus only when just the key is known.
        if (_statusIn == null && !_statusInID.IsNull)
          _statusIn = EntityDomain.GetProductOrderSupplierStatus(_statusInID);

        return _statusIn;
      }
      set
      {
        // No IsClone test: assigning an entity whose non-null ID equals the stored key while no
        // object is loaded is a no-op.
        if (_statusIn == value || _statusIn == null && value != null && _statusInID == value.ID && !value.ID.IsNull) return;

        _statusIn = value;
        if (_statusIn != null)
          _statusInID = _statusIn.ID;
        else
          _statusInID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("StatusIn"));
      }
    }

    /// <summary>
    /// Состояние под заказа "слева"
    /// </summary>
    [EntityExclude]
    public EntityID StatusInID
    {
      get
      {
        if (_statusIn != null)
          _statusInID = _statusIn.ID;

        return _statusInID;
      }
      set
      {
        if (_statusInID == value) return;
        _statusInID = value;
        // Dropping the cached object makes the next StatusIn read load by the new key; the event
        // carries the object property's name.
        _statusIn = null;
        OnPropertyChanged(new PropertyChangedEventArgs("StatusIn"));
      }
    }

    /// <summary>
    /// Состояние под заказа "справа"
    /// </summary>
    [MapIgnore]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Find)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.DefaultValue)]
    public ProductOrderSupplierStatus StatusOut
    {
      get
      {
        // Same lazy load for the outgoing status; a null key returns null without a lookup.
        if (_statusOut == null && !_statusOutID.IsNull)
          _statusOut = EntityDomain.GetProductOrderSupplierStatus(_statusOutID);

        return _statusOut;
      }
      set
      {
        if (_statusOut == value || _statusOut == null && value != null && _statusOutID == value.ID && !value.ID.IsNull) return;

        _statusOut = value;
        if (_statusOut != null)
          _statusOutID = _statusOut.ID;
        else
          _statusOutID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("StatusOut"));
      }

    }

    /// <summary>
    /// Состояние под заказа "справа"
    /// </summary>
    [EntityExclude]
    public EntityID StatusOutID
    {
      get
      {
        if (_statusOut != null)
          _statusOutID = _statusOut.ID;

        return _statusOutID;
      }
      set
      {
        if (_statusOutID == value) return;
        // Setting the key discards any loaded outgoing status so it cannot disagree with the new
        // key.
        _statusOutID = value;
        _statusOut = null;
        OnPropertyChanged(new PropertyChangedEventArgs("StatusOut"));
      }
    }

    /// <summary>
    /// Текущий поставщик
    /// </summary>
    [MapIgnore]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Find)]
    public ProductSupplier SupplierIn
    {
      get
      {
        // Loads the current supplier through GetProductSupplier when only its key is set.
        if (_supplierIn == null && !_supplierInID.IsNull)
          _supplierIn = EntityDomain.GetProductSupplier(_supplierInID);

        return _supplierIn;
      }
      set
      {
        if (_supplierIn == value || _supplierIn == null && value != null && _supplierInID == value.ID && !value.ID.IsNull) return;

        _supplierIn = value;
        if (_supplierIn != null)
          _supplierInID = _supplierIn.ID;
        else
          _supplierInID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("SupplierIn"));
      }
    }


    /// <summary>
    /// Текущий поставщик
    /// </summary>
    [EntityExclude]
    public EntityID SupplierInID
    {
      get
      {
        if (_supplierIn != null)
          _supplierInID = _supplierIn.ID;

        return _supplierInID;
      }
      set
      {
        if (_supplierInID == value) return;
        _supplierInID = value;
        // Clears the cached supplier so the next SupplierIn read reflects the new key.
        _supplierIn = null;
        OnPropertyChanged(new PropertyChangedEventArgs("SupplierIn"));
      }
    }

    /// <summary>
    /// Следующий поставщик
    /// </summary>
    [MapIgnore]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Find)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.DefaultValue)]
    public ProductSupplier SupplierOut
    {
      get
      {
        if (_supplierOut == null && !_supplierOutID.IsNull)
          _supplierOut = EntityDomain.GetProductSupplier(_supplierOutID);

        return _supplierOut;
      }
      set
      {
        // Same-entity shortcut: an unloaded object with a matching non-null key counts as
        // unchanged and raises no event.
        if (_supplierOut == value || _supplierOut == null && value != null && _supplierOutID == value.ID && !value.ID.IsNull) return;

        _supplierOut = value;
        if (_supplierOut != null)
          _supplierOutID = _supplierOut.ID;
        else
          _supplierOutID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("SupplierOut"));
      }

    }

    /// <summary>
    /// Следующий поставщик
    /// </summary>
    [EntityExclude]
    public EntityID SupplierOutID
    {
      get
      {
        if (_supplierOut != null)
          _supplierOutID = _supplierOut.ID;

        return _supplierOutID;
      }
      set
      {
        if (_supplierOutID == value) return;
        _supplierOutID = value;
        // Resetting the object after a key change keeps SupplierOut and SupplierOutID consistent;
        // listeners hear SupplierOut.
        _supplierOut = null;
        OnPropertyChanged(new PropertyChangedEventArgs("SupplierOut"));
      }
    }

    /// <summary>
    /// Комментарий
    /// </summary>
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Find)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.DefaultValue)]
    [EntityDispositionLength(4000)]
    public string Comment
    {
      get { return _comment; }
      set
      {
        // Plain string comparison; the 4000 length in the attribute is not enforced by this
        // setter.
        if (_comment == value) return;
        _comment = value;
        OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
      }
    }

    /// <summary>
    /// Сдвиг доВремени подзаказа (только дни)
    /// </summary>
    [EntityDispositionDefault("0")]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Find)]
    public int _nextStatusDateShift
    {
      get { return __nextStatusDateShift; }
      set
      {
        if (__nextStatusDateShift == value) return;
        __nextStatusDateShift = value;
        // The event name includes the leading underscore so it matches the public property name
        // exactly.
        OnPropertyChanged(new PropertyChangedEventArgs("_nextStatusDateShift"));
      }
    }

    /// <summary>
    /// Сдвиг текВремени подзаказа (только дни)
    /// </summary>
    [EntityDispositionDefault("0")]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Find)]
    public int _expectedSuccessDateShift
    {
      get { return __expectedSuccessDateShift; }
      set
      {
        if (__expectedSuccessDateShift == value) return;
        // Any integer is accepted here, including negative shifts; only an unchanged value is
        // skipped.
        __expectedSuccessDateShift = value;
        OnPropertyChanged(new PropertyChangedEventArgs("_expectedSuccessDateShift"));
      }
    }
    
    /// <summary>
    /// Порядок
    /// </summary>
    [EntityDispositionDefault ( "0" )]
    [EntityPropertyVisibility ( EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Find )]
    public int Order
    {
      get { return _order; }
      set
      {
        // Only a changed value is stored and announced; no range or uniqueness check is made here.
        if (_order == value) return;
        _order = value;
        OnPropertyChanged(new PropertyChangedEventArgs("Order"));
      }
    }
    #endregion
  }
}
