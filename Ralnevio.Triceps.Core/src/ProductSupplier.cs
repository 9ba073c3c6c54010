/*
 * Defines an audited supplier entity with scalar settings and references to a site, an agent, a
 * price list, a contract type and an order workflow. Each reference keeps a cached object together
 * with its ID. The object is loaded through the entity domain on first read when only the ID is
 * known, and setting either side syncs or clears the other and raises a change named after the
 * object property. The contract-type and agent collections are listed from the domain on first
 * access and tied back to this supplier. Reload drops them, so the next access queries again.
 */
using System;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityReplication(5)]   
	[EntityCollection(typeof(ProductSupplierCollection)), EntityDefaultProperty("Name")]
    [EntityDescription("Под заказ")]
    public class ProductSupplier : EntityAuditedBase, 
		ISiteEntity, IBindingObject
	{
        /// <summary>
        /// Every instance is bound to an entity domain, and all lazy loads and the MoveToSite call
        /// go through it.
        /// </summary>
        public ProductSupplier(IEntityDomain entityDomain) : base(entityDomain)
        { }

		#region IsDisabled

		private bool _isDisabled;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
		public bool IsDisabled
		{
			get { return _isDisabled; }
			set
			{
				// All setters here return early on an unchanged value, so PropertyChanged fires
				// only on a real change. For strings the comparison is by value.
				if(_isDisabled == value) return;
				_isDisabled = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsDisabled"));
			}
		}//> IsDisabled

		#endregion

		#region Comment

		private string _comment;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
		[EntityDispositionLength(4000)]
		public string Comment
		{
			get { return _comment; }
			set
			{
				if(_comment == value) return;
				_comment = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Comment"));
			}
		}//> Comment

		#endregion

		#region Name

		/// <summary>
		/// Starts as an empty string, unlike Comment and Prefix, which start as null.
		/// </summary>
		private string _name = "";
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Show)]
		public string Name
		{
			get { return _name; }
			set
			{
				if(_name == value) return;
				_name = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
			}
		}//> Name

		#endregion

		#region Site

		/// <summary>
		/// The cached Site and its ID are kept together and either may be set first. EntityID.Null
		/// in the ID means no site.
		/// </summary>
		private Site _site;
		private EntityID _siteID = EntityID.Null;
		[EntityDispositionNull(false), MapIgnore()]
		public Site Site
		{
			get 
			{
				// Loads only when the object is missing and an ID is known, then caches it. With a
				// null ID the getter returns null without a lookup.
				if(_site == null && !_siteID.IsNull)
					_site = EntityDomain.GetSite(_siteID);
				return _site;
			}
			set
			{
				// Returns early for the same instance, or when nothing is cached yet and the
				// incoming site carries the non-null ID already stored. For example, with _siteID
				// 7 and _site null, assigning a site with ID 7 changes nothing and raises no
				// event, and the next read loads it by ID.
				if(_site==value || _site == null && value != null && _siteID == value.ID && !value.ID.IsNull) return;
				_site = value;
				// Assigning null also resets the ID to EntityID.Null, so the getter will not
				// reload the old site.
				if(_site != null)
					_siteID = _site.ID;
				else
					_siteID = EntityID.Null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Site"));
			}
		}//> Site

        /// <summary>
        /// Refuses clones up front. It then asks the domain to load this type through the
        /// "MoveDocument" key, passing this entity and the target site, and returns the entity the
        /// domain yields, cast to TricepsEntityBase.
        /// </summary>
        public TricepsEntityBase MoveToSite(Site site)
        {
            if (IsClone)
                throw new InvalidOperationException("Clone cannot be moved");
            return (TricepsEntityBase)EntityDomain.Load(this.GetType(), "MoveDocument", new object[] { this, site });
            
        }

		[EntityExclude()]
		public EntityID SiteID
		{
			get
			{
				// When a site object is cached, its ID wins and is copied back, so a later change
				// to the site's ID is reflected here. This also means reading SiteID can overwrite
				// the stored field.
				if(_site != null)
					_siteID = _site.ID;
				return _siteID;
			}
			set
			{
				// Setting an equal ID is a no-op and keeps the cached object.
				if(_siteID == value) return;
				_siteID = value;
				// Dropping the cached object makes the next Site read load the entity for the new
				// ID. The event is raised as Site, not SiteID.
				_site = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Site"));
			}
		}//> SiteID

		#endregion

		#region Agent
		
		/// <summary>
		/// Agent, PriceList and ContractType repeat the Site pattern of cached object, stored ID,
		/// lazy load and ID sync, each through its own domain getter.
		/// </summary>
		private Agent _agent;
		private EntityID _agentID = EntityID.Null;
		[MapIgnore(), EntityDispositionNull(false)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Show)]
		public Agent Agent
		{
			get 
			{
				if(_agent == null && !_agentID.IsNull)
					_agent = EntityDomain.GetAgent(_agentID);
				return _agent;
			}
			set
			{
				if(_agent==value || _agent == null && value != null && _agentID == value.ID && !value.ID.IsNull) return;
				_agent = value;
				if(_agent != null)
					_agentID = _agent.ID;
				else
					_agentID = EntityID.Null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Agent"));
			}
		}//> Agent
		
		[EntityExclude()]
		public EntityID AgentID
		{
			// As with SiteID, reading AgentID copies the cached agent's ID into the field, so a
			// read is not purely passive.
			get { 
				if(_agent != null)
					_agentID = _agent.ID;
				return _agentID; 
			}
			set {
				if(_agentID == value) return;
				_agentID = value;
				_agent = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Agent"));
			}
		}//> AgentID

		#endregion

		#region Prefix

		private string _prefix;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Show)]
		public string Prefix
		{
			get { return _prefix; }
			set
			{
				if(_prefix == value) return;
				_prefix = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Prefix"));
			}
		}//> Prefix

		#endregion

		#region Number

		/// <summary>
		/// Number1 to Number3 are plain ints with the same early-return setter, and they read 0
		/// until assigned.
		/// </summary>
		private int _number1;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Show)]
		[EntityDispositionDefault("null")]
		[EntityDispositionSkipStore(true)]
		public int Number1
		{
			get { return _number1; }
			set
			{
				if(_number1 == value) return;
				_number1 = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Number1"));
			}
		}//> Number1

		private int _number2;
		[EntityDispositionSkipStore(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Show)]
		[EntityDispositionDefault("null")]
		public int Number2
		{
			get { return _number2; }
			set
			{
				if(_number2 == value) return;
				_number2 = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Number2"));
			}
		}//> Number2

        private int _number3;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
        [EntityDispositionDefault("null")]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Show)]
        [EntityDispositionSkipStore(true)]
        public int Number3
        {
            get { return _number3; }
            set
            {
                if (_number3 == value) return;
                _number3 = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Number3"));
            }
        }//> Number3

		#endregion

        #region UseOriginalName

        /// <summary>
        /// Defaults to false in memory, and its disposition default is "0".
        /// </summary>
        private bool _useOriginalName = false;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
        [EntityDispositionDefault("0")]
        public bool UseOriginalName
        {
            get { return _useOriginalName; }
            set
            {
                if (_useOriginalName == value) return;
                _useOriginalName = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UseOriginalName"));
            }
        }//> UseOriginalName

        #endregion

		#region CodeRequered

		private bool _codeRequered;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
		public bool CodeRequered
		{
			get { return _codeRequered; }
			set
			{
				if(_codeRequered == value) return;
				_codeRequered = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CodeRequered"));
			}
		}//> CodeRequered

		#endregion

		#region PriceList

		/// <summary>
		/// PriceList and ContractType carry EntityDispositionNull(true), where Site and Agent carry
		/// false.
		/// </summary>
		private PriceList _priceList;
		private EntityID _priceListID = EntityID.Null;
		[MapIgnore(), EntityDispositionNull(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Show)]
		public PriceList PriceList
		{
			get 
			{
				if(_priceList == null && !_priceListID.IsNull)
					_priceList = EntityDomain.GetPriceList(_priceListID);
				return _priceList;
			}
			set
			{
				// Uses the same skip rule as Site: filling an unloaded reference with a price list
				// of the matching ID raises no PriceList event.
				if(_priceList==value || _priceList == null && value != null && _priceListID == value.ID && !value.ID.IsNull) return;
				_priceList = value;
				if(_priceList != null)
					_priceListID = _priceList.ID;
				else
					_priceListID = EntityID.Null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PriceList"));
			}
		}//> PriceList
		
		[EntityExclude()]
		public EntityID PriceListID
		{
			get { 
				if(_priceList != null)
					_priceListID = _priceList.ID;
				return _priceListID; 
			}
			set {
				if(_priceListID == value) return;
				_priceListID = value;
				// Setting PriceListID to EntityID.Null clears the reference entirely, and the next
				// read returns null without a lookup.
				_priceList = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PriceList"));
			}
		}//> PriceListID

		#endregion

        #region MinSupplyDuration

        /// <summary>
        /// The setters accept any int, and nothing here relates MinSupplyDuration to
        /// MaxSupplyDuration.
        /// </summary>
        private int _minSupplyDuration;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
        [EntityDispositionDefault("0")]
        public int MinSupplyDuration
        {
            get { return _minSupplyDuration; }
            set
            {
                if (_minSupplyDuration == value) return;
                _minSupplyDuration = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MinSupplyDuration"));
            }
        }//> MinSupplyDuration

        #endregion

        #region MaxSupplyDuration

        private int _maxSupplyDuration;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
        [EntityDispositionDefault("0")]
        public int MaxSupplyDuration
        {
            get { return _maxSupplyDuration; }
            set
            {
                if (_maxSupplyDuration == value) return;
                _maxSupplyDuration = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MaxSupplyDuration"));
            }
        }//> MaxSupplyDuration

        #endregion

        #region ContractType

        private ContractType _contractType;
        private EntityID _contractTypeID = EntityID.Null;
        [MapIgnore(), EntityDispositionNull(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]      
        public ContractType ContractType
        {
            get
            {
                if (_contractType == null && !_contractTypeID.IsNull)
                    _contractType = EntityDomain.GetContractType(_contractTypeID);
                return _contractType;
            }
            set
            {
                if (_contractType == value || _contractType == null && value != null && _contractTypeID == value.ID && !value.ID.IsNull) return;
                _contractType = value;
                if (_contractType != null)
                    _contractTypeID = _contractType.ID;
                else
                    _contractTypeID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ContractType"));
            }
        }//> ContractType

        [EntityExclude()]
        public EntityID ContractTypeID
        {
            get
            {
                if (_contractType != null)
                    _contractTypeID = _contractType.ID;
                return _contractTypeID;
            }
            set
            {
                if (_contractTypeID == value) return;
                _contractTypeID = value;
                // Changing ContractTypeID forces a fresh GetContractType lookup on the next
                // ContractType read.
                _contractType = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ContractType"));
            }
        }//> ContractTypeID

        #endregion

        #region SupplyPriceExpression

        /// <summary>
        /// Kept as raw text; this class stores it without parsing or evaluating it.
        /// </summary>
        private string _supplyPriceExpression;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
        [EntityDispositionType("text")]
        public string SupplyPriceExpression
        {
            get { return _supplyPriceExpression; }
            set
            {
                if (_supplyPriceExpression == value) return;
                _supplyPriceExpression = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SupplyPriceExpression"));
            }
        }//> SupplyPriceExpression

        #endregion

        #region ContractTypes

        /// <summary>
        /// A lazily built list of this supplier's contract-type links. Null means not loaded yet,
        /// which Reload relies on.
        /// </summary>
        private ProductSupplierContractTypeCollection _contractTypes;
        [MapIgnore, MapCollection()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [EntityDispositionSkip()]
        public ProductSupplierContractTypeCollection ContractTypes
        {
            get
            {
                if (_contractTypes == null)
                {
                    // An unsaved supplier (null ID) or a clone gets an empty collection and no
                    // query. Otherwise the domain lists the ProductSupplierContractType rows whose
                    // ProductSupplier equals this entity.
                    if (ID.IsNull || IsClone)
                        _contractTypes = new ProductSupplierContractTypeCollection();
                    else
                    {
                        Condition condition = new Condition(
                            Expression.Equal(
                            Expression.Property("ProductSupplier"),
                            Expression.Constant(this)
                            )
                            );
                        _contractTypes = (ProductSupplierContractTypeCollection)EntityDomain.
                            List(typeof(ProductSupplierContractType), "Condition", condition);
                    }

                    // These two calls run in both branches, so a new empty collection gets the
                    // same tracking and relation to this supplier as a loaded one.
                    _contractTypes.TrackingAll = true;
                    _contractTypes.SetRelation(typeof(ProductSupplierContractType), "ProductSupplier", this);
                }
                return _contractTypes;
            }
        }//> ContractTypes

        #endregion

        #region Agents

        /// <summary>
        /// Agents follows the same lazy, cached pattern as ContractTypes, over ProductSupplierAgent
        /// rows.
        /// </summary>
        private ProductSupplierAgentCollection _agents;
        [MapCollection(), MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [EntityDispositionSkip()]
        public ProductSupplierAgentCollection Agents
        {
            get
            {
                if (_agents == null)
                {
                    if (ID.IsNull || IsClone)
                        _agents = new ProductSupplierAgentCollection();
                    else
                    {
                        Condition condition = new Condition(
                            Expression.Equal(
                            Expression.Property("ProductSupplier"),
                            Expression.Constant(this)
                            )
                            );
                        _agents = (ProductSupplierAgentCollection)EntityDomain.
                            List(typeof(ProductSupplierAgent), "Condition", condition);
                    }

                    _agents.TrackingAll = true;
                    _agents.SetRelation(typeof(ProductSupplierAgent), "ProductSupplier", this);
                }
                return _agents;
            }
        }//> Agents

        #endregion

        #region Workflow

        /// <summary>
        /// Workflow is loaded through the generic GetEntity by type and cast, rather than through a
        /// dedicated domain getter.
        /// </summary>
        private ProductOrderWorkflow _workflow;
        private EntityID _workflowID = EntityID.Null;
        [MapIgnore()]
        [EntityDispositionNull(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
        public ProductOrderWorkflow Workflow
        {
            get
            {
                if (_workflow == null && !_workflowID.IsNull)
                    _workflow = (ProductOrderWorkflow)EntityDomain.GetEntity(typeof(ProductOrderWorkflow), _workflowID);
                return _workflow;
            }
            set
            {
                if (_workflow == value) return;
                // The first check stops on the same instance. The ID-match shortcut after it
                // applies only to non-clones, so a clone always stores the passed workflow even
                // when its ID equals the stored one.
                if (!IsClone && (_workflow == value || _workflow == null && value != null && _workflowID == value.ID && !value.ID.IsNull)) return;
                _workflow = value;

                if (_workflow != null)
                    _workflowID = _workflow.ID;
                else
                    _workflowID = EntityID.Null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Workflow"));
            }
        }//> Workflow
        [EntityExclude]
        public EntityID WorkflowID
        {
            get
            {
                if (_workflow != null)
                    _workflowID = _workflow.ID;
                return _workflowID;
            }
            set
            {
                if (_workflowID == value) return;
                _workflowID = value;
                _workflow = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Workflow"));
            }
        }//> WorkflowID

        #endregion

        /// <summary>
        /// Calls base.Reload(false) whatever onlyChilds holds, then clears the child collections so
        /// the next read of ContractTypes or Agents queries the domain again.
        /// </summary>
        public override void Reload(bool onlyChilds)
        {
            base.Reload(false);
            // Only a collection that was already built is cleared and announced; one never loaded
            // raises no event.
            if (_contractTypes != null)
            {
                _contractTypes = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ContractTypes"));
            }
            if (_agents != null)
            {
                _agents = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Agents"));
            }
        }
    }//> class ProductSupplier
}
