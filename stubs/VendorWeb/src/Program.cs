// Stand-in for the vendor's web services (model list, usage-log collector, transfer check, consent records): an HTTP proxy on 127.0.0.1.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace VendorWeb
{
    /// <summary>
    /// Usage: VendorWeb [--port 8888] [--out DIR] [--ca FILE] [--data FILE]. Plain http requests come
    /// with an absolute URI; https comes through CONNECT, answered with a certificate for the asked
    /// host signed by a CA made at start and written as PEM to the --ca file (default DIR/vendorweb-ca.pem).
    /// </summary>
    public static class Program
    {
        private static string dataFile, outDir;
        private static X509Certificate2 ca;
        private static readonly ConcurrentDictionary<string, X509Certificate2> certs = new ConcurrentDictionary<string, X509Certificate2>();
        private static readonly object fileLock = new object();

        public static void Main(string[] args)
        {
            var opt = new Dictionary<string, string> { ["--port"] = "8888", ["--out"] = "vendorweb-out", ["--data"] = Path.Combine(AppContext.BaseDirectory, "vendorweb.json") };
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                opt[args[i]] = args[i + 1];
            }
            outDir = Directory.CreateDirectory(opt["--out"]).FullName;
            dataFile = Path.GetFullPath(opt["--data"]);
            var caFile = Path.GetFullPath(opt.GetValueOrDefault("--ca", Path.Combine(outDir, "vendorweb-ca.pem")));

            var req = new CertificateRequest("CN=VendorWeb stand-in CA", ECDsa.Create(ECCurve.NamedCurves.nistP256), HashAlgorithmName.SHA256);
            req.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            req.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
            req.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(req.PublicKey, false));
            ca = req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
            File.WriteAllText(caFile, ca.ExportCertificatePem() + "\n");

            var listener = new TcpListener(IPAddress.Loopback, int.Parse(opt["--port"]));
            listener.Start();
            Console.WriteLine($"VendorWeb: listening on 127.0.0.1:{opt["--port"]}, CA {caFile}, data {dataFile}, output {outDir}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>Serves one connection: requests in turn, switching to TLS after a CONNECT.</summary>
        private static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    Stream s = client.GetStream();
                    var scheme = "http";
                    var peer = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
                    while (ReadLine(s) is string first && first != "")
                    {
                        var (method, target) = (first.Split(' ')[0], first.Split(' ')[1]);
                        var headers = new Dictionary<string, string>();
                        for (string l; !string.IsNullOrEmpty(l = ReadLine(s));)
                        {
                            headers[l[..l.IndexOf(':')].Trim().ToLowerInvariant()] = l[(l.IndexOf(':') + 1)..].Trim();
                        }
                        // A proxy would tunnel the bytes after CONNECT to the asked host; this
                        // stub ends the TLS itself, with a certificate from its own CA, and
                        // answers the requests inside. A client accepts this only if it trusts the
                        // CA file written at start.
                        if (method == "CONNECT")
                        {
                            s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                            var ssl = new SslStream(s);
                            ssl.AuthenticateAsServer(certs.GetOrAdd(target.Split(':')[0], MakeCert));
                            (s, scheme) = (ssl, "https");
                            continue;
                        }
                        var body = new MemoryStream();
                        if (headers.TryGetValue("content-length", out var length))
                        {
                            Copy(s, body, long.Parse(length));
                        }
                        else if (headers.GetValueOrDefault("transfer-encoding", "").Contains("chunked"))
                        {
                            for (long n; (n = Convert.ToInt64(ReadLine(s).Split(';')[0], 16)) > 0; ReadLine(s))
                            {
                                Copy(s, body, n);
                            }
                            while (!string.IsNullOrEmpty(ReadLine(s))) { }
                        }
                        var url = new Uri(target.StartsWith("/") ? $"{scheme}://{headers["host"]}{target}" : target);
                        (int, string, string) reply;
                        try
                        {
                            reply = Answer(method, url, headers, body.ToArray(), peer);
                        }
                        catch (Exception ex)
                        {
                            reply = (500, "text/plain", $"{ex.GetType().Name}: {ex.Message}");
                        }
                        var (status, type, answer) = reply;
                        Console.WriteLine($"VendorWeb: {method} {url} -> {status}");
                        var bytes = Encoding.UTF8.GetBytes(answer);
                        s.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {(HttpStatusCode)status}\r\nContent-Type: {type}\r\nContent-Length: {bytes.Length}\r\n\r\n"));
                        s.Write(bytes);
                        s.Flush();
                        if (headers.GetValueOrDefault("connection", "").Equals("close", StringComparison.OrdinalIgnoreCase))
                        {
                            break;
                        }
                    }
                }
                catch (IOException)
                {
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"VendorWeb: {ex.GetType().Name}: {ex.Message}");
                }
            }
        }

        /// <summary>Computes the answer to one request from the request and the data file.</summary>
        private static (int, string, string) Answer(string method, Uri url, Dictionary<string, string> headers, byte[] body, string peer)
        {
            var data = JsonNode.Parse(File.ReadAllText(dataFile), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            var query = HttpUtility.ParseQueryString(url.Query);
            var (host, path) = (url.Host, url.AbsolutePath);
            if (host is "update.vendor.example" or "qas.update.vendor.example" && path == "/device/redirect.aspx")
            {
                var result = Listed(data["unsupportedOS"], query["os"]) ? "0200" : Listed(data["unsupportedCountries"], query["country"]) ? "1010" : "0";
                var products = result == "0" ? new XElement("ProductList", data["products"].AsArray().Select(p => new XElement("Product", new XElement("Name", (string)p)))) : null;
                return (200, "text/xml; charset=utf-8", new XDocument(new XElement("ProductInfo", new XElement("Result", result), products)).ToString());
            }
            if (host is "logs.example" or "qas.logs.example" && path == "/collector/1.0/ping/")
            {
                return (200, "text/plain", peer);
            }
            if (host is "logs.example" or "qas.logs.example" && path == "/collector/1.0/file/" && method == "POST")
            {
                // Multipart form: the part named "file" holds the gzip of the log lines.
                var boundary = "--" + Regex.Match(headers.GetValueOrDefault("content-type", ""), "boundary=\"?([^\";]+)").Groups[1].Value;
                foreach (var part in Encoding.Latin1.GetString(body).Split(boundary))
                {
                    int i = part.IndexOf("\r\n\r\n");
                    if (i < 0 || !part[..i].Contains("name=\"file\""))
                    {
                        continue;
                    }
                    using var reader = new StreamReader(new GZipStream(new MemoryStream(Encoding.Latin1.GetBytes(part[(i + 4)..^2])), CompressionMode.Decompress));
                    Append("usage-log.jsonl", reader.ReadToEnd());
                }
                return (200, "text/plain", "OK");
            }
            if (host == "check-transfer.vendor.example" && path == "/api/ActCheckTransfer")
            {
                var country = query["country"] ?? string.Empty;
                var permitted = (bool?)data["transferPermitted"]?[country] ?? false;
                var answer = new JsonObject
                {
                    ["TransferPermitFlg"] = new JsonObject { ["EULAtoJapan"] = permitted ? "true" : "false" },
                    ["JudgeCountryMethod"] = "Parameter",
                    ["Version"] = "1.0",
                    ["UserCountry"] = country,
                };
                return (200, "application/json", answer.ToJsonString());
            }
            // Consent records from LAMgmtLib: POST https://{GlobalDeviceEndpoint}/{IdScope}/devices/{Id}/consents
            var consent = Regex.Match(path, "^/([^/]+)/devices/([^/]+)/consents$");
            if (host == "global.azure-devices-provisioning.net" && consent.Success && method == "POST")
            {
                var record = JsonNode.Parse(body).AsObject();
                record["IdScope"] = Uri.UnescapeDataString(consent.Groups[1].Value);
                record["DeviceId"] = Uri.UnescapeDataString(consent.Groups[2].Value);
                var line = record.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
                Append("consents.jsonl", line + "\n");
                return (200, "application/json", line);
            }
            // This stub answers requests for any other host or path with 404, where a proxy would
            // forward them to the real server.
            return (404, "text/plain", "Not Found");
        }

        private static bool Listed(JsonNode list, string value) => list?.AsArray().Any(x => (string)x == value) ?? false;

        private static void Append(string file, string text)
        {
            lock (fileLock)
            {
                File.AppendAllText(Path.Combine(outDir, file), text);
            }
        }

        private static X509Certificate2 MakeCert(string host)
        {
            var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var req = new CertificateRequest("CN=" + host, key, HashAlgorithmName.SHA256);
            var san = new SubjectAlternativeNameBuilder();
            san.AddDnsName(host);
            req.CertificateExtensions.Add(san.Build());
            req.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            req.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromCertificate(ca, true, false));
            var serial = RandomNumberGenerator.GetBytes(16);
            serial[0] &= 0x7F;
            return req.Create(ca, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1), serial).CopyWithPrivateKey(key);
        }

        /// <summary>One CRLF-ended line, without the CRLF; null at the end of the stream.</summary>
        private static string ReadLine(Stream s)
        {
            var line = new StringBuilder();
            for (int b; (b = s.ReadByte()) != '\n'; line.Append((char)b))
            {
                if (b < 0)
                {
                    return null;
                }
            }
            return line.ToString().TrimEnd('\r');
        }

        private static void Copy(Stream s, Stream to, long count)
        {
            var buffer = new byte[count];
            s.ReadExactly(buffer);
            to.Write(buffer);
        }
    }
}
