// Stand-in for the vendor's network printer: its line printer daemon (RFC 1179) on TCP 127.0.0.1:515.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Printer
{
    /// <summary>
    /// Takes "receive a printer job" (02) for the queues in PrintData.LpdQueues; another queue or
    /// command gets a refusal (a nonzero byte) and the connection is closed. Within a job, 01 aborts
    /// it, 02 takes the control file and 03 a data file (a count of 0: up to the end of the
    /// client's output), each acknowledged with a zero byte. A job that holds a control file and a
    /// data file when the client ends it is kept in a folder of its own under PrintData.JobFolder,
    /// each file under its own name, and the folder goes to Jobs. A cut connection drops the job.
    /// </summary>
    public sealed class Lpd : TcpPort
    {
        public const int DefaultPort = 515;

        private readonly PrintData _print;

        /// <summary>
        /// The folders of the jobs kept, in order.
        /// </summary>
        public BlockingCollection<string> Jobs { get; } = new BlockingCollection<string>();

        private Lpd(PrintData print, int port) : base(port, "LPD")
        {
            _print = print;
        }

        /// <summary>
        /// Port 0 takes a free port (tests).
        /// </summary>
        public static Lpd Start(PrintData print, int port = DefaultPort)
        {
            var lpd = new Lpd(print, port);
            lpd.Run();
            return lpd;
        }

        protected override void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    var line = ReadLine(stream);
                    if (line == null || !line.StartsWith('\x02') || !_print.LpdQueues.Contains(line.Substring(1)))
                    {
                        stream.WriteByte(1);
                        return;
                    }
                    stream.WriteByte(0);

                    var files = new List<KeyValuePair<string, byte[]>>();
                    while ((line = ReadLine(stream)) != null)
                    {
                        if (line == "\x01")
                        {
                            files.Clear();
                            stream.WriteByte(0);
                            continue;
                        }
                        var operands = line.Substring(Math.Min(1, line.Length)).Split(' ');
                        int count;
                        if ((!line.StartsWith('\x02') && !line.StartsWith('\x03')) || operands.Length != 2 || !int.TryParse(operands[0], out count) || count < 0)
                        {
                            stream.WriteByte(1);
                            return;
                        }
                        stream.WriteByte(0);
                        var name = Path.GetFileName(operands[1]);
                        if (count == 0)
                        {
                            var rest = new MemoryStream();
                            stream.CopyTo(rest);
                            files.Add(new KeyValuePair<string, byte[]>(name, rest.ToArray()));
                            Keep(files);
                            stream.WriteByte(0);
                            return;
                        }
                        // The file, then the zero byte that ends it.
                        var content = new byte[count + 1];
                        stream.ReadExactly(content, 0, content.Length);
                        if (content[count] != 0)
                        {
                            stream.WriteByte(1);
                            return;
                        }
                        files.Add(new KeyValuePair<string, byte[]>(name, content.Take(count).ToArray()));
                        stream.WriteByte(0);
                    }
                    Keep(files);
                }
                catch (IOException)
                {
                    // Cut off: the job is dropped.
                }
            }
        }

        private void Keep(List<KeyValuePair<string, byte[]>> files)
        {
            if (!files.Any(f => f.Key.StartsWith("cf")) || !files.Any(f => f.Key.StartsWith("df")))
            {
                return;
            }
            var folder = _print.NewJobPath("lpd");
            Directory.CreateDirectory(folder);
            foreach (var file in files)
            {
                File.WriteAllBytes(Path.Combine(folder, file.Key), file.Value);
            }
            Jobs.Add(folder);
        }

        /// <summary>
        /// A command line without its LF; null at the end of the client's output.
        /// </summary>
        private static string ReadLine(Stream stream)
        {
            var line = new MemoryStream();
            int b;
            while ((b = stream.ReadByte()) != '\n')
            {
                if (b < 0)
                {
                    if (line.Length == 0)
                    {
                        return null;
                    }
                    throw new IOException("cut off in a command line");
                }
                line.WriteByte((byte)b);
            }
            return Encoding.UTF8.GetString(line.ToArray());
        }
    }
}
