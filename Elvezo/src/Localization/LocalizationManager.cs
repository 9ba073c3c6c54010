using System;
using System.Collections;
using System.Reflection;
using System.Resources;

namespace Elvezo.Localization
{
	/// <summary>
	/// Looks up localized strings in the resources of an assembly, keeping one resource manager
	/// per assembly and base name.
	/// </summary>
	public static class LocalizationManager
	{
		private static readonly Hashtable _managers = new Hashtable();

		/// <summary>
		/// Returns the string stored under <paramref name="name"/> in the resource
		/// "<paramref name="baseName"/>.resources" of the assembly, for the current UI culture.
		/// When the assembly ships no such resource or the resource has no such string, the name
		/// itself is returned, so callers always get a usable text (and a usable format pattern).
		/// </summary>
		public static string GetResourceString(Assembly assembly, string baseName, string name)
		{
			if (assembly == null) throw new ArgumentNullException("assembly");
			if (baseName == null) throw new ArgumentNullException("baseName");
			if (name == null) throw new ArgumentNullException("name");

			string key = assembly.FullName + "|" + baseName;
			ResourceManager manager;
			lock (_managers)
			{
				manager = (ResourceManager)_managers[key];
				if (manager == null)
				{
					manager = new ResourceManager(baseName, assembly);
					_managers[key] = manager;
				}
			}

			try
			{
				return manager.GetString(name) ?? name;
			}
			catch (MissingManifestResourceException)
			{
				return name;
			}
		}
	}
}
