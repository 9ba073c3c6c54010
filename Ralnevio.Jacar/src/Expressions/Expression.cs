using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using Ralnevio.Interfaces.DbInterfaces;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions.Evaluator;
using Ralnevio.Jacar.Expressions.Functions;
using Ralnevio.Common.Exceptions;

namespace Ralnevio.Jacar.Expressions
{
    /// <summary>
    /// Represents an expression.
    /// </summary>
    [Serializable]
    public abstract class Expression
    {
        /// <summary>
        /// Shared by all expressions and filled by the static constructor; not synchronised.
        /// </summary>
        private static Hashtable _functions;
        private static Evaluator.Evaluator _evaluator;
        public static IDbTimeSynchronizer DbTimeSynchronizer { get; set; }
        // Methods
        public abstract object AcceptVisitor(IExpressionVisitor visitor);
        public abstract object Evaluate(object rootObject, object hint);
        public abstract Expression CreateCopy();

        /// <summary>
        /// Gets the type of result depending on the parameter. 
        /// </summary>
        /// <param name="rootType">Type of the root expression (<see cref="ExpressionParameter"/>, <see cref="ExpressionProperty"/>, <see cref="ExpressionPropertyLateBound"/>).</param>
        /// <returns>Type of result.</returns>
        /// <remarks>
        /// Type of result can depend on the type of root expression qualifier.
        /// </remarks>
        public abstract Type GetResultType(Type rootType);

        /// <summary>
        /// Indicates whether the current <paramref name="other"/> is equal to another <see cref="Expression"/>.
        /// </summary>
        /// <param name="other">An expression to compare with <paramref name="other"/>.</param>
        /// <returns><see langword="true"/> if the current expression is equal to the other parameter; otherwise, <see langword="false"/>.</returns>
        public abstract bool Equals(Expression other);

        /// <summary>
        /// Parse returns EmptyExpression when the text builds no expression, so both cases count as
        /// empty.
        /// </summary>
        public static bool IsNullOrEmpty(Expression expression)
        {
            return expression == null || expression is EmptyExpression;
        }
        /// <summary>
        /// Empty expression. This type of expression return <see langword="null"/> value while evaluating.
        /// </summary>
        [Serializable]
        public class EmptyExpression : Expression
        {
            internal EmptyExpression(string formula)
            {
                Formula = formula;
            }

            public override object AcceptVisitor(IExpressionVisitor visitor)
            {
                return null;
            }

            public override object Evaluate(object rootObject, object hint)
            {
                return null;
            }

            /// <summary>
            /// A copy is null, not a new EmptyExpression.
            /// </summary>
            public override Expression CreateCopy()
            {
                return null;
            }

            public override Type GetResultType(Type rootType)
            {
                return null;
            }

            public override bool Equals(Expression other)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs once before first use; names are case-sensitive Hashtable keys, and registering a
        /// name twice throws.
        /// </summary>
        static Expression()
        {
            _functions = new Hashtable();
            RegisterFunction("random", new FunctionRandom());
            RegisterFunction("round", new FunctionRound());
            RegisterFunction("floor", new FunctionFloor());
            RegisterFunction("ceil", new FunctionCeiling());
            RegisterFunction("min", new FunctionMin());
            RegisterFunction("repeat", new FunctionRepeat());
            RegisterFunction("replace", new FunctionReplace());
            RegisterFunction("split", new FunctionSplit());
            RegisterFunction("trim", new FunctionTrim());
            RegisterFunction("regex", new FunctionRegex());
            RegisterFunction("datetime", new FunctionDateTime());
            RegisterFunction("format", new FunctionFormat());
            RegisterFunction("lower", new FunctionToLower());
            RegisterFunction("upper", new FunctionToUpper());
            RegisterFunction("titlecase", new FunctionToTitleCase());
            RegisterFunction("environment", new FunctionEnvironment());
            RegisterFunction("max", new FunctionMax());
            RegisterFunction("avg", new FunctionAvg());
            RegisterFunction("typeof", new FunctionTypeOf());
            RegisterFunction("newline", new FunctionNewLine());

        }

