/*
 * Receives parser trace calls for lexing, state pushes and pops, shifts, reductions, discarded
 * tokens, acceptance, errors and rejection. Shift has two overloads, and only one of them takes an
 * error flag.
 */
namespace Ralnevio.Jacar.Expressions
{
    public interface IParserDebugger
    {
        void Push(int state, object value);
        void Lex(int state, int token, string name, object value);
        void Shift(int from, int to, int errorFlag);
        void Pop(int state);
        void Discard(int state, int token, string name, object value);
        void Reduce(int from, int to, int rule, string text, int len);
        void Shift(int from, int to);
        void Accept(object value);
        void Error(string message);
        void Reject();
    }
}
