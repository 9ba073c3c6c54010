/*
 * Represents a vehicle model with a name, a deletion flag and a link to its vendor. The vendor is
 * held as a cached object plus its EntityID. The getter fetches the object from the entity domain
 * when only the ID is known, and assigning the ID drops the cached object. Setters return early on
 * unchanged values and otherwise raise a property-changed event.
 */
using System.Runtime.Serialization;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities 
{
	/// <summary>
	/// Модель транспорта
	/// </summary>
	[EntityReplication(1), EntityDispositionSoftDelete]
  [EntityCollection(typeof(VehicleModelCollection)), EntityDefaultProperty("Name"), DataContract]
	public class VehicleModel : EntitySecureBase 
	{
    #region Protected Constructors

    protected VehicleModel()
    {
    }

		/// <summary>
		/// Creates new instance of type <see cref="VehicleModel"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public VehicleModel(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

    #endregion

    #region Private Fields

    private VehicleVendor _vehicleVendor = null;

    private bool _deleted = false;

    private string _name = "";

    private EntityID _vehicleVendorID=EntityID.Null;

    #endregion //Private Fields

    #region Public Properties
    /// <summary>
    /// Производитель транспорта
    /// </summary>
    [EntityDispositionNull(false), EntityPropertyVisibility(EntityPropertyVisibilityStyle.All), MapIgnore]
    public VehicleVendor VehicleVendor 
		{
      get 
			{
        // Loads the vendor through the generic GetEntity lookup and casts the result. The object
        // stays cached until VehicleVendorID is reassigned.
        if((null==_vehicleVendor)&&(!_vehicleVendorID.IsNull))
          _vehicleVendor = (VehicleVendor)EntityDomain.GetEntity(typeof(VehicleVendor), _vehicleVendorID);

        return _vehicleVendor;
      }
      set 
			{
        if (_vehicleVendor==value) return;
        // Outside a clone, assigning the vendor whose ID is already stored while nothing is cached
        // changes nothing and raises no event. A clone instead stores the object and raises the
        // event.
        if (!IsClone && (_vehicleVendor==value || (null==_vehicleVendor && value!=null && _vehicleVendorID == value.ID && !value.ID.IsNull))) return;

        _vehicleVendor = value;

        if (_vehicleVendor!=null)
          _vehicleVendorID = _vehicleVendor.ID;
        else 
					_vehicleVendorID = EntityID.Null;

        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VehicleVendor"));
      }
    }

    [EntityExclude] 
		public EntityID VehicleVendorID 
		{
      get 
			{
        // Refreshes the ID from the cached vendor before returning it.
        if(this._vehicleVendor!=null) _vehicleVendorID = this._vehicleVendor.ID;
        return this._vehicleVendorID;
      }

      set 
			{
        if (_vehicleVendorID==value) return;

        _vehicleVendorID = value;
        // Discards the cached vendor so the getter loads the one matching the new ID. The event is
        // raised under the VehicleVendor name.
        _vehicleVendor = null;

        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VehicleVendor"));
      }
    }

		/// <summary>
		/// Название модели
		/// </summary> 
		[DataMember, EntityDispositionIndex, EntityPropertyDefault, EntityDispositionLength(50), EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string Name 
		{
			get 
			{
        return _name;
			}
			set 
			{
        if (_name == value)
          return;

        _name = value;
        
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
			}
		}

		/// <summary>
		/// Пометка удаления
		/// </summary> 
		[EntityDispositionSkip(typeof(VehicleModel)), EntityDispositionSkipStore(true)]
		public bool Deleted 
		{
			get 
			{
        return _deleted;
			}
			set 
			{
        if (_deleted == value)
          return;

        _deleted = value;
        
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Deleted"));
			}
		}

		#endregion //Public Properties
    #region Internal Methods

    /// <summary>
    /// Returns Name, which is an empty string for a new instance.
    /// </summary>
    public override string ToString()
    {
      return Name;
    }
    #endregion //Internal Methods
	}
}
