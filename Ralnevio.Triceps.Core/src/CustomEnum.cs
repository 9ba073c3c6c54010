/*
 * Represents an allowed value tied to one custom property type, held as a cached object plus an
 * EntityID. The getter loads the type from EntityDomain on first read. Setting the ID drops the
 * cache, and both paths raise CustomPropertyType.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Allowed value of an enumerated custom property.
	/// </summary>
	[EntityReplication(36)]
	[EntityCollection(typeof(CustomEnumCollection))]
	[EntityDescription("Административные")]
	[EntityNonParameter]
	public class CustomEnum : EntityAuditedBase
	{
		private CustomPropertyType _customPropertyType;
		private EntityID _customPropertyTypeID = EntityID.Null;

		protected CustomEnum()
		{
		}

		public CustomEnum(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Custom property the value belongs to.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public CustomPropertyType CustomPropertyType
		{
			get
			{
				// No lookup when the ID is Null, and a loaded type stays cached.
				if (_customPropertyType == null && !_customPropertyTypeID.IsNull)
					_customPropertyType = EntityDomain.GetCustomPropertyType(_customPropertyTypeID);
				return _customPropertyType;
			}
			set
			{
				if (_customPropertyType == value)
					return;
				// Outside a clone, assigning a type whose ID matches the stored ID while nothing
				// is loaded is a no-op with no event. On a clone, the instance is stored and the
				// change is raised.
				if (!IsClone && _customPropertyType == null && value != null && _customPropertyTypeID == value.ID && !value.ID.IsNull)
					return;

				_customPropertyType = value;
				_customPropertyTypeID = _customPropertyType != null ? _customPropertyType.ID : EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("CustomPropertyType"));
			}
		}

		[EntityExclude]
		public EntityID CustomPropertyTypeID
		{
			get
			{
				// A loaded object's ID overrides the stored one.
				if (_customPropertyType != null)
					_customPropertyTypeID = _customPropertyType.ID;
				return _customPropertyTypeID;
			}
			set
			{
				if (_customPropertyTypeID == value)
					return;
				_customPropertyTypeID = value;
				// The next getter call loads the type for the new ID.
				_customPropertyType = null;
				OnPropertyChanged(new PropertyChangedEventArgs("CustomPropertyType"));
			}
		}
	}
}
