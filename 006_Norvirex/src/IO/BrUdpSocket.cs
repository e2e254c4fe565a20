/*
 * Wraps one IPv4 UDP socket behind IBrUdpSocket. String addresses are parsed into endpoints,
 * wrapper option enums are translated through the tables inherited from BrSocketOption, and
 * wrapper shutdown directions are mapped to SocketShutdown. Every operation first checks that the
 * socket exists and throws ArgumentNullException if it does not. Dispose releases the socket once,
 * and the finalizer only marks the object as disposed.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Norvirex.Common.DeviceControl;


#nullable enable
namespace Norvirex.IO
{
    class BrUdpSocket : BrSocketOption, IBrUdpSocket, IDisposable
    {
        System.Net.Sockets.Socket? _socket;
        /// <summary>
        /// The argument expressions assign to the parameters, so the socket is always created as
        /// InterNetwork, Dgram and Udp, whatever values the caller passes.
        /// </summary>
        public BrUdpSocket(AddressFamily addressFamily,
                        SocketType socketType,
                        ProtocolType protocolType) 
        {
            _socket = new System.Net.Sockets.Socket(addressFamily = AddressFamily.InterNetwork,
                                           socketType = SocketType.Dgram,
                                           protocolType = ProtocolType.Udp);
        }

        public void Bind(string localIP)
        {
            if (_socket != null)
            {
                // Port 0 lets the operating system pick a free local port; IPAddress.Parse throws
                // FormatException on a malformed address.
                IPEndPoint localEp = new IPEndPoint(IPAddress.Parse(localIP), 0);
                _socket.Bind(localEp);
            }
            else
            {
                throw new ArgumentNullException("socket can not be null");
            }
        }
        public int SendTo(byte[] buffer, string remoteIP, int remotePort) 
        {
            if (_socket != null)
            {
                IPEndPoint remoteEp = new IPEndPoint(IPAddress.Parse(remoteIP), remotePort);
                // Sends the whole buffer as one datagram and returns the byte count that the
                // socket reports.
                return _socket.SendTo(buffer, remoteEp);
            }
            else 
            {
                throw new ArgumentNullException("socket can not be null");
            }
        }
        public int ReceiveFrom(byte[] buffer, ref string remoetIP, ref int remotePort) 
        {
            if (_socket != null)
            {
                // Any:0 is only a placeholder that the ref parameter requires. After the blocking
                // receive it holds the sender's address, which is then copied out into the two ref
                // arguments.
                EndPoint remoteEp = new IPEndPoint(IPAddress.Any, 0);
                int bytesRead = _socket.ReceiveFrom(buffer, ref remoteEp);
                remoetIP = (remoteEp as IPEndPoint).Address.ToString();
                remotePort = (remoteEp as IPEndPoint).Port;
                return bytesRead;
            }
            else
            {
                throw new ArgumentNullException("socket can not be null");
            }
        }
        public void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, Object optionValue) 
        {
            if (_socket != null)
            {
                // Both enums go through the inherited dictionaries, so a value with no entry
                // throws KeyNotFoundException before the socket is touched.
                _socket.SetSocketOption(socketOptionLevelDic[optionLevel], socketOptionNameDic[optionName], optionValue);
            }
            else
            {
                throw new ArgumentNullException("socket can not be null");
            }
        }
        public void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, int optionValue) 
        {
            if (_socket != null)
            {
                _socket.SetSocketOption(socketOptionLevelDic[optionLevel], socketOptionNameDic[optionName], optionValue);
            }
            else
            {
                throw new ArgumentNullException("socket can not be null");
            }
        }
        public void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, byte[] optionValue) 
        {
            if (_socket != null)
            {
                _socket.SetSocketOption(socketOptionLevelDic[optionLevel], socketOptionNameDic[optionName], optionValue);
            }
            else
            {
                throw new ArgumentNullException("socket can not be null");
            }
        }
        public void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, Boolean optionValue) 
        {
            if (_socket != null)
            {
                _socket.SetSocketOption(socketOptionLevelDic[optionLevel], socketOptionNameDic[optionName], optionValue);
            }
            else
            {
                throw new ArgumentNullException("socket can not be null");
            }
        }
        public void Shutdown(BrConnectionDirection dir)
        {
            if (_socket != null)
            {
                // Only Both, Input and Output are mapped; any other value leaves the socket
                // untouched and raises no error.
                switch (dir)
                {
                    case BrConnectionDirection.Both:
                        _socket.Shutdown(SocketShutdown.Both);
                        break;
                    case BrConnectionDirection.Input:
                        _socket.Shutdown(SocketShutdown.Receive);
                        break;
                    case BrConnectionDirection.Output:
                        _socket.Shutdown(SocketShutdown.Send);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                throw new ArgumentNullException("socket can not be null");
            }            
        }

        /// <summary>
        /// Makes Dispose idempotent: the second and later calls find the flag set and do nothing.
        /// </summary>
        private bool mDisposed = false;
        public void Dispose()
        { 
            Dispose(true);
            // The socket is already released at this point, so the finalizer need not run.
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool isDisposing)
        {
            if (!this.mDisposed)
            {
                // Only the explicit Dispose path touches _socket. From the finalizer, other
                // managed objects may already have been finalized, so the socket is left alone.
                if (isDisposing)
                {                    
                    if (_socket != null)
                    {
                        _socket.Dispose();
                    }
                }
                this.mDisposed = true;
            }
        }
        ~BrUdpSocket()
        {
            Dispose(false);
        }
    }
}
