/*
 * Tests DataTransfer's framing over loopback TCP, with the master side sending and the slave side
 * receiving, and checks that MasterReplicator's SendReceive closes its connection. Converse runs
 * the slave callback on a thread that accepts one connection. It runs the master callback on the
 * test thread, then joins the slave thread and rethrows any slave exception, so slave-side
 * failures fail the test. Tests that need a configured company start a MasterHost from XML built
 * with its static helpers and read the private _companies array. The hand-built bad frame follows
 * the layout given in the class summary.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Triceps.Replicator.Core;
using Ralnevio.Triceps.Replicator.Core.Statistics;
using Ralnevio.Triceps.Replicator.Master;
using Xunit;
using static Replication.Tests.MasterHost;

namespace Replication.Tests
{
    /// <summary>
    /// DataTransfer over loopback: [16][MD5][length][data in 10 KiB chunks, each acknowledged].
    /// </summary>
    public class MessageTransferTests
    {
        /// <summary>
        /// Milliseconds passed to Send and Receive and also used as the limit for every thread
        /// join.
        /// </summary>
        private const int TimeOut = 30000;

        [Fact]
        public void UploadRequest_OfSeveralChunks_ArrivesEqual_AndTheSlavePongs()
        {
            string xml = "<root>" + Company("company1", "Triceps",
                SlaveService("service1", true, Connection("Distributor", "TricepsDistributor"), Connection("Site1", "TricepsSite1"))) + "</root>";

            using (var host = new MasterHost(xml))
            {
                host.ConfigureSlaveServices();
                var company = ((CompanyReplicationInfo[])Private.Get(host.Service, "_companies"))[0];

                // Random bytes do not compress, so the packed message needs several chunks.
                var blob = new byte[45000];
                // A fixed seed makes the 45000 bytes the same on every run.
                new Random(7).NextBytes(blob);
                var entity = new PackageEntity(3);
                entity.AddProperty(0, "Uuid", Guid.NewGuid());
                entity.AddProperty(1, "Version", 12L);
                entity.AddProperty(2, "Password", blob);
                var contacts = new PackageEntityCollection(PackageInfo.GetEntityInfo(typeof(Contact)));
                contacts.Add(entity);
                var package = new Package(PackageSourceType.Subscriber, PackageType.Download);
                package.AddEntityCollection(contacts);
                Guid session = Guid.NewGuid();
                // As the master sends a subscriber's package on to the distributor.
                var request = new UploadDataRequest(package, company.Distributor.Distributor, "TricepsSite1@127.0.0.1", session, "127.0.0.1", company.Name);

                Message received = null;
                int sent = 0;
                // The slave receives and then pongs, while the master sends and then reads, so the
                // reply is the slave's pong.
                Message reply = Converse(
                    slave => { received = DataTransfer.Receive(slave, TimeOut); DataTransfer.Pong(slave); },
                    master => { sent = DataTransfer.Send(master, request, TimeOut); return DataTransfer.Receive(master, TimeOut); });

                Assert.IsType<PongMessage>(reply);
                // More than 30720 bytes means at least four 10 KiB chunks, so the acknowledgement
                // of each chunk is exercised several times.
                Assert.True(sent > 3 * 10240, "the message is " + sent + " bytes");
                var copy = Assert.IsType<UploadDataRequest>(received);
                // The received request records as PackageSize the same byte count that Send
                // returned.
                Assert.Equal(sent, copy.PackageSize);
                Assert.Equal(session, copy.Session);
                Assert.Equal("127.0.0.1", copy.Sender);
                Assert.Equal("Triceps", copy.CompanyName);
                Assert.Equal("TricepsSite1@127.0.0.1", copy.Target);
                Assert.Equal(PackageSourceType.Subscriber, copy.SourceType);
                // The connection arrives as the distributor's, matching Connection("Distributor",
                // "TricepsDistributor") in the XML.
                Assert.Equal("TricepsDistributor", copy.Connection.DatabaseName);
                Assert.Equal(company.Distributor.Distributor.ConnectionString, copy.Connection.ConnectionString);
                Assert.Equal(package.Uuid, copy.Package.Uuid);
                var copied = (PackageEntityCollection)Assert.Single(copy.Package.Entities);
                Assert.Equal(blob, (byte[])((PackageEntity)Assert.Single(copied)).Properties[2]);
            }
        }

        [Fact]
        public void FrameWithAWrongHash_IsRejected()
        {
            // Pack supplies correctly packed data, so the hash is the only thing wrong in the
            // frame.
            byte[] data = DataTransfer.Pack(new PongMessage(0, Guid.NewGuid()));
            Exception error = null;

            Converse(
                slave => { error = Record.Exception(() => DataTransfer.Receive(slave, TimeOut)); },
                master =>
                {
                    var frame = new MemoryStream();
                    frame.Write(BitConverter.GetBytes(16), 0, 4);
                    frame.Write(new byte[16], 0, 16);    // not the MD5 of the data
                    frame.Write(BitConverter.GetBytes(data.Length), 0, 4);
                    frame.Write(data, 0, data.Length);
                    // The whole frame goes out in one write, and the master side returns null
                    // because no reply is expected.
                    master.GetStream().Write(frame.ToArray(), 0, (int)frame.Length);
                    return null;
                });

            Assert.NotNull(error);
            Assert.Equal("Invalid Hash", error.Message);
        }

        [Fact]
        public void PongSentAsAMessage_IsFollowedByTheNextMessageIntact()
        {
            var command = new Message(MessageType.Command, Guid.NewGuid(), "127.0.0.1", "Triceps");
            Message pong = null, next = null;

            Converse(
                slave => { pong = DataTransfer.Receive(slave, TimeOut); next = DataTransfer.Receive(slave, TimeOut); },
                master => { DataTransfer.Send(master, new PongMessage(0, Guid.NewGuid())); DataTransfer.Send(master, command, TimeOut); return null; });

            Assert.IsType<PongMessage>(pong);
            Assert.Equal(MessageType.Command, next.Type);
            Assert.Equal(command.Session, next.Session);
            Assert.Equal("Triceps", next.CompanyName);
        }

        [Fact]
        public void MasterClosesItsConnectionToTheSlaveOnceTheReplyIsRead()
        {
            string xml = "<root>" + Company("company1", "Triceps", SlaveService("service1", true, Connection("Distributor", "TricepsDistributor"), Connection("Site1", "TricepsSite1"))) + "</root>";
            using (var host = new MasterHost(xml))
            {
                host.ConfigureSlaveServices();
                var slaveService = ((CompanyReplicationInfo[])Private.Get(host.Service, "_companies"))[0].Distributor;
                // No companies are needed because SendReceive receives the slave service directly;
                // 10010 is the maximum wait, as in WaitTimeTests.
                var replicator = new MasterReplicator("/control", new CompanyReplicationInfo[0], "127.0.0.1", 10010);
                var listener = new TcpListener(IPAddress.Loopback, 13000);      // the port the master dials
                listener.Start();
                int afterReply = -1;
                var slave = new Thread(() =>
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        DataTransfer.Receive(client, TimeOut);
                        DataTransfer.Pong(client);
                        // If the master left its side open, this read would time out after 5 s.
                        // The IOException is swallowed, afterReply stays -1 and the final assert
                        // fails instead of hanging.
                        client.ReceiveTimeout = 5000;
                        try { afterReply = client.GetStream().Read(new byte[1], 0, 1); } catch (IOException) { }
                    }
                });
                slave.Start();
                try
                {
                    // SendReceive is non-public, so it is found by its exact parameter types.
                    // Exceptions it throws arrive wrapped in TargetInvocationException.
                    typeof(MasterReplicator).GetMethod("SendReceive", BindingFlags.Instance | BindingFlags.NonPublic, null,
                            new[] { typeof(SlaveServiceInfo), typeof(Message), typeof(SiteReplicationSessionInfo) }, null)
                        .Invoke(replicator, new object[] { slaveService, new Message(MessageType.Command, Guid.NewGuid(), "127.0.0.1", "Triceps"),
                            new SiteReplicationSessionInfo("Site1", "Distributor", PackageSourceType.Subscriber) });
                    Assert.True(slave.Join(TimeOut));
                }
                finally
                {
                    // The listener is stopped even on failure, so port 13000 is freed for later
                    // tests.
                    listener.Stop();
                }
                Assert.Equal(0, afterReply);      // end of stream: the master has closed its side
            }
        }

        /// <summary>
        /// Runs the slave side on a listener at 127.0.0.1 (ephemeral port) and the master side as its client.
        /// </summary>
        private static Message Converse(Action<TcpClient> slave, Func<TcpClient, Message> master)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Exception slaveError = null;
            var slaveThread = new Thread(() =>
            {
                try
                {
                    // Only one connection is accepted, and it is disposed once the slave callback
                    // ends.
                    using (TcpClient client = listener.AcceptTcpClient())
                        slave(client);
                }
                catch (Exception e) { slaveError = e; }
            });
            try
            {
                // The thread is started inside the try, so the listener stops even if connecting
                // fails.
                slaveThread.Start();
                using (var client = new TcpClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port))
                {
                    // Disabling Nagle's algorithm keeps small frames and acknowledgements from
                    // being held back.
                    client.NoDelay = true;
                    Message reply = master(client);
                    // The join happens inside the using, so the master's client stays open until
                    // the slave finishes reading.
                    Assert.True(slaveThread.Join(TimeOut), "the slave side did not finish");
                    // Slave exceptions and failed assertions are rethrown on the test thread. In
                    // the wrong-hash test, Record.Exception catches the error first, so nothing is
                    // rethrown there.
                    if (slaveError != null) throw slaveError;
                    return reply;
                }
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
