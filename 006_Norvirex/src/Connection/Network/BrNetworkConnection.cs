/*
 * Forwards every IBrConnection call to one IBrSocket fixed at construction, and turns only the
 * timed-out socket error into a zero count.
 */
using System;
using System.Net.Sockets;
using Norvirex.Common.DeviceControl;
using Norvirex.IO;

namespace Norvirex.Connection.Network
{
    /// <summary>
    /// IBrConnection over a connected IBrSocket. A read or write that times out returns 0; other
    /// socket errors propagate.
    /// </summary>
    public class BrNetworkConnection : IBrConnection
    {
        private readonly IBrSocket _socket;

        public BrNetworkConnection(IBrSocket socket)
        {
            if (socket == null)
            {
                // Rejecting null here is what lets every other member use _socket without a check.
                throw new ArgumentNullException();
            }
            _socket = socket;
        }

        public int Read(byte[] buffer, int offset, int length)
        {
            try
            {
                return _socket.Receive(buffer, offset, length);
            }
            catch (SocketException ex) when (ex.SocketErrorCode == SocketError.TimedOut)
            {
                // A timed-out receive and a receive of no bytes both give 0, so a caller cannot
                // tell the two apart from the return value.
                return 0;
            }
        }

        public int Write(byte[] buffer, int offset, int length)
        {
            try
            {
                return _socket.Send(buffer, offset, length);
            }
            catch (SocketException ex) when (ex.SocketErrorCode == SocketError.TimedOut)
            {
                // A timed-out send reports 0 bytes written, so a caller that ignores the count
                // loses the data without seeing an exception.
                return 0;
            }
        }

        public void Close()
        {
            _socket.Close();
        }

        public void Shutdown(BrConnectionDirection connection)
        {
            _socket.Shutdown(connection);
        }

        public void SetTimeout(int milisec, BrConnectionDirection connection)
        {
            _socket.SetTimeout(milisec, connection);
        }
    }
}
