/*
 * An entity whose scalar properties raise PropertyChanged only when a value really changes, and
 * whose parent and child collections load lazily through EntityDomain. Parent and ParentID share
 * the pair _parent and _parentID: either one can be set, and the other is filled in on read, so
 * the agent can keep its parent by ID without loading it. Contacts, Barcodes and AgentVehicles are
 * fetched on first read and linked back to this agent; Reload drops them so the next read fetches
 * them again.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Контрагент: клиент, поставщик, сотрудник, касса и т.п. (вид задаёт AgentType), физическое
	/// или юридическое лицо, со своими контактами, штрихкодами и автомобилями.
	/// </summary>
	[EntityReplication(0)]
	[EntityCollection(typeof(AgentCollection))]
	[EntityDefaultProperty("Name")]
	public class Agent : EntityAuditedBase
	{
		#region Constructors

		protected Agent()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="Agent"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public Agent(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion

		#region Private Fields

		/// <summary>
		/// Strings start as empty text rather than null, so a new agent can be shown and compared
		/// without null checks; the setters still accept null.
		/// </summary>
		private string _name = "";
		private string _shortName = "";
		private string _comment = "";
		private string _inn = "";
		private string _legalName = "";
		private string _firstName = "";
		private string _lastName = "";
		private string _middleName = "";
		private string _nickname = "";
		private string _barcode = "";
		private string _contract = "";
		private bool _isDisabled = false;
		private AgentType _agentType = AgentType.Unknown;
		private AgentFaceType _agentFaceType = AgentFaceType.Physical;

		/// <summary>
		/// _parent is the loaded object and _parentID its key. Either may be set alone; a null
		/// _parent with a non-null _parentID means the parent is not loaded yet.
		/// </summary>
		private Agent _parent = null;
		private EntityID _parentID = EntityID.Null;

		/// <summary>
		/// Child caches, null until their property is first read, and null again after Reload.
		/// </summary>
		private ContactCollection _contacts;
		private BarcodeCollection _barcodes;
		private AgentVehicleCollection _agentVehicles;

		#endregion

		#region Public Properties

		/// <summary>
		/// Наименование
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault]
		[EntityDispositionLength(200)]
		[EntityDispositionIndex]
		public string Name
		{
			get { return _name; }
			set
			{
				// String == compares contents, so assigning an equal string raises no event; every
				// scalar setter below follows this pattern.
				if (_name == value) return;
				_name = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Name"));
			}
		}

		/// <summary>
		/// Краткое наименование
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(100)]
		public string ShortName
		{
			get { return _shortName; }
			set
			{
				if (_shortName == value) return;
				_shortName = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ShortName"));
			}
		}

		/// <summary>
		/// Комментарий
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(4000)]
		public string Comment
		{
			get { return _comment; }
			set
			{
				if (_comment == value) return;
				_comment = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
			}
		}

		/// <summary>
		/// ИНН
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(50)]
		public string Inn
		{
			get { return _inn; }
			set
			{
				if (_inn == value) return;
				_inn = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Inn"));
			}
		}

		/// <summary>
		/// Юридическое наименование
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(300)]
		public string LegalName
		{
			get { return _legalName; }
			set
			{
				if (_legalName == value) return;
				_legalName = value;
				OnPropertyChanged(new PropertyChangedEventArgs("LegalName"));
			}
		}

		/// <summary>
		/// Имя
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(100)]
		public string FirstName
		{
			get { return _firstName; }
			set
			{
				if (_firstName == value) return;
				_firstName = value;
				OnPropertyChanged(new PropertyChangedEventArgs("FirstName"));
			}
		}

		/// <summary>
		/// Фамилия
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(100)]
		public string LastName
		{
			get { return _lastName; }
			set
			{
				if (_lastName == value) return;
				_lastName = value;
				OnPropertyChanged(new PropertyChangedEventArgs("LastName"));
			}
		}

		/// <summary>
		/// Отчество
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(100)]
		public string MiddleName
		{
			get { return _middleName; }
			set
			{
				if (_middleName == value) return;
				_middleName = value;
				OnPropertyChanged(new PropertyChangedEventArgs("MiddleName"));
			}
		}

		/// <summary>
		/// Прозвище
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(100)]
		public string Nickname
		{
			get { return _nickname; }
			set
			{
				if (_nickname == value) return;
				_nickname = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Nickname"));
			}
		}

		/// <summary>
		/// Основной штрихкод; Barcode.IsDefault сравнивает с ним коды из Barcodes.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(128)]
		public string Barcode
		{
			get { return _barcode; }
			set
			{
				if (_barcode == value) return;
				_barcode = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Barcode"));
			}
		}

		/// <summary>
		/// Договор; переносится в документ при AutocompleteAgent.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(100)]
		public string Contract
		{
			get { return _contract; }
			set
			{
				if (_contract == value) return;
				_contract = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Contract"));
			}
		}

		/// <summary>
		/// Отключён
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		public bool IsDisabled
		{
			get { return _isDisabled; }
			set
			{
				if (_isDisabled == value) return;
				_isDisabled = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IsDisabled"));
			}
		}

		/// <summary>
		/// Вид контрагента
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		public AgentType AgentType
		{
			get { return _agentType; }
			set
			{
				if (_agentType == value) return;
				_agentType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("AgentType"));
			}
		}

		/// <summary>
		/// Физическое или юридическое лицо
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		public AgentFaceType AgentFaceType
		{
			get { return _agentFaceType; }
			set
			{
				if (_agentFaceType == value) return;
				_agentFaceType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("AgentFaceType"));
			}
		}

		/// <summary>
		/// Вышестоящий контрагент
		/// </summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionNull(true)]
		public Agent Parent
		{
			get
			{
				// Loads once, on first read; with a null ID the parent stays null and the domain
				// is not asked.
				if (_parent == null && !_parentID.IsNull)
					_parent = EntityDomain.GetAgent(_parentID);
				return _parent;
			}
			set
			{
				// Skips the same object. It also skips an object whose non-null ID equals the
				// stored _parentID while nothing is loaded: with _parentID holding X and no parent
				// loaded, assigning the agent with ID X keeps _parent null and raises no event,
				// and the next read loads the parent by X.
				if (_parent == value || (_parent == null && value != null && _parentID == value.ID && !value.ID.IsNull))
					return;
				_parent = value;
				// A parent that has no ID yet gives a null ID here; ParentID's getter picks up the
				// ID the parent gets later.
				if (_parent != null)
					_parentID = _parent.ID;
				else
					_parentID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Parent"));
			}
		}

		[EntityExclude]
		public EntityID ParentID
		{
			get
			{
				// Refreshes the key from the loaded parent, so an ID the parent gains after
				// assignment is still returned.
				if (_parent != null)
					_parentID = _parent.ID;
				return _parentID;
			}
			set
			{
				if (_parentID == value) return;
				_parentID = value;
				// Dropping the object makes the next Parent read load the parent for the new ID.
				_parent = null;
				// Announced as "Parent", since both properties describe the same link.
				OnPropertyChanged(new PropertyChangedEventArgs("Parent"));
			}
		}

		#endregion

		#region Child Collections

		/// <summary>
		/// Контакты контрагента
		/// </summary>
		[MapIgnore]
		[MapCollection]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public ContactCollection Contacts
		{
			get
			{
				if (_contacts == null)
				{
					// A new or cloned agent has nothing stored yet, so it starts empty.
					if (ID.IsNull || IsClone)
						_contacts = new ContactCollection();
					else
						_contacts = EntityDomain.ListContacts(this);

					// Tracking and the relation are set on both paths, so the contacts in the list
					// are tied to this agent through their Agent property.
					_contacts.TrackingAll = true;
					_contacts.SetRelation(typeof(Contact), "Agent", this);
				}
				return _contacts;
			}
		}

		/// <summary>
		/// Штрихкоды контрагента
		/// </summary>
		[MapIgnore]
		[MapCollection]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[ChildEntityCollection(typeof(Barcode), "Reference")]
		public BarcodeCollection Barcodes
		{
			get
			{
				if (_barcodes == null)
				{
					// Same rule as Contacts: an agent with no stored ID, or a clone, starts empty
					// instead of querying the domain.
					if (ID.IsNull || IsClone)
						_barcodes = new BarcodeCollection();
					else
						_barcodes = EntityDomain.ListBarcodes(this);

					_barcodes.TrackingAll = true;
					// Barcodes point back to the agent through their Reference property, matching
					// the ChildEntityCollection attribute.
					_barcodes.SetRelation(typeof(Barcode), "Reference", this);
				}
				return _barcodes;
			}
		}

		/// <summary>
		/// Needed by the "Barcodes" child collection the domain registers on Agent.
		/// </summary>
		[MapIgnore]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public bool BarcodesLoaded
		{
			// Reading this never triggers the load; it is true only after Barcodes has been read,
			// and only until Reload.
			get { return _barcodes != null; }
		}

		/// <summary>
		/// Автомобили контрагента
		/// </summary>
		[MapIgnore]
		[MapCollection]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public AgentVehicleCollection AgentVehicles
		{
			get
			{
				if (_agentVehicles == null)
				{
					if (ID.IsNull || IsClone)
						_agentVehicles = new AgentVehicleCollection();
					else
						_agentVehicles = EntityDomain.ListAgentVehicles(this);

					// Same setup as Contacts, linking vehicles through their Agent property.
					_agentVehicles.TrackingAll = true;
					_agentVehicles.SetRelation(typeof(AgentVehicle), "Agent", this);
				}
				return _agentVehicles;
			}
		}

		/// <summary>
		/// Needed by the "AgentVehicles" child collection the domain registers on Agent.
		/// </summary>
		[MapIgnore]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public bool AgentVehiclesLoaded
		{
			// Like BarcodesLoaded, this tests the cache without fetching anything.
			get { return _agentVehicles != null; }
		}

		#endregion

		public override void Reload(bool onlyChilds)
		{
			// The base reload runs first. The onlyChilds flag is only passed on and does not
			// change what is dropped here.
			base.Reload(onlyChilds);
			// Cached child collections are dropped; the next read loads them again.
			if (_contacts != null)
			{
				// Events fire only for collections that were loaded; a collection that was never
				// loaded has nothing to refresh.
				_contacts = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Contacts"));
			}
			if (_barcodes != null)
			{
				_barcodes = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Barcodes"));
			}
			if (_agentVehicles != null)
			{
				_agentVehicles = null;
				OnPropertyChanged(new PropertyChangedEventArgs("AgentVehicles"));
			}
		}

		public override string ToString()
		{
			// The display text is Name, which stays empty until it is set.
			return Name;
		}
	}
}
