/*
 * Splits expression text from a TextReader into tokens, one per call to Advance, and exposes the
 * current one through Token, Value and Location. Advance skips whitespace and comments, records
 * the start position, then tries the identifier, operator, number, string, char, date and
 * time-span parsers in that fixed order, and the first that does not return NONE wins. All parsers
 * move through the input only by Preview and Read, which keep the line and column counts, and they
 * share _stringBuilder, _token and _tokenValue as scratch state. Operators are matched greedily
 * against static nested hashtables built once in the static constructor.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Globalization;

namespace Ralnevio.Jacar.Expressions {

    /// <summary>
    /// Разбирает текст выражения.
    /// </summary>
    public class ExpressionTokenizer {

        /// <summary>
        /// Класс целевой метки оператора.
        /// </summary>
        private class operatorTag {
            /// <summary>
            /// Хранит лексему оператора.
            /// </summary>
            public ParseToken token;
            /// <summary>
            /// Хранит контейнер, для накопления более длинного оператора.
            /// </summary>
            public Hashtable longers;

            /// <summary>
            /// Инициализирует метку оператора.
            /// </summary>
            public operatorTag(ParseToken token, Hashtable longers)
            {
                // Each tag is a node of the operator tree: token is what the characters matched so
                // far form, and longers maps each possible next character to a longer operator's
                // tag, or is null when no operator extends this one.
                this.token = token;
                this.longers = longers;
            }
        }

        /// <summary>
        /// Инициализирует анализатор.
        /// </summary>
        static ExpressionTokenizer() {
            // Both tables are static, filled once before any instance is used, and afterwards only
            // read, by parseIdentifier and parseOperator.
            BuildKeywords();
            BuildOperators();
        }

        /// <summary>
        /// Хранит текст выражения.
        /// </summary>
        private TextReader _reader;
        /// <summary>
        /// Хранит текущую строку.
        /// </summary>
        private int _line;
        /// <summary>
        /// Хранит текущую колонку.
        /// </summary>
        private int _column;
        /// <summary>
        /// Хранит последний комментарий.
        /// </summary>
        private string _comment;

        /// <summary>
        /// Хранит текущую лексему.
        /// </summary>
        private ParseToken _token;
        /// <summary>
        /// Хранит значение текущей лексемы.
        /// </summary>
        private object _tokenValue;
        /// <summary>
        /// Хранит позицию лексемы.
        /// </summary>
        private TokenLocation _tokenLocation;
        /// <summary>
        /// Хранит строку для накопления символов текущей лексемы.
        /// </summary>
        private StringBuilder _stringBuilder;

        /// <summary>
        /// Анализирует текст выражения.
        /// </summary>
        public ExpressionTokenizer(TextReader reader) {
            _reader = reader;
            _line = 1;
            _column = 1;
        }

        /// <summary>
        /// Возвращает следующий символ без смещения текущей позиции во входном потоке.
        /// </summary>
        protected char Preview() {
            // Peek returns -1 at end of input, and the cast turns that into 0xFFFF; the parsers
            // test for 0xFFFF instead of -1.
            int ic = _reader.Peek();
            return (char)ic;
        }

        /// <summary>
        /// Возвращает следующий символ и смещает текущую позицию во входном потоке.
        /// </summary>
        protected char Read() {
            char c = (char)_reader.Read();
            // Every character read, the end marker included, moves the column on by one.
            _column++;
            if (c == '\r' || c == '\n') {
                _column = 1;
                char next = Preview();
                if ((next == '\r' || next == '\n') && next != c)
                    next = (char)_reader.Read();
                _line++;
            }
            return c;
        }

        /// <summary>
        /// Возвращает номер колонки текущей лексемы.
        /// </summary>
        public int FileColumn {
            get {
                // This is the column of the reader's current position, already past the last token
                // read; the token's start is kept in Location.
                return _column;
            }
        }

        /// <summary>
        /// Возвращает истинное значение если указанный символ является допустимым как первый символ имени.
        /// </summary>
        private bool isIdentifierFirstChar(char c) {
            // Char.IsLetter also covers the ASCII letters, so any letter or an underscore can
            // start a name; digits cannot, which leaves them to parseNumberLiteral.
            return (c >= 'A' && c <= 'Z') ||
                (c >= 'a' && c <= 'z') ||
                (c == '_') ||
                Char.IsLetter(c);
        }
        /// <summary>
        /// Возвращает истинное значение если указанный символ является допустимым в имени.
        /// </summary>
        private bool isIdentifierChar(char c) {
            // Inside a name digits are allowed too, so x1 is one identifier.
            return (c >= 'a' && c <= 'z') ||
                (c >= 'A' && c <= 'Z') ||
                (c == '_') ||
                (c >= '0' && c <= '9') ||
                Char.IsLetter(c);
        }
        /// <summary>
        /// Возвращает истинное значение если указанный символ является десятичной цифрой.
        /// </summary>
        private bool isDigit(char c) {
            // Char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
            return (c >= '0' && c <= '9') ||
                Char.IsDigit(c);
        }

        /// <summary>
        /// Анализирует и возвращает комментарий.
        /// </summary>
        private void parseLineComment() {
            // The builder starts with the operator text held in _tokenValue, "//", so the stored
            // comment includes its marker. Characters are appended up to, but not including, the
            // CR or LF, which is left for skipWhiteSpace; if input ends first the method returns
            // before _comment is set.
            _stringBuilder = new StringBuilder(_tokenValue.ToString());
            for(char c = Preview(); "\r\n".IndexOf(c) == -1; c = Preview()) {
                _stringBuilder.Append(c);
                if(Read() == ((char) 0xFFFF))
                    return;
            }
            _comment = _stringBuilder.ToString();
        }
        /// <summary>
        /// Анализирует и возвращает блочный комментарий.
        /// </summary>
        private void parseBlockComment() {
            _stringBuilder = new StringBuilder(_tokenValue.ToString());
            while(true) {
                char c = Read();
                if(c == ((char) 0xFFFF))
                    return;
                _stringBuilder.Append(c);
                if(c == '*') {
                    c = Read();
                    if(c == ((char) 0xFFFF))
                        return;
                    _stringBuilder.Append(c);
                    if(c == '/')
                        break;
                }
            }
            _comment = _stringBuilder.ToString();
        }

        /// <summary>
        /// Анализирует и возвращает следующую лексему.
        /// </summary>
        private ParseToken parseOperator() {
            // Walks the operator tree one character at a time: each character found in the current
            // table is consumed, its tag's token becomes the candidate, and the search moves to
            // that tag's longers. The first character missing from the table ends the match, so
            // the longest operator wins: "<=" gives OP_LE, while "<5" stops after '<' with OP_LT
            // and leaves 5 unread. If the first character is not in the top table, nothing is
            // consumed and NONE is returned.
            Hashtable operators = _operators;
            _token = ParseToken.NONE;

            operatorTag ops = null;
            _stringBuilder = new StringBuilder();

            // The loop also ends when a tag's longers is null, after the last possible character
            // of an operator; comment tokens arise only that way, so they are handled after the
            // loop.
            while(operators != null) {
                char ch = Preview();
                if(operators.Contains(ch)) {
                    _stringBuilder.Append(ch);
                    ops = (operatorTag) operators[ch];
                    if (ops == null)
                        throw new ParserIntegrityException("Operator with null tag");
                    _token = ops.token;
                    operators = ops.longers;
                    if(Read() == ((char) 0xFFFF))
                        return ParseToken.EOF;
                }
                else {
                    // The value is the operator text as matched, such as "&&".
                    _tokenValue = _stringBuilder.ToString();
                    return _token;
                }
            }

            _tokenValue = _stringBuilder.ToString();
            if(_token == ParseToken.COMMENT_LINE) {
                parseLineComment();
            }
            else if(_token == ParseToken.COMMENT_BLOCK) {
                parseBlockComment();
            }
            _tokenValue = _stringBuilder.ToString();
            return _token;
        }
        /// <summary>
        /// Анализирует и возвращает идентификатор.
        /// </summary>
        private ParseToken parseIdentifier() {
            // Returns NONE without consuming anything unless the next character can start a name.
            char ch = Preview();
            if(!isIdentifierFirstChar(ch))
                return ParseToken.NONE;

            _stringBuilder = new StringBuilder();
            do {
                Read();
                _stringBuilder.Append(ch);
                ch = Preview();
            }
            while(isIdentifierChar(ch));

            string name = _stringBuilder.ToString();
            _tokenValue = name;
            // Keyword lookup is exact and case-sensitive, so "true" gives TRUE but "True" is an
            // IDENTIFIER; in both cases the value is the name.
            if(_keywords.Contains(name))
                _token = (ParseToken) _keywords[name];
            else
                _token = ParseToken.IDENTIFIER;

            return _token;
        }

        /// <summary>
        /// Анализирует и возвращает литерал.
        /// </summary>
        private ParseToken parseNumberLiteral() {
            // Both the current culture's decimal separator and '.' are accepted as the fraction
            // mark.
            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            char ch = Preview();
            // A leading sign or '.' passes this check, but Advance tries parseOperator first,
            // which takes '+', '-' and '.' as operators, so in "-5" or ".5" the number read here
            // is only 5.
            if(!isDigit(ch) && ch != '-' && ch != '+' && ch != decimalSeparator[0] && ch != '.')
                return ParseToken.NONE;

            _stringBuilder = new StringBuilder();
            bool fractions = false;
            bool signed = false;
            bool isInteger = true;
            while(isDigit(ch) || ch == decimalSeparator[0] || ch == '.' || ch == '+' || ch == '-') {
                // A '+' or '-' after the first char ends the number, so 12-3 reads 12, MINUS, 3.
                if((ch == '+' || ch == '-') && signed)
                    break;
                signed = true;
                if(ch == decimalSeparator[0] || ch == '.') {
                    // A second separator ends with ERROR after the characters before it are
                    // consumed: in "1.2.3", "1.2" is read and the second '.' is left unread.
                    if(fractions) {
                        _token = ParseToken.ERROR;
                        return _token;
                    }
                    isInteger = false;
                    fractions = true;
                }
                _stringBuilder.Append(ch);
                Read();
                ch = Preview();
            }

            if(isInteger) {
                // Int32.Parse uses the current culture; digits beyond the Int32 range throw
                // OverflowException, which this method does not catch.
                _tokenValue = Int32.Parse(_stringBuilder.ToString());
                _token = ParseToken.LITERAL_INTEGER;
            }
            else {
                double rv;
                // The invariant culture is tried first, then the current one. With a comma
                // separator, "1,5" fails the invariant parse, since NumberStyles.Float allows no
                // thousands separators, and then reads as 1.5 under the current culture.
                if(Double.TryParse(_stringBuilder.ToString(), 
                    NumberStyles.Float, 
                    CultureInfo.InvariantCulture, 
                    out rv)) {
                        _tokenValue = rv;
                }
                else if(Double.TryParse(_stringBuilder.ToString(), 
                    NumberStyles.Float, 
                    CultureInfo.CurrentCulture, 
                    out rv)) {
                        _tokenValue = rv;
                }
                _token = ParseToken.LITERAL_DOUBLE;
            }
            return _token;
        }
        /// <summary>
        /// Анализирует и возвращает литерал даты.
        /// </summary>
        private ParseToken parseDateTimeLiteral() {
            // The literal is delimited by '#', which is not in the operator table and so reaches
            // this parser; the opening '#' is consumed first.
            char ch = Preview();
            if(ch != '#')
                return ParseToken.NONE;
            if(Read() == ((char) 0xFFFF))
                return ParseToken.EOF;

            ch = Preview();
            // если дата задается именем, то анализируется идентификатор
            if(Char.IsLetter(ch)) {
                // если не удалось получить следующую лексему, то возвращается NONE
                ParseToken tok = parseIdentifier();
                // With a letter after '#', the name is read as an identifier and the literal is
                // later returned as LITERAL_DATETIME with the name string as its value, so #now#
                // gives the value "now".
                if(tok == ParseToken.NONE)
                    return tok;
            }
            else {
                // инициализация даты
                ArrayList marker = new ArrayList();
                // Runs of digits become numbers in the order they appear; any of "-.:/ " only
                // separates them and is skipped. Any other character gives NONE, with the text
                // before it already consumed.
                while((ch = Preview()) != '#') {
                    if("-.:/ ".IndexOf(ch) == -1) {
                        ch = Preview();
                        if(!isDigit(ch))
                            return ParseToken.NONE;
                        // The int overload sets only the capacity, so the builder starts empty and
                        // receives just the digits.
                        _stringBuilder = new StringBuilder((int) ch);
                        while(isDigit(ch = Preview())) {
                            _stringBuilder.Append(ch);
                            Read();
                        }
                        marker.Add(Int32.Parse(_stringBuilder.ToString()));
                    }
                    else
                        Read();
                    // Input ending before the closing '#' gives EOF.
                    if(Preview() == ((char) 0xFFFF))
                        return ParseToken.EOF;
                }
                // Missing parts default to year 1, month 1, day 1 and 00:00; three numbers fill
                // year, month and day, five also set hour and minute, later numbers are ignored
                // and seconds are always 0.
                int Year = 1;
                int Month = 1;
                int Day = 1;
                int Hour = 0, Minute = 0;
                if(marker.Count > 0)
                    Year = (int) marker[0];
                if(marker.Count > 1)
                    Month = (int) marker[1];
                if(marker.Count > 2)
                    Day = (int) marker[2];
                if(marker.Count > 3)
                    Hour = (int) marker[3];
                if(marker.Count > 4)
                    Minute = (int) marker[4];
                try {
                    _tokenValue = new DateTime(Year, Month, Day, Hour, Minute, 0);
                }
                catch (ArgumentOutOfRangeException) {
                    // Out-of-range parts, such as a month of 13, throw here. The closing '#' is
                    // then consumed and NONE returned, so Advance goes on to try the time-span
                    // parser.
                    if (Read() == ((char) 0xFFFF))
                        return ParseToken.EOF;

                    _tokenValue = new DateTime(1900, 1, 1);
                    _token = ParseToken.NONE;
                    return _token;
                }
            }
            if(Read() == ((char) 0xFFFF))
                return ParseToken.EOF;

            _token = ParseToken.LITERAL_DATETIME;
            return _token;
        }
        /// <summary>
        /// Анализирует и возвращает литерал времени.
        /// </summary>
        private ParseToken parseTimeSpanLiteral() {
            // Time spans use '^' as delimiter; a bare '^' is not in the top-level operator table,
            // only "~^" is, so it reaches this parser.
            char ch = Preview();
            if(ch != '^')
                return ParseToken.NONE;
            if(Read() == ((char) 0xFFFF))
                return ParseToken.EOF;

            // инициализация интервала
            ch = Preview();
            ArrayList marker = new ArrayList();
            // Numbers and separators are read exactly as in parseDateTimeLiteral.
            while((ch = Preview()) != '^') {
                if("-.:/ ".IndexOf(ch) == -1) {
                    ch = Preview();
                    if(!isDigit(ch))
                        return ParseToken.NONE;
                    _stringBuilder = new StringBuilder((int) ch);
                    while(isDigit(ch = Preview())) {
                        _stringBuilder.Append(ch);
                        Read();
                    }
                    marker.Add(Int32.Parse(_stringBuilder.ToString()));
                }
                else
                    Read();
                if(Preview() == ((char) 0xFFFF))
                    return ParseToken.EOF;
            }
            // Numbers fill hours, minutes and seconds in order; with no numbers the span is one
            // hour, and missing minutes or seconds are 0. TimeSpan normalizes large parts, so
            // "^0:90^" gives 1:30:00, and only a total outside TimeSpan's range throws.
            int Hour = 1;
            int Minute = 0;
            int Second = 0;
            if(marker.Count > 0)
                Hour = (int) marker[0];
            if(marker.Count > 1)
                Minute = (int) marker[1];
            if(marker.Count > 2)
                Second = (int) marker[2];
            try {
                _tokenValue = new TimeSpan(Hour, Minute, Second);
            }
            catch (ArgumentOutOfRangeException) {
                // On that failure the closing '^' is consumed and NONE returned.
                if (Read() == ((char) 0xFFFF))
                    return ParseToken.EOF;

                _tokenValue = new TimeSpan(0, 0, 0);
                _token = ParseToken.NONE;
                return _token;
            }

            if(Read() == ((char) 0xFFFF))
                return ParseToken.EOF;
            _token = ParseToken.LITERAL_TIMESPAN;
            return _token;
        }
        /// <summary>
        /// Анализирует и возвращает строковый литерал.
        /// </summary>
        private ParseToken parseStringLiteral() {
            char ch = Preview();
            if(ch != '"')
                return ParseToken.NONE;

            // A backslash is kept in the value together with the character after it, which is
            // never taken as the closing quote; no escape is translated, so the quoted input a\"b
            // gives the four-character value a\"b.
            _stringBuilder = new StringBuilder();
            if(Read() == ((char) 0xFFFF))
                return ParseToken.EOF;

            // Input ending before the closing quote gives EOF.
            while((ch = Preview()) != '"') {
                if(ch == '\\') {
                    _stringBuilder.Append(ch);
                    if(Read() == ((char) 0xFFFF))
                        return ParseToken.EOF;
                    ch = Preview();
                }
                _stringBuilder.Append(ch);
                if(Read() == ((char) 0xFFFF))
                    return ParseToken.EOF;
            }
            if(Read() == ((char) 0xFFFF))
                return ParseToken.EOF;
            _tokenValue = _stringBuilder.ToString();
            _token = ParseToken.LITERAL_STRING;
            return _token;
        }
        /// <summary>
        /// Анализирует и возвращает символьный литерал.
        /// </summary>
        private ParseToken parseCharLiteral() {
            // Scans like parseStringLiteral but with single quotes, so the value is a string of
            // any length: 'ab' gives "ab".
            char ch = Preview();
            if(ch != '\'')
                return ParseToken.NONE;
            if(Read() == ((char) 0xFFFF))
                return ParseToken.EOF;

            // No builder is created here; this relies on parseOperator, run earlier in Advance,
            // having just set a fresh empty _stringBuilder, while the identifier, number and
            // string parsers return before touching it when the next character is a single quote.
            while((ch = Preview()) != '\'') {
                if(ch == '\\') {
                    _stringBuilder.Append(ch);
                    if(Read() == ((char) 0xFFFF))
                        return ParseToken.EOF;
                    ch = Preview();
                }
                _stringBuilder.Append(ch);
                if(Read() == ((char) 0xFFFF))
                    return ParseToken.EOF;
            }
            if(Read() == ((char) 0xFFFF))
                return ParseToken.EOF;
            _tokenValue = _stringBuilder.ToString();
            _token = ParseToken.LITERAL_CHARACTER;
            return _token;
        }

        /// <summary>
        /// Пропускает пустые пространства.
        /// </summary>
        private void skipWhiteSpace() {
            // Only space, tab, CR and LF are skipped; other whitespace characters reach the token
            // parsers.
            for(char c = Preview(); " \t\r\n".IndexOf(c) != -1; c = Preview()) {
                if(Read() == ((char) 0xFFFF))
                    return;
            }
        }

        /// <summary>
        /// Смещается на следующую лексему.
        /// </summary>
        public bool Advance() {
            // The loop repeats only after a comment, so comments never come out as tokens, while
            // their text stays in Comment.
            while(true) {
                skipWhiteSpace();
                // Taken after whitespace has been skipped, so Location is where the token starts.
                _tokenLocation = new TokenLocation(_line, _column);

                ParseToken tok;
                // идентификаторы

                if((tok = this.parseIdentifier()) != ParseToken.NONE)
                    return true;
                if((tok = this.parseOperator()) != ParseToken.NONE) {
                    if (tok == ParseToken.COMMENT_BLOCK || tok == ParseToken.COMMENT_LINE)
                        continue;
                    return true;
                }
                if((tok = this.parseNumberLiteral()) != ParseToken.NONE)
                    return true;
                if((tok = this.parseStringLiteral()) != ParseToken.NONE)
                    return true;
                if((tok = this.parseCharLiteral()) != ParseToken.NONE)
                    return true;
                if((tok = this.parseDateTimeLiteral()) != ParseToken.NONE)
                    return true;
                if((tok = this.parseTimeSpanLiteral()) != ParseToken.NONE)
                    return true;
                // False at end of input or on a character no parser accepts. An EOF result from a
                // parser is not NONE, so it makes Advance return true.
                return false;
            }
        }
        /// <summary>
        /// Возвращает лексему.
        /// </summary>
        public ParseToken Token {
            get {
                return _token;
            }
        }
        /// <summary>
        /// Возвращает величину лексемы.
        /// </summary>
        public object Value {
            get {
                // The type depends on the token: the text for identifiers, keywords, operators,
                // strings and chars, an int, a double, a DateTime or a name string for dates, or a
                // TimeSpan.
                return _tokenValue;
            }
        }
        /// <summary>
        /// Возвращает положение лексемы в выражении.
        /// </summary>
        public object Location {
            get {
                return _tokenLocation;
            }
        }
        /// <summary>
        /// Возвращает комментарий.
        /// </summary>
        public object Comment {
            get {
                // Holds the text of the most recent comment, marker included; Advance never clears
                // it, so it can belong to an earlier token.
                return _comment;
            }
        }

        /// <summary>
        /// Возвращает сопоставление ключевых слов.
        /// </summary>
        private static Hashtable _keywords;
        /// <summary>
        /// Формирует контейнер ключевых слов.
        /// </summary>
        private static void BuildKeywords() {
            _keywords = new Hashtable();
            _keywords.Add("false", ParseToken.FALSE);
            _keywords.Add("null",  ParseToken.NULL);
            _keywords.Add("true",  ParseToken.TRUE);
            _keywords.Add("like",  ParseToken.LIKE);
            _keywords.Add("this", ParseToken.THIS);
        }

        /// <summary>
        /// Возвращает сопоставление операторов.
        /// </summary>
        private static Hashtable _operators;
        /// <summary>
        /// Формирует контейнер операторов.
        /// </summary>
        private static void BuildOperators() {
            // Top level of the operator tree, keyed by char. Characters not listed here, such as
            // '#', '^' and the quotes, fall through to the literal parsers.
            _operators = new Hashtable(24);
            // A tag with null longers ends the match after one character.
            _operators.Add('{', new operatorTag(ParseToken.OPEN_BRACE, null));
            _operators.Add('}', new operatorTag(ParseToken.CLOSE_BRACE, null));
            _operators.Add('[', new operatorTag(ParseToken.OPEN_BRACKET, null));
            _operators.Add(']', new operatorTag(ParseToken.CLOSE_BRACKET, null));
            _operators.Add('(', new operatorTag(ParseToken.OPEN_PARENS, null));
            _operators.Add(')', new operatorTag(ParseToken.CLOSE_PARENS, null));
            _operators.Add('.', new operatorTag(ParseToken.DOT, null));
            _operators.Add(',', new operatorTag(ParseToken.COMMA, null));
            _operators.Add(':', new operatorTag(ParseToken.COLON, null));
            _operators.Add(';', new operatorTag(ParseToken.SEMICOLON, null));
            _operators.Add('?', new operatorTag(ParseToken.INTERR, null));
            _operators.Add('@', new operatorTag(ParseToken.PARAMETER, null));

            Hashtable longers = new Hashtable(2);
            // An empty longers table, as for '+', '-', '*' and '%', matches no further character,
            // so these stay single-character operators.
            _operators.Add('+', new operatorTag(ParseToken.PLUS, longers));

            longers = new Hashtable(3);
            _operators.Add('-', new operatorTag(ParseToken.MINUS, longers));

            longers = new Hashtable(1);
            longers.Add('=', new operatorTag(ParseToken.OP_NE, null));
            // '!' alone is BANG and "!=" is OP_NE.
            _operators.Add('!', new operatorTag(ParseToken.BANG, longers));

            longers = new Hashtable(2);
            longers.Add('&', new operatorTag(ParseToken.BIT_AND, null));
            longers.Add('|', new operatorTag(ParseToken.BIT_OR, null));
            longers.Add('^', new operatorTag(ParseToken.BIT_XOR, null));
            // '~' alone is TILDE, and "~&", "~|" and "~^" are the bitwise operators.
            _operators.Add('~', new operatorTag(ParseToken.TILDE, longers));

            longers = new Hashtable(1);
            longers.Add('=', new operatorTag(ParseToken.OP_EQ, null));
            // '=' and "==" give the same token, OP_EQ.
            _operators.Add('=', new operatorTag(ParseToken.OP_EQ, longers));

            longers = new Hashtable(2);
            longers.Add('=', new operatorTag(ParseToken.OP_LE, null));
            _operators.Add('<', new operatorTag(ParseToken.OP_LT, longers));

            longers = new Hashtable(2);
            longers.Add('=', new operatorTag(ParseToken.OP_GE, null));
            _operators.Add('>', new operatorTag(ParseToken.OP_GT, longers));

            longers = new Hashtable(2);
            longers.Add('&', new operatorTag(ParseToken.OP_AND, null));
            // As with '=', the single and doubled forms of '&' and of '|' give the same token.
            _operators.Add('&', new operatorTag(ParseToken.OP_AND, longers));

            longers = new Hashtable(2);
            longers.Add('|', new operatorTag(ParseToken.OP_OR, null));
            _operators.Add('|', new operatorTag(ParseToken.OP_OR, longers));

            longers = new Hashtable(1);
            _operators.Add('*', new operatorTag(ParseToken.STAR, longers));

            longers = new Hashtable(1);
            _operators.Add('%', new operatorTag(ParseToken.PERCENT, longers));

            longers = new Hashtable(1);
            longers.Add('/', new operatorTag(ParseToken.COMMENT_LINE, null));
            longers.Add('*', new operatorTag(ParseToken.COMMENT_BLOCK, null));
            // '/' is DIV unless followed by '/' or '*', which start a line or block comment.
            _operators.Add('/', new operatorTag(ParseToken.DIV, longers));
        }
    }

}
