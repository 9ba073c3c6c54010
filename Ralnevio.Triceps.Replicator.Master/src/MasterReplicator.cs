/*
 * Runs the master side of replication rounds on a timed loop. For each subscriber database, the
 * master asks that database's slave service for its changes and passes them to the company's
 * distributor, then carries the distributor's changes back to the subscriber. Requests go over new
 * TCP connections to a slave's port 13000. When a slave answers with a ping or pong, the real
 * reply arrives later as an inbound connection on the master's own listener at port 15000, which
 * Run opens once and ReadReply polls. Each round records per-site session info and per-host byte
 * totals, then retunes the delay before the next round from the item counts moved to subscribers.
 */
namespace Ralnevio.Triceps.Replicator.Master
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using System.Collections;
    using Ralnevio.Jacar;
    using Ralnevio.Jacar.Data;
    using Ralnevio.Triceps.Core;
    using Ralnevio.Triceps.Core.Entities;
    using Ralnevio.Triceps.Replicator;
    using Ralnevio.Triceps.Replicator.Core;
    using Ralnevio.Triceps.Replicator.Core.Statistics;
    using TracerEventKind = Ralnevio.Interfaces.TracerInterfaces.TracerEventKind;

    /// <summary>
    /// Run must be the entry point, because ReadReply depends on the listener that Run stores in
    /// _server before any round starts; Stop sets the event Run waits on, and Pause and Resume
    /// toggle a flag Run reads each cycle.
    /// </summary>
    public class MasterReplicator
    {
        private const bool _usePingPong = false;
        
        /// <summary>
        /// Each company carries its distributor and the slave services whose connections are its
        /// subscribers; the array is walked in order every round.
        /// </summary>
        private CompanyReplicationInfo[] _companies;
        //_localTraffic is the accumulation of how much the inserts, updates, deletes on a site for the last round of replication, which is used to adjust the next round waiting time.
        private int _localTraffic = 0;
        /// <summary>
        /// Passed into every request message built here, alongside the session id and company name.
        /// </summary>
        private string _masterHost;
        /// <summary>
        /// Read by Run each cycle; while true, the loop still waits but runs no round.
        /// </summary>
        private bool _paused;
        /// <summary>
        /// Name of the configuration section that holds SkipPath.
        /// </summary>
        private string _config;
        /// <summary>
        /// Mixed interleaves download and upload for each subscriber connection; Separated runs all
        /// of a company's downloads before its uploads. Nothing shown here changes it from Mixed.
        /// </summary>
        private RoundRobinType _roundRobin = RoundRobinType.Mixed;
        /// <summary>
        /// Holds the ReplicationSessionInfo of recent rounds; ReplicateOnce trims it back to ten
        /// entries at the end of each round.
        /// </summary>
        private ArrayList _sessionLog = new ArrayList(10);
        /// <summary>
        /// Stays unsignaled until Stop; Run's timed wait on it also serves as the pause between
        /// rounds.
        /// </summary>
        private ManualResetEvent _stopEvent = new ManualResetEvent(false);
        /// <summary>
        /// Delay in milliseconds before the next round. It starts at 10 ms, drops to 0 after a
        /// round with errors, and is otherwise retuned and clamped by AdjustWaitTime.
        /// </summary>
        private int _waitTime = 10;
        /// <summary>
        /// Listener for late replies, created in Run and shared by every ReadReply call.
        /// </summary>
        private TcpListener _server;
        private int _minWaitTime = 10;
        private int _maxWaitTime = 300000; //m_waitTime will be at most 5 minutes.
        /// <summary>
        /// Bytes per slave host, stored as boxed ints keyed by host name; AddTotals builds it and
        /// DumpTotal prints and resets it.
        /// </summary>
        private Hashtable _totals = new Hashtable();
        /// <summary>
        /// Base wait in milliseconds for a slave to connect back in ReadReply; GetTimeOut
        /// multiplies it by five for lazy hosts.
        /// </summary>
        private int _timeOut = 180000;

        public MasterReplicator(String config, CompanyReplicationInfo[] companies, String masterHost, int maxWaitTime)
        {
            // Replaces the five-minute default, so both the AdjustWaitTime step and its upper
            // clamp follow the caller's value.
            _maxWaitTime = maxWaitTime;
            _config = config;
            _companies = companies;
            _masterHost = masterHost;
        }

        private enum RoundRobinType
        {
            Separated,
            Mixed
        }

        /// <summary>
        /// Port every slave service listens on; each outbound request connects here.
        /// </summary>
        private static int SlavePort
        {
            get { return 13000; }
        }

        /// <summary>
        /// Port of the master's own listener, where slaves connect to deliver replies they did not
        /// send on the request connection.
        /// </summary>
        private static int MasterPort
        {
            get { return 15000; }
        }

        private TcpListener StartServer(String mask)
        {
            IPHostEntry hostEntry = Dns.GetHostByName(Environment.MachineName);
            TcpListener listener = null;

            if (mask == null)
            {
                listener = new TcpListener(IPAddress.Any, MasterPort);
                listener.Start();
                return listener;
            }

            foreach (IPAddress address in hostEntry.AddressList)
            {
                try
                {
                    IPEndPoint p = new IPEndPoint(address, MasterPort);
                    // The whole "address:port" text is compared, so the mask acts as a prefix of
                    // the address.
                    if (p.ToString() != null && mask != null && !p.ToString().StartsWith(mask))
                        continue;

                    listener = new TcpListener(p);
                    listener.Start();

                    break;
                }
                catch
                {
                    listener = null;
                }
            }

            return listener;
        }

        /// <summary>
        /// Tries the all-interfaces bind first, then walks the machine's addresses and keeps the
        /// first one that binds.
        /// </summary>
        private TcpListener StartServer()
        {
            TcpListener listener = StartServer(null);
            if (listener != null)
                return listener;

            IPHostEntry hostEntry = Dns.GetHostByName(Environment.MachineName);

            foreach (IPAddress address in hostEntry.AddressList)
            {
                try
                {
                    IPEndPoint p = new IPEndPoint(address, MasterPort);
                    listener = new TcpListener(p);
                    listener.Start();
                    break;
                }
                catch
                {
                    listener = null;
                }
            }

            return listener;
        }


        /// <summary>
        /// Blocks the calling thread until Stop: it waits _waitTime, runs a round unless paused,
        /// and repeats. Any exception escaping a round ends the loop and is logged without site
        /// info, and the listener is stopped in every case.
        /// </summary>
        public void Run()
        {
            try
            {
                Application.Tracer.Trace(this, TracerEventKind.Debug, String.Format("Master Replication thread started."));
                Application.Tracer.Trace(this, TracerEventKind.Debug, String.Format("Waiting {0} seconds.", _waitTime / 1000));

                // The reply port listens for the whole run: a slave may answer before the master
                // has read its pong, and a reply that comes early then waits in the backlog.
                _server = StartServer();

                for (;;)
                {
                    //_stopEvent.WaitOne(_waitTime, true) is true if the _stopEvent is set, which will indicate the replication is stopped.
                    //if the _waitTime is reached, then skip the if block and Reolicate once again.
                    if (_stopEvent.WaitOne(_waitTime, true))
                        break;

                    // A Stop issued during a round takes effect only after ReplicateOnce returns,
                    // at the next wait.
                    if (!_paused)
                        ReplicateOnce();
                }
            }
            catch (Exception ex)
            {
                DumpException(ex, null);
            }
            finally
            {
                if (_server != null) _server.Stop();
                Application.Tracer.Trace(this, TracerEventKind.Debug, String.Format("Replication thread stopped."));
                Application.Tracer.Trace(this, TracerEventKind.Debug, "-----------------------------------------------");
            }
        }

        /// <summary>
        /// Adds one site's byte count to its host's running total. Nothing is added during hour 0
        /// of local time, the same hour in which DumpTotal clears the table, so the totals cover a
        /// day starting from hour 1.
        /// </summary>
        private void AddTotals(String hostName, int total)
        {
            //Count the total bytes that replicated during 24 hours
            if (DateTime.Now.Hour == 0)
                return;

            if (!_totals.ContainsKey(hostName))
            {
                _totals.Add(hostName, total);
            }
            else
            {
                // Hashtable values are boxed ints, so the value is unboxed, summed and boxed
                // again.
                _totals[hostName] = (int)_totals[hostName] + total;
            }
        }

        /// <summary>
        /// Logs every host total at the end of a round, then empties the table if the round ends in
        /// hour 0, so the new day's rounds start from zero.
        /// </summary>
        private void DumpTotal()
        {
            Application.Tracer.Trace(this, TracerEventKind.Process, "--------------------");

            foreach (DictionaryEntry de in _totals)
            {
                Application.Tracer.Trace(this, TracerEventKind.Process,
                    String.Format("{0}\t: {1} b", de.Key, de.Value));
            }

            if (DateTime.Now.Hour == 0)
                _totals.Clear();
        }

        /// <summary>
        /// Runs one pass over all companies unless the skip file exists. Each subscriber connection
        /// gets a download (subscriber to distributor) and an upload (distributor to subscriber),
        /// each with its own SiteReplicationSessionInfo in this round's entry. A failing site is
        /// logged and the pass moves on. numSites counts successful uploads only and feeds
        /// AdjustWaitTime; any counted error instead sets the next wait to zero.
        /// </summary>
        private void ReplicateOnce()
        {
            // Read from configuration every round, so the skip file can be added or removed while
            // the loop runs; a skipped round leaves _waitTime and the session log untouched.
            String skipPath = (String)Application.Configuration[_config]["SkipPath"].Value;

            //if SkipPath is found, then no replication will happen
            if (File.Exists(skipPath))
            {
                Application.Tracer.Trace(this, TracerEventKind.Process, "--------------------");
                Application.Tracer.Trace(this, TracerEventKind.Process, "Replication skipped due to skip file");
                Application.Tracer.Trace(this, TracerEventKind.Process, "--------------------");
                return;
            }

            Application.Tracer.Trace(this, TracerEventKind.Process, "--------------------");
            Application.Tracer.Trace(this, TracerEventKind.Process, "Replication started.");
            Application.Tracer.Trace(this, TracerEventKind.Process, "--------------------");

            var replicationInfo = new ReplicationSessionInfo(8);
            _sessionLog.Add(replicationInfo);

            SiteReplicationSessionInfo siteSessionInfo;

            int numSites = 0;
            bool hasExceptions = false;

            foreach (CompanyReplicationInfo company in _companies)
            {
                Application.Tracer.Trace(this, TracerEventKind.Process, "--------------------");
                Application.Tracer.Trace(this, TracerEventKind.Process, "Process company " + company.Name);
                Application.Tracer.Trace(this, TracerEventKind.Process, "--------------------");

                foreach (SlaveServiceInfo service in company.Services)
                {
                    // Each connection of a slave service is one subscriber database, while the
                    // distributor is shared by all of the company's services.
                    foreach (IDatabaseConnectionInfo subscriberConnection in service.Connections)
                    {
                        // Download session marked as subscriber-sourced, with both sites named in
                        // "db@host" form.
                        siteSessionInfo = new SiteReplicationSessionInfo(FormatSiteName(subscriberConnection),FormatSiteName(company.Distributor.Distributor),PackageSourceType.Subscriber);
                        replicationInfo.SiteSessions.Add(siteSessionInfo);

                        try
                        {
                            DownloadData(service, subscriberConnection, siteSessionInfo, company);
                            AddTotals(service.Host, siteSessionInfo.TotalSize);
                        }
                        catch (Exception ex)
                        {
                            // A socket failure on a lazy host is logged but does not force an
                            // immediate next round; every other download error and every upload
                            // error does.
                            if (ex is SocketException && service.LasyHost)
                                Application.Tracer.Trace(this, TracerEventKind.Process, String.Format("Lasy host network exception. Restart skiped."));
                            else
                                hasExceptions = true;

                            DumpException(ex, siteSessionInfo);
                        }

                        // In Mixed mode this subscriber is uploaded to right after its download,
                        // before the next connection is handled.
                        if (_roundRobin == RoundRobinType.Mixed)
                        {
                            siteSessionInfo = new SiteReplicationSessionInfo(FormatSiteName(subscriberConnection), FormatSiteName(company.Distributor.Distributor), PackageSourceType.Distributor);
                            replicationInfo.SiteSessions.Add(siteSessionInfo);

                            try
                            {
                                UploadData(service, subscriberConnection, siteSessionInfo, company);
                                AddTotals(service.Host, siteSessionInfo.TotalSize);
                                
                                numSites++;
                            }
                            catch (Exception ex)
                            {
                                hasExceptions = true;
                                DumpException(ex, siteSessionInfo);
                            }
                        }
                    }
                }

                // In Separated mode, uploads start only after every download for this company has
                // run.
                if (_roundRobin == RoundRobinType.Separated)
                {
                    foreach (SlaveServiceInfo service in company.Services)
                    {
                        foreach (IDatabaseConnectionInfo subscriberConnection in service.Connections)
                        {
                            siteSessionInfo = new SiteReplicationSessionInfo(
                                FormatSiteName(subscriberConnection),
                                FormatSiteName(company.Distributor.Distributor),
                                PackageSourceType.Distributor);
                            
                            replicationInfo.SiteSessions.Add(siteSessionInfo);

                            try
                            {
                                UploadData(service, subscriberConnection, siteSessionInfo, company);
                                AddTotals(service.Host, siteSessionInfo.TotalSize);
                                numSites++;
                            }
                            catch (Exception ex)
                            {
                                hasExceptions = true;
                                DumpException(ex, siteSessionInfo);
                            }
                        }
                    }
                }
            }

            DumpTotal();
            System.GC.Collect();

            // A zero wait makes Run start the next round at once. _localTraffic is not reset on
            // this path, so its counts carry into the next round's adjustment.
            if (hasExceptions == false)
                AdjustWaitTime(numSites);
            else
                _waitTime = 0;

            Application.Tracer.Trace(this, TracerEventKind.Process, "--------------------");
            Application.Tracer.Trace(this, TracerEventKind.Process, String.Format("Replication finished. Waiting {0} seconds.", _waitTime / 1000));
            Application.Tracer.Trace(this, TracerEventKind.Process, "--------------------");

            // Runs after the add above, so once a round finishes the log holds at most ten rounds.
            if(_sessionLog.Count > 10) _sessionLog.RemoveAt(0);
        }

        /// <summary>
        /// Produces "db@host"; for example, database Sales on host srv1 yields "Sales@srv1".
        /// </summary>
        private String FormatSiteName(IDatabaseConnectionInfo cInfo)
        {
            return String.Format("{0}@{1}", cInfo.DatabaseName, cInfo.HostName);
        }

        /// <summary>
        /// Opens a new connection to the slave's SlavePort for one request and one reply, then
        /// closes it. The bytes sent plus the reply's PackageSize are added to the site's
        /// TotalSize.
        /// </summary>
        private Message SendReceive(SlaveServiceInfo service, Message message, SiteReplicationSessionInfo siteSessionInfo)
        {
            using (TcpClient tcpClient = new TcpClient(service.Host, SlavePort))
            {
                tcpClient.NoDelay = true;
                siteSessionInfo.TotalSize += DataTransfer.Send(tcpClient, message);
                Message reply = DataTransfer.Receive(tcpClient);
                siteSessionInfo.TotalSize += reply.PackageSize;
                return reply;
            }
        }

        /// <summary>
        /// Same exchange on a connection the caller owns and must close. With CheckPingPong set,
        /// the reply is read through DataTransfer.CheckPingPong, and callers treat a Ping or Pong
        /// result as a sign that the real answer will arrive on the listener.
        /// </summary>
        private Message SendReceive(TcpClient client, Message message, SiteReplicationSessionInfo siteSessionInfo, bool CheckPingPong)
        {
            siteSessionInfo.TotalSize += DataTransfer.Send(client, message);
            Message reply = null;
            if (CheckPingPong)
                reply = DataTransfer.CheckPingPong(client);
            else
                reply = DataTransfer.Receive(client);
            siteSessionInfo.TotalSize += reply.PackageSize;
            return reply;
        }

        /// <summary>
        /// With _timeOut at 180000, a normal host gets 180000 ms and a lazy host 900000 ms.
        /// </summary>
        private int GetTimeOut(SlaveServiceInfo slaveInfo)
        {
            //SlaveServices tagged with LasyHost = True will have to wait 5 times longer than normal services
            int nTimeOut = _timeOut;
            if (slaveInfo.LasyHost)
                nTimeOut = nTimeOut * 5;
            return nTimeOut;
        }

        /// <summary>
        /// This is the read timeout for one connection that has already been accepted, unlike
        /// GetTimeOut, which bounds the whole wait for a slave to connect back.
        /// </summary>
        private int GetReplyTimeOut(SlaveServiceInfo slaveInfo)
        {
            //Network timeout has to be longer for longer time package transfer of busy site. normally is 120000
            // if site host is defined as LasyHost, then reply timeout uses 180000
            int nTimeOut = 120000;
            if (slaveInfo.LasyHost)
                nTimeOut = 180000;
            return nTimeOut;
        }

        /// <summary>
        /// Waits for a slave to connect back to the master listener and returns the first non-null
        /// message read. It polls every 100 ms and charges 100 ms of the GetTimeOut budget per
        /// empty poll, so a normal host gets 1800 polls. Time spent reading an accepted connection
        /// is not charged. Any pending connection is taken whatever its sender, and callers check
        /// the session afterwards. TimeoutException is thrown when the budget runs out.
        /// </summary>
        private Message ReadReply(SlaveServiceInfo slaveInfo)
        {
            Message reply = null;

            TcpListener server = _server;
            //Wait for client timeout
            int nTimeOut = GetTimeOut(slaveInfo);
            while (true)
            {
                //check for new connections
                if (!server.Pending())
                {
                    //sleep for some time
                    nTimeOut = nTimeOut - 100;
                    Thread.Sleep(100);
                }
                else
                {
                    // Each accepted connection carries one message and is disposed right after it
                    // is read; a null read keeps the loop polling.
                    using (TcpClient client = server.AcceptTcpClient())
                        reply = DataTransfer.Receive(client, GetReplyTimeOut(slaveInfo));
                }
                if (reply != null) break;
                if (nTimeOut <= 0) break;
            }

            if (reply == null) throw new TimeoutException();

            return reply;
        }

        /// <summary>
        /// Moves changes from a subscriber to the distributor and back in four steps. It asks the
        /// subscriber's slave for a package, uploads that package to the distributor, sends the
        /// distributor's resulting package to the subscriber, and forwards the subscriber's success
        /// message to the distributor. A reply of an unexpected type ends the chain and is recorded
        /// on the site session. Late replies are read with the subscriber service's timeouts, even
        /// when the distributor sends them.
        /// </summary>
        private void DownloadData(SlaveServiceInfo service, IDatabaseConnectionInfo subscriberConnection, SiteReplicationSessionInfo siteSessionInfo, CompanyReplicationInfo company)
        {
            // The site session's id tags every message of this exchange, and replies read from the
            // listener are checked against it.
            Guid session = siteSessionInfo.Uuid;

            String subscriberName = String.IsNullOrEmpty(subscriberConnection.ServerName)
                                        ? subscriberConnection.DatabaseName + "@" + subscriberConnection.HostName
                                        : subscriberConnection.ServerName;

            String distributorName = company.Distributor.Distributor.DatabaseName + "@" + company.Distributor.Distributor.HostName;

            Application.Tracer.Trace(this, TracerEventKind.Process, String.Format("Downloading from {0} ... ", subscriberName));

            DownloadDataRequest request = new DownloadDataRequest(PackageSourceType.Subscriber, subscriberConnection, subscriberName, session, _masterHost, company.Name);
            Message responce = SendReceive(service, request, siteSessionInfo);

            // A pong means the slave will deliver the package later through the master listener.
            if (responce is PongMessage)
            {
                //First read message is just a PING message
                responce = ReadReply(service);

                // A reply with an empty session is accepted as well as one carrying this session;
                // any other session aborts the site with an exception that ReplicateOnce catches.
                if (responce.Session != session && responce.Session != Guid.Empty)
                    throw new Exception(String.Format("Wrong package received [{0}]", responce.Sender));
            }

            if (responce is DownloadDataResponce)
            {
                Package downloadedPackage = ((DownloadDataResponce)responce).Package;

                Application.Tracer.Trace(this, TracerEventKind.Debug,
                                          String.Format("DBLock [{0} seconds] {1}",
                                          (downloadedPackage.EndDateTime - downloadedPackage.BeginDateTime).Seconds,
                                          subscriberName));

                // The lock time of the package the subscriber produced is stored as
                // DistributorLockTime.
                siteSessionInfo.DistributorLockTime = (downloadedPackage.EndDateTime - downloadedPackage.BeginDateTime);

                siteSessionInfo.PackageSize = responce.PackageSize;

                Application.Tracer.Trace(this, TracerEventKind.Debug, String.Format(" * {0,-30}: Package received  ", downloadedPackage.Uuid));

                Application.Tracer.Trace(this, TracerEventKind.Debug, String.Format(" * {0,-30}: Sending package to [{1}] ", downloadedPackage.Uuid, distributorName));

                UploadDataRequest uploadPackageRequest = new UploadDataRequest(downloadedPackage, company.Distributor.Distributor, subscriberName, session, _masterHost, company.Name);
                // The upload goes straight to the distributor's host on SlavePort, over a
                // connection this method closes itself.
                TcpClient tcpClient = new TcpClient(company.Distributor.Host, SlavePort);
                tcpClient.NoDelay = true;
                TcpClient client = tcpClient;

                responce = SendReceive(client, uploadPackageRequest, siteSessionInfo, true);
                if (responce.Type == MessageType.Pong || responce.Type == MessageType.Ping)//Pong = 4, Ping = 3
                {
                    // The request connection's stream is closed before waiting, because the answer
                    // comes through the listener instead.
                    client.GetStream().Close(); 
                    responce = ReadReply(service);
                    if (responce.Session != session && responce.Session != Guid.Empty)
                        throw new Exception(String.Format("Wrong package received [{0}]", responce.Sender));
                }
                client.Close();

                if (responce is UploadDataResponce)
                {
                    Package distributorPackage = ((UploadDataResponce)responce).Package;

                    // The distributor's package travels back to the subscriber wrapped as a
                    // DownloadDataResponce.
                    responce = SendReceive(service,
                                           new DownloadDataResponce(distributorPackage,
                                                                    PackageSourceType.Subscriber, subscriberConnection,
                                                                    subscriberName, session, _masterHost, company.Name),
                                           siteSessionInfo
                                      );
                    if (responce is PongMessage)
                    {
                        //First read message is just a PING message
                        responce = ReadReply(service);
                        if (responce.Session != session && responce.Session != Guid.Empty)
                            throw new Exception(String.Format("Wrong package received [{0}]", responce.Sender));
                    }

                    // This is an exact type match, so a subclass of DownloadDataSuccessResponce
                    // would fall to the failure branch.
                    if (responce.GetType() == typeof(DownloadDataSuccessResponce))
                    {
                        downloadedPackage = ((DownloadDataSuccessResponce)responce).Package;

                        DownloadDataSuccessResponce succeeededResponce = new DownloadDataSuccessResponce(downloadedPackage,
                                                                                                  PackageSourceType.
                                                                                                      Subscriber,
                                                                                                  company.Distributor.
                                                                                                      Distributor,
                                                                                                  subscriberName, session, _masterHost, company.Name);

                        // The success message is forwarded to the distributor, and only a Pong
                        // from it counts as a completed download.
                        Message slaveResponce = SendReceive(company.Distributor, succeeededResponce, siteSessionInfo);

                        if (slaveResponce.Type == MessageType.Pong)
                        {
                            // With download set and accumulate cleared, the moved counts are
                            // logged but not added to _localTraffic.
                            DumpPackage(siteSessionInfo, distributorPackage, true, false);
                    
                            siteSessionInfo.SubscriberLockTime = (distributorPackage.EndDateTime - distributorPackage.BeginDateTime);

                            Application.Tracer.Trace(this, TracerEventKind.Debug,
                                                     String.Format("DBLock [{0} seconds] {1}",
                                                     (distributorPackage.EndDateTime - distributorPackage.BeginDateTime).
                                                         Seconds,
                                                     distributorName));

                            Application.Tracer.Trace(this, TracerEventKind.Process, String.Format("Downloading from {0} succeded.",
                                                     subscriberName));
                        }
                        else
                        {
                            Application.Tracer.Trace(this, TracerEventKind.Process, "Upload will be restricted");
                            // The reply is cast to ExceptionResponce; a reply of any other type
                            // throws InvalidCastException, which ReplicateOnce records for this
                            // site.
                            DumpException(siteSessionInfo, (ExceptionResponce)slaveResponce);
                        }
                    }
                    else
                    {
                        Application.Tracer.Trace(this, TracerEventKind.Process, "Upload will be restricted");
                        DumpException(siteSessionInfo, (ExceptionResponce)responce);
                    }
                }
                else
                {
                    Application.Tracer.Trace(this, TracerEventKind.Process, "Upload will be restricted");
                    DumpException(siteSessionInfo, (ExceptionResponce)responce);
                }
            }
            else
                DumpException(siteSessionInfo, (ExceptionResponce)responce);
        }

        /// <summary>
        /// Mirrors DownloadData in the other direction. It fetches a package from the distributor,
        /// uploads it to the subscriber's slave, and returns the subscriber's resulting package to
        /// the distributor, whose Pong completes the exchange. Only this path accumulates traffic,
        /// so it alone drives AdjustWaitTime.
        /// </summary>
        private void UploadData(SlaveServiceInfo service, IDatabaseConnectionInfo subscriberConnection, SiteReplicationSessionInfo siteSessionInfo, CompanyReplicationInfo company)
        {
            Guid session = siteSessionInfo.Uuid;

            String subscriberName = string.IsNullOrEmpty(subscriberConnection.ServerName)
                                        ? subscriberConnection.DatabaseName + "@" + subscriberConnection.HostName
                                        : subscriberConnection.ServerName;

            String distributorName = company.Distributor.Distributor.DatabaseName + "@" + company.Distributor.Distributor.HostName;

            Application.Tracer.Trace(this, TracerEventKind.Process,
                                     String.Format("Uploading to {0} ...", subscriberName));

            Application.Tracer.Trace(this, TracerEventKind.Debug, String.Format(" * {0,-30}: Requesting package from [{1}] ", session, distributorName));

            // Asks the company distributor's slave for a package, tagged with the subscriber's
            // name and this session.
            DownloadDataRequest downloadDataRequest = new DownloadDataRequest(PackageSourceType.Distributor, company.Distributor.Distributor, subscriberName, session, _masterHost, company.Name);
            Message responce = SendReceive(company.Distributor, downloadDataRequest, siteSessionInfo);

            if (responce is PongMessage)
            {
                //First read message is just a PING message
                responce = ReadReply(service);

                if (responce.Session != session && responce.Session != Guid.Empty)
                    throw new Exception(String.Format("Wrong package received [{0}]", responce.Sender));
            }

            if (responce is DownloadDataResponce)
            {
                Package downloadedPackage = ((DownloadDataResponce)responce).Package;

                Application.Tracer.Trace(this, TracerEventKind.Debug,
                                         String.Format("DBLock [{0} seconds] {1}",
                                         (downloadedPackage.EndDateTime - downloadedPackage.BeginDateTime).
                                             Seconds,
                                         distributorName));

                siteSessionInfo.SubscriberLockTime = (downloadedPackage.EndDateTime - downloadedPackage.BeginDateTime);

                siteSessionInfo.PackageSize = responce.PackageSize;

                Application.Tracer.Trace(this, TracerEventKind.Debug, String.Format(" * {0,-30}: Package received  ", downloadedPackage.Uuid));

                Application.Tracer.Trace(this, TracerEventKind.Debug, String.Format(" * {0,-30}: Sending package to [{1}] ", downloadedPackage.Uuid, subscriberName));

                UploadDataRequest uploadPackageRequest = new UploadDataRequest(downloadedPackage, subscriberConnection, subscriberName, session, _masterHost, company.Name);
                TcpClient tcpClient = new TcpClient(service.Host, SlavePort);
                //Don't use Nagle's algorithm to send data
                tcpClient.NoDelay = true;
                TcpClient client = tcpClient;

                // The connection is disposed before the reply type is checked; a ping or pong here
                // means the answer will arrive on the listener.
                using (client)
                    responce = SendReceive(client, uploadPackageRequest, siteSessionInfo, true);

                if (responce.Type == MessageType.Pong || responce.Type == MessageType.Ping)//Pong = 4, Ping = 3
                {
                    responce = ReadReply(service);
                    if (responce.Session != session && responce.Session != Guid.Empty)
                        throw new Exception(String.Format("Wrong package received [{0}]", responce.Sender));
                }

                if (responce is UploadDataResponce)
                {
                    Package subscriberPackage = ((UploadDataResponce)responce).Package;

                    // The subscriber's package is returned to the distributor as an
                    // UploadDataResponce marked as subscriber-sourced.
                    responce = SendReceive(company.Distributor,
                                           new UploadDataResponce(subscriberPackage,
                                                                  PackageSourceType.Subscriber,
                                                                  company.Distributor.Distributor,
                                                                  subscriberName, session, _masterHost, company.Name),
                                           siteSessionInfo
                                      );

                    if (responce.Type == MessageType.Pong)
                    {
                        // With accumulate set, each entity count other than SiteReplicationInfo is
                        // added to _localTraffic.
                        DumpPackage(siteSessionInfo, subscriberPackage, false, true);

                        // The subscriber package's lock time is stored as DistributorLockTime, the
                        // same naming DownloadData uses.
                        siteSessionInfo.DistributorLockTime = (subscriberPackage.EndDateTime - subscriberPackage.BeginDateTime);

                        Application.Tracer.Trace(this, TracerEventKind.Debug,
                                                String.Format("DBLock [{0} seconds] {1}",
                                                (subscriberPackage.EndDateTime - subscriberPackage.BeginDateTime).
                                                    Seconds,
                                                subscriberName));

                        Application.Tracer.Trace(this, TracerEventKind.Process, String.Format("Uploading to {0} succeded.",
                                                 subscriberName));
                    }
                    else
                        DumpException(siteSessionInfo, (ExceptionResponce)responce);
                }
                else
                    DumpException(siteSessionInfo, (ExceptionResponce)responce);
            }
            else
                DumpException(siteSessionInfo, (ExceptionResponce)responce);
        }

        private void AccumulateTraffic(int traffic)
        {
            _localTraffic += traffic;
        }

        /// <summary>
        /// Tunes the next delay from the items moved to subscribers this round. With numSites 3:
        /// traffic under 12 (3*3+3) lengthens the wait by a tenth of the range, 12 to 30 keeps it,
        /// 31 to 89 shortens it by a tenth, and 90 or more drops it to the minimum. With a minimum
        /// of 10 and a maximum of 300000 the step is 29999 ms, so ten quiet rounds take the wait
        /// from 10 to 300000.
        /// </summary>
        private void AdjustWaitTime(int numSites)
        {
            if (_localTraffic < numSites * numSites + numSites)
                _waitTime = _waitTime + (_maxWaitTime - _minWaitTime) / 10;
            else if (_localTraffic > numSites * 10)
            {
                if (_localTraffic < numSites * 30)
                    _waitTime = _waitTime - (_maxWaitTime - _minWaitTime) / 10;
                else
                    _waitTime = _minWaitTime;
            }

            // Clamps the wait to the configured range, then clears the traffic count for the next
            // round.
            _waitTime = (int) (Math.Min(_maxWaitTime, Math.Max(_minWaitTime, _waitTime)));
            _localTraffic = 0;
        }

        /// <summary>
        /// Run exits at its next wait, after any round in progress has finished.
        /// </summary>
        public void Stop()
        {
            _stopEvent.Set();
        }

        /// <summary>
        /// Run keeps waiting between cycles but skips rounds until Resume clears the flag.
        /// </summary>
        public void Pause()
        {
            _paused = true;
        }

        public void Resume()
        {
            _paused = false;
        }

        /// <summary>
        /// Writes each non-empty entity collection's count to the site session and the tracer. When
        /// accumulate is set, it also adds the counts to _localTraffic, excluding
        /// SiteReplicationInfo entries; this happens before the zero check, where adding zero
        /// changes nothing.
        /// </summary>
        private void DumpPackage(SiteReplicationSessionInfo siteSessionInfo, Package package, bool download, bool accumulate)
        {
            foreach (PackageEntityCollection c in package.Entities)
            {
                if(accumulate && c.EntityInfo.EntityDescriptor.Type != (typeof(SiteReplicationInfo)))
                    AccumulateTraffic(c.Count);

                if (c.Count != 0)
                {
                    siteSessionInfo.Add(String.Format(" * {0,-30}: Moved {1} item(s)", c.EntityInfo.EntityDescriptor.Type.Name, c.Count));

                    Application.Tracer.Trace(this, TracerEventKind.Process, String.Format(" * {0,-30}: Moved {1} item(s)", c.EntityInfo.EntityDescriptor.Type.Name, c.Count));
                }
            }
        }

        /// <summary>
        /// Records a slave-reported failure on the site session and traces the slave's exception
        /// type, message and stack text.
        /// </summary>
        private void DumpException(SiteReplicationSessionInfo siteSessionInfo, ExceptionResponce ex)
        {
            siteSessionInfo.SetException(ex);

            Application.Tracer.Trace(this, TracerEventKind.Process, String.Format("Exception Responce received"));
            Application.Tracer.Trace(this, TracerEventKind.Process, String.Format("ExceptionType: [{0}] {1}",
                                     ex.ExceptionType, ex.ExceptionMessage));
            Application.Tracer.Trace(this, TracerEventKind.Error, "--------------------- EXCEPTION INFORMATION ---------------------\r\n");
            Application.Tracer.Trace(this, TracerEventKind.Error,
                                     String.Format("\r\nType: {0}\r\nMessage: {1}\r\nStack trace:\r\n{2}\r\n",
                                     ex.ExceptionType, ex.ExceptionMessage, ex.ExceptionStack));
        }


        /// <summary>
        /// Logs the innermost exception first by recursing through InnerException and calls
        /// SetException at each level, so the outermost exception is set last. siteSessionInfo is
        /// null when called from Run.
        /// </summary>
        private void DumpException(Exception ex, SiteReplicationSessionInfo siteSessionInfo)
        {
            if (ex.InnerException != null)
                DumpException(ex.InnerException, siteSessionInfo);

            if (siteSessionInfo != null)
                siteSessionInfo.SetException(ex);

            Application.Tracer.Trace(this, TracerEventKind.Process, String.Format("ExceptionType: [{0}] {1}", ex.GetType(), ex.Message));
            Application.Tracer.Trace(this, TracerEventKind.Error, "--------------------- EXCEPTION INFORMATION ---------------------\r\n");
            Application.Tracer.Trace(this, TracerEventKind.Error,
                                     String.Format("\r\nType: {0}\r\nMessage: {1}\r\nStack trace:\r\n{2}\r\n",
                                     ex.GetType(), ex.Message, ex.StackTrace));
        }
    }
}
