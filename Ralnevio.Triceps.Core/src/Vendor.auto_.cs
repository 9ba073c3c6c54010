/*
 * Models a vendor as an audited entity with a name and an optional country, together with a typed
 * collection for it and a hidden placeholder subtype. The country is kept as a cached object plus
 * an ID, is fetched from EntityDomain on first read, and is dropped whenever the ID is set.
 * ToString shows the name, followed by the country name in parentheses when a country is present.
 * VendorCollection accepts only Vendor values through its OnValidate override.
 */
using System.Runtime.Serialization;
using Ralnevio.Jacar.Entity;
namespace Ralnevio.Triceps.Core.Entities {
    public class VendorCollection : EntityCollection {
        public VendorCollection(Ralnevio.Jacar.Entity.CollectionState state) : base(state) { }
        public VendorCollection() { }
        public void Insert(int index,Vendor value) { List.Insert(index, value); }
        public int Add(Vendor value) { return List.Add(value); }
        public void Remove(Vendor value) { List.Remove(value); }
        public Vendor this[int index] { get { return (Vendor)List[index]; } set { List[index] = value; } }
        public int IndexOf(Vendor value) { return List.IndexOf(value); }
        public bool Contains(Vendor value) { return List.Contains(value); }
        /// <summary>
        /// After the base checks, anything that is not a Vendor throws ArgumentException, and that
        /// includes null.
        /// </summary>
        protected override void OnValidate(object value) {
            base.OnValidate(value);
            if (!(value is Vendor)) throw new System.ArgumentException("value should be Vendor for this collection", "value");
        }
    }
    
    /// <summary>
    /// Registered as a data contract, with VendorCollection as its collection type, Name as its
    /// default property and VendorND as its hidden type.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    [Ralnevio.Jacar.Entity.EntityCollection(typeof(VendorCollection))]
    [Ralnevio.Jacar.Entity.EntityDefaultProperty("Name")]
    [Ralnevio.Jacar.Entity.EntityReplication(2)]
    [Ralnevio.Jacar.Entity.EntityHiddenType(typeof(Vendor.VendorND))]
    public class Vendor : EntityAuditedBase {
        private Country _vendorCountry;
        private Ralnevio.Jacar.Entity.EntityID _vendorCountryID=Ralnevio.Jacar.Entity.EntityID.Null;
        private string _name="";
        /// <summary>
        /// The parameterless constructor is protected, so outside code must pass an entity domain.
        /// </summary>
        protected Vendor() { }
        public Vendor(Ralnevio.Jacar.Entity.IEntityDomain entityDomain) : base(entityDomain) { }
        [Ralnevio.Jacar.Entity.EntityPropertyDefault(Ralnevio.Jacar.Entity.EntityPropertyDefaultStyle.Creation)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        [Ralnevio.Jacar.Entity.EntityDispositionLength(50)]
        [Ralnevio.Jacar.Entity.EntityDispositionIndex()]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        public string Name { get { return _name; } set { if (_name==value) return; _name=value; OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));} }
        [Ralnevio.Jacar.Entity.EntityDispositionNull(true)]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        public Country VendorCountry { get {
                // The getter fetches the country through GetEntity with the Country type, and a
                // null ID returns null without a domain call. The setter returns for the same
                // object. Its second check, which is skipped for clones, returns when nothing is
                // cached but the new country's non-null ID equals the stored ID. So on a clone
                // that assignment still caches the object and raises VendorCountry.
                if(_vendorCountry==null && !_vendorCountryID.IsNull)_vendorCountry=(Country)EntityDomain.GetEntity(typeof(Country),_vendorCountryID); return _vendorCountry;
            } set { if (_vendorCountry==value)return;if(!IsClone && (_vendorCountry==value || (_vendorCountry==null && value!=null && _vendorCountryID==value.ID && !value.ID.IsNull)))return;_vendorCountry=value;if(_vendorCountry!=null)_vendorCountryID=_vendorCountry.ID;else _vendorCountryID=Ralnevio.Jacar.Entity.EntityID.Null;OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VendorCountry")); } }
        /// <summary>
        /// The getter refreshes the ID from a cached country. The setter drops the cached country
        /// so that the next VendorCountry read fetches by the new ID, and it raises VendorCountry.
        /// </summary>
        [Ralnevio.Jacar.Entity.EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID VendorCountryID { get { if(_vendorCountry!=null)_vendorCountryID=_vendorCountry.ID;return _vendorCountryID; } set { if(_vendorCountryID==value)return;_vendorCountryID=value;_vendorCountry=null;OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VendorCountry")); } }
        public override string ToString() {
            // Reading VendorCountry here may trigger a domain fetch. With Name "Delta" and a
            // country named "Chile" the result is "Delta (Chile)"; with no country it is just the
            // name.
            if(VendorCountry == null) return Name;
            return string.Format("{0} ({1})", Name, VendorCountry.Name);
        }
        /// <summary>
        /// A placeholder vendor that carries only an ID and a fixed placeholder name and implements
        /// IHiddenEntity. It is the type named by the EntityHiddenType attribute on Vendor.
        /// </summary>
        internal class VendorND : Vendor, Ralnevio.Jacar.Entity.IHiddenEntity {
            public VendorND(Ralnevio.Jacar.Entity.IEntityDomain entityDomain,Ralnevio.Jacar.Entity.EntityID id) : base(entityDomain) {
                // ID is assigned directly, while Name goes through its property setter and so
                // raises PropertyChanged.
                ID=id; Name = " << Значение недоступно >> ";
            }
        }
    }
}
