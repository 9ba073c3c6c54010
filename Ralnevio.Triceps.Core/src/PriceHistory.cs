/*
 * Represents a price value and a base value for one product in one price list, with a validity
 * window, a last-used date and an Attention flag. Product and PriceList follow the paired
 * ID-and-cached-object pattern: setting an ID clears the cache, getters load lazily from
 * EntityDomain, and setting an object copies its ID. The three dates default to a year-1900 value
 * that MapNullValue maps to database null. Used and IsCurrent read that value as "not set".
 * GetHistory queries the Price entities matching this record's product and price list.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary> 
	///Represents <see cref="PriceHistory"/> entity object.
	///</summary>
	[EntityCollection(typeof(PriceHistoryCollection))]
	[EntityReplication(10)]
	[Obsolete]
	[EntityNonParameter]
	[EntityDescription("Административные")]
	[EntityDefaultProperty("Value")]
	public class PriceHistory : EntitySecureBase, IProductItem
	{
		/// <summary>
		/// Held as a double in memory; the EntityDispositionType attribute declares the storage as
		/// decimal(24,2).
		/// </summary>
		private double _value = 0;
		/// <summary> 
		///Value property.
		///</summary>
		[EntityDispositionType("decimal(24,2)")]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Warning)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.QueryWrite)]
		public double Value
		{
			set
			{
				if (_value == value)
					return;
				_value = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Value"));
			}
			get { return _value; }
		}

		private double _baseValue = 0;
		/// <summary> 
		///BaseValue property.
		///</summary>
		[EntityDispositionType("decimal(24,2)")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.QueryWrite)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Warning)]
		public double BaseValue
		{
			set
			{
				if (_baseValue == value)
					return;
				_baseValue = value;
				OnPropertyChanged(new PropertyChangedEventArgs("BaseValue"));
			}
			get { return _baseValue; }
		}

		/// <summary>
		/// Starts as EntityID.Null, so Product reads as null until set.
		/// </summary>
		private EntityID _productID = EntityID.Null;
		/// <summary> 
		///ProductID property.
		///</summary>
		[EntityExclude]
		public EntityID ProductID
		{
			set
			{
				if (_productID == value)
					return;
				_productID = value;
				_product = null;
				// The cached Product no longer matches the ID, so it is dropped; the event uses
				// the name "Product".
				OnPropertyChanged(new PropertyChangedEventArgs("Product"));
			}
			get
			{
				// A loaded Product's ID takes precedence over the stored one.
				if (_product != null) _productID = _product.ID;
				return _productID;
			}
		}

		private Product _product;
		/// <summary> 
		///Product property.
		///</summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Warning)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.QueryWrite)]
		public Product Product
		{
			set
			{
				// Here IsClone gates only the short-cut: a non-clone with nothing cached ignores
				// an object whose non-null ID equals ProductID, while a clone stores it.
				if (_product == value || (!IsClone && _product == null && value != null && _productID == value.ID && !value.ID.IsNull))
					return;
				_product = value;
				if (_product != null) _productID = _product.ID;
				else _productID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Product"));
			}
			get
			{
				if (_product == null && !_productID.IsNull)
					_product = EntityDomain.GetProduct(_productID);

				return _product;
			}
		}

		private EntityID _priceListID = EntityID.Null;
		/// <summary> 
		///PriceListID property.
		///</summary>
		[EntityExclude]
		public EntityID PriceListID
		{
			set
			{
				if (_priceListID == value)
					return;
				_priceListID = value;
				_priceList = null;
				OnPropertyChanged(new PropertyChangedEventArgs("PriceList"));
			}
			get
			{
				if (_priceList != null) _priceListID = _priceList.ID;
				return _priceListID;
			}
		}

		private PriceList _priceList;
		/// <summary> 
		///PriceList property.
		///</summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.QueryWrite)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Warning)]
		public PriceList PriceList
		{
			set
			{
				// This short-cut has no IsClone condition, so clones also skip an unloaded
				// PriceList with a matching non-null ID.
				if (_priceList == value || (_priceList == null && value != null && _priceListID == value.ID && !value.ID.IsNull))
					return;
				_priceList = value;
				if (_priceList != null) _priceListID = _priceList.ID;
				else _priceListID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("PriceList"));
			}
			get
			{
				if (_priceList == null && !_priceListID.IsNull)
					_priceList = EntityDomain.GetPriceList(_priceListID);

				return _priceList;
			}
		}

		/// <summary>
		/// The year-1900 default is the "no value" marker that MapNullValue and the computed
		/// properties below recognise.
		/// </summary>
		private DateTime _validFrom = new DateTime(1900, 1, 1);
		/// <summary> 
		///ValidFrom property.
		///</summary>
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.QueryWrite)]
		public DateTime ValidFrom
		{
			set
			{
				if (_validFrom == value)
					return;
				_validFrom = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ValidFrom"));
			}
			get { return _validFrom; }
		}

		/// <summary>
		/// A ValidTo left at the year-1900 default means the validity window has no end; IsCurrent
		/// relies on this.
		/// </summary>
		private DateTime _validTo = new DateTime(1900, 1, 1);
		/// <summary> 
		///ValidTo property.
		///</summary>
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.QueryWrite)]
		public DateTime ValidTo
		{
			set
			{
				if (_validTo == value)
					return;
				_validTo = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ValidTo"));
			}
			get { return _validTo; }
		}

		private DateTime _lastUsed = new DateTime(1900, 1, 1);
		/// <summary> 
		///LastUsed property.
		///</summary>
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.QueryWrite)]
		public DateTime LastUsed
		{
			set
			{
				if (_lastUsed == value)
					return;
				_lastUsed = value;
				OnPropertyChanged(new PropertyChangedEventArgs("LastUsed"));
			}
			get { return _lastUsed; }
		}

		/// <summary> 
		///Used property.
		///</summary>
		[MapIgnore]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[EntityPropertyReplication(ReplicationDirection.None)]
		public bool Used
		{
			// True once LastUsed has been set to any date outside year 1900; any date within 1900
			// reads as unused.
			get { return (LastUsed.Year != 1900); }
		}

		/// <summary> 
		///IsCurrent property.
		///</summary>
		[MapIgnore]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[EntityPropertyReplication(ReplicationDirection.None)]
		public bool IsCurrent
		{
			// Example: a fresh record has ValidFrom in 1900, which is at or before now, and
			// ValidTo in 1900, which counts as open-ended, so it is current. Setting ValidTo to
			// yesterday makes it false. Now is read twice, once for each bound.
			get { return ValidFrom <= DateTime.Now && (ValidTo >= DateTime.Now || ValidTo.Year == 1900); }
		}

		private bool _attention = false;
		/// <summary> 
		///Attention property.
		///</summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.QueryWrite)]
		public bool Attention
		{
			set
			{
				if (_attention == value)
					return;
				_attention = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Attention"));
			}
			get { return _attention; }
		}

		/// <summary>
		/// The domain given here is what the lazy getters for Product and PriceList use.
		/// </summary>
		public PriceHistory(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		public PriceCollection GetHistory()
		{
			// Builds Product = this.Product AND PriceList = this.PriceList and passes it under the
			// "Condition" query name. A TricepsEntitySource maps that name to its Query method.
			// The domain comes from Product, so Product must resolve: with a null ProductID, the
			// Product.EntityDomain access throws NullReferenceException.
			return (PriceCollection)Product.EntityDomain.List(typeof(Price), "Condition",
				new Condition(
				Expression.And(
				Expression.Equal(
					Expression.Property("Product"),
					Expression.Constant(Product))
					,
				Expression.Equal(
					Expression.Property("PriceList"),
					Expression.Constant(PriceList))
					)
					)
				);
		}
	}
}
