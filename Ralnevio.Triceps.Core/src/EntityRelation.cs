/*
 * Defines a typed collection of EntityRelation and the audited EntityRelation entity, which links
 * a From entity to a To entity under a RelationType. Each reference is kept twice: as a cached
 * object and as an EntityID, with From and To also keeping a type name. An object getter loads
 * through EntityDomain only when its cache is empty and its ID is set. An ID getter re-reads the
 * ID from the cached object. Setting an ID drops the cached object, so the next object read
 * reloads it for the new ID.
 */
using System;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Utils;


namespace Ralnevio.Triceps.Core.Entities 
{
  #region Collection definition
  /// <summary>
  /// Коллекция объектов класса <see cref="EntityRelation"/>
  /// </summary>
  public class EntityRelationCollection : TricepsEntityCollection
  {
    /// <summary>
    /// Создает экземпляр класса EntityRelationCollection. 
    /// </summary>
    public EntityRelationCollection() {
    }
    
    /// <summary>
    /// Вставляет элемент в коллекцию по заданному индексу.
    /// </summary>
    public void Insert(int index, EntityRelation value) {
      // Element type is enforced in OnValidate below, which throws ArgumentException for anything
      // that is not an EntityRelation.
      List.Insert(index, value);
    }
        
    /// <summary>
    /// Добавляет элемент в коллекцию.
    /// </summary>
    public int Add( EntityRelation value)
    {
      return List.Add( value);
    }

	/// <summary>
	/// Removes the value through the underlying List, which matches it by equality.
	/// </summary>
	public void Remove(EntityRelation value) 
	{
	  List.Remove(value); 
	}
  
    /// <summary>
    /// Возвращает или устанавливает элемент по заданному индексу.
    /// </summary>
    public new EntityRelation this[int index] {
      // Hides the base indexer so callers get EntityRelation without casting; the cast throws
      // InvalidCastException if a stored element is of another type.
      get { return (EntityRelation)List[index];}
      set { List[index] = value; }
    }

    
    /// <summary>
    /// Возвращает индекс заданного элемента в коллекции.    
    /// </summary>    
    public int IndexOf( RelationProtoType value) {
      // Takes a RelationProtoType rather than an EntityRelation; the result is the List.IndexOf
      // position, or -1 when no element equals the value.
      return List.IndexOf( value);
    }
        
    /// <summary>
    /// Определяет, входит ли заданный элемент в коллекцию.
    /// </summary>
    public bool Contains( EntityRelation value) {
      return List.Contains( value);
    }
        
    /// <summary>
    /// Action when an item is added or removed.
    /// </summary>
    /// <param name="value">The item to be validated as an object.</param>
    protected override void OnValidate(object value) {
      // The base check runs first, then any value that is not an EntityRelation, including null,
      // is refused.
      base.OnValidate(value);      
      if( !(value is EntityRelation))
        throw new ArgumentException("value should be EntityRelation for this collection","value");
    }

    /// <summary>
    /// Adds each element through the base Add, not the typed Add above, so type checking is left to
    /// OnValidate; each element is cast to EntityAuditedBase in the foreach.
    /// </summary>
    public void AddRange(EntityRelationCollection collection)
    {
      foreach(EntityAuditedBase entity in collection)
        base.Add(entity);
    }
  }
  #endregion

  /// <summary>
  /// Сущность связей между объектами.
  /// </summary>
  [EntityNonParameter, EntityJournal(false), EntityDispositionSoftDelete,
  EntityDefaultProperty("Name"), EntityCollection(typeof(EntityRelationCollection)),
  EntityReplication(1001)]
  public class EntityRelation : EntityAuditedBase
  {
    #region Field definition

    private string _comment;

    /// <summary>
    /// Cached RelationType object paired with _relationTypeID; either may be set alone, and the
    /// accessors keep them consistent.
    /// </summary>
    private RelationType _relationType =null;
    private EntityID _relationTypeID = EntityID.Null;

    /// <summary>
    /// Type name passed with _fromID to EntityDomain.GetReference so the From entity can be
    /// resolved from the ID alone.
    /// </summary>
    private string _fromType;
    private TricepsEntityBase _from = null;
    private EntityID _fromID = EntityID.Null;

    private string _toType;
    private TricepsEntityBase _to = null;
    private EntityID _toID = EntityID.Null;

    /// <summary>
    /// Starts true, in line with the EntityDispositionDefault of "1" on IsActive.
    /// </summary>
    private bool _isActive = true;

    private bool _deleted;
    #endregion

    #region Constructor

    /// <summary>
    /// Available only to derived classes; unlike the public constructor, it passes no domain to the
    /// base.
    /// </summary>
    protected EntityRelation()
    {
    }

    /// <summary>
    /// Создает экземпляр класса EntityRelation.
    /// </summary>
    public EntityRelation(IEntityDomain entityDomain) 
      : base(entityDomain) 
    {
    }

    #endregion

