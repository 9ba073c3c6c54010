/*
 * A disposable source that reads strings by key and tests whether a key is present.
 */
namespace Ralnevio.Jacar.Localization
{
    using System;

    public interface ITranslationReader: IDisposable
    {
        string Read(string key);

        bool Contains(string key);
    }
}
