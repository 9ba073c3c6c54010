/*
 * Measure is a unit-of-measure entity holding three name strings, a short name, a CodeOkei code
 * and a default flag. Each setter compares the new value with the stored one and raises
 * PropertyChanged only on a real change, so rebinding the same value is silent. ToString joins
 * Name and ShortName for display. The nested MeasureND subclass, registered through
 * EntityHiddenType, stands in for a unit that can't be read.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using System.Runtime.Serialization;

namespace Ralnevio.Triceps.Core.Entities {
    [EntityCollection(typeof(MeasureCollection))]
    [EntityDescription("Административные")]
    [EntityDefaultProperty("Name")]
    [DataContract]
    [EntityReplication(1)]
    [EntityHiddenType(typeof(Measure.MeasureND))]
    public class Measure : EntityAuditedBase {

        /// <summary>
        /// Every string starts empty rather than null, so ToString and comparisons work on a new
        /// unit.
        /// </summary>
        private string _name = "";
        private string _name2 = "";
        private string _name5 = "";
        private string _shortname = "";
        private string _codeOkei = "";
        private bool _isDefault = false;

        /// <summary>
        /// Only the domain is passed on; all property values come from the field initializers.
        /// </summary>
        public Measure(IEntityDomain entityDomain)
            : base(entityDomain) {
        }


        /// <summary>
        /// Name is the only indexed text column, is limited to 50 characters and is the entity's
        /// default property. It has no DataMember attribute, so data-contract serialization of this
        /// class omits it.
        /// </summary>
        [EntityPropertyDefault(EntityPropertyDefaultStyle.WhenNull)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
        [EntityDispositionLength(50)]
        [EntityDispositionIndex]
        public string Name {
            get { return _name; }
            set {
                // String equality compares text, so assigning equal text raises no event.
                // Assigning null to a field holding "" counts as a change and stores null;
                // ToString then formats that null as empty text.
                if (_name == value)
                    return;
                _name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }

        [EntityPropertyDefault(EntityPropertyDefaultStyle.WhenNull)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
        [EntityDispositionLength(50)]
        public string Name2 {
            get { return _name2; }
            set {
                if (_name2 == value)
                    return;
                _name2 = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name2"));
            }
        }

        [EntityPropertyDefault(EntityPropertyDefaultStyle.WhenNull)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
        [EntityDispositionLength(50)]
        public string Name5 {
            get { return _name5; }
            set {
                if (_name5 == value)
                    return;
                _name5 = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name5"));
            }
        }

        /// <summary>
        /// ShortName and CodeOkei are the only members in this class marked DataMember, so they are
        /// the only ones here that data-contract serialization writes. Both are limited to 10
        /// characters.
        /// </summary>
        [EntityPropertyDefault(EntityPropertyDefaultStyle.WhenNull)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
        [EntityDispositionLength(10)]
        [DataMember]
        public string ShortName {
            get { return _shortname; }
            set {
                if (_shortname == value)
                    return;
                _shortname = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ShortName"));
            }
        }

        [EntityPropertyDefault(EntityPropertyDefaultStyle.WhenNull)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
        [EntityDispositionLength(10)]
        [DataMember]
        public string CodeOkei
        {
            get { return _codeOkei; }
            set
            {
                if (_codeOkei == value)
                    return;
                _codeOkei = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CodeOkei"));
            }
        }

        /// <summary>
        /// The bool is stored as a tinyint column that defaults to 0 and is indexed.
        /// </summary>
        [EntityPropertyDefault(EntityPropertyDefaultStyle.WhenNull)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.DefaultCollection)]
        [EntityDispositionIndex]
        [EntityDispositionDefault("0")]
        [EntityDispositionType("tinyint")]
        public bool IsDefault {
            get { return _isDefault; }
            set {
                if (_isDefault == value)
                    return;
                _isDefault = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsDefault"));
            }
        }

        public override string ToString() {
            // For example "Kilogram (kg)"; an empty short name gives "Kilogram ()".
            return string.Format("{0} ({1})", Name, ShortName);
        }

        /// <summary>
        /// Placeholder built for an ID whose unit can't be read; it keeps that ID so references
        /// stay intact, and its name marks the value as unavailable.
        /// </summary>
        internal class MeasureND : Measure, IHiddenEntity {
            public MeasureND(IEntityDomain entityDomain, EntityID id) : base(entityDomain) {
                // ID is assigned before Name. The Name setter therefore raises PropertyChanged
                // while the constructor is still running, with the placeholder's ID already in
                // place.
                ID = id;
                Name = " << Значение недоступно >> ";
            }
        }
    }
}
