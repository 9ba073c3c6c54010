/*
 * Expression function that sums a product's stock available for sale (quantity minus reserved)
 * across its remainder records, optionally limited to one warehouse. Execute takes the product and
 * warehouse from the parameters, and GetQuantity does the summing.
 */
using System;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Количество товара в наличии (функция)
	/// </summary>
	/// <remarks>
	/// Функция имеет два предопределенных параметра - товар и склад.
	/// </remarks>
	public class FunctionProductAvailable : IExpressionFunction, IExpressionFunctionInfo
	{
		//Disable not implemented variable warnings
#pragma warning disable 0414

		private static ExpressionFunctionInfo _functionInfo;


		public ExpressionFunctionInfo FunctionInfo
		{
			get
			{
				// Built on first access and then cached in a static field that all instances
				// share.
				if (null != _functionInfo)
					return _functionInfo;
				return _functionInfo = new ExpressionFunctionInfo
				(
					"Количество доступное к продаже",
					new ExpressionFunctionUsage
					(
						ExpressionInfo.Int32,
						TricepsExpressionInfo.Product,
						TricepsExpressionInfo.Warehouse
					),
					new ExpressionFunctionUsage
					(
						ExpressionInfo.Int32,
						ExpressionInfo.Void,
						TricepsExpressionInfo.Product,
						TricepsExpressionInfo.Warehouse
					)
				);
			}
		}

		//Enable not implemented variable warnings
#pragma warning restore 0414

		public object Execute(Object entity, Object hint, Object[] parameters)
		{
			// With two parameters, they are the product and the warehouse. With one, the entity
			// supplies the product. Any other count yields null.
			if (parameters.Length == 2)
				return GetQuantity(parameters[0] as Product, parameters[1] as Warehouse);
			if (parameters.Length == 1)
				return GetQuantity(entity as Product, parameters[0] as Warehouse);
			return null;
		}


		protected static Object GetQuantity(Product product, Warehouse warehouse)
		{
			// A missing product, or one that isn't a Product, gives null rather than 0.
			if (null == product)
				return null;
			double quant = 0;
			foreach (WarehouseItem item in product.Remainders)
			{
				// A null warehouse, including a parameter that isn't a Warehouse, sums every
				// warehouse. For example, items 10-2 and 5-1 give 12.
				if (null == warehouse || item.Warehouse == warehouse)
					quant += item.Quantity - item.Reserved;
			}
			return quant;
		}

		public Type ReturnType
		{
			get
			{
				// Matches the boxed double that GetQuantity returns.
				return typeof(double);
			}
		}
	}
}
#pragma warning restore 1591
