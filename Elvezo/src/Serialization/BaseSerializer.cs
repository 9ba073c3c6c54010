/*
 * Walks an object graph from a root and collects what a concrete serializer writes. Each
 * serializable type reached gets one SerializationTypeInfo with an id counted up from 1 and, for
 * complex types, its chosen field list. Each reference-type object gets an ObjectIDGenerator id
 * and is recorded once, both in its type's Objects list and in _objects. A subclass's Serialize
 * calls Reset, then EnqueueObject(root), then writes _types and _objects. For ISerializable
 * objects, GetObjectData runs once per object and the result is cached for later passes.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

using Elvezo;
using Elvezo.ComponentModel;

namespace Elvezo.Serialization
{
	///<summary>
	/// Base serializer class
	///</summary>
	public abstract class BaseSerializer
	{
		///<summary>
		/// Constructor
		///</summary>
		protected BaseSerializer()
		{
			// Fields are null until Reset runs, so the constructor calls it once. Serialize
			// implementations call it again to clear state from a previous run.
			Reset();
		}
		///<summary>
		/// Serializes root to stream
		///</summary>
        public abstract void Serialize(Stream stream, object root, IProgress progress);

		///<summary>
		/// Reset serializer into initial state
		///</summary>
		protected void Reset()
		{
			_types = new TypeInfoDictionary();
			_objects = new ArrayList();
			_idGenerator = new ObjectIDGenerator();
			_serializableObjectData = new Hashtable();
			// The first type registered after a reset gets id 1.
			_lastTypeId = 1;
		}

		///<summary>
		/// Return true if type detailed info must be stored
		///</summary>
		protected virtual bool DetailedTypeInfo(Type type)
		{
			// Primitives and strings get no field list; XmlSerializer writes them inline as text.
			if(type.IsPrimitive) return false;
			if(type == typeof(string)) return false;
			return true;
		}



		protected TypeInfoDictionary _types;
		protected int _lastTypeId;
		protected ObjectIDGenerator _idGenerator;
		protected Hashtable _serializableObjectData;
		protected ArrayList _objects;

		///<summary>
		/// Retrun TypeInfo for desired type
		///</summary>
		protected SerializationTypeInfo GetTypeInfo(Type type)
		{
			// The check applies to every type reached, so one non-serializable value anywhere in
			// the graph aborts the whole walk.
			if(!type.IsSerializable)
				throw new SerializationException("Type " + type.FullName
					+ " not marked as serializable");
			if(_types.Contains(type))
				return _types.GetTypeInfo(type);
			SerializationTypeInfo typeInfo = new SerializationTypeInfo(type,
				_lastTypeId++);
			Type t = type;
			// Fields are listed only for complex types whose data comes from reflection.
			// ISerializable types supply their data through GetObjectData, and Type instances
			// carry no field list.
			if(DetailedTypeInfo(t)
				&& !typeof(ISerializable).IsAssignableFrom(type) && !typeof(Type).IsAssignableFrom(type))
			{
				foreach(MemberInfo info in FormatterServices.GetSerializableMembers(t))
				{
					if(!AllowSerialization(info)) continue;
					typeInfo.Fields.Add(info);
				}
			}
			_types.Add(type, typeInfo);

			return typeInfo;
		}
		///<summary>
		/// Add object and its referenced into serialization queue
		///</summary>
		protected long EnqueueObject(object value)
		{
			// -1 means no object id was assigned: null, simple values, Type objects, arrays and
			// structs are all written inline rather than by reference.
			if(value == null) return -1;
			Type type = value.GetType();

			if(!DetailedTypeInfo(type) || typeof(Type).IsAssignableFrom(type))
			{
				GetTypeInfo(type);
				return -1;
			}

			if(type.IsArray)
			{
				// The array itself is not registered; only its elements are walked.
				foreach(object o in (Array)value)
					EnqueueObject(o);
				return -1;
			}

			if(type.IsValueType)
			{
				// Structs have no identity, so their members are walked again on every occurrence.
				EnqueueMembers(GetTypeInfo(type), value);
				return -1;
			}

			bool firstTime;
			long id = _idGenerator.GetId(value, out firstTime);
			// Because the id is issued before the members are walked, a cycle such as A→B→A stops
			// when it reaches A a second time.
			if(firstTime)
			{
				SerializationTypeInfo typeInfo = GetTypeInfo(type);
				typeInfo.Objects.Add(value);
				EnqueueMembers(typeInfo, value);
				// This runs after the members are walked, so _objects is in post-order. For a root
				// A that references B, it holds [B, A], while typeInfo.Objects got A first.
				_objects.Add(value);
			}
			return id;
		}
		
		private void EnqueueMembers(SerializationTypeInfo typeInfo, object value)
		{
			if(typeof(ISerializable).IsAssignableFrom(typeInfo.Type))
			{
                SerializationInfo info = GetSerializableObjectData((ISerializable) value,typeInfo);
				SerializationInfoEnumerator enumerator = info.GetEnumerator();
				while(enumerator.MoveNext())
				{
					SerializationEntry entry = enumerator.Current;
					EnqueueObject(entry.Value);
				}
			}
			else
			{
				foreach(FieldInfo fi in typeInfo.Fields)
					EnqueueObject(fi.GetValue(value));
			}
		}

		///<summary>
		/// Return true if member must be serialized
		///</summary>
		protected virtual bool AllowSerialization(MemberInfo memeberInfo)
		{
			// Only fields are kept, and delegate-typed fields are skipped. Subclasses may narrow
			// this further.
			if(memeberInfo.MemberType != MemberTypes.Field)
				return false;
			FieldInfo fieldInfo = (FieldInfo)memeberInfo;
			if(typeof(Delegate).IsAssignableFrom(fieldInfo.FieldType))
				return false;
			return true;
		}

        protected SerializationInfo GetSerializableObjectData(ISerializable serializable, SerializationTypeInfo typeInfo)
        {
            // The cache is keyed by the object itself, so EnqueueMembers and any later writer see
            // the same SerializationInfo without calling GetObjectData twice.
            SerializationInfo info = (SerializationInfo)_serializableObjectData[serializable];
            if (info == null)
            {
                info = new SerializationInfo(typeInfo.Type, new FormatterConverter());
                serializable.GetObjectData(info, new StreamingContext(StreamingContextStates.File));
                _serializableObjectData[serializable] = info;
            }
            return info;
        }
	}
}
