/*
 * Builds random codes from a cryptographic generator and converts DateTime to Unix time.
 * GenerateRandomCode picks each character's kind from the requested RandomCodeType, drawing it
 * anew for every character when the type is Mix or Letters. It then turns a draw from NextInt into
 * a digit or an ASCII letter. NextInt maps four random bytes onto a half-open range.
 */
using System;
using System.Security.Cryptography;

// ReSharper disable once CheckNamespace
namespace Ralnevio.Utils
{
    public static class RandomUtils
    {
        public enum RandomCodeType
        {
            Digits = 1,
            UpperLetters = 2,
            LowerLetters = 3,
            Letters = 4,
            Mix = 5
        }

        /// <summary>
        /// A length of zero or less returns an empty string.
        /// </summary>
        public static string GenerateRandomCode(int length, RandomCodeType codeType)
        {
            using (var rnd = RandomNumberGenerator.Create())
            {
                String b = "";
                RandomCodeType generationType = codeType;
                for (int i = 0; i < length; i++)
                {
                    if (codeType == RandomCodeType.Mix)
                    {
                        // The upper bound is exclusive, so Mix chooses among Digits, UpperLetters
                        // and LowerLetters (values 1 to 3), and Letters chooses between the two
                        // letter kinds (2 to 3).
                        generationType = (RandomCodeType)NextInt(rnd, (int)RandomCodeType.Digits, (int)RandomCodeType.LowerLetters + 1);
                    }
                    if (codeType == RandomCodeType.Letters)
                    {
                        generationType = (RandomCodeType)NextInt(rnd, (int)RandomCodeType.UpperLetters, (int)RandomCodeType.LowerLetters + 1);
                    }
                    switch (generationType)
                    {
                        case RandomCodeType.Digits:
                            int x = NextInt(rnd, 0, 10);
                            b += x.ToString();
                            break;
                        case RandomCodeType.UpperLetters:
                            // Codes 65 to 90 are 'A' to 'Z', and codes 97 to 122 in the next case
                            // are 'a' to 'z'.
                            x = NextInt(rnd, 65, 91);
                            b += Convert.ToChar(x).ToString();
                            break;
                        case RandomCodeType.LowerLetters:
                            x = NextInt(rnd, 97, 123);
                            b += Convert.ToChar(x).ToString();
                            break;
                        default:
                            x = NextInt(rnd, 0, 9);
                            b += Convert.ToChar(x).ToString();
                            break;
                    }
                }
                return b;
            }
        }

        /// <summary>
        /// Returns a value from minValue up to but not including maxValue. maxValue must exceed
        /// minValue, since an empty range would divide by zero. Example: 65 and 91 give 65 + value
        /// % 26.
        /// </summary>
        private static int NextInt(RandomNumberGenerator rnd, int minValue, int maxValue)
        {
            var bytes = new byte[4];
            rnd.GetBytes(bytes);
            var value = BitConverter.ToUInt32(bytes, 0);
            return minValue + (int)(value % (uint)(maxValue - minValue));
        }


        public static Int32 DateTimeToUnix(this DateTime dt)
        {
            // Whole seconds since the Unix epoch, with the fraction cut off by the cast; the Kind
            // of dt is not consulted.
            Int32 unixTimestamp = (Int32) dt.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
            return unixTimestamp;
        }
    }
}
