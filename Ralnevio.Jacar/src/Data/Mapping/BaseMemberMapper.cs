using System;
using System.Reflection;

namespace Ralnevio.Jacar.Data.Mapping
{
	/// <summary>
	/// Reads and writes one public read/write property of a mapped type.
	/// </summary>
	public class BaseMemberMapper : IMemberMapper
	{
		private readonly PropertyInfo _property;
		private readonly Attribute[] _mapValueAttributeList;
		private int _order;

		public BaseMemberMapper(PropertyInfo property, int order)
		{
			if (property == null) throw new ArgumentNullException("property");

			_property = property;
			_order = order;
			_mapValueAttributeList = Attribute.GetCustomAttributes(property, typeof(MapNullValueAttribute), true);
		}

		public int Order
		{
			get { return _order; }
			set { _order = value; }
		}

		public string Name
		{
			get { return _property.Name; }
		}

		public Type MemberType
		{
			get { return _property.PropertyType; }
		}

		/// <summary>
		/// The property the member reads and writes.
		/// </summary>
		public PropertyInfo Property
		{
			get { return _property; }
		}

		public object GetValue(object obj)
		{
			return _property.GetValue(obj, null);
		}

		public void SetValue(object obj, object value)
		{
			_property.SetValue(obj, value, null);
		}

		/// <summary>
		/// A reference type or a Nullable value type.
		/// </summary>
		public bool IsNullable
		{
			get { return !MemberType.IsValueType || Nullable.GetUnderlyingType(MemberType) != null; }
		}

		public bool IsTrimmable
		{
			get { return MemberType == typeof(string); }
		}

		public bool IsClass
		{
			get { return MemberType.IsClass; }
		}

		/// <summary>
		/// The member's MapNullValueAttribute, when it has one.
		/// </summary>
		public Attribute[] MapValueAttributeList
		{
			get { return _mapValueAttributeList; }
		}

		public object Clone()
		{
			return MemberwiseClone();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
