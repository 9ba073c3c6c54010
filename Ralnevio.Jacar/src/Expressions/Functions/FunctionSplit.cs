/*
 * Splits a string into an array of pieces at one delimiter character. With one parameter, the
 * entity's string form is split and the parameter gives the delimiter. With two parameters, the
 * first is the string and the second is the delimiter. Any other parameter count returns null.
 */
using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions
{
	/// <summary>
	/// Реализует функцию, возвращающую список слов, на которые делится строка по заданному разделителю
	/// </summary>
	[Description("Системные")]
	public class FunctionSplit : IExpressionFunction
	{
		#region IExpressionFunction Members

		public System.Type ReturnType
		{
			get { return typeof(string[]); }
		}

		public object Execute(object entity, object hint, object[] parameters)
		{
			string str = null;
			char delim;

			switch (parameters.Length)
			{
				case 1:
				{
					str = Convert.ToString(entity);
					// Only the first character of the delimiter is used, so ", " splits "a, b"
					// into "a" and " b".
					delim = Convert.ToString(parameters[0])[0];
					break;
				}
				
				case 2:
				{
					str = Convert.ToString(parameters[0]);
					delim = Convert.ToString(parameters[1])[0];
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
					return (str.Split(new char[] { delim }));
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
