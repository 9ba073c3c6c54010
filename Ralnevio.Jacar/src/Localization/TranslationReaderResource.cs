/*
 * Translation reader over a ResourceManager for a base name in an assembly. Every lookup uses the
 * culture fixed at construction.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace Ralnevio.Jacar.Localization
{
    public class TranslationReaderResource : ITranslationReader
    {
        private ResourceManager _manager;
        private CultureInfo _ci;
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslationReaderResource"/> class.
        /// </summary>
        /// <param name="resourcesName">resourcesName</param>
        /// <param name="assembly">assembly</param>
        /// <param name="ci">ci</param>
        public TranslationReaderResource(string resourcesName, Assembly assembly, CultureInfo ci)
        {
            if (resourcesName == null) throw new ArgumentNullException("resourcesName", "resourcesName can't be null");
            if (ci == null) throw new ArgumentNullException("ci", "ci can't be null");
            _ci = ci;
            // The assembly is not checked for null, unlike the other two arguments.
            _manager = new ResourceManager(resourcesName, assembly);
        }

        public string Read(string key)
        {
            // GetString falls back through the culture's parents to the neutral resources and
            // returns null when no level has the key.
            return _manager.GetString(key, _ci);
        }

        public bool Contains(string key)
        {
            // A full lookup is made here, so Contains followed by Read resolves the key twice.
            return _manager.GetString(key, _ci) != null;
        }

        public void Dispose()
        {
            // Releases the cached resource sets; later reads load them again.
            _manager.ReleaseAllResources();
        }  
    }
}
