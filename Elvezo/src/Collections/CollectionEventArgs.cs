/*
 * Event data carrying the list position and item for collection change notifications raised by
 * NotifyCollection.
 */
using System;

namespace Elvezo.Collections
{
	public class CollectionEventArgs : EventArgs
	{
		private int		_index;
		private object	_value;

		public CollectionEventArgs(int index, object value)
		{
			_index = index;
			_value = value;
		}

		public int	Index
		{
			get {return _index;}
		}

		public object	Value
		{
			get {return _value;}
		}
	}
}
