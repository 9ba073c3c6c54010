using System.ComponentModel;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Service line of a work order (<see cref="Assignment"/>); its operations and mechanic shares refer to it.
	/// </summary>
	[EntityReplication(399)]
	[EntityDescription("СТО")]
	[EntityNonParameter]
	[EntitySkipRefresh]
	public class AssignmentServiceUsage : EntitySecureBase
	{
		private bool _useRatesPerHour;
		private double _externalRatePerHour;

		protected AssignmentServiceUsage()
		{
		}

		public AssignmentServiceUsage(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// When set, operation costs of the line are derived from ExternalRatePerHour.
		/// </summary>
		[EntityDispositionDefault("0")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public bool UseRatesPerHour
		{
			get { return _useRatesPerHour; }
			set
			{
				if (_useRatesPerHour == value)
					return;
				_useRatesPerHour = value;
				OnPropertyChanged(new PropertyChangedEventArgs("UseRatesPerHour"));
			}
		}

		/// <summary>
		/// Hourly rate charged to the customer.
		/// </summary>
		[EntityDispositionType("decimal(24,2)")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public double ExternalRatePerHour
		{
			get { return _externalRatePerHour; }
			set
			{
				if (_externalRatePerHour == value)
					return;
				_externalRatePerHour = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ExternalRatePerHour"));
			}
		}
	}
}
