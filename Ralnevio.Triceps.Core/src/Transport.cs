/*
 * Workflow entity for moving goods between two warehouses, with send and receive times, a product
 * total and a child list of TransportItem records. Each warehouse is kept as a lazily loaded
 * instance paired with its EntityID and is resolved through the domain's GetWarehouse. The item
 * list is built on first access, either empty or loaded from the domain. Reload rebuilds the list
 * only when it had already been loaded. Setters skip unchanged values and raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Elvezo.Collections;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityCollection(typeof(TransportCollection))]
	[EntityReplication(13)]
	public class Transport : EntityWorkflowBase
	{
		private Warehouse _from, _to;
		private TransportItemCollection _items;
		
		/// <summary>
		/// 1900-01-01 is the same value passed to MapNullValue on the date properties, so an unset
		/// time starts at that mapped null value.
		/// </summary>
		private DateTime _sendDateTime = new DateTime(1900, 1, 1);
		private DateTime _receiveDateTime = new DateTime(1900, 1, 1);
		private double _totalProducts;
		private EntityID _fromID = EntityID.Null;
		private EntityID _toID = EntityID.Null;

		//#####################
		// Constructors
		//#####################
		public Transport(IEntityDomain entityDomain) : base(entityDomain) { }
		
		//#####################
		// Entity Properties
		//#####################
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Print)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create | EntityPropertyDefaultStyle.Move)]
		[MapIgnore]
		[EntityDispositionNull(false)]
		public Warehouse From
		{
			get
			{
				if (_from == null && !_fromID.IsNull) _from = this.EntityDomain.GetWarehouse(_fromID);
				return _from;
			}
			set
			{
				// Returns early for the same instance. It also returns early when nothing is
				// loaded yet and the incoming warehouse carries the stored non-null ID: after
				// FromID = X, assigning the warehouse with ID X leaves it unloaded and raises no
				// event.
				if (_from == value || (_from == null && value != null && _fromID == value.ID && !value.ID.IsNull)) return;
				_from = value;
				if (_from != null) _fromID = _from.ID;
				else _fromID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("From"));
			}
		}

		[EntityExclude]
		public EntityID FromID
		{
			get
			{
				if (_from != null) _fromID = _from.ID;
				return _fromID;
			}
			set
			{
				if (_fromID == value) return;
				_fromID = value;
				// Clearing the instance forces the From getter to fetch the warehouse for the new
				// ID.
				_from = null;
				OnPropertyChanged(new PropertyChangedEventArgs("From"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Print)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create | EntityPropertyDefaultStyle.Move)]
		[MapIgnore]
		[EntityDispositionNull(false)]
		public Warehouse To
		{
			get
			{
				if (_to == null && !_toID.IsNull) _to = this.EntityDomain.GetWarehouse(_toID);
				return _to;
			}
			set
			{
				// Same early-return rule as From.
				if (_to == value || (_to == null && value != null && _toID == value.ID && !value.ID.IsNull)) return;
				_to = value;
				if (_to != null) _toID = _to.ID;
				else _toID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("To"));
			}
		}

		[EntityExclude]
		public EntityID ToID
		{
			get
			{
				if (_to != null) _toID = _to.ID;
				return _toID;
			}
			set
			{
				if (_toID == value) return;
				_toID = value;
				_to = null;
				OnPropertyChanged(new PropertyChangedEventArgs("To"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Print)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create | EntityPropertyDefaultStyle.Move)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime SendDateTime
		{
			get { return _sendDateTime; }
			set
			{
				if (_sendDateTime == value) return;
				_sendDateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs("SendDateTime"));
			}
		}
		
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Print)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create | EntityPropertyDefaultStyle.Move)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime ReceiveDateTime
		{
			get { return _receiveDateTime; }
			set
			{
				if (_receiveDateTime == value) return;
				_receiveDateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ReceiveDateTime"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Print)]
		[EntityDispositionType("decimal(24,5)")]
		public double TotalProducts
		{
			get { return _totalProducts; }
			set
			{
				// Values are rounded to five decimals, matching the decimal(24,5) column, before
				// comparing. With 1.23457 stored, setting 1.234571 rounds to the same number and
				// changes nothing.
				if (_totalProducts == Math.Round(value, 5)) return;
				_totalProducts = Math.Round(value, 5);
				OnPropertyChanged(new PropertyChangedEventArgs("TotalProducts"));
			}
		}
		
		//#####################
		// Entity Collections
		//#####################
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[MapCollection]
		[MapIgnore]
		[EntityDispositionSkip]
		public TransportItemCollection Items
		{
			get
			{
				if (_items == null)
				{
					// A new or cloned transport gets an empty collection instead of querying the
					// domain by its ID.
					if (this.ID.IsNull || this.IsClone) _items = new TransportItemCollection();
					else _items = this.EntityDomain.ListTransportItems(this);
					// Both steps run for either source, so a new list and a loaded list are
					// configured alike. SetRelation receives the item type, the property name
					// Transport and this entity.
					_items.TrackingAll = true;
					_items.SetRelation(typeof(TransportItem), "Transport", this);
				}
				return _items;
			}
		}
		
		//#####################
		// Refreshing
		//#####################
		public override void Reload(bool onlyChilds)
		{
			base.Reload(onlyChilds);
			// Only a list that was already loaded is rebuilt. Setting it to null lets the Items
			// getter fetch a fresh one, whose entries are then reloaded in turn before Items is
			// announced as changed.
			if (_items != null)
			{
				_items = null;
				foreach (TransportItem entity in Items) entity.Reload(onlyChilds);
				OnPropertyChanged(new PropertyChangedEventArgs("Items"));
			}
		}
	}
}
