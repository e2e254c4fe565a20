/*
 * Each test gets its own LPD and raw-port servers on ports the system picks, plus a temp job
 * folder, and Dispose tears all of them down. Jobs the servers receive are queued in their Jobs
 * collections, and tests wait on those with a timeout. The loopback client subclasses ignore the
 * host name and connect through Open to the server's actual port.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Norvirex.Common;
using Norvirex.Common.DeviceControl;
using Norvirex.Connection.Network;
using Norvirex.IO;
using Printer;
using Xunit;

namespace Installer.Tests.Print
{
    /// <summary>
    /// Print jobs and PJL queries through the library against the stand-in printer's LPD and raw
    /// port, started here on free ports of 127.0.0.1. The clients below are the library's LPR and
    /// raw clients with the stand-in's port in place of 515 and 9100.
    /// </summary>
    public class PrintTests : IDisposable
    {
        /// <summary>
        /// Milliseconds to wait for a job to appear, because the servers store jobs on their own
        /// threads after the client returns.
        /// </summary>
        private const int WAIT = 5000;

        private readonly PrintData _print;
        private readonly Lpd _lpd;
        private readonly Raw9100 _raw;
        /// <summary>
        /// 20000 bytes, enough to span several writes. The fixed seed 8 makes the content the same
        /// on every run.
        /// </summary>
        private readonly byte[] _file = new byte[20000];

        public PrintTests()
        {
            _print = PrintData.Load(Path.Combine(AppContext.BaseDirectory, "printer.json"));
            _print.JobFolder = Directory.CreateTempSubdirectory("print-tests-").FullName;
            // Port 0 lets the system choose a free port, which is read back later through Port.
            _lpd = Lpd.Start(_print, 0);
            _raw = Raw9100.Start(_print, 0);
            new Random(8).NextBytes(_file);
        }

        public void Dispose()
        {
            _lpd.Dispose();
            _raw.Dispose();
            Directory.Delete(_print.JobFolder, true);
        }

        /// <summary>
        /// Opens a TCP socket through the library's network factory and wraps it as a connection.
        /// The LPR, port 9100 and PJL tests all connect this way.
        /// </summary>
        private static IBrConnection Open(int port)
        {
            var socket = global::Norvirex.Environment.Current.NetworkClientFactory.CreateSocket(BrProtocolType.Tcp);
            socket.Connect("127.0.0.1", port);
            return new BrNetworkConnection(socket);
        }

        private class LoopbackLprClient : BrLprClient
        {
            private readonly int _port;

            public LoopbackLprClient(int port, BrLprCommand command) : base(command)
            {
                _port = port;
            }

            /// <summary>
            /// Connect's host name is ignored and the loopback port is used instead.
            /// </summary>
            protected override IBrConnection CreateConnection(string hostName) => Open(_port);
        }

        private class LoopbackPort9100Client : BrPort9100Client
        {
            private readonly int _port;

            public LoopbackPort9100Client(int port)
            {
                _port = port;
            }

            protected override IBrConnection CreateConnection(string hostName) => Open(_port);
        }

        /// <summary>
        /// Reports the length it is given rather than the data's, and Read returns 0 once the
        /// memory stream is exhausted.
        /// </summary>
        private class Data : IBrReadStream
        {
            private readonly MemoryStream _data;
            private readonly int _length;

            /// <summary>
            /// A length above the data's makes a stream that ends early.
            /// </summary>
            public Data(byte[] data, int length = -1)
            {
                _data = new MemoryStream(data);
                // The default of -1, or any negative value, means the actual data length.
                _length = length < 0 ? data.Length : length;
            }

            public int GetLength() => _length;

            public int Read(byte[] buffer, int offset, int length) => _data.Read(buffer, offset, length);

            /// <summary>
            /// Rewinds the data to the start, so the same stream can be read again.
            /// </summary>
            public void Reset() => _data.Position = 0;
        }

        /// <summary>
        /// Progress is ignored, and each alive notification runs OnAlive, which the cancel test
        /// replaces.
        /// </summary>
        private class Callback : IBrProcessCallback
        {
            public Action OnAlive = () => { };

            public void OnUpdateProcessProgress(int progress, int page = 0)
            {
            }

            public void OnNotifyProcessAlive() => OnAlive();
        }

        /// <summary>
        /// A connection whose device answers with the given text, once.
        /// </summary>
        private class ReplyConnection : IBrConnection
        {
            private readonly MemoryStream _reply;

            public ReplyConnection(string reply)
            {
                _reply = new MemoryStream(Encoding.UTF8.GetBytes(reply));
            }

            /// <summary>
            /// Claims every byte was written, so the client goes on to read the reply.
            /// </summary>
            public int Write(byte[] buffer, int offset, int count) => count;

            /// <summary>
            /// Returns 0 once the reply text is used up.
            /// </summary>
            public int Read(byte[] buffer, int byteOffset, int byteCount) => _reply.Read(buffer, byteOffset, byteCount);

            public void Close()
            {
            }

            public void Shutdown(BrConnectionDirection connection)
            {
            }

            public void SetTimeout(int milisec, BrConnectionDirection connection)
            {
            }
        }

        /// <summary>
        /// Sends one receive-job command, the 20000-byte file unless other data is given, and
        /// returns the client's final state.
        /// </summary>
        private BrPrintState PrintOverLpr(BrLprClient.LprContext context, Data data = null)
        {
            using (var client = new LoopbackLprClient(_lpd.Port, new BrLprReceiveJobCommand(context, data ?? new Data(_file), new Callback())))
            {
                Assert.True(client.Connect("127.0.0.1"));
                return client.Send();
            }
        }

        [Fact]
        public void LprJobReachesThePrinterByteForByte()
        {
            var context = new BrLprClient.LprContext { HostName = "mac", User = "user", Document = "page.prn" };

            Assert.Equal(BrPrintState.Success, PrintOverLpr(context));

            // The server stores an LPD job as a folder holding a data file and a control file.
            // Both are named fA plus the job ID plus the host, with a d or c prefix.
            Assert.True(_lpd.Jobs.TryTake(out var job, WAIT));
            var name = "fA" + context.getJobIDString() + "mac";
            Assert.Equal(_file, File.ReadAllBytes(Path.Combine(job, "d" + name)));
            // The control file lines follow the LPD format: H is the host, P the user, p the data
            // file to print, U the file to unlink and N the document name.
            Assert.Equal($"Hmac\nPuser\npd{name}\nUd{name}\nNpage.prn\n", File.ReadAllText(Path.Combine(job, "c" + name)));
        }

        [Fact]
        public void LprRefusalGivesNoResponse()
        {
            // With no queues configured, the server refuses the job, and the client reports no
            // response.
            _print.LpdQueues.Clear();

            Assert.Equal(BrPrintState.ErrorPrintNoResponse, PrintOverLpr(new BrLprClient.LprContext { HostName = "mac", User = "user", Document = "page.prn" }));
            Assert.Empty(_lpd.Jobs);
        }

        [Fact]
        public void AStreamThatEndsBeforeItsLengthIsNoSuccess()
        {
            using (var client = new LoopbackPort9100Client(_raw.Port))
            {
                Assert.True(client.Connect("127.0.0.1"));
                // The stream claims one byte more than it delivers. The raw client reports a
                // cancelled job, while the LPR client reports a PDL creation failure.
                Assert.Equal(BrPrintState.ErrorPrintCancelJob, client.Send(new Data(_file, _file.Length + 1), new Callback()));
            }
            Assert.Equal(BrPrintState.ErrorPrintCreatePDLFailure, PrintOverLpr(new BrLprClient.LprContext { HostName = "mac", User = "user", Document = "page.prn" }, new Data(_file, _file.Length + 1)));
        }

        [Fact]
        public void Port9100JobOfDataBlocksReachesThePrinterByteForByte()
        {
            // PJL's universal exit sequence and language switch come before the file contents, and
            // the exit sequence follows them.
            var header = Encoding.ASCII.GetBytes("\x1B%-12345X@PJL ENTER LANGUAGE=PCL\r\n");
            var trailer = Encoding.ASCII.GetBytes("\x1B%-12345X");
            var page = Path.Combine(_print.JobFolder, "page.prn");
            File.WriteAllBytes(page, _file);
            var blocks = new BrPDLDataBlocks();
            blocks.AddDataBlock(new BrPDLDataBlockBuffer(header, true, false));
            blocks.AddDataBlock(new BrPDLDataBlockFile(page, false, true));
            blocks.AddDataBlock(new BrPDLDataBlockBuffer(trailer, true, false));
            // Completes the block list with no error, after the last block is added.
            blocks.Complete(BrPDLDataBlocksErrorState.NoError);

            using (var client = new LoopbackPort9100Client(_raw.Port))
            {
                Assert.True(client.Connect("127.0.0.1"));
                Assert.Equal(BrPrintState.Success, client.Send(blocks, new Callback()));
            }

            Assert.True(_raw.Jobs.TryTake(out var job, WAIT));
            // The raw server writes the whole connection into one file, so the blocks must arrive
            // concatenated in order.
            Assert.Equal(header.Concat(_file).Concat(trailer), File.ReadAllBytes(job));
        }

        [Fact]
        public void CancelMidJobStopsIt()
        {
            using (var client = new LoopbackPort9100Client(_raw.Port))
            {
                var callback = new Callback();
                int alive = 0;
                // Cancels on the second alive notification, while the data is still being sent, so
                // the stored job comes out shorter than the file.
                callback.OnAlive = () =>
                {
                    if (++alive == 2)
                    {
                        client.Cancel();
                    }
                };
                Assert.True(client.Connect("127.0.0.1"));
                Assert.Equal(BrPrintState.ErrorPrintCancelJob, client.Send(new Data(_file), callback));
            }

            Assert.True(_raw.Jobs.TryTake(out var job, WAIT));
            Assert.True(new FileInfo(job).Length < _file.Length);
        }

        [Fact]
        public void PjlQueriesParseThePrintersReplies()
        {
            var connection = Open(_raw.Port);
            // The 100 ms input timeout lets each read end when the printer stops answering. All
            // four queries run one after another on the same connection.
            connection.SetTimeout(100, BrConnectionDirection.Input);
            using (var pjl = new BrPJLClient(connection))
            {
                var config = pjl.GetInfo(new ConfigPJL());
                Assert.Equal(BrPJLState.Success, config.State);
                Assert.Equal(new[] { "A4", "LETTER", "LEGAL" }, config.Value.Papers);
                Assert.Equal(new[] { "PCL", "PCLXL", "URF" }, config.Value.Languages);

                var firmware = pjl.GetInfo(new FirmwareInfoPJL()).Value;
                Assert.Equal(new[] { "MAIN", "SUB1" }, firmware.FirmID);
                Assert.Equal(new[] { "Z1.00", "1.05" }, firmware.FirmVersion);
                Assert.Equal("PX-1000", firmware.Model);
                Assert.Equal("0001", firmware.Spec);

                var model = pjl.GetInfo(new BrModelInfoPJL()).Value;
                Assert.Equal("LASER", model.EngineType);
                Assert.False(model.IsSupplyDisplayed);
                Assert.Equal(1, model.NumberOfColors);
                Assert.Equal(new[] { "K" }, model.SupplyOrder);

                Assert.Equal("AUTO", pjl.GetInfo(new DuplexConfigPJL()).Value.Type);
            }
        }

        [Fact]
        public void MalformedPjlReplyGivesInvalidResponse()
        {
            // The reply repeats the query line with no data after it, which the CONFIG parser
            // rejects.
            using (var pjl = new BrPJLClient(new ReplyConnection("@PJL INFO CONFIG\r\n")))
            {
                Assert.Equal(BrPJLState.ErrorInvalidResponse, pjl.GetInfo(new ConfigPJL()).State);
            }
        }
    }
}
