/*
 * Handler signature for the add and remove events of ILocalityService.
 */
namespace Ralnevio.Jacar.Locality
{
    public delegate void LocalityEventHandler(object sender, LocalityEventArgs e);
}
