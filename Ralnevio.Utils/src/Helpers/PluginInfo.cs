/*
 * Records one discovered implementation of a plugin interface: the interface, the implementing
 * type, its assembly and whether it came from a default assembly. It also holds the instance and
 * selection flag that PluginsHelper.SelectInstance sets.
 */
using System;
using System.Reflection;

namespace Ralnevio.Utils.Helpers
{
    public class PluginInfo
    {
        internal PluginInfo(Type interfaceName, Type type, Assembly assembly, bool isDefault)
        {
            Interface = interfaceName;
            Type = type;
            Assembly = assembly;
            IsDefault = isDefault;
        }
        public Type Interface { get; }
        public Type Type { get; }
        public Assembly Assembly { get; }
        public bool IsDefault { get; }
        public bool IsSelected { get; internal set; }
        public object Instance { get; internal set; }

        /// <summary>
        /// Null until an instance has been selected, or when the instance isn't a T.
        /// </summary>
        public T GetInstance<T>() where T : class => Instance as T;

        public override string ToString()
        {
            return Interface.Name + " => " + Type.Name + "; Assembly file: " + Assembly.Location +
                   (IsDefault ? "; IsDefault" : "") + (IsSelected ? "; IsSelected" : "");
        }
    }
}
