/*
 * Tests the SNMP client library against a printer host that runs in-process on the loopback
 * address, loaded from printer.json in the test output directory. Each test starts its own host
 * through StartPrinter and disposes of it when its using block ends. Discovery binds the agent to
 * its default port; the other tests let the host pick a free port and reach it through
 * LoopbackSnmpClient, which redirects the connection to that port. Where a test must control the
 * replies, or their absence, a plain UdpClient takes the device's place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Norvirex.Common.DeviceControl;
using Norvirex.Connection.Network;
using Norvirex.IO;
using Printer;
using Xunit;

namespace Installer.Tests.Snmp
{
    /// <summary>
    /// The SNMP layer against the stand-in printer on 127.0.0.1. Discovery needs the agent on port
    /// 161; the other tests give theirs a free port and reach it through LoopbackSnmpClient.
    /// </summary>
    public class SnmpTests
    {
        /// <summary>
        /// These are the values the assertions expect the loaded printer data to report.
        /// </summary>
        private const string MODEL = "Contoso PX-1000";
        private const string SERIAL = "E00000A000001";

        /// <summary>
        /// Port 0 lets the host choose a free port, which callers read back through
        /// printer.Snmp.Port. The host is started before it is returned, so callers can send
        /// requests at once.
        /// </summary>
        private static PrinterHost StartPrinter(int port = 0)
        {
            var printer = new PrinterHost(PrinterData.Load(Path.Combine(AppContext.BaseDirectory, "printer.json")), port);
            printer.Start();
            return printer;
        }

        /// <summary>
        /// The library's SNMP client on a port other than 161, through the CreateConnection that
        /// BrNetworkSnmpClient overrides.
        /// </summary>
        private class LoopbackSnmpClient : BrSnmpClient
        {
            private readonly int _port;

            public LoopbackSnmpClient(int port)
            {
                _port = port;
            }

            /// <summary>
            /// Takes a UDP socket from the environment's network client factory and connects it to
            /// hostName on _port, so every request this client sends goes to the test's port.
            /// </summary>
            protected override IBrConnection CreateConnection(string hostName)
            {
                var socket = global::Norvirex.Environment.Current.NetworkClientFactory.CreateSocket(BrProtocolType.Udp);
                socket.Connect(hostName, _port);
                return new BrNetworkConnection(socket);
            }
        }

        /// <summary>
        /// An integer GET for an OID that the loaded printer data does not answer; the tests use it
        /// to check how an error is reported for a single object.
        /// </summary>
        private class UnknownOid : BrOID.IntegerMIBQueryObject
        {
            public UnknownOid() : base(BrOID.MIBQueryType.GET_REQUEST, "1.3.6.1.4.1.2435.99.250.0") { }
        }

        [Fact]
        public async Task DiscoveryOfLoopbackFindsTheStandInPrinter()
        {
            using (StartPrinter(SnmpAgent.DefaultPort))
            using (var cts = new CancellationTokenSource())
            {
                // The callback can fire once for each reply. TrySetResult keeps the first device
                // and ignores later calls instead of throwing.
                var found = new TaskCompletionSource<BrNetworkDeviceInfo>();
                var search = new BrNetworkDeviceEnumerator(new List<string> { "127.0.0.1" }, info => found.TrySetResult(info))
                    .EnumerateDevices(cts.Token);
                // Waits at most 20 seconds. If the delay finishes first, the Assert.Same below
                // fails rather than the test hanging.
                var first = await Task.WhenAny(found.Task, Task.Delay(20000));
                // Cancelling and then awaiting the enumeration stops it before the host is
                // disposed, so the search does not outlive the agent.
                cts.Cancel();
                await search;

                Assert.Same(found.Task, first);
                var device = found.Task.Result;
                Assert.Equal(MODEL, device.ModelName);
                Assert.Equal(SERIAL, device.SerialNumber);
                Assert.Equal("127.0.0.1", device.IPAddress);
                Assert.Equal("02:00:5E:10:00:0A", device.MACAddress);
                Assert.Equal("Contoso", device.VendorName);
                Assert.True(device.BOCLogSupport);
            }
        }

        [Fact]
        public void OneGetReadsSeveralObjectsAndAnUnknownOneGetsItsError()
        {
            using (var printer = StartPrinter())
            using (var client = new LoopbackSnmpClient(printer.Snmp.Port))
            {
                var model = new BrOID.OID_ModelName();
                var unknown = new UnknownOid();
                var mac = new BrOID.OID_LanMac();
                var ips = new BrOID.OID_SupportIPS();
                var capabilities = new BrOID.OID_PhoenixCapabilityType();
                Assert.True(client.Connect("127.0.0.1"));

                // A single request carries all five objects. The unknown object in the middle must
                // not stop the others from getting their values.
                new BrOID(client).EvaluateOIDs(new List<BrOID.MIBQueryObject> { model, unknown, mac, ips, capabilities });

                Assert.Equal(MODEL, model.GetValue());
                Assert.Equal(new byte[] { 0x02, 0x00, 0x5E, 0x10, 0x00, 0x0A }, mac.GetValue());
                Assert.Equal(1, ips.GetValue());
                Assert.Equal(new List<int> { 1, 2, 5, 11 }, capabilities.GetValue());
                Assert.False(unknown.IsEvaluated());
                Assert.Equal(BrSnmpResult.SnmpState.Error, unknown.GetSnmpResult().State);
                Assert.Equal(SnmpErrorStatus.NoSuchName, unknown.GetSnmpResult().ErrorStatus);
            }
        }

        [Fact]
        public void SetWithTheWriteCommunityChangesALaterGetAndAnotherCommunityDoesNot()
        {
            using (var printer = StartPrinter())
            using (var client = new LoopbackSnmpClient(printer.Snmp.Port))
            {
                Assert.True(client.Connect("127.0.0.1"));
                var boc = new BrOID.OID_BOCEnable();
                // Sends a SET of OID_BOCEnable under the given community and returns only the
                // result state.
                BrSnmpResult.SnmpState Set(string community, int value)
                {
                    var request = new BrSnmpRequest(BrAsn1ProtocolDataUnit.Function.Set, 0, 1, community);
                    request.AddVarbind(boc.Mib, new BrAsn1Integer(value));
                    return client.RequestSet(request, 1000, 0).State;
                }
                // Evaluates the same boc object again, so its value shows the agent's state after
                // each set.
                int? Get()
                {
                    new BrOID(client).EvaluateOIDs(new List<BrOID.MIBQueryObject> { boc });
                    return boc.GetValue();
                }

                Assert.Equal(BrSnmpResult.SnmpState.Successful, Set("internal", 1));
                Assert.Equal(1, Get());
                // The public community gets Error, and the following Get still returns 1. This
                // shows that a refused set leaves the stored value unchanged.
                Assert.Equal(BrSnmpResult.SnmpState.Error, Set("public", 0));
                Assert.Equal(1, Get());
            }
        }

        [Fact]
        public void MalformedAndForeignRepliesAreSkipped()
        {
            using (var printer = StartPrinter())
            using (var device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            using (var client = new LoopbackSnmpClient(((IPEndPoint)device.Client.LocalEndPoint).Port))
            {
                // The client talks to the device socket. The relay task reaches the real agent
                // through AskAgent, using a fresh ephemeral socket for each request.
                var agent = new IPEndPoint(IPAddress.Loopback, printer.Snmp.Port);
                byte[] AskAgent(byte[] request)
                {
                    using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                    {
                        udp.Send(request, request.Length, agent);
                        IPEndPoint from = null;
                        return udp.Receive(ref from);
                    }
                }
                // The device answers with bytes that are no SNMP message, then with the reply to
                // another request, then with the agent's reply to this one.
                var relay = Task.Run(() =>
                {
                    // Blocks until the client's request arrives. The sender's address in from is
                    // where all three replies are sent back.
                    IPEndPoint from = null;
                    var request = device.Receive(ref from);
                    // Gets a real agent reply to a different request, id 999 for the serial
                    // number. The client must reject it as not matching its own request.
                    var foreign = AskAgent(new BrSnmpPacket(999, new List<BrMIB> { new BrOID.OID_SerialNumber().Mib }, 0, "public").ReadPacket());
                    // The order matters because the genuine reply comes last. The client has to
                    // skip both earlier datagrams to end up with the model name.
                    foreach (var reply in new[] { new byte[] { 0x30, 0x05, 0x02, 0x01 }, foreign, AskAgent(request) })
                    {
                        device.Send(reply, reply.Length, from);
                    }
                });
                var model = new BrOID.OID_ModelName();
                Assert.True(client.Connect("127.0.0.1"));

                // Uses 5000 ms for the attempt and no retries, so the model name can only come
                // from reading past the bad replies, not from a resend.
                new BrOID(client).EvaluateOIDs(new List<BrOID.MIBQueryObject> { model }, 5000, 0);

                // Wait rethrows any exception from the relay task, such as a failed Receive,
                // before the result is checked.
                relay.Wait();
                Assert.Equal(MODEL, model.GetValue());
            }
        }

        [Fact]
        public void AGetToAPortThatNeverAnswersTimesOut()
        {
            // This socket never replies but queues each datagram it receives, so CountDatagrams
            // can count the attempts afterwards.
            using (var silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            using (var client = new LoopbackSnmpClient(((IPEndPoint)silent.Client.LocalEndPoint).Port))
            {
                var model = new BrOID.OID_ModelName();
                Assert.True(client.Connect("127.0.0.1"));
                var watch = Stopwatch.StartNew();

                // Uses 200 ms per attempt with 2 retries, which makes 3 sends and about 600 ms in
                // total. The lower bound of 550 allows for timer slack, and the 3 queued datagrams
                // confirm the retry count.
                new BrOID(client).EvaluateOIDs(new List<BrOID.MIBQueryObject> { model }, 200, 2);

                Assert.False(model.IsEvaluated());
                Assert.Equal(BrSnmpResult.SnmpState.TimeOut, model.GetSnmpResult().State);
                Assert.InRange(watch.ElapsedMilliseconds, 550, 5000);
                Assert.Equal(3, CountDatagrams(silent));
            }
        }

        /// <summary>
        /// Reads only datagrams that are already queued, so it never blocks. If nothing arrived,
        /// Available is 0 and the method returns 0.
        /// </summary>
        private static int CountDatagrams(UdpClient udp)
        {
            int count = 0;
            IPEndPoint from = null;
            while (udp.Available > 0)
            {
                udp.Receive(ref from);
                count++;
            }
            return count;
        }
    }
}
