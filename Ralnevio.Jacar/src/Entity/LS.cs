/*
 * Supplies the localized message strings for this namespace. Each member looks up a named entry in
 * this assembly's resources, using the base name formed from the namespace plus ".LS". Members
 * that take a name insert it into the resource text with string.Format.
 */
using System.Reflection;
using Elvezo.Localization;

namespace Ralnevio.Jacar.Entity
{
	internal sealed class LS
	{
		private static Assembly _assembly = typeof(LS).Assembly;
		private static string _namespace = typeof(LS).Namespace;

		/// <summary>
		/// The private constructor keeps this static-only holder from being instantiated.
		/// </summary>
		private LS() {}

		public static string GetString(string name)
		{
			return LocalizationManager.GetResourceString(_assembly, _namespace + ".LS", name);
		}
		public static string IdentifierCannotBeChanged
		{
			get
			{
				return GetString("IdentifierCannotBeChanged");
			}
		}

		public static string TypeShouldBeEntity
		{
			get
			{
				return GetString("TypeShouldBeEntity");
			}
		}

		public static string InvalidArgument
		{
			get
			{
				return GetString("InvalidArgument");
			}
		}

		/// <summary>
		/// For example, NoNamedQuery("ByName") places "ByName" at the resource's {0} placeholder.
		/// </summary>
		public static string NoNamedQuery(string name)
		{
			return string.Format(GetString("NoNamedQuery"), name);
		}

		public static string InvalidNamedQueryReturnValue(string name)
		{
			return string.Format(GetString("InvalidNamedQueryReturnValue"), name);
		}

		public static string PropertyDescriptorNotFound
		{
			get
			{
				return GetString("PropertyDescriptorNotFound");
			}
		}

		public static string InvalidPropertyPath
		{
			get
			{
				return GetString("InvalidPropertyPath");
			}
		}

		public static string InvalidArgumentType
		{
			get
			{
				return GetString("InvalidArgumentType");
			}
		}

		public static string TypeNotFound(string name)
		{
			return string.Format(GetString("TypeNotFound"), name);
		}

		public static string VersionConflict
		{
			get
			{
				return GetString("VersionConflict");
			}
		}

		public static string EntityDeletedConflict
		{
			get
			{
				return GetString("EntityDeletedConflict");
			}
		}
	}
}
