/*
 * Renders a DateTime as a T-SQL CONVERT expression using style 21.
 */
using System;

namespace Ralnevio.Utils
{
    public class SqlUtils
    {
        public static DateTime MinDateTime = new DateTime(1900, 1, 1);
        public static string DateTimeToSQL(DateTime dateTime)
        {
            // DateTime.MinValue lies below the range of SQL Server's datetime type, so it is
            // replaced by MinDateTime.
            if (dateTime == DateTime.MinValue)
            {
                dateTime = MinDateTime;
            }
            return "CONVERT(datetime, '" + dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff") + "', 21)";
        }
    }
}
