/*
 * Defines a dictionary entity for a qualification with an internal and an external hourly rate.
 * Each rate is kept rounded to two decimals to match its decimal(24,2) column. A read-only
 * Description built from the external rate and the name also serves as ToString.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Documents;
using Ralnevio.Jacar.Data;
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    [
    EntityDescription("СТО"),
    EntityReplication(50),
    EntityCollection(typeof(QualificationCollection)),
    EntityDefaultProperty("Description"),
    EntityJournal,
    EntityDictionary("Квалификация"),
    EntityDispositionSoftDelete
    ]
    public class Qualification : AbstractDictionaryValue
    {
        #region Constructors

        public Qualification(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }
        #endregion

        #region Fields

        private double _internalRatePerHour;
        private double _externalRatePerHour;

        #endregion

        #region Properties

        [
        EntityDispositionType("decimal(24,2)"),
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Journal | EntityPropertyVisibilityStyle.Editor)
        ]
        public double InternalRatePerHour
        {
            get { return _internalRatePerHour; }
            set
            {
                // Compares against the rounded input, so a value that rounds to the stored one
                // changes nothing. With 10.13 stored, setting 10.126 stores nothing new and raises
                // no event.
                if (_internalRatePerHour == Math.Round(value, 2)) return;
                _internalRatePerHour = Math.Round(value, 2);
                OnPropertyChanged(new PropertyChangedEventArgs("InternalRatePerHour"));
            }
        }

        [
        EntityDispositionType("decimal(24,2)"),
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Journal | EntityPropertyVisibilityStyle.Editor)
        ]
        public double ExternalRatePerHour
        {
            get { return _externalRatePerHour; }
            set
            {
                // Same rounding and no-op rule as InternalRatePerHour.
                if (_externalRatePerHour == Math.Round(value, 2)) return;
                _externalRatePerHour = Math.Round(value, 2);
                OnPropertyChanged(new PropertyChangedEventArgs("ExternalRatePerHour"));
            }
        }

        [
        MapIgnore,
        EntityDispositionSkip,
        EntityPropertyReplication(ReplicationDirection.None),
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Journal | EntityPropertyVisibilityStyle.Editor)
        ]
        public string Description
        {
            get
            {
                // Formats the external rate as currency in the current culture, followed by the
                // name. With a rate of 25.5 and the name Senior under en-US this gives $25.50 -
                // Senior. The value is computed, not stored or replicated.
                return string.Format("{0:c} - {1}", ExternalRatePerHour, Name);
            }
        }

        #endregion
        
        #region Methods

        public override string ToString()
        {
            return Description;
        }
        #endregion
    }
}
