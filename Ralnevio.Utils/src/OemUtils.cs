/*
 * Normalizes part numbers and barcodes for comparison. The characters in SpecSymbols are removed,
 * letters are uppercased and the ends trimmed, with leading zeros optionally dropped. IsEqualOem
 * compares two codes in that form.
 */
using System.Text;

namespace Ralnevio.Utils
{
    public class OemUtils
    {
        /// <summary>
        /// Replaced in array order; "&amp;nbsp" and ";" are separate entries, so "&amp;nbsp;" is
        /// removed in two steps.
        /// </summary>
        public static string[] SpecSymbols = {" ", "-", ".", "\\", "/", "#", "'", "_", "&nbsp", ";"};

        public static string NormalizeBarcode(string code)
        {
            return NormalizeOem(code, false);
        }

        public static string NormalizeOem(string oem, bool useZeroTrimming = false)
        {
            var result = ReplaceSpecSymbols(oem).ToUpper();
            // Example: "0a-12 3" becomes "0A123", or "A123" with zero trimming.
            return useZeroTrimming ? result.Trim().TrimStart('0') : result.Trim();
        }

        public static string ReplaceSpecSymbols(string value, string replaceTo = "")
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }
            var result = new StringBuilder(value);
            foreach (var str in SpecSymbols)
            {
                result.Replace(str, replaceTo);
            }

            return result.ToString();
        }

        public static bool IsEqualOem(string oem1, string oem2)
        {

            // Null or empty on either side is never equal, not even two empty codes. Otherwise
            // "00123" and "123" match because leading zeros are trimmed.
            if (!string.IsNullOrEmpty(oem1) && !string.IsNullOrEmpty(oem2))
            {
                return NormalizeOem(oem1, true) == NormalizeOem(oem2, true);
            }
            return false;
        }
    }
}
