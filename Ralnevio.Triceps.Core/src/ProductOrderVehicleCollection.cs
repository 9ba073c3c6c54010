/*
 * A typed list of ProductOrderVehicle entities built on VehicleBaseCollection; each member
 * forwards to the inner List and casts results back.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using ASU = Ralnevio.Triceps.Core.Entities;

namespace Ralnevio.Triceps.Core.Entities
{
	public class ProductOrderVehicleCollection : VehicleBaseCollection
	{
		public ProductOrderVehicleCollection(CollectionState state) :
			base( state )
		{
		}

		public ProductOrderVehicleCollection() :
			base()
		{
		}
	   
		public void Insert(int index, ProductOrderVehicle value)
		{
			this.List.Insert(index, value);
		}
	   
		public int Add(ProductOrderVehicle value)
		{
			return this.List.Add(value);
		}
	   
		public void Remove(ProductOrderVehicle value)
		{
			  this.List.Remove(value);
		}
		   
		public new ProductOrderVehicle this[int index]
		{
			get { return (ProductOrderVehicle) this.List[index]; }
			set { this.List[index] = value; }
		}
	   
		public int IndexOf(ProductOrderVehicle value)
		{
			return this.List.IndexOf(value);
		}
	   
		public bool Contains(ProductOrderVehicle value)
		{
			return this.List.Contains(value);
	     }
		/// <summary>
		/// Runs the base checks first, then rejects any value that is not a ProductOrderVehicle
		/// with an ArgumentException, which lets the indexer cast without testing.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			if (!(value is ProductOrderVehicle))
				throw new ArgumentException("value should be ProductOrderVehicle for this collection", "value");
		}
	}
}
