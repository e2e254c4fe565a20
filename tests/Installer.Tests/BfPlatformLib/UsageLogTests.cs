using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BfLogger;
using BfPlatformLib;
using Xunit;

namespace Installer.Tests.BfPlatformLib
{
    /// <summary>
    /// The library fixes its log path and server address at first use, so one collector on
    /// 127.0.0.1 and one log folder serve every test here.
    /// </summary>
    public class UsageLogTests
    {
        static readonly string LogBase = Directory.CreateTempSubdirectory().FullName;
        /// <summary>
        /// The library builds its log folder under the logBaseDir passed to Initialize, using these
        /// Const folder names.
        /// </summary>
        static readonly string LogDir = Path.Combine(LogBase, Const.CO_DIRECTORY, Const.CO_LOG_DIRECTORY);
        static readonly string ReadyDir = Path.Combine(LogDir, Const.CO_READY_DIRECTORY);
        /// <summary>
        /// Static field initializers run in textual order before the static constructor, so
        /// Server.BaseUrl already exists when Initialize gets it.
        /// </summary>
        static readonly Collector Server = new Collector();
        static readonly IBfPlatformLib Lib = new BfPlatformLibrary();

        /// <summary>Usage-log collector on 127.0.0.1: ping/ answers the caller's address, file/ keeps the gzip.</summary>
        class Collector
        {
            /// <summary>
            /// HttpListener prefixes must end with '/', so the base URL keeps its trailing slash.
            /// </summary>
            public readonly string BaseUrl;
            public readonly List<string> Requests = new List<string>();
            /// <summary>
            /// Holds the unzipped text of the latest file/ upload; each upload replaces it.
            /// </summary>
            public string Uploaded = "";
            /// <summary>
            /// When set, file/ still records the upload but answers 500.
            /// </summary>
            public bool Refuse;

            public Collector()
            {
                // A listener on port 0 lets the system pick a free port, which is read and then
                // released so HttpListener can bind to it.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                BaseUrl = $"http://127.0.0.1:{port}/collector/1.0/";
                var listener = new HttpListener();
                listener.Prefixes.Add(BaseUrl);
                listener.Start();
                // A background thread does not keep the test process alive once the tests finish.
                new Thread(() =>
                {
                    while (true)
                    {
                        var ctx = listener.GetContext();
                        var path = ctx.Request.Url.AbsolutePath;
                        // Each request is recorded as method and path, e.g. "GET
                        // /collector/1.0/ping/".
                        lock (Requests) Requests.Add(ctx.Request.HttpMethod + " " + path);
                        var body = new MemoryStream();
                        ctx.Request.InputStream.CopyTo(body);
                        byte[] answer = Encoding.ASCII.GetBytes("127.0.0.1");
                        if (path.EndsWith("/file/"))
                        {
                            Uploaded = Unzip(body.ToArray());
                            ctx.Response.StatusCode = Refuse ? 500 : 200;
                        }
                        ctx.Response.OutputStream.Write(answer);
                        ctx.Response.Close();
                    }
                }) { IsBackground = true }.Start();
            }

            static string Unzip(byte[] multipart)
            {
                // The gzip part starts at its magic bytes and runs to the closing boundary.
                var start = multipart.AsSpan().IndexOf(new byte[] { 0x1f, 0x8b });
                using var gz = new GZipStream(new MemoryStream(multipart, start, multipart.Length - start), CompressionMode.Decompress);
                var text = new MemoryStream();
                // Decompression may fail on the bytes that follow the gzip data. Any text decoded
                // before the failure is kept.
                try { gz.CopyTo(text); } catch (InvalidDataException) { }
                return Encoding.UTF8.GetString(text.ToArray());
            }
        }

        static UsageLogTests()
        {
            // A rotateLines of 3 matches the first test: the third write empties bflog.log and
            // uploads all three lines.
            Lib.Initialize("client-1", 3, 72, "TestApp", "1.0.0(1)", BfConstParam.BFIRST_LOG_VERSION_100, Server.BaseUrl, LogBase);
        }

        /// <summary>
        /// Waiting on the task makes sure the write, and any rotation or upload it starts, is done
        /// before the asserts run.
        /// </summary>
        static void Write(string screen) => Lib.WriteLog(new Dictionary<string, string> { ["screen"] = screen }).Wait();

        /// <summary>
        /// A missing log file counts as no lines.
        /// </summary>
        static string[] LogLines() => File.Exists(Path.Combine(LogDir, "bflog.log"))
            ? File.ReadAllLines(Path.Combine(LogDir, "bflog.log")) : new string[0];

        [Fact]
        public void WritesJsonLinesThenRotatesAndUploadsToTheCollector()
        {
            Lib.SetPermission(true);
            Write("EULA");
            var line = Assert.Single(LogLines());
            var entry = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(line);
            Assert.Equal("EULA", entry["screen"]);

            Write("PP");
            Write("SelectDevice");

            // After the third write the file has rotated: the library first pings, then posts the
            // file, and afterwards the ready folder is empty.
            Assert.Empty(LogLines());
            Assert.Equal(new[] { "GET /collector/1.0/ping/", "POST /collector/1.0/file/" }, Server.Requests.TakeLast(2));
            Assert.Contains("\"screen\":\"SelectDevice\"", Server.Uploaded);
            Assert.Equal(3, Server.Uploaded.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.Empty(Directory.GetFiles(ReadyDir));
        }

        [Fact]
        public void WritesNothingWithoutPermission()
        {
            var before = LogLines().Length;
            // Line counts are compared with the count before the write, because earlier tests may
            // have left lines in the shared file.
            Lib.SetPermission(false);
            Write("EULA");
            Assert.Equal(before, LogLines().Length);
        }

        [Fact]
        public void KeepsReadyFilesWhenTheUploadFails()
        {
            Lib.SetPermission(true);
            Server.Refuse = true;
            try
            {
                Write("EULA");
                Lib.ForceUpload().Wait();
                // The refused upload leaves the rotated EULA entry in the ready folder instead of
                // deleting it.
                Assert.Single(Directory.GetFiles(ReadyDir));
            }
            finally
            {
                // The finally block resets Refuse even if an assert fails, so later uploads are
                // not refused.
                Server.Refuse = false;
            }
            Write("PP");
            // The next upload sends the file kept from the refused attempt, which is why "EULA"
            // shows up in what the server received.
            Lib.ForceUpload().Wait();
            Assert.Empty(Directory.GetFiles(ReadyDir));
            Assert.Contains("\"screen\":\"EULA\"", Server.Uploaded);
        }
    }
}
