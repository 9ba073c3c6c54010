/*
 * Event data carrying the string key and a value for NotifyDictionary change notifications.
 */
using System;

namespace Elvezo.Collections
{
	public class DictionaryChangeEventArgs : EventArgs
	{
		private string	_key;
		private object	_value;

		public DictionaryChangeEventArgs(string key, object value)
		{
			_key = key;
			_value = value;
		}

		public string	Key
		{
			get {return _key;}
		}

		public object	Value
		{
			get {return _value;}
		}
	}
}
