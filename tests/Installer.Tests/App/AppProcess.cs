using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Installer.Tests.MacApp
{
    /// <summary>
    /// The built app (MainClass, AppDelegate and its main loop) as a process started the way the
    /// README starts it: in 001_InstallerMac, stubs/bin first on PATH, a fresh HOME whose external
    /// setting file points discovery at 127.0.0.1, web traffic through a proxy on 127.0.0.1 (the
    /// VendorWeb stand-in, or a closed port). Commands go to its standard input; the windows it
    /// prints are read back.
    /// </summary>
    public sealed class AppProcess : IDisposable
    {
        private static readonly string RepoRoot = FindRepoRoot();
        private readonly Process process;
        private readonly int port = FreePort();
        private Process vendorWeb;
        private readonly StringBuilder output = new StringBuilder();
        private int mark;

        /// <summary>
        /// environment: more variables for the app (e.g. SETUPWIZARD_EXIT_CODE).
        /// </summary>
        public AppProcess(string lang = "en_US.UTF-8", bool withVendorWeb = false, params (string Name, string Value)[] environment)
        {
            Home = Directory.CreateTempSubdirectory("app-home").FullName;
            var settings = Directory.CreateDirectory(Path.Combine(Home, "Library", "Application Support", "com.example.setupassistant")).FullName;
            File.WriteAllText(Path.Combine(settings, "ExternalSettingFile"), "{\"DiscoveryAddress\":\"127.0.0.1\"}");
            if (withVendorWeb)
            {
                StartVendorWeb();
            }

            var start = new ProcessStartInfo("dotnet") { ArgumentList = { Path.Combine(AppContext.BaseDirectory, "Installer.Mac.dll") }, WorkingDirectory = Path.Combine(RepoRoot, "001_InstallerMac") };
            start.Environment["HOME"] = Home;
            start.Environment["LANG"] = lang;
            foreach (var (name, value) in environment)
            {
                start.Environment[name] = value;
            }

            start.Environment["PATH"] = Path.Combine(RepoRoot, "stubs", "bin") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
            start.Environment["http_proxy"] = start.Environment["https_proxy"] = "http://127.0.0.1:" + port;
            start.Environment["no_proxy"] = "127.0.0.1,localhost";
            start.Environment["SSL_CERT_FILE"] = Path.Combine(VendorWebOut, "vendorweb-ca.pem");
            process = Start(start);
            process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
        }

        public string Home { get; }

        /// <summary>
        /// Where the VendorWeb stand-in writes its CA and what it records (consents.jsonl,
        /// usage-log.jsonl).
        /// </summary>
        public string VendorWebOut => Path.Combine(Home, "vendorweb");

        public string RepoPath(params string[] parts) => Path.Combine(RepoRoot, Path.Combine(parts));

        /// <summary>
        /// Starts the VendorWeb stand-in on the app's proxy port.
        /// </summary>
        public void StartVendorWeb(string data = null)
        {
            vendorWeb = Start(new ProcessStartInfo("dotnet") { ArgumentList = { Path.Combine(AppContext.BaseDirectory, "VendorWeb.dll"), "--port", port.ToString(), "--out", VendorWebOut, "--data", data ?? RepoPath("stubs", "VendorWeb", "vendorweb.json") } });
            vendorWeb.StandardOutput.ReadLine();
        }

        public bool Exited(int milliseconds = 10000) => process.WaitForExit(milliseconds);

        /// <summary>
        /// The text of a file the stand-ins or the app write, once it holds the text (so many times).
        /// </summary>
        public string WaitForFile(string path, string text, int times = 1)
        {
            for (var deadline = DateTime.UtcNow.AddSeconds(30); ; Thread.Sleep(100))
            {
                var seen = File.Exists(path) ? File.ReadAllText(path) : string.Empty;
                if (seen.Split(text).Length > times)
                {
                    return seen;
                }

                Assert.True(DateTime.UtcNow < deadline, $"Waited for {text} in {path}; it holds:\n{seen}");
            }
        }

        public void Send(string command) => process.StandardInput.WriteLine(command);

        /// <summary>
        /// The output printed since the last wait, once it holds all the texts; the next wait
        /// looks after the place where the last of them was first seen.
        /// </summary>
        public string WaitFor(params string[] texts)
        {
            for (var deadline = DateTime.UtcNow.AddSeconds(30); ; Thread.Sleep(50))
            {
                string seen;
                lock (output) seen = output.ToString(mark, output.Length - mark);
                if (Array.TrueForAll(texts, seen.Contains))
                {
                    lock (output) mark += texts.Max(t => seen.IndexOf(t) + t.Length);
                    return seen;
                }

                Assert.True(DateTime.UtcNow < deadline, $"Waited for {string.Join(", ", texts)}; the app printed:\n{seen}");
            }
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                Send("quit");
                if (!process.WaitForExit(10000))
                {
                    process.Kill();
                }
            }

            vendorWeb?.Kill();
            vendorWeb?.WaitForExit();
            Directory.Delete(Home, true);
        }

        private static Process Start(ProcessStartInfo info)
        {
            info.RedirectStandardInput = info.RedirectStandardOutput = true;
            info.StandardOutputEncoding = Encoding.UTF8;
            return Process.Start(info);
        }

        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string FindRepoRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Installer.sln")))
            {
                dir = dir.Parent;
            }

            return dir.FullName;
        }
    }
}
