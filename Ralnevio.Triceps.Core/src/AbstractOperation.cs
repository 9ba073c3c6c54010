/*
 * Defines a persisted operation template entity: a name, comment, flags, recommendations, an
 * estimated figure and cost, an optional operation type and qualification, and a list of material
 * usages. The two referenced entities are each held as an object field plus an ID field. Setting
 * either side keeps the other consistent, and the object is fetched from EntityDomain only when
 * first read. The Materials list is built the same lazy way: either a fresh empty collection or a
 * query filtered on this operation. Every mutable property raises PropertyChanged only when the
 * stored value actually changes.
 */
#region

using System;
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

#endregion

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityDescription("СТО")]
    [EntityCollection(typeof (AbstractOperationCollection))]
    [EntityDefaultProperty("Name")]
    [EntityDispositionSoftDelete]
    [EntityNonParameter]
    [EntityReplication(60)]
    [EntityJournal]
    public class AbstractOperation : EntityAuditedBase
    {
        #region контруктор

        /// <summary>
        /// The domain passed here is what the lazy getters below use to fetch OperationType,
        /// Qualification and Materials.
        /// </summary>
        public AbstractOperation(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

        #endregion

        #region OperationType

        /// <summary>
        /// The object and the ID describe one reference. When the object is non-null, the ID getter
        /// overwrites the ID from it. When only the ID is set, the object is loaded on first read.
        /// EntityID.Null in the ID field means no operation type.
        /// </summary>
        private AbstractOperationType _operationType;
        private EntityID _operationTypeID = EntityID.Null;

        [EntityDispositionNull(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ListValue | EntityPropertyVisibilityStyle.InputForm |
                                  EntityPropertyVisibilityStyle.EditForm)]
        [MapIgnore]
        public AbstractOperationType OperationType
        {
            get
            {
                // Lazy load: the domain is queried only when no object is cached and the stored ID
                // is non-null, so an unset reference returns null without a lookup.
                if (_operationType == null && !_operationTypeID.IsNull)
                    _operationType =
                        (AbstractOperationType) EntityDomain.GetEntity(typeof (AbstractOperationType), _operationTypeID);

                return _operationType;
            }
            set
            {
                // Same reference (including null assigned to null): nothing changes and no event
                // is raised.
                if (_operationType == value)
                    return;

#pragma warning disable 612,618
                // Outside a clone, assigning an entity whose ID equals the ID already stored
                // (object not yet loaded) is treated as no change. For example, with
                // _operationTypeID = 5 and no cached object, assigning the loaded entity with ID 5
                // returns here without caching it or raising an event. On a clone this check is
                // skipped, so the object is stored and the event fires.
                if (!IsClone &&
#pragma warning restore 612,618
                    (_operationType == value ||
                     (_operationType == null && value != null && _operationTypeID == value.ID && !value.ID.IsNull)))
                    return;


                _operationType = value;

                // Keeps the ID field in step with the object, so assigning null also resets the ID
                // to EntityID.Null.
                if (_operationType != null) _operationTypeID = _operationType.ID;
                else _operationTypeID = EntityID.Null;

                // The event is raised under the object property's name, not under OperationTypeID.
                OnPropertyChanged(new PropertyChangedEventArgs("OperationType"));
            }
        }

        [EntityExclude]
        public EntityID OperationTypeID
        {
            get
            {
                // Refreshes the ID from the cached object before returning it, so the ID reflects
                // the object's current ID even if the object's ID has changed since assignment.
                if (_operationType != null) _operationTypeID = _operationType.ID;

                return _operationTypeID;
            }
            set
            {
                if (_operationTypeID == value)
                    return;

                // Setting a new ID drops the cached object. For example, with a cached type of ID
                // 3, setting the ID to 7 clears the cache, and the next OperationType read loads
                // the entity with ID 7.
                _operationTypeID = value;
                _operationType = null;

                // Raised as "OperationType" so listeners bound to the object property refresh
                // after an ID change.
                OnPropertyChanged(new PropertyChangedEventArgs("OperationType"));
            }
        }

        #endregion

        #region Name

        /// <summary>
        /// Starts as an empty string rather than null, so a new entity has a non-null Name.
        /// </summary>
        private string _name = "";

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ListValue | EntityPropertyVisibilityStyle.InputForm |
                                  EntityPropertyVisibilityStyle.EditForm)]
        [EntityDispositionLength(255)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.New)]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;

                _name = value;

                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }

        #endregion

        #region Comment

        /// <summary>
        /// Unlike Name, Comment starts as null.
        /// </summary>
        private string _comment;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ListValue | EntityPropertyVisibilityStyle.InputForm |
                                  EntityPropertyVisibilityStyle.EditForm)]
        [EntityDispositionLength(4000)]
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment == value)
                    return;

                _comment = value;

                OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
            }
        }

        #endregion

        #region IsDefault

        private bool _isDefault;

        /// <summary>
        /// A bool property whose storage is declared as tinyint with a default of "0", so rows
        /// without a value read as false.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ListValue | EntityPropertyVisibilityStyle.InputForm |
                                  EntityPropertyVisibilityStyle.EditForm)]
        [EntityDispositionIndex]
        [EntityDispositionType("tinyint")]
        [EntityDispositionDefault("0")]
        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                if (_isDefault == value)
                    return;

                _isDefault = value;

                OnPropertyChanged(new PropertyChangedEventArgs("IsDefault"));
            }
        }

        #endregion

        #region Obsolete

        private bool _obsolete;

        /// <summary>
        /// Same storage declaration as IsDefault: indexed tinyint defaulting to "0".
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ListValue | EntityPropertyVisibilityStyle.InputForm |
                                  EntityPropertyVisibilityStyle.EditForm)]
        [EntityDispositionIndex]
        [EntityDispositionType("tinyint")]
        [EntityDispositionDefault("0")]
        public bool Obsolete
        {
            get { return _obsolete; }
            set
            {
                if (_obsolete == value)
                    return;

                _obsolete = value;

                OnPropertyChanged(new PropertyChangedEventArgs("Obsolete"));
            }
        }

        #endregion

        #region Qualification

        private Qualification _qualification;
        private EntityID _qualificationID = EntityID.Null;

        [EntityDispositionNull(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ListValue | EntityPropertyVisibilityStyle.InputForm |
                                  EntityPropertyVisibilityStyle.EditForm)]
        [MapIgnore]
        public Qualification Qualification
        {
            get
            {
                // Same lazy-load rule as OperationType: a lookup happens only for a non-null ID
                // with no cached object.
                if (_qualification == null && !_qualificationID.IsNull)
                    _qualification =
                        (Qualification) EntityDomain.GetEntity(typeof (Qualification), _qualificationID);

                return _qualification;
            }
            set
            {
                if (_qualification == value)
                    return;

#pragma warning disable 612,618
                // Same clone-aware short-circuit as OperationType: a matching non-null ID with no
                // cached object counts as no change unless this is a clone.
                if (!IsClone &&
#pragma warning restore 612,618
                    (_qualification == value ||
                     (_qualification == null && value != null && _qualificationID == value.ID && !value.ID.IsNull)))
                    return;


                _qualification = value;

                if (_qualification != null) _qualificationID = _qualification.ID;
                else _qualificationID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("Qualification"));
            }
        }

        [EntityExclude]
        public EntityID QualificationID
        {
            get
            {
                if (_qualification != null) _qualificationID = _qualification.ID;

                return _qualificationID;
            }
            set
            {
                if (_qualificationID == value)
                    return;

                // Clearing the cached Qualification forces the next read to load the entity for
                // the new ID. The event uses the name "Qualification".
                _qualificationID = value;
                _qualification = null;

                OnPropertyChanged(new PropertyChangedEventArgs("Qualification"));
            }
        }

        #endregion

        #region QualificationLevel

        /// <summary>
        /// Deprecated
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [Obsolete]
        public byte QualificationLevel
        {
            // Always reads 0, and assigned values are discarded, so nothing is stored for this
            // property.
            get { return 0; }
            // ReSharper disable once ValueParameterNotUsed
            set { }
        }

        #endregion

        #region Recomendations
        private string _recomendations;
        [EntityPropertyVisibility(
            EntityPropertyVisibilityStyle.ListValue |
            EntityPropertyVisibilityStyle.InputForm |
            EntityPropertyVisibilityStyle.EditForm)]
        public string Recomendations
        {
            get { return _recomendations; }
            set
            {
                if (_recomendations == value)
                    return;

                _recomendations = value;

                OnPropertyChanged(new PropertyChangedEventArgs("Recomendations"));
            }
        }

        #endregion
        #region Estimation
        private Int32 _estimation;
        [EntityPropertyVisibility(
            EntityPropertyVisibilityStyle.ListValue |
            EntityPropertyVisibilityStyle.InputForm |
            EntityPropertyVisibilityStyle.EditForm)]
        public int Estimation
        {
            get { return _estimation; }
            set
            {
                if (_estimation == value)
                    return;

                _estimation = value;

                OnPropertyChanged(new PropertyChangedEventArgs("Estimation"));
            }
        }

        #endregion
        #region EstimationCost
        /// <summary>
        /// The property is a double, while its storage is declared as decimal(24,2).
        /// </summary>
        private Double _estimationCost;
        [EntityPropertyVisibility(
            EntityPropertyVisibilityStyle.ListValue |
            EntityPropertyVisibilityStyle.InputForm |
            EntityPropertyVisibilityStyle.EditForm)]
        [EntityDispositionType("decimal(24,2)")]
        public double EstimationCost
        {
            get { return _estimationCost; }
            set
            {
                if (_estimationCost == value)
                    return;

                _estimationCost = value;

                OnPropertyChanged(new PropertyChangedEventArgs("EstimationCost"));
            }
        }
        #endregion

        #region Materials

        private AbstractMaterialUsageCollection _materials;


        [MapCollection]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [EntityDispositionSkip]
        public AbstractMaterialUsageCollection Materials
        {
            get
            {
                // The collection is created once and cached; later reads return the same instance.
                if (_materials == null)
                {
                    // An entity with a null ID or a clone gets an empty collection instead of a
                    // database query, so no rows are fetched for it.
                    if (ID.IsNull || IsClone)
                        _materials = (AbstractMaterialUsageCollection) new AbstractMaterialUsageCollection();
                    else
                    {
                        // Filters AbstractMaterialUsage rows whose Operation property equals this
                        // entity.
                        Condition c = new Condition(
                            Expression.Equal(
                                Expression.Property("Operation"),
                                Expression.Constant(this)
                                )
                            );

                        _materials = (AbstractMaterialUsageCollection) EntityDomain.List(typeof (AbstractMaterialUsage), "Condition", c);
                    }

                    // Enables tracking on every element and binds the collection's "Operation"
                    // relation to this entity. Both steps run whether the list was queried or
                    // created empty.
                    _materials.TrackingAll = true;
                    _materials.SetRelation(typeof (AbstractMaterialUsage), "Operation", this);
                }

                return _materials;
            }
        }

        #endregion


    }
}
