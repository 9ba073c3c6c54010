/*
 * Holds a message for one user together with the date it should next be shown and a status. The
 * user follows the ID-plus-cached-object pattern and is loaded through EntityDomain.GetUser on
 * first read. Every setter raises a change event only when the value actually changes.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityCollection(typeof(PopupCollection))]
  [EntityReplication(101)]
  public class Popup : EntityAuditedBase
	{
		private string			_message;
		private EntityID		_userID				= EntityID.Null;
		/// <summary>
		/// The default of 1 Jan 1900 is the same value named in MapNullValue on NextShowOn.
		/// </summary>
		private DateTime		_nextShowOn		= new DateTime(1900, 1, 1);
		private PopupStatus	_status;
		private User				_user;

		/// <summary>
		/// This parameterless constructor passes no entity domain to the base.
		/// </summary>
		protected Popup() {}

		public Popup(IEntityDomain entityDomain)
			: base(entityDomain) {}

		[EntityPropertyDefault(EntityPropertyDefaultStyle.List | EntityPropertyDefaultStyle.Filter)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Filter)]
		public string Message
		{
			get
			{
				return _message;
			}
			set
			{
				if (_message == value) return;

				_message = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Message"));
			}
		}

		[EntityDispositionNull(false)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Filter)]
		public User User
		{
			get
			{
				// The user is loaded once when an ID is set and nothing is cached, and the cached
				// instance is reused afterwards.
				if (_user == null && !_userID.IsNull)
					_user = EntityDomain.GetUser(_userID);

				return _user;
			}
			set
			{
				// Assigning an object whose non-null ID already equals the stored ID, while
				// nothing is cached, returns without caching it or raising an event.
				if (_user == value || (_user == null && value != null && _userID == value.ID && !value.ID.IsNull)) return;

				_user = value;
				if (_user != null)
					_userID = _user.ID;
				else
					_userID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("User"));
			}
		}

		[EntityExclude]
		public EntityID UserID
		{
			get
			{
				// A cached user's ID overwrites the stored ID before it is returned.
				if (_user != null)
					_userID = _user.ID;

				return _userID;
			}
			set
			{
				if (_userID == value) return;

				_userID = value;
				// The cached user is dropped so the getter reloads by the new ID. The event is
				// raised as "User".
				_user = null;
				OnPropertyChanged(new PropertyChangedEventArgs("User"));
			}
		}

    [EntityPropertyDefault(EntityPropertyDefaultStyle.List)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Filter)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime NextShowOn
		{
			get
			{
				return _nextShowOn;
			}
			set
			{
				if (_nextShowOn == value) return;

				_nextShowOn = value;
				OnPropertyChanged(new PropertyChangedEventArgs("NextShowOn"));
			}
		}

		/// <summary>
		/// Status is indexed, must not be null, and has a default of "0".
		/// </summary>
		[EntityDispositionIndex]
		[EntityDispositionDefault("0")]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Filter)]
		public PopupStatus Status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status == value) return;

				_status = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Status"));
			}
		}
	}
}
