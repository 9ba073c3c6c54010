/*
 * Holds one contract type as an entity on EntityAuditedBase: code, name, sort order, supply and
 * force-majeure durations, prepay percent, an active flag and a comment. The contract class and
 * the price list are each stored as an ID plus a lazily loaded object. Either one can be set, and
 * the getters keep the two in step. The product-supplier collection is fetched from the entity
 * domain on first read and is discarded by Reload so the next read fetches it again. A nested
 * hidden subtype carries only an ID, with placeholder text in Name and Code.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// ContractTypeND, declared at the end of this class, is the type given to EntityHiddenType
	/// here, and Name is named as the default property.
	/// </summary>
	[EntityCollection(typeof(ContractTypeCollection))]
	[EntityDefaultProperty("Name")]
	[EntityDescription("Под заказ")]
	[EntityReplication(1)]
	[EntityHiddenType(typeof(ContractType.ContractTypeND))]
	public class ContractType : EntityAuditedBase
	{
        #region private fields
        /// <summary>
        /// Each reference is kept twice, as a cached object and as its ID. A null object with a
        /// non-null ID means the object is not loaded yet, and the property getter loads it on
        /// demand.
        /// </summary>
        private ContractClass _contractClass;
        private EntityID _contractClassID = EntityID.Null;
        private string _code = "";
        private string _name = "";
        private int _order;
        private int _minSupplyDuration;
        private int _maxSupplyDuration;
        private int _forceMajeurDuration;
        /// <summary>
        /// Follows the same object-plus-ID pattern as the contract class, but the getter loads it
        /// through the domain's GetPriceList.
        /// </summary>
        private PriceList _priceList;
        private EntityID _priceListID = EntityID.Null;
        /// <summary>
        /// Starts as null, unlike Code and Name, which start as empty strings. The string setters
        /// treat null and "" as different values.
        /// </summary>
        private string _comment;
        /// <summary>
        /// Null means not fetched yet. Reload sets it back to null.
        /// </summary>
        private ProductSupplierCollection _contractTypeProductSuppliers = null;
        /// <summary>
        /// A new instance starts active, with zero prepay and zero for every duration.
        /// </summary>
        private bool _active = true;
        private int _percentPrepay = 0;
        #endregion

        #region Constructors and destructors
        public ContractType(IEntityDomain entityDomain)
            : base(entityDomain)
		{
		}
        #endregion

        #region Entity properties
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Always)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		[EntityDispositionNull(true)]
		public ContractClass ContractClass
		{
			get
			{
                // For example, with an ID set and no cached object, the first read calls GetEntity
                // and caches the result. If the lookup gives null, the field stays null and each
                // later read repeats the lookup.
                if (_contractClass == null && !_contractClassID.IsNull)
                    _contractClass = (ContractClass)EntityDomain.GetEntity(typeof(ContractClass), _contractClassID);
                return _contractClass;
			}
			set
			{
                if (_contractClass == value)
                    return;

                // On an instance that is not a clone, assigning an entity whose ID equals the
                // stored ID while nothing is cached counts as no change: the object is not cached
                // and no event is raised. On a clone, the same assignment goes on, caches the
                // object and raises ContractClass.
                if (!IsClone && (_contractClass == value ||
                    _contractClass == null && value != null && _contractClassID == value.ID && !value.ID.IsNull))
                    return;

                _contractClass = value;
                // The ID always follows the assigned object, so a null assignment clears both.
                if (_contractClass != null)
                    _contractClassID = _contractClass.ID;
                else
                    _contractClassID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ContractClass"));
			}
		}
		[EntityExclude()]
		public EntityID ContractClassID
		{
			get
			{
                // When an object is cached, its current ID overwrites the stored one before it is
                // returned.
                if (_contractClass != null)
                    _contractClassID = _contractClass.ID;
                return _contractClassID;
			}
			set
			{
                if (_contractClassID == value)
                    return;
                _contractClassID = value;
                // Clears the cached object so the next ContractClass read loads the entity for the
                // new ID. The event uses the name ContractClass, the same name the object setter
                // raises.
                _contractClass = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ContractClass"));
			}
		}
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Always)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("''")]
		public string Code
		{
			get
			{
                return _code;
			}
			set
			{
                if (_code == value)
                    return;
                _code = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Code"));
			}
		}
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Always)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionIndex()]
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
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public int Order
		{
			get
			{
                return _order;
			}
			set
			{
                if (_order == value)
                    return;
                _order = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Order"));
			}
		}
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Always)]
		public int MinSupplyDuration
		{
			get
			{
                return _minSupplyDuration;
			}
			set
			{
                // Stored as given. The setter does not compare it with MaxSupplyDuration.
                if (_minSupplyDuration == value)
                    return;
                _minSupplyDuration = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MinSupplyDuration"));
			}
		}
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Always)]
		public int MaxSupplyDuration
		{
			get
			{
                return _maxSupplyDuration;
			}
			set
			{
                if (_maxSupplyDuration == value)
                    return;
                _maxSupplyDuration = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MaxSupplyDuration"));
			}
		}
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public int ForceMajeurDuration
		{
			get
			{
                return _forceMajeurDuration;
			}
			set
			{
                if (_forceMajeurDuration == value)
                    return;
                _forceMajeurDuration = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ForceMajeurDuration"));
			}
		}
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Always)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		public PriceList PriceList
		{
			get
			{
                if (_priceList == null && !_priceListID.IsNull)
                    _priceList = EntityDomain.GetPriceList(_priceListID);
                return _priceList;
			}
			set
			{
                // This check has no IsClone exception. Even on a clone, assigning a price list
                // whose ID equals the stored ID while nothing is cached is ignored, and the object
                // stays uncached.
                if (_priceList == value ||
                    _priceList == null && value != null && _priceListID == value.ID && !value.ID.IsNull)
                    return;

                _priceList = value;
                if (_priceList != null)
                    _priceListID = _priceList.ID;
                else
                    _priceListID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PriceList"));
			}
		}
		[EntityExclude()]
		public EntityID PriceListID
		{
			get
			{
                // As with ContractClassID, a cached object's ID takes precedence over the stored
                // value.
                if (_priceList != null)
                    _priceListID = _priceList.ID;
                return _priceListID;
			}
			set
			{
                if (_priceListID == value)
                    return;
                _priceListID = value;
                // Clears the cache so the PriceList getter fetches the list for the new ID. The
                // event is raised as PriceList.
                _priceList = null;
                OnPropertyChanged(new PropertyChangedEventArgs("PriceList"));
			}
		}
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Always)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(4000)]
		public string Comment
		{
			get
			{
                return _comment;
			}
			set
			{
                if (_comment == value)
                    return;
                _comment = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Comment"));
			}
		}
		[EntityPropertyReplication(ReplicationDirection.ServerToClient)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[EntityDispositionSkip()]
		[Ralnevio.Jacar.Data.Mapping.MapCollection()]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		public ProductSupplierCollection ProductSuppliers
		{
			get
			{
                // Fetched once and kept until Reload clears it. There is no setter, so the domain
                // call is the only source.
                if (_contractTypeProductSuppliers == null)
                    _contractTypeProductSuppliers = EntityDomain.ListContractTypeProductSuppliers(this);
                return _contractTypeProductSuppliers;
			}
		}
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Always)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionType("tinyint")]
		[EntityDispositionIndex()]
		public bool Active
		{
			get
			{
                return _active;
			}
			set
			{
                if (_active == value)
                    return;
                _active = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Active"));
			}
		}
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Always)]
		public int PercentPrepay
		{
			get
			{
                return _percentPrepay;
			}
			set
			{
                // Stored as given, with no clamping to a percentage range.
                if (_percentPrepay == value)
                    return;
                _percentPrepay = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PercentPrepay"));
			}
		}
        #endregion
        #region Entity methods

        public override void Reload(bool onlyChilds)
        {
            // The base reload runs first. The cached collection is then dropped so the next
            // ProductSuppliers read sees fresh data from the domain.
            base.Reload(onlyChilds);

            // The event is raised only if the collection had been fetched. If it was never read,
            // nothing can be out of date.
            if (_contractTypeProductSuppliers != null)
            {
                _contractTypeProductSuppliers = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductSuppliers"));
            }
        }

        #endregion

		internal class ContractTypeND : ContractType, IHiddenEntity
		{
            public ContractTypeND(IEntityDomain entityDomain, EntityID id) : base(entityDomain)
            {
                // The ID is assigned through the base before Name and Code, so the change events
                // those setters raise come from an instance that already has its ID.
                base.ID = id;
                this.Name = " << Значение не доступно >> ";
                this.Code = " << Значение не доступно >> ";
            }
		}
    }
}
