using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

using Elvezo;
using Elvezo.ComponentModel;

namespace Elvezo.Serialization.Binary
{
	///<summary>
	/// Binary serialization performer. The stream holds the type table, then the object bodies
	/// children first, then the root item; every item starts with an ItemDescriptor tag.
	///</summary>
	///<remarks>
	/// Type table: count, then per type its id, assembly-qualified name, field names and object ids.
	/// Objects: count, then per object a ReferenceType (fields in table order) or Dictionary
	/// (ISerializable name/value pairs) record with type id and object id.
	/// Items: Null; Array (type id, length, items); Dictionary (type id, count, pairs);
	/// ValueType (type id, fields); ReferenceType (type id, object id); Primitive (type id,
	/// value); Type (assembly-qualified name).
	///</remarks>
	public class BinarySerializer: BaseSerializer
	{
		///<summary>
		/// Constructor.
		///</summary>
		public BinarySerializer()
		{
		}

		///<summary>
		/// Serializes objects to stream without progress reporting.
		///</summary>
		public void Serialize(Stream stream, object root)
		{
			Serialize(stream, root, null);
		}

		///<summary>
		/// Serializes objects to stream. Progress is not reported.
		///</summary>
		public override void Serialize(Stream stream, object root, IProgress progress)
		{
			if(stream == null)
				throw new ArgumentNullException("stream");
			if(!stream.CanWrite)
				throw new ArgumentException("Stream does not support writing",
					"stream");
			// Ids and types are reset per call, so earlier runs leave nothing behind.
			Reset();
			EnqueueObject(root);

			// Bodies go to a buffer first: array types are registered only while they are
			// written, and the type table in front must list them.
			MemoryStream body = new MemoryStream();
			_writer = new BinaryWriter(body, Encoding.UTF8);
			try
			{
				_writer.Write(_objects.Count);
				// Children come before parents, so a reader meets ISerializable parts complete.
				foreach(object value in _objects)
					WriteObject(value);
				WriteItem(root);
				_writer.Flush();
			}
			finally
			{
				_writer = null;
			}

			// The caller's stream stays open.
			using(BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
			{
				WriteTypes(writer);
				writer.Flush();
			}
			body.WriteTo(stream);
		}

		///<summary>
		/// Enums, DateTime, decimal, Guid and byte[] are written as primitive values, without
		/// field list or object id.
		///</summary>
		protected override bool DetailedTypeInfo(Type type)
		{
			if(type.IsEnum || type == typeof(DateTime) || type == typeof(decimal)
				|| type == typeof(Guid) || type == typeof(byte[]))
				return false;
			return base.DetailedTypeInfo(type);
		}

		private BinaryWriter _writer;

		private void WriteTypes(BinaryWriter writer)
		{
			// Type objects are written by name where they occur, so their runtime class is left
			// out.
			ArrayList types = new ArrayList();
			foreach(SerializationTypeInfo typeInfo in _types.Values)
				if(!typeof(Type).IsAssignableFrom(typeInfo.Type))
					types.Add(typeInfo);

			writer.Write(types.Count);
			foreach(SerializationTypeInfo typeInfo in types)
			{
				writer.Write(typeInfo.Id);
				writer.Write(typeInfo.Type.AssemblyQualifiedName);
				writer.Write(typeInfo.Fields.Count);
				foreach(FieldInfo field in typeInfo.Fields)
					writer.Write(field.Name);
				writer.Write(typeInfo.Objects.Count);
				// Every object here was registered during enqueueing, so this returns its
				// existing id.
				foreach(object o in typeInfo.Objects)
					writer.Write(_idGenerator.GetId(o, out bool firstTime));
			}
		}

		private void WriteObject(object value)
		{
			SerializationTypeInfo typeInfo = GetTypeInfo(value.GetType());
			bool serializable = value is ISerializable;
			_writer.Write((byte)(serializable ? ItemDescriptor.Dictionary
				: ItemDescriptor.ReferenceType));
			_writer.Write(typeInfo.Id);
			_writer.Write(_idGenerator.GetId(value, out bool firstTime));
			if(serializable)
				WriteEntries((ISerializable)value, typeInfo);
			else
				WriteFields(value, typeInfo);
		}

		private void WriteFields(object value, SerializationTypeInfo typeInfo)
		{
			// Values follow the type's field list, and readers match them by position.
			foreach(FieldInfo field in typeInfo.Fields)
				WriteItem(field.GetValue(value));
		}

		private void WriteEntries(ISerializable value, SerializationTypeInfo typeInfo)
		{
			// The cached data is the same that was enqueued, so every referenced object has an id.
			SerializationInfo info = GetSerializableObjectData(value, typeInfo);
			_writer.Write(info.MemberCount);
			foreach(SerializationEntry entry in info)
			{
				_writer.Write(entry.Name);
				WriteItem(entry.Value);
			}
		}

		private void WriteItem(object value)
		{
			if(value == null)
			{
				_writer.Write((byte)ItemDescriptor.Null);
				return;
			}
			Type type = value.GetType();
			if(value is Type)
			{
				_writer.Write((byte)ItemDescriptor.Type);
				_writer.Write(((Type)value).AssemblyQualifiedName);
				return;
			}
			if(!DetailedTypeInfo(type))
			{
				_writer.Write((byte)ItemDescriptor.Primitive);
				_writer.Write(GetTypeInfo(type).Id);
				WritePrimitive(value);
				return;
			}
			// Arrays have no id, so an array shared by two fields is written twice.
			if(type.IsArray)
			{
				Array array = (Array)value;
				if(array.Rank != 1)
					throw new SerializationException("Array " + type.FullName
						+ " has more than one dimension");
				_writer.Write((byte)ItemDescriptor.Array);
				_writer.Write(GetTypeInfo(type).Id);
				_writer.Write(array.Length);
				foreach(object o in array)
					WriteItem(o);
				return;
			}
			SerializationTypeInfo typeInfo = GetTypeInfo(type);
			// Value types are written inline, since EnqueueObject gives them no id.
			if(type.IsValueType)
			{
				if(value is ISerializable)
				{
					_writer.Write((byte)ItemDescriptor.Dictionary);
					_writer.Write(typeInfo.Id);
					WriteEntries((ISerializable)value, typeInfo);
				}
				else
				{
					_writer.Write((byte)ItemDescriptor.ValueType);
					_writer.Write(typeInfo.Id);
					WriteFields(value, typeInfo);
				}
				return;
			}
			// Only the id is written here, because the object's contents are in its own record.
			_writer.Write((byte)ItemDescriptor.ReferenceType);
			_writer.Write(typeInfo.Id);
			_writer.Write(_idGenerator.GetId(value, out bool firstTime));
		}

		private void WritePrimitive(object value)
		{
			// Enums take the code of their underlying type and unbox to it.
			switch(Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Boolean: _writer.Write((bool)value); break;
				case TypeCode.Char: _writer.Write((ushort)(char)value); break;
				case TypeCode.SByte: _writer.Write((sbyte)value); break;
				case TypeCode.Byte: _writer.Write((byte)value); break;
				case TypeCode.Int16: _writer.Write((short)value); break;
				case TypeCode.UInt16: _writer.Write((ushort)value); break;
				case TypeCode.Int32: _writer.Write((int)value); break;
				case TypeCode.UInt32: _writer.Write((uint)value); break;
				case TypeCode.Int64: _writer.Write((long)value); break;
				case TypeCode.UInt64: _writer.Write((ulong)value); break;
				case TypeCode.Single: _writer.Write((float)value); break;
				case TypeCode.Double: _writer.Write((double)value); break;
				case TypeCode.Decimal: _writer.Write((decimal)value); break;
				case TypeCode.String: _writer.Write((string)value); break;
				case TypeCode.DateTime:
					// Ticks and kind are kept apart, so local times come back unshifted.
					DateTime dateTime = (DateTime)value;
					_writer.Write(dateTime.Ticks);
					_writer.Write((byte)dateTime.Kind);
					break;
				default:
					if(value is Guid)
					{
						_writer.Write(((Guid)value).ToByteArray());
					}
					else if(value is byte[])
					{
						byte[] bytes = (byte[])value;
						_writer.Write(bytes.Length);
						_writer.Write(bytes);
					}
					else
						throw new SerializationException("Type " + value.GetType().FullName
							+ " cannot be written as a primitive value");
					break;
			}
		}
	}
}
