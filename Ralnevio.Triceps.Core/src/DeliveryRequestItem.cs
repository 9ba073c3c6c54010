/*
 * Delivery request line entity that stores its parent both as a lazily loaded DeliveryRequest
 * object and as its EntityID. The object property fetches through the entity domain only when an
 * ID is set and nothing is loaded yet. Setting the ID drops the loaded object, and both setters
 * raise the same DeliveryRequest change event.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Line of a delivery request.
	/// </summary>
	[EntityReplication(400)]
	[EntityCollection(typeof(DeliveryRequestItemCollection))]
	[EntityNonParameter]
	public class DeliveryRequestItem : EntitySecureBase
	{
		private DeliveryRequest _deliveryRequest = null;
		private EntityID _deliveryRequestID = EntityID.Null;

		protected DeliveryRequestItem()
		{
		}

		public DeliveryRequestItem(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Delivery request the line belongs to.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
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
				// Returns early for the same reference. It also returns early when nothing is
				// loaded yet but the value's non-null ID equals the stored one, so assigning a
				// request whose ID is already held raises no event.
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
				if (_deliveryRequest != null)
					_deliveryRequestID = _deliveryRequest.ID;
				return _deliveryRequestID;
			}
			set
			{
				if (_deliveryRequestID == value)
					return;
				_deliveryRequestID = value;
				_deliveryRequest = null;
				OnPropertyChanged(new PropertyChangedEventArgs("DeliveryRequest"));
			}
		}
	}
}
