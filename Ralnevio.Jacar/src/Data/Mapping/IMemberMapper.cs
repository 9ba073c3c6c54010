/*
 * Maps one member: gets and sets its value, and reports its type, nullability, trimming, order and
 * attributes. It is cloneable.
 */
using System;

namespace Ralnevio.Jacar.Data.Mapping
{
  public interface IMemberMapper : ICloneable
  {
    int        Order { get; set; }
    string     Name { get; }
    object     GetValue(object obj);
    void       SetValue(object obj, object value);
    bool       IsNullable { get; }
    bool       IsTrimmable { get; }
    bool       IsClass { get; }
    Type       MemberType { get; }
    Attribute[] MapValueAttributeList { get; }
  }
}
