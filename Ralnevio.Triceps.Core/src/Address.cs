/*
 * Holds one postal address for an agent as separate string parts plus legal and delivery flags,
 * and composes those parts into a single display line. The owner is kept both as a cached Agent
 * object and as its EntityID. Reading Agent loads the object through the entity domain when only
 * the ID is known, and setting AgentID discards the cached object. Every setter returns early when
 * the value is unchanged, and otherwise stores it and raises a property-changed event. FullName
 * and ToString both delegate to the static FormatAddress, and IsAddressEmpty reports which
 * required parts are blank.
 */
using System;
using System.Collections;
using System.Text;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
  /// <summary>
  /// Класс адреса
  /// </summary>
  [EntityReplication(400), EntitySkipRefresh]
  [EntityCollection(typeof(AddressCollection))]
  [EntityDefaultProperty("FullName")]
  [EntityNonParameter]
  public class Address : EntitySecureBase
  {
		#region Protected Constructors

    protected Address()
    {
    }
		
    /// <summary>
    /// Creates new instance of type <see cref="Address"/>
    /// </summary>
    /// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
    public Address(IEntityDomain entityDomain) : base(entityDomain)
    {
    }

		#endregion

		#region Private Fields
		
		/// <summary>
		/// Cached owner. It may be null while _agentID is set, in which case the Agent getter
		/// fetches it.
		/// </summary>
		private Agent _agent = null;
		
		/// <summary>
		/// Owner identifier, kept in step with _agent whenever an object is assigned. EntityID.Null
		/// means there is no owner.
		/// </summary>
		private EntityID _agentID=EntityID.Null;
		
		/// <summary>
		/// String parts start as empty strings, so a fresh instance formats to an empty FullName.
		/// </summary>
		private string _country = "";
		
		private string _city = "";
		
		private string _region = "";
		
		private string _index = "";
		
		private string _zone = "";
		
		private string _street = "";
		
		private string _house = "";
		
		private string _hull = "";
		
		private string _appartment = "";
		
		private string _additional = "";
		
		private string _type = "";
		
		private bool _legal = false;
		
		private bool _delivery = false;
		
		#endregion //Private Fields

		#region Public Properties
		/// <summary>
		/// Владелец адреса
		/// </summary>
		[MapIgnore, EntityPropertyDefault, EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),
    EntityPropertyReplication(ReplicationDirection.None)]
    public Agent Agent 
		{
      get 
			{

        // Loads the owner only when no object is cached and an ID is present. The result stays
        // cached until AgentID is reassigned.
        if (null == _agent && !_agentID.IsNull)
          _agent = EntityDomain.GetAgent(_agentID);

        return _agent;
      }
      set 
			{
        // Skips the same reference, and also the case where nothing is cached yet but the new
        // agent carries the ID already stored. Assigning the entity that the ID already names
        // therefore raises no event and leaves the cache for the getter to fill.
        if (_agent == value || (null==_agent && value!=null && _agentID == value.ID && !value.ID.IsNull))
          return;

        _agent = value;

        // Keeps the ID in step with the object; assigning null clears both.
        if (_agent != null)
          _agentID = _agent.ID;
        else 
					_agentID = EntityID.Null;

        OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
      }
    }
		[EntityExclude] 
		public EntityID AgentID 
		{
      get 
			{
        // Refreshes the stored ID from the cached object, so the reported ID always matches the
        // attached agent.
        if(this._agent!=null) 
					_agentID = this._agent.ID;

        return this._agentID;
      }

      set 
			{
        if (_agentID == value)
				  return;

        _agentID = value;
        // Drops the cached object, which belongs to the old ID, so the Agent getter loads the one
        // for the new ID.
        _agent = null;

        // The event names Agent rather than AgentID, so listeners on the object property also see
        // ID changes.
        OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
      }
    }

		/// <summary>
		/// Юридический адрес
		/// </summary>
		[EntityDispositionDefault("0")]
		public bool Legal 
		{
			get 
			{
        return _legal;
			}
			set 
			{
        if (_legal == value)
          return;

        _legal = value;
        
				OnPropertyChanged(new PropertyChangedEventArgs("Legal"));
			}
		}

		/// <summary>
		/// Адрес доставки
		/// </summary>
		[EntityDispositionDefault("0")]
		public bool Delivery 
		{
			get 
			{
        return _delivery;
			}
			set 
			{
        if (_delivery == value)
          return;

        _delivery = value;
        
				OnPropertyChanged(new PropertyChangedEventArgs("Delivery"));
			}
		}

		/// <summary>
		/// Страна
		/// </summary> 
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All), EntityPropertyDefault]
		public string Country 
		{
			get 
			{
        return _country;
			}
			set 
			{
        if (_country == value)
          return;

        _country = value;
        
				OnPropertyChanged(new PropertyChangedEventArgs("Country"));
			}
		}

		/// <summary> 
		/// Регион.
		/// </summary> 
		/// <remarks>Ненормированное поле.</remarks>
		[EntityPropertyDefault, EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string Region 
		{
			get 
			{
        return _region;
			}
			set 
			{
        if (_region == value)
          return;

        _region = value;
        
				OnPropertyChanged(new PropertyChangedEventArgs("Region"));
			}
		}

		/// <summary>
		/// Город.
		/// </summary>
		/// <remarks>Ненормированное поле.</remarks>
		[EntityPropertyDefault, EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string City 
		{
			get 
			{
        return _city;
			}
			set 
			{
        if (_city == value)
          return;

        _city = value;
        
				OnPropertyChanged(new PropertyChangedEventArgs("City"));
			}
		}

		/// <summary> 
		/// Почтовый индекс
		/// </summary> 
		[EntityPropertyDefault, EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string Index
		{
			get 
			{
        return _index;
			}
			set 
			{
        if (_index == value)
          return;

        _index = value;
        
				OnPropertyChanged(new PropertyChangedEventArgs("Index"));
			}
		}

		/// <summary>
		/// Район.
		/// </summary>
		/// <remarks>Ненормированное поле.</remarks>
		[EntityPropertyDefault, EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string Zone 
		{
			get 
			{
        return _zone;
			}
			set 
			{
        if (_zone == value)
          return;

        _zone = value;
        
				OnPropertyChanged(new PropertyChangedEventArgs("Zone"));
			}
		}

		/// <summary>
		/// Улица.
		/// </summary>
		/// <remarks>Ненормированное поле.</remarks>
		[EntityPropertyDefault, EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string Street 
		{
			get 
			{
        return _street;
			}
			set 
			{
        if (_street == value)
          return;

        _street = value;
        
				OnPropertyChanged(new PropertyChangedEventArgs("Street"));
			}
		}

		/// <summary>
		/// Номер дома.
		/// </summary>
		/// <remarks>Ненормированное поле.</remarks>
		[EntityPropertyDefault, EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string House 
		{
			get 
			{
        return _house;
			}
			set 
			{
        if (_house == value)
          return;

        _house = value;
        
				OnPropertyChanged(new PropertyChangedEventArgs("House"));
			}
		}

		/// <summary>
		/// Номер корпуса.
		/// </summary>
		/// <remarks>Ненормированное поле.</remarks>
		[EntityPropertyDefault, EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string Hull 
		{
			get 
			{
        return _hull;
			}
			set 
			{
        if (_hull == value)
          return;

        _hull = value;
        
				OnPropertyChanged(new PropertyChangedEventArgs("Hull"));
			}
		}

		/// <summary>
		/// Номер квартиры.
		/// </summary>
		/// <remarks>Ненормированное поле.</remarks>
		[EntityPropertyDefault, EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string Appartment 
		{
			get 
			{
        return _appartment;
			}
			set 
			{
        if (_appartment == value)
          return;

        _appartment = value;
        
				OnPropertyChanged(new PropertyChangedEventArgs("Appartment"));
			}
		}

		/// <summary>
		/// Доп. информация.
		/// </summary>
		[EntityPropertyDefault, EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string Additional 
		{
			get 
			{
        return _additional;
			}
			set 
			{
        if (_additional == value)
          return;

        _additional = value;
        
				OnPropertyChanged(new PropertyChangedEventArgs("Additional"));
			}
		}

		/// <summary>
		/// Тип адреса.
		/// </summary>
		[EntityPropertyDefault, EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string Type 
		{
			get 
			{
        return _type;
			}
			set 
			{
        if (_type == value)
          return;

        _type = value;
        
				OnPropertyChanged(new PropertyChangedEventArgs("Type"));
			}
		}

		/// <summary>
		/// Полный адрес.
		/// </summary>
		[MapIgnore, EntityPropertyVisibility(EntityPropertyVisibilityStyle.All), EntityDispositionSkip,
    EntityPropertyReplication(ReplicationDirection.None)]
		public string FullName 
		{
			get 
			{
        // Computed on every read from the current parts and never stored. Hull, Type and the two
        // flags are not passed in.
        return FormatAddress(Index, Country, Region, City, Zone, Street, House, Appartment, Additional);
			}
		}
		#endregion //Public Properties
		#region Helper Methods
		public override string ToString() 
		{
      return FullName;
    }
  
    /// <summary>
    /// Gives the same text as reading FullName on the given address. A null address throws on the
    /// first property access.
    /// </summary>
    public static string FormatAddress(Address address) 
		{
      return FormatAddress(address.Index, address.Country, 
        address.Region, address.City, address.Zone, 
        address.Street, address.House, address.Appartment, address.Additional);
    }
    
    /// <summary>
    /// Returns the names of the required parts that are blank after trimming, in the order City,
    /// Street, House, or an empty array when all three are filled. For example, city "Tver", street
    /// "  " and house "" give {"Street", "House"}. city, street and house must be non-null, because
    /// they are trimmed directly.
    /// </summary>
    public static string[] IsAddressEmpty(string index, string country, string region, 
			string city, string zone, string street, string house, string appartment, string additional) 
		{
      ArrayList notValid = new ArrayList();

      if (city.Trim().Length==0) notValid.Add("City");
      if (street.Trim().Length==0) notValid.Add("Street");
      if (house.Trim().Length==0) notValid.Add("House");

      if (notValid.Count==0)
        return new string[0];
      else
        return (string[])notValid.ToArray(typeof(string));
    }
    
    /// <summary>
    /// Форматирует адрес
    /// </summary>
    public static string FormatAddress(string index, string country, string region, 
			string city, string zone, string street, string house, string appartment, string additional) 
		{
      // Null parts become empty strings and every part is trimmed, so the checks below treat
      // whitespace-only parts as absent.
      index = (null==index)?"":index.Trim();
      country = (null==country)?"":country.Trim();
      region = (null==region)?"":region.Trim();
      city = (null==city)?"":city.Trim();
      zone = (null==zone)?"":zone.Trim();
      street = (null==street)?"":street.Trim();
      house = (null==house)?"":house.Trim();
      appartment = (null==appartment)?"":appartment.Trim();
      additional = (null==additional)?"":additional.Trim();

      StringBuilder builder = new StringBuilder();
    
      // Each present part is appended with a trailing ", " in a fixed order. Absent parts add
      // nothing, so commas never double up.
      if (index!="") builder.Append(index).Append(", ");
      if (country!="") builder.Append(country).Append(", ");
      if (region!="") builder.Append(region).Append(", ");
      // The "г. " prefix is always written. A leading "г." already typed in the city is stripped
      // first so that the prefix does not appear twice.
      if (city!="") builder.Append("г. ").Append
				(city.StartsWith("г.")?city.Substring(2).Trim():city).Append(", ");
      // The leading space before "ул." creates a double space after the previous ", ", which the
      // Replace below collapses.
      if (street!="") builder.Append(" ул. ").Append(street).Append(", ");
      if (house!="") builder.Append("д. ").Append(house).Append(", ");
      if (appartment!="") builder.Append("к. ").Append(appartment).Append(", ");
      if (additional!="") builder.Append(additional);
      
      // Collapses double spaces and strips the trailing separator. For example, index "123456",
      // city "г. Tver", street "Lenina" and house "5" build "123456, г. Tver,  ул. Lenina, д. 5,
      // ", which becomes "123456, г. Tver, ul. Lenina"-style text: "123456, г. Tver, ул. Lenina,
      // д. 5".
      return builder.ToString().Replace("  "," ").Trim(' ',',');
    }
		#endregion //Helper Methods
	}
}
