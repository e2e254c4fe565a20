/*
 * Parses HTTP content into a tree. Content whose media type is multipart/mixed becomes a
 * BrMultipartContents holding its parts; anything else becomes a BrMultipartContent with its
 * headers and raw bytes. CreateProcess reads the body, cuts it into lines at CRLF, and groups the
 * lines between boundary markers. It turns each group's header lines into a new StreamContent's
 * headers and its body lines back into bytes, then calls itself on that content, so nested
 * multipart/mixed parts are parsed the same way. A part with a malformed header block makes that
 * level of the parse return null.
 */
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Text;
using System.Net.Mime;
using System.Linq;
using System.Threading.Tasks;
using System;

namespace Norvirex.Connection.Network.DataControlHttp
{
    public class BrMultipartContentBase
    {
        public HttpContentHeaders Headers { get; private set; }

        /// <summary>
        /// Returns the first Content-ID value, or "" when the header is absent.
        /// </summary>
        public string ContentID
        {
            get
            {
                string ret = "";
                if (Headers.Contains("Content-ID"))
                {
                    foreach (string key in Headers.GetValues("Content-ID"))
                    {
                        ret = key;
                        break;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// The full Content-Type string with its parameters, such as the boundary, or "" when there
        /// is none.
        /// </summary>
        public String ContentType
        {
            get
            {
                String ret = "";
                if (Headers.ContentType != null)
                {
                    ret = Headers.ContentType.ToString();
                }

                return ret;
            }
        }

        /// <summary>
        /// Takes everything after the first "name=" in the Content-Disposition text, trimmed and
        /// with all double quotes removed. For example, form-data; name="scan" gives scan. Because
        /// the search is plain text, "filename=" also matches. Returns "" without a
        /// Content-Disposition header, and null when that header has no "name=".
        /// </summary>
        public String BodyName
        {
            get
            {
                String ret = "";
                if (Headers.ContentDisposition != null)
                {
                    String contentDisposition = Headers.ContentDisposition.ToString();
                    String token = "name=";
                    int nameIdx = contentDisposition.IndexOf(token);
                    if (nameIdx < 0)
                    {
                        return null;
                    }
                    int valueIdx = nameIdx + token.Length;
                    ret = contentDisposition.Substring(valueIdx).Trim().Replace("\"", "");
                }

                return ret;
            }
        }

        public virtual bool IsMultipart
        {
            get { return false; }
        }

        protected BrMultipartContentBase(HttpContentHeaders header)
        {
            this.Headers = header;
        }
    }

    public class BrMultipartContent : BrMultipartContentBase
    {
        public byte[] ContentBody { get; private set; }

        internal BrMultipartContent(HttpContentHeaders header, byte[] body) : base(header)
        {
            this.ContentBody = body;
        }
    }

    public class BrMultipartContents : BrMultipartContentBase
    {
        private const int CRLF_BYTE_LENGTH = 2;

        private const string MEDIA_TYPE_MULTIPART_MIXED = "multipart/mixed";
        private const string CRLF = "\r\n";
        private static readonly string[] CRLF_SEPARATOR = { CRLF };
        private const string BOUNDARY_HYPHEN = "--";

        public List<BrMultipartContentBase> Contents { get; private set; }

        public string Boundary
        {
            // Read from this content's own Content-Type string through
            // System.Net.Mime.ContentType.
            get { return ParseBoundary(this.ContentType); }
        }

        public override bool IsMultipart
        {
            get { return true; }
        }

        private BrMultipartContents(HttpContentHeaders header) : base(header)
        {
            this.Contents = new List<BrMultipartContentBase>();
        }

        static private String ParseBoundary(String contentType)
        {
            ContentType ct = new System.Net.Mime.ContentType(contentType);

            return ct.Boundary;
        }

        /// <summary>
        /// Returns null when the content is not multipart/mixed or has no boundary parameter,
        /// because CreateProcess then yields a single part or null.
        /// </summary>
        public static async Task<BrMultipartContents> Create(StreamContent streamContent)
        {
            BrMultipartContentBase result = await CreateProcess(streamContent).ConfigureAwait(false);
            if (result is BrMultipartContents)
            {
                return (BrMultipartContents)result;
            }
            return null;
        }

        public static async Task<BrMultipartContentBase> CreateProcess(StreamContent streamContent)
        {
            System.Net.Http.Headers.MediaTypeHeaderValue contentType = streamContent.Headers.ContentType;
            // The media type is compared case-insensitively, so "Multipart/Mixed" also takes the
            // multipart path.
            if (contentType == null || !contentType.MediaType.Equals(MEDIA_TYPE_MULTIPART_MIXED, StringComparison.OrdinalIgnoreCase))
            {
                // The string result is discarded; only the bytes read next are kept with the
                // headers.
                await streamContent.ReadAsStringAsync().ConfigureAwait(false);

                HttpContentHeaders headers = streamContent.Headers;
                byte[] body = await streamContent.ReadAsByteArrayAsync().ConfigureAwait(false);

                return new BrMultipartContent(headers, body);

            }

            NameValueHeaderValue boundaryNameValue = contentType.Parameters.FirstOrDefault(value => value.Name.Equals("boundary", StringComparison.OrdinalIgnoreCase));
            // Without a boundary parameter the content cannot be split, and null is returned.
            if (boundaryNameValue == null)
            {
                return null;
            }
            string boundary = boundaryNameValue.Value;

            BrMultipartContents resultContents = new BrMultipartContents(streamContent.Headers);
            using (Stream inputStream = await streamContent.ReadAsStreamAsync().ConfigureAwait(false))
            using (StreamReader streamReader = new StreamReader(inputStream, Encoding.Latin1))
            {
                // The whole body is decoded as Latin-1, one character a byte, and split on CRLF
                // only. Part bodies are rebuilt from this text with the same encoding, so every
                // byte comes back as it was.
                String[] lines = streamReader.ReadToEnd().Split(CRLF_SEPARATOR, StringSplitOptions.None);

                // With boundary "b", a part starts at a line equal to "--b" and the parse ends at
                // "--b--". Lines must match exactly, so a boundary line with trailing spaces is
                // not recognized.
                String currentBoundary = BOUNDARY_HYPHEN + boundary;
                String lastBoundary = BOUNDARY_HYPHEN + boundary + BOUNDARY_HYPHEN;

                List<List<String>> parts = new List<List<String>>();
                List<String> currentList = null;
                bool inBody = false;
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i];

                    if (line.Equals(currentBoundary))
                    {
                        // A new boundary closes the part being collected and resets inBody. It
                        // starts the next part with the boundary line as its first entry, which
                        // the header loop later skips by starting at index 1.
                        if (currentList != null)
                        {
                            parts.Add(currentList);
                        }
                        currentList = new List<string>();
                        currentList.Add(line);
                        inBody = false;
                        continue;
                    }
                    if (line.Equals(lastBoundary))
                    {
                        // The closing marker stores the last part and stops, so anything after it
                        // is dropped. If no closing marker appears, the part after the last
                        // opening boundary is never added to parts.
                        parts.Add(currentList);
                        break;
                    }
                    // Lines before the first boundary are a preamble and are ignored.
                    if (currentList == null)
                    {
                        continue;
                    }
                    // A line starting with a space or tab continues the previous line, with one
                    // space between; "A: b" followed by "\tc" gives "A: b c". This applies to
                    // header lines only; body lines are kept as they are.
                    if (!inBody && (line.StartsWith(" ") || line.StartsWith("\t")))
                    {
                        string newLine = currentList.Last() + " " + line.Substring(1);
                        currentList[currentList.Count - 1] = newLine;
                    }
                    else
                    {
                        // The first empty line ends the header block; after it, lines starting
                        // with whitespace are no longer folded.
                        if (line.Length == 0)
                        {
                            inBody = true;
                        }
                        currentList.Add(line);
                    }
                }

                foreach (List<string> part in parts)
                {
                    // Each part becomes its own StreamContent over a MemoryStream, so its headers
                    // get typed parsing and CreateProcess can treat it like a top-level body.
                    MemoryStream memoryStream = new MemoryStream();
                    using (StreamContent innerStreamContent = new StreamContent(memoryStream))
                    {

                        int bodyStartLine = -1;
                        // Header lines are split on ':' and must give exactly two pieces, while an
                        // empty line marks where the body begins. Any other line, including a
                        // header whose value holds a colon, makes this call return null.
                        for (int i = 1; i < part.Count; ++i)
                        {
                            String line = part[i];
                            String[] nameValue = line.Split(':');
                            if (nameValue.Length != 2)
                            {
                                if (line.Length == 0)
                                {
                                    bodyStartLine = i + 1;
                                }
                                else
                                {
                                    return null;
                                }

                                // A blank line that is the part's last line leaves no body line,
                                // and that case also returns null.
                                if (bodyStartLine < part.Count)
                                {
                                    break;
                                }

                                return null;
                            }
                            String key = nameValue[0].Trim();
                            String value = nameValue[1].Trim();
                            // Add parses known content headers such as Content-Type, and throws
                            // FormatException on a value it cannot parse.
                            innerStreamContent.Headers.Add(key, value);
                        }

                        // Body lines are rejoined with CRLF between them but none after the last.
                        // For example, lines "abc" and "def" give "abc\r\ndef", so the CRLF before
                        // the next boundary is left out of the body.
                        StringBuilder body = new StringBuilder();
                        for (int i = bodyStartLine; i < part.Count; i++)
                        {
                            String line = part[i];
                            if (body.Length == 0)
                            {
                                body.Append(line);
                            }
                            else
                            {
                                body.Append(CRLF + line);
                            }
                        }
                        byte[] bodyBytes = Encoding.Latin1.GetBytes(body.ToString());

                        memoryStream.Write(bodyBytes, 0, bodyBytes.Length);
                        // Rewound so that the recursive call reads the body from its first byte.
                        memoryStream.Seek(0, SeekOrigin.Begin);

                        // The recursion returns a BrMultipartContent for a plain part or a
                        // BrMultipartContents for a nested multipart/mixed part. A null result
                        // from a nested parse is added to Contents as null.
                        resultContents.Contents.Add(await CreateProcess(innerStreamContent).ConfigureAwait(false));
                    }
                }
            }
            return resultContents;
        }
    }
}
