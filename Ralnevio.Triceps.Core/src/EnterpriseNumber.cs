/*
 * Stores, for one Enterprise, the last register number and the register year, on top of what
 * SiteNumber provides. The Enterprise reference is kept both as a cached object and as its
 * EntityID. Reading Enterprise loads it lazily through EntityDomain.GetEnterprise, and setting
 * EnterpriseID drops the cache. Each setter raises PropertyChanged only when the value actually
 * changes.
 */
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityDefaultProperty("Enterprise")]
	[EntityAttribute(false)]
	[EntityReplication(5)]
	[EntityCollection(typeof(EnterpriseNumberCollection))]
	public class EnterpriseNumber : SiteNumber
	{
		#region Fields
		private EntityID	   _enterpriseID = EntityID.Null;
		private Enterprise     _enterprise;
		private int			   _lastRegisterNumber;
		private int			   _registerYear;
		#endregion

		public EnterpriseNumber(IEntityDomain entityDomain) : base(entityDomain)
		{}

		#region Properties
		/// <summary>
		/// Предприятие.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll)]
		[MapIgnore]
		[EntityDispositionNull(false)]
		public Enterprise Enterprise
		{
			get	
			{ 
				// Loads only on first read when an ID is set, then reuses the cached instance.
				if (_enterprise == null && !_enterpriseID.IsNull)
					_enterprise = EntityDomain.GetEnterprise(_enterpriseID);
				return _enterprise; 
			}
			set 
			{
				// Skips same-instance assignment. It also skips assigning an uncached object whose
				// non-null ID equals the stored one. Here there is no IsClone condition, so that
				// shortcut applies to clones too.
				if ((_enterprise == value) || (_enterprise == null && value != null && _enterpriseID == value.ID && !value.ID.IsNull)) return;
				_enterprise = value; 
				_enterpriseID = _enterprise == null ? EntityID.Null : _enterprise.ID;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Enterprise"));
			}
		}

		[EntityExclude]
		public EntityID EnterpriseID
		{
			get 
			{ 
				// The cached object's ID takes precedence over the stored one.
				if (_enterprise != null)
					_enterpriseID = _enterprise.ID;

				return _enterpriseID; 
			}
			set
			{
				if (value == _enterpriseID) return;
				_enterpriseID = value;
				// Clearing the cache makes the next Enterprise read fetch the record for the new
				// ID. Listeners are told "Enterprise" changed.
				_enterprise = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Enterprise"));
			}	
		}

		/// <summary>
		/// Номер накладной последней регистрации.
		/// </summary>
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Required)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll)]
		public int LastRegisterNumber
		{
			get	{ return _lastRegisterNumber; }
			set 
			{
				if (_lastRegisterNumber == value) return;
				_lastRegisterNumber = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LastRegisterNumber"));
			}
		}

		/// <summary>
		/// Год регистрации
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll)]
		public int RegisterYear
		{
			get	{ return _registerYear; }
			set 
			{
				if (_registerYear == value) return;
				_registerYear = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RegisterYear"));
			}
		}
		#endregion
	}
}
