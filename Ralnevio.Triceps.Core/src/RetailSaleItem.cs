/*
 * Represents one position of a retail sale: product naming text, a return reason, a price kept to
 * two decimals, and four references. The references are the owning RetailSale, an optional
 * SaleItem, an optional AssignmentServiceUsage and an optional Service. Each reference is stored
 * as a cached object plus an EntityID. Object getters load lazily from EntityDomain when only the
 * ID is known, ID getters re-sync from a cached object, and ID setters drop the cached object so
 * the next read reloads it. Every setter leaves the state untouched when the value is equal and
 * otherwise raises PropertyChanged.
 */
using System;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Позиция розничной реализации.
	/// </summary>
	[EntityCollection(typeof(RetailSaleItemCollection))]
	[EntityDefaultProperty("Product")]
	[EntityDescription("1C")]
	[EntitySkipRefresh]
	[EntityNonParameter]
	public class RetailSaleItem : ProductItemQuantitiedNullable, IFQuantitiedProductItem
	{
		public RetailSaleItem(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#region Fields
		private string _name;
		private string _oem;
		private string _reason;

		private RetailSale _retailSale;
		private SaleItem _saleItem;
		private AssignmentServiceUsage _assignmentServiceUsage;
		private Service _service;

		private EntityID _retailSaleID = EntityID.Null;
		private EntityID _saleItemID = EntityID.Null;
		private EntityID _assignmentServiceUsageID = EntityID.Null;
		private EntityID _serviceID = EntityID.Null;

		/// <summary>
		/// Always holds a value already rounded to two decimals by the Price setter, matching the
		/// decimal(24,2) column type.
		/// </summary>
		private double  _price = 0;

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
		///  Розничная реализация.
		/// </summary>
		[EntityExclude]
		public EntityID RetailSaleID
		{
			get 
			{ 
				// The cached sale's ID wins over the stored one, so the two cannot disagree after
				// this read.
				if (_retailSale != null)
					_retailSaleID = _retailSale.ID;

				return _retailSaleID; 
			}
			set
			{
				if (value == _retailSaleID) return;
				_retailSaleID = value;
				// Dropping the cached sale forces a fresh load for the new ID. The event is named
				// "RetailSale" so one name covers both forms.
				_retailSale = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RetailSale"));
			}	
		}


		/// <summary>
		///  Розничная реализация.
		/// </summary>
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll)]
		public RetailSale RetailSale
		{
			get	
			{ 
				// Fetches through EntityDomain.GetRetailSale only when nothing is cached and an ID
				// exists. An unset ID yields null.
				if (_retailSale == null && !_retailSaleID.IsNull)
					_retailSale = EntityDomain.GetRetailSale(_retailSaleID);
				return _retailSale; 
			}
			set 
			{
				// Skips same-instance assignment. Outside a clone, it also skips an uncached
				// object carrying the stored non-null ID, treating it as the same record already
				// referenced. For a clone, every different instance is stored and announced.
				if ((_retailSale == value) || (!IsClone && ((_retailSale == null && value!=null && _retailSaleID == value.ID && !value.ID.IsNull) && !value.ID.IsNull))) return;
				_retailSale = value; 
				_retailSaleID = _retailSale == null ? EntityID.Null : _retailSale.ID;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RetailSale"));
			}
		}
		#endregion

		#region Реализуемая позиция

		/// <summary>
		/// Идентификатор реализуемой позиции
		/// </summary>
		[EntityExclude]
		public EntityID SaleItemID
		{
			get 
			{ 
				if (_saleItem != null)
					_saleItemID = _saleItem.ID;

				return _saleItemID; 
			}
			set
			{
				if (value == _saleItemID) return;
				_saleItemID = value;
				_saleItem = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SaleItem"));
			}	
		}

		/// <summary>
		/// Реализуемая позиция
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll)]
		public SaleItem SaleItem
		{
			get	
			{ 
				// SaleItem is nullable, so a null ID simply leaves the getter returning null
				// without a lookup.
				if (_saleItem == null && !_saleItemID.IsNull)
					_saleItem = EntityDomain.GetSaleItem(_saleItemID);
				return _saleItem; 
			}
			set 
			{
				// There is no IsClone condition here, so even on a clone an uncached SaleItem with
				// the stored non-null ID is ignored.
				if ((_saleItem == value) || (_saleItem == null && value != null && _saleItemID == value.ID && !value.ID.IsNull)) return;
				_saleItem = value; 
				_saleItemID = _saleItem == null ? EntityID.Null : _saleItem.ID;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SaleItem"));
			}
		}
		#endregion
		
		#region Назначение

		#region Назначенная услуга

		/// <summary>
		/// Назначенная услуга (для позиций-услуг)
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll)]
		public AssignmentServiceUsage AssignmentServiceUsage
		{
			get	
			{ 
				// Loaded through the generic EntityDomain.GetEntity call and cast to
				// AssignmentServiceUsage.
				if (_assignmentServiceUsage == null && !_assignmentServiceUsageID.IsNull)
					_assignmentServiceUsage = (AssignmentServiceUsage)EntityDomain.GetEntity(typeof(AssignmentServiceUsage), _assignmentServiceUsageID);
				return _assignmentServiceUsage; 
			}
			set 
			{
				// Returns early on the same instance. Outside a clone, it also returns early when
				// nothing is cached and the incoming object's non-null ID equals the stored one.
				if (_assignmentServiceUsage == value || (!IsClone && ((_assignmentServiceUsage == value) || (_assignmentServiceUsage == null && value != null && _assignmentServiceUsageID == value.ID && !value.ID.IsNull)))) return;
				_assignmentServiceUsage = value; 
				_assignmentServiceUsageID = _assignmentServiceUsage == null ? EntityID.Null : _assignmentServiceUsage.ID;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AssignmentServiceUsage"));
			}
		}
		/// <summary>
		/// Назначенная услуга
		/// </summary>
		[EntityExclude]
		public EntityID AssignmentServiceUsageID
		{
			get 
			{ 
				if (_assignmentServiceUsage != null)
					_assignmentServiceUsageID = _assignmentServiceUsage.ID;

				return _assignmentServiceUsageID; 
			}
			set
			{
				if (value == _assignmentServiceUsageID) return;
				_assignmentServiceUsageID = value;
				// Clearing the cache makes the next read reload by the new ID. The event reports
				// "AssignmentServiceUsage".
				_assignmentServiceUsage = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AssignmentServiceUsage"));
			}	
		}
		#endregion

		/// <summary>
		/// Услуга
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll)]
		public Service Service
		{
			get	
			{ 
				// Same lazy pattern through GetEntity. The result is cached until ServiceID is
				// changed.
				if (_service == null && !_serviceID.IsNull)
					_service = (Service)EntityDomain.GetEntity(typeof(Service), _serviceID);
				return _service; 
			}
			set 
			{
				// Same rule as AssignmentServiceUsage: the ID shortcut applies only when the item
				// is not a clone.
				if (_service == value || (!IsClone && ((_service == value) || (_service == null && value != null && _serviceID == value.ID && !value.ID.IsNull)))) return;
				_service = value; 
				_serviceID = _service == null ? EntityID.Null : _service.ID;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Service"));
			}
		}
		/// <summary>
		/// Услуга
		/// </summary>
		[EntityExclude]
		public EntityID ServiceID
		{
			get 
			{ 
				if (_service != null)
					_serviceID = _service.ID;

				return _serviceID; 
			}
			set
			{
				if (value == _serviceID) return;
				_serviceID = value;
				_service = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Service"));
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
				// Compares after rounding, so setting 3.141 when the price is already 3.14 changes
				// nothing and raises no event. Math.Round here uses round-half-to-even.
				if(_price == Math.Round(value, 2)) return;							
				_price = Math.Round(value, 2); 
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Price"));
			}

		}
		#endregion
	}
}
