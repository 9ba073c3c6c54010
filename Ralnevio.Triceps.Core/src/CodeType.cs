/*
 * Code kinds. Unknown is -1, and the barcode formats use spaced values 1–15.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum CodeType
    {
        Unknown = -1,
        OEM = 0,
        Barcode = 1,
        BarCode3of9 = 5,
        BarCodeEan13 = 10,
        BarCodeUPCA = 15
    }
}
