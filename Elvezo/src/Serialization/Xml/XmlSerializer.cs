/*
 * Writes an object graph as XML. Serialize resets the base state and walks the graph from the
 * root. It then writes a root element with two sections: types, and objects. The types section
 * lists, for each type, its name, id, field names and the ids of its instances. The objects
 * section gives one element per reference object, with its field values in the type's field order.
 * Each value is written by WriteEntity as null, simple text, a nested array, an inline struct
 * carrying its type id, or a reference to another object's id. Nothing is written to the stream
 * until the whole document is built.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

using Elvezo;
using Elvezo.ComponentModel;

namespace Elvezo.Serialization.Xml
{
	///<summary>
	/// Xml serialization performer.
	///</summary>
	public class XmlSerializer: BaseSerializer
	{
		///<summary>
		/// Costructor.
		///</summary>
		public XmlSerializer()
		{
		}
		///<summary>
		/// Serializes objects to stream.
		///</summary>
		public override void Serialize(Stream stream, object root, IProgress progress)
		{
			if(stream == null)
				throw new ArgumentNullException("stream");
			// These checks run before Reset, so a bad stream leaves the previous run's state
			// untouched.
			if(!stream.CanWrite)
				throw new ArgumentException("Stream does not support writing",
					"stream");
			Reset();
			_doc = new XmlDocument();
			XmlNode node = _doc.CreateElement("netdb");
			_doc.AppendChild(node);
			int rid = (int) EnqueueObject(root);
			
			//Write types info

			XmlNode types = _doc.CreateElement("types");
			// Includes every type registered during the walk, simple ones too, which get an empty
			// fields element. Array types are never registered, so they do not appear here.
			foreach(SerializationTypeInfo typeInfo in _types.Values)
				WriteTypeInfo(types, typeInfo);
			node.AppendChild(types);

			XmlNode objects = _doc.CreateElement("objects");
			// _objects is in post-order, so objects referenced by others appear earlier in the
			// output.
			foreach(object value in _objects)
				WriteObject(objects, value);
			node.AppendChild(objects);
			_doc.Save(stream);
		}

		
		private void WriteTypeInfo(XmlNode parent, SerializationTypeInfo typeInfo)
		{
			XmlNode type = _doc.CreateElement("type");
			XmlAttribute attribute = _doc.CreateAttribute("name");
			attribute.Value = typeInfo.Type.FullName;
			type.Attributes.Append(attribute);
			attribute = _doc.CreateAttribute("id");
			attribute.Value = typeInfo.Id.ToString();
			type.Attributes.Append(attribute);
			XmlNode fields = _doc.CreateElement("fields");
			foreach(FieldInfo field in typeInfo.Fields)
			{
				XmlNode node = _doc.CreateElement("field");
				attribute = _doc.CreateAttribute("name");
				attribute.Value = field.Name;
				node.Attributes.Append(attribute);
				fields.AppendChild(node);
			}
			type.AppendChild(fields);

			XmlNode objects = _doc.CreateElement("objects");
			foreach(object o in typeInfo.Objects)
			{
				// Every object here was registered during the walk, so GetId returns its existing
				// id rather than issuing a new one.
				long objId = _idGenerator.GetId(o, out bool firstTime);
				XmlNode objNode = _doc.CreateElement("id");
				objNode.InnerText = objId.ToString();
				objects.AppendChild(objNode);
			}
			type.AppendChild(objects);
			parent.AppendChild(type);
		}

		private XmlDocument _doc;

		private void WriteObject(XmlNode parent, object o)
		{
			XmlNode node = _doc.CreateElement("object");
			XmlAttribute attribute = _doc.CreateAttribute("id");
			attribute.Value = _idGenerator.GetId(o, out bool firstTime).ToString();
			node.Attributes.Append(attribute);
			// Field values carry no names; a reader matches them to the type's field list by
			// position.
			foreach(FieldInfo field in _types.GetTypeInfo(o.GetType()).Fields)
				WriteEntity(node, field.GetValue(o));
			parent.AppendChild(node);
		}

		private void WriteEntity(XmlNode parent, object value)
		{
			XmlNode node;
			XmlAttribute attribute;
			node = _doc.CreateElement("field");
			if(value == null)
			{
				attribute = _doc.CreateAttribute("type");
				attribute.Value = "null";
				node.Attributes.Append(attribute);
				parent.AppendChild(node);
			}
			else
			{
				Type type = value.GetType();
				SerializationTypeInfo typeInfo = _types.GetTypeInfo(type);
				// Simple values are written as their ToString text.
				if(!DetailedTypeInfo(type))
				{
					attribute = _doc.CreateAttribute("type");
					attribute.Value = "simple";
					node.Attributes.Append(attribute);
					WritePrimitive(node, value);
					parent.AppendChild(node);
				}
				else
				{
					if(type.IsArray)
					{
						attribute = _doc.CreateAttribute("type");
						attribute.Value = "array";
						node.Attributes.Append(attribute);
						WriteArray(node, value);
						parent.AppendChild(node);
					}
					else
					{
						// Structs are written in full at each occurrence, with tid naming their
						// type so a reader can find the field list.
						if(type.IsValueType)
						{
							attribute = _doc.CreateAttribute("type");
							attribute.Value = "value";
							node.Attributes.Append(attribute);
							attribute = _doc.CreateAttribute("tid");
							attribute.Value = typeInfo.Id.ToString();
							node.Attributes.Append(attribute);
							foreach(FieldInfo fi in typeInfo.Fields)
								WriteEntity(node, fi.GetValue(value));
							parent.AppendChild(node);
						}
						else
						{
							attribute = _doc.CreateAttribute("type");
							attribute.Value = "ref";
							node.Attributes.Append(attribute);
							attribute = _doc.CreateAttribute("rid");
							// Reference objects are not nested; rid points to the object element
							// with the same id in the objects section.
							attribute.Value = _idGenerator.GetId(
								value, out bool firstTime).ToString();
							node.Attributes.Append(attribute);
							parent.AppendChild(node);
						}
					}
				}
			}
		}
		private void WriteArray(XmlNode parent, object value)
		{
			if(value == null)
			{
				XmlAttribute attribute = _doc.CreateAttribute("isnull");
				attribute.Value = "true";
				parent.Attributes.Append(attribute);
			}
			else
			{
				Array array = (Array)value;
				// Elements are nested as field elements of the array node. A multidimensional
				// array is enumerated as one flat sequence of elements.
				foreach(object o in array)
					WriteEntity(parent, o);	
			}
		}

		private void WritePrimitive(XmlNode node, object obj)
		{
			node.InnerText = obj.ToString();
		}
	}
}
