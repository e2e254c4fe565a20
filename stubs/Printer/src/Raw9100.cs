// Stand-in for the vendor's network printer: its raw print port on TCP 127.0.0.1:9100, with PJL INFO answers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Printer
{
    /// <summary>
    /// Keeps all that a connection sends, up to the end of the client's output or a cut, in a
    /// file of its own under PrintData.JobFolder; the file goes to Jobs. A line "@PJL INFO
    /// CATEGORY" in it (UEL before it allowed) is answered at once: the line echoed, the
    /// category's lines from PrintData.PjlInfo ("?" for a category it doesn't hold), each
    /// ending in CR LF, then a form feed. A line "@PJL DMINFO ASCIIHEX=..." gets its PML reply
    /// (Pml) from the printer's SNMP values, when it was started with them.
    /// </summary>
    public sealed class Raw9100 : TcpPort
    {
        public const int DefaultPort = 9100;

        private const string UEL = "\x1B%-12345X";
        private const string INFO = "@PJL INFO ";

        /// <summary>
        /// Only a line's start is looked at; print data may hold long lines.
        /// </summary>
        private const int MAX_LINE = 256;

        private readonly PrintData _print;
        private readonly PrinterData _values;

        /// <summary>
        /// The files of the jobs kept, in order.
        /// </summary>
        public BlockingCollection<string> Jobs { get; } = new BlockingCollection<string>();

        private Raw9100(PrintData print, int port, PrinterData values) : base(port, "raw 9100")
        {
            _print = print;
            _values = values;
        }

        /// <summary>
        /// Port 0 takes a free port (tests).
        /// </summary>
        public static Raw9100 Start(PrintData print, int port = DefaultPort, PrinterData values = null)
        {
            var raw = new Raw9100(print, port, values);
            raw.Run();
            return raw;
        }

        protected override void Serve(TcpClient client)
        {
            var path = _print.NewJobPath("raw") + ".prn";
            using (client)
            using (var stream = client.GetStream())
            {
                using (var job = File.Create(path))
                {
                    var line = new List<byte>();
                    var buffer = new byte[8192];
                    try
                    {
                        int size;
                        while ((size = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            job.Write(buffer, 0, size);
                            for (int i = 0; i < size; i++)
                            {
                                if (buffer[i] == '\n')
                                {
                                    Answer(stream, Encoding.ASCII.GetString(line.ToArray()));
                                    line.Clear();
                                }
                                else if (line.Count < MAX_LINE)
                                {
                                    line.Add(buffer[i]);
                                }
                            }
                        }
                    }
                    catch (IOException)
                    {
                        // Cut off (a cancelled job): what came is kept.
                    }
                }
                Jobs.Add(path);
            }
        }

        private void Answer(Stream stream, string line)
        {
            var command = line.Replace(UEL, "").TrimEnd('\r', ' ');
            if (_values != null && command.StartsWith(Pml.DMINFO))
            {
                var pml = Encoding.ASCII.GetBytes(Pml.Reply(_values, command) + "\r\n\f");
                stream.Write(pml, 0, pml.Length);
                return;
            }
            if (!command.StartsWith(INFO))
            {
                return;
            }
            string[] answer;
            if (!_print.PjlInfo.TryGetValue(command.Substring(INFO.Length).Trim(), out answer))
            {
                answer = new[] { "?" };
            }
            var reply = new StringBuilder(command + "\r\n");
            foreach (var answerLine in answer)
            {
                reply.Append(answerLine + "\r\n");
            }
            reply.Append('\f');
            var bytes = Encoding.UTF8.GetBytes(reply.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
