/*
 * Links two product order client statuses, an incoming one and an outgoing one, and carries a
 * free-text comment. Both status references keep a cached object and its ID. Reading the object
 * loads it from the entity domain when only the ID is known; reading the ID takes it from any
 * cached object; setting the ID clears the cache. Each status raises a change notification under
 * its object property's name, whether it is set by object or by ID.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
  [EntityReplication(400)]
  [EntityCollection(typeof(ProductOrderClientStatusItemCollection))]
  [EntityDefaultProperty("Name")]
  [EntitySkipRefresh]
  [EntityDescription("Под заказ")]
  [EntityNonParameter]
  public class ProductOrderClientStatusItem : TricepsEntityBase
  {
    public ProductOrderClientStatusItem(IEntityDomain entityDomain)
      : base(entityDomain)
    {
    }

    /// <summary>
    /// Cached incoming status; null until it is set, or until StatusIn first loads it from
    /// _statusInID.
    /// </summary>
    private ProductOrderClientStatus _statusIn;
    private EntityID _statusInID = EntityID.Null;
    /// <summary>
    /// Only StatusIn carries a replication direction attribute; StatusOut has none.
    /// </summary>
    [EntityPropertyReplication(ReplicationDirection.Both)]
    [MapIgnore]
    public ProductOrderClientStatus StatusIn
    {
      get
      {
        if (_statusIn == null && !_statusInID.IsNull)
          _statusIn = EntityDomain.GetProductOrderClientStatus(_statusInID);
        return _statusIn;
      }
      set
      {
        // Assigning the status that _statusInID already names, before it is loaded, does nothing
        // and raises no change.
        if (_statusIn == value || (_statusIn == null && value != null && _statusInID == value.ID && !value.ID.IsNull))
          return;
        _statusIn = value;
        if (_statusIn != null)
          _statusInID = _statusIn.ID;
        else
          _statusInID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("StatusIn"));
      }
    }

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
        if (_statusInID == value)
          return;
        _statusInID = value;
        // Clearing the cache makes the next StatusIn read fetch the status for the new ID.
        _statusIn = null;
        OnPropertyChanged(new PropertyChangedEventArgs("StatusIn"));
      }
    }

    private ProductOrderClientStatus _statusOut;
    private EntityID _statusOutID = EntityID.Null;
    [MapIgnore]
    public ProductOrderClientStatus StatusOut
    {
      get
      {
        if (_statusOut == null && !_statusOutID.IsNull)
          _statusOut = EntityDomain.GetProductOrderClientStatus(_statusOutID);
        return _statusOut;
      }
      set
      {
        // Uses the same guard as StatusIn: an equal object, or an unloaded reference with the same
        // non-null ID, returns early.
        if (_statusOut == value || (_statusOut == null && value != null && _statusOutID == value.ID && !value.ID.IsNull))
          return;
        _statusOut = value;
        if (_statusOut != null)
          _statusOutID = _statusOut.ID;
        else
          _statusOutID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("StatusOut"));
      }
    }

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
        if (_statusOutID == value)
          return;
        _statusOutID = value;
        // Invalidates the cached outgoing status; a null ID leaves StatusOut null when it is read.
        _statusOut = null;
        OnPropertyChanged(new PropertyChangedEventArgs("StatusOut"));
      }
    }

    private string _comment;
    /// <summary>
    /// The length of 4000 is declared only as an attribute; the setter itself does not check the
    /// length.
    /// </summary>
    [EntityDispositionLength(4000)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.Custom)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.MainView | EntityPropertyVisibilityStyle.QuickView | EntityPropertyVisibilityStyle.FormView)]
    public string Comment
    {
      get { return _comment; }
      set
      {
        if (_comment == value)
          return;
        _comment = value;
        OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
      }
    }
  }
}
