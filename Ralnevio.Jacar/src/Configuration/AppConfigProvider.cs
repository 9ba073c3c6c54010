/*
 * Exposes the application's appSettings section as a read-only configuration source. Each path is
 * normalized, its first character is dropped, and the rest is used as an appSettings key. Keys
 * with no value go through the base class's missing-value handling. Enumeration lists the
 * appSettings keys only for the root path "/".
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;

namespace Ralnevio.Jacar.Configuration
{
	public class AppConfigProvider : ReadOnlyConfigurationProviderBase, IConfigurationEnumerable
	{
		public override bool CanRead(string path)
		{
			// Dropping the first character means a normalized "/Timeout" is looked up as the key
			// "Timeout".
			path = ConfigurationService.NormalizePath(path).Remove(0, 1);
			
			return ConfigurationSettings.AppSettings[path] != null;
		}

		public override object GetValue(string path, MissingValueResult missingValueResult)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}
			path = ConfigurationService.NormalizePath(path).Remove(0, 1);

			NameValueCollection config = ConfigurationSettings.AppSettings;
			string value = config[path];

			// A null from the collection means the key is absent, so missingValueResult decides
			// whether to return null, return MissingValue.Empty or throw.
			if (value == null)
				return GetMissingValue(path, missingValueResult);
			else
				return value;
		}

		public AppConfigProvider()
		{
		}

		public IEnumerator GetEnumerator(string path)
		{
			path = ConfigurationService.NormalizePath(path);
			return new AppConfigProviderEnumerator(path);
		}

		#region Nested type: AppConfigProviderEnumerator

		private class AppConfigProviderEnumerator : IEnumerator
		{
			private IEnumerator _enumerator;

			public AppConfigProviderEnumerator(string path)
			{
				// Only the root has children, which are all appSettings keys; any other path gets
				// an empty enumeration.
				if (path == "/")
					_enumerator = ConfigurationSettings.AppSettings.Keys.GetEnumerator();
				else
					_enumerator = (new object[] {}).GetEnumerator();
			}

			#region IEnumerator Members

			public object Current
			{
				get
				{
					if (_enumerator.Current == null)
						return null;
					else
						return (string)_enumerator.Current;
				}
			}

			public bool MoveNext()
			{
				return _enumerator.MoveNext();
			}

			public void Reset()
			{
				_enumerator.Reset();
			}

			#endregion
		}

		#endregion
	}
}
