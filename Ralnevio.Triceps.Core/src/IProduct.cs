/*
 * Bindable entity contract for products. It exposes a name, an OEM string, and the product's price
 * collection.
 */
using System;
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;

namespace Ralnevio.Triceps.Core.Entities
{
	public interface IProduct : IEntity, IBindingObject
	{
		String Name { get; }
		String OEM { get; }
		PriceCollection Prices { get; }
	}
}
