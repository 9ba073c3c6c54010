/*
 * Typed string-key wrappers over DictionaryBase. Each call locks the instance and goes through the
 * Dictionary view, so change hooks in subclasses such as NotifyDictionary still fire. Keys returns
 * a snapshot array.
 */
using System;
using System.Collections;

namespace Elvezo.Collections
{
	using System;
	using System.Collections;
	
	/// <summary>
	/// A dictionary of string keys (case sensitive) and any values.
	/// </summary>
	/// <remarks>Only for internal use. Not for public use.</remarks>
	[Serializable]
	public class StringValueDictionary : DictionaryBase
	{
		//---------------------------------------------------------------------
		// Methods
		//---------------------------------------------------------------------
		public void Remove(string key)
		{
			// Locking on the instance serializes callers of these members and holds the lock while
			// any change hooks run.
			lock (this) {Dictionary.Remove(key);}
		}

		public bool Contains(string key)
		{
			lock (this) {return Dictionary.Contains(key);}
		}

		public void Add(string key, object value)
		{
			lock (this) {Dictionary.Add(key, value);}
		}

		//---------------------------------------------------------------------
		// Indexer
		//---------------------------------------------------------------------
		public object this[string key]
		{
			get
			{
				// A key that is not present reads as null.
				lock (this) {return Dictionary[key];}
			}
			set 
			{
				lock (this) {Dictionary[key] = value;}
			}
		}

		//---------------------------------------------------------------------
		// Properties
		//---------------------------------------------------------------------
		public string[] Keys
		{
			get 
			{
				// Unlike the other members, this read takes no lock on the instance.
				ICollection c = InnerHashtable.Keys;
				string[]	result = new string[c.Count];
				int			index = 0;
				// Every key must be a string here; a non-string key added through IDictionary
				// makes this cast throw.
				foreach (string key in c) result[index++] = key;
				return result;
			}
		}
	}
}
