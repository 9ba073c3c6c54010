/*
 * A service host whose contents can change: services are added and removed by ServiceName, each
 * change raises its own event, and Contains tests whether a name is present.
 */
namespace Ralnevio.Jacar.ServiceModel
{
    using Elvezo.Collections;

    public interface IServiceCollectionHost: IServiceHost
    {
        void Add(ServiceName name, object service);

        event ServiceEventHandler ServiceAdded;

        void Remove(ServiceName name);

        event ServiceEventHandler ServiceRemoved;

        bool Contains(ServiceName name);
    }
}
