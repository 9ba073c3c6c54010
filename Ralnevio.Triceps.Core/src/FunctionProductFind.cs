/*
 * Typed collections for Product and PluralProduct, plus an expression function that turns a
 * condition string into a product list. Each collection wraps the base List with typed members and
 * rejects items of any other type in OnValidate. FunctionProductFind takes the domain from the
 * calling entity and parses its single string argument as an Expression. It then asks that domain
 * for the matching products.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
	public class ProductCollection : EntityCollection
	{
		public ProductCollection(CollectionState state) : base(state) {}
		public ProductCollection() {}
		public void Insert(int index, Product value)
		{
			List.Insert(index, value);
		}
		public int Add(Product value)
		{
			return List.Add(value);
		}
		public void Remove(Product value)
		{
			List.Remove(value);
		}
		public Product this[int index]
		{
			get { return (Product)List[index]; }
			set { List[index] = value; }
		}
		public int IndexOf(Product value)
		{
			return List.IndexOf(value);
		}
		public bool Contains(Product value)
		{
			return List.Contains(value);
		}
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// Runs the base validation first, then rejects anything that is not a Product, null
			// included, with ArgumentException.
			if (!(value is Product))
				throw new ArgumentException("value should be Product for this collection", "value");
		}
	}
	public class PluralProductCollection : EntityCollection
	{
		public PluralProductCollection(CollectionState state) : base(state) {}
		public PluralProductCollection() {}
		public void Insert(int index, PluralProduct value)
		{
			List.Insert(index, value);
		}
		public int Add(PluralProduct value)
		{
			return List.Add(value);
		}
		public void Remove(PluralProduct value)
		{
			List.Remove(value);
		}
		public PluralProduct this[int index]
		{
			get { return (PluralProduct)List[index]; }
			set { List[index] = value; }
		}
		public int IndexOf(PluralProduct value)
		{
			return List.IndexOf(value);
		}
		public bool Contains(PluralProduct value)
		{
			return List.Contains(value);
		}
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// Same check as ProductCollection, applied to PluralProduct.
			if (!(value is PluralProduct))
				throw new ArgumentException("value should be PluralProduct for this collection", "value");
		}
	}
	#region Find
	public class FunctionProductFind : IExpressionFunction
	{
		// Methods.
		public object Execute(object entity, object hint, object[] parameters)
		{
			// An entity outside TricepsEntityBase, or a call with any argument count other than
			// one, yields null instead of an error.
			if (!(entity is TricepsEntityBase))
				return null;
			if (parameters.Length != 1)
				return null;
			// A non-string argument becomes null through as, and FindProduct then returns null.
			return FindProduct(((TricepsEntityBase)entity).EntityDomain, parameters[0] as string);
		}
		protected static ProductCollection FindProduct(EntityDomainTriceps ed, string strExpression)
		{
			if (strExpression == null)
				return null;

			// Single quotes become double quotes before parsing, so Name = 'Tea' is parsed as Name
			// = "Tea".
			strExpression = strExpression.Replace("'", "\"");

			Expression expression = Expression.Parse(strExpression);
			
			if (expression == null)
				return null;

			// The domain's List result is cast directly to ProductCollection, the type that
			// ReturnType reports.
			return (ProductCollection)ed.List(typeof(Product), "Condition", new Condition(expression));
		}
		// Properties.
		public Type ReturnType
		{
			get { return typeof(ProductCollection); }
		}
	}
	#endregion
}
