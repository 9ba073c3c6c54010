using System;

namespace Ralnevio.Jacar.Localization
{
    /// <summary>
    /// Основной связной класс элемента локализации.
    /// </summary>
    public class Translator: IDisposable, ITranslationBlock
    {
        /// <summary>
        /// Holds every path translated so far, including misses.
        /// </summary>
        private TranslationCacheSimple _valuesCache;
        private ITranslationReader _reader;
        private bool _isDisposed = false;
        /// <summary>
        /// Конструктор.
        /// </summary>
        public Translator(ITranslationReader reader)
        {
            // A null reader is not rejected here and fails on the first lookup.
            _reader = reader;
            _valuesCache = new TranslationCacheSimple();
        }

        #region IDisposable Members
        /// <summary>
        /// Finalizing.
        /// </summary>
        public void Dispose()
        {
            // A second Dispose does nothing; TranslateKey still works afterwards and reads from
            // the disposed reader on a cache miss.
            if (_isDisposed) return;
            _reader.Dispose();
            _isDisposed = true;
        }

        #endregion IDisposable Members

        #region ITranslationBlock Members
        /// <summary>
        /// Родительский блок.
        /// </summary>
        public ITranslationBlock Parent
        {
            // Root of the block tree: no parent, so lookups that climb from child blocks end here.
            get { return null; }
        }

        /// <summary>
        /// Имя блока.
        /// </summary>
        public string Name
        {
            get { return "$"; }
        }

        /// <summary>
        /// Перевести ключ.
        /// </summary>
        /// <param name="key">Ключ.</param>
        /// <returns>Строка представляющая собой перевод ключа.</returns>
        /// <exception cref="System.ArgumentNullException"><c>System.ArgumentNullException</c>.</exception>
        public string TranslateKey(string key)
        {
            if (key == null) throw new ArgumentNullException("key");

            // Keys are rooted at "$", so "Title" becomes "$.Title".
            string path = Combine(Path, key);
            string translate = string.Empty;

            if (Cache.ContainsKey(path))
                return Cache[path];
            else
            {
                // A missing key translates to its own path, e.g. "$.Menu.Open", so missing text
                // shows up on screen instead of failing.
                if (Reader.Contains(path))
                    translate = Reader.Read(path);
                else
                    translate = path;

                // Misses are cached too, so the reader is asked about each path once.
                Cache.Add(path, translate);

                return translate;
            }
        }
        /// <summary>
        /// Объединение путей.
        /// </summary>
        /// <param name="basePath">Базовый путь.</param>
        /// <param name="name">Имя родочернего (дочернего) блока.</param>
        /// <returns>Строка представляющая собой объединение путей.</returns>
        protected virtual string Combine(string basePath, string name)
        {
            // No escaping: a name containing "." adds path levels.
            return basePath + "." + name;
        }

        /// <summary>
        /// The root block acts as its own translator.
        /// </summary>
        Translator ITranslationBlock.Translator
        {
            get { return this; }
        }

        /// <summary>
        /// Путь к блоку.
        /// </summary>
        public string Path
        {
            get { return "$"; }
        }
        public ITranslationReader Reader
        {
            get { return _reader; }
        }

        public ITranslationCache Cache
        {
            get { return _valuesCache; }
        }
        #endregion ITranslationBlock Members

    }
}
