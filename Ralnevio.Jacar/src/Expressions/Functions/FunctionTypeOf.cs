/*
 * Returns the short type name of the entity, or of the first parameter when any are given, using
 * Type.Name without the namespace, so a string gives "String". A null value yields null, and any
 * further parameters are ignored.
 */
using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions
{
	/// <summary>
	/// Реализует функцию, возвращающую тип объекта в context
	/// </summary>
	[Description("Системные")]
	public class FunctionTypeOf : IExpressionFunction
	{
		#region IExpressionFunction Members

		public System.Type ReturnType
		{
			get { return typeof(string); }
		}

		public object Execute(object entity, object hint, object[] parameters)
		{

			if (parameters.Length == 0)
				return GetObjectType(entity);
			else
				return GetObjectType(parameters[0]);

		} // Execute

		private object GetObjectType(object entity)
		{
			if (entity == null)
				return null;
			else
				return entity.GetType().Name;
		}


		#endregion
	}
}
