/*
 * Token codes for the expression parser: ErrorCode is 256, and every other code is 257 or higher.
 */
namespace Ralnevio.Jacar.Expressions
{
    public enum ParseToken
    {
      EOF = 257,
      NONE,
      ERROR,
      /// <summary>
      /// A member without a value is one more than the member before it, so TRUE is 261 and
      /// PARAMETER is 265.
      /// </summary>
      NULL = 260,
      TRUE,
      FALSE,
      LIKE,
      THIS,
      PARAMETER,
      OPEN_BRACE = 266,
      CLOSE_BRACE,
      OPEN_BRACKET,
      CLOSE_BRACKET,
      OPEN_PARENS,
      CLOSE_PARENS,
      DOT,
      COMMA,
      COLON,
      SEMICOLON,
      TILDE,
      PLUS,
      MINUS,
      BANG,
      ASSIGN,
      OP_LT,
      OP_GT,
      BIT_AND,
      /// <summary>
      /// From here the fixed codes skip by two, as BIT_OR is 285 and BIT_XOR is 287, so a member
      /// inserted after one of them shifts codes only up to the next fixed value.
      /// </summary>
      BIT_OR = 285,
      BIT_XOR = 287,
      STAR = 289,
      PERCENT,
      DIV,
      INTERR,
      OP_LE,
      OP_GE = 295,
      OP_EQ = 297,
      OP_NE = 299,
      OP_AND = 301,
      OP_OR = 303,
      LITERAL_INTEGER = 305,
      LITERAL_FLOAT = 307,
      LITERAL_DOUBLE = 309,
      LITERAL_DECIMAL = 311,
      LITERAL_CHARACTER = 313,
      LITERAL_STRING = 315,
      LITERAL_DATETIME = 317,
      LITERAL_TIMESPAN = 319,
      COMMENT_BLOCK = 321,
      COMMENT_LINE = 323,
      IDENTIFIER = 325,
      LOWPREC,
      UMINUS,
      HIGHPREC,
      ErrorCode = 256,
    }
}
#pragma warning restore 1591
