/*
 * Looks up localized message strings for the engine from this assembly's resources, under the base
 * name formed from the namespace plus ".LS". Each property fetches its string on every access, and
 * the two methods format a fetched template with their arguments.
 */
using System.Reflection;
using Elvezo.Localization;
using Ralnevio.Jacar.ServiceModel;

namespace Ralnevio.Jacar
{
  internal sealed class LS
  {
    private LS() {}
    
    private static Assembly _assembly  = typeof(LS).Assembly;
    private static string _namespace   = typeof(LS).Namespace;
    
    public static string GetString(string name)
    {
      // For this class the base name is "Ralnevio.Jacar.LS", and the name parameter picks the
      // entry within it.
      return LocalizationManager.GetResourceString(_assembly, _namespace + ".LS", name);
    }

    public static string EngineNotInitialized                 { get { return GetString("EngineNotInitialized"); } }
    public static string EngineAlreadyInitialized             { get { return GetString("EngineAlreadyInitialized"); } }

    public static string InvalidServiceObject                 { get { return GetString("InvalidServiceObject"); } }
    public static string InvalidServiceFactory(string type)   { return string.Format(GetString("InvalidServiceFactory"), type); }
    /// <summary>
    /// Both factories are inserted into the template through ToString, so neither argument may be
    /// null.
    /// </summary>
    public static string SharedFactoriesNotEqual(IServiceFactory factory, IServiceFactory sharedFactory)    
                                                              { return string.Format(GetString("SharedFactoriesNotEqual"), factory.ToString(), sharedFactory.ToString()); }

    public static string InvalidArgumentType                  { get { return GetString("InvalidArgumentType"); } }
    public static string InvalidArgument                      { get { return GetString("InvalidArgument"); } }
    public static string StageAlreadyRegistered               { get { return GetString("StageAlreadyRegistered"); } }
  }
}
