/*
 * Wraps a System.Net.Sockets.Socket behind the IBrSocket contract and translates this library's
 * direction, level and option enums into framework values before each call. Connect, Send and
 * Receive forward straight to the wrapped socket. The one exception is Receive, which turns
 * would-block and timeout errors into a return of zero. Option calls look up the framework level
 * and name in dictionaries inherited from BrSocketOption. Dispose releases the socket once and
 * then frees the event handle.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Norvirex.Common.DeviceControl;

#nullable enable
namespace Norvirex.IO
{
    internal class BrSocket : BrSocketOption, IBrSocket, IDisposable
    {
        private bool disposed = false; // To detect redundant calls
        private System.Net.Sockets.Socket? mSocket { get; set; } = null;
        private ManualResetEvent _mre = new ManualResetEvent(false);

        /// <summary>
        /// Rejects a null socket, so the wrapped field is set from construction on.
        /// </summary>
        internal BrSocket(Socket sock)
        {
            if (sock == null)
            {
                throw new ArgumentNullException();
            }
            mSocket = sock;
        }

        public void Connect(string hostName, int port)
        {
            // IPAddress.Parse accepts only a numeric IPv4 or IPv6 literal; a host name throws
            // FormatException instead of being resolved.
            System.Net.IPEndPoint ipend = new IPEndPoint(System.Net.IPAddress.Parse(hostName), port);
            mSocket.Connect(ipend);
            
        }
        public void Connect(byte[] ipAddress, int port)
        {
            // The array must hold 4 bytes for IPv4 or 16 for IPv6, as IPAddress requires; for
            // example {192,168,0,10} gives 192.168.0.10.
            System.Net.IPEndPoint ipend = new IPEndPoint(new System.Net.IPAddress(ipAddress), port);
            mSocket.Connect(ipend);
        }

        public int Send(byte[] buffer, int offset, int count)
        {
            int s_ret = 0;
            s_ret = mSocket.Send(buffer, offset, count, SocketFlags.None);
            return s_ret;
        }
        public int Receive(byte[] buffer, int byteOffset, int byteCount)
        {
            try
            {
                // Returns the number of bytes read; a 0 coming from the socket itself means the
                // peer closed the connection.
                return mSocket.Receive(buffer, byteOffset, byteCount, SocketFlags.None);
            }
            catch (SocketException ex)
            {
                SocketError err = ex.SocketErrorCode;
                // Would-block and timeout both map to 0, so the return value alone does not show
                // whether a receive timeout elapsed or the peer closed. Every other socket error
                // is rethrown with its stack intact.
                if (err == SocketError.WouldBlock || err == SocketError.TimedOut)
                {
                    return 0;
                }
                throw;
            }
        }
        public int Receive(byte[] buffer)
        {
            return Receive(buffer, 0, buffer.Length);
        }

        public void Close()
        {
            mSocket.Close();
        }
        public void Shutdown(BrConnectionDirection connection)
        {
            // Values outside the three directions are ignored without error.
            switch (connection)
            {
                case BrConnectionDirection.Both:
                    mSocket.Shutdown(SocketShutdown.Both);
                    break;
                case BrConnectionDirection.Input:
                    mSocket.Shutdown(SocketShutdown.Receive);
                    break;
                case BrConnectionDirection.Output:
                    mSocket.Shutdown(SocketShutdown.Send);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// milisec goes to the framework as milliseconds; Both applies the same value to the
        /// receive and send timeouts.
        /// </summary>
        public void SetTimeout(int milisec, BrConnectionDirection connection) 
        {
            switch (connection)
            {
                case BrConnectionDirection.Both:
                    mSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, milisec);
                    mSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, milisec);
                    break;
                case BrConnectionDirection.Input:
                    mSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, milisec);
                    break;
                case BrConnectionDirection.Output:
                    mSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, milisec);
                    break;
                default:
                    break;
            }
        }

        public void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, Object optionValue)
        {
            mSocket.SetSocketOption(socketOptionLevelDic[optionLevel], socketOptionNameDic[optionName], optionValue);
        }
        public void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, int optionValue)
        {
            mSocket.SetSocketOption(socketOptionLevelDic[optionLevel], socketOptionNameDic[optionName], optionValue);
        }
        public void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, byte[] optionValue)
        {
            mSocket.SetSocketOption(socketOptionLevelDic[optionLevel], socketOptionNameDic[optionName], optionValue);
        }
        public void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, Boolean optionValue)
        {
            mSocket.SetSocketOption(socketOptionLevelDic[optionLevel], socketOptionNameDic[optionName], optionValue);
        }


        /// <summary>
        /// Follows the standard dispose pattern with disposing set to true. The event is signalled
        /// before the socket is released, and its own handle is freed afterwards.
        /// </summary>
        public void Dispose()
        {
            _mre.Set();
            Dispose(true);
            _mre.Dispose();
        }
        private void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls skip the socket release.
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                // Free up other resources here
                mSocket.Dispose();
            }
            disposed = true;
        }
    }
}
