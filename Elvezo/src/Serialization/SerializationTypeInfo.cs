/*
 * Holds one serialized type with its numeric id. It also holds the field list chosen for writing
 * and the objects of that type collected during a graph walk; BaseSerializer fills both lists.
 */
using System;
using System.Collections;

namespace Elvezo.Serialization
{
	public class SerializationTypeInfo
	{
		public SerializationTypeInfo(Type type, int id)
		{
			_fields = new ArrayList();
			_objects = new ArrayList();
			_type = type;
			_id = id;
		}

        Type _type;
		public Type Type
		{
			get
			{
				return _type;
			}
		}

        int _id;
		public int Id
		{
			get
			{
				return _id;
			}
		}

		IList _fields;

		public IList Fields
		{
			get
			{
				return _fields;
			}
		}

		IList _objects;
		public IList Objects
		{
			get
			{
				return _objects;
			}
		}
	}
}
