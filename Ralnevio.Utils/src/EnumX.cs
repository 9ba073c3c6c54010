/*
 * Wraps an enum value so that it prints as its Description text via EnumUtils.Description and
 * compares by value through UtilsCommon.TX<T> equality.
 */
using System;
using System.ComponentModel;

namespace Ralnevio.Utils
{
    public class EnumX<T> : UtilsCommon.TX<T> where T: struct
    {
        public EnumX(T value) : base(value)
        {
        }

        /// <summary>
        /// Hides object.Equals(object, object) inside this class, so the == and != operators below
        /// resolve to this typed version.
        /// </summary>
        public static bool Equals(EnumX<T> objA, EnumX<T> objB)
        {
            // A null objA is equal only to a null objB.
            if (ReferenceEquals(objA, null)) return ReferenceEquals(objB, null);
            return objA.Equals((UtilsCommon.TX<T>) objB);
        }

        public override string ToString()
        {
           return EnumUtils.Description(_value);
          
        }

        public static bool operator ==(EnumX<T> left, EnumX<T> right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(EnumX<T> left, EnumX<T> right)
        {
            return !Equals(left, right);
        }
    }
}
