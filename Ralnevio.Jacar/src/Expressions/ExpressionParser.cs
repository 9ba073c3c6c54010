/*
 * Turns the tokens of an ExpressionTokenizer into a tree with one function per precedence level.
 * ParseConditional calls ParseBinary, whose levels come from _binaryLevels; ParseBinary bottoms
 * out in ParseUnary, ParsePostfix and ParsePrimary. The parser looks one token ahead in _token and
 * never creates nodes itself: each node is whatever the ExpressionBuilder returns, and the postfix
 * and argument steps cast those results to Expression and ExpressionCollection. Parse stores the
 * tokenizer and builder in fields, so one instance serves one parse at a time.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
    /// <summary>
    /// Reads the tokens of <see cref="ExpressionTokenizer"/> by recursive descent and builds the
    /// tree through the actions of <see cref="ExpressionBuilder"/>. Precedence, from the lowest:
    /// c ? a : b; | ||; &amp; &amp;&amp;; ~|; ~^; ~&amp;; = == != like; &lt; &gt; &lt;= &gt;=; + -; * / %;
    /// unary ! + -; then member access, calls and indexing. Binary operators group to the left,
    /// the conditional to the right.
    /// </summary>
    public class ExpressionParser
    {
        /// <summary>
        /// Binary operator tokens by level, from the lowest precedence.
        /// </summary>
        private static readonly ParseToken[][] _binaryLevels = {
            new ParseToken[] { ParseToken.OP_OR },
            new ParseToken[] { ParseToken.OP_AND },
            new ParseToken[] { ParseToken.BIT_OR },
            new ParseToken[] { ParseToken.BIT_XOR },
            new ParseToken[] { ParseToken.BIT_AND },
            new ParseToken[] { ParseToken.OP_EQ, ParseToken.OP_NE, ParseToken.LIKE },
            new ParseToken[] { ParseToken.OP_LT, ParseToken.OP_GT, ParseToken.OP_LE, ParseToken.OP_GE },
            new ParseToken[] { ParseToken.PLUS, ParseToken.MINUS },
            new ParseToken[] { ParseToken.STAR, ParseToken.DIV, ParseToken.PERCENT },
        };

        /// <summary>
        /// Set at the start of each Parse and read by all the helpers.
        /// </summary>
        private ExpressionTokenizer _tokenizer;
        private ExpressionBuilder _builder;
        /// <summary>
        /// The current lookahead token; every helper leaves it on the first token it has not
        /// consumed.
        /// </summary>
        private ParseToken _token;

        public ExpressionParser()
        {
        }

        /// <summary>
        /// Parses the whole text. Empty text gives null; a syntax error throws ParserException, or
        /// ParserEofException when the text ends too early.
        /// </summary>
        public object Parse(ExpressionTokenizer tokenizer, ExpressionBuilder builder)
        {
            _tokenizer = tokenizer;
            _builder = builder;

            // Reads the first token. Text with no tokens stops here with null, and the builder is
            // never called.
            Next();
            if (_token == ParseToken.EOF)
                return null;

            // Taken before parsing moves the tokenizer on, so PostProcess gets the position where
            // the expression starts.
            object location = _tokenizer.Location;
            object result = _builder.PreProcess(ParseConditional());
            // Any leftover token is an error: for "a b" the parse ends after a, with IDENTIFIER
            // still current.
            if (_token != ParseToken.EOF)
                throw Unexpected();
            return _builder.PostProcess(result, location);
        }

        /// <summary>
        /// Moves to the next token. The tokenizer reports the end of the text by returning false.
        /// </summary>
        private void Next()
        {
            _token = _tokenizer.Advance() ? _tokenizer.Token : ParseToken.EOF;
        }

        private void Expect(ParseToken token)
        {
            // Only a matching token is consumed; on a mismatch the current token stays for the
            // error message.
            if (_token != token)
                throw Unexpected();
            Next();
        }

        private string ExpectIdentifier()
        {
            if (_token != ParseToken.IDENTIFIER)
                throw Unexpected();
            // The value is read before Next, which replaces it with the next token's value.
            string name = (string) _tokenizer.Value;
            Next();
            return name;
        }

        /// <summary>
        /// Builds the exception without throwing it, so callers write throw Unexpected() and each
        /// such path ends in a throw. The builder gets the message first through Error.
        /// </summary>
        private ParserException Unexpected()
        {
            string message;
            if (_token == ParseToken.EOF)
                message = "Unexpected end of expression";
            else if (_token == ParseToken.NONE || _token == ParseToken.ERROR)
                message = string.Format("Invalid token at {0}", _tokenizer.Location);
            else
                message = string.Format("Unexpected {0} '{1}' at {2}", _token, _tokenizer.Value, _tokenizer.Location);

            _builder.Error(message);
            // Running out of text gets the ParserEofException type, which derives from
            // ParserException, so callers can tell incomplete input from wrong input.
            if (_token == ParseToken.EOF)
                return new ParserEofException(message);
            return new ParserException(message);
        }

        /// <summary>
        /// condition ? whenTrue : whenFalse, or a binary expression alone.
        /// </summary>
        private object ParseConditional()
        {
            // The condition is a binary expression, so a conditional used as a condition needs
            // parentheses.
            object condition = ParseBinary(0);
            if (_token != ParseToken.INTERR)
                return condition;

            Next();
            // Both branches parse a full conditional, which makes the operator group to the right:
            // a ? b : c ? d : e becomes a ? b : (c ? d : e).
            object whenTrue = ParseConditional();
            Expect(ParseToken.COLON);
            object whenFalse = ParseConditional();
            return _builder.ExpressionOperator(TernaryOperator.Conditional, condition, whenTrue, whenFalse);
        }

        private object ParseBinary(int level)
        {
            // After the last of the nine levels (index 9), the operand is a unary expression.
            if (level == _binaryLevels.Length)
                return ParseUnary();

            // Each level parses its operands one level higher, so higher levels bind tighter: in 1
            // + 2 * 3, the + level gets 1, then 2 * 3 as its right operand.
            object left = ParseBinary(level + 1);
            // The loop makes operators of one level group to the left: 8 - 3 - 2 builds (8 - 3) -
            // 2, which is 3, not 7.
            while (Array.IndexOf(_binaryLevels[level], _token) >= 0)
            {
                BinaryOperator op = GetBinaryOperator(_token);
                Next();
                object right = ParseBinary(level + 1);
                left = _builder.ExpressionOperator(op, left, right);
            }
            return left;
        }

        private static BinaryOperator GetBinaryOperator(ParseToken token)
        {
            switch (token)
            {
                case ParseToken.OP_OR: return BinaryOperator.LogicalOr;
                case ParseToken.OP_AND: return BinaryOperator.LogicalAnd;
                case ParseToken.BIT_OR: return BinaryOperator.BinaryOr;
                case ParseToken.BIT_XOR: return BinaryOperator.BinaryXor;
                case ParseToken.BIT_AND: return BinaryOperator.BinaryAnd;
                case ParseToken.OP_EQ: return BinaryOperator.Equal;
                case ParseToken.OP_NE: return BinaryOperator.NotEqual;
                case ParseToken.LIKE: return BinaryOperator.Like;
                case ParseToken.OP_LT: return BinaryOperator.LessThan;
                case ParseToken.OP_GT: return BinaryOperator.GreaterThan;
                case ParseToken.OP_LE: return BinaryOperator.LessOrEqual;
                case ParseToken.OP_GE: return BinaryOperator.GreaterOrEqual;
                case ParseToken.PLUS: return BinaryOperator.Plus;
                case ParseToken.MINUS: return BinaryOperator.Minus;
                case ParseToken.STAR: return BinaryOperator.Multiply;
                case ParseToken.DIV: return BinaryOperator.Divide;
                case ParseToken.PERCENT: return BinaryOperator.Modulo;
            }
            // Reached only if _binaryLevels holds a token with no case here, so every table entry
            // needs a case in this switch.
            throw new ParserIntegrityException("No binary operator for " + token);
        }

        private object ParseUnary()
        {
            UnaryOperator op;
            switch (_token)
            {
                // + and - are unary only at the start of an operand; after an operand, the binary
                // loop takes them.
                case ParseToken.BANG: op = UnaryOperator.LogicalNot; break;
                case ParseToken.PLUS: op = UnaryOperator.Plus; break;
                case ParseToken.MINUS: op = UnaryOperator.Minus; break;
                // Postfix steps attach to the primary before any unary operator, so -a.b is
                // -(a.b).
                default: return ParsePostfix(ParsePrimary());
            }
            Next();
            // The recursion lets prefixes stack, as in !!x, and binds them tighter than any binary
            // operator: -a * b is (-a) * b.
            return _builder.ExpressionOperator(op, ParseUnary());
        }

        /// <summary>
        /// .name, .name(arguments) and [arguments] after a primary expression, any number of times.
        /// </summary>
        private object ParsePostfix(object expression)
        {
            while (true)
            {
                // Loops so that chains read left to right: a.b(1)[2].c is property c of element 2
                // of the call b on a.
                if (_token == ParseToken.DOT)
                {
                    Next();
                    string name = ExpectIdentifier();
                    // A name followed by ( is a method call on the expression; otherwise it is a
                    // property read.
                    if (_token == ParseToken.OPEN_PARENS)
                        expression = _builder.ExpressionFunction((Expression) expression, name, ParseArguments(ParseToken.CLOSE_PARENS));
                    else
                        expression = _builder.ExpressionPropertyAccess((Expression) expression, name);
                }
                else if (_token == ParseToken.OPEN_BRACKET)
                    expression = _builder.ExpressionElementAccess((Expression) expression, ParseArguments(ParseToken.CLOSE_BRACKET));
                else
                    return expression;
            }
        }

        /// <summary>
        /// A comma-separated list, possibly empty, from the opening token up to the closing one.
        /// </summary>
        private ExpressionCollection ParseArguments(ParseToken closing)
        {
            // Precondition: the current token is the opening ( or [, and this step skips it.
            Next();
            object arguments = _builder.CollectionCreate();
            // A closing token right away gives an empty list, as in f().
            if (_token != closing)
            {
                // CollectionAdd returns the list to keep, so its result is stored back each time.
                arguments = _builder.CollectionAdd(arguments, ParseConditional());
                // A trailing comma fails: in f(1,) the argument parse meets ) and ParsePrimary
                // reports it as unexpected.
                while (_token == ParseToken.COMMA)
                {
                    Next();
                    arguments = _builder.CollectionAdd(arguments, ParseConditional());
                }
            }
            Expect(closing);
            return (ExpressionCollection) arguments;
        }

        private object ParsePrimary()
        {
            // Read before any Next, which would replace it with the next token's value.
            object value = _tokenizer.Value;
            object result;
            switch (_token)
            {
                case ParseToken.LITERAL_INTEGER:
                case ParseToken.LITERAL_FLOAT:
                case ParseToken.LITERAL_DOUBLE:
                case ParseToken.LITERAL_DECIMAL:
                case ParseToken.LITERAL_CHARACTER:
                case ParseToken.LITERAL_STRING:
                case ParseToken.LITERAL_TIMESPAN:
                    // The literal's type is the runtime type of the value the tokenizer produced.
                    result = _builder.ExpressionLiteral(value, value.GetType());
                    break;
                case ParseToken.LITERAL_DATETIME:
                    // The value is a DateTime, or the word of a relative date such as "today".
                    result = _builder.ExpressionLiteral(value, typeof(DateTime));
                    break;
                case ParseToken.NULL:
                    result = _builder.ExpressionLiteral(null, typeof(object));
                    break;
                case ParseToken.TRUE:
                    result = _builder.ExpressionLiteral(true, typeof(bool));
                    break;
                case ParseToken.FALSE:
                    result = _builder.ExpressionLiteral(false, typeof(bool));
                    break;
                case ParseToken.THIS:
                    result = _builder.ExpressionThis();
                    break;
                case ParseToken.PARAMETER:
                    Next();
                    // A parameter token must be followed by a name, which becomes the parameter.
                    return _builder.ExpressionParameter(ExpectIdentifier());
                case ParseToken.IDENTIFIER:
                    Next();
                    // An identifier followed by ( becomes a function call by name; otherwise it is
                    // a property access by name.
                    if (_token == ParseToken.OPEN_PARENS)
                        return _builder.ExpressionFunction((string) value, ParseArguments(ParseToken.CLOSE_PARENS));
                    return _builder.ExpressionPropertyAccess((string) value);
                case ParseToken.OPEN_PARENS:
                    Next();
                    // The parenthesized expression is wrapped by ExpressionCompound before the
                    // closing ) is required.
                    result = _builder.ExpressionCompound(ParseConditional());
                    Expect(ParseToken.CLOSE_PARENS);
                    return result;
                default:
                    // Any other token fails here, including EOF as in "1 +", which gives
                    // ParserEofException.
                    throw Unexpected();
            }
            // The cases that break out of the switch have not consumed their token yet, so it is
            // consumed here once.
            Next();
            return result;
        }
    }
}
