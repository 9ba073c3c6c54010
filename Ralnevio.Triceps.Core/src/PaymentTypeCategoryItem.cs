/*
 * Links a payment type to a payment category, a subcategory and a balance type, and carries an
 * IsDefault flag. Each reference is held twice: as an EntityID behind an EntityExclude property,
 * and as a cached object behind a MapIgnore property. Setting an ID drops the cached object and
 * raises PropertyChanged under the object property's name, not the ID's. Reading the object loads
 * it from EntityDomain on first access while the ID is non-null. Setting the object copies its ID,
 * or EntityID.Null for null. Reading an ID first refreshes it from any cached object.
 */
using System.ComponentModel;

using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary> 
	///Represents <see cref="PaymentTypeCategoryItem"/> entity object.
	///</summary>
	[EntityCollection(typeof(PaymentTypeCategoryItemCollection))]
	[EntityReplication(400)]
	[EntityDefaultProperty("PaymentType")]
	[EntityDescription("Административные")]
    public class PaymentTypeCategoryItem : EntitySecureBase
    {
		/// <summary>
		/// Starts as EntityID.Null, so PaymentType reads as null until an ID or object is assigned.
		/// </summary>
		private EntityID _paymentTypeID = EntityID.Null;
		/// <summary> 
		///PaymentTypeID property.
		///</summary>
		[EntityExclude]
		public EntityID PaymentTypeID
		{
			set
			{
				// An equal ID keeps the cached object and raises no event.
				if (_paymentTypeID == value)
					return;
				_paymentTypeID = value;
				// The cached object belonged to the old ID, so it is dropped and the PaymentType
				// getter reloads it lazily.
				_paymentType = null;
				OnPropertyChanged(new PropertyChangedEventArgs("PaymentType"));
			}
			get
			{
				// A cached object wins over the stored ID, so the two cannot drift apart while the
				// object is loaded.
				if (_paymentType != null) _paymentTypeID = _paymentType.ID;
				return _paymentTypeID;
			}
		}

		private PaymentType _paymentType;
		/// <summary> 
		///PaymentType property.
		///</summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.QueryWrite)]
		public PaymentType PaymentType
		{
			set
			{
				if (_paymentType == value)
					return;
				// When this is not a clone and nothing is cached, an object whose non-null ID
				// equals the stored ID is ignored. Example: with _paymentTypeID 5 and no cache,
				// assigning an entity with ID 5 returns here, raises no event, and leaves the
				// getter to load its own copy later.
				if (!IsClone && (_paymentType == value || (_paymentType == null && value != null && _paymentTypeID == value.ID && !value.ID.IsNull)
					))
					return;
				_paymentType = value;
				// The ID is kept in step with the object, so PaymentTypeID reads consistently
				// before and after the object is loaded.
				if (_paymentType != null) _paymentTypeID = _paymentType.ID;
				else _paymentTypeID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("PaymentType"));
			}
			get
			{
				// Loads only when nothing is cached and the ID is set; a null ID returns null
				// without touching EntityDomain.
				if (_paymentType == null && !_paymentTypeID.IsNull)
					_paymentType = (PaymentType)EntityDomain.GetEntity(typeof(PaymentType), _paymentTypeID);

				return _paymentType;
			}
		}

		private EntityID _categoryID = EntityID.Null;
		/// <summary> 
		///CategoryID property.
		///</summary>
		[EntityExclude]
		public EntityID CategoryID
		{
			set
			{
				// Same rule as PaymentTypeID: equal IDs are a no-op, and a new ID invalidates the
				// cached Category.
				if (_categoryID == value)
					return;
				_categoryID = value;
				_category = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Category"));
			}
			get
			{
				if (_category != null) _categoryID = _category.ID;
				return _categoryID;
			}
		}

		private PaymentCategory _category;
		/// <summary> 
		///Category property.
		///</summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.QueryWrite)]
		[EntityDispositionNull(false)]
		public PaymentCategory Category
		{
			set
			{
				if (_category == value)
					return;
				// Same short-cut as PaymentType: on a non-clone, an unloaded object with a
				// matching non-null ID is not stored and raises no event.
				if (!IsClone && (_category == value || (_category == null && value != null && _categoryID == value.ID && !value.ID.IsNull)
					))
					return;
				_category = value;
				if (_category != null) _categoryID = _category.ID;
				else _categoryID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Category"));
			}
			get
			{
				// Loaded through EntityDomain.GetEntity on first read; the result stays cached
				// until CategoryID changes.
				if (_category == null && !_categoryID.IsNull)
					_category = (PaymentCategory)EntityDomain.GetEntity(typeof(PaymentCategory), _categoryID);

				return _category;
			}
		}

		private EntityID _subCategoryID = EntityID.Null;
		/// <summary> 
		///SubCategoryID property.
		///</summary>
		[EntityExclude]
		public EntityID SubCategoryID
		{
			set
			{
				if (_subCategoryID == value)
					return;
				// A changed ID clears the cached SubCategory; the event carries the name
				// "SubCategory".
				_subCategoryID = value;
				_subCategory = null;
				OnPropertyChanged(new PropertyChangedEventArgs("SubCategory"));
			}
			get
			{
				if (_subCategory != null) _subCategoryID = _subCategory.ID;
				return _subCategoryID;
			}
		}

		private PaymentSubCategory _subCategory;
		/// <summary> 
		///SubCategory property.
		///</summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.QueryWrite)]
		[EntityDispositionNull(true)]
		public PaymentSubCategory SubCategory
		{
			set
			{
				if (_subCategory == value)
					return;
				// Same clone-aware short-cut as the other reference setters.
				if (!IsClone && (_subCategory == value || (_subCategory == null && value != null && _subCategoryID == value.ID && !value.ID.IsNull)
					))
					return;
				_subCategory = value;
				if (_subCategory != null) _subCategoryID = _subCategory.ID;
				else _subCategoryID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("SubCategory"));
			}
			get
			{
				// A null SubCategoryID leaves the getter returning null without a lookup.
				if (_subCategory == null && !_subCategoryID.IsNull)
					_subCategory = (PaymentSubCategory)EntityDomain.GetEntity(typeof(PaymentSubCategory), _subCategoryID);

				return _subCategory;
			}
		}

		private bool _isDefault = false;
		/// <summary> 
		///IsDefault property.
		///</summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.QueryWrite)]
		public bool IsDefault
		{
			set
			{
				// The event is raised only on an actual change.
				if (_isDefault == value)
					return;
				_isDefault = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IsDefault"));
			}
			get { return _isDefault; }
		}

		private EntityID _balanceTypeID = EntityID.Null;
		/// <summary> 
		///BalanceTypeID property.
		///</summary>
		[EntityExclude]
		public EntityID BalanceTypeID
		{
			set
			{
				if (_balanceTypeID == value)
					return;
				_balanceTypeID = value;
				_balanceType = null;
				OnPropertyChanged(new PropertyChangedEventArgs("BalanceType"));
			}
			get
			{
				if (_balanceType != null) _balanceTypeID = _balanceType.ID;
				return _balanceTypeID;
			}
		}

		private BalanceType _balanceType;
		/// <summary> 
		///BalanceType property.
		///</summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Warning)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.QueryWrite)]
		public BalanceType BalanceType
		{
			set
			{
				// Unlike the setters above, this short-cut does not test IsClone, so a clone also
				// ignores an unloaded object with a matching non-null ID.
				if (_balanceType == value || (_balanceType == null && value != null && _balanceTypeID == value.ID && !value.ID.IsNull))
					return;
				_balanceType = value;
				if (_balanceType != null) _balanceTypeID = _balanceType.ID;
				else _balanceTypeID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("BalanceType"));
			}
			get
			{
				if (_balanceType == null && !_balanceTypeID.IsNull)
					_balanceType = (BalanceType)EntityDomain.Load(typeof(BalanceType), _balanceTypeID);

				return _balanceType;
			}
		}

		/// <summary>
		/// The domain is passed to the base and is later used by the getters for lazy loading.
		/// </summary>
		public PaymentTypeCategoryItem(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
    }
}
