/*
 * Request handler contract with string, stream and object overloads; Create yields another
 * channel, and each channel is disposable.
 */
using System.IO;

namespace Elvezo.Platform.Pipes {
    public interface IClientChannel : System.IDisposable 
    {
        string HandleRequest(string request);
        string HandleRequest(Stream request);
        object HandleRequest(object request);

        IClientChannel Create();
    }
}
