/*
 * Expression metadata for the Triceps entities, plus one expression function.
 * TricepsExpressionInfo chains its shorter constructors to the full one with null descriptions and
 * exposes shared ExpressionInfo instances for several entity types. FunctionProductSupplierInfo
 * looks up a product's supplier item for a given supplier.
 */
namespace Ralnevio.Triceps.Core.Entities
{
	using System;
	using Ralnevio.Jacar.Data;
	using Ralnevio.Jacar.Entity;
	using Ralnevio.Jacar.Data.Mapping;
	using Ralnevio.Jacar.Expressions;

	using Elvezo.Collections;

    public class TricepsExpressionInfo : ExpressionInfo
	{
		public TricepsExpressionInfo(Type typeInfo, string shortDescription, string longDescription)
			:base(typeInfo, shortDescription, longDescription)
		{
		}

		public TricepsExpressionInfo(Type typeInfo, string shortDescription)
			:this(typeInfo, shortDescription, null)
		{	
		}
		public TricepsExpressionInfo(Type typeInfo)
			:this(typeInfo, null, null)
		{	
		}

        public static ExpressionInfo IProductItem = new ExpressionInfo(typeof(IProductItem));
        public static ExpressionInfo Product = new ExpressionInfo(typeof(Product));
        public static ExpressionInfo Warehouse = new ExpressionInfo(typeof(Warehouse));
        public static ExpressionInfo Price = new ExpressionInfo(typeof(Price));
        public static ExpressionInfo PriceList = new ExpressionInfo(typeof(PriceList));
        public static ExpressionInfo Agent = new ExpressionInfo(typeof(Agent));
        public static ExpressionInfo Site = new ExpressionInfo(typeof(Site));
        public static ExpressionInfo User = new ExpressionInfo(typeof(User));
    }
    public class FunctionProductSupplierInfo : IExpressionFunction
    {
        public object Execute(object entity, object hint, object[] parameters)
        {
            // Two parameters give the product and the supplier explicitly, and one parameter takes
            // the product from the entity being evaluated. Any other count, or an argument of the
            // wrong type (through the as casts), yields null.
            if (parameters.Length == 2)
                return GetProductSupplierInfo((parameters[0] as Product), parameters[1] as ProductSupplier);
            else if (parameters.Length == 1)
                return GetProductSupplierInfo(entity as Product, parameters[0] as ProductSupplier);
            return null;
        }

        protected static ProductSupplierItem GetProductSupplierInfo(Product product, ProductSupplier productSupplier)
        {
            if (product == null || productSupplier == null)
                return null;
            // Returns the first supplier item whose Supplier equals the given supplier, or null
            // when none matches.
            foreach (ProductSupplierItem item in product.SupplierItems)
            {
                if (item.Supplier == productSupplier)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Fixed at ProductSupplierItem, matching what Execute returns when a match is found.
        /// </summary>
        public Type ReturnType
        {
            get { return typeof(ProductSupplierItem); }
        }
    }
}
