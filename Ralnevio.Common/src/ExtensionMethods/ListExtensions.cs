using System.Collections;
using System.Collections.Generic;

namespace Ralnevio.Common.ExtensionMethods
{
    public static class ListExtensions
    {
        /// <summary>
        /// Copies a non-generic sequence (ArrayList, XmlNodeList...) into a new List of T, casting
        /// each item; an item of another type throws InvalidCastException. A null sequence gives
        /// an empty list.
        /// </summary>
        public static List<T> ToList<T>(this IEnumerable items)
        {
            List<T> list = new List<T>();
            if (items == null) return list;
            foreach (object item in items)
                list.Add((T)item);
            return list;
        }
    }
}
