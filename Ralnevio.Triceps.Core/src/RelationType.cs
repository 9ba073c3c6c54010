/*
 * Holds one relation kind as a name, a free-text comment and an active flag. Each setter returns
 * early on an equal value, otherwise stores it and raises PropertyChanged with the property's own
 * name, so listeners see only real changes. The attributes set storage limits, defaults and where
 * each property shows up.
 */
using Ralnevio.Jacar.Entity;
using System.ComponentModel;
using Ralnevio.Jacar.Data;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Administrative entity naming a kind of relation; soft-deleted and replicated like the other
    /// dictionary entities.
    /// </summary>
    [
    EntityDescription("Административные"),
    EntityCollection(typeof(RelationTypeCollection)),
    EntityReplication(35),
    EntityDefaultProperty("Name"),
    EntityJournal,
    EntityDispositionSoftDelete,
    EntityNonParameter
    ]
    public class RelationType : EntityAuditedBase
    {
        #region Fields
        /// <summary>
        /// Has no initializer, so it stays null until set, unlike _name, which starts as an empty
        /// string.
        /// </summary>
        private string _comment;
        private string _name = "";
        /// <summary>
        /// New relation types start inactive, matching the column default of 0.
        /// </summary>
        private bool _isActive = false;
        #endregion

        #region Constructors
        /// <summary>
        /// Parameterless constructor with no domain, reachable only from derived types.
        /// </summary>
        protected RelationType() { }

        /// <summary>
        /// The usual way to create an instance; the domain goes to EntityAuditedBase.
        /// </summary>
        public RelationType(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Stored with up to 300 characters and marked as a journal default; the class attribute
        /// also names it as the default property.
        /// </summary>
        [
        EntityDispositionLength(300),
        EntityPropertyDefault(EntityPropertyDefaultStyle.Journal),
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Journal | EntityPropertyVisibilityStyle.Editor)
        ]
        public string Name
        {
            get { return _name; }
            set
            {
                // String == compares by value, so assigning equal text raises no event.
                if (_name == value) return;
                _name = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }

        /// <summary>
        /// Allows longer text than Name, up to 4000 characters.
        /// </summary>
        [
        EntityDispositionLength(4000),
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Journal | EntityPropertyVisibilityStyle.Editor)
        ]
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment == value) return;
                _comment = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
            }
        }

        /// <summary>
        /// Also marked as a journal default, so it is set up like Name in the journal.
        /// </summary>
        [
        EntityDispositionDefault("0"),
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Journal | EntityPropertyVisibilityStyle.Editor),
        EntityPropertyDefault(EntityPropertyDefaultStyle.Journal)
        ]
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive == value) return;
                _isActive = value;
                // The event text must match the property name exactly, or bindings to IsActive
                // will not refresh.
                this.OnPropertyChanged(new PropertyChangedEventArgs("IsActive"));
            }
        }

        #endregion
    }
}
