/*
 * Defines a stored, audited payment-type entity; its attributes tell the entity framework how each
 * property is stored and shown. Every setter ignores equal values and otherwise raises
 * PropertyChanged, so bound views only hear real edits. BalanceType is kept as a lazily loaded
 * object plus an ID that stay in step. Items is fetched on first read and dropped by Reload so the
 * next read queries again.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities {
	/// <summary>
	/// Declares PaymentTypeCollection as the collection type and PaymentTypeND as the hidden type,
	/// with Name as the default property.
	/// </summary>
	[EntityReplication(91)]
	[EntityDefaultProperty("Name")]
	[EntityDescription("Административные")]
	[EntityCollection(typeof(PaymentTypeCollection))]
	[EntityHiddenType(typeof(PaymentType.PaymentTypeND))]
	public class PaymentType : EntityAuditedBase {
		/// <summary>
		/// Prefix
		/// </summary>
		private string _prefix;

		[EntityPropertyDefault]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string Prefix {
			get { 
				return _prefix; 
			} 
			set {
                        // Every setter in this class follows this pattern: an equal assignment
                        // returns before the field changes, so no PropertyChanged is raised.
                        if (_prefix == value) return;
				_prefix = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Prefix"));
			}
		}

		/// <summary>
		/// Name
		/// </summary>
		private string _name;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string Name {
			get { 
				return _name; 
			} 
			set {
                        if (_name == value) return;
				_name = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Name"));
			}
		}

		/// <summary>
		/// Items
		/// </summary>
		private PaymentTypeCategoryItemCollection _items;
		
		/// <summary>
		/// The collection is not mapped or laid out as a column and is hidden from display; its
		/// contents come from EntityDomain.List.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityDispositionSkip]
		[Ralnevio.Jacar.Data.Mapping.MapCollection]
		public PaymentTypeCategoryItemCollection Items {
			get { 
			    if (_items == null)	{
			        // A record with a null ID, or a clone, gets an empty collection and makes no
			        // domain call.
			        if (ID.IsNull || IsClone) { 
			          _items = new PaymentTypeCategoryItemCollection();
			        } else {
                    // Selects every PaymentTypeCategoryItem whose PaymentType property equals this
                    // instance.
                    Condition condition = new Condition(Expression.Equal(Expression.Property("PaymentType"), Expression.Constant(this)));
                    _items = (PaymentTypeCategoryItemCollection)EntityDomain.List(typeof(PaymentTypeCategoryItem), "Condition", condition);
			        }
                        // Runs for both branches, so the new and the queried collections both
                        // track all changes and are tied to this instance through the PaymentType
                        // property.
                        _items.TrackingAll = true;
                        _items.SetRelation(typeof(PaymentTypeCategoryItem), "PaymentType", this);
			        }
					return _items;
			} 
		}

		/// <summary>
		/// Default
		/// </summary>
		private bool _isDefault;

		[EntityDispositionType("tinyint")]
		[EntityPropertyDefault]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		[EntityDispositionIndex]		
		public bool IsDefault {
			get { 
				return _isDefault; 
			} 
			set {
                        if (_isDefault == value) return;
				_isDefault = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IsDefault"));
			}
		}

		/// <summary>
		/// Disabled
		/// </summary>
		private bool _isDisabled;

		[EntityPropertyDefault]
		[EntityDispositionType("tinyint")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		[EntityDispositionIndex]
		public bool IsDisabled {
			get { 
				return _isDisabled; 
			} 
			set {
                        if (_isDisabled == value) return;
				_isDisabled = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IsDisabled"));
			}
		}

		/// <summary>
		/// ForPayment
		/// </summary>
		private bool _isForPayment;

		/// <summary>
		/// This flag's stored default is 1 and it is declared non-nullable, while the in-memory
		/// field starts false until set or loaded.
		/// </summary>
		[EntityPropertyDefault]
		[EntityDispositionType("tinyint")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("1")]
		[EntityDispositionNull(false)]
		[EntityDispositionIndex]
		public bool IsForPayment {
			get { 
				return _isForPayment; 
			} 
			set {
                        if (_isForPayment == value) return;
				_isForPayment = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IsForPayment"));
			}
		}

		/// <summary>
		/// ForObligation
		/// </summary>
		private bool _isForObligation;

		[EntityDispositionType("tinyint")]
		[EntityPropertyDefault]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		[EntityDispositionNull(false)]
		[EntityDispositionIndex]
		public bool IsForObligation {
			get { 
				return _isForObligation; 
			} 
			set {
                        if (_isForObligation == value) return;
				_isForObligation = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IsForObligation"));
			}
		}

		/// <summary>
		/// Comment
		/// </summary>
		private string _comment;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(4000)]
		public string Comment {
			get { 
				return _comment; 
			} 
			set {
                        if (_comment == value) return;
				_comment = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
			}
		}

		/// <summary>
		/// BalanceType
		/// </summary>
		private BalanceType _balanceType;

		/// <summary>
		/// BalanceTypeID
		/// </summary>
		private EntityID _balanceTypeID = EntityID.Null;
		
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault]
		[EntityDispositionNull(true)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		public BalanceType BalanceType {
			get { 
				// Loads the BalanceType on first read when only its ID is known. With a null ID it
				// returns null without a lookup.
				if (_balanceType == null && !_balanceTypeID.IsNull) 
					_balanceType = (BalanceType)EntityDomain.Load(typeof(BalanceType), _balanceTypeID);
				return _balanceType;
			} 
			set {
                        // Returns early for the same instance. It also returns early when nothing
                        // is loaded and the new object's non-null ID equals the stored ID. For
                        // example, with ID 7 stored and no object, assigning an object with ID 7
                        // raises nothing and does not cache it.
                        if (_balanceType == value || _balanceType == null && value != null && _balanceTypeID == value.ID && !value.ID.IsNull) return;
				_balanceType = value;
				if (_balanceType != null) 
					_balanceTypeID = _balanceType.ID; 
				else 
					_balanceTypeID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("BalanceType"));
			}
		}
		
		[EntityExclude]
		public EntityID BalanceTypeID {
			get { 
				// While an object is cached, its current ID overrides the stored one, keeping the
				// pair in step.
				if (_balanceType != null) _balanceTypeID = _balanceType.ID;
				return _balanceTypeID;
			} 
			set {
                        if (_balanceTypeID == value) return;
				_balanceTypeID = value;
				// Clearing the cached object makes the getter load the entity for the new ID. The
				// change is reported as BalanceType, not BalanceTypeID.
				_balanceType = null;
				OnPropertyChanged(new PropertyChangedEventArgs("BalanceType"));
			}
		}

		#region Constructor

		public PaymentType(IEntityDomain entityDomain) : base(entityDomain) {}

		#endregion

		#region service function

		/// <summary>
		/// After the base reload, a loaded Items collection is discarded and Items is raised, so
		/// the next read runs the getter's query again.
		/// </summary>
		public override void Reload(bool onlyChilds) {
			base.Reload(onlyChilds);
			if (_items != null) {_items = null; OnPropertyChanged(new PropertyChangedEventArgs("Items"));}
		}

		#endregion

		internal class PaymentTypeND : PaymentType, IHiddenEntity {

			/// <summary>
			/// Sets only the ID and a fixed Name; every other property keeps its default.
			/// </summary>
			public PaymentTypeND(IEntityDomain entityDomain, EntityID id): base(entityDomain) {
				this.ID = id; 
				this.Name = " << Значение не доступно >> ";
			}
		}

	}

}
