/*
 * Routes configuration reads, writes and removals on slash-separated paths to providers mounted at
 * path prefixes. Each public accessor validates the path and calls FindProvider, which picks a
 * mount point whose path prefixes the request. It then strips the mount prefix and passes the
 * remaining relative path to that provider. The shared _mountPoints list is locked by mounting,
 * unmounting, flushing, clearing, disposal and the provider search. Changes a provider reports are
 * raised again as ConfigurationChanged once for each mount point of that provider, with the path
 * rebuilt under that mount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Ralnevio.Jacar.Windows;

namespace Ralnevio.Jacar.Configuration
{
	public sealed class ConfigurationService : IConfigurationService, IDisposable
	{
		public static bool SaveSettingsAtExit = true;

		public ConfigurationService()
		{
		}

		/// <summary>
		/// Clears all mounted providers.
		/// </summary>
		public void Clear()
		{
			// Empties each mounted provider's contents but keeps the mounts in place. A provider
			// mounted at two paths receives Clear twice.
			lock (_mountPoints)
			{
				foreach (ConfigurationMountPoint mountPoint in this._mountPoints)
				{
					mountPoint.Provider.Clear();
				}
			}
		}


		/// <summary>
		/// Uses the per-user folder ApplicationData\Settings\&lt;Signature with each '.' turned
		/// into '\'&gt; only when it already exists. Otherwise it falls back to
		/// CommonApplicationData\&lt;same suffix&gt; and creates that folder if needed, so the
		/// per-user folder is never created here. Example: signature "A.B" gives ...\Settings\A\B.
		/// </summary>
		public static string MachineSettingsPath
		{
			get
			{
				string root = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Settings";

				string settingsPath = Path.Combine(root,
				                                   WindowsApplication.Signature.Replace('.', '\\'));

				if (!Directory.Exists(settingsPath))
				{
					root = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
					settingsPath = Path.Combine(
						root,
						WindowsApplication.Signature.Replace('.', '\\')
						);

					if (!Directory.Exists(settingsPath))
						Directory.CreateDirectory(settingsPath);
				}
				return settingsPath;
			}
		}

		/// <summary>
		/// Occurs when configuration changed.
		/// </summary>
		public event ConfigurationEventHandler ConfigurationChanged;

		/// <summary>
		/// Set the section content to newValues
		/// </summary>
		/// <param name="path">/sectionPath</param>
		/// <param name="newValues">section</param>
		public void SetDocument(string path, string newValues)
		{
			// The provider is found with a Write search and cast to XmlConfigProvider, so a
			// non-XML provider at this path throws InvalidCastException. The relative path is
			// ignored and the whole provider document is replaced. If parsing newValues fails, the
			// earlier markup is put back before rethrowing. No ConfigurationChanged event is
			// raised.
			string relativePath = string.Empty;
			XmlDocument doc = ((XmlConfigProvider)this.FindProvider(path,
			                                                        out relativePath,
			                                                        SearchKind.Write)).Document;
			string originalContent = doc.InnerXml;
			try
			{
				doc.InnerXml = newValues;
			}
			catch (Exception)
			{
				doc.InnerXml = originalContent;
				throw;
			}
		}

		/// <summary>
		/// Same Write lookup and cast as SetDocument. The relative path under the mount is
		/// discarded.
		/// </summary>
		public XmlConfigProvider GetXmlProvider(string path)
		{
			string relativePath = string.Empty;
			return (XmlConfigProvider)this.FindProvider(path,
			                                            out relativePath,
			                                            SearchKind.Write);
		}

		private void OnConfigurationChanged(ConfigurationEventArgs e)
		{
			// The handler is copied to a local first so that an unsubscribe between the null check
			// and the call cannot leave a null delegate to invoke.
			ConfigurationEventHandler handler = ConfigurationChanged;
			if (handler != null)
				handler(this, e);
		}

		#region IDisposable Members

		/// <summary>
		/// Flushes each distinct provider once, then disposes each distinct IDisposable provider
		/// once, even when it is mounted at several paths. An exception from one provider is traced
		/// and does not stop the others.
		/// </summary>
		public void Dispose()
		{
			lock (_mountPoints)
			{
				Hashtable disposedProviders = new Hashtable();

				try
				{
					ArrayList notifiedProviders = new ArrayList();
					foreach (ConfigurationMountPoint mountPoint in _mountPoints)
					{
						IConfigurationProvider provider = mountPoint.Provider;
						try
						{
							if (!notifiedProviders.Contains(provider))
							{
								provider.Flush();
								notifiedProviders.Add(provider);
							}
						}
						catch (Exception ex)
						{
							Trace.WriteLine(ex);
						}

						IDisposable disposableProvider = mountPoint.Provider as IDisposable;
						if ((disposableProvider != null) && (!disposedProviders.ContainsKey(disposableProvider)))
						{
							disposedProviders.Add(disposableProvider,
							                      null);
							try
							{
								disposableProvider.Dispose();
							}
							catch (Exception ex)
							{
								Trace.WriteLine(ex);
							}
						}
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex);
				}
				// Runs after the loop and outside the try, so the mount list is emptied even if
				// the loop itself failed.
				_mountPoints.Clear();
			}
		}

		#endregion

		/// <summary>
		/// Ensures the relative part starts with '/' and drops a root of "/". Examples:
		/// Combine("/app", "x") gives "/app/x" and Combine("/", "/x") gives "/x". A trailing slash
		/// on root is kept, so "/app/" + "x" gives "/app//x".
		/// </summary>
		public string Combine(string root, string relativePath)
		{
			if (!relativePath.StartsWith("/"))
			{
				relativePath = "/" + relativePath;
			}

			if (root == "/")
			{
				return relativePath;
			}
			else
			{
				return root + relativePath;
			}
		}

		/// <summary>
		/// Creates a fresh node object for the path on every access, without checking that any
		/// mount serves it.
		/// </summary>
		public ConfigurationNode this[string path]
		{
			get { return new ConfigurationNode(path); }
		}

		public bool Contains(string path)
		{
			path = NormalizePath(path);

			string relativePath;
			IConfigurationProvider provider = FindProvider(path, out relativePath, SearchKind.Read);

			return provider.CanRead(relativePath);
		}

		public void Remove(string path)
		{
			path = NormalizePath(path);

			string relativePath;
			IConfigurationProvider provider = FindProvider(path, out relativePath, SearchKind.Remove);
			if (provider.RemoveNode(relativePath))
			{
				NotifyAllMountPoint(new ConfigurationEventArgs(path, ConfigurationEventKind.Removed), provider);
			}
		}

		public object GetValue(string path, MissingValueResult missingValueResult)
		{
			path = NormalizePath(path);

			string relativePath;
			IConfigurationProvider provider = FindProvider(path, out relativePath, SearchKind.Read);
			// Returns null when no mount prefixes the path, whatever missingValueResult says.
			// Otherwise the provider applies missingValueResult.
			if (provider == null)
				return null;
			else
				return provider.GetValue(relativePath, missingValueResult);
		}


		public object GetValue(string path)
		{
			// Defaults to MissingValueResult.ReturnNull.
			return GetValue(path, MissingValueResult.ReturnNull);
		}

		public void SetValue(string path, object value)
		{
			path = NormalizePath(path);

			string relativePath;
			IConfigurationProvider provider = FindProvider(path, out relativePath, SearchKind.Write);
			ConfigurationEventArgs e = provider.SetValue(relativePath, value);
			// A provider without change tracking may return null, and a change of kind None is
			// ignored. In both cases no event is raised.
			if ((e != null) && (e.Kind != ConfigurationEventKind.None))
			{
				NotifyAllMountPoint(e, provider);
			}
		}

		/// <summary>
		/// Raises one event per mount point that shares the provider, rebuilding the path with
		/// Combine. Example: mounts "/a" and "/b" for one provider and e.Path "/x" give events
		/// "/a/x" and "/b/x". Handlers run while the lock is held, so a handler that waits on
		/// another thread which needs _mountPoints would block.
		/// </summary>
		private void NotifyAllMountPoint(ConfigurationEventArgs e, IConfigurationProvider provider)
		{
			lock (_mountPoints)
			{
				foreach (ConfigurationMountPoint point in _mountPoints)
				{
					if (point.Provider == provider)
						OnConfigurationChanged(new ConfigurationEventArgs(Combine(point.Path, e.Path), e.Kind));
				}
			}
		}

		/// <summary>
		/// Adds the mount without checking for duplicates, so the same path and provider can be
		/// mounted twice. The change event is raised inside the lock.
		/// </summary>
		public ConfigurationNode Mount(string path, IConfigurationProvider provider)
		{
			lock (_mountPoints)
			{
				path = NormalizePath(path);

				_mountPoints.Add(new ConfigurationMountPoint(path, provider));
				OnConfigurationChanged(new ConfigurationEventArgs(path, ConfigurationEventKind.DescendantsChanged));
				return new ConfigurationNode(path);
			}
		}

		public ConfigurationNode Mount(string path, IConfigurationProvider provider, int deriveness)
		{
			lock (_mountPoints)
			{
				path = NormalizePath(path);
				_mountPoints.Add(new ConfigurationMountPoint(path, provider, deriveness));
				OnConfigurationChanged(new ConfigurationEventArgs(path, ConfigurationEventKind.DescendantsChanged));
				return new ConfigurationNode(path);
			}
		}

		/// <summary>
		/// Flushes and removes only the first mount point matching both path and provider. The
		/// break is required because removing from an ArrayList invalidates the running foreach
		/// enumerator. Nothing is raised when no mount point matches.
		/// </summary>
		public void Unmount(string path, IConfigurationProvider provider)
		{
			lock (_mountPoints)
			{
				path = NormalizePath(path);

				foreach (ConfigurationMountPoint point in _mountPoints)
				{
					if ((point.Path == path) &&
					    (point.Provider == provider))
					{
						point.Provider.Flush();
						_mountPoints.Remove(point);
						OnConfigurationChanged(new ConfigurationEventArgs(path,
						                                                  ConfigurationEventKind.DescendantsChanged));
						break;
					}
				}
			}
		}

		public void UnmountAll(string path)
		{
			lock (_mountPoints)
			{
				path = NormalizePath(path);
				for (int i = 0; i < _mountPoints.Count; i++)
				{
					ConfigurationMountPoint point = (ConfigurationMountPoint) _mountPoints[i];
					if (point.Path == path)
					{
						point.Provider.Flush();
						// The decrement keeps i on the element that slid into the removed slot, so
						// adjacent matches are not skipped.
						_mountPoints.RemoveAt(i--);
					}
				}
			}
			// Raised outside the lock, and raised even when no mount point was removed.
			OnConfigurationChanged(new ConfigurationEventArgs(path,
			                                                  ConfigurationEventKind.DescendantsChanged));
		}

		/// <summary>
		/// The notifiedProviders list ensures a provider mounted at several paths is flushed only
		/// once.
		/// </summary>
		public void Flush()
		{
			lock (_mountPoints)
			{
				ArrayList notifiedProviders = new ArrayList();
				foreach (ConfigurationMountPoint point in _mountPoints)
				{
					IConfigurationProvider provider = point.Provider;
					if (!notifiedProviders.Contains(provider))
					{
						provider.Flush();
						notifiedProviders.Add(provider);
					}
				}
			}
		}

		private enum SearchKind
		{
			Read,
			Write,
			Create,
			Remove
		} ;

		/// <summary>
		/// Each mount whose path is a string prefix of path becomes a candidate, so "/ab" also
		/// matches a mount at "/a". Each new candidate is compared with the current result: the one
		/// with lower Deriveness is left, and the current result is left on a tie. Left wins
		/// outright unless its provider CanOverride the path. Otherwise right wins if it can serve
		/// the kind (Read: CanRead, Write and Create: CanWrite, Remove: both), else left wins. The
		/// winner carries on to the next candidate, so list order decides ties. Example: "/" with
		/// deriveness 0, "/user" with deriveness 1, writing "/user/x": if "/" can override
		/// "/user/x" and "/user" CanWrite "/x", then "/user" wins.
		/// </summary>
		private IConfigurationProvider FindProvider(string path, out string relativePath, SearchKind kind)
		{
			ConfigurationMountPoint result = null;

			lock (_mountPoints)
			{
				foreach (ConfigurationMountPoint point in _mountPoints)
				{
					if (path.StartsWith(point.Path))
					{
						if (result == null)
						{
							result = point;
						}
						else
						{
							ConfigurationMountPoint leftComparer;
							ConfigurationMountPoint rightComparer;

							if (result.Deriveness > point.Deriveness)
							{
								leftComparer = point;
								rightComparer = result;
							}
							else
							{
								leftComparer = result;
								rightComparer = point;
							}
							string newComparerPath = GetRelativePath(leftComparer.Path, path);
							string resultComparerPath = GetRelativePath(rightComparer.Path, path);
							if (!leftComparer.Provider.CanOverride(newComparerPath))
							{
								result = leftComparer;
							}
							else
							{
								switch (kind)
								{
									case SearchKind.Create:
										if (rightComparer.Provider.CanWrite(resultComparerPath))
											result = rightComparer;
										else result = leftComparer;
										break;
									case SearchKind.Read:
										if (rightComparer.Provider.CanRead(resultComparerPath))
											result = rightComparer;
										else result = leftComparer;
										break;
									case SearchKind.Remove:
										if (rightComparer.Provider.CanRead(resultComparerPath) &&
										    rightComparer.Provider.CanWrite(resultComparerPath))
											result = rightComparer;
										else result = leftComparer;
										break;
									case SearchKind.Write:
										if (rightComparer.Provider.CanWrite(resultComparerPath))
											result = rightComparer;
										else result = leftComparer;
										break;
								}
							}
						}
					}
				}
			}

			if (result != null)
			{
				relativePath = GetRelativePath(result.Path, path);
				return result.Provider;
			}
			else
			{
				// With no matching mount, relativePath is null and the caller receives a null
				// provider.
				relativePath = null;
				return null;
			}
		}

		/// <summary>
		/// Expects fullPath to start with basePath, which every caller checks through StartsWith.
		/// Examples: base "/app" with "/app/x" gives "/x", base "/app" with "/app" gives "/", and
		/// base "/" returns fullPath unchanged.
		/// </summary>
		private static string GetRelativePath(string basePath, string fullPath)
		{
			if (basePath == "/")
				return fullPath;
			else
			{
				string relativePath = fullPath.Remove(0, basePath.Length);
				if (relativePath.Length == 0)
					return "/";
				else
					return relativePath;
			}
		}

		/// <summary>
		/// Only validates the path: null throws ArgumentNullException and an empty string throws
		/// ArgumentException. Any other value is returned unchanged, with no case or slash
		/// adjustment, so "/a" and "/a/" count as different paths.
		/// </summary>
		public static string NormalizePath(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}
			if (path.Length == 0)
			{
				throw new ArgumentException(LS.InvalidPathFormat, "path");
			}
			return path;
		}

		/// <summary>
		/// The child names are collected once, when this is called, so later mounts are not
		/// reflected in the result.
		/// </summary>
		public IEnumerable Nodes(string path)
		{
			path = NormalizePath(path);
			return new ConfigurationEnumerable(path, _mountPoints);
		}

		#region Nested type: ConfigurationEnumerable

		/// <summary>
		/// Builds a duplicate-free list of direct child names under _path. Names come from mount
		/// points lying below _path and from IConfigurationEnumerable providers mounted at or above
		/// _path.
		/// </summary>
		private class ConfigurationEnumerable : IEnumerable
		{
			private ArrayList _names;
			private string _path;

			public ConfigurationEnumerable(string path, IEnumerable mountPoints)
			{
				_path = path;
				_names = new ArrayList();
				foreach (ConfigurationMountPoint mountPoint in mountPoints)
				{
					if (mountPoint.Path.StartsWith(_path))
					{
						// Example: _path "/a" with a mount at "/a/b/c" gives remaining "/b/c",
						// then "b/c", then the name "b". A mount exactly at _path yields "/" and
						// adds nothing.
						string remainingPath = GetRelativePath(_path, mountPoint.Path);
						if (remainingPath != "/")
						{
							remainingPath = remainingPath.Remove(0, 1);
							int index = remainingPath.IndexOf('/');
							string name = remainingPath;
							if (index != -1)
								name = remainingPath.Substring(0, index);
							if (!_names.Contains(name))
								_names.Add(name);
						}
					}

					IConfigurationEnumerable provider = mountPoint.Provider as IConfigurationEnumerable;
					if (provider != null)
					{
						if (_path.StartsWith(mountPoint.Path))
						{
							// The provider is asked for children of _path expressed relative to
							// its own mount point.
							IEnumerator enumerator = provider.GetEnumerator(GetRelativePath(mountPoint.Path, _path));
							try
							{
								while (enumerator.MoveNext())
								{
									object name = enumerator.Current;
									if (!_names.Contains(name))
										_names.Add(name);
								}
							}
							finally
							{
								// The non-generic IEnumerator is not typed as IDisposable, so
								// disposal is checked at run time.
								IDisposable disposable = enumerator as IDisposable;
								if (disposable != null)
									disposable.Dispose();
							}
						}
					}
				}
			}

			#region IEnumerable Members

			public IEnumerator GetEnumerator()
			{
				return _names.GetEnumerator();
			}

			#endregion
		}

		#endregion

		/// <summary>
		/// ConfigurationMountPoint entries in mount order, which decides ties in FindProvider. The
		/// list also serves as the lock object for every method that touches the mounts.
		/// </summary>
		private ArrayList _mountPoints = new ArrayList();
	}
}
