using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Note attached to a record (mostly a document) named by ReferenceType and Reference.
	/// </summary>
	[EntityReplication(1001)]
	[EntityCollection(typeof(NoteCollection))]
	[EntityNonParameter]
	public class Note : EntityAuditedBase
	{
		private string _referenceType;
		private TricepsEntityBase _reference;
		private EntityID _referenceID = EntityID.Null;

		protected Note()
		{
		}

		public Note(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Type name of the referenced record; hidden entities are stored under their base type's
		/// name.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[EntityDispositionLength(255)]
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
				_reference = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
			}
		}

		/// <summary>
		/// The record the note is attached to; loaded lazily by ReferenceType and ReferenceID.
		/// </summary>
		[MapIgnore]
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
				if (_reference == value) return;
				_reference = value;
				if (_reference != null)
				{
					_referenceID = _reference.ID;
					_referenceType = _reference is IHiddenEntity ?
						_reference.GetType().BaseType.Name :
						_reference.GetType().Name;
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