    #region Property definition
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),
     EntityDispositionLength(4000)]
    public string Comment {
      get { return _comment; }
      set {
        if (_comment == value) return;
        _comment = value;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Comment"));
      }
    }

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All), MapIgnore, EntityDispositionNull(false)]
    public RelationType RelationType {
      get {
        // Loads once on first read when only the ID is known; with a null ID this returns null
        // without a lookup.
        if (_relationType==null && !_relationTypeID.IsNull)
          _relationType=
          EntityDomain.GetRelationType(_relationTypeID);
        return _relationType;
      }
      set {
	    // Returns early both for the same instance and when nothing is cached yet but value
	    // carries the non-null ID already held. For example, with _relationTypeID 5 and no cache,
	    // assigning a type with ID 5 raises no event and leaves the cache empty, so the next get
	    // loads it through the domain.
	    if (_relationType==value || _relationType == null && value != null && _relationTypeID== value.ID && !value.ID.IsNull)
          return;
        _relationType=value;
	    _relationTypeID = _relationType != null? _relationType.ID : EntityID.Null;
        OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs("RelationType"));
      }
    }

    [EntityExclude]
    public EntityID RelationTypeID {
      get {
	    // Refreshes the stored ID from the cached object, so a later change to that object's ID is
	    // reported here.
	    if (_relationType!=null) _relationTypeID=_relationType.ID;
        return _relationTypeID;
      }
      set {
        if (_relationTypeID==value) 
          return;
        _relationTypeID=value; 
	    _relationType=null;
        // The event is named "RelationType", not "RelationTypeID", so listeners of the object
        // property see ID changes too.
        OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs("RelationType"));
      }
    }

    [EntityPropertyReplication(ReplicationDirection.None)]
    [EntityExclude]
    public EntityID FromID {
      get {
        if (_from!=null) _fromID=_from.ID;
        return _fromID;
      }
      set {
        if (_fromID==value)
          return;
        _fromID=value; 
        _from=null;
        OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs("From"));
      }
    }

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),
     EntityPropertyDefault(EntityPropertyDefaultStyle.All), MapIgnore]
    public TricepsEntityBase From {
      get {
        // The as cast yields null when the resolved reference is not a TricepsEntityBase; that
        // null result is not cached, so a later read repeats the lookup.
        if(_from==null && !_fromID.IsNull)
          _from=
            EntityDomain.GetReference( _fromType,_fromID) as TricepsEntityBase;            
        return _from;
      }
      set {
	    // Unlike RelationType, there is no shortcut for an object whose ID matches the held ID, so
	    // such an assignment still raises "From".
	    if (_from==value)
          return;
        _from=value;
	    _fromID = _from != null? _from.ID : EntityID.Null;
	    // For an IHiddenEntity the base type's name is stored, so a hidden subclass is later
	    // resolved under its parent type. _fromType is written to the field directly, so no
	    // "FromType" event is raised.
	    _fromType = _from == null?null:(_from is IHiddenEntity?_from.GetType().BaseType.Name:_from.GetType().Name);
        OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs("From"));
      }
    }

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),EntityDispositionLength(100),
     EntityPropertyDefault(EntityPropertyDefaultStyle.All)]
    public string FromType {
      get { return _fromType; }
      // Changing the type name leaves _from and _fromID as they are, so an already cached From
      // object is not reloaded.
      set {
        if (_fromType == value)return;
        _fromType = value;
        OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs("FromType"));
      }
    }

    [EntityPropertyReplication(ReplicationDirection.None)]
    [EntityExclude]
    public EntityID ToID {
      get {
        if (_to!=null) _toID=_to.ID; 
        return _toID;
      }
      set {
        if (_toID==value)
          return;
        _toID=value; 
	    _to=null;
        OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs("To"));
      }
    }

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),
     EntityPropertyDefault(EntityPropertyDefaultStyle.All), MapIgnore]
    public TricepsEntityBase To {
      get {
        // Mirrors From: resolves through _toType and _toID, and a reference that is not a
        // TricepsEntityBase reads as null.
        if(_to==null && !_toID.IsNull)
          _to=
            EntityDomain.GetReference(  _toType,_toID) as TricepsEntityBase;
        return _to;
      }
      set {
	    if (_to==value)
          return;
        _to=value;
	    _toID = _to != null? _to.ID : EntityID.Null;
	    // Same naming rule as From: hidden entities are recorded under their base type's name,
	    // written directly without a "ToType" event.
	    _toType = _to == null?null:(_to is IHiddenEntity?_to.GetType().BaseType.Name:_to.GetType().Name);
        OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs("To"));
      }
    }

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),
    EntityDispositionLength(100), EntityPropertyDefault(EntityPropertyDefaultStyle.All)]
    public string ToType {
      get { return _toType; }
      set {
        if (_toType == value)return;
        _toType = value;
        OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs("ToType"));
      }
    }

    /// <summary>
    /// Each setter in this class returns early on an equal value, so change events fire only on
    /// real changes.
    /// </summary>
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),
     EntityPropertyDefault(EntityPropertyDefaultStyle.All),
     EntityDispositionDefault("1")]
    public bool IsActive {
      get { return _isActive; }
      set {
        if (_isActive == value)return;
        _isActive = value;
        OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs("IsActive"));
      }
    }
    [EntityDispositionSkip(typeof(EntityRelation)),
    EntityDispositionSkipStore(true)]
    public bool Deleted 
    {
		get {	return _deleted;		}
		set 
		{
		  if (_deleted==value) return;
		  _deleted=value; 
		  OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs("Deleted"));
		} 
    }

    #endregion
  }
}
