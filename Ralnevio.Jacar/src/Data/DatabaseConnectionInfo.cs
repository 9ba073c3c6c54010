using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

using Ralnevio.Jacar.Configuration;

namespace Ralnevio.Jacar.Data
{
	/// <summary>
	/// Connection settings of a SQL Server database, read from and written to a configuration node
	/// whose children are Server, Database, User, Password, Sspi, ConnectionTimeout,
	/// ConnectionPoolSize and ServerName; missing children keep the defaults. The node's own value
	/// is this type, so the node alone recreates the info through the (node, encrypted)
	/// constructor. Only the password is ever encrypted: a non-empty one is stored as Base64 of
	/// its DPAPI-protected (current user) UTF-8 bytes, an empty one stays empty. The instance holds
	/// only plain values, so it serializes and copies as it stands.
	/// </summary>
	[Serializable]
	public class DatabaseConnectionInfo : IDatabaseConnectionInfo
	{
		/// <summary>
		/// Names of the child nodes holding the settings.
		/// </summary>
		public const string ServerNode = "Server";
		public const string DatabaseNode = "Database";
		public const string UserNode = "User";
		public const string PasswordNode = "Password";
		public const string SspiNode = "Sspi";
		public const string ConnectionTimeoutNode = "ConnectionTimeout";
		public const string ConnectionPoolSizeNode = "ConnectionPoolSize";
		public const string ServerNameNode = "ServerName";

		/// <summary>
		/// The default connect timeout of SqlClient, in seconds.
		/// </summary>
		public const int DefaultConnectionTimeout = 15;

		/// <summary>
		/// Network protocol prefixes a SQL Server data source may start with.
		/// </summary>
		private static readonly string[] ProtocolPrefixes = new string[] { "tcp:", "np:", "lpc:", "admin:" };

		private string _server = string.Empty;
		private string _databaseName = string.Empty;
		private string _user = string.Empty;
		private string _password = string.Empty;
		private bool _sspi;
		private int _connectionTimeout = DefaultConnectionTimeout;
		private int _connectionPoolSize;			// 0 leaves the provider's maximum in place
		private string _serverName = string.Empty;

		private bool _tested;

		private DateTime _lastReplication;
		private string _errorText = string.Empty;
		private int _lastUploadPackageSize;
		private int _lastDownloadPackageSize;

		/// <summary>
		/// Reads the settings from the children of configuration; encrypted tells that a non-empty
		/// password is stored in encrypted form.
		/// </summary>
		public DatabaseConnectionInfo(ConfigurationNode configuration, bool encrypted)
		{
			if (configuration == null) throw new ArgumentNullException("configuration");

			_server = ReadString(configuration, ServerNode, _server);
			_databaseName = ReadString(configuration, DatabaseNode, _databaseName);
			_user = ReadString(configuration, UserNode, _user);
			_sspi = ReadBool(configuration, SspiNode, _sspi);
			_connectionTimeout = ReadInt(configuration, ConnectionTimeoutNode, _connectionTimeout);
			_connectionPoolSize = ReadInt(configuration, ConnectionPoolSizeNode, _connectionPoolSize);
			_serverName = ReadString(configuration, ServerNameNode, _serverName);

			string password = ReadString(configuration, PasswordNode, _password);
			_password = encrypted ? Unprotect(password, configuration) : password;
		}

		#region Settings

		/// <summary>
		/// The SQL Server data source: host, optionally with \instance or ,port.
		/// </summary>
		public string Server
		{
			get { return _server; }
			set { _server = value ?? string.Empty; }
		}

		public string DatabaseName
		{
			get { return _databaseName; }
			set { _databaseName = value ?? string.Empty; }
		}

		public string User
		{
			get { return _user; }
			set { _user = value ?? string.Empty; }
		}

		/// <summary>
		/// The password in plain form; it is only encrypted when written to configuration.
		/// </summary>
		public string Password
		{
			get { return _password; }
			set { _password = value ?? string.Empty; }
		}

