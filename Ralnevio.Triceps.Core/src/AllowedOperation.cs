/*
 * Entity tying an allowed operation to a user, with the user held as a lazily loaded object plus
 * its ID. Both setters keep the two fields in step and raise PropertyChanged as "User".
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Operation allowed to a user (the user's AllowedOperations collection).
	/// </summary>
	[EntityReplication(-1)]
	[EntityCollection(typeof(AllowedOperationCollection))]
	[EntityDescription("Административные")]
	[EntityNonParameter]
	public class AllowedOperation : TricepsEntityBase
	{
		private User _user;
		private EntityID _userID = EntityID.Null;

		protected AllowedOperation()
		{
		}

		public AllowedOperation(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// User the operation is allowed to.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public User User
		{
			get
			{
				if (_user == null && !_userID.IsNull)
					_user = EntityDomain.GetUser(_userID);
				return _user;
			}
			set
			{
				if (_user == value)
					return;
				// On a non-clone, assigning a user whose non-null ID equals the stored ID while
				// none is loaded is a no-op; on a clone the user is always stored and the event
				// raised.
				if (!IsClone && _user == null && value != null && _userID == value.ID && !value.ID.IsNull)
					return;

				_user = value;
				_userID = _user != null ? _user.ID : EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("User"));
			}
		}

		[EntityExclude]
		public EntityID UserID
		{
			get
			{
				if (_user != null)
					_userID = _user.ID;
				return _userID;
			}
			set
			{
				if (_userID == value)
					return;
				// Clearing the cached user makes the next User read load the one for this ID.
				_userID = value;
				_user = null;
				OnPropertyChanged(new PropertyChangedEventArgs("User"));
			}
		}
	}
}
