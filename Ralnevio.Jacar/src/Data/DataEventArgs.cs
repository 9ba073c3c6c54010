using System;

namespace Ralnevio.Jacar.Data
{
	/// <summary>
	/// Identifies a database configuration among those a database manager loaded.
	/// </summary>
	[Serializable]
	public class ConfigurationID
	{
		private readonly string _name;

		public ConfigurationID(string name)
		{
			_name = name;
		}

		public override string ToString()
		{
			return _name;
		}
	}

	/// <summary>
	/// An exception a storage operation threw.
	/// </summary>
	public class DataStorageErrorEventArgs : EventArgs
	{
		private readonly Exception _exception;

		public DataStorageErrorEventArgs(Exception exception)
		{
			_exception = exception;
		}

		public Exception Exception
		{
			get { return _exception; }
		}
	}

	/// <summary>
	/// A connection or transaction problem; the handler answers whether to abort or retry.
	/// </summary>
	public class DataStorageEventArgs : EventArgs
	{
		public DataStorageEventResult Result { get; set; }
	}

	/// <summary>
	/// The connection a storage took for use.
	/// </summary>
	public class DataManagerEventArgs : EventArgs
	{
		private readonly System.Data.IDbConnection _connection;

		public DataManagerEventArgs(System.Data.IDbConnection connection)
		{
			_connection = connection;
		}

		public System.Data.IDbConnection Connection
		{
			get { return _connection; }
		}
	}
}
