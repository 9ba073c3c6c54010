/*
 * Returns the later of two DateTime values, or dt1 on a tie.
 */
using System;

namespace Ralnevio.Utils
{
    public class DateTimeUtils
    {
        public static DateTime Max(DateTime dt1, DateTime dt2)
        {
            return dt1 >= dt2 ? dt1 : dt2;
        }

    }
}
