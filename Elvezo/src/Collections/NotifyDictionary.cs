/*
 * A string-keyed dictionary that republishes each DictionaryBase change hook as a public event and
 * gives the key to handlers as a string. The hooks run for changes made through the Dictionary
 * view, and the StringValueDictionary helpers use that view.
 */
using System;

namespace Elvezo.Collections
{
	[Serializable]
	public class NotifyDictionary : StringValueDictionary, INotifyDictionary
	{
		#region Constructors
		public NotifyDictionary()
		{
		}
		#endregion
		#region Operation Events
		public event EventHandler Clearing;
		public event EventHandler Cleared;
		public event DictionaryChangeEventHandler Inserting;
		public event DictionaryChangeEventHandler Inserted;
		public event DictionaryChangeEventHandler Removing;
		public event DictionaryChangeEventHandler Removed;
		public event DictionaryChangeEventHandler Setting;
		public event DictionaryChangeEventHandler Set;
		#endregion
		#region Overridden	Protected Methods
		/// <summary>
		/// DictionaryBase.Clear calls this before the hashtable is emptied and OnClearComplete
		/// after.
		/// </summary>
		protected override void	OnClear()
		{
			if (Clearing != null)	Clearing(this, EventArgs.Empty);
		}

		protected override void	OnClearComplete()
		{
			if (Cleared != null)	Cleared(this, EventArgs.Empty);
		}

		/// <summary>
		/// The key is cast to string only when a handler is attached, so a non-string key added
		/// through IDictionary throws InvalidCastException here only in that case.
		/// </summary>
		protected override void	OnInsert(object key, object value)
		{
			if (Inserting != null)
				Inserting(this, new DictionaryChangeEventArgs((string) key, value));
		}
		
		protected override void	OnInsertComplete(object key, object value)
		{
			if (Inserted != null)
				Inserted(this, new DictionaryChangeEventArgs((string) key, value));
		}
		
		protected override void	OnRemove(object key, object value)
		{
			if (Removing != null) Removing(this, 
				new DictionaryChangeEventArgs((string) key, value));
		}
		
		protected override void	OnRemoveComplete(object key, object value)
		{
			if (Removed != null) Removed(this, 
				new DictionaryChangeEventArgs((string) key, value));
		}
		
		/// <summary>
		/// Setting receives the incoming value, while Set below receives the value it replaced.
		/// </summary>
		protected override void	OnSet(object key, object oldValue, object newValue)
		{
			if (Setting != null) Setting(this,
				new DictionaryChangeEventArgs((string) key, newValue));
		}
		
		protected override void	OnSetComplete(object key, object oldValue, object newValue)
		{
			if (Set != null) Set(this,
				new DictionaryChangeEventArgs((string) key, oldValue));
		}
		#endregion	// OnXxx	Methods
	}
}
