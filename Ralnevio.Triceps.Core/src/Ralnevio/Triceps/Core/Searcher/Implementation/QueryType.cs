
/*
 * Kinds of search query: default, barcode, phone, OEM number and registration number.
 */
namespace Ralnevio.Triceps.Core.Searcher.Implementation
{
    public enum QueryType
    {
        Default = 0,
        Barcode,
        Phone,
        Oem,
        RegisterNumber
    }
}
