/*
 * Handler for parse errors; it gets the message and an array of expected items.
 */
namespace Ralnevio.Jacar.Expressions
{
    public delegate void ParseErrorEventHandler(string message, string[] expected);    
}
