/*
 * Handler signature for the ServiceAdded and ServiceRemoved events of IServiceCollectionHost.
 */
namespace Ralnevio.Jacar.ServiceModel
{
    public delegate void ServiceEventHandler(object sender, ServiceEventArgs e);
}
