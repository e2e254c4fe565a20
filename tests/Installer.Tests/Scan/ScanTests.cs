/*
 * Drives the library's scan command protocol over TCP against an in-process scan port started from
 * printer.json. The tests cover the configuration query, a full scan into image files, a failed
 * save, the empty-feeder error, and a record-then-replay run of the socket layer. ScanSession runs
 * the fixed sequence of connect, query, ADF selection and scan, through either LoopbackScanClient
 * or, in stub mode, the library's own network client. Each test instance gets its own port and
 * temp folder, both removed in Dispose. The replay test changes the library's static state by
 * reflection and puts the socket mode back to None in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Norvirex.Common;
using Norvirex.Common.Device;
using Norvirex.Common.DeviceControl;
using Norvirex.Connection.Network;
using Norvirex.Environment;
using Norvirex.Imaging;
using Norvirex.IO;
using Printer;
using Xunit;

namespace Installer.Tests.Scan
{
    /// <summary>
    /// Scan jobs against the stand-in printer's scan port, started here on a free port of
    /// 127.0.0.1 and reached through LoopbackScanClient.
    /// </summary>
    public class ScanTests : IDisposable
    {
        /// <summary>
        /// Started with port argument 0; every client reads the port actually in use from Port.
        /// </summary>
        private readonly ScanPort _scanner = ScanPort.Start(Path.Combine(AppContext.BaseDirectory, "printer.json"), 0);
        /// <summary>
        /// A unique folder per test instance keeps cache and recording files of parallel or
        /// repeated runs apart.
        /// </summary>
        private readonly string _temp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "scan-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            _scanner.Dispose();
            // Recursive, since the tests leave cache and recording subfolders behind.
            Directory.Delete(_temp, true);
        }

        /// <summary>
        /// The library's scan client on a port other than 54921, through the CreateConnection that
        /// BrNetworkScanCommandClient overrides; it takes the greeting off the connection.
        /// </summary>
        private class LoopbackScanClient : BrScanCommandClient
        {
            private readonly int _port;

            public LoopbackScanClient(int port)
            {
                _port = port;
            }

            protected override IBrConnection CreateConnection(string hostName)
            {
                // The socket comes from the library's current factory, so record and stub modes
                // apply to it as well.
                var socket = Current.NetworkClientFactory.CreateSocket(BrProtocolType.Tcp);
                socket.Connect(hostName, _port);
                // The single read into a 256-byte buffer is discarded; the connection then wraps
                // the same socket.
                socket.Receive(new byte[256]);
                return new BrNetworkConnection(socket);
            }
        }

        /// <summary>
        /// Only OnScanImageRead does anything, forwarding each page to the given action; progress,
        /// alive and end notices are ignored.
        /// </summary>
        private class Callback : BrScanCommandCallback
        {
            private readonly Action<BrScanImage> _onImage;

            public Callback(Action<BrScanImage> onImage)
            {
                _onImage = onImage;
            }

            public override void OnUpdateProcessProgress(int progress, int page = 0) { }
            public override void OnNotifyProcessAlive() { }
            public override void OnScanImageRead(BrScanImage image) => _onImage(image);
            public override void OnScanAllPagesEnd(int TotalPages) { }
        }

        private IBrDirectoryInfo Folder(string name)
        {
            // CreateDirectory also returns an existing folder, so asking twice for the same name
            // gives the same place; names may hold a subpath such as recorded\N.
            return Current.FileSystem.CreateBrDirectoryInfo(Directory.CreateDirectory(Path.Combine(_temp, name)).FullName);
        }

        /// <summary>
        /// The stand-in's whole page (64 x 48 at 100 dpi) in colour.
        /// </summary>
        private static BrScanCommandContext PageContext(BrScanCommandDeviceConfiguration configuration)
        {
            // The protocol generation must come from the configuration query, so a context can
            // only be built after that query has run.
            return new BrScanCommandContext
            {
                scanProtocol = configuration.ScanProtocol,
                resolution = new BrResolution(100, 100),
                Area = new BrScanCommandContext.ScanArea { XEnd = 64, YEnd = 48 },
            };
        }

        /// <summary>
        /// Configuration query, feeder selection and scan of the page; the states of the three.
        /// </summary>
        private static BrScanState[] ScanSession(BrScanCommandClient client, IBrDirectoryInfo cacheDir, Action<BrScanImage> onImage, out BrScanCommandDeviceConfiguration configuration)
        {
            // The using disposes the client even when an assertion fails partway.
            using (client)
            {
                Assert.True(client.Connect("127.0.0.1"));
                var query = new BrScanCommandQueryDeviceConfiguration();
                // Commit returns a state instead of throwing, so the states are collected for
                // callers to compare; the query's result is read only after its commit.
                var states = new List<BrScanState> { client.Commit(query) };
                configuration = query.getResult();
                states.Add(client.Commit(new BrScanCommandSelectPaperSource(BrScanCommandParameters.BrScanPaperSource.ADF)));
                states.Add(client.Commit(new BrScanCommandExecuteScan(PageContext(configuration), new Callback(onImage), cacheDir)));
                return states.ToArray();
            }
        }

        [Fact]
        public void ConfigurationQueryReturnsTheStandInsLimits()
        {
            using (var client = new LoopbackScanClient(_scanner.Port))
            {
                Assert.True(client.Connect("127.0.0.1"));
                var query = new BrScanCommandQueryDeviceConfiguration();

                Assert.Equal(BrScanState.Success, client.Commit(query));
                var configuration = query.getResult();
                Assert.Equal(BrScanCommandParameters.BrScanProtocolGeneration.ScanProtocol_2012, configuration.ScanProtocol);
                Assert.Equal(new[] { BrScanCommandParameters.BrScanMode.TEXT, BrScanCommandParameters.BrScanMode.ERRDIF, BrScanCommandParameters.BrScanMode.GRAY256, BrScanCommandParameters.BrScanMode.CGRAY }, configuration.ScanModes);
                Assert.Equal((2159, 2970), (configuration.FBMaxScanWidth, configuration.FBMaxScanHeight));
                Assert.Equal((2159, 3556), (configuration.ADFSimplexMaxScanWidth, configuration.ADFSimplexMaxScanHeight));
                Assert.Equal((1480, 1480), (configuration.ADFDuplexMinScanWidth, configuration.ADFDuplexMinScanHeight));
                Assert.Equal((3.5, 3.0), (configuration.SideMargin.Width, configuration.SideMargin.Height));
                Assert.Equal((1200, 2400), (configuration.FBOpticalResolutionWidth, configuration.FBOpticalResolutionHeight));
                Assert.Equal(BrHorizontalAlignment.Center, configuration.ADF_H);
                Assert.Equal(new[] { BrScanCommandParameters.BrScanErrorDetect.MultiPaperFeedDetect }, configuration.ErrorDetects);
                Assert.Equal(50, configuration.ADFDocumentsCapacity);
            }
        }

        [Fact]
        public void ScanOfTheStandInsPageLandsAsImageFilesInTheCacheFolder()
        {
            var cacheDir = Folder("cache");
            var saved = new List<IBrFileInfo>();
            // The callback collects each file the processor saves, and Start runs before the scan
            // so pages can be added while it goes on.
            var processor = new BrScanImageProcessor(new BrScanImageProcessor.BrScanImageProcessorContext(), cacheDir, (file, page) => saved.Add(file));
            processor.Start();

            var states = ScanSession(new LoopbackScanClient(_scanner.Port), cacheDir, processor.AddImage, out _);
            // Terminate runs after the session; the assertions below expect the saved file to be
            // present once it returns.
            processor.Terminate();

            Assert.All(states, state => Assert.Equal(BrScanState.Success, state));
            var file = Assert.Single(saved);
            // One page is saved, named Scan, eight digits, then page number 1, and the cache holds
            // nothing but that file.
            Assert.Matches(@"^Scan\d{8}_1\.jpg$", file.GetFileName());
            Assert.Equal(new[] { file.GetFileName() }, cacheDir.GetFiles().Select(f => f.GetFileName()));
            using (var image = Current.ImageFactory.CreateImageObject(file))
            {
                Assert.Equal((64, 48), (image.Width, image.Height));
                // Red band at the top, white at the bottom.
                var pixels = image.GetPixels(BrPixels.BrColorFormat.ARGB8888);
                // Skip(1) passes over the first byte of the first pixel, so the next three are
                // read as red, green and blue under ARGB order.
                var top = pixels.PixelsData.Skip(1).Take(3).ToArray();
                // Row 47 is the last of 48, so this offset is the first pixel of the bottom row.
                var bottom = pixels.PixelsData.Skip(47 * pixels.BytesPerRow + 1).Take(3).ToArray();
                // Loose thresholds leave room for JPEG loss.
                Assert.True(top[0] > 200 && top[1] < 60 && top[2] < 60, string.Join(",", top));
                Assert.True(bottom.All(c => c > 200), string.Join(",", bottom));
            }
        }

        [Fact]
        public void APageThatCannotBeSavedMakesTerminateThrow()
        {
            var pages = new List<BrScanImage>();
            // A first session only captures the page object; the processor here gets a folder that
            // is deleted before it starts.
            ScanSession(new LoopbackScanClient(_scanner.Port), Folder("cache"), pages.Add, out _);
            var gone = Folder("gone");
            var processor = new BrScanImageProcessor(new BrScanImageProcessor.BrScanImageProcessorContext(), gone, (file, page) => { });
            gone.Delete();
            processor.AddImage(pages.Single());
            processor.Start();

            // The write failure surfaces from Terminate, wrapped in an AggregateException.
            var error = Assert.Throws<AggregateException>(processor.Terminate);
            Assert.IsType<DirectoryNotFoundException>(error.InnerException);
        }

        [Fact]
        public void ScanOfTheEmptiedFeederGivesNoPaper()
        {
            var cacheDir = Folder("cache");
            var pages = new List<BrScanImage>();
            // The first session uses up the feeder's only page.
            ScanSession(new LoopbackScanClient(_scanner.Port), cacheDir, pages.Add, out var configuration);

            using (var client = new LoopbackScanClient(_scanner.Port))
            {
                Assert.True(client.Connect("127.0.0.1"));
                // This connection scans without a configuration query or source selection and gets
                // no paper, and no second page arrives.
                Assert.Equal(BrScanState.ErrorScanNoPaper, client.Commit(new BrScanCommandExecuteScan(PageContext(configuration), new Callback(pages.Add), cacheDir)));
            }
            Assert.Single(pages);
        }

        [Fact]
        public void SessionRecordedInRecordModeReplaysInStubModeWithTheSameResult()
        {
            var recorded = Folder("recorded");
            var sent = Folder("sent");
            try
            {
                // Record mode writes each socket's traffic into a numbered subfolder of this
                // folder.
                SetStatic("Norvirex.IO.SocketRecorder+BrSocketRecorder", "SaveDirectoryBase", recorded);
                UseSocketMode("Record");
                var recordedPages = new List<BrScanImage>();
                var recordedStates = ScanSession(new LoopbackScanClient(_scanner.Port), Folder("cache1"), recordedPages.Add, out var recordedConfiguration);
                // A second socket (the feeder is empty now) records in a folder of its own.
                ScanSession(new LoopbackScanClient(_scanner.Port), Folder("cache3"), _ => { }, out _);
                // The port is stopped before replay, so the stub run cannot reach a live scanner.
                _scanner.Dispose();
                // Folder names are sorted as integers, so a folder named 10 comes after 2; the
                // first is the full session.
                var folders = Directory.GetDirectories(Path.Combine(_temp, "recorded")).Select(Path.GetFileName).OrderBy(int.Parse).ToArray();
                Assert.Equal(2, folders.Length);
                var first = Path.Combine("recorded", folders[0]);

                SetStatic("Norvirex.IO.StubSocket+BrStubSocket", "ReceiveDataSetDir", Folder(first));
                SetStatic("Norvirex.IO.StubSocket+BrStubSocket", "SendDataCacheDir", sent);
                UseSocketMode("Stub");
                var replayedPages = new List<BrScanImage>();
                // The library's own client is used here because stub mode answers from the
                // recorded folder.
                var replayedStates = ScanSession(new BrNetworkScanCommandClient(), Folder("cache2"), replayedPages.Add, out var replayedConfiguration);

                Assert.Equal(new[] { BrScanState.Success, BrScanState.Success, BrScanState.Success }, recordedStates);
                Assert.Equal(recordedStates, replayedStates);
                var fields = new JsonSerializerOptions { IncludeFields = true };
                // Serializing with IncludeFields compares every public field and property of the
                // two configurations.
                Assert.Equal(JsonSerializer.Serialize(recordedConfiguration, fields), JsonSerializer.Serialize(replayedConfiguration, fields));
                Assert.Equal(recordedPages.Single().Data, replayedPages.Single().Data);
                // The replay sent what the recorded session sent.
                for (int i = 1; i <= 3; i++)
                {
                    Assert.Equal(File.ReadAllBytes(Path.Combine(_temp, first, $"Send_{i}.basedata")), File.ReadAllBytes(Path.Combine(_temp, "sent", $"Send_{i}.created")));
                }
            }
            finally
            {
                // Resetting the mode also rebuilds the factory, so later tests use real sockets
                // again; the static folder settings are left as set.
                UseSocketMode("None");
            }
        }

        private static void SetStatic(string typeName, string field, object value)
        {
            // The type is looked up by its reflection name ('+' marks a nested type) in Current's
            // assembly, and the field must be public and static. A missing type or field throws
            // here.
            typeof(Current).Assembly.GetType(typeName).GetField(field).SetValue(null, value);
        }

        /// <summary>
        /// Current takes the socket mode once per run; a new lazy factory stands for a new run.
        /// </summary>
        private static void UseSocketMode(string mode)
        {
            var norvirex = typeof(Current).Assembly;
            // The mode name is parsed into the library's own enum type, found by name, before
            // being stored.
            SetStatic("Norvirex.Environment.Stub", "SOCKET_MODE", Enum.Parse(norvirex.GetType("Norvirex.Environment.SocketMode"), mode));
            var create = typeof(Current).GetMethod("CreateNetworkClientFactory", BindingFlags.NonPublic | BindingFlags.Static);
            // The private static lazy field is replaced, so the private factory method runs again
            // on first use under the new mode.
            typeof(Current).GetField("_netClient", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, new Lazy<IBrNetworkClientFactory>(() => (IBrNetworkClientFactory)create.Invoke(null, null)));
        }
    }
}
