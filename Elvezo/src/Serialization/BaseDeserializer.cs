/*
 * Shared state and helpers for deserializers. A subclass calls Reset, then registers each
 * SerializationTypeInfo it reads under both its Type and its numeric Id, and fills _objects with
 * the objects it builds. Last, it calls CompleteObjects so that objects implementing
 * IDeserializationCallback are notified. FindField lets the optional resolver supply fields that
 * reflection cannot find by name.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;
using Elvezo;

namespace Elvezo.Serialization
{
	public abstract class BaseDeserializer
	{
		/// <summary>
		/// Qualifies the name with each loaded assembly in turn and returns the first type that
		/// resolves, or null when no assembly has it.
		/// </summary>
		public static Type FindType(string name)
		{
            Type result = null;
			foreach(Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
                result = Type.GetType(name + "," + a.FullName);
				if(result != null)
					return result;
			}
			return null;
		}


		protected IDeserializationResolver _resolver;
		protected IDictionary _objects;
		protected TypeInfoDictionary _types;
		protected IDictionary _typeIds;

		protected BaseDeserializer(IDeserializationResolver resolver)
		{
			_resolver = resolver;
		}

		/// <summary>
		/// The constructor does not call this, so it must run before RegisterTypeInfo or
		/// CompleteObjects use the collections.
		/// </summary>
		protected void Reset()
		{
			_types = new TypeInfoDictionary();
			_typeIds = new Hashtable();
			_objects = new Hashtable();
		}

		protected void RegisterTypeInfo(SerializationTypeInfo typeInfo)
		{
			// Both tables throw on a duplicate key, so each type and each Id can be registered
			// only once per Reset.
			_types.Add(typeInfo.Type, typeInfo);
			_typeIds.Add(typeInfo.Id, typeInfo);
		}



		protected FieldInfo FindField(Type type, string name)
		{
			FieldInfo fi = null;
			Type declaredType = type;

			// GetField with NonPublic does not return private fields declared in base classes, so
			// each base type is searched in turn. The resolver is asked, with the original type,
			// only when no class in the chain has the field.
			while(type != null && fi == null)
			{
				fi = type.GetField(name, BindingFlags.NonPublic | 
					BindingFlags.Instance | BindingFlags.Public);
				type = type.BaseType;
			}
			if(fi == null && _resolver != null)
				fi = _resolver.ResolveField(declaredType, name);

			return fi;
		}

		protected void CompleteObjects()
		{
			foreach(DictionaryEntry entry in _objects)
			{
				Type type = entry.Value.GetType();
				while(type != typeof(object))
				{
					if(typeof(IDeserializationCallback).IsAssignableFrom(type))
					{
						((IDeserializationCallback)entry.Value).OnDeserialization(this);
						break;
					}
					type = type.BaseType;
				}
			}
		}
	}
}
