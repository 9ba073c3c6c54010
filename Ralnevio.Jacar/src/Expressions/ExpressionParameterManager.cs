/*
 * Walks an expression tree once, at construction, and groups every parameter node by name in a
 * list sorted by key. Several nodes may share a name. Setting a value updates all of them, and
 * reads come from the first node found.
 */
using System;
using System.Collections;

namespace Ralnevio.Jacar.Expressions
{
	public class ExpressionParameterManager : ExpressionVisitorBase
	{
		/// <summary>
		/// When set, assigning an unknown name registers it with an empty node list, so
		/// GetParameters reports it even though no node receives the value.
		/// </summary>
		private bool _extendParams = false;
		private readonly Expression _expression;
		private SortedList _parameters = new SortedList();

		public ExpressionParameterManager(Expression expression)
			: this(expression, false)
		{
		}

		public ExpressionParameterManager(Expression expression, bool extendParams)
		{
			_extendParams = extendParams;
			if (expression == null)
				throw new ArgumentNullException("expression");
			_expression = expression;
			_expression.AcceptVisitor(this);
		}

		public override object Visit(ExpressionParameter expression)
		{
			ArrayList list = (ArrayList)_parameters[expression.Name];
			if (list == null)
			{
				list = new ArrayList();
				_parameters[expression.Name] = list;
			}
			list.Add(expression);
			// The base visit runs after recording the node, so traversal continues as usual.
			return base.Visit(expression);
		}

		public void SetParameterValue(string name, object value)
		{
			// An unknown name is ignored unless extendParams is on.
			ArrayList list = (ArrayList)_parameters[name];
			if (list == null || list.Count == 0)
				if(_extendParams)
				{
					list = new ArrayList();
					_parameters[name] = list;
				}
				else
					return;

			foreach (ExpressionParameter parameter in list)
				parameter.Value = value;
		}

		public object GetParameterValue(string name)
		{
			ArrayList list = (ArrayList) _parameters[name];
			if (list == null || list.Count == 0)
				return null;
			// Nodes that share a name hold the same value after SetParameterValue, so the first
			// one stands for all of them.
			return ((ExpressionParameter) (list[0])).Value;
		}

		public Type GetParameterType(string name)
		{
			ArrayList list = (ArrayList) _parameters[name];
			if (list == null || list.Count == 0)
				return null;
			return ((ExpressionParameter) (list[0])).GetResultType(null);
		}

		public string[] GetParameters()
		{
			int i = 0;
			string[] retvalue = new string[_parameters.Count];
			foreach (string key in _parameters.Keys)
				retvalue[i++] = key;
			return retvalue;
		}
	}
}
