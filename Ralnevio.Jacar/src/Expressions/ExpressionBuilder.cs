/*
 * Builds expression tree nodes from the values handed to each method and returns them typed as
 * object. Each operator overload picks one node class with a switch on the operator enum, casting
 * its operands to Expression, and returns null for any operator value it does not list.
 * Collections are built by a CollectionCreate call followed by repeated CollectionAdd calls on the
 * same instance. Because inputs are typed as object, passing a value of the wrong type fails with
 * an InvalidCastException at the cast rather than producing a node.
 */
using System;
using System.Collections.Generic;

namespace Ralnevio.Jacar.Expressions
{
    /// <summary>
	/// All the necessary reduction operations.
	/// </summary>
	public class ExpressionBuilder
	{
		/// <summary>
		/// constructor is public, there is no particular reason to sub-class it.
		/// </summary>
		public ExpressionBuilder() {}
    
		/// <summary>
		/// Report - simple syntax error reporting.
		/// </summary>
		public void Report(string message)
		{
			// Debug.WriteLine calls are kept only when the assembly is compiled with DEBUG
			// defined, so in other builds reported messages are dropped.
			System.Diagnostics.Debug.WriteLine(message);
		}
    
		/// <summary>
		/// process the outcome of our productions.
		/// </summary>
		/// <param name="value">value for the e_PARSED (input) token.</param>
		/// <returns>usually the first object in the rule; usually null.</returns>
		public object PreProcess(object value)
		{
			// Pass-through: the value is returned unchanged.
			return value;
		}
    
		/// <summary>
		/// return the e_PARSED Yystype as a C# Object for the parser's return value.
		/// </summary>
		/// <param name="value">e_PARSED value.</param>
		/// <param name="location">propagated location.</param>
		/// <returns>e_PARSED semantic value.</returns>
		public object PostProcess(object value, object location)
		{
			// Pass-through: the location is ignored and the value is returned unchanged.
			return value;
		}
    
		/// <summary>
		/// error passes a message to the yacc parser class as the result
		/// of an error (usually a syntax error).
		/// </summary>
		/// <param name="error">message to display.</param>
		/// <returns>allways null</returns>
		public object Error(string error)
		{
			// The message is prefixed with "## error " before being reported, and no exception is
			// thrown.
			Report("## error " + error);
			return null;
		}
    
		/// <summary>
		/// create an empty collection.
		/// </summary>
		public object CollectionCreate()
		{
			// Returns a new, empty ExpressionCollection for later CollectionAdd calls to fill.
			return new ExpressionCollection();
		}
		
		public object CollectionAdd(object collection, object obj)
		{
			// The collection is mutated in place and the same instance is returned.
			ExpressionCollection expCollection = (ExpressionCollection)collection;
			// A nested collection is flattened: its items are appended one by one instead of being
			// added as a single element.
			if (obj is ExpressionCollection)
				expCollection.AddRange((ExpressionCollection)obj);
			else
				expCollection.Add((Expression)obj);
			return expCollection;
		}
		
        public object ExpressionOperator(UnaryOperator op, object operand)
        {
        	Expression expOperand = (Expression)operand;
            switch (op)
            {
                case UnaryOperator.LogicalNot:
                    return new ExpressionNot (expOperand);
                // Unary plus creates no node, so "+x" yields the same tree as "x".
                case UnaryOperator.Plus:
					return expOperand;
                case UnaryOperator.Minus:
                    return new ExpressionUnaryMinus(expOperand);
            }
            
            // Reached only for operator values not listed above.
            return null;
        }
        
