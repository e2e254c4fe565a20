/*
 * Abstract UDP sender that remembers its target host and port; BrImplementedUdpClient forwards
 * Send to a System.Net.Sockets.UdpClient fixed to that target.
 */
using System.Net.Sockets;

using Norvirex.Common.DeviceControl;


namespace Norvirex.IO
{
    public abstract class BrUdpClient
    {
        public string HostName { get; private set; }
        public int Port { get; private set; }
        public BrUdpClient(string hostName, int port)
        {
            HostName = hostName;
            Port = port;
        }
        internal abstract int Send(byte[] dgram, int bytes);
    }

    class BrImplementedUdpClient : BrUdpClient
    {
        UdpClient _client;
        internal BrImplementedUdpClient(string hostName, int port)
            :base(hostName, port)
        {
            // Passing the host and port here sets the client's default remote endpoint, so Send
            // needs no address and every datagram goes there.
            _client = new UdpClient(hostName, port);
        }
        internal override int Send(byte[] dgram, int bytes)
        {
            return _client.Send(dgram, bytes);
        }
    }
}
