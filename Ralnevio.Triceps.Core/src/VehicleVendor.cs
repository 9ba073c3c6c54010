//@generated
//To modify edit the xmlschema file: 4_Assemblies/Core/SemanticSchema.xmlschema
namespace Ralnevio.Triceps.Core.Entities
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	
using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;

using Ralnevio.Jacar.Expressions;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;

/// <summary>
///This is the TypeDesc of the Class VehicleVendor
/// </summary>
[System.Runtime.Serialization.DataContract]
[EntityReplication(0)]
[EntityCollection(typeof(VehicleVendorCollection))]
[EntityDefaultProperty("Name")]
public class VehicleVendor : EntityAuditedBase {
		protected VehicleVendor() {}
		public VehicleVendor(IEntityDomain entityDomain) : base(entityDomain){}
		
		/// <summary>
		///PropDesc of Property Name
		/// </summary>
		string _name = "";
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.Label | EntityPropertyVisibilityStyle.InDisposition | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.Search | EntityPropertyVisibilityStyle.CollectionRow)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Filter)][System.Runtime.Serialization.DataMember]
		[EntityDispositionIndexAttribute]
		[EntityDispositionLength(50)]
			public string Name
			{
			get	{
				return _name;
			}
			set	{
					if (_name==value)
						return;
					_name=value;
					OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		/// <summary>
		///PropDesc of Property Country
		/// </summary>
		string _country = "";
		[EntityDispositionLength(50)]
		[System.Obsolete]
			public string Country
			{
			get	{
				return _country;
			}
			set	{
					if (_country==value)
						return;
					_country=value;
					OnPropertyChanged(new PropertyChangedEventArgs("Country"));
				}
			}
		/// <summary>
		///Param desc of AssociationEnd VendorCountry
		/// </summary>
		Country _vendorCountry;
		EntityID _vendorCountryID = EntityID.Null;
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.Label | EntityPropertyVisibilityStyle.InDisposition | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.Search | EntityPropertyVisibilityStyle.CollectionRow)]
		[EntityDispositionNull(true)]
		[MapIgnore()]
		public Country VendorCountry
		{
			get 
			{
				if (_vendorCountry == null && !_vendorCountryID.IsNull)
					_vendorCountry = (Country) EntityDomain.GetEntity(typeof(Country), _vendorCountryID);
				return _vendorCountry;
			}
			set 
			{
				if (_vendorCountry == value)
					return;
				if (IsClone == false && (_vendorCountry == value || (_vendorCountry == null && value != null && _vendorCountryID == value.ID && !value.ID.IsNull))){return;} // avoid reenter
				_vendorCountry = value;
				if (_vendorCountry != null)
					_vendorCountryID = _vendorCountry.ID;
				else
					_vendorCountryID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("VendorCountry"));
			}
		}
		/// <summary>
		///PropDesc of the AssociationEnd's FK VendorCountryID
		/// </summary>
		[EntityExclude()]
		public EntityID VendorCountryID
		{
			get
			{
				if (_vendorCountry != null)
					_vendorCountryID = _vendorCountry.ID;
				return _vendorCountryID; 
			}
			set 
			{
				if (_vendorCountryID == value)
					return;
				_vendorCountryID = value;
				_vendorCountry = null;
				OnPropertyChanged(new PropertyChangedEventArgs("VendorCountry"));
			}
		}
		/// <summary>
		///Param desc of the collection Models
		/// </summary>
		VehicleModelCollection _models;
		[MapCollection()]
[EntityPropertyReplication(ReplicationDirection.Inbound)]
		[MapIgnore()][EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.None)]
		[EntityDispositionSkip()]
		public VehicleModelCollection Models
		{
			get 
			{
				if (_models == null)
				{
					if (ID.IsNull || IsClone)
						_models = new VehicleModelCollection();
					else
					{
						Condition condition = new Condition(Expression.Equal(Expression.Property("VehicleVendor"), Expression.Constant(this)));
						_models = (VehicleModelCollection) ((EntityDomainBase) EntityDomain).List(typeof(VehicleModel), "Condition", condition);
					}
					_models.TrackingAll = true;
					_models.SetRelation(typeof(VehicleModel), "VehicleVendor", this);
				}
				return _models; 
			}
		}
				
		public override string ToString()
		{
			return Name;
		}
		public override void Reload(bool onlyChilds)
		{
			base.Reload(onlyChilds);
			if (_models != null)
			{
				_models = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Models"));
			}
		}
	}
}
