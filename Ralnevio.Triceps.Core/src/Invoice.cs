/*
 * Invoice entity holding due and payment dates, acceptance details and its lines, which are loaded
 * lazily from the entity domain. Setters store a private field and raise PropertyChanged only when
 * the value differs. TotalMoney is derived from the lines, the accepting user is cached against a
 * stored ID, and Reload drops loaded lines so they are fetched again.
 */
namespace Ralnevio.Triceps.Core.Entities
{
	using System;
	using System.ComponentModel;
	using Ralnevio.Jacar.Entity;
	using Ralnevio.Jacar.Data.Mapping;

	[EntityReplication(200)]
	[EntityCollection(typeof(InvoiceCollection))]
	[EntityNonParameter]
	public class Invoice : EntityFormalBase
	{
		public Invoice(IEntityDomain entityDomain) : base(entityDomain) { }

		private InvoiceItemCollection _items;
		private User _acceptedBy;
		/// <summary>
		/// The 1900-01-01 defaults equal the date named in the MapNullValue attributes, so unset
		/// dates carry that value.
		/// </summary>
		private DateTime _dueDateTime = new DateTime(1900, 1, 1);
		private DateTime _paymentDateTime = new DateTime(1900, 1, 1);
		private double _totalMoney = 0;
		private bool	_accepted = false;
		private EntityID _acceptedByID = EntityID.Null;
		private DateTime _acceptedDateTime = new DateTime(1900, 1, 1);

		#region --- Аналитика накладной ---

		/// <summary>
		/// Дата выполнения
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.CurrentDateTime)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[Category("RegistrationInfo")]
		public DateTime DueDateTime
		{
			get	{ return _dueDateTime; }
			set
			{
				if(_dueDateTime == value)
					return;
				
				_dueDateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DueDateTime"));
			}
		}

