using System;

namespace Ralnevio.Jacar.Configuration
{
	/// <summary>Strongly typed resource accessor.</summary>
	sealed class LS
	{

		/// <summary>
		/// Only static members; no instances.
		/// </summary>
		private LS()
		{
		}

		/// <summary>Looks up a localized string similar to Configuration provider is read only..</summary>
		public static string ConfigurationProviderIsReadOnly
		{
			get { return GetString("ConfigurationProviderIsReadOnly"); }
		}

		/// <summary>Looks up a localized string similar to &lt;Type&gt; attribute is missing..</summary>
		public static string TypeAttributeIsMissing
		{
			get { return GetString("TypeAttributeIsMissing"); }
		}

		/// <summary>Looks up a localized string similar to &lt;Value&gt; or Value attribute is missing..</summary>
		public static string ValueAttributeIsMissing
		{
			get { return GetString("ValueAttributeIsMissing"); }
		}

		/// <summary>Looks up a localized string similar to /configurationPath. Configuration path should start with &quot;/&quot;, example: &quot;/settings/appSettings&quot;.</summary>
		public static string InvalidPathFormat
		{
			get { return GetString("InvalidPathFormat"); }
		}

		/// <summary>Looks up a localized string similar to Configuration using path &quot;{0}&quot; doesn&apos;t contain a value..</summary>
		public static string ConfigurationDoesntContainValue(string path)
		{
			// The looked-up string is used as a format pattern with the path inserted at
			// placeholder {0}.
			return string.Format(LS.GetString("ConfigurationDoesntContainValue"), path);
		}

		/// <summary>Looks up a localized string similar to Invalid configuration ID format. ConfigurationID attribute should contain a valid &lt;System.Guid/&gt;, example: 276AD3DA-7B5A-40af-B7DE-413DF35CEE98.</summary>
		public static string InvalidConfigurationIDFormat
		{
			get { return GetString("InvalidConfigurationIDFormat"); }
		}

		/// <summary>Looks up a localized string similar to Can&apos;t convert from &lt;{0}&gt; to &lt;{1}&gt;..</summary>
		public static string InvalidArgumentType
		{
			// Returns the raw pattern with {0} and {1} placeholders unfilled; callers must format
			// it.
			get { return GetString("InvalidArgumentType"); }
		}

		/// <summary>Looks up a localized string similar to Invalid argument provided..</summary>
		public static string InvalidArgument
		{
			get { return GetString("InvalidArgument"); }
		}

		//This is the Assembly where the resources can be found
		private static System.Reflection.Assembly _assembly = typeof (LS).Assembly;
		//This matches the Default Namespace value of the project and the path of the ResX file
		private static string _namespace = typeof (LS).Namespace;

		public static string GetString(string name)
		{
			// The resource base name is this class's namespace plus ".LS", so the resource file
			// must sit in the same namespace as this class.
			return Elvezo.Localization.LocalizationManager.GetResourceString(_assembly, _namespace + ".LS", name);
		}
	}
}
