/*
 * Describes entity types for the ORM. Each descriptor wraps one Type, builds the list of
 * properties that type declares only when first needed, and sends failed lookups on to a
 * descriptor built for the type's base type. A static table holds one descriptor per Type:
 * GetDescriptor creates an EntityDescriptorReflected on first request, and SetDescriptor can
 * replace the entry. EntityDescriptorReflected takes the name, visibility, default property and
 * properties from attributes and reflection. Static helpers write an entity out as XML and follow
 * default properties to a display value.
 */
using System;
using System.Collections;
using System.Linq;
using Elvezo.Collections;
using System.Runtime.Serialization;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Zakres metod i właściwości encji dostępnych dla ORM.
	/// </summary>
	[Serializable]
	public abstract class EntityDescriptor : ISerializable
	{
		private readonly Type _type;
		/// <summary>
		/// Set once in the constructor and null only when the type has no BaseType, for example
		/// object or an interface.
		/// </summary>
		private EntityDescriptor _baseDescriptor;
		/// <summary>
		/// Null until EnsureProperties first runs. It then holds only this type's own properties
		/// plus any injected ones; inherited ones come through _baseDescriptor.
		/// </summary>
		private EntityPropertyDescriptorCollection _properties;
		/// <summary>
		/// Name-to-descriptor index over _properties. GetProperties also uses it to decide which
		/// base properties are shadowed.
		/// </summary>
		private Hashtable _propertyMap = new Hashtable();
		/// <summary>
		/// Overwritten by GetDefaultPropertyName when the properties are first built.
		/// SetDefaultProperty builds them first so that its value survives.
		/// </summary>
		private string _defaultPropertyName;
		private string _name;
		private bool _visible = true;

		protected EntityDescriptor(Type type)
		{
			if (type == null) throw new ArgumentNullException("type");

			_type = type;
			// InitializeMembers calls GetDescriptor for the base type, so constructing one
			// descriptor also builds and caches descriptors for its whole base-type chain.
			InitializeMembers();
		}

		/// <summary>
		/// Only the type name is stored, so deserializing creates a new descriptor whose properties
		/// are rebuilt from the type. Injected properties and SetDefaultProperty choices are not
		/// carried over.
		/// </summary>
		protected EntityDescriptor(SerializationInfo info, StreamingContext context) :
			this(FindType(info.GetString("type")))
		{
		}

		/// <summary>
		/// Type.GetType is tried first on the assembly-qualified name that GetObjectData writes. If
		/// that fails, each loaded assembly is asked for the name in turn, and an exception is
		/// thrown when none has it.
		/// </summary>
		private static Type FindType(string typeName)
		{
			Type type = Type.GetType(typeName);
			if (type != null) return type;

			foreach (System.Reflection.Assembly partialAssembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = partialAssembly.GetType(typeName);
				if (type != null)
					return type;
			}

			throw new InvalidOperationException(LS.TypeNotFound(typeName));
		}

		private void InitializeMembers()
		{
			// The short type name is the default; Initialize runs afterwards so overrides can
			// replace it through SetName.
			_name = _type.Name;
			Initialize();

			if (_type.BaseType != null)
			{
				_baseDescriptor = GetDescriptor(_type.BaseType);
			}
		}

		protected virtual void Initialize()
		{
		}

		protected virtual string GetDefaultPropertyName()
		{
			return null;
		}

		/// <summary>
		/// The name is not checked here. An unknown name makes DefaultProperty return whatever
		/// GetProperty finds for it, usually null.
		/// </summary>
		public void SetDefaultProperty(string propertyName)
		{
			EnsureProperties();
			_defaultPropertyName = propertyName;
		}

		public Type Type
		{
			get { return _type; }
		}

		public EntityDescriptor BaseDescriptor
		{
			get { return _baseDescriptor; }
		}

		/// <summary>
		/// Replaces an own property registered under the same name and shadows any base property of
		/// that name. The map key is the name argument, not newProperty.Name.
		/// </summary>
		public void InjectProperty(string name, EntityPropertyDescriptor newProperty)
		{
			EnsureProperties();
			EntityPropertyDescriptor oldProperty = (EntityPropertyDescriptor) _propertyMap[name];
			if (oldProperty != null)
			{
				_properties.Remove(oldProperty);
				_propertyMap.Remove(name);
			}
			_properties.Add(newProperty);
			_propertyMap[name] = newProperty;
		}

		/// <summary>
		/// Returns a new collection on each call, own properties first and then inherited ones not
		/// shadowed by name. For example, base {Id, Name} and derived {Name, Code} give Name
		/// (derived), Code, Id.
		/// </summary>
		public EntityPropertyDescriptorCollection GetProperties()
		{
			EnsureProperties();
			EntityPropertyDescriptorCollection properties = new EntityPropertyDescriptorCollection();
			properties.AddRange(_properties);

			if (BaseDescriptor != null)
			{
				foreach (EntityPropertyDescriptor property in BaseDescriptor.GetProperties())
					if (!_propertyMap.ContainsKey(property.Name))
						properties.Add(property);
			}

			return properties;
		}

		public EntityPropertyDescriptor DefaultProperty
		{
			get
			{
				EnsureProperties();
				if (_defaultPropertyName == null) return null;
				else return GetProperty(_defaultPropertyName);
			}
		}

		/// <summary>
		/// One shared cache for all code, keyed by Type. Entries are added by GetDescriptor and
		/// replaced by SetDescriptor.
		/// </summary>
		private static Hashtable _descriptorMap = new Hashtable();

		private void EnsureProperties()
		{
			if (_properties == null)
			{
				_properties = BuildProperties();
				// If two built properties share a name, the later one wins in the map, while both
				// stay in _properties.
				foreach(EntityPropertyDescriptor descriptor in _properties) _propertyMap[descriptor.Name] = descriptor;
				_defaultPropertyName = GetDefaultPropertyName();
			}
		}

		protected abstract EntityPropertyDescriptorCollection BuildProperties();

		protected void SetName(string name)
		{
			_name = name;
		}

		public string Name
		{
			get { return _name; }
		}

		protected void SetVisible(bool visible)
		{
			_visible = visible;
		}

		public bool Visible
		{
			get { return _visible; }
		}

		#region Implementacja ISerializable

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("type", _type.AssemblyQualifiedName);
		}

		#endregion

		/// <summary>
		/// Zwraca deskryptor właściwości.
		/// </summary>
		/// <param name="name">Nazwa właściwości.</param>
		/// <returns>Deskryptor właściwości o <paramref name="name"/>. Jeśli nie ma takiej właściwości, to <i>null</i>.</returns>
		public virtual EntityPropertyDescriptor GetProperty(string name)
		{
			// Lookup order: own properties by name, then the base chain (each level applying the
			// same rules), then any own property whose property type's descriptor Name equals
			// name. For example, "Customer" can match a property named Buyer of type Customer.
			if (name == null) throw new ArgumentNullException("name");

			EnsureProperties();
			EntityPropertyDescriptor descriptor = (EntityPropertyDescriptor) _propertyMap[name];

			if (descriptor == null && BaseDescriptor != null)
			{
				descriptor = BaseDescriptor.GetProperty(name);
			}
			if (descriptor == null)
			{
				descriptor = _propertyMap.Values.OfType<EntityPropertyDescriptor>().FirstOrDefault(epd => epd.PropertyTypeDescriptor.Name == name);
			}
			return descriptor;
		}

		/// <summary>
		/// Returns property value from object.
		/// </summary>
		/// <param name="property">Property descriptor.</param>
		/// <param name="entity">Entity wuth property to get.</param>
		/// <returns>Property value.</returns>
		/// <remarks>This method throws exceptions > ex</remarks>
		/// <exception cref="ArgumentNullException"><paramref name="property"/> or <paramref name="entity"/> is null.</exception>
		/// <exception cref="InvalidCastException">Object is not of apropriate type.</exception>
		protected object GetPropertyValue(EntityPropertyDescriptor property, object entity)
		{
			if (entity == null) throw new ArgumentNullException("entity");
			if (property == null) throw new ArgumentNullException("property");
			return property.GetValue(entity);
		}

		/// <summary>
		/// Returns property value from object.
		/// </summary>
		/// <param name="propertyName">Property name.</param>
		/// <param name="entity">Entity having property to get.</param>
		/// <returns>Property value or <i>null</i> if <paramref name="entity"/> descriptor doesn't have property.</returns>
		/// <remarks>This method throwns exceptions.</remarks>
		/// <exception cref="ArgumentNullException"><paramref name="propertyName"/> or <paramref name="entity"/> is null.</exception>
		/// <exception cref="InvalidCastException">Object is not of proper type.</exception>
		public virtual object GetPropertyValue(string propertyName, object entity)
		{
			// Returns null both when the property is missing and when its value is null, so
			// callers can't tell the two apart.
			if (entity == null) throw new ArgumentNullException("entity");
			if (propertyName == null) throw new ArgumentNullException("property");

			EntityPropertyDescriptor descriptor = GetProperty(propertyName);
			if (descriptor != null) 
				return descriptor.GetValue(entity);
			else 
				return null;
		}

		/// <summary>
		/// Sets property value.
		/// </summary>
		/// <param name="entity">Entity to look into.</param>
		/// <param name="propertyName">Property name to set value to.</param>
		/// <param name="value">Value to set.</param>
		/// <remarks>This method throws exceptions.</remarks>
		public void SetPropertyValue(object entity, string propertyName, object value)
		{
			if (entity == null) throw new ArgumentNullException("entity");
			if (propertyName == null) throw new ArgumentNullException("property");
			EntityPropertyDescriptor descriptor = GetProperty(propertyName);
			// An unknown property name is silently ignored.
			if (descriptor != null) descriptor.SetValue(entity, value);
		}

		/// <summary>
		/// Descriptors already built for derived types keep the old instance as their
		/// BaseDescriptor, because that link is taken once at construction.
		/// </summary>
		public static void SetDescriptor(Type type, EntityDescriptor descriptor)
		{
			if (type == null) throw new ArgumentNullException("type");
			if (descriptor == null) throw new ArgumentNullException("descriptor");
			_descriptorMap[type] = descriptor;
		}

		public static EntityDescriptor GetDescriptor(Type type)
		{
			if (type == null) throw new ArgumentNullException("type");

			EntityDescriptor descriptor = (EntityDescriptor) _descriptorMap[type];
			if (descriptor == null)
			{
				// Constructing the descriptor first builds descriptors for the base chain, then
				// this one is stored.
				descriptor = new EntityDescriptorReflected(type);
				_descriptorMap[type] = descriptor;
			}
			return descriptor;
		}

		public static EntityDescriptor GetDescriptor(object entity)
		{
			if (entity == null) throw new ArgumentNullException("entity");

			// Uses the runtime type, so a subclass instance gets the subclass descriptor.
			return GetDescriptor(entity.GetType());
		}

		public bool IsAttributeDefined(Type type)
		{
			return IsAttributeDefined(type, false);
		}

		public abstract bool IsAttributeDefined(Type type, bool inherit);

		public Attribute[] GetAttributes(Type type)
		{
			return GetAttributes(type, false);
		}

		public abstract Attribute[] GetAttributes(Type type, bool inherit);

		#region Store2Xml

		/// <summary>
		/// The root element is named after the entity's runtime short type name; a null entity
		/// gives null rather than XML.
		/// </summary>
		public static string Store2Xml(IEntity entity)
		{
			if (entity == null) return null;

			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.LoadXml("<" + entity.GetType().Name + "/>");

			FillXmlElementDescriptions(doc.DocumentElement, entity);

			return doc.DocumentElement.OuterXml;
		}

		/// <summary>
		/// Goes through all properties, own and inherited. An IEntityCollection property becomes an
		/// element with one recursively filled child per entity. Other properties are written as
		/// text only when DefaultStyle has the Column flag.
		/// </summary>
		private static void FillXmlElementDescriptions(System.Xml.XmlElement xmlElement, IEntity entity)
		{
			EntityDescriptor descriptor = EntityDescriptor.GetDescriptor(entity.GetType());

			foreach(EntityPropertyDescriptor propertyDescriptor in descriptor.GetProperties())
			{
				if (typeof(IEntityCollection).IsAssignableFrom(propertyDescriptor.PropertyType))
				{
					System.Xml.XmlElement collectionElement = 
						xmlElement.OwnerDocument.CreateElement(propertyDescriptor.Name);

					IEntityCollection collection = 
						(IEntityCollection) propertyDescriptor.GetValue(entity);
					
					foreach (IEntity subEntity in collection)
					{
						if (subEntity == null)
						{
							// A null item in a collection becomes an isNull "Entity" element,
							// added to the parent element rather than to the collection element.
							xmlElement.AppendChild(
								CreateXmlElementDescription(xmlElement.OwnerDocument, "Entity", null));
						}
						else
						{
							System.Xml.XmlElement subElement =
								xmlElement.OwnerDocument.CreateElement(subEntity.GetType().Name);

							FillXmlElementDescriptions(subElement, subEntity);

							collectionElement.AppendChild(subElement);
						}
					}

					// Empty collections are left out, so an absent element and an empty collection
					// read the same.
					if (collectionElement.ChildNodes.Count > 0)
						xmlElement.AppendChild(collectionElement);
				}
				else
				{
					if ((propertyDescriptor.DefaultStyle & EntityPropertyDefaultStyle.Column) != 0)
					{
						object value = propertyDescriptor.GetValue(entity);

						xmlElement.AppendChild(
							CreateXmlElementDescription(xmlElement.OwnerDocument,
							propertyDescriptor.Name, 
							value == null ? null : string.Format(System.Globalization.CultureInfo.CurrentCulture,
							"{0}", value)));
					}
				}
			}
		}

		/// <summary>
		/// Null is marked by isNull="True" with no text. This keeps null distinct from an empty
		/// string, which gives an element with neither text nor attribute.
		/// </summary>
		private static System.Xml.XmlElement CreateXmlElementDescription(System.Xml.XmlDocument owner, string field, 
			string value)
		{
			System.Xml.XmlElement element = owner.CreateElement(field);

			if (value == null)
			{
				System.Xml.XmlAttribute attribute = owner.CreateAttribute("isNull");
				attribute.Value = "True";
				element.Attributes.Append(attribute);					
			}
			else
				element.InnerText = value;

			return element;
		}

		#endregion

		/// <summary>
		/// Follows default properties while a value has one. For example, Order (default Customer),
		/// then Customer (default Name), then a string. The string's descriptor has no default, so
		/// the loop stops and returns the name text.
		/// </summary>
		public static object GetDisplayValue(object value)
		{
			if (value is IEntity)
			{
				while (value != null)
				{
					EntityPropertyDescriptor descriptor = GetDescriptor(value).DefaultProperty;
					if (descriptor == null)
					{
						break;    // Nema defaultowej w deskryptorze
					}
					value = descriptor.GetValue(value);
				}
			}
			return value;
		}
	}

	/// <summary>
	/// Descriptor built entirely by reflection over the wrapped Type.
	/// </summary>
	[Serializable]
	public class EntityDescriptorReflected : EntityDescriptor
	{
		#region Konstruktory

		public EntityDescriptorReflected(Type type)
			: base(type)
		{ }

		#endregion

		/// <summary>
		/// Called from the base constructor. The first EntityAttribute found, inherited ones
		/// included, sets the name (when non-null) and the visibility.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			EntityAttribute[] attributes = (EntityAttribute[]) Type.GetCustomAttributes(typeof(EntityAttribute), true);
			if (attributes.Length > 0)
			{
				EntityAttribute attribute = attributes[0];
				if (attribute.Name != null) SetName(attribute.Name);
				SetVisible(attribute.Visible);
			}
		}

		protected override string GetDefaultPropertyName()
		{
			// Inherited lookup, so a subclass keeps its base's default property unless it declares
			// its own.
			EntityDefaultPropertyAttribute[] attributes = 
				(EntityDefaultPropertyAttribute[]) Type.GetCustomAttributes(typeof(EntityDefaultPropertyAttribute), true);

			if (attributes.Length > 0)
			{
				return attributes[0].Name;
			}
			return null;
		}

		protected override EntityPropertyDescriptorCollection BuildProperties()
		{
			EntityPropertyDescriptorCollection properties = new EntityPropertyDescriptorCollection();

			// DeclaredOnly limits this to the type's own public instance properties; inherited
			// ones are reached through BaseDescriptor.
			foreach(System.Reflection.PropertyInfo property in 
					Type.GetProperties(System.Reflection.BindingFlags.Public | 
						System.Reflection.BindingFlags.Instance | 
						System.Reflection.BindingFlags.DeclaredOnly))
			{
				if (property.IsDefined(typeof(EntityExcludeAttribute), false)) continue;
				EntityPropertyDescriptor descriptor = new EntityPropertyDescriptorReflected(this, property);
				// Initialize resolves the property type's descriptor, which GetProperty's
				// type-name fallback needs, and caches descriptors for every referenced type.
				descriptor.Initialize();
				properties.Add(descriptor);
			}

			return properties;
		}

		#region Konstruktory dla serializacji

		protected EntityDescriptorReflected(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

		#endregion

		#region IReflectionAttributeProvider Members

		public override bool IsAttributeDefined(Type type, bool inherit)
		{
			return Type.IsDefined(type, inherit);
		}

		public override Attribute[] GetAttributes(Type type, bool inherit)
		{
			return (Attribute[]) Type.GetCustomAttributes(type, inherit);
		}

		#endregion
	}
}
