/*
 * Keeps a mechanic dictionary entry with a mechanic type and two child collections: its
 * qualifications and its station links. Each collection is loaded on its first read by listing the
 * child entities whose Mechanic property equals this object. A mechanic without an ID, or a clone,
 * gets an empty collection instead of a query. Both collections get TrackingAll and a relation
 * back to this mechanic before they are returned. Reload drops the cached station list so the next
 * read queries again.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// This class represents a dictionary entity.
    /// </summary>
    [EntityCollection(typeof(MechanicCollection))]
    [EntityDefaultProperty("Name")]
    [EntityDispositionSoftDelete()]
    [EntityDictionary("Мастер")]
    [EntityDescription("СТО")]
    [EntityJournal()]
    [EntityReplication(55)]

    public class Mechanic : AbstractAgentDictionaryValue
    {
        #region Constructors

        public Mechanic(IEntityDomain entityDomain) :
            base(entityDomain)
        { }

        #endregion

        #region Qualifications
        [MapIgnore]
        [MapCollection()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [EntityDispositionSkip()]
        public MechanicQualificationCollection Qualifications
        {
            get
            {
                // The load runs once; after that the same collection object is returned until
                // Reload or another path replaces the field.
                if (_qualifications == null)
                {
                    // No query is made for a mechanic that has no ID yet or for a clone; it starts
                    // with an empty collection.
                    if (ID.IsNull || IsClone)
                        _qualifications = new MechanicQualificationCollection();
                    else
                    {
                        // Lists MechanicQualification entities whose Mechanic property equals this
                        // mechanic.
                        Condition condition = new Condition(Expression.Equal(Expression.Property("Mechanic"), Expression.Constant(this)));
                        _qualifications = (MechanicQualificationCollection)EntityDomain.List(typeof(MechanicQualification), "Condition", condition);
                    }
                    // Applied to both the empty and the loaded collection: tracking is switched
                    // on, and the relation names the item type, its Mechanic property and this
                    // mechanic.
                    _qualifications.TrackingAll = true;
                    _qualifications.SetRelation(typeof(MechanicQualification), "Mechanic", this);
                }
                return _qualifications;
            }
        }
        private MechanicQualificationCollection _qualifications = null;

        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [EntityDispositionSkip()]
        [EntityPropertyReplication(ReplicationDirection.None)]
        public bool QualificationsLoaded
        {
            get
            {
                // True only once Qualifications has been read; reading this flag does not start
                // the load.
                return !(_qualifications == null);
            }
        }
        #endregion
        #region MechanicType

        /// <summary>
        /// Gets or sets the type of the mechanic.
        /// </summary>
        /// <value>The type of the mechanic.</value>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        public MechanicType MechanicType
        {
            get
            {
                return _mechanicType;
            }
            set
            {
                if (_mechanicType == value)
                    return;
                _mechanicType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("MechanicType"));
            }
        }
        /// <summary>
        /// A new mechanic starts as NotDefined.
        /// </summary>
        private MechanicType _mechanicType = MechanicType.NotDefined;
        #endregion

        #region StationMechanicCollection
        [MapIgnore]
        [MapCollection()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [EntityDispositionSkip()]
        public StationMechanicCollection Stations
        {
            get
            {
                if (_stations == null)
                {
                    // Same rules as for Qualifications: no query without an ID or for a clone.
                    if (ID.IsNull || IsClone)
                        _stations = new StationMechanicCollection();
                    else
                    {
                        // Lists StationMechanic entities whose Mechanic property equals this
                        // mechanic.
                        Condition condition = new Condition(Expression.Equal(Expression.Property("Mechanic"), Expression.Constant(this)));
                        _stations = (StationMechanicCollection)EntityDomain.List(typeof(StationMechanic), "Condition", condition);
                    }
                    _stations.TrackingAll = true;
                    _stations.SetRelation(typeof(StationMechanic), "Mechanic", this);
                }
                return _stations;
            }
        }
        private StationMechanicCollection _stations = null;
        #endregion

        #region Reload
        /// <summary>
        /// This method realizes the default reload behaviour and resets the loaded StationMechanicCollection
        /// </summary>
        /// <param name="onlyChilds">True - to reload the object and all nested collections, False - to reload the object only</param>
        public override void Reload(bool onlyChilds)
        {
            // The base reload runs first. Then the cached station list is dropped so that the next
            // read of Stations queries again; _qualifications is left as it is.
            base.Reload(onlyChilds);
            if (_stations != null)
            {
                _stations = null;
                // The event is raised only when a station list had been loaded, and it is raised
                // under the name Mechanic.
                OnPropertyChanged(new PropertyChangedEventArgs("Mechanic"));
            }
        }
        #endregion


    }
}
