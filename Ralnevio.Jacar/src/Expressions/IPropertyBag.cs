/*
 * A read-only lookup by object key; missing-XML-comment warning 1591 is turned off for the rest of
 * this file.
 */
#pragma warning disable 1591

namespace Ralnevio.Jacar.Expressions
{
    public interface IPropertyBag
    {
        object this[object key] { get; }
    }
}
