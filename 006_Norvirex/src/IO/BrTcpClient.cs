/*
 * Abstract TCP connection that exposes the host and port it was made for, a stream for reading and
 * writing, and a close; BrImplementedTcpClient backs it with System.Net.Sockets.TcpClient.
 */
using System.IO;
using System.Net.Sockets;

namespace Norvirex.IO
{
    public abstract class BrTcpClient
    {
        public string HostName { get; private set; }
        public int Port { get; private set; }
        public BrTcpClient(string hostName, int port)
        {
            HostName = hostName;
            Port = port;
        }
        public abstract Stream GetStream();
        public abstract void Close();
    }

    class BrImplementedTcpClient : BrTcpClient
    {
        private TcpClient _client;
        internal BrImplementedTcpClient(string hostName, int port) 
            : base(hostName, port)
        {
            // This TcpClient constructor resolves the host and connects at once, so a failed
            // connection throws here and the object is never built.
            _client = new TcpClient(hostName, port);
        }
        public override Stream GetStream()
        {
            return _client.GetStream();
        }
        public override void Close()
        {
            _client.Close();
        }
    }
}
