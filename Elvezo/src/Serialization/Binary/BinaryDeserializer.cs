using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

using Elvezo;

namespace Elvezo.Serialization.Binary
{
	///<summary>
	/// Reads what BinarySerializer writes. Every listed object is created empty first and filled
	/// afterwards, so shared references and cycles come back as the same instances.
	///</summary>
	public class BinaryDeserializer: BaseDeserializer
	{
		///<summary>
		/// Constructor without a resolver.
		///</summary>
		public BinaryDeserializer(): base(null)
		{
		}

		///<summary>
		/// Constructor; the resolver maps type and field names that are not found and converts
		/// values that do not fit their field.
		///</summary>
		public BinaryDeserializer(IDeserializationResolver resolver): base(resolver)
		{
		}

		///<summary>
		/// Reads the object graph from stream and returns its root. The stream stays open.
		///</summary>
		public object Deserialize(Stream stream)
		{
			if(stream == null)
				throw new ArgumentNullException("stream");
			if(!stream.CanRead)
				throw new ArgumentException("Stream does not support reading",
					"stream");
			Reset();
			_reader = new BinaryReader(stream, Encoding.UTF8, true);
			try
			{
				ReadTypes();
				int count = _reader.ReadInt32();
				for(int i = 0; i < count; i++)
					ReadObject();
				object root = ReadItem();
				// Callbacks run only when every object is filled.
				CompleteObjects();
				return root;
			}
			finally
			{
				_reader = null;
			}
		}

		private BinaryReader _reader;

		private void ReadTypes()
		{
			int count = _reader.ReadInt32();
			for(int i = 0; i < count; i++)
			{
				int id = _reader.ReadInt32();
				Type type = ResolveType(_reader.ReadString());
				SerializationTypeInfo typeInfo = new SerializationTypeInfo(type, id);

				int fieldCount = _reader.ReadInt32();
				MemberInfo[] members = fieldCount > 0
					? FormatterServices.GetSerializableMembers(type) : null;
				// A field that is not found stays null, and its value is read and dropped.
				for(int f = 0; f < fieldCount; f++)
					typeInfo.Fields.Add(ResolveField(type, members, _reader.ReadString()));

				// Objects are created without running constructors and filled by their records.
				int objectCount = _reader.ReadInt32();
				for(int o = 0; o < objectCount; o++)
				{
					object value = FormatterServices.GetUninitializedObject(type);
					typeInfo.Objects.Add(value);
					_objects.Add(_reader.ReadInt64(), value);
				}
				RegisterTypeInfo(typeInfo);
			}
		}

		/// <summary>
		/// Names are assembly-qualified, so a type whose assembly the receiving process has not
		/// loaded yet is found as well.
		/// </summary>
		private Type ResolveType(string name)
		{
			Type type = Type.GetType(name, false) ?? FindType(name);
			if(type == null && _resolver != null)
				type = _resolver.ResolveType(name);
			if(type == null)
				throw new SerializationException("Type " + name + " not found");
			return type;
		}

		private FieldInfo ResolveField(Type type, MemberInfo[] members, string name)
		{
			// Private fields of base types carry a "Base+" prefix, which only the serializable
			// member list knows.
			foreach(MemberInfo member in members)
				if(member.Name == name)
					return (FieldInfo)member;
			return FindField(type, name);
		}

		private SerializationTypeInfo GetTypeInfo(int id)
		{
			SerializationTypeInfo typeInfo = (SerializationTypeInfo)_typeIds[id];
			if(typeInfo == null)
				throw new SerializationException("Unknown type id " + id);
			return typeInfo;
		}

		private object GetObject(long id)
		{
			object value = _objects[id];
			if(value == null)
				throw new SerializationException("Unknown object id " + id);
			return value;
		}

		private void ReadObject()
		{
			ItemDescriptor descriptor = (ItemDescriptor)_reader.ReadByte();
			SerializationTypeInfo typeInfo = GetTypeInfo(_reader.ReadInt32());
			object value = GetObject(_reader.ReadInt64());
			if(descriptor == ItemDescriptor.ReferenceType)
				ReadFields(value, typeInfo);
			else if(descriptor == ItemDescriptor.Dictionary)
				Construct(value, typeInfo.Type, ReadEntries(typeInfo.Type));
			else
				throw new SerializationException("Unexpected object record " + descriptor);
		}

