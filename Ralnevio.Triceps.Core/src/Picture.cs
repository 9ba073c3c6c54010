using System;
using System.Data;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	
		/// <summary>
		/// A picture attached to a referenced entity.
		/// </summary>
		[Ralnevio.Jacar.Entity.EntityNonParameter]
		[Ralnevio.Jacar.Entity.EntityCollection(typeof(PictureCollection))]
		[Ralnevio.Jacar.Entity.EntityDefaultProperty("Name")]
		[Ralnevio.Jacar.Entity.EntityJournal(false)]
		[Ralnevio.Jacar.Entity.EntityReplication(1000)]
		public class Picture : EntitySecureBase
		{
			/// <summary>
			/// The loaded reference object wins over the stored ID: when set, ReferenceID reads its
			/// ID from here.
			/// </summary>
			private Ralnevio.Triceps.Core.Entities.TricepsEntityBase	_reference;
			private string	_referenceType;
			private string	_tag;
			private string	_pictureData;
			/// <summary>
			/// Starts empty rather than null, so a new picture compares and displays as an empty
			/// name.
			/// </summary>
			private string	_name = "";
			private EntityID	_referenceID = EntityID.Null;

			#region Constructors
			/// <summary>
			/// Initializes a new instance of the <c>Picture</c> class.
			/// </summary>
			protected Picture() {
			}
	
			/// <summary>
			/// Initializes a new instance of the <c>Picture</c> class.
			/// </summary>
			/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain"/> object.</param>
			public Picture(Ralnevio.Jacar.Entity.IEntityDomain entityDomain) : base(entityDomain) {
			}
			#endregion

			#region Properties
			// General properties
			/// <summary>
			/// Gets or sets the value of the Name column in the TB_PICTURE table.
			/// </summary>
			[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.General)]
			[EntityPropertyDefault]
			[EntityDispositionIndex]
			[EntityDispositionLength(200)]
			public string Name {
				get {
					return _name;
				}
				set {
					// Equal values raise no change notification, so rewriting the same name does
					// not mark the record as changed.
					if(_name == value) return;
					_name = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
			/// <summary>
			/// Gets or sets the value of the ReferenceType column in the TB_PICTURE table.
			/// </summary>
			[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.General)]
			[EntityPropertyReplication(ReplicationDirection.None)]
			[EntityDispositionIndex]
			public string ReferenceType {
				get {
					return _referenceType;
				}
				set {
					if(_referenceType == value) return;
					_referenceType = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ReferenceType"));
				}
			}
			/// <summary>
			/// Gets or sets the value of the ReferenceID column in the TB_PICTURE table.
			/// </summary>
			[EntityPropertyReplication(ReplicationDirection.None)]
			[EntityExclude]
			public EntityID ReferenceID {
				get {
					// Refreshes the cached ID from the loaded object each read, so an ID assigned
					// to that object after linking is picked up.
					if(_reference != null) _referenceID = _reference.ID;
					return _referenceID;
				}
				set {
					// Setting the ID drops the cached object; the next Reference read loads it
					// again from ReferenceType and this ID.
					if(_referenceID == value) return;
					_referenceID = value;
					_reference = null;
					// Notifies "Reference", not "ReferenceID", because listeners track the
					// reference as one property; ReferenceType is left unchanged.
					OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
			}
		}
		/// <summary>
		/// Gets or sets the value for the Reference reference key.
		/// </summary>
		[Ralnevio.Jacar.Data.Mapping.MapIgnoreAttribute]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.General)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Lazy)]
		public Ralnevio.Triceps.Core.Entities.TricepsEntityBase	Reference {
				get {
					// Loads on first read only when an ID is present; a null ID keeps Reference
					// null without asking the domain.
					if(_reference == null && !_referenceID.IsNull) _reference = EntityDomain.GetReference(_referenceType, _referenceID);
					return _reference;
				}
				set {
					if(_reference == value) return;
					_reference = value;
					// The ID and type name are both taken from the assigned object, so the three
					// fields stay in step; clearing it resets both.
					if(_reference != null) _referenceID = _reference.ID; else _referenceID = EntityID.Null;
					// Stores only the short class name, not the namespace, so lookups by
					// ReferenceType depend on that name alone.
					if(_reference == null) _referenceType = null; else _referenceType = _reference.GetType().Name;
					OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
				}
			}
			/// <summary>
			/// Gets or sets the value of the Tag column in the TB_PICTURE table.
			/// </summary>
			[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.General)]
			[EntityPropertyDefault]
			[EntityDispositionLength(200)]
			[EntityDispositionIndex]
			public string Tag {
				get {
					return _tag;
				}
				set {
					if(_tag == value) return;
					_tag = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Tag"));
				}
			}
			/// <summary>
			/// Gets or sets the value of the PictureData column in the TB_PICTURE table.
			/// </summary>
			[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Default)]
			[EntityDispositionType("ntext", SqlDbType.NText)]
			public string PictureData {
				get {
					return _pictureData;
				}
				set {
					if(_pictureData == value) return;
					_pictureData = value;
					OnPropertyChanged(new PropertyChangedEventArgs("PictureData"));
				}
			}
			#endregion
			#region Special properties
			#endregion
			#region Custom properties
			#endregion
		}
}
