/*
 * Generic value wrappers. TX<T> holds one value and compares equal to another TX<T> or to a raw T
 * with an equal value; it converts back to T implicitly and prints and hashes as that value. TX2
 * adds a second value that plays no part in equality, and GetTx builds either wrapper.
 */
using System;
using System.Collections.Generic;

namespace Ralnevio.Utils
{
    public static class UtilsCommon
    {
        public class TX<T> : IEquatable<T>, IEquatable<TX<T>>
        {
            protected T _value;

            public TX(T a)
            {
                _value = a;
            }

            public override string ToString()
            {
                return _value.ToString();
            }

            /// <summary>
            /// other != null uses the == operator below, which goes through object.Equals and
            /// returns false for null without calling back into this method.
            /// </summary>
            public bool Equals(TX<T> other)
            {
                return other != null && Equals(other._value);
            }

            public bool Equals(T other)
            {
                return EqualityComparer<T>.Default.Equals(_value, other);
            }

            /// <summary>
            /// Accepts both a wrapper and a bare T, so wrapper.Equals(5) can be true, while the
            /// reverse call is decided by T's own Equals.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj is TX<T> && Equals((TX<T>)obj)) return true;
                if (obj is T && Equals((T)obj)) return true;
                return false;
            }

            public override int GetHashCode()
            {
                return _value.GetHashCode();
            }

            public static implicit operator T(TX<T> t)
            {
                return t._value;
            }

            public static bool operator ==(TX<T> left, TX<T> right)
            {
                return object.Equals(left, right);
            }

            public static bool operator !=(TX<T> left, TX<T> right)
            {
                return !object.Equals(left, right);
            }
        }

        public class TX2<T, T2> : TX<T>
        {
            public TX2(T a, T2 b) : base(a)
            {
                V2 = b;
            }

            /// <summary>
            /// Not used in Equals or GetHashCode, so two TX2 objects with equal first values but
            /// different V2 are equal.
            /// </summary>
            public T2 V2;
        }

        public static TX<T> GetTx<T>(T a)
        {
            return new TX<T>(a);
        }

        public static TX2<T, T2> GetTx<T, T2>(T a, T2 b)
        {
            return new TX2<T, T2>(a, b);
        }
    }
}
