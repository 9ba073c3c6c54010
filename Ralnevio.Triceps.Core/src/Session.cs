/*
 * Defines two administrative entities. JournalItem records an action with its site, user,
 * timestamp and the affected entity. ExceptionReport holds report text. JournalItem uses lazy
 * references: each one is cached as an object beside its EntityID. The object is loaded through
 * EntityDomain on first read when only the ID is set, and the cache is cleared whenever the ID is
 * assigned. The affected entity is located by the EntityType name together with EntityID.
 */
using System;
using System.Web;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using System.Data;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
  /// <summary>
  /// Запись журнала
  /// </summary>
  [EntityCollection(typeof(JournalItemCollection)), EntityNonParameter, EntitySkipRefresh]
  [EntityReplication(9999), EntityDefaultProperty("Action"), EntityDescription("Административные")]
  public class JournalItem : TricepsEntityBase
  {
    #region Field definition
    private Site _site = null;
    private EntityID _siteID = EntityID.Null;
    private User _user = null;
    private EntityID _userID = EntityID.Null;
    /// <summary>
    /// Starts at 1900-01-01, the same date MapNullValue maps to null, so an unset timestamp and a
    /// null one coincide.
    /// </summary>
    private DateTime _dateTime = new DateTime(1900, 1, 1);
    private TricepsEntityBase _entity = null;
    private EntityID _entityID = EntityID.Null;
    /// <summary>
    /// Descriptor name of the referenced entity, used with _entityID to resolve Entity through
    /// GetReference.
    /// </summary>
    private string _entityType = null;
    private string _action = null;
    #endregion
    #region Constructor
    /// <summary>
    /// Инициализировать екземпляр класса JournalItem.
    /// </summary>
    /// <param name="entityDomain"></param>
    public JournalItem(IEntityDomain entityDomain)
      : base(entityDomain) {
    }
    #endregion
    #region Property definition
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),
     EntityPropertyDefault(EntityPropertyDefaultStyle.All), MapIgnore]
    public Site Site {
      get {
        // Loads the site once on first read; with a null _siteID the result stays null and nothing
        // is loaded.
        if (_site == null && !_siteID.IsNull)
          _site =
            EntityDomain.GetSite(_siteID);
        return _site;
      }
      set {
        // Skips assignments that change nothing: the same instance, or an uncached value whose
        // non-null ID already equals _siteID. In the second case no event is raised and the object
        // is not cached.
        if (_site == value || _site == null && value != null && _siteID == value.ID && !value.ID.IsNull)
          return;
        _site = value;
        _siteID = _site != null ? _site.ID : EntityID.Null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Site"));
      }
    }

    [EntityExclude]
    public EntityID SiteID {
      get {
        // Takes the ID from the cached site when present, so the returned ID follows that object.
        if (_site != null) _siteID = _site.ID;
        return _siteID;
      }
      set {
        if (_siteID == value) return;
        _siteID = value;
        _site = null;
        // Raised as "Site" rather than "SiteID", matching the object property's event name.
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Site"));
      }
    }

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),
     EntityDispositionAuto("dbo.fn_User_currentID()", true), MapIgnore]
    public User User {
      get {
        if (_user == null && !_userID.IsNull)
          _user =
            EntityDomain.GetUser(_userID);
        return _user;
      }
      set {
        // Same early return as Site: an uncached user with the held non-null ID is ignored rather
        // than cached.
        if (_user == value || _user == null && value != null && _userID == value.ID && !value.ID.IsNull)
          return;
        _user = value;
        _userID = _user != null ? _user.ID : EntityID.Null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("User"));
      }
    }

    [EntityExclude]
    public EntityID UserID {
      get {
        if (_user != null) _userID = _user.ID;
        return _userID;
      }
      // Like SiteID, this setter clears a cached user and raises a change event, so the next
      // read of User loads the record for the new ID.
      set {
        if (_userID == value) return;
        _userID = value;
        _user = null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("User"));
      }
    }

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),
     EntityDispositionAuto("getdate()", true),
     MapNullValue("01/01/1900", typeof(System.DateTime))]
    public DateTime DateTime {
      // Plain value property; the getdate() auto disposition and MapNullValue apply through
      // attributes, not code here.
      get { return _dateTime; }
      set {
        if (_dateTime == value) return;
        _dateTime = value;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DateTime"));
      }
    }

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
    public string EntityType {
      get { return _entityType; }
      set {
        if (_entityType == value) return;
        _entityType = value;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EntityType"));
      }
    }

    [EntityExclude]
    public EntityID EntityID {
      get {
        if (_entity != null) _entityID = _entity.ID;
        return _entityID;
      }
      // Changing the ID drops the cached entity but keeps EntityType, so the next read resolves
      // the new ID under the old type name.
      set {
        if (_entityID == value) return;
        _entityID = value;
        _entity = null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Entity"));
      }
    }

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),
     EntityPropertyDefault(EntityPropertyDefaultStyle.All), MapIgnore]
    public TricepsEntityBase Entity {
      get {
        // Resolved by the stored type name and ID; the reference is cached only after a non-null
        // result.
        if (_entity == null && !_entityID.IsNull)
          _entity =
            EntityDomain.GetReference(_entityType, _entityID);
        return _entity;
      }
      set {
        if (_entity == value) {
          return;
        }
        _entity = value;
        _entityID = _entity != null ? _entity.ID : EntityID.Null;
        // Goes through the EntityType setter, so an "EntityType" event fires before the "Entity"
        // event. The name comes from the entity's descriptor rather than its CLR type.
        EntityType = _entity == null ? null : EntityDescriptor.GetDescriptor(_entity).Name;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Entity"));
      }
    }
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
    public string Action {
      get { return _action; }
      set {
        // The action text is free-form; an equal value raises no event.
        if (_action == value) return;
        _action = value;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Action"));
      }
    }
    #endregion
  }

  /// <summary>
  /// Отчет об ошибке
  /// </summary>
  [EntityCollection(typeof(ExceptionReportCollection)), EntityNonParameter, EntitySkipRefresh]
  [EntityReplication(1000), EntityDescription("Административные")]
  public class ExceptionReport : EntityAuditedBase
  {
    #region Field definition
    /// <summary>
    /// Report text; the attributes hide it from display and map it to an ntext column.
    /// </summary>
    private string _report;
    #endregion
    #region Constructor
    /// <summary>
    /// Инициализировать екземпляр класса ExceptionReport.
    /// </summary>
    /// <param name="entityDomain"></param>
    public ExceptionReport(IEntityDomain entityDomain)
      : base(entityDomain) {
    }
    #endregion
    #region Property definition
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None),
    EntityDispositionType("ntext", SqlDbType.NText)]
    public string Report {
      get { return _report;}
      set {
        if (_report == value)return;
        _report = value;
        OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs("Report"));
      }
    }

    #endregion

  }
}
