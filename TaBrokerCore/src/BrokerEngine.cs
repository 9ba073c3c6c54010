/*
 * Holds one broker over the Asterisk Manager Interface (AMI) and one SQL Server connection. The
 * constructor starts a background database connect, so the object can be used before the database
 * is reachable. StartEngine creates the broker and a watchdog timer that reconnects it. StopEngine
 * tears both down. Dial requests and login checks go through the broker and the auth data.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Elvezo.Encryption;
using Ralnevio.Triceps.Core.TricepsAsterisk.Models;
using TaBrokerCore.Asterisk;
using TaCommon.Operations;

namespace TaBrokerCore
{
	public class BrokerEngine : IBrokerEngine
	{
		private readonly AuthData _authData;
		private readonly ISignalPlanFactory _signalPlanFactory;
		private readonly ILog _log;
		private AstAmiBroker _broker;
		private readonly object _dialLock = new object();
		private Timer _checkTime;

		public static readonly StringEncryption Encryption = new StringEncryption(StringEncryption.StringEncryptionMethod.EncryptAllChar);
		public SqlConnection Sql;
		private readonly string _asteriskChannelProtocol;
		private string _connectionString;

		public bool IsConnectedToDb
		{
			get
			{
				// Any state other than Broken or Closed counts as connected, so Connecting or
				// Executing also ends the retry loop.
				return Sql != null && Sql.State != System.Data.ConnectionState.Broken && Sql.State != System.Data.ConnectionState.Closed;
			}
		}

		public BrokerEngine(AuthData authData, ISignalPlanFactory signalPlanFactory, ILog log, string connectionString,
			string asteriskChannelProtocol)
		{
			_authData = authData ?? throw new ArgumentNullException(nameof(authData));
			_signalPlanFactory = signalPlanFactory ?? throw new ArgumentNullException(nameof(signalPlanFactory));
			_asteriskChannelProtocol = asteriskChannelProtocol ?? throw new ArgumentNullException(nameof(asteriskChannelProtocol));
			_log = log ?? throw new ArgumentNullException(nameof(log));
			_log.Debug("BrokerEngine конструктор: start.");
			ConnectToDb(connectionString);
			_log.Debug("BrokerEngine создан!");
		}

		public void ConnectToDb()
		{
			ConnectToDb(_connectionString);
		}

		/// <summary>
		/// Stores the string so the parameterless overload can reconnect later. It returns at once,
		/// and Sql is assigned on the background task.
		/// </summary>
		private void ConnectToDb(string connectionString)
		{
			_connectionString = connectionString;
			Task.Run(() =>
			{
				// Retries every minute until an Open succeeds. Each attempt replaces Sql with a
				// new connection object.
				while (!IsConnectedToDb)
				{
					try
					{
						Sql = new SqlConnection(connectionString);
						Sql.Open();
						_log.Debug("BrokerEngine: Подключение к БД: есть!");
					}
					catch (Exception e)
					{
						_log.Error("BrokerEngine конструктор: Ошибка при коннекте к БД: " + e);
						Thread.Sleep(TimeSpan.FromMinutes(1));
						continue;
					}

					break;
				}
			});
		}

		public BrokerEngineStatus GetStatus()
		{
			// The broker is null before StartEngine and after StopEngine.
			if (_broker == null)
				return BrokerEngineStatus.NotExists;
			return _broker.IsConnected() ? BrokerEngineStatus.Running : BrokerEngineStatus.Stopped;
		}

		private void CheckAmiConnectedCallback(object state)
		{
			// Fires first after one second, then every 30 seconds, and reconnects whenever the
			// status is not Running.
			if (GetStatus() != BrokerEngineStatus.Running)
			{
				_log.Debug("CheckAmiConnectedCallback.ConnectAmi");
				_broker.ConnectAmi();
			}
			else
			{
				_log.Debug("CheckAmiConnectedCallback - OK");
			}
		}

		public void StartEngine()
		{
			_broker = new AstAmiBroker(_signalPlanFactory.SignalPlan, _authData, _signalPlanFactory.CreateObject(), _log);

			_checkTime = new Timer(CheckAmiConnectedCallback, null, 1000, 30 * 1000);
		}

		public void StopEngine()
		{
			_log.Debug("Broker Engine before Stop...");
			if (_checkTime != null)
			{
				// The timer is disposed before the broker is cleared, so the watchdog no longer
				// reconnects a broker being shut down.
				_checkTime.Dispose();
				_checkTime = null;
			}

			if (_broker == null)
				return;
			// The database is closed only when a broker exists, so stopping an engine that was
			// never started leaves Sql open.
			Sql?.Close();
			_broker.DisconnectAmi();
			_broker = null;
		}

		public ResponseData DialNumber(string sipNumber, string extenNumber, string context)
		{
			if (_broker == null)
				return new ResponseData("BrokerEngine: DialNumber: broker == null");

			// Dials go one at a time through the shared broker.
			lock (_dialLock)
			{
				return _broker.DialNumber(_asteriskChannelProtocol, sipNumber, extenNumber, context);
			}
		}

		public bool IsLoginCorrect(string officeId, string password)
		{
			try
			{
				// Office ids match case-insensitively. The password is decrypted with the
				// lowercased office id as key and compared to the stored value. Any exception,
				// such as a null officeId, yields false.
				return _authData
					.OfficeIdsAndPasswords
					.Any(oip => oip.Key.ToString().ToLower() == officeId.ToLower()
					            &&
					            Encryption.Decrypt(Convert.ToString(password), oip.Key.ToString().ToLower()) == oip.Value);
			}
			catch
			{
				return false;
			}
		}
	}
}
