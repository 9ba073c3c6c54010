/*
 * Provides a strongly typed collection of VehicleModel entities over the inherited List. Every
 * member forwards to List with VehicleModel-typed parameters, and OnValidate adds a type check
 * after the base validation. KnownType names VehicleModel for a data contract serializer working
 * with the collection.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using System.Runtime.Serialization;

namespace Ralnevio.Triceps.Core.Entities
{
	#region VehicleModelCollection
	/// <summary>
	/// Represents a collection of VehicleModel entities.
	/// </summary>
	[DataContract]
	[KnownType(typeof(VehicleModel))]
	public class VehicleModelCollection : EntityCollection
	{
		public VehicleModelCollection(CollectionState state) : base(state) {}
		public VehicleModelCollection() {}
		public void Insert(int index, VehicleModel value)
		{
			List.Insert(index, value);
		}

		public int Add(VehicleModel value)
		{
			// Returns the position at which List placed the new item.
			return List.Add(value);
		}

		public void Remove(VehicleModel value)
		{
			List.Remove(value);
		}

		public VehicleModel this[int index]
		{
			// The cast relies on OnValidate having admitted only VehicleModel values.
			get { return (VehicleModel) List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(VehicleModel value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(VehicleModel value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Any value that is not a VehicleModel, null included, throws ArgumentException with
		/// parameter name "value", provided base validation has not already thrown.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			if (!(value is VehicleModel))
				throw new ArgumentException("value should be VehicleModel for this collection", "value");
		}
	}
	#endregion

}
