/*
 * Kinds of document line: a service or a product.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models.XMobileGarage
{
    public enum DocumentItemTypes
    {
        Service,

        Product
    }
}
