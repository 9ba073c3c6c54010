/*
 * Serves string resources as read-only configuration values, looking up each path, minus its
 * leading "/", as a resource name through one ResourceManager built by the chosen constructor.
 * CanRead, GetValue and CanOverride share that lookup, so a key counts as present only when
 * GetString returns non-null. The overridable flag decides whether another mount point may take
 * priority over keys this provider holds. Child listing goes through a nested enumerator that
 * yields resource keys only for the root path.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace Ralnevio.Jacar.Configuration
{
	public class ResourceStringConfigProvider : ReadOnlyConfigurationProviderBase, IConfigurationEnumerable
	{
		/// <summary>
		/// Stays true unless an overload taking a bool or the Overridable setter changes it; the
		/// bool overloads chain first, then overwrite it.
		/// </summary>
		private bool _overridable = true;
		private ResourceManager _resourceManager;

		public ResourceStringConfigProvider(Type type)
		{
			_resourceManager = new ResourceManager(type);
		}

		public ResourceStringConfigProvider(Type type, bool overridable)
			: this(type)
		{
			_overridable = overridable;
		}

		public ResourceStringConfigProvider(string baseName, Assembly assembly)
		{
			_resourceManager = new ResourceManager(baseName, assembly);
		}

		public ResourceStringConfigProvider(string baseName, Assembly assembly, bool overridable)
			: this(baseName, assembly)
		{
			_overridable = overridable;
		}

		/// <summary>
		/// Resources are looked up as "&lt;namespace of referenceType&gt;.&lt;baseName&gt;" in that
		/// type's assembly.
		/// </summary>
		public ResourceStringConfigProvider(string baseName, Type referenceType)
		{
			_resourceManager = new ResourceManager(referenceType.Namespace + "." + baseName,
			                                       referenceType.Assembly);
		}

		public ResourceStringConfigProvider(string baseName, Type referenceType, bool overridable)
			: this(baseName, referenceType)
		{
			_overridable = overridable;
		}

		public bool Overridable
		{
			get { return _overridable; }
			set { _overridable = value; }
		}

		public override bool CanRead(string path)
		{
			// "/Title" becomes resource name "Title"; a null result from GetString means the key
			// is absent.
			path = ConfigurationService.NormalizePath(path).Remove(0, 1);

			return _resourceManager.GetString(path) != null;
		}

		/// <summary>
		/// Override is refused only when Overridable is false and the key actually exists here;
		/// missing keys can always be overridden.
		/// </summary>
		public override bool CanOverride(string path)
		{
			path = ConfigurationService.NormalizePath(path).Remove(0, 1);
			bool result = _resourceManager.GetString(path) != null;
			// Example with Overridable false: an existing key gives false || !true, so false; an
			// absent key gives false || !false, so true.
			return _overridable || !result;
		}

		public override object GetValue(string path, MissingValueResult missingValueResult)
		{
			path = ConfigurationService.NormalizePath(path).Remove(0, 1);

			// Absent keys go through the base mapping, giving null, MissingValue.Empty or an
			// exception as the caller asked.
			string value = _resourceManager.GetString(path);
			if (value == null)
				return GetMissingValue(path, missingValueResult);
			else
				return value;
		}

		#region Nested type: NodeEnumerator

		private class NodeEnumerator : IEnumerator
		{
			private IEnumerator _enumerator;

			public NodeEnumerator(ResourceManager resourceManager, string path)
			{
				// Only the root has children: every key in the resource set for the current
				// culture, falling back to parent cultures.
				if (path == "/")
					_enumerator = resourceManager.GetResourceSet(Thread.CurrentThread.CurrentCulture, true, true).
					              	GetEnumerator();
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
						return ((DictionaryEntry) _enumerator.Current).Key;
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

		public IEnumerator GetEnumerator(string path)
		{
			path = ConfigurationService.NormalizePath(path);
			return new NodeEnumerator(_resourceManager, path);
		}
	}
}
