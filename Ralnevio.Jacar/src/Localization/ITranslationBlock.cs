/*
 * A named node in a translation tree that translates keys and exposes its parent, path and
 * translator.
 */
namespace Ralnevio.Jacar.Localization
{
    public interface ITranslationBlock
    {
        ITranslationBlock Parent { get; }
        string Name { get; }

        string TranslateKey(string key);
        Translator Translator { get; }

        string Path { get; }
    }
}
