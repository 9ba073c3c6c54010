/*
 * Exposes an expression function that takes a product or a product item, from its single parameter
 * or else from the entity, and lists the distinct plural products whose items refer to that
 * product. It returns null on a wrong argument count, on input that is not a product, or when no
 * items match.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Expressions;


namespace Ralnevio.Triceps.Core.Entities
{
    [Obsolete]
    public class FunctionListPluralProducts : IExpressionFunction
    {
        #region IExpressionFunction Members

        public object Execute(object entity, object hint, object[] parameters)
        {
            // Accepts zero or one parameter. When there is one, it replaces the entity as the
            // input.
            if (parameters.Length != 0 && parameters.Length != 1)
                return null;

            Product prod = null;
            if (parameters.Length == 1)
                entity = parameters[0];
            if (entity is IProductItem)
                prod = ((IProductItem)entity).Product;
            else
                prod = entity as Product;

            if (prod == null) 
                return null;

            Expression exp = Expression.Parse("Product = @Product");
            Condition cond = new Condition(exp);
            cond.SetParameterValue("Product", prod);
            PluralProductItemCollection items = (PluralProductItemCollection)prod.EntityDomain.List(typeof(PluralProductItem), "Condition", cond);
            if (items.Count == 0)
                return null;

            PluralProductCollection result = new PluralProductCollection();
            foreach (PluralProductItem item in items)
            {
                // Several items can point to the same plural product, and Contains keeps each of
                // them only once in the result.
                if (!result.Contains(item.PluralProduct))
                    result.Add(item.PluralProduct);
            }
            return result;
             
        }

        public Type ReturnType
        {
            get { return typeof(PluralProductCollection); }
        }

        #endregion
    }//> class FunctionListPluralProducts
}
