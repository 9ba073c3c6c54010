/*
 * Holds the shared attributes of an audited vehicle entity, with typed properties whose setters
 * raise PropertyChanged only when the stored value actually changes. Vendor, model and country are
 * each kept as an ID plus a lazily fetched object from EntityDomain. Setting the object updates
 * the ID, and setting the ID drops the object so it is fetched again on the next read.
 * SearchString is built once and cached until Reload clears it, while FullName and ShortName are
 * rebuilt from the current properties on every read. Store saves through the base and then reloads
 * at once.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using System.Runtime.Serialization;

namespace Ralnevio.Triceps.Core.Entities
{
	#region VehicleBase Class
	[DataContract]
	[EntityCollection(typeof(VehicleBaseCollection))]
	[EntityDefaultProperty("FullName")]
	[EntityNonParameter]
	public abstract class VehicleBase: EntityAuditedBase, IVehicleBase
	{
		#region Constructors
		/// <summary>
		/// Constructs a new VehicleBase.
		/// </summary>
		protected VehicleBase() : base()
		{
		}

		/// <summary>
		/// Constructs a new VehicleBase with the specified data domain.
		/// </summary>
		public VehicleBase(IEntityDomain entityDomain) : base(entityDomain) 
		{
		}
		#endregion // Constructors

		#region Fields

		/// <summary>
		/// _vendorID and _vendor form a pair: when the object is loaded the ID follows it, and a
		/// null object with a non-null ID means the object has not been fetched yet; the model and
		/// country pairs below work the same way.
		/// </summary>
		EntityID _vendorID = EntityID.Null;
		VehicleVendor _vendor;
		string _model = "";
		EntityID _vehicleModelID = EntityID.Null;
		/// <summary>
		/// Cache for SearchString, where null means not built; it is reset to null only in Reload.
		/// </summary>
		string _searchString;
		VehicleModel _vehicleModel;
		EntityID _countryID = EntityID.Null;
		Country _country;
		string _complectation;
		string _transmission;

		string _frameModel = "";
		string _frameNumber = "";
		string _engineNumber;
		string _vin = "";
		string _frameColor;
		string _color;
		string _options;

		/// <summary>
		/// Both dates start at 1 Jan 1900, the same date named in the MapNullValue attributes on
		/// IssueDate and AcquisitionDate.
		/// </summary>
		DateTime _issueDate = new DateTime(1900, 01, 01);
		/// <summary>
		/// Free-text companion of _issueDate; nothing in this class converts between them, and
		/// FullName reads only the string form.
		/// </summary>
		string _issueDateString;
		string _haulDistance;
		DateTime _acquisitionDate = new DateTime(1900, 01, 01);
		string _acquisitionDateString;
		string _registerNumber;
		string _passportNumber;
		string _chassisPassportNumber;

		/// <summary>
		/// Starts true, matching the EntityDispositionDefault of "1" on ShowInCustomerComment.
		/// </summary>
		bool _showInCustomerComment = true;
		private VehicleType _vehicleType = VehicleType.Passenger;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the Vendor.
		/// </summary>
		[FilterProperty]
		[DataMember]
		[MapIgnore]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Editable)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)] 
		public VehicleVendor Vendor 
		{
			get 
			{
				// Fetches the vendor on the first read that finds only an ID, then keeps returning
				// the cached object until a VendorID change clears it.
				if(_vendor == null && !_vendorID.IsNull) 
					_vendor = this.EntityDomain.GetVehicleVendor(_vendorID);

				return _vendor;
			}
			set 
			{
				// Ignores the same reference, and also an object whose non-null ID equals the
				// stored ID while nothing is loaded: with _vendorID 5 and _vendor null, assigning
				// a vendor with ID 5 returns here, leaves _vendor null and raises no event.
				if(_vendor == value || _vendor == null && value != null && _vendorID == value.ID && !value.ID.IsNull) 
					return;

				_vendor = value;
				if(_vendor != null) 
					_vendorID = _vendor.ID;
				else
					_vendorID = EntityID.Null; 
				OnPropertyChanged(new PropertyChangedEventArgs("Vendor"));
			}
		}

		/// <summary>
		/// Gets or sets the Vendor ID.
		/// </summary> 
		[DataMember]
		[EntityExclude]
		public EntityID VendorID 
		{
			get 
			{
				// The ID is refreshed from a loaded object before returning, so it always matches
				// that object's current ID.
				if(_vendor != null) 
					_vendorID = _vendor.ID;
						
				return _vendorID;
			}
			set 
			{
				if(_vendorID == value) 
					return;
				
				_vendorID = value;
				// Clearing the object makes the next Vendor read fetch the entity for the new ID;
				// the event is raised under the name Vendor, not VendorID.
				_vendor = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Vendor"));
			}
		}

		[EntityDispositionSkip]                 
		[EntityPropertyReplication(ReplicationDirection.DbsToShell)]
		[MapIgnore]
		public string SearchString
		{
			get
			{
				// Built only when the cache is empty, so later edits to the fields it reads are
				// not reflected until Reload clears _searchString.
				if ( _searchString == null )
				{
					StringBuilder builder = new StringBuilder();
					// Every part is followed by one space, and a null part formats as empty text,
					// so missing values still leave their separating space.
					builder.AppendFormat( "{0} ", FrameModel );
					builder.AppendFormat( "{0} ", FrameNumber );
					builder.AppendFormat( "{0} ", Complectation );
                    // Only this part is normalized; FullName shows the raw RegisterNumber.
                    builder.AppendFormat("{0} ", VehicleUtils.NormalizeRegisterNumber(RegisterNumber));
					builder.AppendFormat( "{0} ", EngineNumber );
					// VIN is prefixed with "VIN:" and is added only when it is non-empty, unlike
					// the parts above.
					if ( !String.IsNullOrEmpty( VIN ) )
					{
						builder.AppendFormat( "VIN:{0} ", VIN );
					}
					// Reading Vendor and VehicleModel here can trigger their lazy fetch from
					// EntityDomain.
					if ( Vendor != null )
					{
						builder.AppendFormat( "{0} ", Vendor.Name );
					}
					if ( VehicleModel != null )
					{
						builder.AppendFormat( "{0} ", VehicleModel.Name );
					}
					_searchString = builder.ToString();
				}
				return _searchString;
			}
		}

		/// <summary>
		/// Gets or sets the Model.
		/// </summary>
		[FilterProperty]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Editable)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)]
		public string Model
		{
			get
			{
				// Reads come from VehicleModel when one is linked, else the value set below;
				// ShortName and FullName fall back to it only through this getter.
				return VehicleModel != null ? VehicleModel.Name : _model;
			}
			set 
			{
				// The change test compares the stored text, so the event can fire even when a
				// linked VehicleModel keeps the getter's result unchanged.
				if(_model == value) 
					return;
				
				_model = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Model"));
			}
		}

		[MapIgnore]
		[DataMember]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)] 
		public VehicleModel VehicleModel 
		{
			get 
			{
				if(_vehicleModel == null && !_vehicleModelID.IsNull) 
					_vehicleModel =  (VehicleModel)this.EntityDomain.GetEntity(typeof(VehicleModel), _vehicleModelID);
				return _vehicleModel;
			}
			set 
			{
				if(_vehicleModel == value)
				    return;
                // On an entity that is not a clone, an object matching the already-stored ID is
                // skipped as in Vendor. On a clone that shortcut does not apply, so the object is
                // stored and the event is raised.
                if (!this.IsClone && (_vehicleModel == value || _vehicleModel == null && value != null && _vehicleModelID == value.ID && !value.ID.IsNull))
					return;
				
				_vehicleModel = value;

				if(_vehicleModel != null) 
					_vehicleModelID = _vehicleModel.ID;
				else
					_vehicleModelID = EntityID.Null; 
				// The VehicleModelID setter also raises its event under this name.
				OnPropertyChanged(new PropertyChangedEventArgs("VehicleModel"));
			} 
		}

		[DataMember]
		[EntityExclude]
		public EntityID VehicleModelID
		{
			get 
			{
				if(_vehicleModel != null) 
					_vehicleModelID = _vehicleModel.ID;
					
				return _vehicleModelID;
			}
			set 
			{
				if(_vehicleModelID == value) 
					return;
				
				_vehicleModelID = value;
				_vehicleModel = null;
				OnPropertyChanged(new PropertyChangedEventArgs("VehicleModel"));
			}
		}
        
        /// <summary>
		/// Gets or sets the Country of Origin
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)] 
		public Country Country
		{
			get
			{
				// The country is fetched through the generic GetEntity and cast, unlike the
				// vendor, which has its own domain call.
				if (_country == null && !_countryID.IsNull)
					_country = (Country)this.EntityDomain.GetEntity(typeof(Country), _countryID);
				return _country;
			}
			set 
			{
				if(_country == value) 
					return;
                // Uses the same clone rule as the VehicleModel setter.
                if (!this.IsClone && (_country == value || _country == null && value != null && _countryID == value.ID && !value.ID.IsNull))
					return;
				
				_country = value;
				if(_country != null) 
					_countryID = _country.ID; 
				else
					_countryID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Country"));
			} 
		}

		/// <summary>
		/// Neither Country nor CountryID carries DataMember, so the country link is not part of the
		/// data contract, unlike the vendor and model IDs.
		/// </summary>
		[EntityExclude]
		public EntityID CountryID
		{
			get 
			{
				if (_country != null ) 
					_countryID = _country.ID;
					
				return _countryID;
			}
			set 
			{
				if(_countryID == value) 
					return;
				
				_countryID = value;
				// Drops the cached Country so the next read fetches the entity for the new ID.
				_country = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Country"));
			}
		}

        /// <summary>
		/// Gets or sets the Complectation.
		/// </summary> 
		[FilterProperty]
		[DataMember]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Editable)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)] 
		public string Complectation 
		{
			get 
			{
				return _complectation;
			}
			set 
			{
				if(_complectation == value) 
					return;
				
				_complectation = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Complectation"));
			}
		}

		/// <summary>
		/// Gets or sets the Transmission.
		/// </summary> 
		[FilterProperty]
		[DataMember]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Editable)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)] 
		public string Transmission 
		{
			get 
			{
				return _transmission;
			}
			set 
			{
				if(_transmission == value) 
					return;
				
				_transmission = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Transmission"));
			}
		}

		/// <summary>
		/// Gets or sets the frame Model
		/// </summary> 
		[FilterProperty]
		[DataMember]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)]
		public string FrameModel 
		{
			get 
			{
				return _frameModel;
			}
			set 
			{
				if(_frameModel == value) 
					return;
				
				_frameModel = value;
				OnPropertyChanged(new PropertyChangedEventArgs("FrameModel"));
			}
		} 

		/// <summary>
		/// Gets or sets the frame Number
		/// </summary> 
		[FilterProperty]
		[DataMember]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Editable)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)] 
		public string FrameNumber
		{
			get 
			{
				return _frameNumber;
			}
			set 
			{
				if(_frameNumber == value) 
					return;
				
				_frameNumber = value;
				OnPropertyChanged(new PropertyChangedEventArgs("FrameNumber"));
			}
		} 

		/// <summary>
		/// Gets or sets the Engine Number
		/// </summary> 
		[FilterProperty]
		[DataMember]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Editable)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)]
		public string EngineNumber 
		{
			get 
			{
				return _engineNumber;
			}
			set 
			{
				if(_engineNumber == value) 
					return;
				
				_engineNumber = value;
				OnPropertyChanged(new PropertyChangedEventArgs("EngineNumber"));
			}
		}

		[FilterProperty]
		[DataMember]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Editable)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)]
		public string VIN
		{
			get
			{
				return _vin;
			}
			set
			{
				if (_vin == value)
					return;

				_vin = value;
				OnPropertyChanged(new PropertyChangedEventArgs("VIN"));
			}
		}
        
		/// <summary>
		/// Gets or sets the Frame's Color.
		/// </summary>
		[DataMember]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Editable)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)] 
		public string FrameColor 
		{
			get 
			{
				return _frameColor;
			}
			set 
			{
				if(_frameColor == value) 
					return;
				
				_frameColor = value;
				OnPropertyChanged(new PropertyChangedEventArgs("FrameColor"));
			}
		} 

		/// <summary>
		/// Gets or sets the Color.
		/// </summary>
		[DataMember]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Editable)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)] 
		public string Color 
		{
			get 
			{
				return _color;
			}
			set 
			{
				if(_color == value) 
					return;
				
				_color = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Color"));
			}
		} 

		/// <summary>
		/// Gets or sets the Options.
		/// </summary>
		[FilterProperty]
		[DataMember]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)] 
		public string Options 
		{
			get 
			{
				return _options;
			}
			set 
			{
				if(_options == value) 
					return;
				
				_options = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Options"));
			}
		} 

		/// <summary>
		/// Gets or sets the Issue Date.
		/// </summary>
		[DataMember]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public DateTime IssueDate 
		{
			get
			{
				return _issueDate; 
			}
			set
			{
				if(_issueDate == value)
					return;
				
				_issueDate = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IssueDate"));
			}
		}
		
		/// <summary>
		/// Gets or sets the Issue Date as string.
		/// </summary>
		[FilterProperty]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Editable)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)] 
		public string IssueDateString
		{
			get
			{
				return this._issueDateString; 
			}
			set
			{
				if(_issueDateString == value)
					return;
				
				_issueDateString = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IssueDateString"));
			}
		}

		
		/// <summary>
		/// Gets or sets the HaulDistance.
		/// </summary> 
		[FilterProperty]
		[DataMember]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Editable)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)]
		public string HaulDistance 
		{
			get 
			{
				return _haulDistance;
			}
			set 
			{
				if(_haulDistance == value) 
					return;
				
				_haulDistance = value;
				OnPropertyChanged(new PropertyChangedEventArgs("HaulDistance"));
			}
		}

				/// <summary>
		/// Gets or sets the Acquisition Date.
		/// </summary>
		[DataMember]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Editable)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public DateTime AcquisitionDate 
		{
			get
			{
				return _acquisitionDate; 
			}
			set
			{
				if(_acquisitionDate == value)
					return;
				
				_acquisitionDate = value;
				OnPropertyChanged(new PropertyChangedEventArgs("AcquisitionDate"));
			}
		}
		
		/// <summary>
		/// Gets or sets the Acquisition Date as string.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)] 
		public string AcquisitionDateString 
		{
			get
			{
				return this._acquisitionDateString; 
			}
			set
			{
				if(_acquisitionDateString == value)
					return;
				
				_acquisitionDateString = value;
				OnPropertyChanged(new PropertyChangedEventArgs("AcquisitionDateString"));
			}
		}

		/// <summary>
		/// Gets or sets the RegisterNumber.
		/// </summary> 
		[DataMember]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)] 
		public string RegisterNumber 
		{
			get 
			{
				return _registerNumber;
			}
			set 
			{
				if(_registerNumber == value) 
					return;
				
				_registerNumber = value;
				OnPropertyChanged(new PropertyChangedEventArgs("RegisterNumber"));
			}
		}

		/// <summary>
		/// Gets or sets the PassportNumber.
		/// </summary> 
		[DataMember]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Editable)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)]
		public string PassportNumber 
		{
			get 
			{
				return _passportNumber;
			}
			set 
			{
				if(_passportNumber == value) 
					return;
				
				_passportNumber = value;
				OnPropertyChanged(new PropertyChangedEventArgs("PassportNumber"));
			}
		} 

		/// <summary>
		/// Gets or sets the Chassis Passport Number.
		/// </summary> 
		[DataMember]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Editable)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)]
		public string ChassisPassportNumber 
		{
			get 
			{
				return _chassisPassportNumber;
			}
			set 
			{
				if(_chassisPassportNumber == value) 
					return;
				
				_chassisPassportNumber = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ChassisPassportNumber"));
			}
		} 

		/// <summary>
		/// Gets or sets the ShowInCustomerComment.
		/// </summary> 
		[DataMember]
		[EntityDispositionType("tinyint")]
		[EntityDispositionDefault("1")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)]
		public bool ShowInCustomerComment 
		{
			get 
			{
				return _showInCustomerComment;
			}
			set 
			{
				if(_showInCustomerComment == value) 
					return;
				
				_showInCustomerComment = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ShowInCustomerComment"));
			}
		}

		#endregion

		[EntityPropertyReplication(ReplicationDirection.DbsToShell)]
		[MapIgnore]
		[EntityDispositionSkip]
		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.TextDataSource )]
		public string FullName
		{
			// Rebuilt on every read and never cached. For example, vendor "A", no model,
			// IssueDateString "2010", Transmission "AT" and Color "Black" give "A (2010) AT
			// #Black#".
			get
			{
				// Entries in al are used only through al.Count below, which tells whether any part
				// was present.
				ArrayList al = new ArrayList();
				string FullName = "";
				// Vendor and the model name are joined with a single space, added only when text
				// already precedes them.
				if ( Vendor != null )
				{
					al.Add( Vendor.Name );
					FullName = Vendor.Name;
				}
                // A loaded VehicleModel takes precedence; Model is tried only when it is null, so
                // that branch sees the stored model text.
                if (VehicleModel != null)
                {
                    al.Add(VehicleModel.Name);
                    FullName = FullName + (FullName.Length > 0 ? " " : "") + VehicleModel.Name;
                }
                else if ( !String.IsNullOrEmpty( Model ) )
				{
					al.Add( Model );
					FullName = FullName + (FullName.Length > 0 ? " " : "") + Model;
				}

                // The year goes in parentheses after a space, with no check for earlier text, so
                // with no vendor or model the result begins with " (".
                if (!String.IsNullOrEmpty(IssueDateString))
				{
                    al.Add("Год: " + IssueDateString);
                    FullName = FullName + " (" + IssueDateString + ")";
				}
                if (!String.IsNullOrEmpty(Transmission))
				{
					al.Add( Transmission );
					FullName = FullName + " " + Transmission;
				}
                if (!String.IsNullOrEmpty(FrameNumber))
				{
					al.Add( "Кузов: " + FrameNumber );
					FullName = FullName + ", Кузов: " + FrameNumber;
				}
                if (!String.IsNullOrEmpty(EngineNumber))
				{
                    al.Add("Двигатель: " + EngineNumber);
                    FullName = FullName + ", Двигатель: " + EngineNumber;
				}
                if (!String.IsNullOrEmpty(Complectation))
				{
                    al.Add(Complectation);
                    FullName = FullName + ", " + Complectation;
				}
                if (!String.IsNullOrEmpty(Color))
				{
					al.Add( "Цвет: " + Color );
					// Color is wrapped in # marks after a space instead of following a comma like
					// the neighbouring parts.
					FullName = FullName + " #" + Color + "#";
				}
                if (!String.IsNullOrEmpty(Options))
				{
					al.Add( "Опции: " + Options );
					FullName = FullName + ", опции: " + Options;
				}
                if (!String.IsNullOrEmpty(RegisterNumber))
				{
                    al.Add("Гос номер: " + RegisterNumber);
                    FullName = FullName + ", Гос номер: " + RegisterNumber;
				}
                if (!String.IsNullOrEmpty(VIN))
				{
                    al.Add("VIN: " + VIN);
                    FullName = FullName + ", VIN: " + VIN;
				}

				// The fixed placeholder text is returned only when no part was found; any single
				// present part suppresses it.
				if(al.Count == 0)
					return "Новый автомобиль";
				return FullName;
			}
		}

		[EntityPropertyReplication( ReplicationDirection.DbsToShell )]
		[MapIgnore]
		[EntityDispositionSkip]
		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.TextDataSource )]
		public string ShortName
		{
			get
			{
				ArrayList al = new ArrayList();
				if ( Vendor != null ) al.Add( Vendor.Name );
				// Model goes through its getter, so a linked VehicleModel's name is used here.
				// Vendor "A" and model "B" give "A, B".
				if ( Model != null && Model.Length > 0 ) al.Add( Model );

				if ( al.Count == 0 )
					return "Новый автомобиль";
				return string.Join(", ", ( string[] ) al.ToArray( typeof( string ) ) );
			}
		}
		[DataMember]
		[EntityDispositionDefault("0")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.TextDataSource)]
		public VehicleType VehicleType
		{
			get { return _vehicleType; }
			set 
			{
				if (_vehicleType == value)
					return;
				_vehicleType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("VehicleType"));
			}
		}

		#region Methods
		/// <summary>
		/// Copies through the public setters after base.FillCopy, so each changed value raises
		/// PropertyChanged on the copy, and reading Vendor, VehicleModel and Country here can fetch
		/// them from EntityDomain.
		/// </summary>
		public void FillCopy(VehicleBase vehicleBaseCopy)
		{
			base.FillCopy( vehicleBaseCopy );
			vehicleBaseCopy.Vendor = Vendor;
			// Model is read through its getter, so when a VehicleModel is linked the copy's stored
			// model text becomes that model's name.
			vehicleBaseCopy.Model = Model;
			// Assigning the object also sets the copy's VehicleModelID through the setter.
			vehicleBaseCopy.VehicleModel = VehicleModel;
			vehicleBaseCopy.Country = Country;
			vehicleBaseCopy.Complectation = Complectation;
			vehicleBaseCopy.Transmission = Transmission;

			vehicleBaseCopy.FrameModel = FrameModel;
			vehicleBaseCopy.FrameNumber = FrameNumber;
			vehicleBaseCopy.EngineNumber = EngineNumber;
			vehicleBaseCopy.FrameColor = FrameColor;
			vehicleBaseCopy.Color = Color;
			vehicleBaseCopy.Options = Options;

			vehicleBaseCopy.IssueDate = IssueDate;
			vehicleBaseCopy.HaulDistance = HaulDistance;
			vehicleBaseCopy.AcquisitionDate = AcquisitionDate;
			vehicleBaseCopy.VehicleType = VehicleType;
		}
		
		public override void Store()
		{
			// The base saves first, and the base's parameterless Reload is then called straight
			// away, so every Store is followed by a refresh.
			base.Store();

			base.Reload(); 
		}

		public override void Reload(bool onlyChilds)
		{
			base.Reload(onlyChilds);
			// Clears the cached search text so the next SearchString read rebuilds it from the
			// reloaded values; the SearchString event fires only when a cached value existed.
			if (this._searchString != null)
			{
				this._searchString = null;
				this.OnPropertyChanged(new PropertyChangedEventArgs("SearchString"));
			}
		}

		#endregion // Methods
	}
	#endregion
}