        public object ExpressionOperator(BinaryOperator op, object operand1, object operand2)
        {
        	Expression exp1 = (Expression)operand1;
        	Expression exp2 = (Expression)operand2;
            // Each operator maps to exactly one node class, with the left and right operands
            // passed in order.
            switch (op)
            {
                case BinaryOperator.Multiply: return new ExpressionMultiply (exp1, exp2);
				case BinaryOperator.Divide: return new ExpressionDivide (exp1, exp2);
                case BinaryOperator.Modulo: return new ExpressionModulo (exp1, exp2);
                case BinaryOperator.Plus: return new ExpressionPlus (exp1, exp2);
                case BinaryOperator.Minus: return new ExpressionMinus (exp1, exp2);
                case BinaryOperator.LessThan: return new ExpressionLess (exp1, exp2);
                case BinaryOperator.GreaterThan: return new ExpressionGreater (exp1, exp2);
                case BinaryOperator.LessOrEqual: return new ExpressionLessOrEqual (exp1, exp2);
                case BinaryOperator.GreaterOrEqual: return new ExpressionGreaterOrEqual (exp1, exp2);
                case BinaryOperator.NotEqual: return new ExpressionNotEqual (exp1, exp2);
                case BinaryOperator.Equal: return new ExpressionEqual (exp1, exp2);
                case BinaryOperator.LogicalAnd: return new ExpressionAnd (exp1, exp2);
                case BinaryOperator.LogicalOr: return new ExpressionOr (exp1, exp2);
                case BinaryOperator.Like: return new ExpressionLike (exp1, exp2);
                case BinaryOperator.BinaryAnd: return new ExpressionBitAnd (exp1, exp2);
                case BinaryOperator.BinaryOr: return new ExpressionBitOr (exp1, exp2);
                case BinaryOperator.BinaryXor: return new ExpressionBitXor (exp1, exp2);
            }
            
            // Reached only for operator values not listed above.
            return null;
        }

        public object ExpressionOperator(TernaryOperator op, object operand1, object operand2, object operand3)
        {
            switch (op)
            {
                // Conditional is the only ternary operator handled; operands are passed as
                // condition, true branch, false branch.
                case TernaryOperator.Conditional:
                    return new ExpressionConditional((Expression)operand1, (Expression)operand2, (Expression)operand3);
            }

            return null;
        }
        
        public object ExpressionLiteral(object literal, Type type)
        {
            // A string literal of type DateTime becomes an ExpressionRecent, whose date is
            // computed from its text each time Value is read, for example a relative keyword or
            // year.month.day text.
            if (type == typeof(DateTime) && literal != null && literal is string)
                return new ExpressionRecent((string)literal);
            // Every other literal, including a DateTime that is not a string, becomes a fixed
            // ExpressionConstant.
            return new ExpressionConstant(literal);
        }
        
        public object ExpressionParameter(string identifier)
        {
            // The second constructor argument is always null here.
            return new ExpressionParameter (identifier, null);
        }
        
        public object ExpressionPropertyAccess(string identifier)
        {
            // Property lookup without a base expression.
            return new ExpressionPropertyLateBound (identifier);
        }

        public object ExpressionPropertyAccess(Expression baseExpression, string identifier)
        {
            // Property lookup on the result of baseExpression.
            return new ExpressionPropertyLateBound (baseExpression, identifier);
        }
        
        public object ExpressionThis()
        {
            // Each call creates a separate node, so each one's bound type is set independently, by
            // Bind or by its first Evaluate.
            return new ExpressionThis();
        }
        
        public object ExpressionCompound(object expression)
        {
            // Returns the inner expression unchanged, so grouping adds no node to the tree.
            return expression;
        }
        
        public object ExpressionFunction(string name, ExpressionCollection parameters)
        {
            return new ExpressionFunction (name, parameters);
        }

        public object ExpressionFunction(Expression baseExpression, string name, ExpressionCollection parameters)
        {
            // Function call on the result of baseExpression.
            return new ExpressionFunction (baseExpression, name, parameters);
        }

        public object ExpressionElementAccess(Expression expression, ExpressionCollection parameters)
        {
            // Indexed access: the collection holds the index expressions applied to expression.
            return new ExpressionElementAccess(expression, parameters);
        }
    }
}
