using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Документ резервирования товара (номер "Р-"); строки — WarehouseReserveItem. Резерв
	/// привязывается к документу-основанию (продаже, поставке) через Reference.
	/// </summary>
	[EntityReplication(100)]
	[EntityCollection(typeof(WarehouseReserveCollection))]
	public class WarehouseReserve : EntityWorkflowBase
	{
		#region Constructors

		protected WarehouseReserve()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="WarehouseReserve"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public WarehouseReserve(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion

		#region Private Fields

		private TricepsEntityBase _reference = null;
		private EntityID _referenceID = EntityID.Null;
		private string _referenceType = null;

		#endregion

		#region Public Properties

		/// <summary>
		/// Имя типа документа-основания, по которому Reference загружается из домена.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionLength(50)]
		public string ReferenceType
		{
			get { return _referenceType; }
			set
			{
				if (_referenceType == value) return;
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
				if (_referenceID == value) return;
				_referenceID = value;
				// ReferenceType is left as it is and must already name the type of the new ID.
				_reference = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
			}
		}

		/// <summary>
		/// Документ-основание резерва
		/// </summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionNull(true)]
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
				if (_reference == value) return;
				_reference = value;
				if (_reference != null)
					_referenceID = _reference.ID;
				else
					_referenceID = EntityID.Null;

				// Hidden entities are stored under their base type's name, as in Payment.
				if (_reference == null)
					_referenceType = null;
				else
					_referenceType = _reference is IHiddenEntity ?
						_reference.GetType().BaseType.Name :
						_reference.GetType().Name;
				OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
			}
		}

		#endregion
	}
}
