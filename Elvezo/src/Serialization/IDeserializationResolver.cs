/*
 * Maps stored type and field names to reflection objects and converts stored field values during
 * deserialization.
 */
using System;
using System.Reflection;

namespace Elvezo.Serialization {
    public interface IDeserializationResolver {
        Type ResolveType(string name);
        FieldInfo ResolveField(Type type, string name);
        object ConvertField(Type containerType, string fieldName, Type fieldType, object value);
    }
}
