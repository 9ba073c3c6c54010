/*
 * Holds one demanded product line: a product, a site, a date, a supply price and a quantity kept
 * in two units. Quantity is in the product's default measure and MeasureQuantity is in the chosen
 * Measure. Each of those two setters writes the other's backing field through
 * CurrentTransitionRate, so neither setter calls the other and no loop forms. Product, Measure and
 * Site each pair a cached object with an ID: the object is loaded from EntityDomain on first read
 * and cleared when only the ID is set. Conversions are skipped while IsInitializing, so loaded
 * values stay as stored.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityDefaultProperty("Product"),EntityReplication(11),EntityNonParameter,
	EntitySkipRefresh,EntityCollection(typeof(SaleDemandItemCollection))]
	public class SaleDemandItem : EntityAuditedBase, IFQuantitiedProductItem
	{
		public SaleDemandItem(IEntityDomain entityDomain) : base(entityDomain) {}

		#region Properties

		#region Quantity
		protected double _quantity;
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Visible),EntityDispositionType("decimal(24,5)"),EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public double Quantity
		{
			set
			{
				// Values are rounded to five decimals before the compare, so a change below that
				// precision neither updates nor notifies.
				if(_quantity==System.Math.Round(value,5)) return;
				_quantity=System.Math.Round(value,5);
				if( ! IsInitializing)
				{
					// With a rate of 12 and a value of 2.5, MeasureQuantity becomes 30. The
					// unrounded value is multiplied here, not the rounded field.
					_measureQuantity=System.Math.Round(value*CurrentTransitionRate(),5);
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MeasureQuantity"));
				}
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Quantity"));
			}
			get
			{
				return _quantity;
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Grid),EntityPropertyReplication(ReplicationDirection.None),EntityDispositionSkip,MapIgnore]
		public int QuantityValue
		{
			set
			{
				// Convert.ToInt32 rounds halves to even, so 2.5 reads as 2 and 3.5 as 4. Setting 3
				// while Quantity is 2.6 returns early, because 2.6 already reads as 3.
				if(QuantityValue==value) return;
				Quantity=Convert.ToDouble(value);
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("QuantityValue"));
			}

			get
			{
				return (int)System.Convert.ToInt32(this.Quantity);
			}
		}
		#endregion

		#region FQuantity
		private bool _fQuantity;
		[EntityDispositionDefault("0"),EntityDispositionType("tinyint")]
		public bool FQuantity
		{
			set
			{
				if(_fQuantity==value) return;
				_fQuantity=value;
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FQuantity"));
			}
			get
			{
				return _fQuantity;
			}
		}
		#endregion

		#region MeasureID
		protected EntityID _measureID;
		[EntityExclude,EntityDispositionNull]
		public EntityID MeasureID
		{
			set
			{
				if(_measureID==value) return;
				_measureID=value;
				_measure=null;
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Measure"));
			}
			get
			{
				// Refreshes the stored ID from the loaded Measure, so the ID follows that object's
				// current ID.
				if(_measure!=null) _measureID=_measure.ID;
				return _measureID;
			}
		}
		#endregion


		#region Measure
		protected Measure _measure;
		[MapIgnore,EntityDispositionNull,EntityPropertyDefault(EntityPropertyDefaultStyle.Visible),EntityPropertyVisibility(EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Grid)]
		public Measure Measure
		{
			set
			{
				// When nothing is cached and the new value carries the already stored non-null ID,
				// the setter returns without caching the value or notifying. The getter then
				// fetches that measure by ID later.
				if(ReferenceEquals(_measure,value)||(_measure==null&&value!=null&&_measureID==value.ID&&!value.ID.IsNull)) return;
				_measure=value;
				if(_measure!=null) _measureID=_measure.ID;
				else _measureID=EntityID.Null;;
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Measure"));
			}
			get
			{
				// Loads once per cached reference; a null ID leaves the result null.
				if(_measure==null&&(!_measureID.IsNull)) _measure=this.EntityDomain.GetMeasure(_measureID);
				return _measure;
			}
		}
		#endregion

		#region MeasureQuantity
		protected double _measureQuantity;
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Visible),EntityDispositionType("decimal(24,5)"),EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public double MeasureQuantity
		{
			set
			{
				// Uses zero decimals unless the product is Fractal, including when there is no
				// product. For example, 2.7 is stored as 3 for a whole-unit product.
				int decimals=this.Product==null?0:(this.Product.Fractal)?5:0;
				if (_measureQuantity==System.Math.Round(value,decimals)) return;

				if (!IsInitializing)
				{
					// Divides the rounded value by the rate: 30 at a rate of 12 gives Quantity
					// 2.5. The Quantity setter is bypassed, so MeasureQuantity is not recomputed
					// from it.
					_quantity=System.Math.Round(System.Math.Round(value,decimals)/CurrentTransitionRate(),5);
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Quantity"));
				}
				_measureQuantity=System.Math.Round(value,decimals);
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MeasureQuantity"));
			}
			get
			{
				return _measureQuantity;
			}
		}

		/// <summary>
		/// Returns 1 when there is no product, when the measure is the product's default, or
		/// when no ProductMeasure matches; when several match, the last one wins.
		/// </summary>
		public double CurrentTransitionRate()
		{
			double Rate=1;
			if(Product!=null)
			{
				// Product is read through its getter first, so _product is loaded before the field
				// is used. Measures are matched by reference, not by ID.
				if( ! ReferenceEquals(this.Measure,_product.DefaultMeasure))
				{
					foreach(ProductMeasure productMeasure in _product.ProductMeasures)
						if(ReferenceEquals(productMeasure.Measure,this.Measure)) Rate=productMeasure.Rate;
				}
			}
			return Rate;
		}
		#endregion

		#region ProductID
		protected EntityID _productID=EntityID.Null;
		[EntityExclude]
		public EntityID ProductID
		{
			set
			{
				if(_productID==value) return;
				_productID=value;
				_product=null;
				// Clearing the cached product makes the next Product read load the entity for the
				// new ID.
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Product"));
			}
			get
			{
				if(_product!=null) _productID=_product.ID;
				return _productID;
			}
		}
		#endregion
		#region Product
		protected Product _product;
		[MapIgnore,EntityDispositionNull(false),EntityPropertyDefault(EntityPropertyDefaultStyle.Visible),EntityPropertyVisibility(EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Grid)]
		public Product Product
		{
			set
			{
				// This is the same early return as in Measure: a matching stored ID leaves the
				// product to be loaded lazily, with no notification.
				if(ReferenceEquals(_product,value)||(_product==null&&value!=null&&_productID==value.ID&&!value.ID.IsNull)) return;
				_product=value;
				if(_product!=null) _productID=_product.ID;
				else _productID=EntityID.Null;;
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Product"));
			}
			get
			{
				if(_product==null&&(!_productID.IsNull)) _product=this.EntityDomain.GetProduct(_productID);
				return _product;
			}
		}
		#endregion

		#region SiteID
		private Site _site=null;
		private EntityID _siteID=EntityID.Null;
		[EntityExclude]
		public EntityID SiteID
		{
			set
			{
				if(_siteID==value) return;
				_siteID=value;
				_site=null;
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Site"));
			}
			get
			{
				if(_site!=null) _siteID=_site.ID;
				return _siteID;
			}
		}
		#endregion
		#region Site
		[MapIgnore,EntityDispositionNull(false),EntityPropertyDefault(EntityPropertyDefaultStyle.Visible),EntityPropertyVisibility(EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Grid)]
		public Site Site
		{
			set
			{
				if(ReferenceEquals(_site,value)||(_site==null&&value!=null&&_siteID==value.ID&&!value.ID.IsNull)) return;
				_site=value;
				if(_site!=null) _siteID=_site.ID;
				else _siteID=EntityID.Null;;
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Site"));
			}
			get
			{
				if(_site==null&&(!_siteID.IsNull)) _site=this.EntityDomain.GetSite(_siteID);
				return _site;
			}
		}
		#endregion


		#region DateTime
		/// <summary>
		/// The default equals the date named in the MapNullValue attribute below.
		/// </summary>
		private System.DateTime _dateTime=new System.DateTime(1900, 1, 1);
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Visible),EntityPropertyVisibility(EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Grid),MapNullValue("01/01/1900",typeof(System.DateTime))]
		public System.DateTime DateTime
		{
			set
			{
				if(_dateTime==value) return;
				_dateTime=value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateTime"));
			}
			get
			{
				return _dateTime;
			}
		}
		#endregion

		#region SupplyPrice
		private double _supplyPrice;
		[EntityDispositionType("decimal(24,2)")]
		public double SupplyPrice
		{
			set
			{
				// Rounded to two decimals, matching the decimal(24,2) type given in the attribute,
				// and the compare is done after rounding.
				if(_supplyPrice==System.Math.Round(value,2)) return;
				_supplyPrice=System.Math.Round(value,2);
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SupplyPrice"));
			}
			get
			{
				return _supplyPrice;
			}
		}
		#endregion
		#endregion
	}
}
