/*
 * Runtime service that maps object types to locality types and keeps a table of localities keyed
 * by owner. CreateLocality picks a locality type by searching the owner's class chain, then its
 * interfaces. It instantiates that type with the owner and this service. Creating a locality does
 * not register it: AddLocality must be called before GetLocality can find it. AddLocality and
 * RemoveLocality raise their events.
 */
using System;
using System.Collections;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.ServiceModel;

namespace Ralnevio.Jacar.Locality
{
    /// <summary>
    /// Provides services, specified for some object.
    /// </summary>
    [Service(typeof(ILocalityService), "LocalityService")]
    [Service(typeof(ServiceModel.IRuntimeService), "LocalityService.Runtime")]
    [ServiceFactory(typeof(SingletonServiceFactory))]
    public class LocalityService : RuntimeServiceBase, ILocalityService
    {
        /// <summary>
        /// Keyed by the owner object through its Equals and GetHashCode, so each owner holds at
        /// most one locality.
        /// </summary>
        private readonly Hashtable _localities = new Hashtable();
        private Hashtable _typeAssocitation = new Hashtable();

        protected override void StartService(IProgress progress)
        { }

        protected override void StopService(IProgress progress)
        { }


        public void RegisterLocalityType(Type objectType, Type localityType)
        {
            // Indexer assignment replaces an earlier mapping for the same object type instead of
            // throwing.
            _typeAssocitation[objectType] = localityType;
        }

        public LocalityObject CreateLocality(object owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");

            var localityType = GetLocalityTypeFromHierarchy(owner);
            // Returns null when neither the type chain nor the interfaces have a mapping.
            if (localityType == null) return null;

            // The locality type needs a constructor taking (owner, service), as LocalityObject
            // has. The as cast yields null when the created object is not a LocalityObject.
            var locality = Activator.CreateInstance(localityType, owner, this) as LocalityObject;
            return locality;
        }

        private Type GetLocalityTypeFromHierarchy(object owner)
        {
            var ownerType = owner.GetType();
            // The first pass stops at the first type from the core library assembly. This lets
            // mappings on user types win over interface mappings. For Derived : Base : object with
            // only Base mapped, the loop returns at Base.
            while (ownerType != null && !ownerType.Assembly.Equals(typeof(object).Assembly))
            {
                var localityType = _typeAssocitation[ownerType] as Type;
                if (localityType != null)
                    return localityType;

                ownerType = ownerType.BaseType;
            }

            // Interfaces of the owner's own type, including those its base types implement.
            foreach (var type in owner.GetType().GetInterfaces())
            {
                // GetInterfaces returns interfaces in no fixed order, so when several interfaces
                // are mapped, which one wins is not defined.
                var localityType2 = _typeAssocitation[type] as Type;
                if (localityType2 != null)
                    return localityType2;
            }


            // This resumes from the type where the first loop stopped. As a result, mappings on
            // core library types are used only after every user type and every interface has
            // missed.
            while (ownerType != null)
            {
                var localityType = _typeAssocitation[ownerType] as Type;
                if (localityType != null)
                    return localityType;

                ownerType = ownerType.BaseType;
            }
            return null;
        }

        public void AddLocality(LocalityObject locality)
        {
            // An existing locality for the same owner is replaced, and LocalityAdded still fires.
            _localities[locality.Owner] = locality;
            OnLocalityAdded(new LocalityEventArgs(locality));
        }

        public void RemoveLocality(LocalityObject locality)
        {
            // Removing an owner that is not in the table changes nothing, but LocalityRemoved
            // still fires.
            _localities.Remove(locality.Owner);
            OnLocalityRemoved(new LocalityEventArgs(locality));
        }

        public LocalityObject GetLocality(object owner)
        {
            // Returns null for an owner that was never added.
            return (LocalityObject) _localities[owner];
        }

        [field: NonSerialized]
        public event LocalityEventHandler LocalityAdded;

        /// <summary>
        /// Raises the <see cref="E:LocalityAdded"/> event.
        /// </summary>
        /// <param name="e">The <see cref="Ralnevio.Jacar.Locality.LocalityEventArgs"/> instance containing the event data.</param>
        protected virtual void OnLocalityAdded(LocalityEventArgs e)
        {
            if (LocalityAdded != null)
                LocalityAdded(this, e);
        }


        [field: NonSerialized]
        public event LocalityEventHandler LocalityRemoved;

        /// <summary>
        /// Raises the <see cref="E:LocalityRemoved"/> event.
        /// </summary>
        /// <param name="e">The <see cref="Ralnevio.Jacar.Locality.LocalityEventArgs"/> instance containing the event data.</param>
        protected virtual void OnLocalityRemoved(LocalityEventArgs e)
        {
            if (LocalityRemoved != null)
                LocalityRemoved(this, e);
        }
    }
}
