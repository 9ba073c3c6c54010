using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Template from which bonuses are created.
	/// </summary>
	[EntityReplication(99)]
	[EntityCollection(typeof(BonusTemplateCollection))]
	public class BonusTemplate : EntityAuditedBase
	{
		private BonusCreationType _creationType;
		private bool _isActive;

		protected BonusTemplate()
		{
		}

		public BonusTemplate(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Kind of document the template creates bonuses for.
		/// </summary>
		[EntityDispositionDefault("0")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public BonusCreationType CreationType
		{
			get { return _creationType; }
			set
			{
				if (_creationType == value)
					return;
				_creationType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("CreationType"));
			}
		}

		/// <summary>
		/// Only active templates are offered.
		/// </summary>
		[EntityDispositionDefault("0")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public bool IsActive
		{
			get { return _isActive; }
			set
			{
				if (_isActive == value)
					return;
				_isActive = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IsActive"));
			}
		}
	}
}
