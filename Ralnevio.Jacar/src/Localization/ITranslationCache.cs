/*
 * A string-to-string store with a key test, lookup by key and adding of entries.
 */
namespace Ralnevio.Jacar.Localization
{
    public interface ITranslationCache
    {
        bool ContainsKey(string key);

        string this[string key] { get; }

        void Add(string key, string value);
    }
}
