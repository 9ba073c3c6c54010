/*
 * Grants a User a set of rights on a SecurityGroup through boolean flags for read, edit, execute,
 * register, delete and sign, document and field scope, an enabled switch, and two free-text
 * strings. User and SecurityGroup are each held as a cached object plus an EntityID, loaded lazily
 * through EntityDomain.GetUser and GetSecurityGroup, and an ID setter clears the cached object.
 * Each stored setter compares with the current value and raises PropertyChanged only on an actual
 * change. FullName and ShortName have no backing field and are rebuilt from the flags on every
 * read.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Triceps;

namespace Ralnevio.Triceps.Core.Entities
{
		[EntityCollection(typeof(UserPermissionCollection))]
		
		
		[EntityDispositionSoftDelete]
		
		[EntityDescription("Административные")]
		
		[EntityDefaultProperty("FullName")]
		
		[EntityReplication(-1)]
		
		[EntityNonParameter]
		public class UserPermission : TricepsEntityBase
		{
			
			                                                   private User                     _user                                    ;
			                                                   private SecurityGroup            _securityGroup                           ;
			                                                   /// <summary>
			                                                   /// These five flags, together with _deleted, have no
			                                                   /// initializer and so start false.
			                                                   /// </summary>
			                                                   private Boolean                  _canRead                                 ;
			                                                   private Boolean                  _canEdit                                 ;
			                                                   private Boolean                  _canExecute                              ;
			                                                   private Boolean                  _canRegister                             ;
			                                                   private Boolean                  _canSign                                 ;
			                                                   private Boolean                  _deleted                                 ;
		      	                                                   private EntityID                 _userID                                  = EntityID.Null;
		      	                                                   private EntityID                 _securityGroupID                         = EntityID.Null;
		      	                                                   /// <summary>
		      	                                                   /// The initial values match the
		      	                                                   /// EntityDispositionDefault attributes on the
		      	                                                   /// properties: DocumentPermission starts true ("1"),
		      	                                                   /// FieldPermission and CanDelete start false ("0").
		      	                                                   /// </summary>
		      	                                                   private Boolean                  _documentPermission                      = true ;
		      	                                                   private Boolean                  _fieldPermission                         = false ;
		      	                                                   private Boolean                  _canDelete                               = false ;
		      	                                                   /// <summary>
		      	                                                   /// Both text fields start as empty strings, so their
		      	                                                   /// getters return "" on a new instance unless a
		      	                                                   /// caller assigns null.
		      	                                                   /// </summary>
		      	                                                   private String                   _defaultEntities                         = "";
		      	                                                   private String                   _allowedOperations                       = "";
		      	                                                   /// <summary>
		      	                                                   /// A new permission starts disabled until Enabled is
		      	                                                   /// set.
		      	                                                   /// </summary>
		      	                                                   private Boolean                  _enabled                                 = false ;
			/// <summary>
			/// Public construction goes through the IEntityDomain overload; the User and
			/// SecurityGroup getters use that domain to load referenced entities.
			/// </summary>
			protected            UserPermission()                                                                  {}
			public               UserPermission(IEntityDomain entityDomain)                                          : base(entityDomain) {}
			
			[EntityDispositionNull(false ), MapIgnore]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	
			public               User                              User
			{
				get
				{
					
					
					
		                      	
		                      		// Lazy load through GetUser, run only while no object is
		                      		// cached and the ID is non-null; if the lookup yields null it
		                      		// is repeated on the next read.
		                      		if(_user == null && ! _userID.IsNull) _user = EntityDomain.GetUser(_userID);
		                      	
		                      		return _user;
		                      	
				}
				set
				{
					
					
					
		                      	
		                      		// Returns early on the same reference, or when nothing is
		                      		// cached and the new object's non-null ID equals the stored
		                      		// _userID; then the object is not cached and no event is
		                      		// raised, leaving the getter to load it by ID. There is no
		                      		// clone check here, so this applies to every instance.
		                      		if(_user == value || _user == null && value != null && _userID == value.ID && !value.ID.IsNull) return;
		                      		_user = value;
		                      		// Assigning null clears _userID as well, so the getter will
		                      		// not reload the previous user.
		                      		if(_user != null) _userID = _user.ID; else _userID = EntityID.Null;
		                      	
		                      		OnPropertyChanged(new PropertyChangedEventArgs("User"));
		                      	
				}
			}
			
			[EntityExclude]
		      	
		      	                           public               EntityID                          UserID
		                      	
		                      	
		                      	{
		                      		get
		                      		{
		                      			// Refreshes the ID from a cached object on each read, so
		                      			// it reflects the object's current ID.
		                      			if(_user != null) _userID = _user.ID;
		                      			return _userID;
		                      		}
		                      		set
		                      		{
		                      			if(_userID == value) return;
		                      			_userID = value;
				// Discarding the cached User makes the next read load the entity for the new ID;
				// setting EntityID.Null makes User return null. The event is named User, not
				// UserID.
				_user = null;
		                      			OnPropertyChanged(new PropertyChangedEventArgs("User"));
		                      		}
		                      	}
			
			[EntityDispositionNull(false ), MapIgnore]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	
			public               SecurityGroup                     SecurityGroup
			{
				get
				{
					
					
					
		                      	
		                      		// Loaded through GetSecurityGroup on first read when only the
		                      		// ID is known; a null result leaves the field empty and is
		                      		// retried later.
		                      		if(_securityGroup == null && ! _securityGroupID.IsNull) _securityGroup = EntityDomain.GetSecurityGroup(_securityGroupID);
		                      	
		                      		return _securityGroup;
		                      	
				}
				set
				{
					
					
					
		                      	
		                      		// Same early-return rule as the User setter, keyed on
		                      		// _securityGroupID.
		                      		if(_securityGroup == value || _securityGroup == null && value != null && _securityGroupID == value.ID && !value.ID.IsNull) return;
		                      		_securityGroup = value;
		                      		// A null group clears the ID as well.
		                      		if(_securityGroup != null) _securityGroupID = _securityGroup.ID; else _securityGroupID = EntityID.Null;
		                      	
		                      		OnPropertyChanged(new PropertyChangedEventArgs("SecurityGroup"));
		                      	
				}
			}
			
			[EntityExclude]
		      	
		      	                           public               EntityID                          SecurityGroupID
		                      	
		                      	
		                      	{
		                      		get
		                      		{
		                      			// Like UserID, keeps the stored ID aligned with any cached
		                      			// group.
		                      			if(_securityGroup != null) _securityGroupID = _securityGroup.ID;
		                      			return _securityGroupID;
		                      		}
		                      		set
		                      		{
		                      			if(_securityGroupID == value) return;
		                      			_securityGroupID = value;
				// Clears the cached group so the getter reloads by the new ID; the event is named
				// SecurityGroup.
				_securityGroup = null;
		                      			OnPropertyChanged(new PropertyChangedEventArgs("SecurityGroup"));
		                      		}
		                      	}
			
			[EntityDispositionDefault("1")]
		      	
		      	                                                                                                                                                                      [EntityPropertyDefault(EntityPropertyDefaultStyle.NonZero)]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	
			public               Boolean                           DocumentPermission
			{
				get
				{
					
					
					
		                      		// The only flag in this class whose field starts true; it adds
		                      		// no letter to FullName or ShortName.
		                      		return _documentPermission;
		                      	
				}
				set
				{
					
					
					
		                      		// Re-assigning the same value returns here, so listeners see
		                      		// an event only on a real change; every flag setter below
		                      		// follows this rule.
		                      		if(_documentPermission == value) return;
		                      		_documentPermission = value;
		                      		OnPropertyChanged(new PropertyChangedEventArgs("DocumentPermission"));
		                      	
				}
			}
			
			[EntityPropertyDefault(EntityPropertyDefaultStyle.NonZero)]
		      	
		      	                                                                                                                                                                      [EntityDispositionDefault("0")]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	
			public               Boolean                           FieldPermission
			{
				get
				{
					
					
					
		                      		// FieldPermission contributes the letter F to FullName and
		                      		// ShortName.
		                      		return _fieldPermission;
		                      	
				}
				set
				{
					
					
					
		                      		if(_fieldPermission == value) return;
		                      		_fieldPermission = value;
		                      		OnPropertyChanged(new PropertyChangedEventArgs("FieldPermission"));
		                      	
				}
			}
			
			[EntityPropertyDefault(EntityPropertyDefaultStyle.NonZero)]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	
			public               Boolean                           Enabled
			{
				get
				{
					
					
					
		                      		return _enabled;
		                      	
				}
				set
				{
					
					
					
		                      		if(_enabled == value) return;
		                      		_enabled = value;
		                      		OnPropertyChanged(new PropertyChangedEventArgs("Enabled"));
		                      	
				}
			}
			
			[EntityPropertyDefault(EntityPropertyDefaultStyle.NonZero)]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	
			public               Boolean                           CanRead
			{
				get
				{
					
					
					
		                      		// CanRead, CanEdit, CanExecute and CanRegister map to the
		                      		// letters R, W, E and G in FullName and ShortName.
		                      		return _canRead;
		                      	
				}
				set
				{
					
					
					
		                      		if(_canRead == value) return;
		                      		_canRead = value;
		                      		OnPropertyChanged(new PropertyChangedEventArgs("CanRead"));
		                      	
				}
			}
			
			[EntityPropertyDefault(EntityPropertyDefaultStyle.NonZero)]
		      	
		      	                                                                                                                                                                      [EntityDispositionDefault("0")]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	[EntityDispositionTypeAttribute("tinyint")]
			public               Boolean                           CanDelete
			{
				// Despite the tinyint type attribute, the value is a plain Boolean in memory,
				// compared and set like the other flags; CanDelete adds no letter to the computed
				// names.
				get
				{
					
					
					
		                      		return _canDelete;
		                      	
				}
				set
				{
					
					
					
		                      		if(_canDelete == value) return;
		                      		_canDelete = value;
		                      		OnPropertyChanged(new PropertyChangedEventArgs("CanDelete"));
		                      	
				}
			}
			
			[EntityPropertyDefault(EntityPropertyDefaultStyle.NonZero)]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	
			public               Boolean                           CanEdit
			{
				get
				{
					
					
					
		                      		return _canEdit;
		                      	
				}
				set
				{
					
					
					
		                      		if(_canEdit == value) return;
		                      		_canEdit = value;
		                      		OnPropertyChanged(new PropertyChangedEventArgs("CanEdit"));
		                      	
				}
			}
			
			[EntityPropertyDefault(EntityPropertyDefaultStyle.NonZero)]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	
			public               Boolean                           CanExecute
			{
				get
				{
					
					
					
		                      		return _canExecute;
		                      	
				}
				set
				{
					
					
					
		                      		if(_canExecute == value) return;
		                      		_canExecute = value;
		                      		OnPropertyChanged(new PropertyChangedEventArgs("CanExecute"));
		                      	
				}
			}
			
			[EntityPropertyDefault(EntityPropertyDefaultStyle.NonZero)]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	
			public               Boolean                           CanRegister
			{
				get
				{
					
					
					
		                      		return _canRegister;
		                      	
				}
				set
				{
					
					
					
		                      		if(_canRegister == value) return;
		                      		_canRegister = value;
		                      		OnPropertyChanged(new PropertyChangedEventArgs("CanRegister"));
		                      	
				}
			}
			
			[EntityPropertyDefault(EntityPropertyDefaultStyle.NonZero)]
		      	
		      	                                                                                                                                                                      [EntityDispositionDefault("0")]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	[EntityDispositionTypeAttribute("tinyint")]
			public               Boolean                           CanSign
			{
				get
				{
					
					
					
		                      		// Like CanDelete, CanSign carries a tinyint type attribute, is
		                      		// a plain Boolean in memory and appears in neither FullName
		                      		// nor ShortName.
		                      		return _canSign;
		                      	
				}
				set
				{
					
					
					
		                      		if(_canSign == value) return;
		                      		_canSign = value;
		                      		OnPropertyChanged(new PropertyChangedEventArgs("CanSign"));
		                      	
				}
			}
			
			/// <summary>
			/// EntityDispositionLength(2000) is declared on both text properties; the setters
			/// themselves do not check or trim the length.
			/// </summary>
			[EntityDispositionLength(2000)]
		      	
		      	                                                                                                                                                                      [EntityPropertyDefault(EntityPropertyDefaultStyle.NonZero)]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	
			public               String                            DefaultEntities
			{
				get
				{
					
					
					
		                      		return _defaultEntities;
		                      	
				}
				set
				{
					
					
					
		                      		// C# string == compares content, so assigning an equal string
		                      		// raises no event; null is accepted and stored as given.
		                      		if(_defaultEntities == value) return;
		                      		_defaultEntities = value;
		                      		OnPropertyChanged(new PropertyChangedEventArgs("DefaultEntities"));
		                      	
				}
			}
			
			[EntityDispositionLength(2000)]
		      	
		      	                                                                                                                                                                      [EntityPropertyDefault(EntityPropertyDefaultStyle.NonZero)]
		      	
		      	                                                                                                                                                            [EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
		      	
		      	
			public               String                            AllowedOperations
			{
				get
				{
					
					
					
		                      		return _allowedOperations;
		                      	
				}
				set
				{
					
					
					
		                      		// Same content comparison as DefaultEntities: an equal string
		                      		// is ignored and null is stored as given.
		                      		if(_allowedOperations == value) return;
		                      		_allowedOperations = value;
		                      		OnPropertyChanged(new PropertyChangedEventArgs("AllowedOperations"));
		                      	
				}
			}
			
			[EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
			[EntityPropertyReplication(ReplicationDirection.None ), MapIgnore ]
		      	
		      	                                                                                                                              
			[EntityDispositionSkip]
			public               String                            FullName
			                  {
				get
				{
					// Built on every read from the user's name, the group's name, then one letter
					// per set flag in the fixed order R, W, E, G, F for CanRead, CanEdit,
					// CanExecute, CanRegister and FieldPermission. A missing user or group is
					// replaced by a fixed placeholder text. Reading User and SecurityGroup here
					// can trigger their lazy loads through EntityDomain. For example, with CanRead
					// and FieldPermission true and the rest false the suffix is "RF".
					return  string.Format("Пользователь '{0}', права на группу '{1}': {2}{3}{4}{5}{6}",
					                      User == null ? "(нет)" : User.Name,
					                      SecurityGroup == null ? "(нет)" : SecurityGroup.Name,
							(CanRead ? "R" : ""),
							(CanEdit ? "W" : ""),
				(CanExecute ? "E" : ""),
					(CanRegister ? "G" : ""),
						             (FieldPermission ? "F" : ""));
				}
			}
			
			[EntityPropertyVisibility(EntityPropertyVisibilityStyle.New | EntityPropertyVisibilityStyle.Update | EntityPropertyVisibilityStyle.Join)]
			[EntityPropertyReplication(ReplicationDirection.None ), MapIgnore]
		      	
		      	                                                                                                                              
			[EntityDispositionSkip]
			public               String                            ShortName
			                  {
				get
				{
					// The same letter sequence as FullName without the names. With none of the
					// five flags set the result is the empty string, and with all of them set it
					// is "RWEGF".
					return string.Format("{0}{1}{2}{3}{4}",
							(CanRead ? "R" : ""),
							(CanEdit ? "W" : ""),
				(CanExecute ? "E" : ""),
					(CanRegister ? "G" : ""),
						             (FieldPermission ? "F" : ""));
				}
			}
			
			[EntityDispositionSkipStore(true)]
			[EntityDispositionSkip(typeof(UserPermission))]
		                      	
		                      	
			public               Boolean                           Deleted
		                      	
		                      	
		                      	{
		                      		get
		                      		{
		                      			return _deleted;
		                      		}
		                      		set
		                      		{
		                      			// Deleted is a plain flag; the setter raises its event
		                      			// only when the value changes.
		                      			if(_deleted == value) return;
		                      			_deleted = value;
		                      			OnPropertyChanged(new PropertyChangedEventArgs("Deleted"));
		                      		}
		                      	}
		}
}
