/*
 * Removes leading and trailing white space from the entity's string form when called with no
 * parameters, or from the first parameter's string form when called with one. Any other parameter
 * count gives null.
 */
using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions
{
	[Description("Системные")]
	public class FunctionTrim : IExpressionFunction
	{
		#region IExpressionFunction Members

		public System.Type ReturnType
		{
			get { return typeof(string); }
		}

		public object Execute(object entity, object hint, object[] parameters)
		{
			string str = null;
			switch (parameters.Length)
			{
				case 0:
					{
						str = Convert.ToString(entity);
						break;
					}

				case 1:
					{
						str = Convert.ToString(parameters[0]);						
						break;
					}

				default:
					return null;
			}

			if (str == null)
				return null;
			else
			{
				try
				{
					return (str.Trim());
				}
				catch (Exception)
				{
					return null;
				}
			}
		}

		#endregion
	}
}
