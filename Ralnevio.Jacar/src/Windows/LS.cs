/*
 * Provides the localized strings for the Windows layer, both startup progress texts and error
 * messages, read from this assembly's resources with the same lookup as the engine's string class.
 */
using System.Reflection;
using Elvezo.Localization;

namespace Ralnevio.Jacar.Windows
{
  internal sealed class LS
  {
    private LS() {}
    
    private static Assembly _assembly  = typeof(LS).Assembly;
    private static string _namespace   = typeof(LS).Namespace;
    
    public static string GetString(string name)
    {
      // Because the namespace differs, the base name here is "Ralnevio.Jacar.Windows.LS", so an
      // entry can hold different text from the same-named entry in the engine class.
      return LocalizationManager.GetResourceString(_assembly, _namespace + ".LS", name);
    }

    public static string LoadingConfiguration  { get { return GetString("LoadingConfiguration"); } }
    public static string LoadingServices       { get { return GetString("LoadingServices"); } }
    public static string StartingApplication   { get { return GetString("StartingApplication"); } }

    public static string InvalidArgumentType         { get { return GetString("InvalidArgumentType"); } }
    public static string InvalidArgument             { get { return GetString("InvalidArgument"); } }
    public static string ExceptionInMessageLoop      { get { return GetString("ExceptionInMessageLoop"); } }
  }
}
