/*
 * A Type-keyed collection of SerializationTypeInfo built on DictionaryBase. OnValidate rejects
 * keys or values of any other type before they are stored.
 */
using System;
using System.Collections;

namespace Elvezo.Serialization
{
	public class TypeInfoDictionary : DictionaryBase
	{
		public SerializationTypeInfo GetTypeInfo(Type key)
		{
			// Returns null when the type has not been added.
			return (SerializationTypeInfo)Dictionary[key];
		}
		public void SetTypeInfo(Type key, SerializationTypeInfo value)
		{
			Dictionary[key] = value;
		}
		public ICollection Keys
		{
			get
			{
				return Dictionary.Keys;
			}
		}

		public ICollection Values
		{
			get
			{
				return Dictionary.Values;
			}

		}

		public void Add(Type key, SerializationTypeInfo value)
		{
			// Throws when the type is already present, so callers check Contains first, as
			// BaseSerializer.GetTypeInfo does.
			Dictionary.Add(key, value);

		}


		public bool Contains(Type key)
		{
			return Dictionary.Contains(key);
		}


		public void Remove(Type key)
		{
			Dictionary.Remove(key);

		}

		/// <summary>
		/// Validates manipulation operations (i.e.: Insert,Set,Remove), generating an exception if necessary.
		/// Called automatically when such operations are invoked. 
		/// </summary>
		protected override void OnValidate(Object key, Object value)
		{
			// DictionaryBase routes Add, indexer set and Remove through this check, so no entry
			// can hold anything other than a Type key and a SerializationTypeInfo value.
			if (! (key is Type))
				throw new ArgumentException("key must be of type Type.","key");
			if (! (value is SerializationTypeInfo ))
				throw new ArgumentException("value must be of type SerializationTypeInfo.","key");
		}
	}
}
