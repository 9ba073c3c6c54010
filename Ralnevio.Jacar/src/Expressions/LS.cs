using System.Reflection;

namespace Ralnevio.Jacar.Expressions
{
	/// <summary>
	/// Static class that wraps the localized resource strings, so that they can be accessed like class
	/// properties.
	/// </summary>
	internal sealed class LS
	{

		private LS()
		{
		}
		/// <summary>
		/// Assembly and namespace are captured once and used to build the resource base name
		/// "&lt;namespace&gt;.LS".
		/// </summary>
		private static global::System.Reflection.Assembly _assembly = typeof(LS).Assembly;
		private static string _namespace = typeof(LS).Namespace;

        /// <summary>
		///   Looks up a localized string similar to Invalid argument..
		/// </summary>
		public static string InvalidArgument
		{
			get
			{
                return GetString("InvalidArgument");
			}
		}

		/// <summary>
		///   Looks up a localized string similar to PropertyDescriptor for {0} could not be found for type {1}..
		/// </summary>
		public static string PropertyDescriptorNotFound
		{
			get
			{
                return GetString("PropertyDescriptorNotFound");
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Invalid property path {0}..
		/// </summary>
		public static string InvalidPropertyPath
		{
			get
			{
                return GetString("InvalidPropertyPath");
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Invalid argument type..
		/// </summary>
		public static string InvalidArgumentType
		{
			get
			{
                return GetString("InvalidArgumentType");
			}
		}

        /// <summary>
        /// Looks up a localized string based on the current culture info.
        /// </summary>
        /// <param name="name">Name of the resource.</param>
        public static string GetString(string name)
        {
            return Elvezo.Localization.LocalizationManager.GetResourceString(_assembly, _namespace + ".LS", name);
        }
	}
}
