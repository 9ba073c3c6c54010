/*
 * Audited entity holding a tagged text payload attached to some other entity. That entity is
 * identified by a type name plus an EntityID rather than a fixed foreign key, and it is loaded
 * lazily from the entity domain using both values. The ID and the type name are kept in step with
 * whatever instance is assigned. Each setter ignores unchanged values and otherwise raises
 * PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Elvezo.Collections;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityCollection(typeof(LargeDataCollection))]
	[EntityReplication(101)]
	public class LargeData : EntityAuditedBase
	{
		private TricepsEntityBase _reference;
		private string _referenceType;
		/// <summary>
		/// EntityID.Null marks no reference; the Reference getter queries the domain only when this
		/// is not null.
		/// </summary>
		private EntityID _referenceID = EntityID.Null;
		
		private string _tag;
		private string _data;

		//#####################
		// Constructors
		//#####################
		protected LargeData() : base() { }
		public LargeData(IEntityDomain entityDomain) : base(entityDomain) { }

		//#####################
		// Entity Properties
		//#####################

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Print)]
		[EntityPropertyReplication(ReplicationDirection.Publisher)]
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
		[EntityPropertyReplication(ReplicationDirection.Publisher)]
		public EntityID ReferenceID
		{
			get
			{
				// A loaded instance wins: its ID is copied back so the field matches it.
				if (_reference != null) _referenceID = _reference.ID;
				return _referenceID;
			}
			set
			{
				if (_referenceID == value) return;
				_referenceID = value;
				// Dropping the cached instance makes the next Reference read fetch the entity for
				// the new ID; the notification is raised under the Reference name.
				_reference = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Print)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create | EntityPropertyDefaultStyle.Move)]
		[MapIgnore]
		public TricepsEntityBase Reference
		{
			get
			{
				if (_reference == null && !_referenceID.IsNull) _reference = this.EntityDomain.GetReference(_referenceType, _referenceID);
				return _reference;
			}
			set
			{
				if (_reference == value) return;
				_reference = value;
				if (_reference != null) _referenceID = _reference.ID;
				else _referenceID = EntityID.Null;
				// The stored type name is what GetReference later receives. For an IHiddenEntity
				// the base class name is kept, so a hidden subclass is recorded under its parent's
				// name.
				if (_reference == null) _referenceType = null;
				else if (_reference is IHiddenEntity) _referenceType = _reference.GetType().BaseType.Name;
				else _referenceType = _reference.GetType().Name;
				OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Print)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create | EntityPropertyDefaultStyle.Move)]
		public string Tag
		{
			get { return _tag; }
			set
			{
				if (_tag == value) return;
				_tag = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Tag"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Print)]
		[EntityDispositionType("ntext")]
		public string Data
		{
			get { return _data; }
			set
			{
				if (_data == value) return;
				_data = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Data"));
			}
		}
	}
}
