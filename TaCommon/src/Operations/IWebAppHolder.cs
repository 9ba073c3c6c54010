/*
 * Web app host and port, disposal, and a comparison against a web address.
 */
namespace TaCommon.Operations
{
    public interface IWebAppHolder
    {
        string Host { get; }

        int Port { get; }

        void Dispose();

        bool IsWebAddressEqualsTo(string webAddress);
    }
}
