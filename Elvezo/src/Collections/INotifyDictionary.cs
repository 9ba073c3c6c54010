using System;
using System.Collections;
using System.Collections.Generic;

namespace Elvezo.Collections {
    /// <summary>
    /// Supports instance notification events.
    /// </summary>
    public delegate void DictionaryChangeEventHandler(object sender, DictionaryChangeEventArgs e);

    /// <summary>
    /// A collection that has keys of type string and values of any type.
    /// </summary>
    public interface INotifyDictionary : IDictionary {
        event EventHandler Clearing;
        event EventHandler Cleared;
        event DictionaryChangeEventHandler Inserting;
        event DictionaryChangeEventHandler Inserted;
        event DictionaryChangeEventHandler Removing;
        event DictionaryChangeEventHandler Removed;
        event DictionaryChangeEventHandler Setting;
        event DictionaryChangeEventHandler Set;

        #region IDictionary typing methods
        /// <summary>
        /// String-typed versions of the IDictionary members.
        /// </summary>
        void Remove(string key);
        bool Contains(string key);
        void Add(string key, object value);
        object this[string key] { get; set; }
        #endregion

    }
}
