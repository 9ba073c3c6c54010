using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Value of a custom property of an entity (an entity's CustomValues); the owner is held by
	/// type name and ID, as in <see cref="Barcode"/>.
	/// </summary>
	[EntityReplication(101)]
	[EntityCollection(typeof(CustomValueCollection))]
	[EntityDescription("Административные")]
	[EntityNonParameter]
	public class CustomValue : AbstractPropertyValue
	{
		private TricepsEntityBase _reference;
		private EntityID _referenceID = EntityID.Null;
		private string _referenceType;

		public CustomValue(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Type name of the entity the value belongs to.
		/// </summary>
		[EntityDispositionLength(100)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public string ReferenceType
		{
			get { return _referenceType; }
			set
			{
				if (_referenceType == value)
					return;
				_referenceType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ReferenceType"));
			}
		}

		[EntityExclude]
		public EntityID ReferenceID
		{
			get
			{
				if (_reference != null)
					_referenceID = _reference.ID;
				return _referenceID;
			}
			set
			{
				if (_referenceID == value)
					return;
				_referenceID = value;
				_reference = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
			}
		}

		/// <summary>
		/// Entity the value belongs to; setting it also sets ReferenceType.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public TricepsEntityBase Reference
		{
			get
			{
				if (_reference == null && !_referenceID.IsNull)
					_reference = EntityDomain.GetReference(_referenceType, _referenceID);
				return _reference;
			}
			set
			{
				if (_reference == value)
					return;
				_reference = value;
				if (_reference != null)
				{
					_referenceID = _reference.ID;
					// Hidden placeholder types are stored under the name of the type they stand for.
					_referenceType = _reference is IHiddenEntity
						? _reference.GetType().BaseType.Name
						: _reference.GetType().Name;
				}
				else
				{
					_referenceID = EntityID.Null;
					_referenceType = null;
				}
				OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
			}
		}
	}
}
