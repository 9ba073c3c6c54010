/*
 * Runs the slave side of replication. A loop polls a TCP listener every two seconds, accepts at
 * most one connection per poll, reads one message from it, and passes that message to a
 * DataBaseReplicator step chosen by the message's type and class. Requests and download responses
 * are acknowledged on the incoming connection and then processed, and the outcome goes back over a
 * new connection to the sender on port 15000. Completion messages are answered on the same
 * connection. The listener is shared state: CheckCommand starts it lazily and drops it on failure,
 * and Run restarts it after 20 idle minutes and stops it on exit. Stop, Pause and Resume run on
 * another thread and only set the event or flag that the loop reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using Ralnevio.Triceps.Replicator.Core;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Tracer;
using Ralnevio.Interfaces.TracerInterfaces;
using System.Threading;

namespace Ralnevio.Triceps.Replicator.Slave
{
	public class SlaveReplicator
	{
		#region Constants
		private const bool _usePingPong = false;  // if false - PONG operation still can be used (it has designated codes!)
		#endregion

		#region Fields

		TcpListener _server = null;
		/// <summary>
		/// Timeout in milliseconds passed to DataTransfer.Send on every connection opened back to
		/// the master.
		/// </summary>
		int _masterTimeOut = 30000;
		/// <summary>
		/// Set by Stop; Run waits on it between polls, so once it is set the loop ends at its next
		/// wait.
		/// </summary>
		ManualResetEvent _stopEvent = new ManualResetEvent(false);
		/// <summary>
		/// Poll interval in milliseconds; the log text divides it by 1000, so 2000 prints as 2
		/// seconds.
		/// </summary>
		int _waitTime = 2000;
		/// <summary>
		/// Time of the last handled command or listener restart, compared with the current time to
		/// decide the 20-minute restart.
		/// </summary>
		DateTime _lastCommand = DateTime.MinValue;
		/// <summary>
		/// Set and cleared from the service thread; while true the loop still wakes every interval
		/// but skips CheckCommand, so Stop still takes effect.
		/// </summary>
		private bool _paused = false;
		#endregion

		#region Methods

		/// <summary>
		/// Executes slave replication thread
		/// </summary>
		public void Run()
		{
			
			try
			{
				// Starting the idle clock here means the first restart cannot happen until 20
				// minutes after the thread starts.
				_lastCommand = DateTime.Now;
				Application.Tracer.Trace(this, TracerEventKind.FineDebug, String.Format("Slave Replication thread started."));
				// The parameterless overload listens on every local interface at port 13000; a
				// null listener is tolerated because CheckCommand retries the start.
				_server = StartServer();
				if (_server != null)
					Application.Tracer.Trace(this, TracerEventKind.FineDebug, String.Format("Server started as [{0}] address.", _server.LocalEndpoint.ToString()));

				Application.Tracer.Trace(this, TracerEventKind.FineDebug, String.Format("Waiting {0} seconds.", _waitTime / 1000));

				// WaitOne returns false on timeout and true once Stop sets the event, so each pass
				// is one 2-second poll and the loop exits within one interval of Stop, plus any
				// command already running.
				while (_stopEvent.WaitOne(_waitTime, true) == false)
				{
					if (_paused == false)
					{
						if (CheckCommand() == true)
						{
							_lastCommand = DateTime.Now;
						}
						else
						{
							// the listener is restarted after 20 minutes without commands
							if ((DateTime.Now - _lastCommand).TotalMinutes > 20)
							{
								// Resetting before the restart makes the next one wait another
								// full 20 minutes; e.g. with the last command at 10:00, a poll at
								// 10:20:02 restarts, and the earliest next restart is after
								// 10:40:02.
								_lastCommand = DateTime.Now;
								if (_server != null)
								{
									try
									{
										// Errors from stopping the old listener are swallowed so
										// that the new one is still started.
										_server.Stop();
									}
									catch (Exception)
									{ }
								}
								_server = StartServer();
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// An exception that escapes the loop ends the thread; it is logged, and the
				// finally block still releases the listener.
				DumpException(e);
			}
			finally
			{
				if (_server != null)
				{
					// Releases port 13000 so a later Run can bind it again.
					_server.Stop();
				}

				Application.Tracer.Trace(this, TracerEventKind.FineDebug, String.Format("Replication thread stopped."));
				Application.Tracer.Trace(this, TracerEventKind.FineDebug, "-----------------------------------------------");
			}
		}
		/// <summary>
		/// Stops the particular instance of Slave replicator
		/// </summary>
		public void Stop()
		{
			// Only signals the event; the worker notices at its next wait, and ServiceStop joins
			// the thread to wait for Run's finally block.
			_stopEvent.Set();
		}
		/// <summary>
		/// Pauses the particular instance of Slave replicator
		/// </summary>
		public void Pause()
		{
			_paused = true;
		}
		/// <summary>
		/// Resumes the paused instance of Slave replicator
		/// </summary>
		public void Resume()
		{
			_paused = false;
		}
		#endregion

		/// <summary>
		/// Gets SlavePort
		/// </summary>
		static private int SlavePort
		{
			get
			{
				// Port this slave listens on for master commands.
				return 13000;
			}
		}

		/// <summary>
		/// Gets MasterPort
		/// </summary>
		static private int MasterPort
		{
			get
			{
				// Port on the sender's host that each result is sent to, over a new connection for
				// every command.
				return 15000;
			}
		}

		/// <summary>
		/// Start a server on the current client machine with some IP address starts
		/// with the mask specified
		/// </summary>
		/// <param name="mask"></param>
		/// <returns></returns>
		TcpListener StartServer(string mask)
		{
			// Host addresses are resolved on every call, even though only the masked path uses
			// them.
			IPHostEntry _localhost = Dns.GetHostByName(System.Environment.MachineName);

			// if we get null here - this means that all stuff above failed and nobody knows what to do
			TcpListener _localSession = null;
			// With no mask the listener binds all interfaces, and a failure to start throws to the
			// caller instead of returning null.
			if (mask == null)
			{
				_localSession = new TcpListener(IPAddress.Any, SlavePort);
				_localSession.Start();
				return _localSession;
			}

			// In this loop we are trying for "local" address to accept our commands
			foreach (IPAddress iaHost in _localhost.AddressList)
			{
				try
				{
					IPEndPoint ipepServer = new IPEndPoint(iaHost, SlavePort);
					if (!(ipepServer.ToString() == null || mask == null || ipepServer.ToString().StartsWith(mask)))
						continue;

					// The first matching address that starts successfully is used; a failed start
					// resets to null and the next address is tried, so null comes back when none
					// match or start.
					_localSession = new TcpListener(ipepServer);
					_localSession.Start();
					break;
				}
				catch
				{
					_localSession = null;
				}
			}

			return _localSession;
		}

		/// <summary>
		/// Start a server on the current client machine
		/// </summary>
		/// <returns></returns>
		TcpListener StartServer()
		{
			// A null mask selects the all-interfaces branch.
			return StartServer(null);
		}

		/// <summary>
		/// Checks for command (blocking if command is expected)
		/// </summary>
		/// <returns>True if command is valid, false if timer expired before anyone connected</returns>
		public bool CheckCommand()
		{
			try
			{
				// The listener is recreated lazily, since it is null after a failed start or after
				// the outer catch below has dropped it.
				if (_server == null)
					_server = StartServer();
				if (_server == null)
					return false;
				// Pending does not block, so a poll with nothing waiting returns false at once and
				// Run counts it as idle time.
				if (_server.Pending() == false)
				{
					return false;
				}

				// Only one connection is handled per poll; any others stay in the listener backlog
				// for later polls.
				TcpClient client = _server.AcceptTcpClient();

				Application.Tracer.Trace(this, TracerEventKind.Debug, "--------------------");
				Application.Tracer.Trace(this, TracerEventKind.Debug, "Check command.");
				Application.Tracer.Trace(this, TracerEventKind.Debug, "--------------------");

				try
				{
					NetworkStream stream = client.GetStream();
					// Each connection carries one message, and its Session is echoed in every
					// reply built below.
					Message message = DataTransfer.Receive(client);

					Guid session = message.Session;

					Application.Tracer.Trace(this, TracerEventKind.Debug, String.Format("{0} : {1}\t\t{2}", message.GetType().Name, message.Type, message.PackageSize));

					switch (message.Type)
					{
						case MessageType.Pong:
							{
								// A Pong is answered with a Pong; because the method then returns
								// true, it also resets Run's idle clock.
								DataTransfer.Pong(client);
								break;
							}

						case MessageType.Request:
							{
								if (message is DownloadDataRequest)
								{
									// Download request means we need to lookup data and post it
									DownloadDataRequest _request = (DownloadDataRequest)message;

									// The acknowledgement goes out on the incoming connection
									// before any database work, and the result travels later on a
									// separate connection.
									DataTransfer.Pong(client);

									string _sender = _request.Sender;

									// PreProcessSite must run before DownloadPackage for the same
									// connection and source type.
									DataBaseReplicator _replicator = new DataBaseReplicator();
									// need to delete old data in that area (all data)
									_replicator.PreProcessSite(_request.Connection, _request.SourceType);

									// Failures come back as an Exception object instead of being
									// thrown, and that selects the ExceptionResponce branch below.
									object _package = _replicator.DownloadPackage(_request.Connection, _request.SourceType, _request.PackageType, _request.Target);

									TcpClient masterClient;

									Application.Tracer.Trace(this, TracerEventKind.Debug, string.Format("Connecting to [{0}:{1}]", _sender, MasterPort));
									// Connects to the host named in the request's Sender at port
									// 15000; if this throws, the catch below logs it and no result
									// is sent.
									masterClient = new TcpClient(_sender, MasterPort);
									masterClient.NoDelay = true;

									// The using block closes the back-connection after its single
									// Send.
									using (masterClient)
									{
										if (_package is Exception)
										{
											DumpException((Exception)_package);
											DataTransfer.Send(masterClient, new ExceptionResponce((Exception)_package, session, message.CompanyName), _masterTimeOut);
										}
										else
											// actual transfer (we return our response)
											DataTransfer.Send(masterClient, new DownloadDataResponce((Package)_package, _request.Target, session, message.CompanyName), _masterTimeOut);
									}
								}

								if (message is UploadDataRequest)
								{
									// Upload request means we need to parametrize the data (data is already there)
									// and "upload" it to the server
									UploadDataRequest _request = (UploadDataRequest)message;

									DataTransfer.Pong(client);

									string _sender = _request.Sender;

									DataBaseReplicator _replicator = new DataBaseReplicator();
									// UploadPackage works on the package carried in the request;
									// as with download, an Exception result is returned as
									// ExceptionResponce.
									object _result = _replicator.UploadPackage(_request.Package, _request.Connection, _request.Target);


									TcpClient masterClient;
									Application.Tracer.Trace(this, TracerEventKind.Debug, string.Format("Connecting to [{0}:{1}]", _sender, MasterPort));
									masterClient = new TcpClient(_sender, MasterPort);

									masterClient.NoDelay = true;

									using (masterClient)
									{
										if (_result is Exception)
										{
											DumpException((Exception)_result);
											DataTransfer.Send(masterClient, new ExceptionResponce((Exception)_result, session, message.CompanyName), _masterTimeOut);
										}
										else
											// actual transfer (we return our response)
											DataTransfer.Send(masterClient, new UploadDataResponce((Package)_result, _request.Target, session, message.CompanyName), _masterTimeOut);
									}
								}
								break;
							}
						case MessageType.Responce:
							{
								// Here we receive the response for the data we should upload to the server
								if (message.GetType() == typeof(DownloadDataResponce))
								{
									// This step replies with DownloadDataSuccessResponce over a
									// new connection, carrying the same package and target back to
									// the sender.
									DataTransfer.Pong(client);

									DownloadDataResponce _responce = (DownloadDataResponce)message;

									string _sender = _responce.Sender;

									DataBaseReplicator _replicator = new DataBaseReplicator();
									// Here we may warn user that some data arrived
									object _package = _replicator.DownloadPackageSuccess(_responce.Package, _responce.Connection, _responce.SourceType, _responce.PackageType, _responce.Target);

									TcpClient masterClient;
									Application.Tracer.Trace(this, TracerEventKind.Debug, string.Format("Connecting to [{0}:{1}]", _sender, MasterPort));
									masterClient = new TcpClient(_sender, MasterPort);
									masterClient.NoDelay = true;

									using (masterClient)
									{
										if (_package is Exception)
										{
											DumpException((Exception)_package);
											DataTransfer.Send(masterClient, new ExceptionResponce((Exception)_package, session, message.CompanyName), _masterTimeOut);
										}
										else
											// actual transfer (we return our response)
											DataTransfer.Send(masterClient, new DownloadDataSuccessResponce(_responce.Package, _responce.Target, session, message.CompanyName), _masterTimeOut);
									}
								}

								// In the completion step the outcome is answered on the incoming
								// connection, with a Pong on success or an ExceptionResponce on
								// failure, and no back-connection is opened.
								if (message.GetType() == typeof(DownloadDataSuccessResponce))
								{
									// Here we receive the response for the data we should upload to the server
									DownloadDataResponce _responce = (DownloadDataResponce)message;

									DataBaseReplicator _replicator = new DataBaseReplicator();
									// Here we may warn user that some data arrived
									object _package = _replicator.DownloadPackageComplete(_responce.Package, _responce.Connection, _responce.SourceType, _responce.PackageType, _responce.Target);
									if (_package is Exception)
									{
										DumpException((Exception)_package);
										DataTransfer.Send(client, new ExceptionResponce((Exception)_package, session, message.CompanyName));
									}
									else
										DataTransfer.Pong(client);
								}

								// Follows the same pattern as the completion step: the outcome of
								// UploadPackageSuccess is answered on the incoming connection.
								if (message is UploadDataResponce)
								{
									UploadDataResponce _responce = (UploadDataResponce)message;

									DataBaseReplicator _replicator = new DataBaseReplicator();
									// Here we may warn user that some data arrived
									object _package = _replicator.UploadPackageSuccess(_responce.Package, _responce.Connection, _responce.SourceType, _responce.PackageType, _responce.Target);
									if (_package is Exception)
									{
										DumpException((Exception)_package);
										DataTransfer.Send(client, new ExceptionResponce((Exception)_package, session, message.CompanyName));
									}
									else
										DataTransfer.Pong(client);
								}

								break;
							}
						default:
							{
								// Unknown types are only logged, and the connection is then closed
								// without a reply.
								Application.Tracer.Trace(this, TracerEventKind.Debug, "Unknown command");
								break;
							}
					}
				}
				catch (Exception e)
				{
					// Errors while handling one message are logged here, and the listener is kept
					// for later polls.
					DumpException(e);
				}
				finally
				{
					// Closes the incoming connection whichever branch ran.
					if (client != null)
						client.Close();
					Application.Tracer.Trace(this, TracerEventKind.Debug, "--------------------");
					Application.Tracer.Trace(this, TracerEventKind.Debug, String.Format("Check command finished. Waiting {0} seconds.", _waitTime / 1000));
					Application.Tracer.Trace(this, TracerEventKind.Debug, "--------------------");
				}
			}
			catch (Exception e)
			{
				// Errors from the listener itself, such as a failed start, Pending or accept, drop
				// it so the next poll starts a fresh one.
				if (_server != null)
				{
					_server.Stop();
					_server = null;
				}

				DumpException(e);
			}
			finally
			{
				// Also runs on the early returns when nothing is pending, so a collection is
				// forced on every poll.
				GC.Collect();
			}
			// Reached after every accepted connection, so Run resets its idle clock even when
			// handling failed.
			return true;
		}

		/// <summary>
		/// Recurses into InnerException before writing, so a chain of exceptions is logged from the
		/// innermost cause outward.
		/// </summary>
		private void DumpException(Exception ex)
		{
			if (ex.InnerException != null)
				DumpException(ex.InnerException);
			Application.Tracer.Trace(this, TracerEventKind.Warning, "--------------------- EXCEPTION INFORMATION ---------------------\r\n"); Application.Tracer.Trace(this, TracerEventKind.Warning, String.Format(@"
Type: {0}
Message: {1}
Stack trace:
{2}
", ex.GetType(), ex.Message, ex.StackTrace
			));
		}

	}
}
