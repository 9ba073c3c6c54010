/*
 * Product is a stored catalog entity whose settable properties return early when the new value
 * equals the stored one and raise PropertyChanged otherwise. Each reference to another entity is
 * kept as a pair: a cached object and an EntityID. The ID is the stored form, the object is
 * fetched through EntityDomain on first read, and setting either side keeps the other in step.
 * Child collections are also fetched through EntityDomain on first read, and bulk loaders can fill
 * several of these caches ahead of time through the Initialize methods. Reload clears or refetches
 * the caches, FillCopy and CreateCopy copy scalar and reference values into another product, and
 * the nested ProductND stands in for a product that cannot be read.
 */
using System;
using System.Runtime.Serialization;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Elvezo.ComponentModel;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// These attributes all point at members of this file: Name as the default property,
    /// ProductCollection as the collection type and the nested ProductND as the hidden type.
    /// Because DataContract is present, data-contract serialization covers only the members marked
    /// DataMember, which here are Name, OEM and Vendor.
    /// </summary>
    [EntityDefaultProperty("Name")]
	[EntityCollection (typeof(ProductCollection))]
	[EntityReplication(5)]
	[DataContract]
    [EntityHiddenType(typeof(Product.ProductND))]
	public class Product : EntityAuditedBase, IProduct
	{	
		#region Constructors

		/// <summary>
		/// The domain is handed to the base class, and every lazy getter below reads through it as
		/// EntityDomain. No other state is set here, so fields keep their initializers: a new
		/// product has OrderQuantity and SellQuantity 1, TaxLegal 18, Active true and every
		/// reference ID set to EntityID.Null.
		/// </summary>
		public Product(IEntityDomain entityDomain)
            : base(entityDomain)
		{
		}

		#endregion

		#region Properties
		
		#region Replacement
		/// <summary>
		/// A null here means either that there is no replacement or that it is not loaded yet. The
		/// getter tells the two apart by looking at _replacementID.
		/// </summary>
		private Product _replacement;
		
        [MapIgnoreAttribute]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
        [EntityDispositionNull(true)]
		public Product Replacement
		{
            get
            {
                // The entity is loaded lazily on first read and cached. If the ID is null, the
                // getter returns null without touching EntityDomain.
                if (_replacement == null && !_replacementID.IsNull)
                    _replacement = (Product)EntityDomain.GetEntity(typeof(Product), _replacementID);
                return _replacement;
            }
            set
            {
                // This skips the change when the same instance is assigned, or when the field is
                // unloaded but the incoming entity has the ID already stored. In the second case
                // the cache stays empty and no change event fires.
                if (_replacement == value ||
                    (_replacement == null && value != null && _replacementID == value.ID && !value.ID.IsNull))
                    return;

                // From here on the cache and the ID move together. A non-null value has its
                // current ID copied, and null clears both, so the getter cannot reload the entity
                // that was just removed.
                _replacement = value;

                if (_replacement != null)
                    _replacementID = _replacement.ID;
                else
                    _replacementID = EntityID.Null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Replacement"));
            }
		}

		/// <summary>
		/// This ID is the stored form of the reference. Starting at EntityID.Null means a new
		/// product reads Replacement as null without any lookup.
		/// </summary>
		private EntityID _replacementID = EntityID.Null;

		[EntityExclude]
		public EntityID ReplacementID
		{
            get
            {
                // A loaded entity takes priority over the stored ID, so the ID follows the entity
                // if the entity got its ID after assignment, for example after its first save.
                if (_replacement != null)
                    _replacementID = _replacement.ID;
                return _replacementID;
            }
            set
            {
                // Equal IDs return early, so assigning the ID that is already stored keeps a
                // loaded entity instead of dropping it and forcing a second fetch.
                if (_replacementID == value)
                    return;

                // Setting the ID drops the cached entity. The next read of the entity property
                // loads it again for the new ID.
                _replacementID = value;
                _replacement = null;

                // The event is raised under the entity property's name and not ReplacementID, so a
                // single listener on Replacement sees changes made through either property.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Replacement"));
            }
		}

		#endregion

		#region Code1C
		/// <summary>
		/// Unlike Name and OEM, this field has no initializer. A new product therefore reads Code1C
		/// as null until it is set or loaded.
		/// </summary>
		private string _code1C;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionDefault("''")]
		[EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
		public string Code1C
		{
			get { return _code1C; }
			set 
			{
				// For strings, == compares contents, so assigning an equal string raises no event.
				// Null and "" count as different values, so switching between them does raise one;
				// the same holds for every string setter in this class.
				if (_code1C == value)
					return;

				_code1C = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Code1C"));
			}
		}

		#endregion

		#region LegalProduct 
		/// <summary>
		/// LegalProduct uses the same object-and-ID pairing as Replacement, with both fields
		/// declared together.
		/// </summary>
		private LegalProduct _legalProduct;
		private EntityID _legalProductID = EntityID.Null;

		[EntityDispositionNull(true)]
        [MapIgnore]
		public LegalProduct LegalProduct
		{
            get
            {
                // The entity is fetched through the generic GetEntity and then cast. If GetEntity
                // returned an object of another type, the cast would throw InvalidCastException on
                // this read.
                if (_legalProduct == null && !_legalProductID.IsNull)
                    _legalProduct = (LegalProduct)EntityDomain.GetEntity(typeof(LegalProduct), _legalProductID);
                return _legalProduct;
            }
            set
            {
                // As with Replacement, an unloaded cache combined with an incoming entity whose ID
                // is already stored returns here. Nothing is cached and no event fires, and the
                // next read loads its own instance by ID.
                if (_legalProduct == value ||
                    (_legalProduct == null && value != null && _legalProductID == value.ID && !value.ID.IsNull))
                    return;

                _legalProduct = value;

                if (_legalProduct != null)
                    _legalProductID = _legalProduct.ID;
                else
                    _legalProductID = EntityID.Null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LegalProduct"));
            }
		}

		/// <summary>
		/// Reading this ID has a side effect: when the entity is loaded, its current ID is written
		/// back into _legalProductID. Setting the ID clears the cached entity and raises the
		/// LegalProduct event.
		/// </summary>
		[EntityExclude]
		public EntityID LegalProductID
		{
            get
            {
                if (_legalProduct != null)
                    _legalProductID = _legalProduct.ID;
                return _legalProductID;
            }
            set
            {
                if (_legalProductID == value)
                    return;

                _legalProductID = value;
                _legalProduct = null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LegalProduct"));
            }
		}

		#endregion

        #region FullName
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
		[EntityDispositionSkip]
        [EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
		[MapIgnore]
		public string FullName
		{
			// FullName is computed on every read from the current OEM, Name and Comment, so unlike
			// SearchText it reflects edits at once. It has no setter and raises no event of its
			// own.
			get 
			{
                // The result joins the non-empty parts of OEM, Name and Comment with single
                // spaces, so null or empty parts leave no extra space. Example: OEM "AB-12", Name
                // "", Comment "new" gives "AB-12 new". If all parts are empty, the result is "".
                string retval = "";
                // The array fixes the order OEM, Name, Comment. Reordering it changes every
                // display string, including ToString.
                foreach (string tmp in new string[] { OEM, Name, Comment })
                {
                    if (retval.Length > 0)
                    {
                        if (tmp != null && tmp.Length > 0)
                            retval += (" " + tmp);
                    }
                    else
                    {
                        if (tmp != null && tmp.Length > 0)
                            retval = tmp;
                    }

                }
                return retval;
			}
		}

        /// <summary>
        /// ShortName is recomputed on each read, like FullName, and has no change event. Listeners
        /// need to watch OEM and Name themselves.
        /// </summary>
        [MapIgnore]
        [EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
        [EntityDispositionSkip]
        public string ShortName
        {
            get
            {
                // This works the same way as FullName but without Comment. Example: OEM "" and
                // Name "Pump" gives "Pump".
                string retval = "";
                // Only OEM and Name are joined, in that order. A product whose parts are both
                // empty yields "".
                foreach (string tmp in new string[] { OEM, Name })
                {
                    if (retval.Length > 0)
                    {
                        if (tmp != null && tmp.Length > 0)
                            retval += (" " + tmp);
                    }
                    else
                    {
                        if (tmp != null && tmp.Length > 0)
                            retval = tmp;
                    }

                }
                return retval;
            }
        }

        /// <summary>
        /// The cache is keyed on null, and string.Format never returns null, so once built the text
        /// stays until Reload clears it. For example, with every argument null or empty the result
        /// is seven spaces, which are the separators in the format string.
        /// </summary>
        private string _searchText = null;
        [EntityDispositionSkip]
        [EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
        [MapIgnore]
        public string SearchText
        {
            // Reading Vendor here can load it through EntityDomain.GetVendor the first time, so
            // building the search text may cost a lookup.
            get
            {
                // This is built once and cached. The property setters do not reset it; only Reload
                // does, so edits to Name, OEM and the rest are not reflected until then. OEM
                // appears twice: raw, then normalized, so both spellings match a search. Example:
                // Vendor null, Name "Pump", OEM "AB-12", others null or empty gives "" then "Pump
                // AB-12 ..." with leading and repeated spaces kept.
                if (_searchText == null)
                    _searchText = string.Format("{0} {1} {2} {3} {4} {5} {6} {7}",
                        this.Vendor != null ? this.Vendor.Name : "",     
                        this.Name,
                        this.OEM,
                        this.OriginalName,
                        this.Comment,
                        this.Description,
                        this.Barcode != null ? OemUtils.NormalizeOem(this.Barcode) : "",
                        this.OEM != null ? OemUtils.NormalizeOem(this.OEM) : "");
                return _searchText;
            }
        }
		#endregion
        
		#region Name
		/// <summary>
		/// Name starts as "" rather than null, so FullName and ShortName see an empty string on a
		/// new product. The setter still accepts null.
		/// </summary>
		private string _name = "";

		[EntityPropertyDefault(EntityPropertyDefaultStyle.Insert | EntityPropertyDefaultStyle.Edit | EntityPropertyDefaultStyle.GeneralAssembledReportGrid)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
		[DataMember]
		[EntityDispositionIndex]
		[EntityDispositionLength(200)]
		public string Name
		{
			get { return _name; }
			set 
			{
				if (_name == value)
					return;

				_name = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
			}
		}
        #endregion

        #region OriginalName
        /// <summary>
        /// OriginalName has no initializer, so it starts as null. SearchText formats a null
        /// argument as an empty slot.
        /// </summary>
        private string _originalName;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        public string OriginalName
        {
            get { return _originalName; }
            set
            {
                if (_originalName == value)
                    return;

                _originalName = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OriginalName"));
            }
        }
        #endregion

        #region Name_S
        /// <summary>
        /// The group for Name is paired with _name_SID in the same way as other references, but it
        /// is loaded through EntityDomain.GetSecurityGroup rather than GetEntity.
        /// </summary>
        private SecurityGroup _name_S;

        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
        [EntityDispositionNull(true)]
		public SecurityGroup Name_S
		{
            get
            {
                if (_name_S == null && !_name_SID.IsNull)
                    _name_S = EntityDomain.GetSecurityGroup(_name_SID);
                return _name_S;
            }
            set
            {
                // This is the same early-return rule as the other reference setters. Assigning an
                // unloaded group whose ID is already stored changes nothing and raises neither
                // event.
                if (_name_S == value ||
                    (_name_S == null && value != null && _name_SID == value.ID && !value.ID.IsNull))
                    return;

                _name_S = value;

                if (_name_S != null)
                    _name_SID = _name_S.ID;
                else
                    _name_SID = EntityID.Null;

                // The owning field's event is raised as well, so bindings on Name refresh when its
                // security group changes.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name_S"));
            }
		}

		private EntityID _name_SID = EntityID.Null;

		[EntityExclude]
		public EntityID Name_SID
		{
            get
            {
                if (_name_S != null)
                    _name_SID = _name_S.ID;
                return _name_SID;
            }
            set
            {
                if (_name_SID == value)
                    return;

                _name_SID = value;
                _name_S = null;

                // Setting the ID raises Name and then Name_S, the same pair the entity setter
                // raises, so listeners cannot tell which path made the change.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name_S"));
            }
		}
		#endregion

        #region OrderQuantity
        /// <summary>
        /// The initial 1 matches EntityDispositionDefault("1"). The setter has no range check, so 0
        /// or a negative number is stored as given.
        /// </summary>
        private int _orderQuantity = 1;

        [EntityDispositionDefault("1")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        public int OrderQuantity
        {
            get { return _orderQuantity; }
            set
            {
                if (_orderQuantity == value)
                    return;

                _orderQuantity = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OrderQuantity"));
            }
        }
        #endregion

        #region SellQuantity
        /// <summary>
        /// SellQuantity follows the same rule as OrderQuantity: it starts at 1 and accepts any int.
        /// FillCopy does not copy it.
        /// </summary>
        private int _sellQuantity = 1;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        [EntityDispositionDefault("1")]
        public int SellQuantity
        {
            get { return _sellQuantity; }
            set
            {
                if (_sellQuantity == value)
                    return;

                _sellQuantity = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SellQuantity"));
            }
        }
        #endregion

        #region OEM
        /// <summary>
        /// Because OEM starts as "", SearchText calls OemUtils.NormalizeOem with "" on a new
        /// product. Only a null OEM takes the "" fallback in the last slot.
        /// </summary>
        private string _oem = "";

		[EntityPropertyDefault(EntityPropertyDefaultStyle.Insert | EntityPropertyDefaultStyle.Edit)]
		[DataMember]
		[EntityDispositionIndex]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
		[EntityDispositionLength(50)]
		public string OEM
		{
			get { return _oem; }
			set 
			{
				if (_oem == value)
					return;

				_oem = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OEM"));
			}
		}

        /// <summary>
        /// The security group for OEM is paired with _oem_SID like the other references and is
        /// loaded through GetSecurityGroup.
        /// </summary>
        private SecurityGroup _oem_S;

        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
        [EntityDispositionNull(true)]
		public SecurityGroup OEM_S
		{
            get
            {
                if (_oem_S == null && !_oem_SID.IsNull)
                    _oem_S = EntityDomain.GetSecurityGroup(_oem_SID);
                return _oem_S;
            }
            set
            {
                // An unloaded group whose ID matches the stored _oem_SID returns here without
                // caching the object and without raising OEM or OEM_S.
                if (_oem_S == value ||
                    (_oem_S == null && value != null && _oem_SID == value.ID && !value.ID.IsNull))
                    return;

                _oem_S = value;

                if (_oem_S != null)
                    _oem_SID = _oem_S.ID;
                else
                    _oem_SID = EntityID.Null;

                // As with Name_S, listeners on OEM are told about the change too.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OEM"));
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OEM_S"));
            }
		}

		private EntityID _oem_SID = EntityID.Null;

		[EntityExclude]
		public EntityID OEM_SID
		{
            get
            {
                if (_oem_S != null)
                    _oem_SID = _oem_S.ID;
                return _oem_SID;
            }
            set
            {
                if (_oem_SID == value)
                    return;

                _oem_SID = value;
                _oem_S = null;

                // Changing the ID raises OEM and then OEM_S, the same pair the entity setter
                // raises.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OEM"));
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OEM_S"));
            }
		}
		#endregion
        
		#region Barcode
		/// <summary>
		/// Barcode is a single string held apart from the Barcodes child collection, and nothing in
		/// this class keeps the two in step. Starting at "" means SearchText normalizes an empty
		/// barcode instead of using its "" fallback.
		/// </summary>
		private string _barcode = "";

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
		[EntityDispositionLength(128)]
		public string Barcode
		{
			get { return _barcode; }
			set 
			{
				if (_barcode == value)
					return;

				_barcode = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Barcode"));
			}
		}
		#endregion
        
        #region ProductCodeType
        /// <summary>
        /// This reference pair is loaded through EntityDomain.GetProductCodeType. It is separate
        /// from the CodeType enum below.
        /// </summary>
        private ProductCodeType _productCodeType;
        private EntityID _productCodeTypeID = EntityID.Null;

        [MapIgnore]
        [EntityDispositionNull(true)]
        [EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        [EntityPropertyDefaultAttribute((EntityPropertyDefaultStyle.Insert))]
        public ProductCodeType ProductCodeType
        {
            get
            {
                if (_productCodeType == null && !_productCodeTypeID.IsNull)
                    _productCodeType = EntityDomain.GetProductCodeType(_productCodeTypeID);
                return _productCodeType;
            }
            set
            {
                // The same early-return rule applies: an unloaded cache and an incoming entity
                // with the already stored ID leave both fields untouched.
                if (_productCodeType == value ||
                    (_productCodeType == null && value != null && _productCodeTypeID == value.ID && !value.ID.IsNull))
                    return;

                _productCodeType = value;

                if (_productCodeType != null)
                    _productCodeTypeID = _productCodeType.ID;
                else
                    _productCodeTypeID = EntityID.Null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductCodeType"));
            }
        }

        [EntityExclude]
        public EntityID ProductCodeTypeID
        {
            get
            {
                if (_productCodeType != null)
                    _productCodeTypeID = _productCodeType.ID;
                return _productCodeTypeID;
            }
            set
            {
                if (_productCodeTypeID == value)
                    return;

                _productCodeTypeID = value;
                _productCodeType = null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CodeType"));
            }
        }
        #endregion

        #region CodeType
        /// <summary>
        /// CodeType is a plain enum kept apart from the ProductCodeType reference, and nothing here
        /// ties the two together. A new product starts with BarCodeEan13.
        /// </summary>
        private CodeType _codeType = CodeType.BarCodeEan13;
		[MapNullValueAttribute(CodeType.Unknown)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
		[EntityPropertyDefaultAttribute((EntityPropertyDefaultStyle.Insert))]
		public CodeType CodeType
		{
			get { return _codeType; }
			set 
			{
				if (_codeType == value)
					return;

				_codeType = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CodeType"));
			}
		}
		#endregion

		#region Comment
		/// <summary>
		/// Comment starts as "", so FullName skips it on a new product. The attribute allows up to
		/// 4000 characters, but the setter itself does not check the length.
		/// </summary>
		private string _comment = "";

		[EntityPropertyDefault(EntityPropertyDefaultStyle.Insert | EntityPropertyDefaultStyle.Edit)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
		[EntityDispositionLength(4000)]
		public string Comment
		{
			get { return _comment; }
			set 
			{
				if (_comment == value)
					return;

				_comment = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Comment"));
			}
		}
		#endregion

        #region Description
        /// <summary>
        /// Description has no initializer, so it starts as null. SearchText formats it as an empty
        /// slot and FillCopy copies it as is.
        /// </summary>
        private string _description;

        [EntityPropertyDefault(EntityPropertyDefaultStyle.Edit | EntityPropertyDefaultStyle.Insert)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        [EntityDispositionLength(4000)]
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description == value)
                    return;

                _description = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Description"));
            }
        }
        #endregion

		#region IDSupplier
        /// <summary>
        /// This ID is declared in its own region, away from the entity field, but it is used in the
        /// same pairing. Starting at EntityID.Null means Supplier reads as null without a lookup.
        /// </summary>
        private EntityID _supplierID = EntityID.Null;
        #endregion

		#region Supplier

        private Agent _supplier;
        [MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
		public Agent Supplier
		{
            get
            {
                // The supplier is loaded through EntityDomain.GetAgent, so Supplier is typed as
                // Agent rather than as a dedicated supplier class.
                if (_supplier == null && !_supplierID.IsNull)
                    _supplier = EntityDomain.GetAgent(_supplierID);
                return _supplier;
            }
            set
            {
                if (_supplier == value ||
                    (_supplier == null && value != null && _supplierID == value.ID && !value.ID.IsNull))
                    return;

                _supplier = value;

                if (_supplier != null)
                    _supplierID = _supplier.ID;
                else
                    _supplierID = EntityID.Null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Supplier"));
            }
		}

		[EntityExclude]
		public EntityID SupplierID
		{
            get
            {
                // When the supplier is loaded, reading SupplierID copies its current ID into the
                // field. An ID assigned to the supplier after it was set here is therefore picked
                // up.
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

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Supplier"));
            }
		}
		#endregion
		
		#region Vendor
		/// <summary>
		/// Vendor is the only reference marked DataMember. Serializing a product reads this getter,
		/// which can load the vendor through GetVendor.
		/// </summary>
		private Vendor _vendor;

		[DataMember]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
		public Vendor Vendor
		{
			get 
            {
                // The vendor is loaded on first read and cached. SearchText's first build also
                // goes through here.
                if (_vendor == null && !_vendorID.IsNull)
                    _vendor = this.EntityDomain.GetVendor(_vendorID);
                return _vendor;
            }
            set
            {
                if (_vendor == value ||
                    (_vendor == null && value != null && _vendorID == value.ID && !value.ID.IsNull))
                    return;

                _vendor = value;

                if (_vendor != null)
                    _vendorID = _vendor.ID;
                else
                    _vendorID = EntityID.Null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Vendor"));
            }
		}

		private EntityID _vendorID = EntityID.Null;

		[EntityExclude]
		public EntityID VendorID
		{
            get
            {
                if (_vendor != null)
                    _vendorID = _vendor.ID;
                return _vendorID;
            }
            set
            {
                if (_vendorID == value)
                    return;

                _vendorID = value;
                _vendor = null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Vendor"));
            }
		}

		#endregion
        
        #region DefaultMeasure
        /// <summary>
        /// The default measure is loaded through EntityDomain.GetMeasure and paired with
        /// _defaultMeasureID in the usual way.
        /// </summary>
        private Measure _defaultMeasure;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        [MapIgnore]
		public Measure DefaultMeasure
		{
            get
            {
                if (_defaultMeasure == null && !_defaultMeasureID.IsNull)
                    _defaultMeasure = EntityDomain.GetMeasure(_defaultMeasureID);
                return _defaultMeasure;
            }
            set
            {
                // An unloaded measure whose ID equals the stored one returns here, so no
                // DefaultMeasure event fires for that assignment.
                if (_defaultMeasure == value ||
                    (_defaultMeasure == null && value != null && _defaultMeasureID == value.ID && !value.ID.IsNull))
                    return;

                _defaultMeasure = value;

                if (_defaultMeasure != null)
                    _defaultMeasureID = _defaultMeasure.ID;
                else
                    _defaultMeasureID = EntityID.Null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DefaultMeasure"));
            }
		}

		private EntityID _defaultMeasureID = EntityID.Null;

		[EntityExclude]
		public EntityID DefaultMeasureID
		{
            get
            {
                if (_defaultMeasure != null)
                    _defaultMeasureID = _defaultMeasure.ID;
                return _defaultMeasureID;
            }
            set
            {
                if (_defaultMeasureID == value)
                    return;

                _defaultMeasureID = value;
                _defaultMeasure = null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DefaultMeasure"));
            }
		}
		#endregion

		#region ProductMeasures
		/// <summary>
		/// A null here means not loaded. The getter, InitializeProductMeasures and
		/// InitializeDictionaryEntries can each create the collection, and Reload refetches it when
		/// it exists.
		/// </summary>
		private ProductMeasureCollection _productMeasures;

		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionSkip]
		[MapCollection]
		public ProductMeasureCollection ProductMeasures
		{
			get 
			{
				if (_productMeasures == null)
				{
					// An unsaved entity (null ID) or a clone has no rows of its own in storage, so
					// it starts with an empty collection instead of querying.
					if (ID.IsNull || IsClone)
						_productMeasures = new ProductMeasureCollection();
					else
						_productMeasures = EntityDomain.ListProductMeasures(this);

					// Tracking is switched on and the relation is bound to this product, so items
					// added later get their Product reference set and are tracked for saving.
					_productMeasures.TrackingAll = true;
					_productMeasures.SetRelation(typeof(ProductMeasure), "Product", this);
				}

				return _productMeasures;
			}
		}

		#endregion

		#region Barcodes
        /// <summary>
        /// A null here means not loaded. Reload drops a loaded collection so the next read of
        /// Barcodes fetches it again.
        /// </summary>
        private BarcodeCollection _barcodes;

		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionSkip]
		[MapCollection]
		[ChildEntityCollection(typeof(Barcode), "Reference")]
		public BarcodeCollection Barcodes
		{
			get 
			{
                if (_barcodes == null)
				{
					if (ID.IsNull || IsClone)
						_barcodes = new BarcodeCollection();
					else
						_barcodes = EntityDomain.ListBarcodes(this);

					_barcodes.TrackingAll = true;
					// Barcodes are bound through the property named Reference rather than Product,
					// which matches the ChildEntityCollection attribute on this property.
					_barcodes.SetRelation(typeof(Barcode), "Reference", this);
				}

				return _barcodes;
			}
		}

		/// <summary>
		/// This checks the cache without going through the getter, so reading it never starts a
		/// query. Callers can use it to decide whether touching Barcodes would load data.
		/// </summary>
		[EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionSkip]
		[MapIgnore]
        public bool BarcodesLoaded
		{
			get 
			{
                return _barcodes != null;
			}
		}
		#endregion

		#region ProductKitItems
		/// <summary>
		/// This cache is created only by its getter. Reload leaves it alone, so kit items loaded
		/// before a reload are kept.
		/// </summary>
		private ProductKitItemCollection _productKitItems;

		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionSkip]
		[MapCollection]
		public ProductKitItemCollection ProductKitItems
		{
			get 
			{
				if (_productKitItems == null)
				{
					if (ID.IsNull || IsClone)
						_productKitItems = new ProductKitItemCollection();
					else
						_productKitItems = EntityDomain.ListProductCombinedItems(this);

					_productKitItems.TrackingAll = true;
					_productKitItems.SetRelation(typeof(ProductKitItem), "ParentProduct", this);
				}

				return _productKitItems;
			}
		}

		/// <summary>
		/// This is true once ProductKitItems has been read at least once, even when the collection
		/// came back empty.
		/// </summary>
		[EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionSkip]
		[MapIgnore]
		public bool ProductKitItemsLoaded
		{
			get 
			{
				return _productKitItems != null;
			}
		}
		#endregion

		#region ProductGroup
		private ProductGroup _productGroup;

		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
		public ProductGroup ProductGroup
		{
			get 
            {
                if (_productGroup == null && !_productGroupID.IsNull)
                    _productGroup = this.EntityDomain.GetProductGroup(_productGroupID);
                return _productGroup;
            }
            set
            {
                if (_productGroup == value ||
                    (_productGroup == null && value != null && _productGroupID == value.ID && !value.ID.IsNull))
                    return;

                _productGroup = value;

                if (_productGroup != null)
                    _productGroupID = _productGroup.ID;
                else
                    _productGroupID = EntityID.Null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductGroup"));
            }
		}

		private EntityID _productGroupID = EntityID.Null;

		[EntityExclude]
		public EntityID ProductGroupID
		{
            get
            {
                if (_productGroup != null)
                    _productGroupID = _productGroup.ID;
                return _productGroupID;
            }
            set
            {
                if (_productGroupID == value)
                    return;

                _productGroupID = value;
                _productGroup = null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductGroup"));
            }
		}
		#endregion

		#region Active
		private bool _active = true;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
		public bool Active
		{
			get { return _active; }
			set 
			{
				if (_active == value)
					return;

				_active = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Active"));
			}
		}
		#endregion

        #region Prices
        /// <summary>
        /// A null here means not loaded. A loaded collection holds only prices whose PriceList is
        /// not an IHiddenEntity.
        /// </summary>
        private PriceCollection _prices;

		[EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionSkip]
		[MapCollection]
		public PriceCollection Prices
		{
			get 
			{
                if (_prices == null)
                {
                    // The raw list is kept in a local so that only the filtered copy is ever
                    // stored in _prices.
                    PriceCollection prices;

                    if (ID.IsNull || IsClone)
                        prices = new PriceCollection();
                    else
                        prices = EntityDomain.ListPrices(this);

                    // Prices are copied into a fresh collection so that prices whose PriceList is
                    // an IHiddenEntity are never exposed. If there are no prices or all are
                    // hidden, the result is an empty tracked collection, not null.
                    _prices = new PriceCollection();
                    foreach (Price price in prices)
                    {
                        // Placeholder entities such as ProductND implement IHiddenEntity. Prices
                        // tied to such a price list are left out of the collection.
                        if (price.PriceList is IHiddenEntity)
                            continue;

                        _prices.Add(price);
                    }

                    // Tracking and the relation are applied after the loop has filled the
                    // collection, on the filtered copy rather than on the raw list from
                    // ListPrices.
                    _prices.TrackingAll = true;
                    _prices.SetRelation(typeof(Price), "Product", this);
                }

                return _prices;
			}
		}

        /// <summary>
        /// This is true after the first read of Prices, including when every price was filtered out
        /// and the collection is empty.
        /// </summary>
        [EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
        [MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionSkip]
		public bool PricesLoaded
		{
			get 
			{
                return _prices != null;
			}
		}
		#endregion

		#region SupplierItems
        /// <summary>
        /// A null here means not loaded. The getter, InitializeSupplier and
        /// InitializeDictionaryEntries can create the collection, and Reload drops it.
        /// </summary>
        private ProductSupplierItemCollection _supitems;
		[MapCollection]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionSkip]
		public ProductSupplierItemCollection SupplierItems
		{
			get 
			{
                if (_supitems == null)
				{
					if (ID.IsNull || IsClone)
                        _supitems = new ProductSupplierItemCollection();
					else
                        _supitems = EntityDomain.ListProductSupplierItems(this);

                    _supitems.TrackingAll = true;
                    _supitems.SetRelation(typeof(ProductSupplierItem), "Product", this);
				}

                return _supitems;
			}
		}

        /// <summary>
        /// SupplierItemsCount is a stored number separate from the SupplierItems collection.
        /// Nothing in this class sets it from SupplierItems.Count.
        /// </summary>
        private int _supplierItemsCount;

        [EntityDispositionDefault("0")]
        public int SupplierItemsCount
        {
            get { return _supplierItemsCount; }
            set
            {
                if (_supplierItemsCount == value)
                    return;

                _supplierItemsCount = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SupplierItemsCount"));
            }
        }

		/// <summary>
		/// This checks only whether the supplier item cache exists. After
		/// InitializeDictionaryEntries it is true even though nothing was fetched.
		/// </summary>
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionSkip]
		public bool SupplierItemsLoaded
		{
			get 
			{
                return _supitems != null;
			}
		}

		/// <summary>
		/// This is also true after InitializeDictionaryEntries or InitializeProductMeasures, which
		/// create the cache without a query.
		/// </summary>
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionSkip]
		public bool ProductMeasuresLoaded
		{
			get 
			{
				return _productMeasures != null;
			}
		}
		#endregion

		#region ProductConditions
		/// <summary>
		/// A null here means not loaded. Reload drops a loaded collection, and the next read
		/// fetches it through ListProductConditions.
		/// </summary>
		private ProductConditionCollection _productConditions;

		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionSkip]
		[MapCollection]
		public ProductConditionCollection ProductConditions
		{
			get 
			{
				if(_productConditions == null)
				{
					if (ID.IsNull || IsClone)
						_productConditions = new ProductConditionCollection();
					else
					{
						_productConditions = EntityDomain.ListProductConditions(this);
					}

					_productConditions.TrackingAll = true;
					_productConditions.SetRelation(typeof(ProductCondition), "Product", this);
				}

				return _productConditions;
			}
		}

		[EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionSkip]
		public bool ProductConditionsLoaded
		{
			get 
			{
				return _productConditions != null;
			}
		}
		#endregion

		#region CampaignItems
		/// <summary>
		/// This collection is created only by its getter. Unlike the guarded collections, it gets
		/// neither TrackingAll nor SetRelation.
		/// </summary>
		private CampaignItemCollection _campaignItems;

		[EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionSkip]
		[MapCollection]
		public CampaignItemCollection CampaignItems
		{
			get 
			{
				// Unlike the other collections, this one is not guarded for a null ID or a clone,
				// so EntityDomain is always queried on first access.
				if (_campaignItems == null)
					_campaignItems = EntityDomain.ListCampaignItems(this);

				return _campaignItems;
			}
		}
		#endregion

        #region ProspectiveSales
        /// <summary>
        /// ProspectiveSales is a plain stored int with no range check. It has a security group pair
        /// of its own below.
        /// </summary>
        private int _prospectiveSales = 0;
        public int ProspectiveSales
        {
            get { return _prospectiveSales; }
            set
            {
                if (_prospectiveSales == value)
                    return;

                _prospectiveSales = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProspectiveSales"));
            }
        }
        #endregion

        #region ProspectiveSales_S
        /// <summary>
        /// This group is loaded through the generic GetEntity with a cast to SecurityGroup, unlike
        /// Name_S and OEM_S, which use GetSecurityGroup.
        /// </summary>
        private SecurityGroup _prospectiveSales_S;
        private EntityID _prospectiveSales_SID = EntityID.Null;

        [MapIgnore]
        [EntityDispositionNull(true)]
        public SecurityGroup ProspectiveSales_S
        {
            get
            {
                if (_prospectiveSales_S == null && !_prospectiveSales_SID.IsNull)
                    _prospectiveSales_S = (SecurityGroup)EntityDomain.GetEntity(typeof(SecurityGroup), _prospectiveSales_SID);
                return _prospectiveSales_S;
            }
            set
            {
                // A reference-equal value is always a no-op. The ID-based shortcut below applies
                // only to non-clones.
                if (_prospectiveSales_S == value)
                    return;

                // A clone skips the "same ID, not yet loaded" shortcut, so the assignment below
                // always runs and the clone holds the object reference itself rather than only its
                // ID.
                if (!IsClone)
                    if (_prospectiveSales_S == value ||
                        (_prospectiveSales_S == null && value != null && _prospectiveSales_SID == value.ID && !value.ID.IsNull))
                        return;

                // Worked case: a clone holds ID X and no cached group, and a group with ID X is
                // assigned. A non-clone would have returned above; the clone stores the object and
                // raises ProspectiveSales_S.
                _prospectiveSales_S = value;

                if (_prospectiveSales_S != null)
                    _prospectiveSales_SID = _prospectiveSales_S.ID;
                else
                    _prospectiveSales_SID = EntityID.Null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProspectiveSales_S"));
            }
        }

        [EntityExclude]
        public EntityID ProspectiveSales_SID
        {
            get
            {
                if (_prospectiveSales_S != null)
                    _prospectiveSales_SID = _prospectiveSales_S.ID;
                return _prospectiveSales_SID;
            }
            set
            {
                // Equal IDs return early, so setting the ID that is already stored keeps a loaded
                // group. Any other ID clears the cached object.
                if (_prospectiveSales_SID == value)
                    return;

                _prospectiveSales_SID = value;
                _prospectiveSales_S = null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProspectiveSales_S"));
            }
        }
        #endregion

        #region ProspectiveSalesSetDate
        /// <summary>
        /// 1900-01-01 is the value that MapNullValue maps to and from a database NULL, so it means
        /// "not set".
        /// </summary>
        private DateTime _prospectiveSalesSetDate = new DateTime(1900, 1, 1);

        /// <summary>
        /// DateTime == compares ticks only and ignores Kind, so assigning the same moment with a
        /// different Kind raises no event and keeps the old Kind.
        /// </summary>
        [MapNullValue("01/01/1900", typeof(DateTime))]
        public DateTime ProspectiveSalesSetDate
        {
            get { return _prospectiveSalesSetDate; }
            set
            {
                if (_prospectiveSalesSetDate == value)
                    return;

                _prospectiveSalesSetDate = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProspectiveSalesSetDate"));
            }
        }
        #endregion

        #region ProspectiveSalesSetDate_S
        /// <summary>
        /// This pair follows the ProspectiveSales_S layout, including the generic GetEntity lookup
        /// and the clone rule in the setter.
        /// </summary>
        private SecurityGroup _prospectiveSalesSetDate_S;
        private EntityID _prospectiveSalesSetDate_SID = EntityID.Null;

        [MapIgnore]
        [EntityDispositionNull(true)]
        public SecurityGroup ProspectiveSalesSetDate_S
        {
            get
            {
                if (_prospectiveSalesSetDate_S == null && !_prospectiveSalesSetDate_SID.IsNull)
                    _prospectiveSalesSetDate_S = (SecurityGroup)EntityDomain.GetEntity(typeof(SecurityGroup), _prospectiveSalesSetDate_SID);
                return _prospectiveSalesSetDate_S;
            }
            set
            {
                if (_prospectiveSalesSetDate_S == value)
                    return;

                // This follows the same clone rule as ProspectiveSales_S. Clones always take the
                // assignment so they keep the reference and not just the ID.
                if (!IsClone)
                    if (_prospectiveSalesSetDate_S == value ||
                        (_prospectiveSalesSetDate_S == null && value != null && _prospectiveSalesSetDate_SID == value.ID && !value.ID.IsNull))
                        return;

                _prospectiveSalesSetDate_S = value;

                if (_prospectiveSalesSetDate_S != null)
                    _prospectiveSalesSetDate_SID = _prospectiveSalesSetDate_S.ID;
                else
                    _prospectiveSalesSetDate_SID = EntityID.Null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProspectiveSalesSetDate_S"));
            }
        }

        [EntityExclude]
        public EntityID ProspectiveSalesSetDate_SID
        {
            get
            {
                if (_prospectiveSalesSetDate_S != null)
                    _prospectiveSalesSetDate_SID = _prospectiveSalesSetDate_S.ID;
                return _prospectiveSalesSetDate_SID;
            }
            set
            {
                // A changed ID drops the cached group and raises only ProspectiveSalesSetDate_S.
                // The date property itself gets no event.
                if (_prospectiveSalesSetDate_SID == value)
                    return;

                _prospectiveSalesSetDate_SID = value;
                _prospectiveSalesSetDate_S = null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProspectiveSalesSetDate_S"));
            }
        }
        #endregion

        #region PluralProducts
        /// <summary>
        /// A null here means not loaded. Neither InitializePluralProducts nor
        /// InitializeDictionaryEntries resets this field, but Reload drops it.
        /// </summary>
        private PluralProductCollection _pluralProducts;

        [MapIgnore]
        [EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
        [EntityDispositionSkip]
        public PluralProductCollection PluralProducts
        {
            get
            {
                // There is no null-ID or clone guard here, so the first read always queries
                // ListPluralProducts, even for an unsaved product.
                if (_pluralProducts == null)
                    _pluralProducts = EntityDomain.ListPluralProducts(this);

                return _pluralProducts;
            }
        }
        #endregion

        #region AdjacentProducts
        /// <summary>
        /// This cache holds products of Replacement-type plural groups. It can be filled by the
        /// getter's query or item by item through InitializePluralProductItem.
        /// </summary>
        private ProductCollection _adjacentProducts;

        [MapIgnore]
        [EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
        [EntityDispositionSkip]
        public ProductCollection AdjacentProducts
        {
            get
            {
                // The query passes PluralType.Replacement. SupplyAnaliziz below uses the same call
                // with PluralType.SupplyAnalizis.
                if (_adjacentProducts == null)
                    _adjacentProducts = EntityDomain.ListAdjacentProducts(this, PluralType.Replacement);

                return _adjacentProducts;
            }
        }
        #endregion

        #region SupplyAnaliziz
        /// <summary>
        /// Reload does not touch this cache. Only InitializePluralProducts and
        /// InitializeDictionaryEntries replace it.
        /// </summary>
        private ProductCollection _supplyAnaliziz;

        [MapIgnore]
        [EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
        [EntityDispositionSkip]
        public ProductCollection SupplyAnaliziz
        {
            get
            {
                if (_supplyAnaliziz == null)
                    _supplyAnaliziz = EntityDomain.ListAdjacentProducts(this, PluralType.SupplyAnalizis);

                return _supplyAnaliziz;
            }
        }

        /// <summary>
        /// Resetting to null makes the next access of AdjacentProducts or SupplyAnaliziz query
        /// EntityDomain again.
        /// </summary>
        public void InitializePluralProducts()
        {
            // Only the two product lists are reset here. _pluralProducts keeps whatever it already
            // holds.
            _adjacentProducts = null;
            _supplyAnaliziz = null;
        }

        /// <summary>
        /// Each item goes through the overload below, so this product's own item is skipped and the
        /// group is added at most once. Example: a Replacement group with items A, B and this
        /// product adds A and B to AdjacentProducts and the group once to PluralProducts.
        /// </summary>
        public void InitializePluralProductItem(PluralProduct pluralProduct)
        {
            foreach (PluralProductItem item in pluralProduct.Items)
                InitializePluralProductItem(item);
        }

        /// <summary>
        /// These methods fill the caches from items that are already loaded, so a bulk load can
        /// avoid one query per product. The product's own entry is skipped so it never lists itself
        /// as its own adjacent product.
        /// </summary>
        public void InitializePluralProductItem(PluralProductItem item)
        {
            // If this product's own entry is the only item fed in, the method returns before
            // anything is created. Not even the PluralProduct is recorded for it.
            if (item.Product == this)
                return;

            if (item.PluralProduct.PluralType == PluralType.Replacement)
            {
                if (_adjacentProducts == null)
                    _adjacentProducts = new ProductCollection();

                // Contains prevents duplicates when the same item is fed in more than once.
                if (!_adjacentProducts.Contains(item.Product))
                    _adjacentProducts.Add(item.Product);
            }
            // A plural product of any other type still goes into PluralProducts below, but into
            // neither product list.
            if (item.PluralProduct.PluralType == PluralType.SupplyAnalizis)
            {
                if (_supplyAnaliziz == null)
                    _supplyAnaliziz = new ProductCollection();

                if (!_supplyAnaliziz.Contains(item.Product))
                    _supplyAnaliziz.Add(item.Product);
            }

            // The group is recorded after the type checks and only for items that passed the
            // self-check. A group whose items are all this product never appears here.
            if (_pluralProducts == null)
                _pluralProducts = new PluralProductCollection();

            if (!_pluralProducts.Contains(item.PluralProduct))
                _pluralProducts.Add(item.PluralProduct);
        }

        /// <summary>
        /// Each of these caches is set to an empty collection, so its getter treats it as loaded
        /// and does not query. Use this before filling them through the Initialize methods.
        /// </summary>
        public void InitializeDictionaryEntries()
        {
            // The getters apply TrackingAll and SetRelation only when their field is null, so the
            // collections made here get neither. _pluralProducts is left as is and is created on
            // demand by InitializePluralProductItem.
            this._remainders = new WarehouseItemCollection();
            this._adjacentProducts = new ProductCollection();
            this._supplyAnaliziz = new ProductCollection();
            this._supitems = new ProductSupplierItemCollection();
            this._productMeasures = new ProductMeasureCollection();
        }
        #endregion

        #region Remainders
        private WarehouseItemCollection _remainders;

        [EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
        [EntityDispositionSkip]
        [MapIgnore]
		public WarehouseItemCollection Remainders
		{
			get 
			{
				// Remainders has no null-ID or clone guard and no tracking setup. The first read
				// always queries ListWarehouseItems unless an Initialize method already created
				// the cache.
				if (_remainders == null)
                    _remainders = EntityDomain.ListWarehouseItems(this);

				return _remainders;
			}
		}

        /// <summary>
        /// This creates the cache if needed and adds the item without duplicates. Once created, the
        /// Remainders getter no longer queries storage.
        /// </summary>
        public void InitializeRemainder(WarehouseItem warehouseItem)
        {
            // The Contains check makes repeated calls with the same item harmless. Example:
            // feeding one warehouse item twice leaves a single entry.
            if (this._remainders == null)
                this._remainders = new WarehouseItemCollection();

            if (!this._remainders.Contains(warehouseItem))
                this._remainders.Add(warehouseItem);
        }

        /// <summary>
        /// This works like InitializeRemainder, but for supplier items. A collection created here
        /// skips the TrackingAll and SetRelation setup the SupplierItems getter would apply.
        /// </summary>
        public void InitializeSupplier(ProductSupplierItem sItem)
        {
            if (this._supitems == null)
                this._supitems = new ProductSupplierItemCollection();

            if (!this._supitems.Contains(sItem))
                this._supitems.Add(sItem);
        }

        /// <summary>
        /// This works like InitializeSupplier, but for measures. After the first call,
        /// ProductMeasures returns this collection and never queries ListProductMeasures.
        /// </summary>
        public void InitializeProductMeasures(ProductMeasure pmItem)
        {
            if (this._productMeasures == null)
                this._productMeasures = new ProductMeasureCollection();

            if (!this._productMeasures.Contains(pmItem))
                this._productMeasures.Add(pmItem);
        }

        /// <summary>
        /// This is true once the cache exists, whether it came from the query, InitializeRemainder
        /// or InitializeDictionaryEntries.
        /// </summary>
        [MapIgnore]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
        [EntityPropertyReplication(ReplicationDirection.HQ2Agent)]
        public bool RemaindersLoaded
		{
			get 
			{
                return _remainders != null;
			}
		}
		#endregion

		#region Weight
        /// <summary>
        /// The weight group is loaded through the generic GetEntity with a cast, like the
        /// ProspectiveSales groups.
        /// </summary>
        private SecurityGroup _weight_S;
        private EntityID _weight_SID = EntityID.Null;

        [EntityDispositionNull(true)]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
        public SecurityGroup Weight_S
        {
            get
            {
                if (_weight_S == null && !_weight_SID.IsNull)
                    _weight_S = (SecurityGroup)EntityDomain.GetEntity(typeof(SecurityGroup), _weight_SID);
                return _weight_S;
            }
            set
            {
                if (_weight_S == value ||
                    (_weight_S == null && value != null && _weight_SID == value.ID && !value.ID.IsNull))
                    return;

                _weight_S = value;

                if (_weight_S != null)
                    _weight_SID = _weight_S.ID;
                else
                    _weight_SID = EntityID.Null;

                // Weight listeners are notified as well, because the group governs the Weight
                // field.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Weight_S"));
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Weight"));
            }
        }

        [EntityExclude]
        public EntityID Weight_SID
        {
            get
            {
                if (_weight_S != null)
                    _weight_SID = _weight_S.ID;
                return _weight_SID;
            }
            set
            {
                if (_weight_SID == value)
                    return;

                _weight_SID = value;
                _weight_S = null;

                // The ID setter raises Weight_S and then Weight, the same order as the entity
                // setter.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Weight_S"));
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Weight"));
            }
        }

        /// <summary>
        /// WeightApproved is an independent flag. Nothing in this class resets it when Weight or
        /// Weight_S changes.
        /// </summary>
        private bool _weightApproved = false;
        [EntityDispositionDefault("0")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        public bool WeightApproved
        {
            get { return _weightApproved; }
            set
            {
                if (_weightApproved == value)
                    return;

                _weightApproved = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("WeightApproved"));
            }
        }

        /// <summary>
        /// Weight is a plain int with no range check. FillCopy copies it together with Weight_S and
        /// WeightApproved.
        /// </summary>
        private int _weight = 0;
        [EntityDispositionDefault("0")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
        public int Weight
        {
            get { return _weight; }
            set
            {
                if (_weight == value)
                    return;

                _weight = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Weight"));
            }
        }
		#endregion

		#region Dimension
		/// <summary>
		/// The dimensions are doubles in memory, while the attribute gives a decimal column type
		/// with two decimal places.
		/// </summary>
		private double _dimensionW = 0.0;

		[EntityDispositionType("[decimal] (24, 2)")]
		[EntityDispositionDefault("0")]
		public double DimensionW
		{
			get { return _dimensionW; }
			set 
			{
				if (_dimensionW == value)
					return;

				_dimensionW = value; 
				// Dimension has no field of its own, so each side setter also raises Dimension to
				// refresh anything bound to the composed string.
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DimensionW"));
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Dimension"));
			}
		}

		private double _dimensionL = 0.0;

		[EntityDispositionType("[decimal] (24, 2)")]
		[EntityDispositionDefault("0")]
		public double DimensionL
		{
			get { return _dimensionL; }
			set 
			{
				if (_dimensionL == value)
					return;

				_dimensionL = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DimensionL"));
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Dimension"));
			}
		}

		private double _dimensionH = 0.0;

		[EntityDispositionType("[decimal] (24, 2)")]
		[EntityDispositionDefault("0")]
		public double DimensionH
		{
			get { return _dimensionH; }
			set 
			{
				if (_dimensionH == value)
					return;

				_dimensionH = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DimensionH"));
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Dimension"));
			}
		}

		/// <summary>
		/// Dimension is recomputed on each read and cannot be set. Its change events come only from
		/// the three side setters.
		/// </summary>
		[MapIgnore]
		[EntityDispositionSkip]
		public string Dimension
		{
			// String.Format without a format provider uses the current culture. For example, a
			// width of 2.5 may print as "2,5" under a culture that uses a decimal comma.
			get 
			{ 
				// The order is length x height x width, not the declaration order. Example: L 10,
				// H 5, W 2 gives "10x5x2".
				return String.Format("{0}x{1}x{2}", 
					this.DimensionL, 
					this.DimensionH, 
					this.DimensionW); 
			}
		}
		#endregion

        #region Fractal
        private bool _fractal = false;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        [EntityDispositionType("tinyint")]
        [EntityDispositionDefault("0")]
        public bool Fractal
        {
            get { return _fractal; }
            set
            {
                if (_fractal == value)
                    return;

                _fractal = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Fractal"));
            }
        }
        #endregion

		#region TaxPhysical
		/// <summary>
		/// TaxPhysical starts at 0, which matches its EntityDispositionDefault. TaxLegal below is
		/// the field whose default is 18.
		/// </summary>
		private int _taxPhysical = 0;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
		[EntityDispositionDefault("0")]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
		public int TaxPhysical
		{
			get { return _taxPhysical; }
			set 
			{
				if (_taxPhysical == value)
					return;

				_taxPhysical = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TaxPhysical"));
			}
		}
		#endregion

		#region TaxLegal
		/// <summary>
		/// The default of 18 matches EntityDispositionDefault("18") on the stored column. The two
		/// must stay equal so that new objects and new rows agree.
		/// </summary>
		private int _taxLegal = 18;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
		[EntityDispositionDefault("18")]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
        public int TaxLegal
		{
			get { return _taxLegal; }
			set 
			{
				if (_taxLegal == value)
					return;

				_taxLegal = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TaxLegal"));
			}
		}

		#endregion

        #region ProductSpecialty
        /// <summary>
        /// Enum setters accept any value of the enum type, including numbers cast to it that name
        /// no member. The same holds for ProductImportance and ProductType.
        /// </summary>
        private ProductSpecialty _productSpecialty = ProductSpecialty.NotDefined;

        [EntityDispositionNull(false)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        [EntityDispositionDefault("0")]
        [EntityDispositionIndex]
        public ProductSpecialty ProductSpecialty
        {
            get { return _productSpecialty; }
            set
            {
                if (_productSpecialty == value)
                    return;

                _productSpecialty = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductSpecialty"));
            }
        }
        #endregion

        #region ProductImportance
        private ProductImportance _productImportance = ProductImportance.NotDefined;

        [EntityDispositionIndex]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        [EntityDispositionDefault("0")]
        [EntityDispositionNull(false)]
        public ProductImportance ProductImportance
        {
            get { return _productImportance; }
            set
            {
                if (_productImportance == value)
                    return;

                _productImportance = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductImportance"));
            }
        }
        #endregion

        #region ProductType
        private ProductType _productType = ProductType.Product;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        [EntityDispositionDefault("0")]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
        [EntityDispositionNull(false)]
        [EntityDispositionIndex]
        public ProductType ProductType
        {
            get { return _productType; }
            set
            {
                if (_productType == value)
                    return;

                _productType = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductType"));
            }
        }
        #endregion

		#region Priority
		private int _priority = 0;

		public int Priority
		{
			get { return _priority; }
			set 
			{
				if (_priority == value)
					return;

				_priority = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Priority"));
			}
		}
		#endregion

        #region IsKit
        /// <summary>
        /// IsKit is a plain flag. Nothing in this class ties it to the contents of ProductKitItems.
        /// </summary>
        private bool _isKit = false;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        public bool IsKit
        {
            get { return _isKit; }
            set
            {
                if (_isKit == value)
                    return;

                _isKit = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsKit"));
            }
        }
        #endregion

        #region IsBatch
        private bool _isBatch = false;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        public bool IsBatch
        {
            get { return _isBatch; }
            set
            {
                if (_isBatch == value)
                    return;

                _isBatch = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsBatch"));
            }
        }
        #endregion

		#region ProducCodes

		/// <summary>
		/// A null here means not loaded. Reload drops a loaded collection, and an unsaved product
		/// or a clone starts with an empty one.
		/// </summary>
		private ProductCodeCollection _productCodes;

		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionSkip]
		[MapCollection]
		public ProductCodeCollection ProductCodes
		{
			get 
			{
                if (_productCodes == null)
				{
					if (ID.IsNull || IsClone)
                        _productCodes = new ProductCodeCollection();
					else
                        _productCodes = EntityDomain.ListProductCodes(this);

					_productCodes.TrackingAll = true;
					_productCodes.SetRelation(typeof(ProductCode), "Product", this);
				}

				return _productCodes;
			}
		}
		#endregion

        #region WarrantyDays
        /// <summary>
        /// Neither warranty field has a range check, so negative numbers are stored as given.
        /// FillCopy copies neither.
        /// </summary>
        private int _warrantyDays;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        [EntityDispositionType("int")]
        public int WarrantyDays
        {
            get
            {
                return this._warrantyDays;
            }
            set
            {
                if (_warrantyDays == value)
                    return;

                _warrantyDays = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("WarrantyDays"));
            }
        }
        #endregion

        #region WarrantyHaulDistance
        private int _warrantyHaulDistance;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Unchangeable)]
        [EntityDispositionType("int")]
        public int WarrantyHaulDistance
        {
            get
            {
                return this._warrantyHaulDistance;
            }
            set
            {
                if (_warrantyHaulDistance == value)
                    return;

                _warrantyHaulDistance = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("WarrantyHaulDistance"));
            }
        }
        #endregion

		#endregion

		#region Row interaction

		/// <summary>
		/// Reload works in three steps. The search text is always cleared, loaded prices and
		/// measures are refetched in place, and the other loaded caches are set to null. Caches
		/// that were never loaded raise no event, and _productKitItems and _supplyAnaliziz are left
		/// as they are.
		/// </summary>
		public override void Reload(bool onlyChilds)
		{
            // The search text is cached on first read. It must be cleared before the reload, or a
            // stale string built from the old Name, OEM or Vendor would survive.
            this._searchText = null;
			
            base.Reload(onlyChilds);

			// With onlyChilds set, the child caches below are kept as they are. Only the base
			// reload and the search-text reset apply.
			if (onlyChilds)
				return;

			// Prices are refetched only if they were already loaded. An unloaded collection stays
			// null and is fetched lazily on the next access, so Reload does not trigger extra
			// queries.
			if (_prices != null)
			{
				// This repeats the Prices getter's query and hidden-price filter, so a reload
				// yields the same kind of collection as a first read.
				PriceCollection prices = null;

                if (this.ID.IsNull || IsClone)
                    prices = new PriceCollection();
                else
                    prices = this.EntityDomain.ListPrices(this);

				// As in the getter, prices tied to a hidden price list are left out.
				PriceCollection visible = new PriceCollection();
				foreach (Price price in prices)
					if (!(price.PriceList is IHiddenEntity))
						visible.Add(price);
				prices = visible;

				prices.TrackingAll = true;
                prices.SetRelation(typeof(Price), "Product", this);
				// _prices is replaced only after the new collection is built and bound. If
				// ListPrices throws, the old prices stay in place.
				_prices = prices;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Prices"));
			}

			if (_productMeasures != null)
			{
				ProductMeasureCollection measures = null;

                if (this.ID.IsNull || IsClone)
                    measures = new ProductMeasureCollection();
                else
                    measures = this.EntityDomain.ListProductMeasures(this);

				measures.TrackingAll = true;
				measures.SetRelation(typeof(ProductMeasure), "Product", this);
				_productMeasures = measures;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Measures"));
			}

			// These caches are only dropped here, not refetched. The next getter access reloads
			// them from EntityDomain.
			if (_remainders != null)
			{
				_remainders = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Remainders"));
			}
	
			if (_campaignItems != null)
			{
				_campaignItems = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CampaignItems"));
			}
		
			if (_adjacentProducts != null)
			{
				_adjacentProducts = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AdjacentProducts"));
			}

			if (_supitems != null)
			{
                _supitems = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SupplierItems"));
			}

			if (_pluralProducts != null)
			{
				_pluralProducts = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PluralProducts"));
			}

			if (_productCodes != null)
			{
				_productCodes = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductCodes"));
			}

			if (_productConditions != null)
			{
				_productConditions = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductConditions"));
			}

            if (_barcodes != null)
            {
                _barcodes = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Barcodes"));
            }
		}

		/// <summary>
		/// This is used as display text, so an empty product shows as "".
		/// </summary>
		public override string ToString()
		{
			// Because FullName reads the current fields, ToString reflects edits to OEM, Name or
			// Comment at once.
			return FullName;
		}

		/// <summary>
		/// Only scalar fields and references are copied. ID-bearing collections (prices, barcodes,
		/// measures and so on) are not, and neither are SellQuantity, Supplier, Replacement,
		/// LegalProduct and several other fields.
		/// </summary>
		public void FillCopy(Product productCopy)
		{
			// Each assignment below goes through the public setter, so every value that differs
			// raises PropertyChanged on the copy. Name_S, OEM_S and Weight_S also raise Name, OEM
			// and Weight again.
			base.FillCopy (productCopy);
			productCopy.Active = this.Active;
			
			productCopy.Barcode = this.Barcode;
			productCopy.Code1C = this.Code1C;
			productCopy.CodeType = this.CodeType;
			productCopy.Comment = this.Comment;
			// Reference properties are copied through their getters, so an unloaded reference with
			// a stored ID is loaded through EntityDomain first. The copy then holds the same
			// entity instance, not a duplicate.
			productCopy.DefaultMeasure = this.DefaultMeasure;

            productCopy.Description = this.Description; 
			
			productCopy.DimensionH = this.DimensionH;
			productCopy.DimensionL = this.DimensionL;
			productCopy.DimensionW = this.DimensionW;

            productCopy.Fractal = this.Fractal;

			productCopy.OrderQuantity = this.OrderQuantity;
			productCopy.OriginalName = this.OriginalName;

			productCopy.Priority = this.Priority;
			// ProductCodeType and CodeType are copied separately because they are independent
			// members.
			productCopy.ProductCodeType = this.ProductCodeType;
			productCopy.OEM = this.OEM;
			productCopy.OEM_S = this.OEM_S;
			productCopy.Name = this.Name;
			productCopy.Name_S = this.Name_S;
			productCopy.ProductGroup = this.ProductGroup;
			productCopy.Vendor = this.Vendor;

			productCopy.ProductImportance = this.ProductImportance;

			productCopy.TaxLegal = this.TaxLegal;
			productCopy.TaxPhysical = this.TaxPhysical;

			productCopy.Weight = this.Weight;
			productCopy.Weight_S = this.Weight_S;
            productCopy.WeightApproved = this.WeightApproved;
		}

		/// <summary>
		/// The copy has a null ID, so its collections start empty instead of loading the source's
		/// rows.
		/// </summary>
		public Product CreateCopy()
		{
            // The copy shares this product's EntityDomain, so its lazy references and collections
            // resolve against the same domain. CreateCopy itself does not save it.
            Product copy = new Product(EntityDomain);
			this.FillCopy(copy);
			return copy;
		}
		#endregion

        /// <summary>
        /// This is a placeholder for a product that cannot be read. It carries the requested ID and
        /// a fixed display name, and it is marked IHiddenEntity.
        /// </summary>
        internal class ProductND : Product, IHiddenEntity
        {
            /// <summary>
            /// The placeholder takes the id it was asked to load. With a non-null id that is not a
            /// clone, its collection getters query EntityDomain like those of a normal product.
            /// </summary>
            public ProductND(IEntityDomain entityDomain, EntityID id)
                : base(entityDomain)
            {
                ID = id;
                // FullName only checks for empty parts and does not trim, so with OEM and Comment
                // both "", the placeholder's FullName and ToString equal this name with its
                // surrounding spaces.
                Name = " << Значение недоступно >> ";
            }
        }
	}
}
