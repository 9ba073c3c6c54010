/*
 * Provides an expression function that returns a product's placement code at a chosen warehouse,
 * read from the product's Remainders entries. FunctionInfo describes the two supported call
 * shapes, Execute maps the supplied arguments onto a product and a warehouse, and GetPlacement
 * scans the remainders for that warehouse.
 */
using System;

using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
    public class FunctionProductPlacement : IExpressionFunction, IExpressionFunctionInfo
    {
        #region Declarations
        /// <summary>
        /// Shared by all instances and built on the first read of FunctionInfo.
        /// </summary>
        private static ExpressionFunctionInfo _functionInfo;
        #endregion

        #region Properties

        public ExpressionFunctionInfo FunctionInfo
        {
            get
            {
                if (_functionInfo != null)
                    return _functionInfo;
                else
                {
                    _functionInfo = new ExpressionFunctionInfo(
                        "Адрес на складе",
                        new ExpressionFunctionUsage(
                            new ExpressionInfo(typeof(String), "Адрес"),
                            TricepsExpressionInfo.Product, TricepsExpressionInfo.Warehouse),
                        new ExpressionFunctionUsage(
                            new ExpressionInfo(typeof(String), "Адрес"),
                            ExpressionInfo.Void,
                            TricepsExpressionInfo.Product, TricepsExpressionInfo.Warehouse)
                    );

                    return _functionInfo;
                }
            }
        }

        public Object Execute(Object entity, Object hint, Object[] parameters)
        {
            // Two parameters are read as product then warehouse; one parameter means the calling
            // entity is the product and the parameter is the warehouse; any other count yields
            // null. Arguments of the wrong type become null through as, which GetPlacement turns
            // into a null result.
            return parameters.Length == 2 ? GetPlacement(parameters[0] as Product, parameters[1] as Warehouse) : parameters.Length == 1 ? GetPlacement(entity as Product, parameters[0] as Warehouse) : null;
        }

        private static object GetPlacement(Product product, Warehouse warehouse)
        {
            if (product == null || warehouse == null)
                return null;
            foreach (WarehouseItem item in product.Remainders)
            {
                if (item.Warehouse == warehouse)
                    return item.Code;
            }

            // A product with no remainder at this warehouse yields an empty string, which differs
            // from the null returned when the product or warehouse is missing.
            return "";
        }

        public Type ReturnType
        {
            get
            {
                return typeof(String);
            }
        }

        #endregion
    }
}
