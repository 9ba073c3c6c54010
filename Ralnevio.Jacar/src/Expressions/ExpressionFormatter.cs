/*
 * Turns an expression tree back into text by visiting each node and building strings bottom-up,
 * and also holds the descriptive metadata types used to document registered expression functions.
 * Format creates a fresh formatter and sends it through AcceptVisitor; each Visit overload renders
 * its node and recurses into children through AcceptVisitor again, so nested nodes come back as
 * strings that the parent splices in. Binary, unary and conditional nodes are always wrapped in
 * parentheses. ExpressionFunctionInfo groups ExpressionFunctionUsage signatures, each built from
 * ExpressionInfo type descriptors, and binds every usage passed to its constructor back to itself
 * so the usage can print the function's registration name.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;

namespace Ralnevio.Jacar.Expressions
{
    internal class ExpressionFormatter : IExpressionVisitor
    {
        public static string Format(Expression expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");
            // Each call gets a new formatter, which holds no state and only routes the double
            // dispatch; the result is cast to string, and a root node whose Visit returns null
            // yields null here.
            object o = expression.AcceptVisitor(new ExpressionFormatter());
            return (string) o;
        }

        #region IExpressionVisitor Members

        public object Visit(ExpressionProperty expression)
        {
            // Renders the property descriptor through its own ToString; a null descriptor gives an
            // empty string.
            return string.Format("{0}", expression.PropertyDescriptor);
        }

        public object Visit(ExpressionPropertyLateBound expression)
        {
            StringBuilder result = new StringBuilder();
            // The base is rendered first and joined with a dot, so a chain such as a.b.c comes
            // back through nested calls; with no base only the name appears.
            if (expression.BaseExpression != null)
            {
                result.Append(expression.BaseExpression.AcceptVisitor(this));
                result.Append(".");
            }
            result.Append(expression.Name);
            return result.ToString();
        }

        public object Visit(ExpressionThis expression)
        {
            return "this";
        }
        public object Visit(ExpressionParameter expression)
        {
            // Parameters carry an @ prefix, so a parameter named x renders as @x.
            return "@" + expression.Name;
        }
        public object Visit(ExpressionFunction expression)
        {
            StringBuilder result = new StringBuilder();
            if (expression.BaseExpression != null)
            {
                result.Append(expression.BaseExpression.AcceptVisitor(this));
                result.Append(".");
            }
            result.Append(expression.Name);
            result.Append("(");
            // Arguments are separated by a bare comma with no space: function f on base a with
            // arguments 1 and "s" prints as a.f(1,"s"), and an empty parameter list gives f().
            bool first = true;
            foreach (Expression e in expression.Parameters)
            {
                if (!first)
                    result.Append(",");
                first = false;
                result.Append(e.AcceptVisitor(this));
            }
            result.Append(")");

            return result.ToString();
        }
        public object Visit(ExpressionElementAccess expression)
        {
            StringBuilder result = new StringBuilder();
            // A null owner expression stands for the implicit root and leaves just the brackets,
            // for example [0]; with an owner the text becomes items[0].
            if (expression.Expression != null)
            {
                result.Append(expression.Expression.AcceptVisitor(this));
            }
            result.Append("[");
            bool first = true;
            foreach (Expression e in expression.Parameters)
            {
                if (!first)
                    result.Append(",");
                first = false;
                result.Append(e.AcceptVisitor(this));
            }
            result.Append("]");

            return result.ToString();
        }
        public object Visit(ExpressionRecent expression)
        {
            return string.Format("#{0}#", expression.Kind);
        }

        public object Visit(ExpressionConstant expression)
        {
            // A constant that is an ExpressionRecent is handed to its own overload so it renders
            // as #Kind# rather than as a literal value.
            if (expression is ExpressionRecent)
                return Visit((ExpressionRecent) expression);
            // For ExpressionConstant itself GetResultType ignores its argument and reports the
            // value's runtime type, or object when the value is null.
            return FormatConstant(expression.GetResultType(null), expression.Value);
        }

        private static string FormatConstant(Type type, object value)
        {
            if (value == null)
                return "null";
            // Enums are written as their integer value, so an enum member whose value is 2 renders
            // as 2, not as its name.
            if (type.IsEnum)
                return Convert.ToInt32(value).ToString();
            // Strings are wrapped in double quotes; the characters inside are copied as they are.
            if (type == typeof (string))
                return string.Format("\"{0}\"", (string) value);
            if (type == typeof (DateTime))
            {
                // Seconds appear in neither pattern, so a time of 00:00:30 still prints its time
                // part as 00:00.
                DateTime d = (DateTime) value;
                // Any nonzero time of day, even seconds only, selects the form with hours (24-hour
                // clock) and minutes. An exact midnight gives the date-only form.
                if (d.TimeOfDay.TotalSeconds > 0)
                    return d.ToString("#yyyy.MM.dd HH:mm#");
                return d.ToString("#yyyy.MM.dd#");
            }
            if (type == typeof (TimeSpan))
            {
                // Minutes and Seconds are components rather than totals, milliseconds are dropped,
                // and the cast truncates the fractional hour that Minutes already carries.
                TimeSpan s = (TimeSpan) value;
                // Written as hours:minutes:seconds, the order the tokenizer reads; days count as
                // hours. For example, 1 day 2 h 30 min 15 s renders as "^26:30:15^".
                return string.Format("^{0}:{1}:{2}^", (int) s.TotalHours, s.Minutes, s.Seconds);
            }
            // Booleans become lowercase literals, unlike bool.ToString, which gives True or False.
            if (type == typeof (bool))
                return ((bool) value) ? "true" : "false";
            // Everything else uses the value's own ToString, which for numbers follows the current
            // culture's formatting.
            return value.ToString();
        }

        public object Visit(ExpressionUnary expression)
        {
            // Only these two unary kinds are recognized; any other ExpressionUnary renders as
            // null, which StringBuilder.Append treats as nothing and string.Format as an empty
            // string.
            if (expression is ExpressionNot)
                return Visit((ExpressionNot) expression);
            if (expression is ExpressionUnaryMinus)
                return Visit((ExpressionUnaryMinus) expression);
            return null;
        }

        public object Visit(ExpressionBinary expression, string op)
        {
            return Visit(expression, op, null);
        }

        /// <summary>
        /// Both sides are formatted before the operator is chosen because the swap depends on the
        /// right side's text: when the right operand renders as the literal null and opNull is
        /// given, opNull replaces op, so x compared with a null constant can print a different
        /// operator than x compared with 1.
        /// </summary>
        public object Visit(ExpressionBinary expression, string op, string opNull)
        {
            object left = expression.Left.AcceptVisitor(this);
            object right = expression.Right.AcceptVisitor(this);

            string curOp = op;
            if ((string) right == "null" && opNull != null)
                curOp = opNull;

            // Every binary node gets its own parentheses, so a+b*c prints as (a + (b * c)) and the
            // tree's grouping survives without any precedence rules.
            return string.Format("({0} {2} {1})", left, right, curOp);
        }

        public object Visit(ExpressionBinary expression)
        {
            // The checks run in order and the first matching type wins, so a class deriving from a
            // type listed earlier gets that earlier operator; bitwise operators use the ~ prefixed
            // tokens, and unlisted binary types render as null.
            if (expression is ExpressionOr) return Visit(expression, "||");
            if (expression is ExpressionAnd) return Visit(expression, "&&");
            if (expression is ExpressionNotEqual) return Visit(expression, "!=");
            if (expression is ExpressionEqual) return Visit(expression, "=");
            if (expression is ExpressionLike) return Visit(expression, "like");
            if (expression is ExpressionLess) return Visit(expression, "<");
            if (expression is ExpressionLessOrEqual) return Visit(expression, "<=");
            if (expression is ExpressionGreater) return Visit(expression, ">");
            if (expression is ExpressionGreaterOrEqual) return Visit(expression, ">=");
            if (expression is ExpressionPlus) return Visit(expression, "+");
            if (expression is ExpressionMinus) return Visit(expression, "-");
            if (expression is ExpressionMultiply) return Visit(expression, "*");
            if (expression is ExpressionDivide) return Visit(expression, "/");
            if (expression is ExpressionModulo) return Visit(expression, "%");
            if (expression is ExpressionBitAnd) return Visit(expression, "~&");
            if (expression is ExpressionBitOr) return Visit(expression, "~|");
            if (expression is ExpressionBitXor) return Visit(expression, "~^");
            return null;
        }

        public object Visit(ExpressionConditional expression)
        {
            // Condition and both branches go inside one pair of parentheses with no spaces, as
            // (a?b:c).
            return string.Format("({0}?{1}:{2})", expression.Condition.AcceptVisitor(this),
                                 expression.TrueExpression.AcceptVisitor(this),
                                 expression.FalseExpression.AcceptVisitor(this));
        }

        public object Visit(ExpressionTernary expression)
        {
            // ExpressionConditional is the only ternary kind rendered; any other yields null.
            if (expression is ExpressionConditional)
                return Visit((ExpressionConditional) expression);
            return null;
        }
        /// <summary>
        /// Negation and unary minus parenthesize operator and operand together, so a doubled minus
        /// prints as (-(-x)) and never collapses into --x.
        /// </summary>
        public object Visit(ExpressionNot expression)
        {
            return string.Format("(!{0})", expression.Expression.AcceptVisitor(this));
        }
        public object Visit(ExpressionUnaryMinus expression)
        {
            return string.Format("(-{0})", expression.Expression.AcceptVisitor(this));
        }
        #endregion
    }

    /// <summary>
    /// Describes a registered function for documentation: short and long text, a registration name
    /// and a list of usage signatures.
    /// </summary>
    public class ExpressionFunctionInfo
    {
        private string _shortDescription;
        private string _longDescription;
        private string _registerName;

        public ExpressionFunctionInfo(string shortDescription, params ExpressionFunctionUsage[] usages)
            : this(shortDescription, null, usages)
        {
        }

        public ExpressionFunctionInfo(ExpressionFunctionUsage[] usages)
            : this(null, null, usages)
        {
        }

        /// <summary>
        /// Field initializers run before any constructor body, so the list exists when the main
        /// constructor fills it even though it is declared after the chained constructors.
        /// </summary>
        private readonly ArrayList _usages = new ArrayList();

        public ExpressionFunctionInfo(string shortDescription, string longDescription, ExpressionFunctionUsage[] usages)
        {
            _shortDescription = shortDescription;
            _longDescription = longDescription;
            if (usages != null)
            {
                // Each usage is bound to this info before being stored, which lets its ToString
                // print the registration name; a null array leaves the list empty.
                foreach (ExpressionFunctionUsage i in usages)
                {
                    i.SetFunctionInfo(this);
                    _usages.Add(i);
                }
            }
        }

        public string RegistrationName
        {
            // No constructor sets this; until it is assigned, usages print an empty function name.
            get { return _registerName; }
            set { _registerName = value; }
        }

        public string ShortDescription
        {
            get { return _shortDescription; }
            set { _shortDescription = value; }
        }

        public string LongDescription
        {
            get { return _longDescription; }
            set { _longDescription = value; }
        }

        /// <summary>
        /// A usage stored through this setter, or added through Usages, is not bound to this info,
        /// so its ToString shows no name.
        /// </summary>
        public ExpressionFunctionUsage this[int i]
        {
            get { return (ExpressionFunctionUsage) _usages[i]; }
            set { _usages[i] = value; }
        }

        public int UsagesCount
        {
            get { return _usages.Count; }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so changes made through it are seen by the
        /// indexer and UsagesCount.
        /// </summary>
        public ArrayList Usages
        {
            get { return _usages; }
        }
    }

    public class ExpressionInfo
    {
        /// <summary>
        /// These shared instances are compared by reference, so a new ExpressionInfo built for the
        /// same type does not match them; Void carries typeof(ExpressionInfo) only as a placeholder
        /// and renders as nothing in usage signatures.
        /// </summary>
        public static ExpressionInfo Void = new ExpressionInfo(typeof (ExpressionInfo));
        public static ExpressionInfo Unknown = new ExpressionInfo(typeof (object));
        public static ExpressionInfo Int32 = new ExpressionInfo(typeof (Int32));
        public static ExpressionInfo Double = new ExpressionInfo(typeof (Double));
        public static ExpressionInfo String = new ExpressionInfo(typeof (string));
        public readonly string LongDescription;
        public readonly string ShortDescription;
        public readonly Type TypeInfo;

        public ExpressionInfo(Type typeInfo, string shortDescription, string longDescription)
        {
            TypeInfo = typeInfo;
            ShortDescription = shortDescription;
            LongDescription = longDescription;
        }

        public ExpressionInfo(Type typeInfo, string shortDescription)
            : this(typeInfo, shortDescription, null)
        {
        }

        public ExpressionInfo(Type typeInfo)
            : this(typeInfo, null, null)
        {
        }
    }

    public class ExpressionFunctionUsage
    {
        private ExpressionInfo _resultInfo;
        private ExpressionInfo _entityInfo;
        private readonly ArrayList _params = new ArrayList();

        /// <summary>
        /// Set by the owning ExpressionFunctionInfo; stays null until then.
        /// </summary>
        private ExpressionFunctionInfo _ownerInfo = null;

        public ExpressionFunctionUsage(ExpressionInfo resultInfo, ExpressionInfo entityInfo, params ExpressionInfo[] parameters)
        {
            _resultInfo = resultInfo;
            _entityInfo = entityInfo;
            if (parameters != null)
            {
                foreach (ExpressionInfo p in parameters)
                {
                    _params.Add(p);
                }
            }
        }

        public ExpressionInfo this[int i]
        {
            get { return (ExpressionInfo) _params[i]; }
            set { _params[i] = value; }
        }

        public int ParamsCount
        {
            get { return _params.Count; }
        }

        public ExpressionInfo Result
        {
            get { return _resultInfo; }
            set { _resultInfo = value; }
        }

        public ExpressionInfo Entity
        {
            get { return _entityInfo; }
            set { _entityInfo = value; }
        }

        /// <summary>
        /// Void becomes an empty string; anything else prints as &lt;TypeName&gt;, with the short
        /// description in braces when present, for example &lt;Double{x}&gt;.
        /// </summary>
        private string GetExpressionInfoString(ExpressionInfo eInfo)
        {
            if (eInfo == ExpressionInfo.Void)
                return "";
            return string.Format("<{0}{1}>", eInfo.TypeInfo.Name,
                                 (eInfo.ShortDescription != null) ? "{" + eInfo.ShortDescription + "}" : "");
        }

        /// <summary>
        /// Example: result Int32, entity String, name Len and one Double parameter described as x
        /// give &lt;Int32&gt; &lt;String&gt;.Len(&lt;Double{x}&gt;); a Void entity drops both the
        /// entity and the dot, giving &lt;Int32&gt; Len(&lt;Double{x}&gt;), and a Void result
        /// leaves a leading space.
        /// </summary>
        public override string ToString()
        {
            // TYPE FUNCTION_NAME (PARAM1_TYPE, PARAM2_TYPE)
            string ret = string.Format("{0} {1}{2}{3}(", GetExpressionInfoString(Result), GetExpressionInfoString(Entity),
                                       Entity != ExpressionInfo.Void ? "." : "",
                                       (_ownerInfo != null && _ownerInfo.RegistrationName != null)
                                           ? _ownerInfo.RegistrationName
                                           : "");

            for (int i = 0; i < ParamsCount; i++)
            {
                ExpressionInfo eTypeInfo = this[i];
                // Parameters are separated by a comma and a space, unlike the formatter's
                // expression text.
                if (i != 0)
                    ret += ", ";
                ret += GetExpressionInfoString(eTypeInfo);
            }
            ret += ")";
            return ret;
        }


        /// <summary>
        /// Called by the ExpressionFunctionInfo constructor; a later call rebinds the usage to
        /// another owner.
        /// </summary>
        public void SetFunctionInfo(ExpressionFunctionInfo info)
        {
            _ownerInfo = info;
        }
    }
}
