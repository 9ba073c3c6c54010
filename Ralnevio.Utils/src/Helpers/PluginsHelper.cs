/*
 * Keeps a process-wide static registry that maps plugin interfaces to their implementations.
 * FindAvailableInstancesForTypes first registers classes from the assemblies of the given types as
 * defaults. It then loads every DLL in the Plugins folder beside the entry assembly, adds
 * implementations not yet registered, and records DLLs that fail. SelectInstance creates one
 * implementation and marks it selected; GetInstance and the reflection accessors work only on that
 * instance, so discovery and then selection must come first.
 */
using Ralnevio.Common.ExtensionMethods;
using Ralnevio.Interfaces.TracerInterfaces;
using Ralnevio.PluginInterfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Ralnevio.Utils.Helpers
{
    public class PluginsHelper
    {
        //ключ - интерфейс, для которого ищется подходящий класс
        public static Dictionary<Type, List<PluginInfo>> AvailableInterfaces { get; } = new Dictionary<Type, List<PluginInfo>>();
        /// <summary>
        /// Holds the paths of plugin DLLs that failed to load or to list their types;
        /// GetCorrectAssemblies drops loaded assemblies at these locations.
        /// </summary>
        public static List<string> IncorrectDlls { get; } = new List<string>();
        public static ITracerService Tracer { get; set; }

        const string PluginsDirName = "Plugins";

        /// <summary>
        /// For userId 42 this returns "Default_KKM_Plugin_of_42".
        /// </summary>
        public static String GetLargeDataTag(int userId) => string.Format("Default_KKM_Plugin_of_{0}", userId);

        public static Assembly[] GetCorrectAssemblies()
        {
            // Dynamic assemblies are kept without a path check because reading Location on them
            // throws; a plugin that loaded but whose GetTypes failed stays in the domain and is
            // filtered out here.
            return
                AppDomain.CurrentDomain.GetAssemblies()
                    .Where(
                        a =>
                            a.IsDynamic ||
                            !IncorrectDlls.Any(dll => a.Location == dll))
                    .ToArray();
        }

        //возвращает словарь: интерфейсы плагинов и их реализации,
        // найденные в сборках типов types и в папке Plugins
        public static Dictionary<Type, List<PluginInfo>> FindAvailableInstancesForTypes(params Type[] types)
        {
            //добавляем интерфейсы, объявленные в Ralnevio.PluginInterfaces
            var pi = Assembly.GetAssembly(typeof(IPluginInterface));
            // Only interfaces declared in the assembly holding IPluginInterface count as plugin
            // contracts; classes implementing other interfaces are ignored.
            var allowedInterfaces = pi.GetTypes().Where(t => t.IsInterface).ToArray();

            //проходим по всем сборкам, в которых находятся типы из types
            foreach (var assembly in types.Select(Assembly.GetAssembly).Distinct())
            {
                // Errors here are not caught, so a default assembly whose types can't be loaded
                // fails the whole call.
                AddAssemblyInterfaces(assembly, true, allowedInterfaces);
            }

            try
            {//ищем и пробуем загрузить доп. сборки из папки Plugins
                var path = new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName;
                var pluginsPath = Path.Combine(path, PluginsDirName);
                // A missing folder returns the registry with only the default implementations
                // already registered.
                if (!Directory.Exists(pluginsPath))
                    return AvailableInterfaces;

                var names = Directory.EnumerateFiles(pluginsPath, "*.DLL").ToList();

                foreach (var name in names)
                {
                    try
                    {
                        var curAssembly = Assembly.LoadFile(name);
                        AddAssemblyInterfaces(curAssembly, false, allowedInterfaces);
                        //нашли - запиcали в словарь
                    }
                    catch (Exception e)
                    {
                        Tracer.Trace(e, TracerEventKind.CallerPropertyInfo, "PluginsHelper: Assembly load error: " + e.Message);
                        var rlex = e as ReflectionTypeLoadException;
                        // A ReflectionTypeLoadException from GetTypes carries per-type loader
                        // errors, and each one is traced separately.
                        rlex?.LoaderExceptions.ForEach(le => Tracer.Trace(le, TracerEventKind.CallerPropertyInfo, "PluginsHelper: LoaderException: " + le.Message));
                        IncorrectDlls.Add(name);
                    }
                }
            }
            catch (Exception e)
            {
                Tracer.Trace(e, TracerEventKind.CallerPropertyInfo, "PluginsHelper: IO error: " + e.Message);
            }

            // The static registry itself is returned and accumulates across calls; repeated scans
            // add nothing already present, because matching is by Type.
            return AvailableInterfaces;
        }

        static void AddAssemblyInterfaces(Assembly assembly, bool isDefault, Type[] allowedInterfaces)
        {
            var types = assembly.GetTypes().ToList();

            foreach (var interf in allowedInterfaces)
            {
                // GetInterface finds the interface by its simple name, inherited ones included;
                // the equality check rejects a same-named interface from another assembly. IsClass
                // also admits abstract classes.
                var matchingTypes = types.Where(t => t.IsClass && t.GetInterface(interf.Name) == interf);
                var matchingPlugins = matchingTypes.Select(c => new PluginInfo(interf, c, assembly, isDefault)).ToArray();
                //исключаем реализации, тип которых уже зарегистрирован для данного интерфейса
                if (AvailableInterfaces.ContainsKey(interf))
                {
                    matchingPlugins = matchingPlugins.Where(pi => !AvailableInterfaces[interf].Any(aipi => aipi.Type == pi.Type)).ToArray();
                }
                if (matchingPlugins.Any())
                {
                    // A key is created only when there is at least one match, so every list in the
                    // registry is non-empty.
                    if (!AvailableInterfaces.ContainsKey(interf))
                    {
                        AvailableInterfaces[interf] = new List<PluginInfo>();
                    }
                    AvailableInterfaces[interf].AddRange(matchingPlugins);
                }
            }
        }

        public static object SelectInstance(PluginInfo pluginInfo)
        {
            if (pluginInfo?.Type?.FullName == null)
                return null;

            // Every call builds a new instance through the public parameterless constructor,
            // replacing any earlier one; afterwards exactly one entry for the interface is
            // selected.
            pluginInfo.Instance = pluginInfo.Assembly.CreateInstance(pluginInfo.Type.FullName);
            AvailableInterfaces[pluginInfo.Interface].ForEach(pi => pi.IsSelected = false);
            pluginInfo.IsSelected = true;
            return pluginInfo.Instance;
        }

        public static T GetInstance<T>()
        {
            var i = typeof(T);
            // Throws when T has no registered implementation; the object returned is the one
            // SelectInstance created, not a new one.
            if (!AvailableInterfaces.ContainsKey(i))
            {
                throw new TypeAccessException("There is no loaded instance for interface " + i.FullName + " or it's not interface");
            }
            var defaultType = AvailableInterfaces[i].FirstOrDefault(pi => pi.IsSelected);
            if (defaultType == null)
            {
                throw new TypeAccessException("There is no selected instance for interface " + i.FullName);
            }
            return (T)defaultType.Instance;
        }

        /// <summary>
        /// The late-bound helpers below reach public instance members of the selected instance by
        /// name through InvokeMethod.
        /// </summary>
        public static object RunMethod<T>(string methodName, params object[] parameters) where T : class
        {
            return InvokeMethod<T>(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, parameters);
        }

        public static object GetProperty<T>(string propertyName) where T : class
        {
            return InvokeMethod<T>(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
        }

        public static void SetProperty<T>(string propertyName, object value) where T : class
        {
            InvokeMethod<T>(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty, value);
        }

        public static object GetField<T>(string propertyName) where T : class
        {
            return InvokeMethod<T>(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetField);
        }

        public static void SetField<T>(string propertyName, object value) where T : class
        {
            InvokeMethod<T>(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetField, value);
        }

        //передаем типом интерфейс, реализациями которого может являться класс 
        static object InvokeMethod<T>(string methodName, BindingFlags flags, params object[] parameters) where T : class
        {
            Type key = AvailableInterfaces.Keys.FirstOrDefault(k => k == typeof(T));
            if (key == null)
            {
                throw new ArgumentException("Interface " + typeof(T).FullName + " has not derived classes or it's not interface");
            }
            var value = AvailableInterfaces[key].FirstOrDefault(pi => pi.IsSelected && pi.Instance != null);

            if (value == null)
            {
                // Because registry lists are never empty, entry [0] always exists for naming an
                // assembly in this message.
                throw new ArgumentException("There's no selected instance of type " + typeof(T).FullName + " in assembly " + AvailableInterfaces[key][0].Assembly.FullName);
            }
            // Exceptions thrown by the target member arrive wrapped in TargetInvocationException;
            // an unknown name throws a MissingMemberException subtype.
            return value.Type.InvokeMember(methodName, flags, null, value.Instance, parameters);
        }
    }
}
