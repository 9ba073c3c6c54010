using System;
using System.IO;
using System.Resources;
using System.Collections;

namespace Ralnevio.Jacar.Localization
{
    /// <summary>
    /// Reads translations from a binary resource stream or file by scanning every entry.
    /// </summary>
    public class TranslationReaderResX : ITranslationReader
    {
        private ResourceReader _reader;
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslationReaderResX"/> class.
        /// </summary>
        /// <param name="stream">stream.</param>
        public TranslationReaderResX(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            _reader = new ResourceReader(stream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TranslationReaderResX"/> class.
        /// </summary>
        /// <param name="fileName">fileName.</param>
        public TranslationReaderResX(string fileName)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");
            _reader = new ResourceReader(fileName);
        }

        /// <summary>
        /// Чтение ключа из источника.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string Read(string key)
        {
            // Linear scan per call; the match is exact and case-sensitive.
            IDictionaryEnumerator enumerator = _reader.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if ((string)enumerator.Key == key)
                {
                    string value = (string)enumerator.Value;
                    // Reset is done before each return; every call already gets a fresh
                    // enumerator.
                    enumerator.Reset();
                    return value;
                }
            }
            enumerator.Reset();
            return null;
        }

        public bool Contains(string key)
        {
            IDictionaryEnumerator enumerator = _reader.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Exact match, the same test as Read, so Read finds every key Contains reports.
                if((string)enumerator.Key == key)
                {
                    enumerator.Reset();
                    return true;
                }
            }
            enumerator.Reset();
            return false;
        }

        public void Dispose()
        {
            // Closes the underlying stream or file.
            _reader.Close();
        }  
    }
}
