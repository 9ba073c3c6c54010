/*
 * Keeps a post that belongs to a station, with a name, a default flag and two optional Mechanic
 * references, one as mechanic and one as examiner. Each reference is stored as a lazily loaded
 * object plus an EntityID. Both the object setter and the ID setter keep the two in step, and both
 * raise the reference property's own name on a change. A nested hidden subtype stands in for a
 * post that is not available and carries only an ID and a fixed placeholder name.
 */
using System.ComponentModel;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// This class represents a main entity.
	/// </summary>
    [EntityCollection(typeof(PostCollection))]
    [EntityDefaultProperty("Name")]
    [EntityReplication(56)]
    [EntityHiddenType(typeof(PostND))]
    [EntityDispositionSoftDelete()]
    public class Post : EntitySecureBase
    {
        /// <summary>
        /// Built from an ID alone; it gets the placeholder name, and every other value keeps its
        /// default.
        /// </summary>
        internal class PostND : Post, IHiddenEntity
        {
            public PostND(IEntityDomain entityDomain, EntityID id)
                : base(entityDomain)
            {
                this.ID = id;
                // Goes through the Name setter, so PropertyChanged for Name fires while the object
                // is still being constructed.
                this.Name = " << Значение не доступно >> ";
            }
        }
        #region Constructors

        public Post(IEntityDomain entityDomain) :
			 base(entityDomain)
		{}
	
		#endregion

        #region Properties

        /// <summary>
        /// The ID is the lasting value; the object is a cache filled on the first read.
        /// </summary>
        private Station _station;
        private EntityID _stationID = EntityID.Null;

        /// <summary>
        /// Gets or sets the station to which the post belongs to 
        /// </summary>
        [EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.None)]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        [EntityDispositionNull(false)]
        public Station Station
        {
            get
            {
                // Loads the station on the first read when only its ID is known; with a null ID it
                // stays null.
                if (_station == null && !_stationID.IsNull)
                    _station = (Station)EntityDomain.GetEntity(typeof(Station), _stationID);
                return _station;
            }
            set
            {
                // This is a plain reference test: assigning null while Station is unloaded but
                // StationID is set returns here and keeps the ID. To clear such a station, set
                // StationID to EntityID.Null instead.
                if (_station == value)
                    return;
                // For a non-clone, assigning an object whose non-null ID equals the stored ID
                // while nothing is loaded counts as no change, so it is neither cached nor
                // announced.
                if (!IsClone && (_station == value || (_station == null && value != null && _stationID == value.ID && !value.ID.IsNull)))
                    return;
                // Object and ID change together; null maps to EntityID.Null.
                _station = value;
                if (_station != null)
                    _stationID = _station.ID;
                else
                    _stationID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Station"));
            }
        }
        /// <summary>
        /// Gets or sets the station ID of this post
        /// </summary>
        [EntityExclude()]
        public EntityID StationID
        {
            get
            {
                // Takes the ID from the loaded station when there is one.
                if (_station != null) _stationID = _station.ID;
                return _stationID;
            }
            set
            {
                if (_stationID == value)
                    return;
                // Setting the ID discards the cached station, so the next read of Station loads
                // the one with the new ID.
                _stationID = value;
                _station = null;
                // Announced under Station, so anything bound to Station also sees changes made
                // through the ID.
                OnPropertyChanged(new PropertyChangedEventArgs("Station"));
            }
        }

        /// <summary>
        /// Gets or sets the name of the post
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }
        private string _name;

        #region Default
        /// <summary>
        /// Gets or sets the default of the post
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        public bool Default
        {
            get
            {
                return _default;
            }
            set
            {
                if (_default == value)
                    return;
                _default = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Default"));
            }
        }
        private bool _default;
        #endregion Default
        /// <summary>
        /// The post's mechanic follows the same cache-plus-ID pattern as Station, including the
        /// early return on null described there.
        /// </summary>
        private Mechanic _mechanic;
        private EntityID _mechanicID = EntityID.Null;
        /// <summary>
        /// Gets or sets the mechanic of the post
        /// </summary>
        [EntityDispositionNull(true)]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        public Mechanic Mechanic
        {
            get
            {
                if (_mechanic == null && !_mechanicID.IsNull)
                    _mechanic = (Mechanic)EntityDomain.GetEntity(typeof(Mechanic), _mechanicID);
                return _mechanic;
            }
            set
            {
                // Assigning null while only MechanicID is set returns here; clear it through
                // MechanicID.
                if (_mechanic == value)
                    return;
                // For a non-clone, an unloaded object with the stored non-null ID counts as no
                // change.
                if (!IsClone && (_mechanic == value || (_mechanic == null && value != null && _mechanicID == value.ID && !value.ID.IsNull)))
                    return;
                _mechanic = value;
                if (_mechanic != null)
                    _mechanicID = _mechanic.ID;
                else
                    _mechanicID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Mechanic"));
            }
        }
        /// <summary>
        /// Gets or sets the mechanic ID of this post
        /// </summary>
        [EntityExclude()]
        public EntityID MechanicID
        {
            get
            {
                if (_mechanic != null) _mechanicID = _mechanic.ID;
                return _mechanicID;
            }
            set
            {
                if (_mechanicID == value)
                    return;
                _mechanicID = value;
                // Drops the cached mechanic so the next read loads the one with the new ID.
                _mechanic = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Mechanic"));
            }
        }

        /// <summary>
        /// The examiner is a second Mechanic reference with its own cache and ID; nothing here
        /// keeps it apart from Mechanic, so both may name the same mechanic.
        /// </summary>
        private Mechanic _examiner;
        private EntityID _examinerID = EntityID.Null;

        /// <summary>
        /// Gets or sets the examiner of the post
        /// </summary>
        [EntityDispositionNull(true)]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        public Mechanic Examiner
        {
            get
            {
                if (_examiner == null && !_examinerID.IsNull)
                    _examiner = (Mechanic)EntityDomain.GetEntity(typeof(Mechanic), _examinerID);
                return _examiner;
            }
            set
            {
                // As with Mechanic, assigning null while only ExaminerID is set returns here;
                // clear it through ExaminerID.
                if (_examiner == value)
                    return;
                if (!IsClone && (_examiner == value || (_examiner == null && value != null && _examinerID == value.ID && !value.ID.IsNull)))
                    return;
                _examiner = value;
                if (_examiner != null)
                    _examinerID = _examiner.ID;
                else
                    _examinerID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Examiner"));
            }
        }
        /// <summary>
        /// Gets or sets the examiner ID of this post
        /// </summary>
        [EntityExclude()]
        public EntityID ExaminerID
        {
            get
            {
                if (_examiner != null) _examinerID = _examiner.ID;
                return _examinerID;
            }
            set
            {
                if (_examinerID == value)
                    return;
                _examinerID = value;
                // Drops the cached examiner; the change is announced under Examiner.
                _examiner = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Examiner"));
            }
        }

        #region Deleted
        /// <summary>
        /// Gets or sets the Deleted of the post
        /// </summary>
        [EntityDispositionSkipStore(true)]
        [EntityDispositionSkip(typeof(Post))]
        public bool Deleted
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
