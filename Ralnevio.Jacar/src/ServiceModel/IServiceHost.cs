/*
 * Resolves a service by ServiceName or by Type, passing along extra arguments, and lists service
 * names, either all of them or only those for one type.
 */
namespace Ralnevio.Jacar.ServiceModel
{
    using System;
    using Ralnevio.Jacar.ServiceModel;

    public interface IServiceHost
    {
        object GetService(ServiceName name, params object[] args);
        object GetService(Type type, params object[] args);

        ServiceName[] Enumerate(Type type);
        ServiceName[] Enumerate();
    }
}
