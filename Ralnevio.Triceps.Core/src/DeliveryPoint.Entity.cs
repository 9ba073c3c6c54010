/*
 * Keeps a route point's owning delivery, lazily loaded from its EntityID through EntityDomain,
 * together with its integer position. Setting DeliveryID drops the cached delivery so the next
 * read reloads it. Both delivery paths raise Delivery.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Stop on a delivery's route; the points of a delivery are listed in Order.
	/// </summary>
	[EntityReplication(400)]
	[EntityCollection(typeof(DeliveryPointCollection))]
	[EntityNonParameter]
	public class DeliveryPoint : EntitySecureBase
	{
		private Delivery _delivery = null;
		private EntityID _deliveryID = EntityID.Null;
		/// <summary>
		/// Starts at 0, so new points share position 0 until they are set.
		/// </summary>
		private int _order = 0;

		protected DeliveryPoint()
		{
		}

		public DeliveryPoint(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Delivery the point belongs to.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Delivery Delivery
		{
			get
			{
				// No lookup when the ID is Null, and a loaded delivery stays cached.
				if (_delivery == null && !_deliveryID.IsNull)
					_delivery = EntityDomain.GetDelivery(_deliveryID);
				return _delivery;
			}
			set
			{
				// Returns without an event when only the ID is held and the new delivery carries
				// that ID. The next read then loads it.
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
				// The next Delivery read loads the delivery for the new ID.
				_delivery = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Delivery"));
			}
		}

		/// <summary>
		/// Position of the point on the route; DeliveryPointCollection.Sort orders by it.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		public int Order
		{
			get { return _order; }
			set
			{
				// Only a real change raises Order. Nothing here keeps positions unique or
				// contiguous.
				if (_order == value) return;
				_order = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Order"));
			}
		}
	}
}
