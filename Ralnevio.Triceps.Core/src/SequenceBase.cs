/*
 * Two abstract entity bases for sequence records. SequenceBase links a record to an incoming and
 * an outgoing entity of any TricepsEntityBase type, each kept as a cached object, a runtime type
 * name and an EntityID. It also holds in and out timestamps that start at 1 January 1900.
 * QuantitySequenceBase adds a product, a measure and two quantities rounded to five decimals,
 * where MeasureQuantity is Quantity times CurrentTransitionRate(). The two quantities are kept in
 * step only while the entity is a clone and not initializing. Throughout, setting an ID clears the
 * cached object, and the getter reloads it from EntityDomain on the next read.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;


namespace Ralnevio.Triceps.Core.Entities {
	[EntityDefaultProperty("Quantity")]
	[EntityCollection(typeof(SequenceBaseCollection))]
	[EntityNonParameter()]
	public abstract class SequenceBase : EntitySecureBase {
		
		protected SequenceBase(IEntityDomain entityDomain) : base(entityDomain) { }
		
		#region properties

		
		/// <summary>
		/// ReferenceIn is kept as object, type name and ID, because GetReference needs both the
		/// name and the ID to load it.
		/// </summary>
		private TricepsEntityBase _referenceIn = null;
		private string _referenceInType = null;
		private EntityID _referenceInID = EntityID.Null;
		
		[EntityPropertyReplication(ReplicationDirection.ManyToOne)]
		[EntityDispositionIndex()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		public string ReferenceInType {
			get {
				return _referenceInType;
			}
			// Setting the type name alone leaves the cached object and the ID as they are; once
			// the cache is cleared, the next load uses this name with the stored ID.
			set {
				if (_referenceInType == value) return;
				_referenceInType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ReferenceInType"));
			}
		}
		[EntityPropertyReplication(ReplicationDirection.ManyToOne)]
		[EntityExclude()]
		public EntityID ReferenceInID {
			get {
				if (_referenceIn!=null) _referenceInID = _referenceIn.ID;
				return _referenceInID;
			}
			// Clears the cached object, so the next ReferenceIn read reloads it with this ID and
			// the current ReferenceInType. The event is raised as "ReferenceIn".
			set {
				if (_referenceInID == value) return;
				_referenceInID = value;
				_referenceIn = null;
				OnPropertyChanged(new PropertyChangedEventArgs("ReferenceIn"));
			}
		}
		
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Key)]
		[MapIgnore()]
		public TricepsEntityBase ReferenceIn {
			get {
				if (_referenceIn==null && !_referenceInID.IsNull)
					_referenceIn = EntityDomain.GetReference(_referenceInType, _referenceInID);
				return _referenceIn;
			}
			set {
				// Compares by reference only; there is no shortcut here for a value with an equal
				// ID.
				if (_referenceIn==value) return;
				_referenceIn = value;
				if (_referenceIn!=null)
					_referenceInID = _referenceIn.ID;
				else
					_referenceInID = EntityID.Null;
				// The type name is GetType().Name, the runtime class name without its namespace. A
				// null reference clears both the ID and the type, and only "ReferenceIn" is raised
				// for all three fields.
				if (_referenceIn==null)
					_referenceInType = null;
				else
					_referenceInType = _referenceIn.GetType().Name;
				OnPropertyChanged(new PropertyChangedEventArgs("ReferenceIn"));
			}
		}

		
		/// <summary>
		/// Same object, type name and ID trio as ReferenceIn, for the outgoing side; its three
		/// properties follow the same rules.
		/// </summary>
		private TricepsEntityBase _referenceOut = null;
		private string _referenceOutType = null;
		private EntityID _referenceOutID = EntityID.Null;
		
		[EntityPropertyReplication(ReplicationDirection.ManyToOne)]
		[EntityDispositionIndex()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		public string ReferenceOutType {
			get {
				return _referenceOutType;
			}
			set {
				if (_referenceOutType == value) return;
				_referenceOutType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ReferenceOutType"));
			}
		}
		[EntityPropertyReplication(ReplicationDirection.ManyToOne)]
		[EntityExclude()]
		public EntityID ReferenceOutID {
			get {
				if (_referenceOut!=null) _referenceOutID = _referenceOut.ID;
				return _referenceOutID;
			}
			set {
				if (_referenceOutID == value) return;
				_referenceOutID = value;
				_referenceOut = null;
				OnPropertyChanged(new PropertyChangedEventArgs("ReferenceOut"));
			}
		}
		
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Key)]
		[MapIgnore()]
		public TricepsEntityBase ReferenceOut {
			get {
				if (_referenceOut==null && !_referenceOutID.IsNull)
					_referenceOut = EntityDomain.GetReference(_referenceOutType, _referenceOutID);
				return _referenceOut;
			}
			set {
				if (_referenceOut==value) return;
				_referenceOut = value;
				if (_referenceOut!=null)
					_referenceOutID = _referenceOut.ID;
				else
					_referenceOutID = EntityID.Null;
				if (_referenceOut==null)
					_referenceOutType = null;
				else
					_referenceOutType = _referenceOut.GetType().Name;
				OnPropertyChanged(new PropertyChangedEventArgs("ReferenceOut"));
			}
		}
		
		/// <summary>
		/// Starts at 1 January 1900, the same date given to MapNullValue, rather than at
		/// DateTime.MinValue; DateTimeOut does the same.
		/// </summary>
		private DateTime _dateTimeIn = new DateTime(1900, 1, 1);
		
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		[EntityDispositionIndex()]
		[Ralnevio.Jacar.Data.Mapping.MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime DateTimeIn {
			get {
				return _dateTimeIn;
			}
			set {
				if (_dateTimeIn == value) return;
				_dateTimeIn = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateTimeIn"));
			}
		}
		
		private DateTime _dateTimeOut = new DateTime(1900, 1, 1);
		
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		[EntityDispositionIndex()]
		[Ralnevio.Jacar.Data.Mapping.MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime DateTimeOut {
			get {
				return _dateTimeOut;
			}
			set {
				if (_dateTimeOut == value) return;
				_dateTimeOut = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateTimeOut"));
			}
		}
		#endregion properties
	}
	
	/// <summary>
	/// Adds a product, a measure and two quantities. Quantity and MeasureQuantity are tied by
	/// MeasureQuantity = Quantity × CurrentTransitionRate(), but only when a quantity setter runs
	/// on a clone that is not initializing. Otherwise each quantity is stored on its own.
	/// </summary>
	public abstract class QuantitySequenceBase : SequenceBase {
		
		protected QuantitySequenceBase(IEntityDomain entityDomain) : base(entityDomain) { }
		
		#region properties
		
		/// <summary>
		/// Protected, so subclasses can write it without the rounding and syncing the setter does.
		/// </summary>
		protected double _quantity = 0d;
		
		[EntityDispositionType("decimal(24,5)")]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Key)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired|EntityPropertyVisibilityStyle.ShownBinding)]
		public double Quantity {
			get {
				return _quantity;
			}
			set {
				// The value is rounded to five decimals before both the compare and the store:
				// with 2.0 stored, setting 2.000001 rounds to 2.0 and returns without an event.
				if (_quantity == Math.Round(value, 5)) return;
				_quantity = Math.Round(value, 5);
				// The non-short-circuit & gives the same result as && here. The converted amount
				// comes from the unrounded value and is written straight to the field, so the
				// MeasureQuantity setter does not run back. For example, 0.333333 at rate 3 stores
				// Quantity 0.33333 but MeasureQuantity 1.0, not 0.99999.
				if (IsClone & !IsInitializing)
				{
					this._measureQuantity = Math.Round(value * this.CurrentTransitionRate(), 5);
					OnPropertyChanged(new PropertyChangedEventArgs("MeasureQuantity"));
				}
				OnPropertyChanged(new PropertyChangedEventArgs("Quantity"));
			}
		}
		[EntityPropertyReplication(ReplicationDirection.ManyToOne)]
		[MapIgnore(), EntityDispositionSkip()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		public int QuantityValue {
			get {
				return Convert.ToInt32(this.Quantity);
			}
			set {
				// The compare uses the rounded reading: with Quantity 2.4, setting 2 returns early
				// and Quantity stays 2.4. Otherwise the Quantity setter's events fire before
				// "QuantityValue".
				if (this.QuantityValue == value) return;
				this.Quantity = Convert.ToDouble(value);
				OnPropertyChanged(new PropertyChangedEventArgs("QuantityValue"));
			}
		}
		
		private bool _fQuantity = false;
		
		[EntityDispositionType("tinyint")]
		[EntityDispositionDefault("0")]
		public bool FQuantity {
			get {
				return _fQuantity;
			}
			set {
				if (_fQuantity == value) return;
				_fQuantity = value;
				OnPropertyChanged(new PropertyChangedEventArgs("FQuantity"));
			}
		}
		
		/// <summary>
		/// Measure uses the same cached object plus ID pair as the references above, loaded through
		/// GetMeasure.
		/// </summary>
		protected Measure _measure = null;
		protected EntityID _measureID;
		
		[EntityExclude()]
		[EntityDispositionNull(true)]
		public EntityID MeasureID {
			get {
				if (_measure!=null) _measureID = _measure.ID;
				return _measureID;
			}
			set {
				if (_measureID == value) return;
				_measureID = value;
				_measure = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Measure"));
			}
		}
		
		[EntityDispositionNull(true)]
		[MapIgnore()]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Key)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		public Measure Measure {
			get {
				if (_measure == null && !_measureID.IsNull)
					_measure = EntityDomain.GetMeasure(_measureID);
				return _measure;
			}
			set {
				// This equal-ID shortcut applies whether or not the entity is a clone. Changing
				// the measure recomputes neither quantity; only the next quantity set uses the new
				// rate.
				if (_measure == value || (_measure == null && value != null && _measureID == value.ID && !value.ID.IsNull)) return;
				_measure = value;
				if (_measure != null)
					_measureID = _measure.ID;
				else
					_measureID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Measure"));
			}
		}
		
		protected double _measureQuantity = 0d;
		
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Key)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired|EntityPropertyVisibilityStyle.ShownBinding)]
		[EntityDispositionType("decimal(24,5)")]
		public double MeasureQuantity {
			get {
				return _measureQuantity;
			}
			set {
				if (_measureQuantity == Math.Round(value, 5)) return;
				// A clone that is not initializing derives Quantity by dividing by the rate: 36 at
				// rate 12 gives 3. Quantity is announced before _measureQuantity is assigned, so a
				// Quantity handler still reads the old MeasureQuantity.
				if (IsClone & !IsInitializing)
				{
					_quantity = Math.Round(value / this.CurrentTransitionRate(), 5);
					OnPropertyChanged(new PropertyChangedEventArgs("Quantity"));
				}
				_measureQuantity = Math.Round(value, 5);
				OnPropertyChanged(new PropertyChangedEventArgs("MeasureQuantity"));
			}
		}
		/// <summary>
		/// The rate is 1 when there is no product, or when the measure is the product's default or
		/// not among its measures. If several entries match, the last one wins.
		/// </summary>
		public double CurrentTransitionRate() {
			double rate = 1d;
			// Reads Product, so a product known only by ID is loaded first.
			if (this.Product!=null) {
				if (this.Measure!=this._product.DefaultMeasure) {
					foreach (ProductMeasure productMeasure in this._product.ProductMeasures)
					{
						// this.Measure is read through its getter, so a measure known only by ID
						// is loaded on the first pass. A match with Rate 12 makes 1 unit of
						// Quantity equal 12 of MeasureQuantity.
						if (productMeasure.Measure==this.Measure)
							rate = productMeasure.Rate;
					}
				}
			}
			return rate;
		}
		
		/// <summary>
		/// Product is held like Measure and loaded through GetProduct; changing it leaves both
		/// quantities as they are.
		/// </summary>
		protected Product _product = null;
		protected EntityID _productID = EntityID.Null;
		
		[EntityExclude()]
		public EntityID ProductID {
			get {
				if (_product!=null) _productID = _product.ID;
				return _productID;
			}
			set {
				if (_productID == value) return;
				_productID = value;
				_product = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Product"));
			}
		}
		
		[MapIgnore()]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Key)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		[EntityDispositionNull(true)]
		public Product Product {
			get {
				if (_product == null && !_productID.IsNull)
					_product = EntityDomain.GetProduct(_productID);
				return _product;
			}
			set {
				if (_product == value || (_product == null && value != null && _productID == value.ID && !value.ID.IsNull)) return;
				_product = value;
				if (_product != null)
					_productID = _product.ID;
				else
					_productID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Product"));
			}
		}
		#endregion properties
	}
}
