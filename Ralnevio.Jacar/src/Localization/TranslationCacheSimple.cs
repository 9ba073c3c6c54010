/*
 * String cache backed by a StringDictionary. The indexer returns null for a missing key. Add
 * refuses null keys and values, and throws on a duplicate key.
 */
using System;
using System.Collections.Specialized;

namespace Ralnevio.Jacar.Localization
{
    public class TranslationCacheSimple : ITranslationCache
    {
        private StringDictionary _dictionary;
        public TranslationCacheSimple()
        {
            _dictionary = new StringDictionary();
        }

        /// <summary>
        /// Indicates whether specified key contains in collection.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainsKey(string key)
        {
            return _dictionary.ContainsKey(key);
        }

        public string this[string key]
        {
            get { return _dictionary[key]; }
        }

        public void Add(string key, string value)
        {
            if (value == null) throw new ArgumentNullException("value", "value can't be null");
            if (key == null) throw new ArgumentNullException("key", "key can't be null");

            // StringDictionary stores keys in lowercase, so "$.A" and "$.a" are the same entry,
            // and adding both throws ArgumentException.
            _dictionary.Add(key, value);
        }
    }
}
