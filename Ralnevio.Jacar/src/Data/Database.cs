using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Reflection;

using Ralnevio.Jacar.Configuration;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Jacar.Data
{
	/// <summary>
	/// Storage over a SQL Server database. A command text with placeholders ({0}, {1}...) is
	/// formatted with its arguments in the invariant culture and run as text; without arguments
	/// it runs as it stands. Rows are mapped onto objects by column name. A connection is opened
	/// per call, unless Connect or an open transaction keeps one.
	/// </summary>
	public class Database : IDatabase
	{
		/// <summary>
		/// A command timeout in seconds.
		/// </summary>
		public class Timeout
		{
			private readonly int _seconds;

			public Timeout(int seconds)
			{
				_seconds = seconds;
			}

			public int Seconds
			{
				get { return _seconds; }
			}
		}

		/// <summary>
		/// Leaves the command timeout of the provider in place.
		/// </summary>
		private const int DefaultTimeout = -1;

		private delegate object CommandHandler(IDbCommand command);

		private readonly IDatabaseConnectionInfo _connectionInfo;
		private readonly ConfigurationID _configurationID;
		private readonly Hashtable _objectFactories = Hashtable.Synchronized(new Hashtable());
		private readonly StringDictionary _metaData = new StringDictionary();
		private readonly object _syncRoot = new object();

		private IDbConnection _connection;			// kept open by Connect or a transaction
		private bool _connectedForTransaction;		// the transaction opened _connection
		private IDbTransaction _transaction;
		private bool _enabled = true;
		private bool _autoCreated;

		public event DataStorageErrorEventHandler ExceptionOccured;
		public event DataStorageEventHandler ConnectionRestored;
		public event DataStorageEventHandler ConnectionRestoreFailed;
		public event DataStorageEventHandler ConnectionFailed;
		public event DataStorageEventHandler ConnectionTimedOut;
		public event DataStorageEventHandler TransactionDeadlocked;
		public event CancelEventHandler Connecting;
		public event EventHandler Connected;
		public event DataManagerEventHandler ConnectionAcquired;

		public Database(IDatabaseConnectionInfo connectionInfo)
		{
			if (connectionInfo == null) throw new ArgumentNullException("connectionInfo");

			_connectionInfo = connectionInfo;
			_configurationID = new ConfigurationID(connectionInfo.Identity);
		}

		#region Settings

		public IDatabaseConnectionInfo DatabaseConnectionInfo
		{
			get { return _connectionInfo; }
		}

		public ConfigurationID ConfigurationID
		{
			get { return _configurationID; }
		}

		/// <summary>
		/// Whether the connection info has been tested.
		/// </summary>
		public bool Tested
		{
			get { return _connectionInfo.Tested; }
		}

		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public bool AutoCreated
		{
			get { return _autoCreated; }
			set { _autoCreated = value; }
		}

		public StringDictionary MetaData
		{
			get { return _metaData; }
		}

		/// <summary>
		/// The database has one connection, so the callback runs once, with index 0.
		/// </summary>
		public bool Configure(ConnectionConfigurationCallback configurationCallback)
		{
			if (configurationCallback == null) throw new ArgumentNullException("configurationCallback");
			return configurationCallback(0, _connectionInfo);
		}

		/// <summary>
		/// Writes the settings of the connection info.
		/// </summary>
		public void SaveConfiguration(ConfigurationNode configuration)
		{
			_connectionInfo.SaveConfiguration(configuration);
		}

		public void SaveConfiguration(ConfigurationNode configuration, bool encrypted)
		{
			_connectionInfo.SaveConfiguration(configuration, encrypted);
		}

		#endregion

		#region Connection

		public bool IsConnected
		{
			get
			{
				lock (_syncRoot)
				{
					return _connection != null && _connection.State == ConnectionState.Open;
				}
			}
		}

		/// <summary>
		/// Opens the connection the database keeps for its commands until Disconnect.
		/// </summary>
		public void Connect()
		{
			CancelEventArgs cancel = new CancelEventArgs();
			CancelEventHandler connecting = Connecting;
			if (connecting != null) connecting(this, cancel);
			if (cancel.Cancel) return;

			lock (_syncRoot)
			{
				if (_connection == null) _connection = OpenConnection();
				_connectedForTransaction = false;
			}

			EventHandler connected = Connected;
			if (connected != null) connected(this, EventArgs.Empty);
		}

		/// <summary>
		/// Closes the kept connection; an open transaction is rolled back.
		/// </summary>
		public void Disconnect()
		{
			lock (_syncRoot)
			{
				if (_transaction != null)
				{
					try
					{
						_transaction.Rollback();
					}
					catch (Exception)
					{
						// The connection may be broken already; closing it ends the transaction.
					}
					_transaction.Dispose();
					_transaction = null;
				}
				CloseConnection();
			}
		}

		/// <summary>
		/// Closes and opens the kept connection again; the outcome is reported by the
		/// ConnectionRestored or ConnectionRestoreFailed event.
		/// </summary>
		public void Reconnect()
		{
			DataStorageEventHandler handler;
			try
			{
				Disconnect();
				Connect();
				handler = ConnectionRestored;
			}
			catch (Exception)
			{
				handler = ConnectionRestoreFailed;
			}
			if (handler != null) handler(this, new DataStorageEventArgs());
		}

		/// <summary>
		/// Opens a new connection; while ConnectionFailed handlers answer Retry, opening is tried
		/// again.
		/// </summary>
		private IDbConnection OpenConnection()
		{
			for (;;)
			{
				IDbConnection connection = _connectionInfo.CreateConnection();
				if (connection == null) connection = new SqlConnection(_connectionInfo.ConnectionString);
				try
				{
					if (connection.State != ConnectionState.Open) connection.Open();
				}
				catch (Exception)
				{
					connection.Dispose();
					if (RaiseStorageEvent(ConnectionFailed) == DataStorageEventResult.Retry) continue;
					throw;
				}

				DataManagerEventHandler acquired = ConnectionAcquired;
				if (acquired != null) acquired(this, new DataManagerEventArgs(connection));
				return connection;
			}
		}

		private void CloseConnection()
		{
			if (_connection == null) return;
			_connection.Dispose();
			_connection = null;
			_connectedForTransaction = false;
		}

		#endregion

		#region Transactions

		public void BeginTransaction()
		{
			BeginTransaction(IsolationLevel.ReadCommitted);
		}

		/// <summary>
		/// Opens a transaction on the kept connection, opening that connection when Connect has
		/// not; commands run inside the transaction until it is committed or rolled back.
		/// </summary>
		public void BeginTransaction(IsolationLevel isolationLevel)
		{
			lock (_syncRoot)
			{
				if (_transaction != null) throw new InvalidOperationException("A transaction is already open.");

				bool opened = false;
				if (_connection == null)
				{
					_connection = OpenConnection();
					opened = true;
				}
				try
				{
					_transaction = _connection.BeginTransaction(isolationLevel);
				}
				catch (Exception ex)
				{
					if (opened) CloseConnection();
					OnExceptionOccured(ex);
					throw;
				}
				if (opened) _connectedForTransaction = true;
			}
		}

		public void CommitTransaction()
		{
			EndTransaction(true);
		}

		public void RollbackTransaction()
		{
			EndTransaction(false);
		}

		public bool IsTransactionOpen()
		{
			lock (_syncRoot)
			{
				return _transaction != null;
			}
		}

		/// <summary>
		/// Commits or rolls back the open transaction, and closes the connection it opened.
		/// </summary>
		private void EndTransaction(bool commit)
		{
			lock (_syncRoot)
			{
				if (_transaction == null) throw new InvalidOperationException("No transaction is open.");

				try
				{
					if (commit) _transaction.Commit();
					else _transaction.Rollback();
				}
				catch (Exception ex)
				{
					OnExceptionOccured(ex);
					throw;
				}
				finally
				{
					_transaction.Dispose();
					_transaction = null;
					if (_connectedForTransaction) CloseConnection();
				}
			}
		}

		#endregion

		#region Object factories

		public void RegisterObjectFactory(Type type, IMapObjectFactory factory)
		{
			if (type == null) throw new ArgumentNullException("type");
			if (factory == null) throw new ArgumentNullException("factory");
			_objectFactories[type] = factory;
		}

		public void UnregisterObjectFactory(Type type)
		{
			if (type == null) throw new ArgumentNullException("type");
			_objectFactories.Remove(type);
		}

		public void UnregisterObjectFactories()
		{
			_objectFactories.Clear();
		}

		#endregion

		#region Commands

		public void ExecuteNonQuery(string command)
		{
			ExecuteNonQuery(DefaultTimeout, command, null);
		}

		public void ExecuteNonQuery(string command, params object[] args)
		{
			ExecuteNonQuery(DefaultTimeout, command, args);
		}

		public void ExecuteNonQuery(string command, Timeout timeout)
		{
			ExecuteNonQuery(GetSeconds(timeout), command, null);
		}

		private void ExecuteNonQuery(int commandTimeout, string command, object[] args)
		{
			RunCommand(FormatCommand(command, args), CommandType.Text, commandTimeout,
				delegate(IDbCommand dbCommand) { return dbCommand.ExecuteNonQuery(); });
		}

		/// <summary>
		/// The first column of the first row; null without a row, DBNull for a NULL.
		/// </summary>
		public object ExecuteScalar(string command, params object[] args)
		{
			return RunCommand(FormatCommand(command, args), CommandType.Text, DefaultTimeout,
				delegate(IDbCommand dbCommand) { return dbCommand.ExecuteScalar(); });
		}

		public List<object[]> GetObjectsAsList(string command)
		{
			return GetObjectsAsList(command, null);
		}

		/// <summary>
		/// The rows of the first result; NULLs stay DBNull.
		/// </summary>
		public List<object[]> GetObjectsAsList(string command, Timeout timeout)
		{
			DataTable table = GetObjectsAsDataTable(command, timeout);
			List<object[]> rows = new List<object[]>(table.Rows.Count);
			foreach (DataRow row in table.Rows) rows.Add(row.ItemArray);
			return rows;
		}

		public DataTable GetObjectsAsDataTable(string command)
		{
			return GetObjectsAsDataTable(command, null);
		}

		/// <summary>
		/// The first result as a table; an empty table when the command returns none.
		/// </summary>
		public DataTable GetObjectsAsDataTable(string command, Timeout timeout)
		{
			List<DataTable> tables = ReadTables(FormatCommand(command, null), CommandType.Text, GetSeconds(timeout), null);
			return tables.Count > 0 ? tables[0] : new DataTable();
		}

		#endregion

		#region Load

		public object Load(Type type, string command)
		{
			return Load(type, DefaultTimeout, command, null);
		}

		public object Load(Type type, string command, params object[] args)
		{
			return Load(type, DefaultTimeout, command, args);
		}

		public object Load(Type type, int commandTimeout, string command)
		{
			return Load(type, commandTimeout, command, null);
		}

		/// <summary>
		/// A new object of the type from the first row; null when there is no row.
		/// </summary>
		public object Load(Type type, int commandTimeout, string command, params object[] args)
		{
			if (type == null) throw new ArgumentNullException("type");

			DataTable table = ReadFirstTable(FormatCommand(command, args), commandTimeout);
			if (table == null || table.Rows.Count == 0) return null;
			return CreateObject(type, new RowDataSource(table), table.Rows[0]);
		}

		/// <summary>
		/// Maps the first row onto the entity; false when there is no row.
		/// </summary>
		public bool Load(object entity, string command, params object[] args)
		{
			if (entity == null) throw new ArgumentNullException("entity");

			DataTable table = ReadFirstTable(FormatCommand(command, args), DefaultTimeout);
			if (table == null || table.Rows.Count == 0) return false;
			MapRow(entity, new RowDataSource(table), table.Rows[0]);
			return true;
		}

		public void LoadList(IList list, Type type, string command)
		{
			LoadList(list, type, DefaultTimeout, command, null);
		}

		public void LoadList(IList list, Type type, int commandTimeout, string command)
		{
			LoadList(list, type, commandTimeout, command, null);
		}

		public void LoadList(IList list, Type type, Timeout tm, string command)
		{
			LoadList(list, type, GetSeconds(tm), command, null);
		}

		public void LoadList(IList list, Type type, string command, params object[] args)
		{
			LoadList(list, type, DefaultTimeout, command, args);
		}

		/// <summary>
		/// Adds one new object of the type per row of the first result.
		/// </summary>
		public void LoadList(IList list, Type type, int commandTimeout, string command, params object[] args)
		{
			if (type == null) throw new ArgumentNullException("type");
			LoadList(list, new Type[] { type }, commandTimeout, command, args);
		}

		public void LoadList(IList list, Type[] types, string command)
		{
			LoadList(list, types, DefaultTimeout, command, null);
		}

		/// <summary>
		/// The rows of each result of the command map to the type of the same position in
		/// types; results beyond the last type map to the last type.
		/// </summary>
		public void LoadList(IList list, Type[] types, int commandTimeout, string command, params object[] args)
		{
			if (list == null) throw new ArgumentNullException("list");
			if (types == null || types.Length == 0) throw new ArgumentNullException("types");

			List<DataTable> tables = ReadTables(FormatCommand(command, args), CommandType.Text, commandTimeout, null);
			// With one type only the first result is read, as with the single-type overloads.
			int count = types.Length == 1 ? Math.Min(1, tables.Count) : tables.Count;
			for (int i = 0; i < count; i++)
			{
				Type type = types[Math.Min(i, types.Length - 1)];
				RowDataSource source = new RowDataSource(tables[i]);
				foreach (DataRow row in tables[i].Rows) list.Add(CreateObject(type, source, row));
			}
		}

		#endregion

		#region Store

		/// <summary>
		/// Runs the store procedure with the entity's stored properties as parameters, and maps
		/// the row it returns (ID, Version and the columns the database sets) back onto the entity.
		/// </summary>
		public void Store(object entity, string command)
		{
			if (entity == null) throw new ArgumentNullException("entity");
			if (command == null) throw new ArgumentNullException("command");

			bool replication = command.EndsWith("_repl", StringComparison.OrdinalIgnoreCase);
			List<DataTable> tables = ReadTables(command, CommandType.StoredProcedure, DefaultTimeout,
				delegate(IDbCommand dbCommand)
				{
					AddStoreParameters(dbCommand, entity, replication);
					return null;
				});
			DataTable result = FindStoreResult(tables);
			if (result != null && result.Rows.Count > 0) MapRow(entity, new RowDataSource(result), result.Rows[0]);
		}

		/// <summary>
		/// With arguments the command is formatted and run as text, and its first row is mapped
		/// onto the entity; without them it is the store procedure of Store(entity, command).
		/// </summary>
		public void Store(object entity, string command, params object[] args)
		{
			if (args == null || args.Length == 0)
			{
				Store(entity, command);
				return;
			}
			Load(entity, command, args);
		}

		/// <summary>
		/// Adds @ID, @Version and one parameter per property the store procedure generator makes
		/// a parameter of: entity references as @NameID, and NULL for null, a null EntityID, or
		/// the property's MapNullValue.
		/// </summary>
		private static void AddStoreParameters(IDbCommand command, object entity, bool replication)
		{
			List<string> names = new List<string>();
			IEntity storedEntity = entity as IEntity;
			if (storedEntity != null)
			{
				AddParameter(command, names, "ID", ToParameterValue(storedEntity.ID, null));
				AddParameter(command, names, "Version", storedEntity.Version);
			}

			foreach (EntityPropertyDescriptor pd in EntityDescriptor.GetDescriptor(entity.GetType()).GetProperties())
			{
				if (EntityDispositionSkipAttribute.IsSkip(pd, false)) continue;
				Attribute[] skipStore = pd.GetAttributes(typeof(EntityDispositionSkipStoreAttribute));
				if (skipStore.Length > 0 && !(replication && ((EntityDispositionSkipStoreAttribute) skipStore[0]).StoreInReplication)) continue;
				if (!replication && pd.IsAttributeDefined(typeof(EntityDispositionAutoAttribute))) continue;
				if (pd.IsAttributeDefined(typeof(MapCollectionAttribute))) continue;
				if (!pd.CanRead(entity)) continue;

				if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
					AddParameter(command, names, pd.Name + "ID", GetReferenceID(entity, pd));
				else
					AddParameter(command, names, pd.Name, ToParameterValue(pd.GetValue(entity), pd.GetAttributes(typeof(MapNullValueAttribute))));
			}
		}

		private static void AddParameter(IDbCommand command, List<string> names, string name, object value)
		{
			foreach (string added in names)
				if (string.Equals(added, name, StringComparison.OrdinalIgnoreCase)) return;
			names.Add(name);

			IDbDataParameter parameter = command.CreateParameter();
			parameter.ParameterName = "@" + name;
			parameter.Value = value;
			command.Parameters.Add(parameter);
		}

		/// <summary>
		/// The ID of a referenced entity: from the entity's own NameID property when it has one,
		/// so the reference is not loaded, otherwise from the referenced entity; DBNull for none.
		/// </summary>
		private static object GetReferenceID(object entity, EntityPropertyDescriptor pd)
		{
			PropertyInfo idProperty = FindProperty(entity.GetType(), pd.Name + "ID");
			if (idProperty != null && idProperty.PropertyType == typeof(EntityID) && idProperty.GetGetMethod() != null)
				return ToParameterValue(idProperty.GetValue(entity, null), null);

			IEntity reference = pd.GetValue(entity) as IEntity;
			return reference == null ? DBNull.Value : ToParameterValue(reference.ID, null);
		}

		private static PropertyInfo FindProperty(Type type, string name)
		{
			for (Type current = type; current != null; current = current.BaseType)
			{
				PropertyInfo property = current.GetProperty(name,
					BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (property != null) return property;
			}
			return null;
		}

		private static object ToParameterValue(object value, Attribute[] nullValues)
		{
			if (value == null) return DBNull.Value;
			if (nullValues != null)
			{
				foreach (MapNullValueAttribute attribute in nullValues)
					if (Equals(attribute.NullValue, value)) return DBNull.Value;
			}
			if (value is EntityID)
			{
				EntityID id = (EntityID) value;
				return id.IsNull ? DBNull.Value : (object) id.Value;
			}
			if (value is IEntity) return ToParameterValue(((IEntity) value).ID, null);
			if (value.GetType().IsEnum)
				return Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
			return value;
		}

		/// <summary>
		/// The store procedure's returned row: the first result with an ID column, else the first
		/// result.
		/// </summary>
		private static DataTable FindStoreResult(List<DataTable> tables)
		{
			foreach (DataTable table in tables)
				if (FindColumn(table, "ID") >= 0) return table;
			return tables.Count > 0 ? tables[0] : null;
		}

		#endregion

		#region Mapping

		/// <summary>
		/// Creates the object of a row through the type's registered factory, else through its
		/// parameterless constructor, and maps the row onto it unless the factory stopped mapping.
		/// </summary>
		private object CreateObject(Type type, RowDataSource source, DataRow row)
		{
			bool stopMapping = false;
			object obj = null;

			IMapObjectFactory factory = (IMapObjectFactory) _objectFactories[type];
			if (factory != null) obj = factory.CreateInstance(type, source, row, ref stopMapping);
			if (obj == null) obj = Activator.CreateInstance(type, true);

			if (!stopMapping) MapRow(obj, source, row);
			return obj;
		}

		/// <summary>
		/// Sets each column onto the member of the same name, inside BeginInit and EndInit when the
		/// object supports them; columns without a member are ignored.
		/// </summary>
		private static void MapRow(object obj, IMapDataSource source, object row)
		{
			MapDescriptor descriptor = MapDescriptor.GetDescriptor(obj.GetType());
			IMapSettable settable = obj as IMapSettable;
			ISupportInitialize initialize = obj as ISupportInitialize;

			if (initialize != null) initialize.BeginInit();
			try
			{
				for (int i = 0; i < source.FieldCount; i++)
				{
					string name = source.GetFieldName(i);
					object value = source.GetFieldValue(i, row);
					if (settable != null && settable.SetField(name, value)) continue;

					BaseMemberMapper member = descriptor[name];
					if (member == null) continue;
					// Entity references are loaded by the entity from its NameID member.
					if (typeof(IEntity).IsAssignableFrom(member.MemberType)) continue;
					if (Attribute.IsDefined(member.Property, typeof(MapCollectionAttribute), true)) continue;

					member.SetValue(obj, ConvertValue(member, value));
				}
			}
			finally
			{
				if (initialize != null) initialize.EndInit();
			}
		}

		/// <summary>
		/// Converts a column value to the member type; a NULL becomes the member's MapNullValue, or
		/// null, EntityID.Null or the default value.
		/// </summary>
		private static object ConvertValue(BaseMemberMapper member, object value)
		{
			Type type = member.MemberType;

			if (value == null || value is DBNull)
			{
				foreach (MapNullValueAttribute attribute in member.MapValueAttributeList) return attribute.NullValue;
				if (type == typeof(EntityID)) return EntityID.Null;
				if (type.IsValueType && Nullable.GetUnderlyingType(type) == null) return Activator.CreateInstance(type);
				return null;
			}

			Type target = Nullable.GetUnderlyingType(type) ?? type;
			if (target == typeof(EntityID)) return new EntityID(value);
			if (target.IsInstanceOfType(value)) return value;
			if (target.IsEnum)
			{
				string text = value as string;
				if (text != null) return Enum.Parse(target, text, true);
				return Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
			}
			if (target == typeof(Guid))
			{
				byte[] bytes = value as byte[];
				return bytes != null ? new Guid(bytes) : new Guid(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The index of the column of the name, the exact name first and then without case; -1
		/// when the table has no such column.
		/// </summary>
		private static int FindColumn(DataTable table, string name)
		{
			for (int i = 0; i < table.Columns.Count; i++)
				if (string.Equals(table.Columns[i].ColumnName, name, StringComparison.Ordinal)) return i;
			for (int i = 0; i < table.Columns.Count; i++)
				if (string.Equals(table.Columns[i].ColumnName, name, StringComparison.OrdinalIgnoreCase)) return i;
			return -1;
		}

		/// <summary>
		/// Field access to the rows of one result; the data source object is a DataRow of it.
		/// </summary>
		private class RowDataSource : IMapDataSource
		{
			private readonly DataTable _table;

			public RowDataSource(DataTable table)
			{
				_table = table;
			}

			public int FieldCount
			{
				get { return _table.Columns.Count; }
			}

			public string GetFieldName(int i)
			{
				return _table.Columns[i].ColumnName;
			}

			public object GetFieldValue(int i, object entity)
			{
				return ((DataRow) entity)[i];
			}

			/// <summary>
			/// Null when the result has no column of the name; a NULL stays DBNull.
			/// </summary>
			public object GetFieldValue(string name, object entity)
			{
				int i = FindColumn(_table, name);
				return i < 0 ? null : ((DataRow) entity)[i];
			}
		}

		#endregion

		#region Running commands

		private static int GetSeconds(Timeout timeout)
		{
			return timeout == null ? DefaultTimeout : timeout.Seconds;
		}

		/// <summary>
		/// Formats the command with its arguments in the invariant culture; without arguments the
		/// command stays as it is. The connection info then adapts the text.
		/// </summary>
		private string FormatCommand(string command, object[] args)
		{
			if (command == null) throw new ArgumentNullException("command");

			string text = args == null || args.Length == 0
				? command
				: string.Format(CultureInfo.InvariantCulture, command, args);
			return _connectionInfo.PreProcessCommand(text) ?? text;
		}

		private DataTable ReadFirstTable(string commandText, int commandTimeout)
		{
			List<DataTable> tables = ReadTables(commandText, CommandType.Text, commandTimeout, null);
			return tables.Count > 0 ? tables[0] : null;
		}

		/// <summary>
		/// Runs the command and reads every result into a table, so the connection is free again
		/// before any row is mapped. prepare, when given, adds the parameters.
		/// </summary>
		private List<DataTable> ReadTables(string commandText, CommandType commandType, int commandTimeout, CommandHandler prepare)
		{
			return (List<DataTable>) RunCommand(commandText, commandType, commandTimeout,
				delegate(IDbCommand command)
				{
					if (prepare != null) prepare(command);
					using (IDataReader reader = command.ExecuteReader())
					{
						return ReadTables(reader);
					}
				});
		}

		private static List<DataTable> ReadTables(IDataReader reader)
		{
			List<DataTable> tables = new List<DataTable>();
			do
			{
				if (reader.FieldCount == 0) continue;

				DataTable table = new DataTable();
				table.Locale = CultureInfo.InvariantCulture;
				for (int i = 0; i < reader.FieldCount; i++)
				{
					// Repeated column names get a number, so the first keeps its name.
					string name = reader.GetName(i) ?? string.Empty;
					string columnName = name;
					for (int n = 1; columnName.Length > 0 && FindColumn(table, columnName) >= 0; n++)
						columnName = name + n.ToString(CultureInfo.InvariantCulture);
					table.Columns.Add(columnName, reader.GetFieldType(i) ?? typeof(object));
				}

				table.BeginLoadData();
				object[] values = new object[reader.FieldCount];
				while (reader.Read())
				{
					reader.GetValues(values);
					table.Rows.Add(values);
				}
				table.EndLoadData();
				tables.Add(table);
			}
			while (reader.NextResult());
			return tables;
		}

		/// <summary>
		/// Runs the handler on a command on the kept connection, inside its open transaction, or
		/// else on a connection opened for the call. A timeout or deadlock is reported through its
		/// event and run again when a handler answers Retry outside a transaction; any other error
		/// is reported through ExceptionOccured and thrown on.
		/// </summary>
		private object RunCommand(string commandText, CommandType commandType, int commandTimeout, CommandHandler handler)
		{
			for (;;)
			{
				try
				{
					lock (_syncRoot)
					{
						if (_connection != null)
							return RunCommand(_connection, _transaction, commandText, commandType, commandTimeout, handler);
					}
					using (IDbConnection connection = OpenConnection())
					{
						return RunCommand(connection, null, commandText, commandType, commandTimeout, handler);
					}
				}
				catch (Exception ex)
				{
					if (IsRetried(ex)) continue;
					OnExceptionOccured(ex);
					throw;
				}
			}
		}

		private static object RunCommand(IDbConnection connection, IDbTransaction transaction, string commandText,
			CommandType commandType, int commandTimeout, CommandHandler handler)
		{
			using (IDbCommand command = connection.CreateCommand())
			{
				command.CommandText = commandText;
				command.CommandType = commandType;
				if (transaction != null) command.Transaction = transaction;
				if (commandTimeout >= 0) command.CommandTimeout = commandTimeout;
				return handler(command);
			}
		}

		/// <summary>
		/// Raises ConnectionTimedOut or TransactionDeadlocked for a timeout or deadlock; true when
		/// the handler answered Retry and no transaction is open.
		/// </summary>
		private bool IsRetried(Exception ex)
		{
			SqlException sqlException = ex as SqlException;
			if (sqlException == null) return false;

			DataStorageEventHandler handler;
			if (sqlException.Number == -2) handler = ConnectionTimedOut;
			else if (sqlException.Number == 1205) handler = TransactionDeadlocked;
			else return false;

			return RaiseStorageEvent(handler) == DataStorageEventResult.Retry && !IsTransactionOpen();
		}

		private DataStorageEventResult RaiseStorageEvent(DataStorageEventHandler handler)
		{
			if (handler == null) return DataStorageEventResult.Unhandled;
			DataStorageEventArgs e = new DataStorageEventArgs();
			handler(this, e);
			return e.Result;
		}

		private void OnExceptionOccured(Exception ex)
		{
			DataStorageErrorEventHandler handler = ExceptionOccured;
			if (handler != null) handler(this, new DataStorageErrorEventArgs(ex));
		}

		#endregion
	}
}
