/*
 * Holds one condition of a filter as a stored entity: a field name and title, an expression text,
 * an expression type and operand type, value slots for int, double, string and date, and an
 * optional reference to another entity. The owning Filter and the referenced entity are each kept
 * as a cached object plus an EntityID. The ID setters drop the cached object, and the getters load
 * it lazily through EntityDomain, so either the ID or the object may be assigned first. Every
 * setter returns early on an unchanged value and otherwise raises PropertyChanged, so listeners
 * see only real changes. The class is abstract, so instances come from derived types.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using System.Data;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// This class represents a main entity.
	/// </summary>
	public abstract class FilterExpression : EntitySecureBase
	{
		#region Constructors

		/// <summary>
		/// Only hands the domain to the base; the lazy getters below call EntityDomain to turn
		/// stored IDs into objects.
		/// </summary>
		public FilterExpression(IEntityDomain entityDomain) :
			 base(entityDomain)
		{}
	
		#endregion

		#region Properties

        /// <summary>
        /// The ID is the lasting value; the object is a cache that may be null while the ID is set,
        /// for example right after FilterID was assigned.
        /// </summary>
        private Filter _filter;
        private EntityID _filterID = EntityID.Null;
        /// <summary>
        /// Gets or sets the filter to which the filter expression belongs to 
        /// </summary>
        [EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.None)]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        [EntityDispositionNull(false)]
        public Filter Filter
        {
            get
            {
                // Loads the owning filter on the first read when only its ID is known, and keeps
                // it for later reads; with a null ID the result stays null and no lookup is made.
                if (_filter == null && !_filterID.IsNull)
                    _filter = (Filter)EntityDomain.GetEntity(typeof(Filter), _filterID);
                return _filter;
            }
            set
            {
                // The same reference returns early, except when both are null while an ID is still
                // held: assigning null then goes on and clears that ID.
                if (_filter == value && (_filter != null || _filterID.IsNull))
                    return;
                // For a non-clone, an object that is not loaded yet but carries the same non-null
                // ID as the stored one counts as no change: it is not cached and no event fires.
                // Clones skip this test, so the assignment is stored and announced.
                if (!IsClone && ((_filter == value && (_filter != null || _filterID.IsNull)) || (_filter == null && value != null && _filterID == value.ID && !value.ID.IsNull)))
                    return;
                // Object and ID are updated together so FilterID stays in step; null maps to
                // EntityID.Null.
                _filter = value;
                if (_filter != null)
                    _filterID = _filter.ID;
                else
                    _filterID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Filter"));
            }
        }
        /// <summary>
        /// Gets or sets the filter ID of this expression
        /// </summary>
        [EntityExclude()]
        public EntityID FilterID
        {
            get
            {
                // Takes the ID from the loaded object when there is one, so the stored ID follows
                // the object rather than an older assignment.
                if (_filter != null) _filterID = _filter.ID;
                return _filterID;
            }
            set
            {
                if (_filterID == value)
                    return;
                // Setting the ID throws away the cached object, so the next read of Filter loads
                // the filter that has the new ID.
                _filterID = value;
                _filter = null;
                // The event names Filter, not FilterID, so anything bound to Filter also sees
                // changes made through the ID.
                OnPropertyChanged(new PropertyChangedEventArgs("Filter"));
            }
        }
        /// <summary>
        /// Gets or sets the ExpressionType of the filter expression
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Copy)]
        public ExpressionType ExpressionType
        {
            get
            {
                return _expressionType;
            }
            set
            {
                if (_expressionType == value)
                    return;
                _expressionType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ExpressionType"));
            }
        }
        private ExpressionType _expressionType;

        /// <summary>
        /// Gets or sets the FieldName of the filter expression
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        public string FieldName
        {
            get
            {
                return _fieldName;
            }
            set
            {
                if (_fieldName == value)
                    return;
                _fieldName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("FieldName"));
            }
        }
        /// <summary>
        /// FieldName starts as an empty string, while FieldTitle, Expression and StringValue start
        /// as null.
        /// </summary>
        private string _fieldName = "";
        /// <summary>
        /// Gets or sets the FieldTitle of the filter expression
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        public string FieldTitle
        {
            get
            {
                return _fieldTitle;
            }
            set
            {
                if (_fieldTitle == value)
                    return;
                _fieldTitle = value;
                OnPropertyChanged(new PropertyChangedEventArgs("FieldTitle"));
            }
        }
        private string _fieldTitle;
        /// <summary>
        /// Gets or sets the Expression of the filter expression
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        [EntityDispositionType("ntext", SqlDbType.NText)]
        public string Expression
        {
            get
            {
                return _expression;
            }
            set
            {
                if (_expression == value)
                    return;
                _expression = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Expression"));
            }
        }
        private string _expression;
        /// <summary>
        /// Gets or sets the OperandType of the filter expression
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Copy)]
       
        public OperandType OperandType
        {
            get
            {
                return _operandType;
            }
            set
            {
                if (_operandType == value)
                    return;
                _operandType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("OperandType"));
            }
        }
        private OperandType _operandType;
        /// <summary>
        /// Gets or sets the IntValue of the filter expression
        /// </summary>
        public int IntValue
        {
            get
            {
                return _intValue;
            }
            set
            {
                if (_intValue == value)
                    return;
                _intValue = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IntValue"));
            }
        }
        int _intValue;
        /// <summary>
        /// Gets or sets the DoubleValue of the filter expression
        /// </summary>
        [EntityDispositionType("decimal(24,2)")]
        public double DoubleValue
        {
            get
            {
                return _doubleValue;
            }
            set
            {
                // Compares with the value rounded to two places, in line with the decimal(24,2)
                // column: on a fresh object, 3.14159 is stored as 3.14; setting 3.141 afterwards
                // also rounds to 3.14, so nothing changes and no event fires.
                if (_doubleValue == Math.Round(value, 2))
                    return;
                _doubleValue = Math.Round(value, 2);
                OnPropertyChanged(new PropertyChangedEventArgs("DoubleValue"));
            }
        }
        double _doubleValue;
        /// <summary>
        /// Gets or sets the StringValue of the filter expression
        /// </summary>
        public string StringValue
        {
            get
            {
                return _stringValue;
            }
            set
            {
                if (_stringValue == value)
                    return;
                _stringValue = value;
                OnPropertyChanged(new PropertyChangedEventArgs("StringValue"));
            }
        }
        string _stringValue;
        /// <summary>
        /// Gets or sets the DateTimeValue of the filter expression
        /// </summary>
        [MapNullValue("01/01/1900", typeof(DateTime))]
        public DateTime DateTimeValue
        {
            get
            {
                return _dateTimeValue;
            }
            set
            {
                if (_dateTimeValue == value)
                    return;
                _dateTimeValue = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DateTimeValue"));
            }
        }
        /// <summary>
        /// Starts on the same date that the MapNullValue attribute above names, not on
        /// DateTime.MinValue.
        /// </summary>
        DateTime _dateTimeValue = new DateTime(1900, 1, 1);

        /// <summary>
        /// Cached referenced entity; unlike Filter, resolving it needs both the type name in
        /// _entityType and the ID in _entityID.
        /// </summary>
        TricepsEntityBase _entity;
        /// <summary>
        /// Gets or sets the Entity
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        [MapIgnore()]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Copy)]
        public TricepsEntityBase Entity
        {
            get
            {
                // Both the stored type name and the stored ID go to GetReference, so after only
                // EntityID is set, the current EntityType still decides which type is asked for.
                if (_entity == null && !_entityID.IsNull)
                    _entity = EntityDomain.GetReference(_entityType, _entityID);
                return _entity;
            }
            set
            {
                // As with Filter, assigning null while only an ID is held goes on and clears that
                // ID.
                if (_entity == value && (_entity != null || _entityID.IsNull))
                    return;
                // There is no clone test and no test for an equal ID here, so any different
                // reference is stored and announced.
                _entity = value;
                if (_entity != null)
                    _entityID = _entity.ID;
                else
                    _entityID = EntityID.Null;
                // Keeps EntityType in step with the assigned object, using its descriptor's Name.
                // This runs through the EntityType setter, so a changed type raises its own
                // EntityType event before the Entity event below.
                if (_entity == null)
                    EntityType = null;
                else
                    EntityType = EntityDescriptor.GetDescriptor(_entity).Name;
                OnPropertyChanged(new PropertyChangedEventArgs("Entity"));
            }
        }

        /// <summary>
        /// Gets or sets the EntityType
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        public string EntityType
        {
            get
            {
                return _entityType;
            }
            set
            {
                if (_entityType == value)
                    return;
                _entityType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("EntityType"));
            }
        }
        string _entityType;
        EntityID _entityID = EntityID.Null;
        /// <summary>
        /// Gets or sets the EntityID
        /// </summary>
        [EntityExclude()]
        public EntityID EntityID
        {
            get
            {
                // As for FilterID, the ID is taken from the loaded entity when there is one.
                if (_entity != null) _entityID = _entity.ID;
                return _entityID;
            }
            set
            {
                if (_entityID == value)
                    return;
                // Only the cached object is cleared; EntityType keeps its old value. When pointing
                // at an entity of another type, set EntityType as well before Entity is read.
                _entityID = value;
                _entity = null;
                // Announced under Entity, so anything bound to Entity sees changes made through
                // the ID.
                OnPropertyChanged(new PropertyChangedEventArgs("Entity"));
            }
        }

        #region Deleted
        /// <summary>
        /// Gets or sets the Deleted of the filter expression
        /// </summary>
        public virtual bool Deleted
        {
            get
            {
                return _deleted;
            }
            set
            {
                if (_deleted == value)
                    return;
                _deleted = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Deleted"));
            }
        }
        private bool _deleted;
        #endregion Deleted


        #endregion
    }
}