		/// <summary>
		/// Integrated Windows authentication; User and Password are then left out.
		/// </summary>
		public bool Sspi
		{
			get { return _sspi; }
			set { _sspi = value; }
		}

		public int ConnectionTimeout
		{
			get { return _connectionTimeout; }
			set { _connectionTimeout = value; }
		}

		/// <summary>
		/// The maximum pool size; 0 or less leaves the provider default.
		/// </summary>
		public int ConnectionPoolSize
		{
			get { return _connectionPoolSize; }
			set { _connectionPoolSize = value; }
		}

		/// <summary>
		/// The site name the replicator shows for this connection; empty when not configured.
		/// </summary>
		public string ServerName
		{
			get { return _serverName; }
			set { _serverName = value ?? string.Empty; }
		}

		#endregion

		#region Derived values

		/// <summary>
		/// "Database@Server", e.g. "TricepsDistributor@127.0.0.1,14330".
		/// </summary>
		public string Identity
		{
			get { return _databaseName + "@" + _server; }
		}

		/// <summary>
		/// Same as Identity.
		/// </summary>
		public string FullName
		{
			get { return Identity; }
		}

		/// <summary>
		/// The host part of Server, without a protocol prefix, \instance or ,port: "srv01" for
		/// "tcp:srv01\SQL2019,1433".
		/// </summary>
		public string HostName
		{
			get
			{
				string host = _server.Trim();
				foreach (string prefix in ProtocolPrefixes)
					if (host.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
					{
						host = host.Substring(prefix.Length);
						break;
					}
				int end = host.IndexOfAny(new char[] { '\\', ',' });
				if (end >= 0) host = host.Substring(0, end);
				return host.Trim();
			}
		}

		public string ConnectionString
		{
			get
			{
				SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
				builder.DataSource = _server;
				builder.InitialCatalog = _databaseName;
				if (_sspi)
					builder.IntegratedSecurity = true;
				else
				{
					builder.UserID = _user;
					builder.Password = _password;
				}
				if (_connectionTimeout >= 0)
					builder.ConnectTimeout = _connectionTimeout;
				builder.Pooling = true;
				if (_connectionPoolSize > 0)
				{
					// MinPoolSize may not exceed MaxPoolSize; it defaults to 0.
					builder.MaxPoolSize = _connectionPoolSize;
				}
				return builder.ConnectionString;
			}
		}

		#endregion

		#region Connection

		/// <summary>
		/// A new, closed connection.
		/// </summary>
		public IDbConnection CreateConnection()
		{
			return new SqlConnection(ConnectionString);
		}

		/// <summary>
		/// SQL Server runs commands as they are written.
		/// </summary>
		public string PreProcessCommand(string command)
		{
			return command;
		}

		public bool Tested
		{
			get { return _tested; }
		}

		/// <summary>
		/// Opens and closes a connection; Misconfigured, without trying, when Server or Database is
		/// empty. The error of a failed attempt goes to ErrorText.
		/// </summary>
		public DataConnectionTestResult TestConnection()
		{
			_tested = true;

			if (_server.Trim().Length == 0 || _databaseName.Trim().Length == 0)
				return DataConnectionTestResult.Misconfigured;

			try
			{
				using (SqlConnection connection = new SqlConnection(ConnectionString))
				{
					connection.Open();
					connection.Close();
				}
				return DataConnectionTestResult.Successful;
			}
			catch (Exception e)
			{
				_errorText = e.Message;
				return DataConnectionTestResult.Failed;
			}
		}

		#endregion

		#region Replication details

		public DateTime LastReplication
		{
			get { return _lastReplication; }
			set { _lastReplication = value; }
		}

		public string ErrorText
		{
			get { return _errorText; }
			set { _errorText = value; }
		}

		public int LastUploadPackageSize
		{
			get { return _lastUploadPackageSize; }
			set { _lastUploadPackageSize = value; }
		}

		public int LastDownloadPackageSize
		{
			get { return _lastDownloadPackageSize; }
			set { _lastDownloadPackageSize = value; }
		}

		#endregion

		#region Copies

		/// <summary>
		/// Every field is a value or an immutable string, so a member-wise copy is independent.
		/// </summary>
		public IDatabaseConnectionInfo Clone()
		{
			return (IDatabaseConnectionInfo)MemberwiseClone();
		}

		public IDataConnectionInfo Copy()
		{
			return Clone();
		}

		#endregion

		#region Configuration

		/// <summary>
		/// Writes the settings unencrypted.
		/// </summary>
		public void SaveConfiguration(ConfigurationNode configuration)
		{
			SaveConfiguration(configuration, false);
		}

		/// <summary>
		/// Writes the type and the settings; encrypted protects a non-empty password.
		/// </summary>
		public void SaveConfiguration(ConfigurationNode configuration, bool encrypted)
		{
			if (configuration == null) throw new ArgumentNullException("configuration");

			configuration.Value = GetType();
			configuration[ServerNode].Value = _server;
			configuration[DatabaseNode].Value = _databaseName;
			configuration[UserNode].Value = _user;
			configuration[PasswordNode].Value = encrypted ? Protect(_password) : _password;
			configuration[SspiNode].Value = _sspi;
			configuration[ConnectionTimeoutNode].Value = _connectionTimeout;
			configuration[ConnectionPoolSizeNode].Value = _connectionPoolSize;
			configuration[ServerNameNode].Value = _serverName;
		}

		/// <summary>
		/// Base64 of the DPAPI-protected UTF-8 bytes; empty stays empty.
		/// </summary>
		private static string Protect(string password)
		{
			if (string.IsNullOrEmpty(password)) return string.Empty;
			byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser);
			return Convert.ToBase64String(data);
		}

