/*
 * Declares a contract for showing a text message in a long or a short variant.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Services
{
    public interface IToastService
    {
        void LongAlert( string message );
        void ShortAlert(string message);
    }
}
