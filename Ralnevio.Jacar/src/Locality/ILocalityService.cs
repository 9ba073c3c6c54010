/*
 * Keeps locality objects tied to owner objects. It creates, adds, removes and finds them by owner,
 * maps object types to locality types, and raises an event on each add and remove.
 */
namespace Ralnevio.Jacar.Locality
{
    using System;
        
    public interface ILocalityService
    {
        LocalityObject CreateLocality(object owner);

        void AddLocality(LocalityObject locality);
        void RemoveLocality(LocalityObject locality);
        
        LocalityObject GetLocality(object owner);

        void RegisterLocalityType(Type objectType, Type localityType);

        event LocalityEventHandler LocalityAdded;
        event LocalityEventHandler LocalityRemoved;
    }
}