		/// <summary>
		/// Reverses Protect. A value that is not Base64 or cannot be unprotected by the current user
		/// throws, naming the node.
		/// </summary>
		private static string Unprotect(string stored, ConfigurationNode configuration)
		{
			if (string.IsNullOrEmpty(stored)) return string.Empty;
			try
			{
				byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser);
				return Encoding.UTF8.GetString(data);
			}
			catch (FormatException e)
			{
				throw new CryptographicException(string.Format("The password of connection '{0}' is not in encrypted form.", configuration.Name), e);
			}
			catch (CryptographicException e)
			{
				throw new CryptographicException(string.Format("The password of connection '{0}' cannot be decrypted by the current user.", configuration.Name), e);
			}
		}

		/// <summary>
		/// The value of a string child, or defaultValue when it is missing.
		/// </summary>
		private static string ReadString(ConfigurationNode configuration, string name, string defaultValue)
		{
			object value = configuration[name].Value;
			if (value == null) return defaultValue;
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The value of a bool child, also from "true"/"false" text; defaultValue otherwise.
		/// </summary>
		private static bool ReadBool(ConfigurationNode configuration, string name, bool defaultValue)
		{
			object value = configuration[name].Value;
			if (value is bool) return (bool)value;
			bool parsed;
			if (value is string && bool.TryParse(((string)value).Trim(), out parsed)) return parsed;
			return defaultValue;
		}

		/// <summary>
		/// The value of an integer child, also from invariant text; defaultValue otherwise.
		/// </summary>
		private static int ReadInt(ConfigurationNode configuration, string name, int defaultValue)
		{
			object value = configuration[name].Value;
			if (value is int) return (int)value;
			if (value is short) return (short)value;
			int parsed;
			if (value is string && int.TryParse(((string)value).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed)) return parsed;
			return defaultValue;
		}

		#endregion

		public override string ToString()
		{
			return Identity;
		}
	}
}
