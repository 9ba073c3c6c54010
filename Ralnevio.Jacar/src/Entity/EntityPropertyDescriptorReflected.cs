using System;
using System.Reflection;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Describes an entity property from its PropertyInfo: the name, the visibility and default
	/// styles of its attributes (all of them combined; a property with no visibility attribute is
	/// visible everywhere), and its attributes, inherited ones included.
	/// </summary>
	[Serializable]
	public class EntityPropertyDescriptorReflected : EntityPropertyDescriptor
	{
		private readonly PropertyInfo _property;

		public EntityPropertyDescriptorReflected(EntityDescriptorReflected descriptor, PropertyInfo property)
			: base(descriptor, property.PropertyType)
		{
			_property = property;
			SetName(property.Name);

			EntityPropertyVisibilityStyle visibility = EntityPropertyVisibilityStyle.None;
			Attribute[] visibilities = GetAttributes(typeof(EntityPropertyVisibilityAttribute));
			foreach (EntityPropertyVisibilityAttribute attribute in visibilities) visibility |= attribute.Style;
			SetVisibilityStyle(visibilities.Length == 0 ? EntityPropertyVisibilityStyle.All : visibility);

			EntityPropertyDefaultStyle defaultStyle = EntityPropertyDefaultStyle.None;
			foreach (EntityPropertyDefaultAttribute attribute in GetAttributes(typeof(EntityPropertyDefaultAttribute)))
				defaultStyle |= attribute.Style;
			SetDefaultStyle(defaultStyle);
		}

		public override object GetValue(object item)
		{
			return _property.GetValue(item, null);
		}

		public override void SetValue(object item, object value)
		{
			_property.SetValue(item, value, null);
		}

		public override bool CanRead(object item)
		{
			return _property.GetGetMethod() != null;
		}

		public override bool CanWrite(object item)
		{
			return _property.GetSetMethod() != null;
		}

		public override bool IsAttributeDefined(Type type)
		{
			return IsAttributeDefined(type, true);
		}

		public override bool IsAttributeDefined(Type type, bool inherit)
		{
			return Attribute.IsDefined(_property, type, inherit);
		}

		public override Attribute[] GetAttributes(Type type)
		{
			return GetAttributes(type, true);
		}

		/// <summary>
		/// The array is of the requested attribute type, so callers can cast it to that type.
		/// </summary>
		public override Attribute[] GetAttributes(Type type, bool inherit)
		{
			Attribute[] found = Attribute.GetCustomAttributes(_property, type, inherit);
			Attribute[] attributes = (Attribute[]) Array.CreateInstance(type, found.Length);
			found.CopyTo(attributes, 0);
			return attributes;
		}
	}
}
