/*
 * Links a mechanic to a qualification and a mechanic type. Mechanic and Qualification each keep a
 * cached object beside its EntityID, loading the object lazily through EntityDomain when only the
 * ID is set and refreshing the ID from the object whenever one is cached. Setting an ID drops the
 * cached object, so the next read loads the entity for the new ID. QualificationLevel ignores
 * writes and always reads 0.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityDefaultProperty("Mechanic")]
	[EntityCollectionAttribute(typeof(MechanicQualificationCollection))]
	[EntityDescriptionAttribute("СТО")]
    public class MechanicQualification : EntitySecureBase
	{
		/// <summary>
		/// For each pair, a cached object takes precedence; the ID is used to load the object only
		/// when none is cached.
		/// </summary>
		private Mechanic _mechanic = null;
		private Ralnevio.Jacar.Entity.EntityID _mechanicID = EntityID.Null;
		private Qualification _qualification = null;
		private Ralnevio.Jacar.Entity.EntityID _qualificationID = EntityID.Null;

		/// <summary>
		/// Starts as MechanicType.NotDefined until a value is set.
		/// </summary>
		private MechanicType _mechanicType = MechanicType.NotDefined;

		public MechanicQualification(IEntityDomain entityDomain) : base(entityDomain){}

		/// <summary>
		/// Сотрудник
		/// </summary>
		[EntityPropertyReplication(ReplicationDirection.DontDuplicate)]
		[EntityDispositionNull(false)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Mechanic Mechanic
		{
			set
			{
				if (_mechanic != value)
				{
					// Skips the set when nothing is cached but the stored ID already matches the
					// incoming non-null ID, so no event fires; IsClone bypasses this skip and
					// always takes the passed object.
					if(IsClone || _mechanic != value && !(_mechanic == null && value != null && _mechanicID == value.ID && !value.ID.IsNull))
					{
						_mechanic = value;
						if(_mechanic != null)
							_mechanicID = _mechanic.ID;
						else
							_mechanicID = EntityID.Null;
						OnPropertyChanged(new PropertyChangedEventArgs("Mechanic"));
					}
				}
			}
			get
			{
				// Loads only when no object is cached and the ID is non-null, then caches the
				// result.
				if(_mechanic == null && !_mechanicID.IsNull)
					_mechanic = (Mechanic)EntityDomain.GetEntity(typeof(Mechanic), _mechanicID);
				return _mechanic;
			}
		}

		[EntityExclude()]
		public Ralnevio.Jacar.Entity.EntityID MechanicID
		{
			get
			{
				if(_mechanic != null)
					_mechanicID = _mechanic.ID;
				return _mechanicID;
			}
			set
			{
				if(_mechanicID != value)
				{
					_mechanicID = value;
					// The event is raised under the object property's name, not MechanicID.
					_mechanic = null;
					OnPropertyChanged(new PropertyChangedEventArgs("Mechanic"));
				}
			}
		}

		/// <summary>
		/// Квалификация
		/// </summary>
		[EntityDispositionNull(true)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Allow)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Qualification Qualification
		{
			set
			{
				if (_qualification != value)
				{
					// Same rule as Mechanic; setting null clears the ID to EntityID.Null.
					if(IsClone || _qualification != value && !(_qualification == null && value != null && _qualificationID == value.ID && !value.ID.IsNull))
					{
						_qualification = value;
						if(_qualification != null)
							_qualificationID = _qualification.ID;
						else
							_qualificationID = EntityID.Null;
						OnPropertyChanged(new PropertyChangedEventArgs("Qualification"));
					}
				}
			}
			get
			{
				if(_qualification == null && !_qualificationID.IsNull)
					_qualification = (Qualification)EntityDomain.GetEntity(typeof(Qualification), _qualificationID);
				return _qualification;
			}
		}

		[EntityExclude()]
		public Ralnevio.Jacar.Entity.EntityID QualificationID
		{
			get
			{
				if(_qualification != null)
					_qualificationID = _qualification.ID;
				return _qualificationID;
			}
			set
			{
				if(_qualificationID != value)
				{
					_qualificationID = value;
					_qualification = null;
					OnPropertyChanged(new PropertyChangedEventArgs("Qualification"));
				}
			}
		}

		[Obsolete()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		public byte QualificationLevel
		{
			// Writes are discarded and reads return 0, so no level is kept by this entity.
			set
			{;}
			get
			{return 0;}
		}

		[EntityPropertyDefault(EntityPropertyDefaultStyle.Allow)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public MechanicType MechanicType
		{
			set
			{
				// Raises PropertyChanged only when the type actually changes.
				if (_mechanicType != value)
				{
					_mechanicType = value;
					OnPropertyChanged(new PropertyChangedEventArgs("MechanicType"));
				}
			}
			get
			{return _mechanicType;}
		}
	}
}
