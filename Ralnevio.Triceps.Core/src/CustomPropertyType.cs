using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Definition of a custom property available on entities of one type.
	/// </summary>
	[EntityReplication(35)]
	[EntityCollection(typeof(CustomPropertyTypeCollection))]
	[EntityDescription("Административные")]
	public class CustomPropertyType : EntityAuditedBase
	{
		private string _entityType = "";

		protected CustomPropertyType()
		{
		}

		public CustomPropertyType(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Name of the entity type the property is defined for.
		/// </summary>
		[EntityDispositionLength(100)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string EntityType
		{
			get { return _entityType; }
			set
			{
				if (_entityType == value)
					return;
				_entityType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("EntityType"));
			}
		}
	}
}
