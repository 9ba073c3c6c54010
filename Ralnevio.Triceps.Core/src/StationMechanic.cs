/*
 * StationMechanic is an entity that assigns a Mechanic to a Station, plus a typed collection for
 * it. Each reference is kept twice: as a cached entity object and as its EntityID. The object is
 * fetched from the domain by ID on first read. Setting the object updates the ID, while setting
 * the ID drops the cached object so it is fetched again. Both the object setter and the ID setter
 * raise PropertyChanged under the object property's name.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities {
	/// <summary>
	/// Механик, назначенный на СТО.
	/// </summary>
  [EntityReplication(56)]
  [EntityDescription("СТО")]
  [EntityCollection(typeof(StationMechanicCollection))]
  [EntityDefaultProperty("Mechanic")]
  public class StationMechanic : EntitySecureBase {
    private Mechanic _mechanic;
    private Station _station;
    /// <summary>
    /// Stays null until an ID or a Mechanic is assigned; while it is null, the Mechanic getter
    /// returns null without a lookup.
    /// </summary>
    private EntityID _mechanicID = EntityID.Null;
    private EntityID _stationID = EntityID.Null;
		/// <summary>
		/// Ссылка на механика.
		/// </summary>
		[MapIgnore]
    [EntityDispositionNull(false)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Entity)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.List)]
    public Mechanic Mechanic {
      get {
        // Lazy load: on the first read with no cached object, the entity is fetched by _mechanicID
        // and kept for later reads.
        if(_mechanic == null && ! _mechanicID.IsNull) _mechanic = (Mechanic) EntityDomain.GetEntity(typeof(Mechanic), _mechanicID);
        return _mechanic;
      }
      set {
        if(_mechanic == value) return;
        // Outside a clone, assigning an entity whose ID already equals the stored ID while nothing
        // is cached counts as no change. For example, with _mechanicID 7 and value.ID 7 the setter
        // returns here and no event fires. A clone skips this check and always takes the new
        // object.
        if(! IsClone && (_mechanic == value || (_mechanic == null && value != null && _mechanicID == value.ID && ! value.ID.IsNull))) return;
        _mechanic = value;
        // Assigning null also clears the ID, so the object and the ID stay in agreement.
        if(_mechanic != null) _mechanicID = _mechanic.ID;
        else _mechanicID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("Mechanic"));
      }
    }
		/// <summary>
		/// Ссылка на механика.
		/// </summary>
		[EntityExclude]
    public EntityID MechanicID {
      get {
        // A cached object's ID takes precedence over the stored one, so the returned ID follows
        // the object.
        if(_mechanic != null) _mechanicID = _mechanic.ID;
        return _mechanicID;
      }
      set {
        if(_mechanicID == value) return;
        _mechanicID = value;
        // Clearing the cached object makes the next Mechanic read fetch by the new ID. The event
        // is raised under the name Mechanic, not MechanicID.
        _mechanic = null;
        OnPropertyChanged(new PropertyChangedEventArgs("Mechanic"));
      }
    }
		/// <summary>
		/// Ссылка на филиал.
		/// </summary>
		[MapIgnore]
    [EntityDispositionNull(false)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Entity)]
    [EntityPropertyReplication(ReplicationDirection.None)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.List)]
    public Station Station {
      get {
        if(_station == null && ! _stationID.IsNull) _station = (Station) EntityDomain.GetEntity(typeof(Station), _stationID);
        return _station;
      }
      set {
        if(_station == value) return;
        // Same no-change rule as the Mechanic setter, applied to the station reference.
        if(! IsClone && (_station == value || (_station == null && value != null && _stationID == value.ID && ! value.ID.IsNull))) return;
        _station = value;
        if(_station != null) _stationID = _station.ID;
        else _stationID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("Station"));
      }
    }
		/// <summary>
		/// Ссылка на филиал.
		/// </summary>
		[EntityExclude]
    public EntityID StationID {
      get {
        if(_station != null) _stationID = _station.ID;
        return _stationID;
      }
      set {
        if(_stationID == value) return;
        _stationID = value;
        // Same as MechanicID: the next Station read fetches by the new ID.
        _station = null;
        OnPropertyChanged(new PropertyChangedEventArgs("Station"));
      }
    }
    
    public StationMechanic(IEntityDomain entityDomain) : base(entityDomain) { }
  }

  public class StationMechanicCollection : EntityCollection {
    public StationMechanicCollection(CollectionState state) : base(state) {}
    public StationMechanicCollection() {}
    public void Insert(int index, StationMechanic value) { List.Insert(index, value); }
    public int Add(StationMechanic value) { return List.Add(value); }
    public void Remove(StationMechanic value) { List.Remove(value); }
    public StationMechanic this[int index] {
      get { return (StationMechanic)List[index]; }
      set { List[index] = value; }
    }
    public int IndexOf(StationMechanic value) { return List.IndexOf(value); }
    public bool Contains(StationMechanic value) { return List.Contains(value); }
    /// <summary>
    /// After base validation, any value that is not a StationMechanic, null included, is rejected
    /// with ArgumentException.
    /// </summary>
    protected override void OnValidate(object value) {
      base.OnValidate(value);
      if (!(value is StationMechanic)) throw new ArgumentException("value should be StationMechanic for this collection", "value");
    }
  }
}
