/*
 * Implements an expression function that returns a product's price in a given price list.
 * FunctionInfo describes four call forms. Execute takes the product either from the evaluated
 * entity or from the first parameter, and takes the price list either as an object or by its code.
 * Lists with stored values yield the product's current stored price; formula lists yield a new,
 * unsaved Price whose value comes from evaluating the list's formula in GetFormulaValue. GetPrice
 * is a separate static lookup of the current stored price.
 */
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
  public class FunctionProductPrice : IExpressionFunction, IExpressionFunctionInfo
  {
    /// <summary>
    /// Static, so the description is built once and shared by all instances.
    /// </summary>
    private static ExpressionFunctionInfo _functionInfo;
    public ExpressionFunctionInfo FunctionInfo
    {
      get
      {
        if (_functionInfo != null)
          return _functionInfo;

        // In the first two forms the product comes from the evaluated item and there is one
        // parameter; in the last two the product and the price list, or its code, are both passed
        // as parameters.
        ExpressionFunctionUsage[] functionUsage = new ExpressionFunctionUsage[]
        {
          new ExpressionFunctionUsage(TricepsExpressionInfo.Price, 
            TricepsExpressionInfo.IProductItem, new[]{TricepsExpressionInfo.PriceList}), 
          new ExpressionFunctionUsage(TricepsExpressionInfo.Price,
            TricepsExpressionInfo.IProductItem, new[]{new ExpressionInfo(typeof(string), "Код прайслиста")}), 
          new ExpressionFunctionUsage(TricepsExpressionInfo.Price, ExpressionInfo.Void, new[]{TricepsExpressionInfo.IProductItem, TricepsExpressionInfo.PriceList}), 
          new ExpressionFunctionUsage(TricepsExpressionInfo.Price, ExpressionInfo.Void, new[]{TricepsExpressionInfo.IProductItem, new ExpressionInfo(typeof(string), "Код прайслиста")})
        };

        return (_functionInfo = new ExpressionFunctionInfo("Цена товара", functionUsage));
      }
    }
    public System.Type ReturnType { get { return typeof(Price); } }

    public object Execute(object entity, object hint, object[] parameters)
    {
      // Any other parameter count yields null rather than an error.
      if (parameters.Length != 1 && parameters.Length != 2)
        return null;

      Product product = null;
     
      // With two parameters the first replaces the evaluated entity; in both forms the price list
      // or its code is the last parameter.
      if (parameters.Length == 2)
        entity = parameters[0];

      // An item yields its product; otherwise the entity has to be a Product itself, or else
      // product stays null and the result is null.
      if (entity is IProductItem)
        product = ((IProductItem)entity).Product;
      else
        product = entity as Product;

      if (product != null)
      {
        PriceList priceList = parameters[parameters.Length - 1] as PriceList;
        if (priceList == null)
        {
          // Falls back to a code string: for parameters [item, "R1"], the first list from
          // ListPriceLists whose Code equals "R1" is picked; an empty or unmatched code leaves the
          // list null.
          string code = parameters[parameters.Length - 1] as string;
          if (!string.IsNullOrEmpty(code))
          {
            foreach (PriceList pl in product.EntityDomain.ListPriceLists())
            {
              if (pl.Code == code)
              {
                priceList = pl;
                break;
              }
            }
          }
        }
        if (priceList != null)
        {
          Price price = null;
          Price basePrice = null;

          if (priceList.PriceListValuesType == PriceListValuesType.Values ||
            priceList.PriceListValuesType == PriceListValuesType.Formula)
          {
            foreach (Price p in product.Prices)
            {
              // There is no break, so if several current prices match, the last one in
              // product.Prices is kept.
              if (!(p.PriceList is Ralnevio.Jacar.Entity.IHiddenEntity) && p.PriceList == priceList && p.IsCurrent)
              {                
                  price = p;
              }
              // For formula lists, the same pass also picks the current price from the list's base
              // price list.
              if (priceList.PriceListValuesType == PriceListValuesType.Formula &&
                p.IsCurrent && p.PriceList == priceList.BasePriceList)
              {
                basePrice = p;
              }
            }
          }

          if (priceList.PriceListValuesType == PriceListValuesType.Formula)
          {
            // A formula list discards any stored price and builds a new one dated now; it is not
            // saved here.
            price = new Price(priceList.EntityDomain);
            price.PriceList = priceList;
            price.ValidFrom = System.DateTime.Now;
            price.Product = product;
            // With no current base price, the formula is evaluated against the new price itself.
            if (basePrice == null)
            {
              basePrice = price;
            }
            price.Value = GetFormulaValue(priceList, basePrice, Expression.Parse(priceList.Formula));
          }
          return price; 
        }        
      }
      return null;
    }
    
    /// <summary>
    /// Gets price entity with given <see cref="PriceList"/>.
    /// </summary>
    /// <param name="product"><see cref="Product"/></param>
    /// <param name="priceList"><see cref="PriceList"/></param>
    /// <returns><see cref="Price"/></returns>
    public static Price GetPrice(Product product, PriceList priceList)
    {
      // Unlike Execute, this returns the first current match and skips prices that have no list or
      // a hidden one.
      if (product == null || priceList == null)
        return null;

      foreach (Price p in product.Prices)
      {
        if (p.PriceList == null || p.PriceList is Ralnevio.Jacar.Entity.IHiddenEntity) continue;
        if (p.IsCurrent && priceList != null && p.PriceList == priceList)
          return p;
      }                      
      return null;
    }

    /// <summary>
    /// Gets price value with given <see cref="PriceList"/> and <see cref="Expression"/>.
    /// </summary>
    /// <param name="priceList"><see cref="PriceList"/></param>
    /// <param name="basePrice"><see cref="Price"/></param>
    /// <param name="expression"><see cref="Expression"/></param>
    /// <returns></returns>
    private static double GetFormulaValue(PriceList priceList, Price basePrice, Expression expression)
    {
      // A missing formula gives 0.
      if (expression == null)
        return 0;

      // The PriceList parameter is set before the formula is evaluated.
      if (priceList != null) 
      {
        // Binds the price list to the formula's PriceList parameter, so the formula can refer to
        // it during evaluation.
        ExpressionParameterManager parameterManager = new ExpressionParameterManager(expression);
        parameterManager.SetParameterValue("PriceList", priceList);
      }

      // formula value
      object result = expression.Evaluate(basePrice, null);

      // convert value to double
      if (result is double)
        return (double)result;
      else if (result is int)
        return (int)result;
      else if (result is decimal)
        return (double)(decimal)result;
      else
        return 0;

    }

  }
}
