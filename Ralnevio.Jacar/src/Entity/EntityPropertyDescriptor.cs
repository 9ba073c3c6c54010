/*
 * Abstract base for one entity property. It holds the owning descriptor, the property's Type, a
 * name and style flags, and subclasses supply reading, writing and access checks. Subclasses set
 * the name and styles through the setters. Initialize must run after construction so that
 * PropertyTypeDescriptor is filled.
 */
using System;
using System.ComponentModel;
using Elvezo.Collections;

namespace Ralnevio.Jacar.Entity
{
	public abstract class EntityPropertyDescriptor
	{
		private readonly EntityDescriptor _descriptor;
		private EntityDescriptor _propertyEntityDescriptor;
		private Type _propertyType;
		private EntityPropertyDefaultStyle _defaultStyle;
		private EntityPropertyVisibilityStyle _visibilityStyle;
		/// <summary>
		/// Null until SetName is called, and ToString returns it unchanged.
		/// </summary>
		private string _name;

		protected EntityPropertyDescriptor(EntityDescriptor descriptor, Type propertyType)
		{
			_descriptor = descriptor;
			_propertyType = propertyType;
		}

		protected internal virtual void Initialize()
		{
			// Goes through the shared cache, so resolving one property can create descriptors for
			// its type and that type's base chain.
			_propertyEntityDescriptor = EntityDescriptor.GetDescriptor(_propertyType);
		}

		protected void SetVisibilityStyle(EntityPropertyVisibilityStyle style)
		{
			_visibilityStyle = style;
		}

		protected void SetDefaultStyle(EntityPropertyDefaultStyle style)
		{
			_defaultStyle = style;
		}

		public void SetName(string name)
		{
			_name = name;
		}

		public Type PropertyType
		{
			get { return _propertyType; }
		}

		public EntityPropertyDefaultStyle DefaultStyle
		{
			get { return _defaultStyle; }
		}

		public EntityPropertyVisibilityStyle VisibilityStyle
		{
			get { return _visibilityStyle; }
		}

		public EntityDescriptor PropertyTypeDescriptor
		{
			get { return _propertyEntityDescriptor; }
		}

		public EntityDescriptor Owner
		{
			get { return _descriptor; }
		}

		public string Name
		{
			get { return _name; }
		}

		public abstract object GetValue(object item);

		public abstract void SetValue(object item, object value);

		public abstract bool CanRead(object item);

		public abstract bool CanWrite(object item);

		public virtual TypeConverter TypeConverter
		{
			get
			{
				// The converter is chosen from the declared property type, not from a value's
				// runtime type.
				return TypeDescriptor.GetConverter(_propertyType);
			}
		}

		public virtual bool IsAttributeDefined(Type type)
		{
			return false;
		}

		public virtual bool IsAttributeDefined(Type type, bool inherit)
		{
			return false;
		}

		public virtual Attribute[] GetAttributes(Type type)
		{
			// Returns an empty array of the requested type. The cast to Attribute[] holds only
			// when type derives from Attribute.
			return (Attribute[]) Array.CreateInstance(type, 0);
		}

		public virtual Attribute[] GetAttributes(Type type, bool inherit)
		{
			return (Attribute[]) Array.CreateInstance(type, 0);
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
