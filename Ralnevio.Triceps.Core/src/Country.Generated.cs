/*
 * Defines a dictionary entry that adds an integer Code to the inherited Name and shows its Name as
 * its string form. It also nests a hidden subclass that is built from an ID alone and given a
 * fixed placeholder Name. Code's setter raises PropertyChanged only when the value really changes.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Jacar;
using Ralnevio.Utils;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


namespace Ralnevio.Triceps.Core.Entities {
    [EntityCollection(typeof(CountryCollection))]
    [EntityHiddenType(typeof(Country.CountryND))]
    [EntityDefaultProperty("Name")]
    [EntityReplication(-1)]
    [EntityDescription("Административные")]
    [EntityDictionary("Страна")]
    public class Country : AbstractDictionaryValue {
        
        /// <summary>
        /// Backing value for Code; zero until set, matching the default of zero declared on the
        /// property.
        /// </summary>
        private int _code;

        /* Used for serialization */
        protected Country() {
        }
        
        
        public Country(IEntityDomain entityDomain) : 
                base(entityDomain) {
        }
        

        [EntityDispositionDefault("0")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.DefaultBrowsable)]
        public int Code {
            get {
                return this._code;
            }
            set {
                if ((this._code == value))
                    return;
                this._code = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Code"));
            }
        }

        public override string ToString() {
            return this.Name;
        }
        
        /// <summary>
        /// Hidden variant registered through EntityHiddenType: it sets the given ID directly plus a
        /// fixed Name, so ToString shows that placeholder.
        /// </summary>
        internal class CountryND : Country, IHiddenEntity {
            public CountryND(IEntityDomain entityDomain, Ralnevio.Jacar.Entity.EntityID id) : 
                    base(entityDomain) {
                this.ID = id;
                this.Name = " << Значение не доступно >> ";
            }
        }
    }
}
