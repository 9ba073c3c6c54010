/*
 * Formal document entity with registration fields (incoming document date and number, bill and act
 * numbers, payment documents), a contract string and a confirmation date-time. Its items are
 * loaded lazily through EntityDomain.ListWayBillItems, and TotalMoney is recomputed from those
 * items on every read. Reload discards the cached items so the next access loads them again.
 * AutocompleteAgent extends the base autocompletion by copying the contract from Target.
 */
using System;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using System.ComponentModel;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityCollection(typeof(WayBillCollection))]
	[EntityNonParameter]
	[EntityReplication(21)]
	public class WayBill: EntityFormalBase
	{
		#region " Construction "
		public WayBill( IEntityDomain entityDomain ): base (entityDomain){}
		#endregion
		private string _incomingDocumentDateAndNumber = "";
		[Category("RegistrationInfo")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Detail|EntityPropertyVisibilityStyle.Grid)]
		public string IncomingDocumentDateAndNumber
		{
			get{ return _incomingDocumentDateAndNumber; }
			set
			{
				if (_incomingDocumentDateAndNumber == value) return;
				_incomingDocumentDateAndNumber = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IncomingDocumentDateAndNumber"));
			}
		}

		private DateTime _incomingDocumentDate = new DateTime(1900,1,1);
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[Category("RegistrationInfo")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Grid|EntityPropertyVisibilityStyle.Detail)]
		public DateTime IncomingDocumentDate
		{
			get{ return _incomingDocumentDate; }
			set
			{
				if (_incomingDocumentDate == value) return;
				_incomingDocumentDate = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IncomingDocumentDate"));
			}
		}

		/// <summary>
		/// Unlike the other strings here, this one starts as null rather than an empty string.
		/// </summary>
		private string _paymentDocuments;
		[Category("RegistrationInfo")]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Auto)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Grid|EntityPropertyVisibilityStyle.Detail|EntityPropertyVisibilityStyle.List)]
		public string PaymentDocuments
		{
			get{ return _paymentDocuments; }
			set
			{
				if (_paymentDocuments == value) return;
				_paymentDocuments = value;
				OnPropertyChanged(new PropertyChangedEventArgs("PaymentDocuments"));
			}
		}

		private string _billNumber = "";
		[Category("RegistrationInfo")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Detail|EntityPropertyVisibilityStyle.Grid)]
        [EntityDispositionLength(50)]
		public string BillNumber
		{
			get{ return _billNumber; }
			set
			{
				if (_billNumber == value) return;
				_billNumber = value;
				OnPropertyChanged(new PropertyChangedEventArgs("BillNumber"));
			}
		}

		private string _actNumber = "";
		[Category("RegistrationInfo")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Detail | EntityPropertyVisibilityStyle.Grid)]
		[EntityDispositionLength(50)]
		public string ActNumber
		{
			get { return _actNumber; }
			set
			{
				if (_actNumber == value) return;
				_actNumber = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ActNumber"));
			}
		}

		public override void AutocompleteAgent(string agentPrefix, bool allowChangeName, bool allowChangeLegalInfo, bool allowChangeAddress)
		{
			base.AutocompleteAgent(agentPrefix, allowChangeName, allowChangeLegalInfo, allowChangeAddress);
			// Only the Target prefix touches the contract; a null Target leaves an empty string.
			if (agentPrefix == "Target")
				_contract = (Target != null ? Target.Contract : "");
			OnPropertyChanged(new PropertyChangedEventArgs("All"));
		}

		private string _contract;
		[EntityDispositionLength(100)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Grid | EntityPropertyVisibilityStyle.Detail | EntityPropertyVisibilityStyle.List)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Auto)]
		public string Contract
		{
			get {return _contract;}
			set
			{
				if (_contract == value) return;
				_contract = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Contract"));
			}
		}

		private DateTime _confirmDateTime = new DateTime(1900, 1, 1);
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Grid | EntityPropertyVisibilityStyle.Detail)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Auto)]
		public DateTime ConfirmDateTime
		{
			get { return _confirmDateTime; }
			set
			{
				if (_confirmDateTime == value) return;
				_confirmDateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ConfirmDateTime"));
			}
		}

		private WayBillItemCollection _items;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[EntityDispositionSkip]
		[MapCollection]
		[MapIgnore]
		public WayBillItemCollection Items
		{
			get
			{
				if (_items == null)
				{
					// New (null ID) or cloned waybills start with an empty collection; others
					// fetch their items from the domain.
					if (ID.IsNull || IsClone)
						_items = new WayBillItemCollection();
					else
						_items = EntityDomain.ListWayBillItems(this);
					_items.TrackingAll = true;
					// Both branches enable tracking and bind the collection to this waybill
					// through WayBillItem's WayBill property.
					_items.SetRelation(typeof(WayBillItem), "WayBill", this);
				}
				return _items;
			}
		}

		private double _totalMoney;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|
			EntityPropertyVisibilityStyle.Grid|
			EntityPropertyVisibilityStyle.Detail)]
        [EntityDispositionType("decimal(24,2)")]
		public override double TotalMoney
		{
			get
			{
				// The field is reset and summed anew on each read, so the result reflects the
				// current items. For example, items priced 10.5 with quantity 2 and 4 with
				// quantity 3 give 21 + 12 = 33.
				_totalMoney = 0;
				foreach (FormalItem item in Items)
				{
					// Each item is read as a FormalItem, and its Price is multiplied by its
					// MeasureQuantity.
					_totalMoney += item.Price*item.MeasureQuantity;
				}
				return _totalMoney;
			}
			set
			{
				// The incoming value, rounded to two places, is only compared with the last
				// computed total. When they differ, the total is summed again from the items and
				// TotalMoney is announced. For example, with a last total of 33, setting 33.004
				// rounds to 33 and returns at once.
				if (_totalMoney == Math.Round(value, 2)) return;
				_totalMoney = 0;
				foreach (FormalItem item in Items)
				{
					_totalMoney += item.Price*item.MeasureQuantity;
				}
				OnPropertyChanged(new PropertyChangedEventArgs("TotalMoney"));
			}
		}

		public override void Reload(bool onlyChilds)
		{
			base.Reload(onlyChilds);
			// Only an already loaded item list is dropped and announced; the next Items read
			// rebuilds it from the domain.
			if (_items != null)
			{
				_items = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Items"));
			}
		}
	}
}
