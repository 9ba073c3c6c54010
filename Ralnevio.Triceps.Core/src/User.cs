/*
 * Holds a user record whose persistence, display and replication are set by the attributes on the
 * class and its properties. Each scalar setter returns early when the value is unchanged and
 * otherwise raises a change notification, and a change to first, last or middle name rebuilds
 * Name. Site and Department are each held as an object plus an ID kept in step, with the object
 * fetched through EntityDomain only when first read. Permissions, agents, allowed operations and
 * configuration roles are loaded on first access and re-queried by Reload once Version moves on,
 * and two text blobs live in separate LargeData records found by tag. ExceptionReportCollection is
 * a typed list that refuses any value that is not an ExceptionReport.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Elvezo.Collections;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// An entity object class for a <c>USE#NAM#</c> table.
	/// </summary>
	[EntityCollection(typeof(UserCollection))]
	[EntityJournal]
    [EntityDescription("Административные")]
    [EntityDefaultProperty("Name")]
    [EntityReplication(-2)]
    [EntityDispositionSoftDelete]
    public class User : TricepsEntityBase
    {
        #region members
        private string _name = "";
        private string _accountName = "";
        /// <summary>
        /// Raw password bytes; the Password setter stores the array reference as given, with no
        /// equality check and no change notification.
        /// </summary>
        private byte[] _password;
        private string _mail;
        private string _firstName = "";
        private string _lastName = "";
        private string _middleName = "";
        /// <summary>
        /// Starts at the same 1900-01-01 date that MapNullValue on LastLogon names, so a user who
        /// has never logged on carries that date.
        /// </summary>
        private DateTime _lastLogon = new DateTime(1900, 1, 1);
        private string _lastLogonAppVersion;
        private string _lastLogonDBVersion;
        private string _lastLogonWorkstation;
        private Site _site;
        /// <summary>
        /// Either _site or _siteID may be the one that is set; the getters and setters below keep
        /// them matching, and EntityID.Null means no site.
        /// </summary>
        private EntityID _siteID = EntityID.Null;
        private bool _isDisabled;
        /// <summary>
        /// A newly built user starts out required to change the password.
        /// </summary>
        private bool _passwordChangeRequired = true;
        private UserClass _userClass = UserClass.User;
        private UserPermissionCollection _permissions;
        private UserAgentCollection _agents;
        private string _lastConfigurationRoleCode;
        private AllowedOperationCollection _allowedOperations;
        private UserConfigurationRoleCollection _configurationRoles;
        private Department _department;
        private EntityID _departmentID = EntityID.Null;
        /// <summary>
        /// Null means the private views text has not been loaded yet, while an empty string means
        /// it was looked up and no record exists, so the lookup is not repeated.
        /// </summary>
        private string _privateViewsData = null;
        /// <summary>
        /// Tag that identifies this user's private views record among LargeData entries;
        /// StorePrivateViewsData and PrivateViewsData2 both use it.
        /// </summary>
        private const string PrivateViewsTag = "PrivateViews";
        /// <summary>
        /// Public tag under which the user XML text is kept in LargeData, read by UserXmlData.
        /// </summary>
        public const string UserTag = "UserXml";
        /// <summary>
        /// Same null-versus-empty rule as _privateViewsData, applied to the user XML text.
        /// </summary>
        private string _userXmlData = null;
        /// <summary>
        /// Version at which Reload last re-queried the child collections; it starts at zero, so the
        /// first Reload at any other version re-queries them.
        /// </summary>
        private long _lastKnownVersion = 0;
        #endregion members

        #region contructors
        /// <summary>
        /// Default protected constructor.
        /// </summary> 
        protected User()
        {
        }

        /// <summary>
        /// Initializes a new instance of the User entity.
        /// </summary>
        /// <param name="entityDomain">Reference to entity domain.</param>
        public User(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }
        #endregion contructors

        #region properties
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.List)]
        [EntityDispositionLength(300)]
        public string Name
        {
            get { return _name; }
            set
            {
				// The early return stops a repeated assignment from raising a notification, and
				// this setter is also the one CalculateName calls.
				if (_name == value)
					return;

                _name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [EntityDispositionLength(1000)]        
        public byte[] Password
        {
            get { return _password; }
            set
            {
                // Unlike most setters here, this one always assigns and raises no PropertyChanged
                // event.
                _password = value;
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.List)]
        [EntityDispositionLength(32), EntityDispositionNull(false), EntityDispositionIndex()]
        public string AccountName
        {
            get { return _accountName; }
            set 
            {
				if (_accountName == value)
					return;

                _accountName = value; 
                OnPropertyChanged(new PropertyChangedEventArgs("AccountName"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.List)]
        public string EMail
        {
            get { return _mail; }
            set
            {
                if (_mail == value)
                    return;

                _mail = value;
                OnPropertyChanged(new PropertyChangedEventArgs("EMail"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        [EntityDispositionLength(100)]
        public string FirstName
        {
            get { return _firstName; }
            set 
            {
				if (_firstName == value)
					return;

                _firstName = value; 
                OnPropertyChanged(new PropertyChangedEventArgs("FirstName"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        [EntityDispositionLength(100)]
        public string LastName
        {
            get { return _lastName; }
            set 
            {
				if (_lastName == value)
					return;

                _lastName = value; 
                OnPropertyChanged(new PropertyChangedEventArgs("LastName"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        [EntityDispositionLength(100)]
        public string MiddleName
        {
            get { return _middleName; }
            set 
            {
				if (_middleName == value)
					return;

                _middleName = value; 
                OnPropertyChanged(new PropertyChangedEventArgs("MiddleName"));
            }
        }

        /// <summary>
        /// LastLogon is listed by default and has no length or null disposition of its own, unlike
        /// the string properties.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.List)]
        [MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime LastLogon
		{
			get { return _lastLogon; }
			set 
			{
					// Assigns with no equality check and no notification, so listeners are not
					// told when the logon time is updated.
					_lastLogon = value;
			}
		}

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        public string LastLogonAppVersion
        {
            get { return _lastLogonAppVersion; }
            set
            {
                if (_lastLogonAppVersion == value)
                    return;

                _lastLogonAppVersion = value;
                OnPropertyChanged(new PropertyChangedEventArgs("LastLogonAppVersion"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        public string LastLogonDBVersion
        {
            get { return _lastLogonDBVersion; }
            set
            {
                if (_lastLogonDBVersion == value)
                    return;

                _lastLogonDBVersion = value;
                OnPropertyChanged(new PropertyChangedEventArgs("LastLogonDBVersion"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        [EntityDispositionLength(100)]
        public string LastLogonWorkstation
        {
            get { return _lastLogonWorkstation; }
            set 
            {
                if (_lastLogonWorkstation == value)
                    return;

                _lastLogonWorkstation = value; 
                OnPropertyChanged(new PropertyChangedEventArgs("LastLogonWorkstation"));
            }
        }

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
		[EntityDispositionNull(true)]
		[MapIgnore]
		public Site Site
		{
			get
			{
				// Resolves the Site by ID only on first read; with a null ID the getter returns
				// null without querying EntityDomain.
				if (_site == null && !_siteID.IsNull)
					_site = (Site)EntityDomain.GetEntity(typeof(Site), _siteID);
				return _site;
			}
			set
			{
				if (_site == value)
					return;

				// For a non-clone, assigning a site whose non-null ID already equals _siteID while
				// the object is not loaded yet counts as no change: for example, with _siteID 5
				// and _site null, assigning the Site with ID 5 returns here, leaves _site null and
				// raises nothing.
				if (!IsClone)
					if (_site == value || (_site == null && value != null && _siteID == value.ID && !value.ID.IsNull))
						return;

				_site = value;

				// Keeps _siteID in step with the object so SiteID and persistence see the new
				// reference, and assigning null clears the ID.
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
				// While a Site object is loaded, its current ID wins over the stored one and is
				// copied back into _siteID.
				if (_site != null)
					_siteID = _site.ID;
				return _siteID;
			}
			set
			{
				if (_siteID == value)
					return;

				_siteID = value;
				// Dropping the cached object makes the next Site read fetch the entity for the new
				// ID; the notification is raised under the name "Site", not "SiteID".
				_site = null;
    
				OnPropertyChanged(new PropertyChangedEventArgs("Site"));
			}
		}

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.List)]
        public bool IsDisabled
        {
            get { return _isDisabled; }
            set 
            {
				if (_isDisabled == value)
					return;

                _isDisabled = value; 
                OnPropertyChanged(new PropertyChangedEventArgs("IsDisabled"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        public bool PasswordChangeRequired
        {
            get { return _passwordChangeRequired; }
            set 
            {
				if (_passwordChangeRequired == value)
					return;

                _passwordChangeRequired = value; 
                OnPropertyChanged(new PropertyChangedEventArgs("PasswordChangeRequired"));
            }
        }


        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        [EntityDispositionDefault("0"), EntityDispositionNull(false)]
        public UserClass UserClass
        {
            get { return _userClass; }
            set 
            {
				if (_userClass == value)
					return;

                _userClass = value; 
                OnPropertyChanged(new PropertyChangedEventArgs("UserClass"));
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // EntityState is a flag set; Name is recomputed only when the BeingNew flag is clear,
            // so filling in names while an entity is still being set up leaves Name as it was.
            if (e != null && (EntityState & EntityState.BeingNew) == EntityState.None)
            {
                switch (e.PropertyName)
                {
                    case "FirstName":
                    case "LastName":
                    case "MiddleName":
                        // A change to any of the three name parts rebuilds Name before listeners
                        // receive the original notification through the base call.
                        CalculateName();
                        break;
                }
            }
            // Every notification, the name ones included, still reaches the base handler.
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Builds the display name from its parts: last name "Doe", first "Jane" and middle "Ann"
        /// give "Doe J. A."; with no last name, first "Jane" and middle "" give "Jane " with a
        /// trailing space, and all three empty give a single space.
        /// </summary>
        private void CalculateName()
        {
            string name;
            if (_lastName != null && _lastName.Length > 0)
            {
                name = _lastName;
                if (_firstName != null && _firstName.Length > 0)
                    name += " " + _firstName[0] + ".";
                if (_middleName != null && _middleName.Length > 0)
                    name += " " + _middleName[0] + ".";
            }
            else
                name = _firstName + " " + _middleName;
            // Goes through the Name setter, so an unchanged result raises nothing, and since
            // "Name" is not among the switch cases in OnPropertyChanged there is no recursion.
            this.Name = name;
        }
		
        [EntityDispositionSkip()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [MapIgnore()]
        [MapCollection()]
        [EntityPropertyReplication(ReplicationDirection.None)]
        public UserPermissionCollection Permissions
        {
            get
            {
                // Loaded once and then cached; Reload replaces the cached collection only if one
                // has already been loaded.
                if (_permissions == null)
                {
                    // A user that has no ID yet, or is a clone, gets an empty collection rather
                    // than a query.
                    if (!ID.IsNull && !IsClone)
                        _permissions = EntityDomain.ListPermissions(this);
                    else
                        _permissions = new UserPermissionCollection();
                    // Tracking is switched on and the collection is tied to this user through the
                    // "User" property of UserPermission, the same set-up Reload repeats when it
                    // re-queries.
                    _permissions.TrackingAll = true;
                    _permissions.SetRelation(typeof(UserPermission), "User", this);
                }

                return _permissions;
            }
        }

		
        [EntityDispositionSkip()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [MapIgnore()]
        [MapCollection()]
        [EntityPropertyReplication(ReplicationDirection.None)]
        public UserAgentCollection Agents
        {
            get
            {
                if (_agents == null)
                {
                    // Lists UserAgent entities whose User property equals this user; the result is
                    // cast to UserAgentCollection.
                    if (!ID.IsNull && !IsClone)
                        _agents = (UserAgentCollection)EntityDomain.List(typeof(UserAgent),"Condition", new Condition(Expression.Equal(Expression.Property("User"),Expression.Constant(this))));
                    else
                        _agents = new UserAgentCollection();
                    // Same tracking and relation set-up as Permissions, here for UserAgent items.
                    _agents.TrackingAll = true;
                    _agents.SetRelation(typeof(UserAgent), "User", this);
                }

                return _agents;
            }
        }
		
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.List)]
        [EntityDispositionLength(300)]
        public string LastConfigurationRoleCode
        {
            get { return _lastConfigurationRoleCode; }
            set 
            {
				if (_lastConfigurationRoleCode == value)
					return;

                _lastConfigurationRoleCode = value; 
                OnPropertyChanged(new PropertyChangedEventArgs("LastConfigurationRole"));
            }
        }

        [EntityDispositionSkip()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [MapCollection()]
        [MapIgnore()]
        [EntityPropertyReplication(ReplicationDirection.None)]
        public AllowedOperationCollection AllowedOperations
        {
            get
            {
                if (_allowedOperations == null)
                {
                    // Same load rule as Agents: query by the User property for a saved non-clone
                    // user, otherwise start empty.
                    if (!ID.IsNull && !IsClone)
                       _allowedOperations = (AllowedOperationCollection)EntityDomain.List(typeof(AllowedOperation), "Condition", new Condition(Expression.Equal(Expression.Property("User"), Expression.Constant(this))));
					else
                        _allowedOperations = new AllowedOperationCollection();
                    _allowedOperations.TrackingAll = true;
                    _allowedOperations.SetRelation(typeof(AllowedOperation), "User", this);
                }

                return _allowedOperations;
            }
        }

        /// <summary>
        /// Unlike the other child collections, which use visibility None, this one is shown under
        /// the Security visibility style.
        /// </summary>
        [EntityDispositionSkip()]
        [EntityPropertyReplication(ReplicationDirection.None)]
        [MapIgnore()]
        [MapCollection()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Security)]
        public UserConfigurationRoleCollection ConfigurationRoles
        {
            get
            {
                if (_configurationRoles == null)
                {
                    // Loaded through the domain's ListUserConfigurationRoles for a saved non-clone
                    // user, otherwise empty.
                    if (!ID.IsNull && !IsClone)
                        _configurationRoles = EntityDomain.ListUserConfigurationRoles(this);
                    else
                        _configurationRoles = new UserConfigurationRoleCollection();
                    _configurationRoles.TrackingAll = true;
                    _configurationRoles.SetRelation(typeof(UserConfigurationRole), "User", this);
                }

                return _configurationRoles;
            }
        }

		[EntityDispositionNull(true)]
        [MapIgnore()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.FormsAndViews)]
        public Department Department
		{
			get
			{
				// Same lazy fetch as Site: the Department is looked up by ID only on first read
				// and only if the ID is not null.
				if (_department == null && !_departmentID.IsNull)
					_department = (Department)EntityDomain.GetEntity(typeof(Department), _departmentID);

				return _department;
			}
			set
			{
				if (_department == value)
					return;

				// Same early return as for Site: a non-clone assigning a department whose ID
				// already matches the unloaded _departmentID changes nothing and raises nothing.
				if (!IsClone)
					if (_department == value || (_department == null && value != null && _departmentID == value.ID && !value.ID.IsNull))
						return;

				_department = value;

				if (_department != null)
					_departmentID = _department.ID;
				else
					_departmentID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("Department"));
			}
		}


		[EntityExclude()]
		public EntityID DepartmentID
		{
			get
			{
				// While a Department object is loaded, its current ID is copied into
				// _departmentID, mirroring SiteID.
				if (_department != null)
					_departmentID = _department.ID;

				return _departmentID;

			}
			set
			{
				if (_departmentID == value)
					return;

				_departmentID = value;
				// Clearing the object forces the next Department read to fetch by the new ID; the
				// notification is raised under "Department".
				_department = null;

				OnPropertyChanged(new PropertyChangedEventArgs("Department"));
			}
		}

        [EntityDispositionType("ntext")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [Obsolete]
        public string PrivateViewsData
        {
            // Always reads as null and ignores assignments; the private views text is handled
            // through PrivateViewsData2 and StorePrivateViewsData instead.
            get { return null; }
            set { }
        }


        [EntityDispositionSkip()]
        [MapIgnore()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [EntityPropertyReplication(ReplicationDirection.None)]
        public string PrivateViewsData2
        {
            get
            {
                // First read looks up the LargeData record tagged PrivateViews for this user and
                // caches its Data, or an empty string when no record exists.
                if (_privateViewsData == null)
                {
                    var ld = EntityDomain.GetLargeData(this, PrivateViewsTag);
                    if (ld != null)
                    {
                        _privateViewsData = ld.Data;
                    }
                    else
                    {
                        _privateViewsData = "";
                    }
                }
                return _privateViewsData;
            }
            set
            {
                if (_privateViewsData == value)
                    return;

                _privateViewsData = value;
                // The notification carries the name "PrivateViewsData", so listeners see that
                // name, not "PrivateViewsData2", when this text changes.
                OnPropertyChanged(new PropertyChangedEventArgs("PrivateViewsData"));
            }
        }

        /// <summary>
        /// Writes the cached private views text to its LargeData record and stores it, creating the
        /// record on first use; it stores the field as is, which is null if PrivateViewsData2 was
        /// never read or set.
        /// </summary>
        public void StorePrivateViewsData()
        {
            var ld = EntityDomain.GetLargeData(this, PrivateViewsTag);
            if (ld == null)
            {
                ld = new LargeData(EntityDomain);
                ld.Reference = this;
                ld.Tag = PrivateViewsTag;
                // The security group for a new record comes from the user's Site when there is
                // one, otherwise from the first permission; with neither, none is assigned.
                if (this.Site != null)
                {
                    ld.SecurityGroup = this.Site.SecurityGroup;
                }
                else if (Permissions.Count>0)
                {
                    ld.SecurityGroup = Permissions[0].SecurityGroup;
                }
            }
            // Existing and new records alike get their Data overwritten before Store is called.
            ld.Data = _privateViewsData;
            ld.Store();
        }

        [EntityDispositionSkip()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [EntityPropertyReplication(ReplicationDirection.None)]
        [MapIgnore()]
        public string UserXmlData
        {
            get
            {
                if (_userXmlData == null)
                {
                    LargeData ld = EntityDomain.GetLargeData(this, UserTag);
                    // Caches the record's Data, or an empty string when no UserXml record exists,
                    // so later reads do not query again.
                    _userXmlData = (ld != null ? ld.Data : "");
                }
                return _userXmlData;
            }
            set
            {
                // Only the cached field is replaced; nothing in this class writes this text back
                // to LargeData, and no notification is raised.
                _userXmlData = value;
            }
        }

        #endregion properties

        #region methods
        /// <summary>
        /// After the base reload, the child collections are re-queried only when Version differs
        /// from the version of the last refresh, and only those already loaded; unloaded ones stay
        /// null and load on next access.
        /// </summary>
        public override void Reload(bool onlyChilds)
        {
            base.Reload(onlyChilds);
            if (_lastKnownVersion == Version)
                return;

            // Recorded before the queries run, so a second Reload at the same Version skips them.
            _lastKnownVersion = Version;

            if (_permissions != null)
            {
                // Each re-queried collection gets the same tracking and relation set-up as in its
                // getter before it replaces the cached one, and a notification names that
                // collection.
                var perms = EntityDomain.ListPermissions(this);
                perms.TrackingAll = true;
                perms.SetRelation(typeof(UserPermission), "User", this);
                _permissions = perms;
                OnPropertyChanged(new PropertyChangedEventArgs("Permissions"));
            }

			if (_configurationRoles != null)
			{
				var ucr = EntityDomain.ListUserConfigurationRoles(this);
				ucr.TrackingAll = true;
				ucr.SetRelation(typeof(UserConfigurationRole), "User", this);
				_configurationRoles = ucr;
				OnPropertyChanged(new PropertyChangedEventArgs("ConfigurationRoles"));
			}

            if (_allowedOperations != null)
            {
                var aos = (AllowedOperationCollection)EntityDomain.List(typeof(AllowedOperation), "Condition", new Condition(Expression.Equal(Expression.Property("User"), Expression.Constant(this))));
                aos.TrackingAll = true;
                aos.SetRelation(typeof(AllowedOperation), "User", this);
                _allowedOperations = aos;
                OnPropertyChanged(new PropertyChangedEventArgs("AllowedOperations"));
            }

            if (_agents != null)
            {
                var aas = (UserAgentCollection)EntityDomain.List(typeof(UserAgent), "Condition", new Condition(Expression.Equal(Expression.Property("User"), Expression.Constant(this))));
                aas.TrackingAll = true;
                aas.SetRelation(typeof(UserAgent), "User", this);
                _agents = aas;
                OnPropertyChanged(new PropertyChangedEventArgs("Agents"));
            }

        }

        public override string ToString()
        {
            // Formats as account name followed by first and last name in parentheses, for example
            // "jdoe (Jane Doe)"; a null part shows as empty text.
            return AccountName + " ("+FirstName+" "+LastName+")";
        }

        #endregion
	}

    /// <summary>
	/// Collection of any number of ExceptionReport objects.
	/// </summary>
	public class ExceptionReportCollection : EntityCollection
	{
		/// <summary>
		/// Initializes a new empty instance of the ExceptionReportCollection with given collection state.
		/// </summary>
		public ExceptionReportCollection(CollectionState state): base(state)
		{
		}

		/// <summary>
		/// Initializes a new empty instance of the ExceptionReportCollection.
		/// </summary>
		public ExceptionReportCollection()
		{
		}
		
		/// <summary>
		/// Inserts an element into the list at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The ExceptionReport to insert. The value can be null.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">index is less than zero. -or- index is greater than Count.</exception>
		public void Insert(int index, ExceptionReport value)
		{
			// All of these typed members pass straight through to the untyped List, so values are
			// checked by OnValidate wherever the base class validates.
			this.List.Insert(index, value);
		}
		
		/// <summary>
		/// Adds an item to the CollectionBase.
		/// </summary>
		/// <param name="value">The ExceptionReport to add. The value can be null.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		public int Add(ExceptionReport value)
		{
			return this.List.Add(value);
		}
		
		/// <summary>
		/// Removes the first occurrence of a specific object from the CollectionBase.
		/// </summary>
		/// <param name="value">The ExceptionReport to remove from the CollectionBase. The value can be null.</param>
		public void Remove(ExceptionReport value)
		{
			this.List.Remove(value);
		}

		/// <summary>
		/// Gets or sets the element at the index. This property is the indexer for a typical collection.
		/// </summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		public ExceptionReport this[int index]
		{
			get
			{
				// The cast relies on OnValidate having admitted only ExceptionReport values to the
				// list.
				return (ExceptionReport)this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}
		
		/// <summary>
		/// Returns the index of a specified item in the collection.
		/// </summary>
		/// <param name="value">The ExceptionReport to locate in the CollectionBase.</param>
		/// <returns></returns>
		public int IndexOf(ExceptionReport value)
		{
			return this.List.IndexOf(value);
		}
		
		/// <summary>
		/// Determines whether a ExceptionReport exists in the CollectionBase.
		/// </summary>
		/// <param name="value">The ExceptionReport value to locate in the CollectionBase.</param>
		/// <returns></returns>
		public bool Contains(ExceptionReport value)
		{
			return this.List.Contains(value);
		}

        /// <summary>
        /// Performs additional operation after successfull validation.
        /// </summary>
        /// <param name="value">Value being validated.</param>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // The is test is false for null as well, so a null value is rejected with
            // ArgumentException just like a value of another type.
            if (!(value is ExceptionReport))
                throw new ArgumentException("value should be ExceptionReport for this collection", "value");
        }
	}
}
