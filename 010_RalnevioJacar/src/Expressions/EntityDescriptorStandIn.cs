using System;
using System.Collections;
using System.Reflection;

// STAND-IN, to be deleted by the Jacar entity issue. The property nodes of the expressions
// (ExpressionPropertyLateBound, ExpressionProperty, Expression.Property) name these three entity
// types, whose real declarations in src/Entity wait for the entity layer (EntityDescriptor.cs needs
// IEntity, EntityID, EntityBase, ...). Until then this file gives only the members the expressions
// use, read by reflection over the public instance properties as EntityDescriptorReflected does.
// When src/Entity comes into the build, delete this file (Ralnevio.Jacar.csproj says so too).
namespace Ralnevio.Jacar.Entity
{
	public abstract class EntityDescriptor
	{
		private static Hashtable _descriptorMap = new Hashtable();

		private readonly Type _type;

		protected EntityDescriptor(Type type)
		{
			if (type == null) throw new ArgumentNullException("type");
			_type = type;
		}

		public Type Type
		{
			get { return _type; }
		}

		/// <summary>
		/// Null when the type has no such property.
		/// </summary>
		public abstract EntityPropertyDescriptor GetProperty(string name);

		public static EntityDescriptor GetDescriptor(Type type)
		{
			if (type == null) throw new ArgumentNullException("type");

			lock (_descriptorMap.SyncRoot)
			{
				EntityDescriptor descriptor = (EntityDescriptor) _descriptorMap[type];
				if (descriptor == null)
				{
					descriptor = new Reflected(type);
					_descriptorMap[type] = descriptor;
				}
				return descriptor;
			}
		}

		private class Reflected : EntityDescriptor
		{
			public Reflected(Type type) : base(type)
			{
			}

			public override EntityPropertyDescriptor GetProperty(string name)
			{
				if (name == null) throw new ArgumentNullException("name");

				// The most derived declaration wins, as in the descriptor chain of the entity layer.
				for (Type type = Type; type != null; type = type.BaseType)
				{
					PropertyInfo property = type.GetProperty(name,
						BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
					if (property != null && property.GetIndexParameters().Length == 0)
						return new ReflectedProperty(this, property);
				}
				return null;
			}
		}

		private class ReflectedProperty : EntityPropertyDescriptor
		{
			private readonly PropertyInfo _property;

			public ReflectedProperty(EntityDescriptor owner, PropertyInfo property)
				: base(owner, property.PropertyType)
			{
				_property = property;
				SetName(property.Name);
			}

			public override object GetValue(object item)
			{
				return _property.GetValue(item, null);
			}
		}
	}

	public abstract class EntityPropertyDescriptor
	{
		private readonly EntityDescriptor _descriptor;
		private readonly Type _propertyType;
		private string _name;

		protected EntityPropertyDescriptor(EntityDescriptor descriptor, Type propertyType)
		{
			_descriptor = descriptor;
			_propertyType = propertyType;
		}

		public void SetName(string name)
		{
			_name = name;
		}

		public Type PropertyType
		{
			get { return _propertyType; }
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

		public override string ToString()
		{
			return Name;
		}
	}

	public class EntityPropertyDescriptorCollection : CollectionBase
	{
		public int Add(EntityPropertyDescriptor value)
		{
			return List.Add(value);
		}
	}
}
