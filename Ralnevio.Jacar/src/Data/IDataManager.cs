/*
 * Declares the data-access contracts. These cover connection details that can be tested and saved
 * to a ConfigurationNode, and provider factories for ADO.NET connections and adapters. A storage
 * contract loads and stores mapped objects through command strings and reports connection trouble
 * through events. IDatabase extends it with direct execution, transactions and per-type object
 * factories. Typed collections hold databases and connection details, and a manager owns the
 * databases and loads or saves their configuration.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using Elvezo.Collections;

using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Jacar.Configuration;

namespace Ralnevio.Jacar.Data
{
  /// <summary>
  /// Callback passed to IDataStorage.Configure, receiving an index and the connection details to
  /// configure.
  /// </summary>
  public delegate bool ConnectionConfigurationCallback(int index, IDatabaseConnectionInfo connectionInfo);
  #region DataConnectionTestResult Enum...
  /// <summary>
  /// Returned by IDataConnectionInfo.TestConnection. It separates a misconfigured connection from
  /// one that was tried and failed.
  /// </summary>
  public enum DataConnectionTestResult
  {
    Successful,
    Misconfigured,
    Failed
  };
  #endregion

  #region DataStorageErrorEventHandler & DataStorageErrorEventArgs Delegates...
  public delegate void DataStorageErrorEventHandler(object sender, DataStorageErrorEventArgs e);

  #endregion

  #region DataStorageEventHandler & DataStorageEventArgs Delegates...
  /// <summary>
  /// Outcome values a connection-event handler can choose: leave unhandled, abort, or retry.
  /// </summary>
  public enum DataStorageEventResult
  {
    Unhandled,
    Abort,
    Retry
  }

  public delegate void DataStorageEventHandler(object sender, DataStorageEventArgs e);
  #endregion

  #region DataManagerEventHandler & DataManagerEventArgs Delegates...
  public delegate void DataManagerEventHandler(object sender, DataManagerEventArgs e);
  #endregion

  #region IDataConnectionInfo Interface...
  /// <summary>
  /// Connection details shared by all storages. Sspi sits beside User and Password. Copy returns
  /// the base interface type. The SaveConfiguration overload with a flag selects encrypted storage.
  /// </summary>
  public interface IDataConnectionInfo
  {
    string                    User { get; set; }
    string                    Password { get; set; }
    bool                      Sspi { get; set; }
    DataConnectionTestResult  TestConnection();
    bool                      Tested { get; }
    IDataConnectionInfo         Copy();
    
    void                      SaveConfiguration(ConfigurationNode configuration);
    void                      SaveConfiguration(ConfigurationNode configuration, bool encrypted);
  }
  #endregion

  #region IDataProvider Interface...
  /// <summary>
  /// Factory for one ADO.NET backend. It creates the connection and DbDataAdapter objects, exposes
  /// the connection's Type, and derives parameters for a given command.
  /// </summary>
  public interface IDataProvider
  {
    IDbConnection    CreateConnectionObject();
    System.Data.Common.DbDataAdapter     CreateDataAdapterObject();
    void              DeriveParameters(IDbCommand command);
    Type              ConnectionType { get; }
    string            Name { get; }
  }
  #endregion

  #region IDataStorage Interface...
  /// <summary>
  /// A connectable data source that can be enabled or disabled, identified by a ConfigurationID,
  /// and read or written through command strings.
  /// </summary>
  public interface IDataStorage
  {
    bool                      Tested { get; }
    bool                      Enabled { get; set; }

    void                      Connect();
    void                      Reconnect();
    void                      Disconnect();
 
    ConfigurationID           ConfigurationID { get; }
    bool                      Configure(ConnectionConfigurationCallback configurationCallback);

    bool                      IsConnected { get; }
    StringDictionary          MetaData { get; }

    /// <summary>
    /// Each overload fills the caller's list with objects of the given type or types. The timeout
    /// is given either as seconds in an int or as a Database.Timeout, and args supply the command's
    /// parameters.
    /// </summary>
    void                      LoadList(IList list, Type type, int commandTimeout, string command);
    void                      LoadList(IList list, Type type, string command);
    void                      LoadList(IList list, Type[] types, string command);
    void                      LoadList(IList list, Type type, Database.Timeout tm, string command);

    void                      LoadList(IList list, Type type, int commandTimeout, string command, params object[] args);
    void                      LoadList(IList list, Type[] types, int commandTimeout, string command, params object[] args);
    void                      LoadList(IList list, Type type, string command, params object[] args);

    /// <summary>
    /// The Type overloads return a new mapped object. The overload taking an existing entity fills
    /// that entity and returns a bool.
    /// </summary>
    object                    Load(Type type, string command);
    object                    Load(Type type, string command, params object[] args);
    object                    Load(Type type, int commandTimeout, string command);
    object                    Load(Type type, int commandTimeout, string command, params object[] args);
    
    void                      Store(object entity, string command);
    void                      Store(object entity, string command, params object[] args);

    bool                      Load(object entity, string command, params object[] args);

    /// <summary>
    /// Connection and transaction problems are raised as events with DataStorageEventArgs.
    /// Connecting takes a CancelEventHandler, so a subscriber can cancel the attempt.
    /// </summary>
    event DataStorageErrorEventHandler  ExceptionOccured;

    event DataStorageEventHandler       ConnectionRestored;
    event DataStorageEventHandler       ConnectionRestoreFailed;
    event DataStorageEventHandler       ConnectionFailed;
    event DataStorageEventHandler       ConnectionTimedOut;
    event DataStorageEventHandler       TransactionDeadlocked;
    event CancelEventHandler            Connecting;
    event EventHandler                  Connected;
    
    event DataManagerEventHandler       ConnectionAcquired;

    void              SaveConfiguration(ConfigurationNode configuration);
    void              SaveConfiguration(ConfigurationNode configuration, bool encrypted);
  }
  #endregion

  #region IDatabase Interface...
  /// <summary>
  /// A storage that also runs raw commands, manages transactions, and lets a type's objects be
  /// built by a registered IMapObjectFactory.
  /// </summary>
  public interface IDatabase : IDataStorage
  {
    IDatabaseConnectionInfo      DatabaseConnectionInfo { get; }
    bool                      AutoCreated { get; set; }

    void                      ExecuteNonQuery(string command, params object[] args);
    void                      ExecuteNonQuery(string command);
    void                      ExecuteNonQuery(string command, Database.Timeout timeout);
    
    object                    ExecuteScalar(string command, params object[] args);

    void                      UnregisterObjectFactories();

    void                      UnregisterObjectFactory(Type type);
    void                      RegisterObjectFactory(Type type, IMapObjectFactory factory);

    /// <summary>
    /// IsTransactionOpen reports whether a BeginTransaction still awaits its commit or rollback.
    /// </summary>
    void                      BeginTransaction();
    void                      BeginTransaction(IsolationLevel isolationLevel);
    void                      CommitTransaction();
    void                      RollbackTransaction();
    bool                      IsTransactionOpen();

    /// <summary>
    /// Returns each result row as an object array in a list, or the whole result as a DataTable,
    /// with an optional timeout.
    /// </summary>
    List<object[]>            GetObjectsAsList(string command);
    List<object[]>            GetObjectsAsList(string command, Database.Timeout timeout);

    DataTable									GetObjectsAsDataTable(string command);
    DataTable									GetObjectsAsDataTable(string command, Database.Timeout timeout);
  }
  #endregion

  #region IDatabaseCollection Interface...
  /// <summary>
  /// The new members hide the object-typed Insert and indexer so callers work with IDatabase
  /// directly.
  /// </summary>
  public interface IDatabaseCollection : Elvezo.Collections.INotifyCollection
  {
    new void           Insert(int index, IDatabase value);
    void              Remove(IDatabase value);
    bool              Contains(IDatabase value);
    int               IndexOf(IDatabase value);
    int               Add(IDatabase value);
    new IDatabase      this[int index] { get; set; }
  }
  #endregion

  #region IDatabaseConnectionCollection Interface...
  /// <summary>
  /// Binding list of connection details, typed in the same way as IDatabaseCollection.
  /// </summary>
  public interface IDatabaseConnectionCollection : IBindingList
  {
    new void           Insert(int index, IDatabaseConnectionInfo value);
    void              Remove(IDatabaseConnectionInfo value);
    bool              Contains(IDatabaseConnectionInfo value);
    int               IndexOf(IDatabaseConnectionInfo value);
    int               Add(IDatabaseConnectionInfo value);
    new IDatabaseConnectionInfo this[int index] { get; set; }
  }
  #endregion

  #region IDatabaseConnectionFinder Interface...
  /// <summary>
  /// Lists reachable servers as connection details. One overload takes a timeout.
  /// </summary>
  public interface IDatabaseConnectionFinder
  {
    IDatabaseConnectionCollection  FindServers();
    IDatabaseConnectionCollection  FindServers(int timeout);
  }
  #endregion

  #region IDatabaseConnectionInfo Interface...
  /// <summary>
  /// Adds naming, the connection string, timeout and pool size, and replication bookkeeping to the
  /// base details. Clone returns this derived type, while Copy returns the base type.
  /// </summary>
  public interface IDatabaseConnectionInfo : IDataConnectionInfo
  {
    string                    Identity { get; }         
    string                    ConnectionString { get; }
    string                    HostName { get; }
    string                    FullName { get; }
    string                    DatabaseName { get; set; }
    string                    ServerName { get; set; }
    int                       ConnectionTimeout { get; set; }
    int                       ConnectionPoolSize { get; set; }

    IDbConnection             CreateConnection();
    string                    PreProcessCommand(string command);

    DateTime                  LastReplication { get; set; }
    string                    ErrorText { get; set; }
    int                       LastUploadPackageSize { get; set; }
    int                       LastDownloadPackageSize { get; set; }

    IDatabaseConnectionInfo             Clone();

  }
  #endregion

  #region IDatabaseManager Interface...
  /// <summary>
  /// Owns the database collection, looks a database up by ConfigurationID, and loads, saves or
  /// clears their configuration. Its failed-restore event is named ConnectionRestorageFailed,
  /// whereas IDataStorage names the matching event ConnectionRestoreFailed.
  /// </summary>
  public interface IDatabaseManager
  {
    IDatabaseCollection          Databases { get; }

    IDatabase                 FindDatabase(ConfigurationID id);
    void                      Connect();
    IDatabaseConnectionCollection  FindServers();

    event DataStorageErrorEventHandler  ExceptionOccured;

    event DataStorageEventHandler       ConnectionRestored;
    event DataStorageEventHandler       ConnectionFailed;
    event DataStorageEventHandler       ConnectionRestorageFailed;
    event DataStorageEventHandler       ConnectionTimedOut;
    event DataStorageEventHandler       TransactionDeadlocked;

    void              LoadConfiguration(ConfigurationNode configurationNode);
    void              LoadConfiguration(ConfigurationNode configurationNode, bool encrypted);

    void              SaveConfiguration(ConfigurationNode configurationNode);
    void              SaveConfiguration(ConfigurationNode configurationNode, bool encrypted);
    void              ClearConfiguration();
  }
  #endregion
} // Ralnevio.Jacar.Data
