/*
 * A callback that receives loaded and total byte counts and returns a bool to its caller.
 */
namespace Elvezo.Net {
    public delegate bool WebLoadProgressEventHandler(long loadedBytes, long totalBytes);
}
