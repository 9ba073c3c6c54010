namespace Ralnevio.Jacar.Expressions {
    /// <summary>
    /// This exception is raised on an unexpected end of expression text.
    /// </summary>
    public class ParserEofException : Ralnevio.Jacar.Expressions.ParserException {

        public ParserEofException(string message)
            : base(message) {
        }

    }

    /// <summary>
    /// This exception is raised when the tokenizer's operator tables are inconsistent, and not for
    /// errors in user input.
    /// </summary>
    public class ParserIntegrityException : ParserException {

        public ParserIntegrityException(string message)
            : base(message) {
        }

    }

    /// <summary>
    /// Положение лексемы в выражении.
    /// </summary>
    public class TokenLocation {

        /// <summary>
        /// Хранит номер строки.
        /// </summary>
        private int line;
        /// <summary>
        /// Хранит номер колонки.
        /// </summary>
        private int column;

        /// <summary>
        /// Устанавливает положение лексемы.
        /// </summary>
        public TokenLocation(int line, int column) {
            this.line = line;
            this.column = column;
        }

        /// <summary>
        /// Возвращает номер строки.
        /// </summary>
        public int Line {
            get {
                return line;
            }
        }

        /// <summary>
        /// Возвращает номер колонки.
        /// </summary>
        public int Column {
            get {
                return column;
            }
        }

        /// <summary>
        /// Формирует представление в виде строки.
        /// </summary>
        public override string ToString() {
            // The location is formatted as "(line,column)", for example "(3,12)".
            return "(" + Line.ToString() + "," + Column.ToString() + ")";
        }

    }

}
