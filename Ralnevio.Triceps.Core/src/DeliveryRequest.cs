/*
 * A workflow document holding an optional delivery, kept as a cached Delivery plus an EntityID and
 * loaded from EntityDomain on first read. Setting either side keeps the other in step and raises
 * Delivery.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Delivery request document ("З-" numbers); once packed, it is assigned to a delivery.
	/// </summary>
	[EntityReplication(201)]
	[EntityCollection(typeof(DeliveryRequestCollection))]
	public class DeliveryRequest : EntityWorkflowBase
	{
		private Delivery _delivery = null;
		private EntityID _deliveryID = EntityID.Null;

		protected DeliveryRequest()
		{
		}

		public DeliveryRequest(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Delivery the request is assigned to; null until it is assigned.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Delivery Delivery
		{
			get
			{
				// While _deliveryID is Null, no lookup runs and null comes back, which is the
				// unassigned state.
				if (_delivery == null && !_deliveryID.IsNull)
					_delivery = EntityDomain.GetDelivery(_deliveryID);
				return _delivery;
			}
			set
			{
				// Returns without an event when only the ID is held and the new delivery carries
				// it. Assigning null clears the assignment.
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
				if (_delivery != null)
					_deliveryID = _delivery.ID;
				return _deliveryID;
			}
			set
			{
				if (_deliveryID == value)
					return;
				_deliveryID = value;
				// The next read loads the delivery for the new ID. Setting EntityID.Null leaves
				// the request unassigned.
				_delivery = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Delivery"));
			}
		}
	}
}
