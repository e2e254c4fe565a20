// Stand-in for the vendor's network printer: its web API over HTTPS on 127.0.0.1:443, with Digest authentication.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace Printer
{
    /// <summary>
    /// Serves TLS with a self-signed certificate made at start. Every request needs Digest
    /// authentication (RFC 7616, MD5, qop=auth) with the password of the data file's "https" section,
    /// under any user name. A POST with X-HTTP-Method-Override is handled as that method. The paths
    /// go to SerioApi (/serio_smp) and PhoenixApi (/phoenix); what they are sent is kept in memory.
    /// </summary>
    public sealed class HttpsService : TcpPort
    {
        /// <summary>
        /// Serves a printer's web API over TLS, using a self-signed ECDSA P-256 certificate for the
        /// loopback address that is made in the constructor and valid from a day before start for a
        /// year. The constructor also reads the data file's "https" section for the password and
        /// for SerioApi and PhoenixApi, which share the one SerioApi. Serve reads requests in turn
        /// on one connection, taking the body by Content-Length or by chunks. A request without a
        /// valid Digest answer gets a 401 and a fresh nonce, which is remembered for later checks.
        /// Other requests go to Serio or Phoenix by path prefix, and their exceptions become a 500.
        /// The loop ends on "Connection: close", an empty request line, the end of the stream, or
        /// an I/O or TLS error.
        /// </summary>
        public const int DefaultPort = 443;
        private const string Realm = "printer";

        private readonly X509Certificate2 _certificate;
        private readonly string _password;
        private readonly ConcurrentDictionary<string, bool> _nonces = new ConcurrentDictionary<string, bool>();

        public SerioApi Serio { get; }
        public PhoenixApi Phoenix { get; }

        /// <summary>
        /// port 0 takes a free port (tests).
        /// </summary>
        public HttpsService(PrinterData data, string dataFile, int port = DefaultPort) : base(port, "HTTPS")
        {
            var section = JsonNode.Parse(File.ReadAllText(dataFile))["https"];
            _password = (string)section["password"];
            Serio = new SerioApi(section);
            Phoenix = new PhoenixApi(section, data, Serio);
            var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256);
            var san = new SubjectAlternativeNameBuilder();
            san.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(san.Build());
            _certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        }

        public void Start()
        {
            Run();
        }

        /// <summary>
        /// Serves the requests of one connection in turn.
        /// </summary>
        protected override void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var s = new SslStream(client.GetStream());
                    s.AuthenticateAsServer(_certificate);
                    while (ReadLine(s) is string first && first != "")
                    {
                        var (method, target) = (first.Split(' ')[0], first.Split(' ')[1]);
                        var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        for (string l; !string.IsNullOrEmpty(l = ReadLine(s));)
                        {
                            headers[l[..l.IndexOf(':')].Trim()] = l[(l.IndexOf(':') + 1)..].Trim();
                        }
                        var body = new MemoryStream();
                        if (headers.TryGetValue("Content-Length", out var length))
                        {
                            var buffer = new byte[long.Parse(length)];
                            s.ReadExactly(buffer);
                            body.Write(buffer);
                        }
                        else if (headers.GetValueOrDefault("Transfer-Encoding", "").Contains("chunked"))
                        {
                            for (int n; (n = Convert.ToInt32(ReadLine(s).Split(';')[0], 16)) > 0; ReadLine(s))
                            {
                                var buffer = new byte[n];
                                s.ReadExactly(buffer);
                                body.Write(buffer);
                            }
                            while (!string.IsNullOrEmpty(ReadLine(s))) { }
                        }
                        HttpsReply reply;
                        var extra = "";
                        if (!Authorized(method, headers.GetValueOrDefault("Authorization")))
                        {
                            var nonce = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                            _nonces[nonce] = true;
                            extra = $"WWW-Authenticate: Digest realm=\"{Realm}\", qop=\"auth\", algorithm=MD5, nonce=\"{nonce}\"\r\n";
                            reply = HttpsReply.Text(401, "text/plain", "Unauthorized");
                        }
                        else
                        {
                            var effective = method == "POST" && headers.TryGetValue("X-HTTP-Method-Override", out var over) ? over.ToUpperInvariant() : method;
                            try
                            {
                                reply = Answer(effective, target, body.ToArray());
                            }
                            catch (Exception ex)
                            {
                                reply = HttpsReply.Text(500, "text/plain", $"{ex.GetType().Name}: {ex.Message}");
                            }
                        }
                        bool close = headers.GetValueOrDefault("Connection", "").Equals("close", StringComparison.OrdinalIgnoreCase);
                        var head = $"HTTP/1.1 {reply.Status} {(HttpStatusCode)reply.Status}\r\n{extra}" + (close ? "Connection: close\r\n" : "") +
                                   (reply.ContentType != null ? $"Content-Type: {reply.ContentType}\r\n" : "") +
                                   $"Content-Length: {reply.Body.Length}\r\n\r\n";
                        s.Write(Encoding.ASCII.GetBytes(head));
                        s.Write(reply.Body);
                        s.Flush();
                        if (close)
                        {
                            break;
                        }
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is System.Security.Authentication.AuthenticationException)
                {
                }
            }
        }

        private HttpsReply Answer(string method, string target, byte[] body)
        {
            var path = target.Split('?')[0];
            var query = target.Contains('?')
                ? target[(target.IndexOf('?') + 1)..].Split('&', StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => p.Split('=', 2)).ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "")
                : new Dictionary<string, string>();
            if (path.StartsWith("/serio_smp/"))
            {
                return Serio.Answer(method, path["/serio_smp/".Length..], query, body);
            }
            if (path.StartsWith("/phoenix/"))
            {
                return Phoenix.Answer(method, path["/phoenix/".Length..], query, body);
            }
            return HttpsReply.Text(404, "text/plain", "Not Found");
        }

        /// <summary>
        /// Checks a Digest answer to one of our nonces (RFC 7616 section 3.4.1, MD5, with or without
        /// qop=auth) against the password, with the request's own method and the user it names.
        /// </summary>
        private bool Authorized(string method, string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Digest ", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            var p = new Dictionary<string, string>();
            foreach (var part in SplitParameters(authorization[7..]))
            {
                var eq = part.IndexOf('=');
                if (eq > 0)
                {
                    p[part[..eq].Trim().ToLowerInvariant()] = part[(eq + 1)..].Trim().Trim('"');
                }
            }
            string Get(string name) => p.GetValueOrDefault(name, "");
            if (!_nonces.ContainsKey(Get("nonce")) || Get("realm") != Realm)
            {
                return false;
            }
            var ha1 = Md5($"{Get("username")}:{Realm}:{_password}");
            var ha2 = Md5($"{method}:{Get("uri")}");
            var expected = p.ContainsKey("qop")
                ? Md5($"{ha1}:{Get("nonce")}:{Get("nc")}:{Get("cnonce")}:{Get("qop")}:{ha2}")
                : Md5($"{ha1}:{Get("nonce")}:{ha2}");
            return expected == Get("response").ToLowerInvariant();
        }

        /// <summary>
        /// Splits on the commas outside quoted strings.
        /// </summary>
        private static IEnumerable<string> SplitParameters(string text)
        {
            var current = new StringBuilder();
            bool quoted = false;
            foreach (var c in text)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }
                if (c == ',' && !quoted)
                {
                    yield return current.ToString();
                    current.Clear();
                    continue;
                }
                current.Append(c);
            }
            yield return current.ToString();
        }

        private static string Md5(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        /// <summary>
        /// One CRLF-ended line, without the CRLF; null at the end of the stream.
        /// </summary>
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
    }

    /// <summary>
    /// One answer: status, content type (none when null) and body.
    /// </summary>
    public sealed class HttpsReply
    {
        public int Status { get; set; }
        public string ContentType { get; set; }
        public byte[] Body { get; set; } = new byte[0];

        public static HttpsReply Text(int status, string contentType, string text)
        {
            return new HttpsReply { Status = status, ContentType = contentType, Body = Encoding.UTF8.GetBytes(text) };
        }
    }
}
