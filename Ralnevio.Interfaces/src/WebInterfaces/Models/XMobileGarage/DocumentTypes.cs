/*
 * Garage document kinds; Undefined is the zero default.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models.XMobileGarage
{
    public enum DocumentTypes
    {
        Undefined,

        Assignment,

        ProductOrder
    }
}
