/*
 * Represents one position of a retail sale return: product naming text, a return reason, a price
 * rounded to two decimals, the owning RetailSaleReturn, and an optional SaleReturnItem. Both
 * references are stored as a cached object plus an EntityID. Reading the object loads it lazily
 * from EntityDomain, reading the ID re-syncs it from the cached object, and writing the ID drops
 * the cache. Setters ignore equal values and otherwise raise PropertyChanged under the object
 * property's name.
 */
using System;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Позиция заявки на розничный возврат.
	/// </summary>
	[EntityCollection(typeof(RetailSaleReturnItemCollection))]
	[EntityDefaultProperty("Product")]
	[EntityDescription("1C")]
	[EntitySkipRefresh]
	[EntityNonParameter]
	public class RetailSaleReturnItem : ProductItemQuantitiedNullable, IFQuantitiedProductItem
	{
		public RetailSaleReturnItem(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#region Fields
		private SaleReturnItem _saleReturnItem;
		/// <summary>
		/// Holds the already-rounded value written by Price, matching the decimal(24,2) column
		/// type.
		/// </summary>
		private double  _price = 0;
		private RetailSaleReturn _retailSaleReturn;
		private string _name;
		private string _oem;
		private string _reason;

		private EntityID _saleReturnItemID = EntityID.Null;
		private EntityID _retailSaleReturnID = EntityID.Null;
		#endregion

		#region Properties

		/// <summary>
		/// Обозначение товара
		/// </summary>
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Normal)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll)]
		[EntityDispositionIndex]
		public string Name
		{
			get	{ return _name; }
			set 
			{
				if(value==_name) return;
				_name = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
			}

		}
	
		/// <summary>
		/// Каталожный номер товара
		/// </summary>
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Normal)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll)]
		[EntityDispositionIndex]
		public string OEM
		{
			get	{ return _oem; }
			set 
			{
				if(value==_oem) return;
				_oem = value; 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OEM"));
			}

		}

		#region Примечание

		/// <summary>
		/// Причина возврата
		/// </summary>
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Normal)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll)]
		[EntityDispositionIndex]
		public string Reason
		{
			get	{ return _reason; }
			set 
			{
				if(value==_reason) return;
				_reason = value;
				
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Reason"));
			}
		}

		#endregion

		#region Реализация

		/// <summary>
		///  Розничная реализация возврата
		/// </summary>
		[EntityExclude]
		public EntityID RetailSaleReturnID
		{
			get 
			{ 
				// A cached return's ID overrides the stored one, keeping the pair consistent.
				if (_retailSaleReturn != null)
					_retailSaleReturnID = _retailSaleReturn.ID;

				return _retailSaleReturnID; 
			}
			set
			{
				if (value == _retailSaleReturnID) return;
				_retailSaleReturnID = value;
				// Clearing the cache forces a reload for the new ID on the next RetailSaleReturn
				// read.
				_retailSaleReturn = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RetailSaleReturn"));
			}	
		}


		/// <summary>
		///  Розничная реализация возврата.
		/// </summary>
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll)]
		public RetailSaleReturn RetailSaleReturn
		{
			get	
			{ 
				// Fetched via EntityDomain.GetRetailSaleReturn only when uncached and an ID is
				// set.
				if (_retailSaleReturn == null && !_retailSaleReturnID.IsNull)
					_retailSaleReturn = EntityDomain.GetRetailSaleReturn(_retailSaleReturnID);
				return _retailSaleReturn; 
			}
			set 
			{
				// Outside a clone, assigning an uncached object whose non-null ID matches the
				// stored one is treated as no change. For a clone, any different instance is
				// stored and announced.
				if ((_retailSaleReturn == value) || (!IsClone && ((_retailSaleReturn == null && value!=null && _retailSaleReturnID == value.ID && !value.ID.IsNull) && !value.ID.IsNull))) return;
				_retailSaleReturn = value; 
				_retailSaleReturnID = _retailSaleReturn == null ? EntityID.Null : _retailSaleReturn.ID;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RetailSaleReturn"));
			}
		}
		#endregion
		
		#region Позиция в накладной на возврат

		/// <summary>
		/// Идентификатор выбранной позиции возвращаемой из накладной на возврат товара
		/// </summary>
		[EntityExclude]
		public EntityID SaleReturnItemID
		{
			get 
			{ 
				if (_saleReturnItem != null)
					_saleReturnItemID = _saleReturnItem.ID;

				return _saleReturnItemID; 
			}
			set
			{
				if (value == _saleReturnItemID) return;
				_saleReturnItemID = value;
				_saleReturnItem = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SaleReturnItem"));
			}	
		}

		/// <summary>
		/// Выбранная позиция возвращаемой из накладной на возврат товара
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll)]
		public SaleReturnItem SaleReturnItem
		{
			get	
			{ 
				// Optional reference: with a null ID the getter returns null without calling
				// EntityDomain.
				if (_saleReturnItem == null && !_saleReturnItemID.IsNull)
					_saleReturnItem = EntityDomain.GetSaleReturnItem(_saleReturnItemID);
				return _saleReturnItem; 
			}
			set 
			{
				// No IsClone condition here, so the same-ID shortcut also applies to clones.
				if ((_saleReturnItem == value) || (_saleReturnItem == null && value != null && _saleReturnItemID == value.ID && !value.ID.IsNull)) return;
				_saleReturnItem = value; 
				_saleReturnItemID = _saleReturnItem == null ? EntityID.Null : _saleReturnItem.ID;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SaleReturnItem"));
			}
		}
		#endregion		

		/// <summary>
		/// Цена
		/// </summary>
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Required)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll | EntityPropertyVisibilityStyle.ReadOnly)]
		[EntityDispositionType("decimal(24,2)")]
		public double Price
		{
			get	{ return _price; }
			set 
			{
				// Rounds before comparing. For example, 7.499 becomes 7.5, and setting it when the
				// price is already 7.5 does nothing.
				if(_price == Math.Round(value, 2)) return;							
				_price = Math.Round(value, 2); 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Price"));
			}

		}
			
		#endregion
	}
}
