using System.Reflection;
using Elvezo.Localization;

namespace Ralnevio.Triceps.Core
{
  /// <summary>
  /// Localized strings of the module.
  /// </summary>
  internal sealed class LS
  {
    private LS() {}

    /// <summary>
    /// Looks the name up in the resource table "&lt;namespace&gt;.LS" of this assembly, for example
    /// "Ralnevio.Triceps.Core.LS".
    /// </summary>
    public static string GetString(string name) { return LocalizationManager.GetResourceString(_assembly, _namespace + ".LS", name); }

		// Common string table for Ralnevio.Triceps.Core module
    public static string EntityCannotBeModified { get { return GetString("EntityCannotBeModified"); } }
    public static string EntityAlreadyExecuted { get { return GetString("EntityAlreadyExecuted"); } }
    /// <summary>
    /// The resource text must hold a {0} placeholder, which receives the type name.
    /// </summary>
    public static string UnknownReferenceType(string type)
    {
      return string.Format(GetString("UnknownReferenceType"), type);
    }
    public static string CannotDeleteNonDraft { get { return GetString("CannotDeleteNonDraft"); } }
    public static string CannotLockOrUnlockNewEntity { get { return GetString("CannotLockOrUnlockNewEntity"); } }
    /// <summary>
    /// The property name and the resource key differ, so renaming either breaks the lookup.
    /// </summary>
    public static string CannotTranlsateBarcode { get { return GetString("CannotTranlsateCharacter"); } }

    private static Assembly _assembly = typeof(LS).Assembly;
    private static string _namespace = typeof(LS).Namespace;
  }
}
