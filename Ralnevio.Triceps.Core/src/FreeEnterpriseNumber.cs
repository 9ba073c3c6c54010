/*
 * Defines a stored entity, derived from FreeSiteNumber, that ties a number record to an Enterprise
 * and keeps a last register number. The enterprise is held both as an ID and as a cached object.
 * The object is fetched through the entity domain on first read, and the setters keep the ID and
 * the object in step.
 */
using System.ComponentModel;

using Ralnevio.Jacar.Entity;

using Ralnevio.Triceps.Core.Entities;

namespace Ralnevio.Triceps.Core.Entities
{
  #region Entity
  [EntityReplication (5), EntityCollection(typeof(FreeFreeEnterpriseNumberCollection)), EntityAttribute(false), EntityDefaultProperty("Number")]
  public class FreeEnterpriseNumber : FreeSiteNumber
  {
    #region Fields

	  /// <summary>
	  /// Stays Null while no enterprise is set, and in that state the Enterprise getter never
	  /// queries the domain.
	  /// </summary>
	  private EntityID _enterpriseID = EntityID.Null;
    private Enterprise _enterprise = null;
    private int _lastRegisterNumber;

    #endregion

    #region Constructors

    public FreeEnterpriseNumber(IEntityDomain entityDomain) : base(entityDomain) { }

    #endregion

    #region Properties

    #region Public

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.SpecSheet | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Finder)]
    [EntityDispositionNull(false)]
    [Ralnevio.Jacar.Data.Mapping.MapIgnore]
    public Enterprise Enterprise
    {
      get
      {
        // The domain lookup runs only while the cached object is empty; if GetEnterprise returns
        // null, the field stays null and the next read queries again.
        if (_enterprise == null && !_enterpriseID.IsNull)
          _enterprise = EntityDomain.GetEnterprise(_enterpriseID);
        return _enterprise;
      }
      set
      {
        // Returns early when the same object is assigned, and also when an object carrying the
        // already stored ID arrives before the lazy load has run. In both cases no change event is
        // raised, and in the second the object is not cached.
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
        // Reading the ID first copies it from the cached object, so the stored ID follows the
        // attached enterprise.
        if (_enterprise != null)
          _enterpriseID = _enterprise.ID;
        return _enterpriseID;
      }
      set
      {
        if (_enterpriseID == value)
          return;
        _enterpriseID = value;
        // Clearing the object makes the next Enterprise read load the entity for the new ID; the
        // event is named Enterprise, not EnterpriseID.
        _enterprise = null;
        OnPropertyChanged (new PropertyChangedEventArgs("Enterprise"));
      }
    }

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.SpecSheet | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Finder), EntityPropertyDefault(EntityPropertyDefaultStyle.PreCreate)]
    public int LastRegisterNumber { get { return _lastRegisterNumber; } set { if (_lastRegisterNumber == value) return; _lastRegisterNumber = value; OnPropertyChanged(new PropertyChangedEventArgs("LastRegisterNumber")); } }
    #endregion

    #endregion
  }
  #endregion
}
