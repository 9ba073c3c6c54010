/*
 * Holds a site, a document type and a number, plus a reference to any other entity kept as a type
 * name and an ID. Each reference stores both a cached object and its ID. Reading the object loads
 * it from the entity domain when only the ID is known, and reading the ID takes it from any cached
 * object. Setting either side raises a change notification under the object property's name, so
 * Site and SiteID both report "Site", and Entity and EntityID both report "Entity".
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
  [EntityReplication(1000)]
  [EntityCollection(typeof(FreeSiteNumberCollection))]
  [EntityDefaultProperty("Number")]
  [Entity(false)]
  public class FreeSiteNumber : TricepsEntityBase
  {
    public FreeSiteNumber(IEntityDomain entityDomain)
      : base(entityDomain)
    {
    }

    /// <summary>
    /// Cached site object; null either when no site is set or when only _siteID is known and the
    /// site has not been loaded yet.
    /// </summary>
    private Site _site;
    private EntityID _siteID = EntityID.Null;
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.MainView | EntityPropertyVisibilityStyle.QuickView | EntityPropertyVisibilityStyle.FormView)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.Custom)]
    [EntityDispositionNull(false)]
    [MapIgnore]
    public Site Site
    {
      get
      {
        // Loads lazily: with _siteID set and no cached object, the first read fetches the site
        // from the domain and keeps it.
        if (_site == null && !_siteID.IsNull)
          _site = EntityDomain.GetSite(_siteID);
        return _site;
      }
      set
      {
        // Returns early for the same object, and also for an unloaded reference whose ID already
        // equals the new site's non-null ID, so assigning the site that _siteID names raises no
        // change event.
        if (_site == value || (_site == null && value != null && _siteID == value.ID && !value.ID.IsNull))
          return;
        _site = value;
        if (_site != null)
          _siteID = _site.ID;
        else
          _siteID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("Site"));
      }
    }

    [EntityExclude]
    public EntityID SiteID
    {
      get
      {
        // A cached object wins over the stored ID, which keeps _siteID in step if the site's ID
        // changed after it was assigned.
        if (_site != null)
          _siteID = _site.ID;
        return _siteID;
      }
      set
      {
        if (_siteID == value)
          return;
        _siteID = value;
        // Drops the cached site so the next Site read loads the one that matches the new ID.
        _site = null;
        OnPropertyChanged(new PropertyChangedEventArgs("Site"));
      }
    }

    private string _documentType;
    [EntityPropertyDefault(EntityPropertyDefaultStyle.Custom)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.MainView | EntityPropertyVisibilityStyle.QuickView | EntityPropertyVisibilityStyle.FormView)]
    public string DocumentType
    {
      get { return _documentType; }
      set
      {
        if (_documentType == value)
          return;
        _documentType = value;
        OnPropertyChanged(new PropertyChangedEventArgs("DocumentType"));
      }
    }

    private string _number;
    [EntityPropertyDefault(EntityPropertyDefaultStyle.Custom)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.MainView | EntityPropertyVisibilityStyle.QuickView | EntityPropertyVisibilityStyle.FormView)]
    public string Number
    {
      get { return _number; }
      set
      {
        if (_number == value)
          return;
        _number = value;
        OnPropertyChanged(new PropertyChangedEventArgs("Number"));
      }
    }

    /// <summary>
    /// _entityID and _entity hold a reference to an entity of any type; _entityType names that type
    /// for the lookup in Entity.
    /// </summary>
    private EntityID _entityID = EntityID.Null;
    private TricepsEntityBase _entity;

    private string _entityType;
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.MainView | EntityPropertyVisibilityStyle.QuickView | EntityPropertyVisibilityStyle.FormView)]
    public string EntityType
    {
      get { return _entityType; }
      set
      {
        if (_entityType == value)
          return;
        _entityType = value;
        OnPropertyChanged(new PropertyChangedEventArgs("EntityType"));
      }
    }

    [EntityExclude]
    public EntityID EntityID
    {
      get
      {
        if (_entity != null)
          _entityID = _entity.ID;
        return _entityID;
      }
      set
      {
        if (_entityID == value)
          return;
        _entityID = value;
        // Only the ID and the cache change here; EntityType is left as it is, and the next Entity
        // read uses whatever type name is stored.
        _entity = null;
        OnPropertyChanged(new PropertyChangedEventArgs("Entity"));
      }
    }

    [EntityPropertyDefault(EntityPropertyDefaultStyle.Custom)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.MainView | EntityPropertyVisibilityStyle.QuickView | EntityPropertyVisibilityStyle.FormView)]
    [MapIgnore]
    public TricepsEntityBase Entity
    {
      get
      {
        // Resolves the reference from both the stored type name and the ID, so both have to be set
        // before the first read.
        if (_entity == null && !_entityID.IsNull)
          _entity = EntityDomain.GetReference(_entityType, _entityID);
        return _entity;
      }
      set
      {
        // Only the same object is skipped; unlike Site, an unloaded reference with an equal ID is
        // still replaced and notified.
        if (_entity == value)
          return;
        _entity = value;
        if (_entity != null)
          _entityID = _entity.ID;
        else
          _entityID = EntityID.Null;
        // Keeps the type name in step with the object through its descriptor; this raises its own
        // EntityType change before the Entity one.
        if (_entity == null)
          EntityType = null;
        else
          EntityType = EntityDescriptor.GetDescriptor(_entity).Name;
        OnPropertyChanged(new PropertyChangedEventArgs("Entity"));
      }
    }
  }
}
