/*
 * Stores one timed interval of work as an audited entity: start and end times, a type code and a
 * link to the document it belongs to. The link is kept three ways, as a loaded entity, its ID and
 * its type name, and the Reference and ReferenceID accessors keep them in step, loading the entity
 * lazily from ID and type on first read. Each setter raises PropertyChanged only when the value
 * actually changes. TimeFrameCollection is the typed collection registered for this entity.
 */
namespace Ralnevio.Triceps.Core.Entities
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Collections.Generic; 
	using Ralnevio.Jacar.Entity;
	using Ralnevio.Jacar.Data;
	using Ralnevio.Jacar.Data.Mapping;
	
	/// <summary>
	/// Таймер для работы
	/// </summary>
	[DefaultProperty("DateTimeIn")]
	[EntityNonParameter()]
	[EntityReplication(500)]
	[EntityCollection(typeof(Ralnevio.Triceps.Core.Entities.TimeFrameCollection))]
	public class TimeFrame : EntityAuditedBase
	{
		#region  private fields

		private TricepsEntityBase _reference;
		private string _referenceType;
		/// <summary>
		/// 1 January 1900 stands for no time; the MapNullValue attribute on both date properties
		/// names the same value.
		/// </summary>
		private System.DateTime _dateTimeIn = new DateTime(1900, 1, 1);
		private System.DateTime _dateTimeOut = new DateTime(1900, 1, 1);
		/// <summary>
		/// Starts as EntityID.Null so Reference has nothing to load until an ID or entity is set.
		/// </summary>
		private EntityID _referenceID = EntityID.Null;
		private string _type = "";

		#endregion

		#region constructor

		public TimeFrame(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

        #endregion
		
		#region  Properties

		/// <summary>
		/// Время начала работы
		/// </summary>
		[MapNullValue("01/01/1900", typeof(System.DateTime))]
		[Category("Период")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.Readonly | EntityPropertyVisibilityStyle.Baned)]
		public System.DateTime DateTimeIn
		{
			get
			{
				return _dateTimeIn;
			}
			set
			{ 
				// Equal values are ignored, so setting the same time raises no PropertyChanged.
				if (_dateTimeIn != value)
				{
					_dateTimeIn = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DateTimeIn"));
				}
			}
		}

		/// <summary>
		/// Время окончания работы
		/// </summary>
		[Category("Период")]
		[MapNullValue("01/01/1900", typeof(System.DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.Readonly | EntityPropertyVisibilityStyle.Baned)]
		public System.DateTime DateTimeOut
		{
			get
			{
				return _dateTimeOut;
			}
			set
			{ 
				if (_dateTimeOut != value)
				{
					_dateTimeOut = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DateTimeOut"));
				}
			}
		}

        /// <summary>
        /// Тип документа
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.Readonly | EntityPropertyVisibilityStyle.Baned)]
        [EntityPropertyReplication(ReplicationDirection.None)]
		public string ReferenceType
		{
			get
			{
				return _referenceType;
			}
			set
			{ 
				if (_referenceType != value)
				{
					_referenceType = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ReferenceType"));
				}
			}
		}
		
		/// <summary>
		/// Ид документа
		/// </summary>
		[EntityExclude()]
		[EntityPropertyReplication(ReplicationDirection.None)]
		public EntityID ReferenceID
		{
			get
			{
				// A loaded entity's ID wins over the stored one and is cached. If that ID is null
				// but the entity has an Original with an ID, the Original's ID is used, so an
				// editable copy with no ID of its own still yields the saved entity's ID.
				if (_reference != null)
					_referenceID = _reference.ID;
				if (_referenceID.IsNull && _reference?.Original != null && !_reference.Original.ID.IsNull)
					_referenceID = _reference.Original.ID;
				return _referenceID;
			}
			set
			{ 
				// A new ID drops the cached entity so the next Reference read loads it again; the
				// type name is left unchanged, so it must already match the new ID, and the event
				// is raised under the name Reference.
				if (_referenceID != value)
				{
					_referenceID = value;
					_reference = null;
					OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
				}
			}
		}
		
		/// <summary>
		/// Документ
		/// </summary>
		[MapIgnore()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.Readonly | EntityPropertyVisibilityStyle.Baned)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Dynamic)]
		public TricepsEntityBase Reference
		{
			get
			{
				// Loads once from the stored type name and ID and caches the result; with a null
				// ID this returns null without a lookup.
				if (_reference == null && !_referenceID.IsNull)
					_reference = EntityDomain.GetReference(_referenceType, _referenceID);
				return _reference;
			}
			set
			{ 
				// Setting an entity updates ID and type name together; null clears both.
				if (_reference != value)
				{
					_reference = value;
					if (_reference != null)
						_referenceID = _reference.ID;
					else
						_referenceID = EntityID.Null;
					// For an IHiddenEntity the type name comes from its base class, so a hidden
					// subclass of a document type X is stored as X and later looked up as X.
					if (_reference == null)
						_referenceType = null;
					else if (_reference is IHiddenEntity)
						_referenceType = _reference.GetType().BaseType.Name;
					else
						_referenceType = _reference.GetType().Name;
					OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
				}
			}
		}

		/// <summary>
		/// Тип таймера
		/// </summary>
		[EntityDispositionLength(255)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.Readonly | EntityPropertyVisibilityStyle.Baned)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Dynamic)]
		public string Type
		{
			get
			{
				return _type;
			}
			set
			{ 
				if (_type != value)
				{
					_type = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Type"));
				}
			}
		}
		
		/// <summary>
		/// Message
		/// </summary>
		[MapIgnore()]
		public string Message
        {
            get
            {
                // Maps the stored type code to its Russian display text; a null or unknown code
                // gives an empty string.
                switch (Type)
                {
                    case "Processing":
                        return "Выполнение";

                    case "Executed":
                        return "Завершено";

                    case "PartsWaiting":
                        return "Ждём запчасти";

                    case "ConfirmWaiting":
                        return "Ждём подтверждения от клиента";
                    
                    case "TechInfoWaiting":
                        return "Ждём технич. информацию";
                    
                    case "AnotherMechanicWaiting":
                        return "Ждём другого механика";
                    
                    case "SmokeBreakWaiting":
                        return "Перекур";
                    
                    case "BreakWaiting":
                        return "Перерыв";
                    
                    case "OtherReasonWaiting":
                        return "Другая причина";
                    
                    default:
                        return "";
                }
            }
		}
		#endregion
	}
	/// <summary>
	/// Typed wrapper over the base collection's List: each member only casts or forwards, and
	/// validation keeps other types out.
	/// </summary>
	public class TimeFrameCollection : TricepsEntityCollection
	{
		public TimeFrameCollection() : base()
		{
		}

		public TimeFrameCollection(CollectionState state) : base(state)
		{
		}

		public override Type ElementType()
		{
			return typeof(TimeFrame);
		}

		public void Insert(int index, TimeFrame value)
		{
			List.Insert(index, value);
		}

		public int Add(TimeFrame value)
		{
			return List.Add(value);
		}

		public void Remove(TimeFrame value)
		{
			List.Remove(value);
		}

		public TimeFrame this[int index]
		{
			get
			{
				return (TimeFrame)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(TimeFrame value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(TimeFrame value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			// Any value that is not a TimeFrame, null included, ends in an exception; here an
			// ArgumentException once the base check has passed.
			if (!(value is TimeFrame))
				throw new ArgumentException("value should be TimeFrame for this collection", "value");
		}
	}
}
