/*
 * Reads DescriptionAttribute and other attributes off enum members by reflection. A value is
 * matched to its member by scanning its type's public literal fields whose field type is the type
 * itself; for an enum, these are its named members. The generic Description path caches a
 * value-to-description map per enum type in the nested EnumerX<T>, built once on first use. The
 * object-based methods scan the fields again on every call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Ralnevio.Utils
{
    public static class EnumUtils
    {
        /// <summary>
        /// Maps each member value, boxed, to its first Description. Members without one are left
        /// out, and two described members with the same value would make ToDictionary throw.
        /// </summary>
        private static Dictionary<object, string> CreateCommonDictionary(Type type)
        {
            return (from fieldInfo in type.GetFields() where fieldInfo.IsLiteral && fieldInfo.FieldType == type select new {fieldInfo, att = fieldInfo.GetCustomAttributes(false).OfType<DescriptionAttribute>().Select(b => b.Description).FirstOrDefault()} into @t where @t.att != null select @t).ToDictionary(a => a.fieldInfo.GetValue(null), b => b.att);
        }

        public static string CommonDescription(object obj)
        {
            var att = CommonValueX<DescriptionAttribute>(obj);
            return att != null ? att.Description : string.Empty;
        }

        /// <summary>
        /// Returns the first attribute of type T on the member equal to obj, or default(T) when obj
        /// matches no member or the member has no such attribute. obj must not be null, because
        /// GetType is called on it.
        /// </summary>
        public static T CommonValueX<T>(object obj)
        {
            var type = obj.GetType();
            return (from fieldInfo in type.GetFields() where fieldInfo.IsLiteral && fieldInfo.FieldType == type && Equals(obj, fieldInfo.GetValue(null)) select fieldInfo.GetCustomAttributes(false).OfType<T>()).SelectMany(a => a).FirstOrDefault();
        }

        public static IEnumerable<T> CommonValuesX<T>(object obj)
        {
            var type = obj.GetType();
            // Only the field list is read now; the filtering and attribute reading run each time
            // the result is enumerated.
            return (from fieldInfo in type.GetFields()
                    where fieldInfo.IsLiteral && fieldInfo.FieldType == type && Equals(obj, fieldInfo.GetValue(null))
                    select fieldInfo.GetCustomAttributes(false).OfType<T>()).SelectMany(a => a);
        }

        /// <summary>
        /// Wraps every value from GetEnumValues in an EnumX&lt;T&gt;, and a non-enum struct T
        /// throws a plain Exception. The sequence is lazy, so the wrappers are created only on
        /// enumeration.
        /// </summary>
        public static IEnumerable<EnumX<T>> CreateEnumX<T>() where T: struct
        {
            var type = typeof (T);
            if (!type.IsEnum) throw new Exception();
            return type.GetEnumValues().OfType<T>().Select(a => new EnumX<T>(a));
        }

        public static string Description<T>(T a) where T:struct
        {
            var type = typeof(T);
            if (!type.IsEnum) throw new Exception();
            return EnumerX<T>.Description(a);
        }

        /// <summary>
        /// Static state in a generic class is separate for each T, so each enum type gets its own
        /// description cache.
        /// </summary>
        private static class EnumerX<T> where T : struct
        {

            static Dictionary<T, string> decs;
            static Dictionary<T, string> Decs
            {
                get
                {
                    // Built on the first read and reused for the rest of the process; there is no
                    // lock around this check.
                    if (decs == null)
                    {
                        decs = CreateDictionary();
                    }
                    return decs;
                }
            }

            private static Dictionary<T, string> CreateDictionary()
            {
                var type = typeof (T);
                // Same scan as CreateCommonDictionary, but keyed by the typed value instead of a
                // boxed one.
                return (from fieldInfo in type.GetFields() where fieldInfo.IsLiteral && fieldInfo.FieldType == type select new {fieldInfo, att = fieldInfo.GetCustomAttributes(false).OfType<DescriptionAttribute>().Select(b => b.Description).FirstOrDefault()} into @t where @t.att != null select @t).ToDictionary(a => (T)a.fieldInfo.GetValue(null), b => b.att);
            }
           

            public static string Description(T a)
            {
                string s;
                if (Decs.TryGetValue(a, out s))
                {
                    return s;
                }
                // A value without a Description falls back to ToString: the member name, or the
                // number for an undefined value.
                return a.ToString();
            }


        }

      

    }
}
