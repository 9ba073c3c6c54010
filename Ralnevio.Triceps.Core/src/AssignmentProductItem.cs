/*
 * Represents one product line on a work assignment with its pricing, its references to other
 * entities and a computed in-use quantity, and keeps some of those values in step as they are set.
 * Each reference is kept twice, as a cached object and as its EntityID: the object property loads
 * lazily by ID through EntityDomain, and the ID property reads through the cached object. Discount
 * and InitialPrice both recompute CustomPrice, so the order in which the three are set decides the
 * final price. ProductQuantityInUse queries the domain for matching items and caches their summed
 * quantity until Reload clears it. FillCopy and CreateCopy build a new item from these properties.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using System.Runtime.Serialization;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Setters raise PropertyChanged only when the stored value changes; the money setters compare
	/// against the value already rounded to two decimals, so a value that rounds to the current one
	/// does nothing.
	/// </summary>
	[DataContract()]
	[EntityCollection(typeof(AssignmentProductItemCollection))]
	[EntityDescription("СТО")]
	[EntityNonParameter()]
	[EntitySkipRefresh()]
	[EntityReplication(400)]
	public class AssignmentProductItem : ProductItemQuantitiedNullable, IFQuantitiedProductItem
	{
		/// <summary>
		/// Each referenced entity is held as an object field plus an ID field; either may be empty
		/// while the other is set, and the public properties reconcile them when read.
		/// </summary>
		private Assignment _assignment = null;
		private Ralnevio.Jacar.Entity.EntityID _assignmentID = EntityID.Null;
		private string _name = "";
		private string _oem = null;
		private string _comment = null;
		private Mechanic _acceptedBy = null;
		private Ralnevio.Jacar.Entity.EntityID _acceptedByID = EntityID.Null;
		private string _state = "";
		private bool _sold = false;
		private bool _used = false;
		/// <summary>
		/// Discount is a fraction of InitialPrice, e.g. 0.15 for fifteen percent; DiscountValue
		/// exposes the same value as a whole percent.
		/// </summary>
		private double _discount = 0;
		private double _fixedDiscount = 0;
		private double _customPrice = 0d;
		private double _initialPrice = 0d;
		private Price _price;
		private Ralnevio.Jacar.Entity.EntityID _priceID = EntityID.Null;
		private double _priceValue = 0;
		private PriceList _priceList = null;
		private Ralnevio.Jacar.Entity.EntityID _priceListID = EntityID.Null;
		/// <summary>
		/// NaN marks the in-use quantity as not yet computed, so that a computed 0 can be told
		/// apart from no result.
		/// </summary>
		private double _productQuantityInUse = double.NaN;
		private SaleItem _saleItem;
		private Ralnevio.Jacar.Entity.EntityID _saleItemID = EntityID.Null;
		private MaterialType _materialType = MaterialType.Product;

		public AssignmentProductItem(IEntityDomain entityDomain) : base(entityDomain){}

		/// <summary>
		/// Задание на выполнение работ
		/// </summary>
		[EntityDispositionNull(false)]
		[EntityPropertyReplication(ReplicationDirection.DontDuplicate)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Assignment Assignment
		{
			set
			{
				if (_assignment != value)
				{
					// The set is skipped when nothing is cached but the stored ID already equals
					// the incoming entity's non-null ID: the object is not cached, no event fires,
					// and the getter loads it by ID later. IsClone bypasses this skip, so a clone
					// always takes the passed object.
					if(IsClone || _assignment != value && !(_assignment == null && value != null && _assignmentID == value.ID && !value.ID.IsNull))
					{
						_assignment = value;
						if(_assignment != null)
							_assignmentID = _assignment.ID;
						else
							_assignmentID = EntityID.Null;
						OnPropertyChanged(new PropertyChangedEventArgs("Assignment"));
					}
				}
			}
			get
			{
				// Loads only when no object is cached and the ID is non-null; the result is
				// cached, so later reads make no further lookup until AssignmentID changes.
				if(_assignment == null && !_assignmentID.IsNull)
					_assignment = (Assignment)EntityDomain.GetEntity(typeof(Assignment), _assignmentID);
				return _assignment;
			}
		}

		[EntityExclude()]
		public Ralnevio.Jacar.Entity.EntityID AssignmentID
		{
			get
			{
				// Re-reads the ID from the cached object, so the ID follows the object's current
				// ID rather than the value stored when it was set.
				if(_assignment != null)
					_assignmentID = _assignment.ID;
				return _assignmentID;
			}
			set
			{
				if(_assignmentID != value)
				{
					_assignmentID = value;
					// Dropping the cached object makes the next Assignment read load the entity
					// for the new ID; the event is raised under the object property's name, not
					// AssignmentID.
					_assignment = null;
					OnPropertyChanged(new PropertyChangedEventArgs("Assignment"));
				}
			}
		}
		/// <summary>
		/// Наименование
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[DataMember()]
		public string Name
		{
			get
			{return _name;}
			set
			{
				if(_name != value)
				{
					_name = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		}

		/// <summary>
		/// Производственный номер
		/// </summary>
		[DataMember()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string OEM
		{
			set
			{
				if(_oem != value)
				{
					_oem = value;
					OnPropertyChanged(new PropertyChangedEventArgs("OEM"));
				}
			}
			get
			{return _oem;}
		}

		/// <summary>
		/// Комментарий
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(4000)]
		public string Comment
		{
			set
			{
				if (_comment != value)
				{
					_comment = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
				}
			}
			get
			{return _comment;}
		}

		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Mechanic AcceptedBy
		{
			set
			{
				if (_acceptedBy != value)
				{
					// Same skip rule and IsClone override as the Assignment setter; setting null
					// clears the ID to EntityID.Null and raises the event.
					if(IsClone || _acceptedBy != value && !(_acceptedBy == null && value != null && _acceptedByID == value.ID && !value.ID.IsNull))
					{
						_acceptedBy = value;
						if(_acceptedBy != null)
							_acceptedByID = _acceptedBy.ID;
						else
							_acceptedByID = EntityID.Null;
						OnPropertyChanged(new PropertyChangedEventArgs("AcceptedBy"));
					}
				}
			}
			get
			{
				if(_acceptedBy == null && !_acceptedByID.IsNull)
					_acceptedBy = (Mechanic)EntityDomain.GetEntity(typeof(Mechanic), _acceptedByID);
				return _acceptedBy;
			}
		}

		[EntityExclude()]
		public Ralnevio.Jacar.Entity.EntityID AcceptedByID
		{
			get
			{
				// As with AssignmentID, the cached Mechanic's current ID takes precedence over the
				// stored one.
				if(_acceptedBy != null)
					_acceptedByID = _acceptedBy.ID;
				return _acceptedByID;
			}
			set
			{
				if(_acceptedByID != value)
				{
					_acceptedByID = value;
					_acceptedBy = null;
					OnPropertyChanged(new PropertyChangedEventArgs("AcceptedBy"));
				}
			}
		}

		/// <summary>
		/// Состояние
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string State
		{
			set
			{
				if (_state != value)
				{
					_state = value;
					OnPropertyChanged(new PropertyChangedEventArgs("State"));
				}
			}
			get
			{return _state;}
		}

		/// <summary>
		/// Продано
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public bool Sold
		{
			set
			{
				if (_sold != value)
				{
					_sold = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Sold"));
				}
			}
			get
			{return _sold;}
		}

		/// <summary>
		/// Используемый
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public bool Used
		{
			set
			{
				if (_used != value)
				{
					_used = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Used"));
				}
			}
			get
			{return _used;}
		}

		/// <summary>
		/// Скидка от прайса
		/// </summary>
		[EntityDispositionType("[decimal] (24, 2)")]
		[EntityDispositionDefault("0")]
		[DataMember()]
		public double Discount
		{
			set
			{
				// The comparison uses the rounded value, so setting 0.151 while 0.15 is stored
				// changes nothing and does not recompute CustomPrice.
				if(_discount != Math.Round(value, 2))
				{
					_discount = Math.Round(value, 2);
					// Overwrites any hand-entered CustomPrice: with InitialPrice 1000 and a new
					// discount of 0.15, CustomPrice becomes 1000 * 0.85 = 850. The price is
					// recomputed before the Discount event, so listeners already see the new
					// price.
					CustomPrice = InitialPrice * (1 - _discount);
					OnPropertyChanged(new PropertyChangedEventArgs("Discount"));
				}
			}
			get
			{return _discount;}
		}

		/// <summary>
		/// Значение скидки в процентах
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionSkip()]
		[EntityPropertyReplication(ReplicationDirection.DontDuplicate)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		public double DiscountValue
		{
			set
			{
				// Compares against the rounded percent from the getter, so a value equal to the
				// current whole percent does nothing.
				if(DiscountValue != value)
				{
					// Percent to fraction: 15 becomes 0.15. Discount then rounds the fraction to
					// two decimals, so only whole percents are kept and a fractional percent does
					// not read back unchanged.
					double dValue = (double)value / 100;
					Discount = dValue;
					// Discount raises its own event only if the fraction changed; DiscountValue
					// has no field of its own, so its event is raised here.
					OnPropertyChanged(new PropertyChangedEventArgs("Discount"));
					OnPropertyChanged(new PropertyChangedEventArgs("DiscountValue"));
				}
			}
			// For example, 0.29 * 100 is 28.999999999999996 in double arithmetic; a plain int cast
			// would give 28, while rounding first gives 29.
			get
			{
				// Округляем, так как из-за отброшенных знаков после запятой значение могло быть занижено.
				return (int)Math.Round(_discount * 100);
			}
		}

		/// <summary>
		/// Фиксированная скидка
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Allow)]
		[EntityDispositionType("decimal(24,2)")]
		public double FixedDiscount
		{
			set
			{
				// FixedDiscount is stored on its own and, unlike Discount, never touches
				// CustomPrice.
				if(_fixedDiscount != Math.Round(value, 2))
				{
					_fixedDiscount = Math.Round(value, 2);
					OnPropertyChanged(new PropertyChangedEventArgs("FixedDiscount"));
				}
			}
			get
			{return _fixedDiscount;}
		}

		/// <summary>
		/// Стоимость
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Allow)]
		[DataMember()]
		[EntityDispositionType("decimal(24,2)")]
		public double CustomPrice
		{
			set
			{
				// The Discount and InitialPrice setters also write CustomPrice, so a value set
				// here lasts only until one of them changes.
				if(_customPrice != Math.Round(value, 2))
				{
					_customPrice = Math.Round(value, 2);
					OnPropertyChanged(new PropertyChangedEventArgs("CustomPrice"));
				}
			}
			get
			{return _customPrice;}
		}

		/// <summary>
		/// Базовая стоимость
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Allow)]
		[EntityDispositionType("decimal(24,2)")]
		public double InitialPrice
		{
			set
			{
				if(_initialPrice != Math.Round(value, 2))
				{
					_initialPrice = Math.Round(value, 2);
					// Uses the current _discount: with Discount 0.1, setting InitialPrice to 500
					// makes CustomPrice 450. Setting the same rounded price again leaves
					// CustomPrice as it is.
					CustomPrice = _initialPrice * (1 - _discount);
					OnPropertyChanged(new PropertyChangedEventArgs("InitialPrice"));
				}
			}
			get
			{
				return _initialPrice;
			}
		}

		[Obsolete()]
		[EntityExclude()]
		public Ralnevio.Jacar.Entity.EntityID PriceID
		{
			get
			{
				// The cached Price's current ID takes precedence over the stored one.
				if(_price != null)
					_priceID = _price.ID;
				return _priceID;
			}
			set
			{
				if(_priceID != value)
				{
					_priceID = value;
					_price = null;
					OnPropertyChanged(new PropertyChangedEventArgs("Price"));
				}
			}
		}

		[Obsolete()]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Allow)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Price Price
		{
			set
			{
				// Unlike Assignment there is no IsClone override: the set is skipped whenever no
				// object is cached and the stored ID already matches the incoming non-null ID.
				if(_price != value && (_price != null || value == null || _priceID != value.ID || value.ID.IsNull))
				{
					_price = value;
					if(_price != null)
						_priceID = _price.ID;
					else
						_priceID = EntityID.Null;
					OnPropertyChanged(new PropertyChangedEventArgs("Price"));
				}
			}
			get
			{
				// Loaded through EntityDomain.GetPrice rather than the generic GetEntity, then
				// cached.
				if(_price == null && !_priceID.IsNull)
					_price = EntityDomain.GetPrice(_priceID);
				return _price;
			}
		}

		/// <summary>
		/// Стоимость, взятая из прайса
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Allow)]
		[EntityDispositionType("decimal(24,2)")]
		public double PriceValue
		{
			set
			{
				// PriceValue is stored on its own; changing it does not recompute InitialPrice or
				// CustomPrice.
				if(_priceValue != Math.Round(value, 2))
				{
					_priceValue = Math.Round(value, 2);
					OnPropertyChanged(new PropertyChangedEventArgs("PriceValue"));
				}
			}
			get
			{
				return _priceValue;
			}
		}

		// Прайс-лист, из которого взята цена.
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionNull(true)]
		public PriceList PriceList
		{
			set
			{
				if(_priceList != value)
				{
					// Same skip rule and IsClone override as the Assignment setter.
					if(IsClone || _priceList != value && !(_priceList == null && value != null && _priceListID == value.ID && !value.ID.IsNull))
					{
						_priceList = value;
						if(_priceList != null)
							_priceListID = _priceList.ID;
						else
							_priceListID = EntityID.Null;
						OnPropertyChanged(new PropertyChangedEventArgs("PriceList"));
					}
				}
			}
			get
			{
				if(_priceList == null && !_priceListID.IsNull)
					_priceList = (PriceList)EntityDomain.GetEntity(typeof(PriceList), _priceListID);
				return _priceList;
			}
		}

		[EntityExclude()]
		public Ralnevio.Jacar.Entity.EntityID PriceListID
		{
			get
			{
				if(_priceList != null)
					_priceListID = _priceList.ID;
				return _priceListID;
			}
			set
			{
				if(_priceListID != value)
				{
					_priceListID = value;
					// Dropping the cached list makes the next PriceList read load it by the new
					// ID.
					_priceList = null;
					OnPropertyChanged(new PropertyChangedEventArgs("PriceList"));
				}
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[EntityPropertyReplication(ReplicationDirection.DontDuplicate)]
		[EntityDispositionSkip()]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		public double ProductQuantityInUse
		{
			set
			{;}
			get
			{
				// Заполняем значения при первом обращении к переменной.
				if(double.IsNaN(_productQuantityInUse) && Product != null)
				{
					// Reset to 0 before summing. When Product is null the block is skipped and NaN
					// is returned, so the query is retried on the next read.
					_productQuantityInUse = 0;
					// Выбираем все Запланированные, В работе, Выполненные, Выставленные и Оплаченные задания в данном магазине на данном складе.
					Ralnevio.Jacar.Expressions.Expression expProductQuantityInUse = Ralnevio.Jacar.Expressions.Expression.Parse(@"Product = @Product 
																&& Assignment.Site = @Site
																&& Assignment.Warehouse = @Warehouse
																&& (Assignment.State = @Scheduled 
																		|| Assignment.State = @Processing
																		|| Assignment.State = @Completed
																		|| Assignment.State = @Invoiced
																		|| Assignment.State = @Paid
																		)");
					// Parameters bind by name to the @ placeholders. Site and Warehouse are read
					// from this item's Assignment, so Assignment must resolve to an entity
					// whenever Product is set and this getter runs.
					Ralnevio.Jacar.Expressions.Condition itemsCond = new Ralnevio.Jacar.Expressions.Condition(expProductQuantityInUse);
					itemsCond.SetParameterValue("Product", Product);
					itemsCond.SetParameterValue("Warehouse", Assignment.Warehouse);
					itemsCond.SetParameterValue("Site", Assignment.Site);
					itemsCond.SetParameterValue("Scheduled", "scheduled");
					itemsCond.SetParameterValue("Processing", "processing");
					itemsCond.SetParameterValue("Completed", "completed");
					itemsCond.SetParameterValue("Invoiced", "invoiced");
					itemsCond.SetParameterValue("Paid", "paid");
					// Loads every matching item from the domain; this happens once per computed
					// value, since the sum stays cached until Reload.
					AssignmentProductItemCollection apic = (AssignmentProductItemCollection)EntityDomain.List(typeof(AssignmentProductItem), "Condition", itemsCond);
					foreach(AssignmentProductItem api in apic)
					{
						// This instance and Original are excluded, and every other match adds its
						// Quantity: with matches of 2, 1.5 and this item's 3, the result is 3.5.
						if(api != this && api != Original)
						{
							_productQuantityInUse += api.Quantity;
						}
					}
				}
				return _productQuantityInUse;
			}
		}

		[EntityExclude()]
		public Ralnevio.Jacar.Entity.EntityID SaleItemID
		{
			get
			{
				if(_saleItem != null)
					_saleItemID = _saleItem.ID;
				return _saleItemID;
			}
			set
			{
				if(_saleItemID != value)
				{
					_saleItemID = value;
					// Dropping the cached SaleItem makes the next read load it by the new ID.
					_saleItem = null;
					OnPropertyChanged(new PropertyChangedEventArgs("SaleItem"));
				}
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Allow)]
		public SaleItem SaleItem
		{
			get
			{
				if(_saleItem == null && !_saleItemID.IsNull)
					_saleItem = EntityDomain.GetSaleItem(_saleItemID);
				return _saleItem;
			}
			set
			{
				// Same guard as Price, with no IsClone override.
				if(_saleItem != value && (_saleItem != null || value == null || _saleItemID != value.ID || value.ID.IsNull))
				{
					_saleItem = value;
					if(_saleItem != null)
						_saleItemID = _saleItem.ID;
					else
						_saleItemID = EntityID.Null;
					OnPropertyChanged(new PropertyChangedEventArgs("SaleItem"));
				}
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		[Ralnevio.Jacar.Data.Mapping.MapNullValue(MaterialType.Product)]
		public MaterialType MaterialType
		{
			set
			{
				if(_materialType != value)
				{
					_materialType = value;
					OnPropertyChanged(new PropertyChangedEventArgs("MaterialType"));
				}
			}
			get
			{return _materialType;}
		}

		public override void Reload(bool onlyChilds)
		{
			// The base reload runs first, so a later read of ProductQuantityInUse queries against
			// reloaded data.
			base.Reload(onlyChilds);
			// Сбрасываем используемое количество при перезагрузке.
			if(!double.IsNaN(_productQuantityInUse))
			{
				_productQuantityInUse = double.NaN;
			}
		}

		/// <summary>
		/// Скопировать поля объекта в указанный объект.
		/// </summary>
		/// <param name="apiCopy">Объект, в который копируются поля.</param>
		public void FillCopy(AssignmentProductItem apiCopy)
		{
			// Base fields are copied first. Used, FixedDiscount, PriceValue, Price, SaleItem and
			// MaterialType are not assigned in this method.
			base.FillCopy(apiCopy);
			// Assignment and AcceptedBy are read through their getters, so references known only
			// by ID are loaded from the domain before being handed to the copy.
			apiCopy.Assignment = this.Assignment;
			apiCopy.Name = this.Name;
			apiCopy.OEM = this.OEM;
			// Order matters. Discount and InitialPrice each recompute CustomPrice, so CustomPrice
			// is copied after them and a hand-entered price is kept.
			apiCopy.Discount = this.Discount;
			apiCopy.Comment = this.Comment;
			apiCopy.AcceptedBy = this.AcceptedBy;
			apiCopy.State = this.State;
			apiCopy.Sold = this.Sold;
			apiCopy.InitialPrice = this.InitialPrice;
			apiCopy.CustomPrice = this.CustomPrice;
			// PriceList is copied last; it does not affect CustomPrice, so its position does not
			// change the copied price.
			apiCopy.PriceList = this.PriceList;
		}

		/// <summary>
		/// Создать копию объекта.
		/// </summary>
		public AssignmentProductItem CreateCopy()
		{
			// The copy is created in this item's EntityDomain, and the referenced entities are the
			// same objects, not duplicates.
			AssignmentProductItem apiCopy = new AssignmentProductItem(this.EntityDomain);
			FillCopy(apiCopy);
			return apiCopy;
		}
	}
}
