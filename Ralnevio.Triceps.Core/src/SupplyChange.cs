/*
 * Defines a workflow entity recording a change to a supply. It links an enterprise, a supplier, an
 * optional incoming supplier, an optional supply and a balance type, and owns a collection of
 * SupplyChangeItem rows. Each reference pairs an ID with a cached object that is loaded from the
 * entity domain on first read. The setters keep the ID and the object in step and raise a change
 * event under the object property's name. Items is built lazily on first read, and Reload discards
 * it so that it is rebuilt.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Data.Common;

using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
  [EntityReplication(13), EntityCollection(typeof(SupplyChangeCollection))]
  public class SupplyChange : EntityWorkflowBase, IBalanceAffection
  {
    #region Fields

    /// <summary>
    /// The ID fields remain set while the object fields are empty; an ID of Null means unset and
    /// keeps the matching getter from querying.
    /// </summary>
    private EntityID _enterpriseID = EntityID.Null;
    private EntityID _supplierID = EntityID.Null;
    private EntityID _supplierInID = EntityID.Null;
    private EntityID _supplyID = EntityID.Null;
    private EntityID _balanceTypeID = EntityID.Null;
    private Enterprise _enterprise = null;
    private Agent _supplier = null;
    private Agent _supplierIn = null;
    private Supply _supply = null;
    /// <summary>
    /// Stays null until Items is first read, and returns to null after Reload.
    /// </summary>
    private SupplyChangeItemCollection _items;
    private BalanceType _balanceType = null;

    #endregion

    #region Constructors

    public SupplyChange(IEntityDomain entityDomain) : base(entityDomain) { }

    #endregion

    #region Properties

    #region Public

    [Ralnevio.Jacar.Data.Mapping.MapIgnore]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.SpecSheet | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Finder)]
    [EntityDispositionNull(false)]
    public Enterprise Enterprise
    {
      get
      {
        // Loaded through the generic GetEntity with a cast; a lookup returning null leaves the
        // field empty, so the next read queries again.
        if (_enterprise == null && !_enterpriseID.IsNull)
          _enterprise = (Enterprise)EntityDomain.GetEntity(typeof(Enterprise), _enterpriseID);
        return _enterprise;
      }
      set
      {
        // An object with the stored ID, assigned before the lazy load, is neither cached nor
        // announced.
        if (_enterprise == value || (_enterprise == null && value != null && _enterpriseID == value.ID && !value.ID.IsNull))
          return;
        _enterprise = value;
        if (_enterprise != null)
          _enterpriseID = _enterprise.ID;
        else
          _enterpriseID = EntityID.Null;
        OnPropertyChanged (new PropertyChangedEventArgs("Enterprise"));
      }
    }
    [EntityExclude]
    public EntityID EnterpriseID 
    { 
      get 
      {
        // Copies the ID from the cached object before returning it.
        if (_enterprise != null)
          _enterpriseID = _enterprise.ID;
        return _enterpriseID; 
      }
      set 
      {
        if (_enterpriseID == value)
          return;
        _enterpriseID = value;
        // Dropping the cached object makes the next Enterprise read load the entity for the new
        // ID.
        _enterprise = null;
        OnPropertyChanged (new PropertyChangedEventArgs("Enterprise"));
      }
    }

    [Ralnevio.Jacar.Data.Mapping.MapIgnore]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.SpecSheet | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Finder)]
    [EntityDispositionNull(false)]
    public Agent Supplier
    {
            get
            {
              // Same lazy pattern as Enterprise, using the stored supplier ID.
              if (_supplier == null && !_supplierID.IsNull)
                _supplier = (Agent)EntityDomain.GetEntity (typeof (Agent), _supplierID);
            return _supplier;
            }
      set
      {
        if (_supplier == value || (_supplier == null && value != null && _supplierID == value.ID && !value.ID.IsNull))
          return;
        _supplier = value;
        if (_supplier != null)
          _supplierID = _supplier.ID;
        else
          _supplierID = EntityID.Null;
        OnPropertyChanged (new PropertyChangedEventArgs("Supplier"));
      }
    }
    [EntityExclude]
    public EntityID SupplierID 
    { 
      get 
      {
        if (_supplier != null)
          _supplierID = _supplier.ID;
        return _supplierID; 
      }
      set 
      {
        if (_supplierID == value)
          return;
        _supplierID = value;
        _supplier = null;
        OnPropertyChanged (new PropertyChangedEventArgs("Supplier"));
      }
    }

    [Ralnevio.Jacar.Data.Mapping.MapIgnore]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.SpecSheet | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Finder)]
    [EntityDispositionNull(true)]
    public Agent SupplierIn
    {
      get
      {
        if (_supplierIn == null && !_supplierInID.IsNull)
          _supplierIn = (Agent)EntityDomain.GetEntity(typeof(Agent), _supplierInID);
        return _supplierIn;
      }
      set
      {
        if (_supplierIn == value)
          return;
        // Unlike Enterprise and Supplier, the same-ID shortcut is skipped on a clone: there,
        // assigning an object whose ID matches the stored ID still caches it and raises
        // SupplierIn.
        if (!IsClone && (_supplierIn == value || (_supplierIn == null && value != null && _supplierInID == value.ID && !value.ID.IsNull)))
          return;
        _supplierIn = value;
        if (_supplierIn != null)
          _supplierInID = _supplierIn.ID;
        else
          _supplierInID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("SupplierIn"));
      }
    }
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
        if (_supplierInID == value)
          return;
        _supplierInID = value;
        _supplierIn = null;
        OnPropertyChanged(new PropertyChangedEventArgs("SupplierIn"));
      }
    }

    [EntityDispositionNull(true)]
    [Ralnevio.Jacar.Data.Mapping.MapIgnore]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.SpecSheet | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Finder)]
    public Supply Supply
    {
      get
      {
        if (_supply == null && !_supplyID.IsNull)
          _supply = (Supply)EntityDomain.GetEntity(typeof(Supply), _supplyID);
        return _supply;
      }
      set
      {
        if (_supply == value)
          return;
        // Same clone rule as SupplierIn: when the assigned object differs from the cached one, a
        // clone takes it and raises Supply even if only the ID matched.
        if (!IsClone && (_supply == value || (_supply == null && value != null && _supplyID == value.ID && !value.ID.IsNull)))
          return;
        _supply = value;
        if (_supply != null)
          _supplyID = _supply.ID;
        else
          _supplyID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("Supply"));
      }
    }
    [EntityExclude]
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
        if (_supplyID == value)
          return;
        _supplyID = value;
        _supply = null;
        OnPropertyChanged(new PropertyChangedEventArgs("Supply"));
      }
    }

    [Ralnevio.Jacar.Data.Mapping.MapIgnore]
    [Ralnevio.Jacar.Data.Mapping.MapCollection]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
    [EntityDispositionSkip]
    public SupplyChangeItemCollection Items
    {
      get
      {
        if (_items == null)
        {
          // A new entity (Null ID) or a clone starts with an empty collection, and no query is
          // run.
          if (ID.IsNull || IsClone)
            _items = new SupplyChangeItemCollection();
          else
          {
            // The condition selects SupplyChangeItem rows whose SupplyChange property equals this
            // entity, and the result of the domain's List call is cast to the typed collection.
            Condition condition = new Condition(Expression.Equal(Expression.Property("SupplyChange"), Expression.Constant(this)));
            _items = (SupplyChangeItemCollection)EntityDomain.List(typeof(SupplyChangeItem), "Condition", condition);
          }
          // TrackingAll and SetRelation are applied to the empty collection and to the loaded one
          // alike. SetRelation ties the collection to this entity through the SupplyChange
          // property.
          _items.TrackingAll = true;
          _items.SetRelation(typeof(SupplyChangeItem), "SupplyChange", this);
		    }
		    return _items;
      }
    }

    [EntityDispositionNull(true)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.SpecSheet | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Finder)]
    [Ralnevio.Jacar.Data.Mapping.MapIgnore]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.PreCreate)]
    public BalanceType BalanceType
    {
      get
      {
        if (_balanceType == null && !_balanceTypeID.IsNull)
          _balanceType = (BalanceType)EntityDomain.Load(typeof(BalanceType), _balanceTypeID);
        return _balanceType;
      }
      set
      {
        if (_balanceType == value || (_balanceType == null && value != null && _balanceTypeID == value.ID && !value.ID.IsNull))
          return;
        _balanceType = value;
        if (_balanceType != null)
          _balanceTypeID = _balanceType.ID;
        else
          _balanceTypeID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("BalanceType"));
      }
    }
    [EntityExclude]
    public EntityID BalanceTypeID
    {
      get
      {
        if (_balanceType != null)
          _balanceTypeID = _balanceType.ID;
        return _balanceTypeID;
      }
      set
      {
        if (_balanceTypeID == value)
          return;
        _balanceTypeID = value;
        _balanceType = null;
        OnPropertyChanged(new PropertyChangedEventArgs("BalanceType"));
      }
    }
    #endregion

    #endregion

    #region Methods

    #region Public

    /// <summary>
    /// Passes false to the base whatever onlyChilds holds. It then drops an already built Items
    /// collection and raises Items, so the next read queries again; if Items was never built, no
    /// event is raised.
    /// </summary>
    public override void Reload(bool onlyChilds)
    {
      base.Reload(false);

      if (_items != null)
      {
        _items = null;
        OnPropertyChanged(new PropertyChangedEventArgs("Items"));
      }
    }

	  #endregion

    #endregion
  }
}
