/*
 * Links one delivery with one delivery request through two lazily loaded references, each kept as
 * an object and an EntityID. The getters load from EntityDomain on first read and cache. The ID
 * setters drop the cache, and every change is reported under the object property's name. Delivery
 * is declared not null, while DeliveryRequest may be null.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Line of a delivery carrying one delivery request; storing a new line marks a packed request
	/// as assigned (TricepsSqlBuilder).
	/// </summary>
	[EntityReplication(400)]
	[EntityCollection(typeof(DeliveryItemCollection))]
	[EntityNonParameter]
	public class DeliveryItem : EntitySecureBase
	{
		/// <summary>
		/// Delivery cache, filled from _deliveryID by the getter.
		/// </summary>
		private Delivery _delivery = null;
		private EntityID _deliveryID = EntityID.Null;
		private DeliveryRequest _deliveryRequest = null;
		private EntityID _deliveryRequestID = EntityID.Null;

		protected DeliveryItem()
		{
		}

		public DeliveryItem(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Delivery the line belongs to.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Delivery Delivery
		{
			get
			{
				// No lookup when the ID is Null.
				if (_delivery == null && !_deliveryID.IsNull)
					_delivery = EntityDomain.GetDelivery(_deliveryID);
				return _delivery;
			}
			set
			{
				// Also returns when only the ID is held and the new delivery carries it. For
				// example, with _deliveryID 3, assigning delivery 3 stores nothing and raises no
				// event, and the next read loads delivery 3.
				if (_delivery == value || (_delivery == null && value != null && _deliveryID == value.ID && !value.ID.IsNull))
					return;
				_delivery = value;
				if (_delivery != null)
					_deliveryID = _delivery.ID;
				else
					_deliveryID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Delivery"));
			}
		}

		[EntityExclude]
		public EntityID DeliveryID
		{
			get
			{
				// A loaded delivery's ID overrides the stored one.
				if (_delivery != null)
					_deliveryID = _delivery.ID;
				return _deliveryID;
			}
			set
			{
				if (_deliveryID == value)
					return;
				_deliveryID = value;
				// Dropping the cache makes the next Delivery read load the new ID.
				_delivery = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Delivery"));
			}
		}

		/// <summary>
		/// Delivery request carried by the line.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public DeliveryRequest DeliveryRequest
		{
			get
			{
				if (_deliveryRequest == null && !_deliveryRequestID.IsNull)
					_deliveryRequest = EntityDomain.GetDeliveryRequest(_deliveryRequestID);
				return _deliveryRequest;
			}
			set
			{
				// Same skip rule as Delivery. Assigning null clears both the object and the ID.
				if (_deliveryRequest == value || (_deliveryRequest == null && value != null && _deliveryRequestID == value.ID && !value.ID.IsNull))
					return;
				_deliveryRequest = value;
				if (_deliveryRequest != null)
					_deliveryRequestID = _deliveryRequest.ID;
				else
					_deliveryRequestID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("DeliveryRequest"));
			}
		}

		[EntityExclude]
		public EntityID DeliveryRequestID
		{
			get
			{
				// A loaded request's ID overrides the stored one.
				if (_deliveryRequest != null)
					_deliveryRequestID = _deliveryRequest.ID;
				return _deliveryRequestID;
			}
			set
			{
				if (_deliveryRequestID == value)
					return;
				_deliveryRequestID = value;
				// The next DeliveryRequest read loads the request for the new ID, and the event is
				// named DeliveryRequest.
				_deliveryRequest = null;
				OnPropertyChanged(new PropertyChangedEventArgs("DeliveryRequest"));
			}
		}
	}
}