		/// <summary>
		/// Дата платежа
		/// </summary>
		[Category("RegistrationInfo")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.CurrentDateTime)]
		public DateTime PaymentDateTime
		{
			get	{ return _paymentDateTime; }
			set
			{
				if(_paymentDateTime == value)
					return;
				
				_paymentDateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs("PaymentDateTime"));
			}
		}

		/// <summary>
		/// Коллекция строк документа
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[MapIgnore]
		[MapCollection]
		[EntityDispositionSkip]
		public InvoiceItemCollection Items
		{
			get
			{
				if(_items == null)
				{
					// An unsaved invoice (null ID) or a clone gets an empty collection without a
					// domain query; otherwise the lines come from EntityDomain.ListInvoiceItems
					// for this invoice.
					if(this.ID.IsNull || this.IsClone)
						_items = new InvoiceItemCollection();
					else
						_items = this.EntityDomain.ListInvoiceItems(this);

					_items.TrackingAll = true;

					// Tracking and the InvoiceItem relation named Invoice are set only when the
					// collection is first created here.
					_items.SetRelation(typeof(InvoiceItem), "Invoice", this);
				}

				return _items;
			}
		}

		/// <summary>
		/// Общая сумма
		/// </summary>
		[EntityDispositionType("decimal(24,2)")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		public override double TotalMoney
		{
			get
			{
				_totalMoney = 0;
				foreach(InvoiceItem li in this.Items)
				{
					_totalMoney += li.Price * li.MeasureQuantity;
				}

				return _totalMoney;
			}
			set
			{
				// The incoming value is compared after rounding to two decimals. During
				// initialization the rounded value is stored; otherwise it is ignored and the sum
				// is recomputed from Items.
				if(_totalMoney == Math.Round(value, 2))
					return;
				
				if(this.IsInitializing)
					_totalMoney = Math.Round(value, 2);
				else {
					_totalMoney = 0;
					foreach(InvoiceItem li in this.Items)
					{
						_totalMoney += li.Price * li.MeasureQuantity;
					}
				}

				OnPropertyChanged(new PropertyChangedEventArgs("TotalMoney"));
			}
		}

		/// <summary>
		/// Признак выполнения
		/// </summary>
		[Category("Acceptance")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[EntityDispositionDefault("0")]
		public bool Accepted
		{
			get { return _accepted; }
			set
			{
				if(_accepted == value)
					return;
				
				_accepted = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Accepted"));
			}
		}

		/// <summary>
		/// Пользователь, подтвердивший выполнение аналитики
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[MapIgnore]
		[Category("Acceptance")]
		public User AcceptedBy
		{
			get
			{
				if(_acceptedBy == null && !_acceptedByID.IsNull)
					_acceptedBy = this.EntityDomain.GetUser(_acceptedByID);

				return _acceptedBy;
			}
			set
			{
				// No change is raised for the same instance, nor when no user is cached but the
				// incoming user's non-null ID already equals the stored ID.
				if(_acceptedBy == value || (_acceptedBy == null && value != null && _acceptedByID == value.ID && !value.ID.IsNull))
					return;
				
				_acceptedBy = value;
				if(_acceptedBy != null)
					_acceptedByID = _acceptedBy.ID;
				else
					_acceptedByID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("AcceptedBy"));
			}
		}

		/// <summary>
		/// Идентификатор пользователя, подтвердившего выполнение аналитики
		/// </summary>
		[EntityExclude]
		public EntityID AcceptedByID
		{
			get
			{
				if(_acceptedBy != null)
					_acceptedByID = _acceptedBy.ID;

				return _acceptedByID;
			}
			set
			{
				if(_acceptedByID == value)
					return;
				
				_acceptedByID = value;
				// Clearing the cached user makes the next AcceptedBy read fetch the user for the
				// new ID from the domain; the change is raised under the AcceptedBy name.
				_acceptedBy = null;
				OnPropertyChanged(new PropertyChangedEventArgs("AcceptedBy"));
			}
		}

		/// <summary>
		/// Дата операции
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[Category("Acceptance")]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime AcceptedDateTime
		{
			get	{ return _acceptedDateTime; }
			set
			{
				if(_acceptedDateTime == value)
					return;
				
				_acceptedDateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs("AcceptedDateTime"));
			}
		}

		#endregion

		public override void AutocompleteAgent(string agentPrefix, bool allowChangeName, bool allowChangeLegalInfo, bool allowChangeAddress)
		{
			base.AutocompleteAgent (agentPrefix, allowChangeName, allowChangeLegalInfo, allowChangeAddress);
			// A single change named All follows the base autocomplete instead of one change per
			// property.
			OnPropertyChanged(new PropertyChangedEventArgs("All"));
		}

		protected override string GetAdditionalInfo(Agent agent, string additionalInfo)
		{
			if(agent == null)
				return additionalInfo;

			string phone = null;
			string mobilePhone = null;
			// Primary contacts with non-blank values are gathered into a phone list and a cell
			// phone list, each entry written as тел. and the value; for example, phones 111 and
			// 222 give тел. 111, тел. 222.
			foreach(Contact contact in agent.Contacts)
			{
				if(contact.Primary && contact.Value != null && contact.Value.Trim().Length > 0)
				{
					if(contact.Type == ContactType.Phone)
						if(phone == null)
							phone = string.Format("тел. {0}", contact.Value);
						else
							phone += string.Format(", тел. {0}", contact.Value);

					if(contact.Type == ContactType.CellPhone)
						if(mobilePhone == null)
							mobilePhone = string.Format("тел. {0}", contact.Value);
						else
							mobilePhone += string.Format(", тел. {0}", contact.Value);
				}
			}

			if(phone != null || mobilePhone != null)
			{
				// Only the phone list is used when present, otherwise the cell phone list; it is
				// appended after a comma to non-blank info, or replaces null or blank info.
				if(additionalInfo != null && additionalInfo.Trim().Length > 0)
					additionalInfo += string.Format(", {0}", phone != null ? phone : mobilePhone);
				else
					additionalInfo = string.Format("{0}", phone != null ? phone : mobilePhone);

				return additionalInfo;
			}
			else
				return additionalInfo;
		}

		public override void Reload(bool onlyChilds)
		{
			base.Reload (onlyChilds);
			if(_items != null)
			{
				// Dropping the loaded lines makes the next Items read query the domain again; no
				// change is raised if they were never loaded.
				_items = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Items"));
			}
		}
	}
}