        private string _formula = null;

        #region Редактирование поля по формуле
        /// <summary>
        /// Takes the first quoted word argument of a call whose name starts with "Edit", e.g.
        /// EditText("Price") gives Price.
        /// </summary>
        private Regex _editFieldRegex = new Regex(@"\bEdit\w{0,}\(\""(\w+)\""");
        /// <summary>
        /// A formula that is a single word is treated as the field name itself.
        /// </summary>
        private Regex _fieldRegex = new Regex(@"^(\w+)$");

        /// <summary>
        /// Формула является описателем редактирования поля на экранной форме?
        /// </summary>
        public bool IsEditable
        {
            // True when the formula names a field, either directly or through an Edit call.
            get => !string.IsNullOrEmpty(PropertyName);
        }

        public string PropertyName
        {
            get
            {
                // That character is removed before matching; a null formula becomes "" and yields
                // null.
                var property = (Formula ?? "").Replace("�", "");
                if (!string.IsNullOrEmpty(property))
                {
                    if (_editFieldRegex.IsMatch(property))
                    {
                        // Only the first Edit call counts.
                        return _editFieldRegex.Matches(property)[0].Groups[1].Value;
                    }
                    if (_fieldRegex.IsMatch(property))
                    {
                        return property;
                    }
                }
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="Expression"/>.
        /// </summary>
        protected Expression()
        { }

        /// <summary>
        /// Gets or sets math expression string
        /// </summary>
        public string Formula
        {
            get { return _formula; }
            set { _formula = value; }
        }


        /// <summary>
        /// Регистрирует функцию. Регистрация функций выполняется автоматически при создании экземпляра
        /// класса <see cref="Ralnevio.Jacar.Expressions.Expression"/>.
        /// </summary>
        /// <param name="name">Имя функции.</param>
        /// <param name="function">Функция.</param>
        public static void RegisterFunction(string name, IExpressionFunction function)
        {
            if (name.ToLower() == "barcode")
            {
            }
            // Hashtable.Add throws on a duplicate name and on null; a null name already fails at
            // ToLower above.
            _functions.Add(name, function);
        }

        /// <summary>
        /// Отменяет регистрацию функции.
        /// Регистрация функций выполняется автоматически при создании экземпляра
        /// класса <see cref="Ralnevio.Jacar.Expressions.Expression"/>.
        /// </summary>
        /// <param name="name">Имя функции.</param>
        /// <param name="function">Функция.</param>
        public static void UnregisterFunction(string name, IExpressionFunction function)
        {
            // Removes by name alone; the function argument is not compared.
            _functions.Remove(name);
        }


        /// <summary>
        /// Получает список всех имеющихся функций.
        /// </summary>
        public static Hashtable Functions
        {
            get { return _functions; }
        }

        /// <summary>
        /// Null when the name is not registered.
        /// </summary>
        internal static IExpressionFunction GetFunction(string name)
        {
            return (IExpressionFunction)_functions[name];
        }

        /// <summary>
        /// Parse string expression to <see cref="Expression"/>.
        /// </summary>
        /// <param name="expression">string expression</param>
        /// <returns>The <see cref="Expression"/> object.</returns>
        /// <exception cref="ParseException">A parse error occurred.</exception>
        /// <remarks>
        /// <para>If the specified string is not valid, an exception is thrown. 
        /// You must handle the exception manually if string plain text will occur and then create <see cref="Expression"/> object with plain text builder, use the code:
        /// <code>Expression.Parse("Hello World", ExpressionTextBuilder.Instance)</code>
        /// </para>
        /// </remarks>
        public static Expression Parse(string expression)
        {
            #region try
            try
            {
                var parser = new ExpressionParser();
                // Null input is parsed as empty text, which normally gives EmptyExpression.
                using (var reader = new StringReader(expression ?? ""))
                {
                    var builder = new ExpressionBuilder();
                    object result = parser.Parse(new ExpressionTokenizer(reader), builder);

                    // The original text, even null, is stored as Formula so ToString(true) gives
                    // back what the user typed.
                    if (result is Expression)
                        ((Expression)result).Formula = expression;
                    else
                        return new EmptyExpression(expression);

                    return ((Expression)result);
                }
            }
            #endregion

            #region catch (Exception)
            catch (Exception ex)
            {
                // Every failure, including those of the parser, is wrapped with the source text in
                // the message.
                throw new ParseException("Ошибка преобразования строки в формулу: " + expression, ex);
            }
            #endregion
        }

        /// <summary>
        /// Parses an expression text given as Base64 of its UTF-8 bytes.
        /// </summary>
        public static Expression ParseFromUTF64(string expressionUTF64)
        {
            string Base64Code = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(expressionUTF64));

            return Parse(Base64Code);
        }

        /// <summary>
        /// Represents expression with <see cref="ExpressionType.Or"/> type.
        /// </summary>
        /// <param name="left">An <see cref="Expression"/> to left expression operand.</param>
        /// <param name="right">An <see cref="Expression"/> to right expression operand.</param>
        /// <returns>A <see cref="ExpressionOr"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> or <paramref name="right"/> is <see langword="null"/>.</exception>
        public static ExpressionOr Or(Expression left, Expression right)
        {
            return new ExpressionOr(left, right);
        }

        /// <summary>
        /// Represents expression with <see cref="ExpressionType.And"/> type.
        /// </summary>
        /// <param name="left">An <see cref="Expression"/> to left expression operand.</param>
        /// <param name="right">An <see cref="Expression"/> to right expression operand.</param>
        /// <returns>A <see cref="ExpressionAnd"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> or <paramref name="right"/> is <see langword="null"/>.</exception>
        public static ExpressionAnd And(Expression left, Expression right)
        {
            return new ExpressionAnd(left, right);
        }

        /// <summary>
        /// Represents expression with <see cref="ExpressionType.Not"/> type.
        /// </summary>
        /// <param name="expression">An <see cref="Expression"/>.</param>
        /// <returns>A <see cref="ExpressionNot"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="expression"/> is <see langword="null"/>.</exception>
        public static ExpressionNot Not(Expression expression)
        {
            return new ExpressionNot(expression);
        }

        /// <summary>
        /// Represents expression with <see cref="ExpressionType.Less"/> type.
        /// </summary>
        /// <param name="left">An <see cref="Expression"/> to left expression operand.</param>
        /// <param name="right">An <see cref="Expression"/> to right expression operand.</param>
        /// <returns>A <see cref="ExpressionLess"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> or <paramref name="right"/> is <see langword="null"/>.</exception>
        public static ExpressionLess Less(Expression left, Expression right)
        {
            return new ExpressionLess(left, right);
        }

        /// <summary>
        /// Represents expression with <see cref="ExpressionType.LessOrEqual"/> type.
        /// </summary>
        /// <param name="left">An <see cref="Expression"/> to left expression operand.</param>
        /// <param name="right">An <see cref="Expression"/> to right expression operand.</param>
        /// <returns>A <see cref="ExpressionLessOrEqual"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> or <paramref name="right"/> is <see langword="null"/>.</exception>
        public static ExpressionLessOrEqual LessOrEqual(Expression left, Expression right)
        {
            return new ExpressionLessOrEqual(left, right);
        }

        /// <summary>
        /// Represents expression with <see cref="ExpressionType.NotEqual"/> type.
        /// </summary>
        /// <param name="left">An <see cref="Expression"/> to left expression operand.</param>
        /// <param name="right">An <see cref="Expression"/> to right expression operand.</param>
        /// <returns>A <see cref="ExpressionNotEqual"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> or <paramref name="right"/> is <see langword="null"/>.</exception>
        public static ExpressionNotEqual NotEqual(Expression left, Expression right)
        {
            return new ExpressionNotEqual(left, right);
        }

        /// <summary>
        /// Represents expression with <see cref="ExpressionType.Equal"/> type.
        /// </summary>
        /// <param name="left">An <see cref="Expression"/> to left expression operand.</param>
        /// <param name="right">An <see cref="Expression"/> to right expression operand.</param>
        /// <returns>A <see cref="ExpressionEqual"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> or <paramref name="right"/> is <see langword="null"/>.</exception>
        public static ExpressionEqual Equal(Expression left, Expression right)
        {
            return new ExpressionEqual(left, right);
        }

        /// <summary>
        /// Represents expression with <see cref="ExpressionType.Like"/> type.
        /// </summary>
        /// <param name="left">An <see cref="Expression"/> to left expression operand.</param>
        /// <param name="right">An <see cref="Expression"/> to right expression operand.</param>
        /// <returns>A <see cref="ExpressionLike"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> or <paramref name="right"/> is <see langword="null"/>.</exception>
        public static ExpressionLike Like(Expression left, Expression right)
        {
            return new ExpressionLike(left, right);
        }

        /// <summary>
        /// Represents expression with <see cref="ExpressionType.Greater"/> type.
        /// </summary>
        /// <param name="left">An <see cref="Expression"/> to left expression operand.</param>
        /// <param name="right">An <see cref="Expression"/> to right expression operand.</param>
        /// <returns>A <see cref="ExpressionGreater"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> or <paramref name="right"/> is <see langword="null"/>.</exception>
        public static ExpressionGreater Greater(Expression left, Expression right)
        {
            return new ExpressionGreater(left, right);
        }

        /// <summary>
        /// Represents expression with <see cref="ExpressionType.GreaterOrEqual"/> type.
        /// </summary>
        /// <param name="left">An <see cref="Expression"/> to left expression operand.</param>
        /// <param name="right">An <see cref="Expression"/> to right expression operand.</param>
        /// <returns>A <see cref="ExpressionGreaterOrEqual"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> or <paramref name="right"/> is <see langword="null"/>.</exception>
        public static ExpressionGreaterOrEqual GreaterOrEqual(Expression left, Expression right)
        {
            return new ExpressionGreaterOrEqual(left, right);
        }

        /// <summary>
        /// Represents expression with <see cref="ExpressionType.Minus"/> type.
        /// </summary>
        /// <param name="left">An <see cref="Expression"/> to left expression operand.</param>
        /// <param name="right">An <see cref="Expression"/> to right expression operand.</param>
        /// <returns>A <see cref="ExpressionMinus"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> or <paramref name="right"/> is <see langword="null"/>.</exception>
        public static ExpressionMinus Minus(Expression left, Expression right)
        {
            return new ExpressionMinus(left, right);
        }

        /// <summary>
        /// Represents expression with <see cref="ExpressionType.Plus"/> type.
        /// </summary>
        /// <param name="left">An <see cref="Expression"/> to left expression operand.</param>
        /// <param name="right">An <see cref="Expression"/> to right expression operand.</param>
        /// <returns>A <see cref="ExpressionPlus"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> or <paramref name="right"/> is <see langword="null"/>.</exception>
        public static object Plus(Expression left, Expression right)
        {
            return new ExpressionPlus(left, right);
        }

        /// <summary>
        /// Represents expression with <see cref="ExpressionType.Multiply"/> type.
        /// </summary>
        /// <param name="left">An <see cref="Expression"/> to left expression operand.</param>
        /// <param name="right">An <see cref="Expression"/> to right expression operand.</param>
        /// <returns>A <see cref="ExpressionMultiply"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> or <paramref name="right"/> is <see langword="null"/>.</exception>
        public static object Multiply(Expression left, Expression right)
        {
            return new ExpressionMultiply(left, right);
        }

        /// <summary>
        /// Represents expression with <see cref="ExpressionType.Divide"/> type.
        /// </summary>
        /// <param name="left">An <see cref="Expression"/> to left expression operand.</param>
        /// <param name="right">An <see cref="Expression"/> to right expression operand.</param>
        /// <returns>A <see cref="ExpressionDivide"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="left"/> or <paramref name="right"/> is <see langword="null"/>.</exception>
        public static object Divide(Expression left, Expression right)
        {
            return new ExpressionDivide(left, right);
        }

        /// <summary>
        /// Represents expression with early bound <see cref="Jacar.Entity.Entity"/> property.
        /// </summary>
        /// <param name="property"><see cref="Jacar.Entity.Entity"/> property.</param>
        /// <returns>A <see cref="ExpressionProperty"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="property"/> is <see langword="null"/>.</exception>
        public static ExpressionProperty Property(EntityPropertyDescriptor property)
        {
            return new ExpressionProperty(property);
        }

        /// <summary>
        /// Represents expression with late bound <see cref="Jacar.Entity.Entity"/> property.
        /// </summary>
        /// <param name="property">An <see cref="Jacar.Entity.Entity"/> property.</param>
        /// <returns>A <see cref="ExpressionPropertyLateBound"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="property"/> is <see langword="null"/>.</exception>
        public static ExpressionPropertyLateBound Property(string property)
        {
            return new ExpressionPropertyLateBound(property);
        }

        /// <summary>
        /// Represents expression with specified constant value.
        /// </summary>
        /// <param name="constant">Constant value.</param>
        /// <returns>A <see cref="ExpressionConstant"/> object.</returns>
        public static ExpressionConstant Constant(object constant)
        {
            return new ExpressionConstant(constant);
        }

        /// <summary>
        /// Represents expression with specified parameter value.
        /// </summary>
        /// <param name="name">Parameter name.</param>
        /// <param name="type">Parameter type.</param>
        /// <returns>A <see cref="ExpressionParameter"/> object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> or <paramref name="type"/> is <see langword="null"/>.</exception>
        public static ExpressionParameter Parameter(string name, Type type)
        {
            return new ExpressionParameter(name, type);
        }

        /// <summary>
        /// Get string representing of current expression.
        /// </summary>
        /// <param name="useFormula">Use <see cref="Formula"/> value to string operation.</param>
        /// <returns>String representing of current expression.</returns>
        /// <remarks>
        /// If <paramref name="useFormula"/> is <see langword="true"/>, returns <see cref="Formula"/> value.
        /// </remarks>
        public string ToString(bool useFormula)
        {
            // Formula is only set for parsed expressions; built ones are formatted from their
            // tree.
            if (useFormula && _formula != null)
            {
                return _formula;
            }
            else return ExpressionFormatter.Format(this);
        }

        /// <summary>
        /// Get string representing of current expression.
        /// </summary>
        /// <returns>String representing of current expression.</returns>
        public override string ToString()
        {
            return ToString(true);
        }

        /// <summary>
        /// Represents function as expression
        /// </summary>
        /// <param name="baseExpression">base expression</param>
        /// <param name="name"></param>
        /// <param name="parameters"></param>
        /// <returns>A <see cref="ExpressionFunction"/> object.</returns>
        public static ExpressionFunction Function(Expression baseExpression, string name, ExpressionCollection parameters)
        {
            return new ExpressionFunction(baseExpression, name, parameters);
        }

        /// <summary>
        /// Created lazily on first access; not synchronised.
        /// </summary>
        public static Evaluator.Evaluator Evaluator
        {
            get
            {
                if (_evaluator == null) _evaluator = new Evaluator.Evaluator();
                return _evaluator;
            }
        }
    }
}
