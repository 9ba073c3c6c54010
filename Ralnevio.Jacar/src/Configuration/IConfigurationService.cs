using System;
using System.Collections;

namespace Ralnevio.Jacar.Configuration
{
  /// <summary>
  /// Specifies the kind of <see cref="ConfigurationEventArgs"/>.
  /// </summary>
  public enum ConfigurationEventKind
  {
    /// <summary>
    /// Default value of the enum; it names no change kind.
    /// </summary>
    None,
    /// <summary>
    /// Indicates that the configuration node's value has changed.
    /// </summary>
    ValueChanged,
    /// <summary>
    /// Indicates that one of the configuration node's descendant has changed, too.
    /// </summary>
    DescendantsChanged,
    /// <summary>
    /// Indicates that the configuration node has been removed.
    /// </summary>
    Removed
  }
    
  /// <summary>
  /// Defines result options for the <see cref="Ralnevio.Jacar.Configuration.IConfigurationProvider.GetValue"/> method.
  /// </summary>
  public enum MissingValueResult
  {
    /// <summary>
    /// Null value is returned if value does not exist.
    /// </summary>
    ReturnNull,
    /// <summary>
    /// Missing value is returned if value does not exist.
    /// </summary>
    ReturnMissingValue,
    /// <summary>
    /// Exception is thrown if value does not exist.
    /// </summary>
    ThrowException
  }

  /// <summary>
  /// Declares the event handler for the <see cref="Ralnevio.Jacar.Configuration.IConfigurationService.ConfigurationChanged"/> event.
  /// </summary>
  public delegate void ConfigurationEventHandler(object sender, ConfigurationEventArgs e);

  /// <summary>
  /// Declares members that are implemented by configuration providers.
  /// </summary>
  public interface IConfigurationProvider
  {
    /// <summary>
    /// Reports whether this provider can supply a value for the given path.
    /// </summary>
    bool CanRead(string path);
    /// <summary>
    /// Reports whether this provider accepts writes for the given path.
    /// </summary>
    bool CanWrite(string path);
    /// <summary>
    /// Reports whether a value at this path may be overridden by another mounted provider.
    /// </summary>
    bool CanOverride(string path);

    /// <summary>
    /// Removes the node at the given path.
    /// </summary>
    /// <param name="path"></param>
    /// <returns>Returns true if the node was successfully removed or false if removal failed.</returns>
    bool RemoveNode(string path);

    /// <summary>
    /// Sets a value to the specified path.
    /// </summary>
    /// <param name="path"></param>
    /// <param name="value"></param>
    /// <returns>Returns a change event. Can be null if the data provider does not support tracking changes.</returns>
    ConfigurationEventArgs SetValue(string path, object value);

    /// <summary>
    /// What happens when no value exists is chosen by missingValueResult: null, a missing-value
    /// marker or an exception.
    /// </summary>
    object GetValue(string path, MissingValueResult missingValueResult);

    /// <summary>
    /// Writes pending changes of this provider to its store.
    /// </summary>
    void Flush();
    void Clear();
  }

  public interface IConfigurationEnumerable
  {
    /// <summary>
    /// Enumerates the entries found below the given path.
    /// </summary>
    IEnumerator GetEnumerator(string path);
  }

  /// <summary>
  /// Provides a set of methods and properties that you can use to access configuration data.
  /// </summary>
  public interface IConfigurationService
  {
    /// <summary>
    /// Gets the configuration node addressed by the path.
    /// </summary>
    ConfigurationNode this[string path] { get; }

    bool Contains(string path);
    void Remove(string path);

    /// <summary>
    /// Mounts a configuration provider at the specified path with unspecified derivness.
    /// </summary>
    /// <param name="path">The path where the new node shall be mounted.</param>
    /// <param name="provider">The provider that will handle this node.</param>
    /// <returns>Returns the new configuration node.</returns>
    ConfigurationNode Mount(string path, IConfigurationProvider provider);

    /// <summary>
    /// Mounts a configuration provider at the specified path with specified derivness.
    /// </summary>
    /// <param name="path">The path where the new node shall be mounted.</param>
    /// <param name="provider">The provider that will handle this node.</param>
    /// <param name="deriveness">An integer number that determines how much the configuration provider will
    /// influence the final configuration path. Positive values indicates addition while negative number prepend the path.</param>
    /// <returns>Returns the new configuration node.</returns>
    ConfigurationNode Mount(string path, IConfigurationProvider provider, int deriveness);
    
    /// <summary>
    /// Removes only the given provider from the path; other providers mounted there stay.
    /// </summary>
    void Unmount(string path, IConfigurationProvider provider);
    /// <summary>
    /// Removes every provider mounted at the path.
    /// </summary>
    void UnmountAll(string path);

    object GetValue(string path);
    /// <summary>
    /// missingValueResult decides between null, a missing-value marker and an exception when
    /// nothing is stored.
    /// </summary>
    object GetValue(string path, MissingValueResult missingValueResult);
    void SetValue(string path, object value);

    IEnumerable Nodes(string path);

    /// <summary>
    /// Joins a root and a relative path into one configuration path.
    /// </summary>
    string Combine(string root, string relativePath);

    void Flush();
    void Clear();

    /// <summary>
    /// Raised with a ConfigurationEventArgs whose kind tells a value change, a descendant change or
    /// a removal.
    /// </summary>
    event ConfigurationEventHandler ConfigurationChanged;

  }
}