		private object ReadItem()
		{
			ItemDescriptor descriptor = (ItemDescriptor)_reader.ReadByte();
			switch(descriptor)
			{
				case ItemDescriptor.Null:
					return null;
				case ItemDescriptor.Type:
					return ResolveType(_reader.ReadString());
				case ItemDescriptor.Primitive:
					return ReadPrimitive(GetTypeInfo(_reader.ReadInt32()).Type);
				case ItemDescriptor.Array:
				{
					Type type = GetTypeInfo(_reader.ReadInt32()).Type;
					Array array = Array.CreateInstance(type.GetElementType(), _reader.ReadInt32());
					for(int i = 0; i < array.Length; i++)
						array.SetValue(ReadItem(), i);
					return array;
				}
				case ItemDescriptor.ValueType:
				{
					// Fields are set on the boxed value, which is then returned as it is.
					SerializationTypeInfo typeInfo = GetTypeInfo(_reader.ReadInt32());
					object value = FormatterServices.GetUninitializedObject(typeInfo.Type);
					ReadFields(value, typeInfo);
					return value;
				}
				case ItemDescriptor.Dictionary:
				{
					Type type = GetTypeInfo(_reader.ReadInt32()).Type;
					return Construct(null, type, ReadEntries(type));
				}
				case ItemDescriptor.ReferenceType:
					// The type id only repeats the object's table entry.
					GetTypeInfo(_reader.ReadInt32());
					return GetObject(_reader.ReadInt64());
				default:
					throw new SerializationException("Unknown item descriptor " + (byte)descriptor);
			}
		}

		private void ReadFields(object value, SerializationTypeInfo typeInfo)
		{
			foreach(FieldInfo field in typeInfo.Fields)
			{
				object item = ReadItem();
				if(field == null)
					continue;
				if(_resolver != null && item != null && !field.FieldType.IsInstanceOfType(item))
					item = _resolver.ConvertField(typeInfo.Type, field.Name, field.FieldType, item);
				field.SetValue(value, item);
			}
		}

		private SerializationInfo ReadEntries(Type type)
		{
			SerializationInfo info = new SerializationInfo(type, new FormatterConverter());
			int count = _reader.ReadInt32();
			for(int i = 0; i < count; i++)
			{
				string name = _reader.ReadString();
				info.AddValue(name, ReadItem());
			}
			return info;
		}

		///<summary>
		/// Runs the (SerializationInfo, StreamingContext) constructor: on the existing instance for
		/// reference types, so references to it stay valid, and into a new box for value types.
		///</summary>
		private object Construct(object value, Type type, SerializationInfo info)
		{
			ConstructorInfo constructor = type.GetConstructor(
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
				new Type[] { typeof(SerializationInfo), typeof(StreamingContext) }, null);
			if(constructor == null)
				throw new SerializationException("Type " + type.FullName
					+ " has no deserialization constructor");
			object[] args = new object[] { info,
				new StreamingContext(StreamingContextStates.File) };
			if(type.IsValueType)
				return constructor.Invoke(args);
			constructor.Invoke(value, args);
			return value;
		}

		private object ReadPrimitive(Type type)
		{
			object value;
			switch(Type.GetTypeCode(type))
			{
				case TypeCode.Boolean: value = _reader.ReadBoolean(); break;
				case TypeCode.Char: value = (char)_reader.ReadUInt16(); break;
				case TypeCode.SByte: value = _reader.ReadSByte(); break;
				case TypeCode.Byte: value = _reader.ReadByte(); break;
				case TypeCode.Int16: value = _reader.ReadInt16(); break;
				case TypeCode.UInt16: value = _reader.ReadUInt16(); break;
				case TypeCode.Int32: value = _reader.ReadInt32(); break;
				case TypeCode.UInt32: value = _reader.ReadUInt32(); break;
				case TypeCode.Int64: value = _reader.ReadInt64(); break;
				case TypeCode.UInt64: value = _reader.ReadUInt64(); break;
				case TypeCode.Single: value = _reader.ReadSingle(); break;
				case TypeCode.Double: value = _reader.ReadDouble(); break;
				case TypeCode.Decimal: value = _reader.ReadDecimal(); break;
				case TypeCode.String: value = _reader.ReadString(); break;
				case TypeCode.DateTime:
					long ticks = _reader.ReadInt64();
					value = new DateTime(ticks, (DateTimeKind)_reader.ReadByte());
					break;
				default:
					if(type == typeof(Guid))
						return new Guid(ReadBytes(16));
					if(type == typeof(byte[]))
						return ReadBytes(_reader.ReadInt32());
					throw new SerializationException("Type " + type.FullName
						+ " cannot be read as a primitive value");
			}
			// Enums come back as their own type rather than as the underlying number.
			return type.IsEnum ? Enum.ToObject(type, value) : value;
		}

		private byte[] ReadBytes(int count)
		{
			byte[] bytes = _reader.ReadBytes(count);
			if(bytes.Length != count)
				throw new EndOfStreamException();
			return bytes;
		}
	}
}
