/*
 * Adds the expression function "Резерв", which returns the reserved quantity of a product. Its two
 * declared usages are a call on a Product with a Warehouse argument and a free call with a Product
 * and a Warehouse. Execute picks the product and warehouse by argument count. GetQuantity then
 * sums Reserved over the product's Remainders, narrowed to one warehouse when a warehouse is
 * given.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;


namespace  Ralnevio.Triceps.Core.Entities
{
  /// <summary>
  /// Функция выражений: резерв товара на складе.
  /// </summary>
  public class FunctionProductReserved : IExpressionFunction, IExpressionFunctionInfo
  {
    public ExpressionFunctionInfo FunctionInfo
    {
      get 
      {
        // Built on first use and kept in the static _functionInfo, so all instances share one
        // descriptor.
        if(_functionInfo!=null)
          return _functionInfo;
        ExpressionFunctionUsage[] usages =
          new ExpressionFunctionUsage[]{
                                         new ExpressionFunctionUsage(ExpressionInfo.Int32, TricepsExpressionInfo.Product, new ExpressionInfo[]{TricepsExpressionInfo.Warehouse}),
                                         new ExpressionFunctionUsage(ExpressionInfo.Int32, ExpressionInfo.Void, new ExpressionInfo[]{TricepsExpressionInfo.Product, TricepsExpressionInfo.Warehouse})
                                       };
        _functionInfo=new ExpressionFunctionInfo("Резерв", usages);
        return _functionInfo;
      }
    }

    public System.Object Execute(System.Object entity, System.Object hint, System.Object[] parameters)
    {
      // Two arguments means a free call; one argument means the product is the entity the function
      // is called on. Any other count returns null, and an argument of the wrong type becomes null
      // through the as casts.
      if (parameters.Length == 2)
        return GetQuantity(parameters[0] as Product, parameters[1] as Warehouse);
      else if(parameters.Length == 1)
        return GetQuantity(entity as Product, parameters[0] as Warehouse);
      return null;
    }

    #region Auxiliary method definition
    protected static object GetQuantity(Product product, Warehouse warehouse) 
    {
      if(product==null)
        return null;
      // With no warehouse every remainder counts. For example, with 2 reserved at warehouse A and
      // 3 at B, passing A gives 2 and passing null gives 5. A missing product gives null instead
      // of 0.
      double q=0; 
      foreach(WarehouseItem r in product.Remainders)
        if(warehouse==null || r.Warehouse==warehouse) 
          q+=r.Reserved;
      return q;
    }

    #endregion
    #region Field definition
    static ExpressionFunctionInfo _functionInfo;
    #endregion
    #region Property definition
    public Type ReturnType
    {
      get {return typeof(Double);}
    }
    #endregion

  }
}
