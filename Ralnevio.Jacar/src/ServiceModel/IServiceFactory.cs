/*
 * Creates instances of its Type, either with no arguments or with the arguments passed in.
 */
namespace Ralnevio.Jacar.ServiceModel
{
    using System;

    public interface IServiceFactory
    {
        Type Type { get; }
        object Create();
        object Create(params object[] args);        
    }
}
