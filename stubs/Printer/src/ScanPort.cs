// Stand-in for the vendor's network printer: its scan command port on TCP 127.0.0.1:54921.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Printer
{
    /// <summary>
    /// The scan command server, from the data file's "scan" section. It greets each connection
    /// with "+OK", then answers its commands (ESC letter ... 0x80): Q with the configuration
    /// block, S with 0x80 for a source it has (else 0xD2, invalid selector), X with the pages in
    /// the feeder scanned in the 2010 block format, one uncompressed block per line, in the asked
    /// mode, resolution and area; the feeder is then empty, and a scan of an empty feeder gets
    /// 0xC2 (no paper). Anything else gets 0xD0 (invalid command).
    /// </summary>
    public sealed class ScanPort : TcpPort
    {
        public const int DefaultPort = 54921;

        private const byte Escape = 0x1B, Terminator = 0x80;
        private const byte NoPaper = 0xC2, InvalidCommand = 0xD0, InvalidSelector = 0xD2;
        private const byte PageEnd = 0x82, AllPagesEnd = 0x80;
        private const int ColorMonochrome = 0, ColorRgb = 4;

        /// <summary>
        /// Where each configuration value goes in the 70-byte reply: offset and bytes per number
        /// (little-endian); a list fills consecutive places. modes' bits: 1 TEXT, 2 ERRDIF,
        /// 4 GRAY256, 16 CGRAY. Sizes are in tenths of a millimetre.
        /// </summary>
        private static readonly Dictionary<string, (int Offset, int Size)> ConfigurationLayout = new Dictionary<string, (int, int)>
        {
            ["protocol"] = (0, 1), ["modes"] = (2, 1), ["dpiType"] = (11, 1), ["modelSize"] = (12, 1),
            ["fbAlignment"] = (13, 1), ["adfAlignment"] = (15, 1), ["specialModes"] = (17, 1), ["longEdge"] = (18, 1),
            ["errorDetect"] = (19, 1), ["carrier"] = (20, 1), ["edges"] = (21, 1), ["pushScan"] = (25, 1),
            ["groundColorCorrection"] = (26, 1), ["fbMaxSize"] = (27, 2), ["adfSimplexMaxSize"] = (31, 2),
            ["adfDuplexMaxSize"] = (35, 2), ["adfSimplexMinSize"] = (39, 2), ["adfDuplexMinSize"] = (43, 2),
            ["sideMargin"] = (47, 2), ["fbOpticalResolution"] = (54, 2), ["adfSimplexOpticalResolution"] = (58, 2),
            ["adfDuplexOpticalResolution"] = (62, 2), ["adfCapacity"] = (67, 2), ["pageCountsSpecify"] = (69, 1),
        };

        private readonly byte[] _configuration = new byte[70];
        private readonly List<string> _sources;
        private readonly int _pageDpi, _pageWidth, _pageHeight;
        private readonly byte[][] _bands;
        private int _documents;

        private ScanPort(string dataFile, int port) : base(port, "scan port")
        {
            using (var document = JsonDocument.Parse(File.ReadAllText(dataFile)))
            {
                var scan = document.RootElement.GetProperty("scan");
                foreach (var value in scan.GetProperty("configuration").EnumerateObject())
                {
                    var (offset, size) = ConfigurationLayout[value.Name];
                    var numbers = value.Value.ValueKind == JsonValueKind.Array ? value.Value.EnumerateArray().Select(n => n.GetInt32()) : new[] { value.Value.GetInt32() };
                    foreach (var number in numbers)
                    {
                        for (int i = 0; i < size; i++, offset++)
                        {
                            _configuration[offset] = (byte)(number >> (8 * i));
                        }
                    }
                }
                _sources = scan.GetProperty("paperSources").EnumerateArray().Select(s => s.GetString()).ToList();
                _documents = scan.GetProperty("adfDocuments").GetInt32();
                var page = scan.GetProperty("page");
                _pageDpi = page.GetProperty("dpi").GetInt32();
                _pageWidth = page.GetProperty("width").GetInt32();
                _pageHeight = page.GetProperty("height").GetInt32();
                _bands = page.GetProperty("bands").EnumerateArray().Select(b => Convert.FromHexString(b.GetString())).ToArray();
            }
        }

        /// <summary>
        /// Serves the data file's scanner on 127.0.0.1:port (0 takes a free port) until disposed.
        /// </summary>
        public static ScanPort Start(string dataFile, int port = DefaultPort)
        {
            var scanPort = new ScanPort(dataFile, port);
            scanPort.Run();
            return scanPort;
        }

        protected override void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    stream.Write(Encoding.ASCII.GetBytes("+OK 200\r\n"));
                    byte[] command;
                    while ((command = ReadCommand(stream)) != null)
                    {
                        stream.Write(Answer(command));
                    }
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }

        /// <summary>
        /// The bytes up to the terminator, or null at the end of the stream.
        /// </summary>
        private static byte[] ReadCommand(Stream stream)
        {
            var command = new MemoryStream();
            int b;
            while ((b = stream.ReadByte()) != Terminator)
            {
                if (b < 0)
                {
                    return null;
                }
                command.WriteByte((byte)b);
            }
            return command.ToArray();
        }

        private byte[] Answer(byte[] command)
        {
            try
            {
                return AnswerCommand(command);
            }
            catch (Exception)
            {
                // A command it can't read.
                return new[] { InvalidCommand };
            }
        }

        private byte[] AnswerCommand(byte[] command)
        {
            if (command.Length < 2 || command[0] != Escape)
            {
                return new[] { InvalidCommand };
            }
            var lines = Encoding.ASCII.GetString(command, 2, command.Length - 2).Split('\n', StringSplitOptions.RemoveEmptyEntries);
            switch ((char)command[1])
            {
                case 'Q':
                    return new byte[] { 0xC1, 0x00, (byte)(_configuration.Length + 1) }.Concat(_configuration).ToArray();
                case 'S':
                    return new[] { lines.Length == 1 && _sources.Contains(lines[0]) ? Terminator : InvalidSelector };
                case 'X':
                    return Scan(lines.Select(l => l.Split('=', 2)).ToDictionary(kv => kv[0], kv => kv[1]));
                default:
                    return new[] { InvalidCommand };
            }
        }

        /// <summary>
        /// The pages in the feeder, in the mode (M=), resolution (R=) and area (A=, pixels at that
        /// resolution, end exclusive, cut to the page) asked for.
        /// </summary>
        private byte[] Scan(Dictionary<string, string> parameters)
        {
            int documents = Interlocked.Exchange(ref _documents, 0);
            if (documents == 0)
            {
                return new[] { NoPaper };
            }
            var resolution = parameters["R"].Split(',').Select(int.Parse).ToArray();
            var area = parameters["A"].Split(',').Select(int.Parse).ToArray();
            parameters.TryGetValue("M", out var mode);
            int width = Math.Min(area[2], _pageWidth * resolution[0] / _pageDpi) - area[0];
            int height = Math.Min(area[3], _pageHeight * resolution[1] / _pageDpi) - area[1];

            var reply = new MemoryStream();
            for (int page = 1; page <= documents; page++)
            {
                for (int y = 0; y < height; y++)
                {
                    // The page is bands of colour from top to bottom.
                    var color = _bands[(area[1] + y) * _pageDpi / resolution[1] * _bands.Length / _pageHeight];
                    var rgb = Enumerable.Range(0, width * 3).Select(i => color[i % 3]).ToArray();
                    var gray = Enumerable.Repeat((byte)((color[0] * 299 + color[1] * 587 + color[2] * 114) / 1000), width).ToArray();
                    byte[] line = rgb;
                    int colorType = ColorRgb;
                    if (mode == "GRAY256" || mode == "TEXT" || mode == "ERRDIF")
                    {
                        colorType = ColorMonochrome;
                        line = mode == "GRAY256" ? gray : Enumerable.Range(0, (width + 7) / 8)
                            .Select(i => (byte)Enumerable.Range(0, 8).Where(bit => i * 8 + bit < width && gray[i * 8 + bit] < 128).Sum(bit => 0x80 >> bit))
                            .ToArray();
                    }
                    // Header: a data block (bit 7 clear) that isn't all white (bit 6), its colour
                    // in bits 2-4 and no compression in bits 0-1.
                    reply.WriteByte((byte)(0x40 | colorType << 2));
                    WriteExtraHeader(reply, page, y + 1);
                    WriteInteger(reply, line.Length, 2);
                    reply.Write(line);
                }
                reply.WriteByte(PageEnd);
                WriteExtraHeader(reply, page, height);
            }
            reply.WriteByte(AllPagesEnd);
            return reply.ToArray();
        }

        /// <summary>
        /// Length 5: page number (2), status (1, 0) and the lines so far (2).
        /// </summary>
        private static void WriteExtraHeader(Stream stream, int page, int lines)
        {
            WriteInteger(stream, 5, 2);
            WriteInteger(stream, page, 2);
            WriteInteger(stream, 0, 1);
            WriteInteger(stream, lines, 2);
        }

        private static void WriteInteger(Stream stream, int value, int size)
        {
            for (int i = 0; i < size; i++)
            {
                stream.WriteByte((byte)(value >> (8 * i)));
            }
        }
    }
}
