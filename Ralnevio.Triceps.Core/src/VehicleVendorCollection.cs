/*
 * Provides a strongly typed collection of VehicleVendor entities over the inherited List. Each
 * member forwards to List with VehicleVendor in its signature, and OnValidate rejects every other
 * kind of value after running the base checks. DataContract and KnownType let a data contract
 * serializer carry the contained VehicleVendor items.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using System.Runtime.Serialization;

namespace Ralnevio.Triceps.Core.Entities 
{
	#region VehicleVendorCollection
	/// <summary>
	/// Represents a collection of VehicleVendor entities.
	/// </summary>
	[DataContract]
	[KnownType(typeof(VehicleVendor))]
	public class VehicleVendorCollection : EntityCollection
	{
		public VehicleVendorCollection(CollectionState state) : base(state) {}
		public VehicleVendorCollection() {}
		public void Insert(int index, VehicleVendor value)
		{
			List.Insert(index, value);
		}

		public int Add(VehicleVendor value)
		{
			return List.Add(value);
		}

		public void Remove(VehicleVendor value)
		{
			// Removes the first matching item, found by the List's own equality test.
			List.Remove(value);
		}

		public VehicleVendor this[int index]
		{
			// The cast is expected to succeed because validation admits only VehicleVendor values.
			get { return (VehicleVendor) List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(VehicleVendor value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(VehicleVendor value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Null is rejected too, because `null is VehicleVendor` is false, so ArgumentException is
		/// thrown unless the base check has already thrown.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			if (!(value is VehicleVendor))
				throw new ArgumentException("value should be VehicleVendor for this collection", "value");
		}
	}
	#endregion

}
