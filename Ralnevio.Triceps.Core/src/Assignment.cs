/*
 * Work-order entity whose warehouse, vehicle, customer, mechanic and examiner links each use the
 * same pair of fields: a cached object and its EntityID. An object getter loads from the entity
 * domain only when the object is null and the ID is set. An object setter stores both fields and
 * raises PropertyChanged under the object property's name. An ID setter clears the cached object
 * so the next read reloads it. The two work times are plain values whose 1900-01-01 default
 * matches the date their mapping treats as null.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Work order of the service station (number prefix "ЗН-"), a workflow document; its service,
	/// material, operation, product and post lines refer to it.
	/// </summary>
	[EntityReplication(80)]
	[EntityCollection(typeof(AssignmentCollection))]
	[EntityDescription("СТО")]
	public class Assignment : EntityWorkflowBase
	{
		private Warehouse _warehouse;
		private EntityID _warehouseID = EntityID.Null;
		private Vehicle _vehicle;
		private EntityID _vehicleID = EntityID.Null;
		private Agent _customer;
		private EntityID _customerID = EntityID.Null;
		private Mechanic _mechanic;
		private EntityID _mechanicID = EntityID.Null;
		private Mechanic _examiner;
		private EntityID _examinerID = EntityID.Null;
		/// <summary>
		/// Both times start at the same date that MapNullValue names, so a new order keeps that
		/// value until a time is set.
		/// </summary>
		private DateTime _dateTimeIn = new DateTime(1900, 1, 1);
		private DateTime _dateTimeOut = new DateTime(1900, 1, 1);

		protected Assignment()
		{
		}

		public Assignment(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Warehouse the parts for the order are taken from.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Warehouse Warehouse
		{
			get
			{
				// After the first read the loaded warehouse is cached, so later reads make no
				// domain call until WarehouseID is changed.
				if (_warehouse == null && !_warehouseID.IsNull)
					_warehouse = EntityDomain.GetWarehouse(_warehouseID);
				return _warehouse;
			}
			set
			{
				if (_warehouse == value)
					return;
				// Outside a clone, assigning a warehouse whose non-null ID equals the stored ID
				// while nothing is loaded leaves both fields as they are and raises no event. On a
				// clone the warehouse is stored and the event is always raised.
				if (!IsClone && _warehouse == null && value != null && _warehouseID == value.ID && !value.ID.IsNull)
					return;

				_warehouse = value;
				_warehouseID = _warehouse != null ? _warehouse.ID : EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
			}
		}

		[EntityExclude]
		public EntityID WarehouseID
		{
			get
			{
				// Refreshes the ID from the loaded warehouse, so an ID it gets after being
				// assigned is still returned.
				if (_warehouse != null)
					_warehouseID = _warehouse.ID;
				return _warehouseID;
			}
			set
			{
				if (_warehouseID == value)
					return;
				_warehouseID = value;
				// The event names "Warehouse", not "WarehouseID", so listeners see one property
				// for both ways of setting the link.
				_warehouse = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
			}
		}

		/// <summary>
		/// Vehicle being serviced.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Vehicle Vehicle
		{
			get
			{
				if (_vehicle == null && !_vehicleID.IsNull)
					_vehicle = EntityDomain.GetVehicle(_vehicleID);
				return _vehicle;
			}
			set
			{
				if (_vehicle == value)
					return;
				// Same no-op rule as Warehouse: a matching non-null ID with no vehicle loaded,
				// outside a clone, changes nothing.
				if (!IsClone && _vehicle == null && value != null && _vehicleID == value.ID && !value.ID.IsNull)
					return;

				_vehicle = value;
				_vehicleID = _vehicle != null ? _vehicle.ID : EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Vehicle"));
			}
		}

		[EntityExclude]
		public EntityID VehicleID
		{
			get
			{
				if (_vehicle != null)
					_vehicleID = _vehicle.ID;
				return _vehicleID;
			}
			set
			{
				if (_vehicleID == value)
					return;
				_vehicleID = value;
				_vehicle = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Vehicle"));
			}
		}

		/// <summary>
		/// Customer of the order.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Agent Customer
		{
			get
			{
				// The customer is looked up with GetAgent, so it is an Agent entity fetched by
				// this ID.
				if (_customer == null && !_customerID.IsNull)
					_customer = EntityDomain.GetAgent(_customerID);
				return _customer;
			}
			set
			{
				if (_customer == value)
					return;
				// The same rule as the other links: an equal non-null ID with no customer loaded,
				// outside a clone, is a no-op.
				if (!IsClone && _customer == null && value != null && _customerID == value.ID && !value.ID.IsNull)
					return;

				_customer = value;
				_customerID = _customer != null ? _customer.ID : EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Customer"));
			}
		}

		[EntityExclude]
		public EntityID CustomerID
		{
			get
			{
				if (_customer != null)
					_customerID = _customer.ID;
				return _customerID;
			}
			set
			{
				if (_customerID == value)
					return;
				_customerID = value;
				_customer = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Customer"));
			}
		}

		/// <summary>
		/// Mechanic doing the work.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Mechanic Mechanic
		{
			get
			{
				// Unlike the other links, the mechanic is fetched through the generic GetEntity
				// with the Mechanic type and then cast.
				if (_mechanic == null && !_mechanicID.IsNull)
					_mechanic = (Mechanic)EntityDomain.GetEntity(typeof(Mechanic), _mechanicID);
				return _mechanic;
			}
			set
			{
				if (_mechanic == value)
					return;
				if (!IsClone && _mechanic == null && value != null && _mechanicID == value.ID && !value.ID.IsNull)
					return;

				_mechanic = value;
				_mechanicID = _mechanic != null ? _mechanic.ID : EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Mechanic"));
			}
		}

		[EntityExclude]
		public EntityID MechanicID
		{
			get
			{
				if (_mechanic != null)
					_mechanicID = _mechanic.ID;
				return _mechanicID;
			}
			set
			{
				if (_mechanicID == value)
					return;
				_mechanicID = value;
				_mechanic = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Mechanic"));
			}
		}

		/// <summary>
		/// Mechanic checking the work.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Mechanic Examiner
		{
			get
			{
				if (_examiner == null && !_examinerID.IsNull)
					_examiner = (Mechanic)EntityDomain.GetEntity(typeof(Mechanic), _examinerID);
				return _examiner;
			}
			set
			{
				if (_examiner == value)
					return;
				if (!IsClone && _examiner == null && value != null && _examinerID == value.ID && !value.ID.IsNull)
					return;

				_examiner = value;
				_examinerID = _examiner != null ? _examiner.ID : EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Examiner"));
			}
		}

		[EntityExclude]
		public EntityID ExaminerID
		{
			get
			{
				if (_examiner != null)
					_examinerID = _examiner.ID;
				return _examinerID;
			}
			set
			{
				if (_examinerID == value)
					return;
				_examinerID = value;
				_examiner = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Examiner"));
			}
		}

		/// <summary>
		/// Start of the work; 1900-01-01 means not set.
		/// </summary>
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public DateTime DateTimeIn
		{
			get { return _dateTimeIn; }
			set
			{
				// Assigning an equal time is ignored, so PropertyChanged fires only on a real
				// change.
				if (_dateTimeIn == value)
					return;
				_dateTimeIn = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateTimeIn"));
			}
		}

		/// <summary>
		/// End of the work; 1900-01-01 means not set.
		/// </summary>
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public DateTime DateTimeOut
		{
			get { return _dateTimeOut; }
			set
			{
				// Assigning an equal time raises no event.
				if (_dateTimeOut == value)
					return;
				_dateTimeOut = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateTimeOut"));
			}
		}
	}
}
