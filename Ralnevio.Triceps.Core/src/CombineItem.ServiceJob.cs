/*
 * Defines an entity that points at a service job by ID and exposes two flags, IsRecommended and
 * the obsolete IsSimilar, plus two task collections. Both collections are loaded lazily from
 * EntityDomain as TaskForTechnology collections keyed by ServiceJobID and are cached on first
 * read. ServiceJobID must therefore be set before either collection is read.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Documents;
using Ralnevio.Jacar.Data;
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    public class CombineItem : EntityBase
    {
        #region Constructors
        public CombineItem(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

        #endregion

        #region Properties
        [EntityDispositionNull(false)]
        public EntityID ServiceJobID
        {
            get { return _serviceJobID; }
            // Plain assignment with no change notification. It does not drop RecommendJob or
            // SimilarJob collections that are already loaded.
            set { _serviceJobID = value; }

        }
        
        [
        MapIgnore,
        EntityDispositionNull(false),
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editor)
        ]
        public EntityCollection RecommendJob
        {
            get
            {
                // The first read queries the domain with the current ServiceJobID. Later reads
                // return the cached collection even if ServiceJobID has changed.
                if (_recommendJob == null)
                    _recommendJob = EntityDomain.GetEntityCollection(typeof(TaskForTechnology), ServiceJobID);
                return _recommendJob;
            }
        }

        [
        EntityDispositionNull(false),
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editor),
        EntityJournalHeader("Тр")
        ]
        public bool IsRecommended
        {
            get { return _isRecommended; }
            set
            {
                if (_isRecommended == value) return;
                _isRecommended = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("IsRecommended"));
            }
        }

        [
        EntityDispositionNull(false),
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editor),
        EntityJournalHeader("Н"),
        EntityDispositionType("tinyint"),
        Obsolete
        ]
        public bool IsSimilar
        {
            get { return _isSimilar; }
            set
            {
                if (_isSimilar == value) return;
                _isSimilar = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("IsSimilar"));
            }
        }

        [
        MapIgnore,
        EntityDispositionNull(true),
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editor)
        ]
        public EntityCollection SimilarJob
        {
            get
            {
                // Uses the same query as RecommendJob, type TaskForTechnology keyed by
                // ServiceJobID, but caches the result in its own field.
                if (_similarJob == null)
                    _similarJob = EntityDomain.GetEntityCollection(typeof(TaskForTechnology), ServiceJobID);
                return _similarJob;
            }
        }
        #endregion

        #region Fields
        private EntityID _serviceJobID;
        private bool _isRecommended;
        private bool _isSimilar;

        private EntityCollection _recommendJob;
        private EntityCollection _similarJob;
        #endregion
    }
}
