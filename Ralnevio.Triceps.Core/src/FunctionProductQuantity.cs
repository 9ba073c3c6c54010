/*
 * Implements an expression function that returns, as a double, a product's quantity summed from
 * its Remainders, either over all warehouses or for one. FunctionInfo describes the four call
 * shapes the function accepts. Execute picks the product and the warehouse from the context entity
 * and the parameters, and the static GetQuantity does the summing. GetTotalQuantity reaches a
 * total by calling GetQuantity once for each warehouse the domain lists.
 */
using System;
using System.Data.Common;
using System.Xml.Serialization;

using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Triceps.Core.Properties;

namespace Ralnevio.Triceps.Core.Entities
{
  #region Entity Function

  public class FunctionProductQuantity : IExpressionFunction, IExpressionFunctionInfo
  {
    #region Fields

    /// <summary>
    /// Shared by all instances; it is filled on the first FunctionInfo read and returned as is
    /// afterwards.
    /// </summary>
    private static ExpressionFunctionInfo _functionInfo = null;

    #endregion

    #region Properties

    #region IExpressionFunctionInfo implementation

    public ExpressionFunctionInfo FunctionInfo
    {
      get
      {
        if (_functionInfo != null)
          return _functionInfo;

        ExpressionFunctionUsage[] functionUsageInfo;
        // Four usages: called on a product item with no argument or with a warehouse, or called on
        // nothing with a product item and an optional warehouse. Each of them returns Double.
        functionUsageInfo = new ExpressionFunctionUsage[]
        {
          new ExpressionFunctionUsage (ExpressionInfo.Double, TricepsExpressionInfo.IProductItem, new ExpressionInfo[] {}),
          new ExpressionFunctionUsage (ExpressionInfo.Double, TricepsExpressionInfo.IProductItem, new ExpressionInfo[] { TricepsExpressionInfo.Warehouse }),
          new ExpressionFunctionUsage (ExpressionInfo.Double, ExpressionInfo.Void, new ExpressionInfo[] { TricepsExpressionInfo.IProductItem }),
          new ExpressionFunctionUsage (ExpressionInfo.Double, ExpressionInfo.Void, new ExpressionInfo[] { TricepsExpressionInfo.IProductItem, TricepsExpressionInfo.Warehouse })
        };

        _functionInfo = new ExpressionFunctionInfo("Общее количество товара", functionUsageInfo);
        return _functionInfo;
      }
    }

    #endregion

    #endregion

    #region Methods

    #region IExpressionFunction implementation

    public object Execute(object entity, object hint, object[] parameters)
    {
      // The context entity gives a product either through IProductItem.Product or by being a
      // Product itself; anything else gives null, and GetQuantity then returns null. With a single
      // parameter, a product item argument wins over the context product, and any other argument
      // is read as a warehouse.
      Product product = entity is IProductItem ? ((IProductItem)entity).Product : entity as Product;
      // With two parameters the product comes from the first parameter, not the context entity.
      // With no parameters the total over all warehouses is returned.
      if (parameters.Length == 2)
        return GetQuantity(parameters[0] is IProductItem ? ((IProductItem)parameters[0]).Product : parameters[0] as Product, parameters[1] as Warehouse);
      else if (parameters.Length == 1 && parameters[0] is IProductItem)
        return GetQuantity(((IProductItem)parameters[0]).Product, null);
      else if (parameters.Length == 1)
        return GetQuantity(product, parameters[0] as Warehouse);
      else
        return GetQuantity(product, null);
    }

    /// <summary>
    /// Adds GetQuantity for each warehouse in the domain's list, so remainders in a warehouse
    /// missing from that list are not counted. A null product throws at product.EntityDomain.
    /// </summary>
    public static double GetTotalQuantity (Product product)
    {
      double result = 0;
      foreach (Warehouse warehouse in product.EntityDomain.ListWarehouses())
      {
        object _value = GetQuantity(product, warehouse);
        if (_value != null)
          result += (double)_value;
      }
      return result;
    }
    /// <summary>
    /// Returns null rather than 0 for a null product, and Execute passes that on as the function
    /// result. A null warehouse counts every remainder. Example: remainders of 3 in warehouse A and
    /// 2 in B give 5 with null and 3 with A.
    /// </summary>
    protected static object GetQuantity (Product product, Warehouse warehouse)
    {
      if (product == null)
        return null;

      double result = 0;
      foreach (WarehouseItem item in product.Remainders)
        if(warehouse == null || item.Warehouse == warehouse)
          result += item.Quantity;

      return result;
    }
    #endregion

    /// <summary>
    /// Matches the Double return type declared by every usage in FunctionInfo.
    /// </summary>
    public Type ReturnType
    {
      get { return typeof(double); }
    }
    #endregion
  }

  #endregion
}
