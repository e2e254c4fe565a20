using Norvirex.Common.DeviceControl;
using Norvirex.IO;

namespace Norvirex.Connection.Network
{
    /// <summary>
    /// IBrConnection over a connected IBrSocket. A read that times out returns 0.
    /// </summary>
    public class BrNetworkConnection : IBrConnection
    {
        private readonly IBrSocket _socket;

        public BrNetworkConnection(IBrSocket socket)
        {
            _socket = socket;
        }

        public int Read(byte[] buffer, int offset, int length)
        {
            return _socket.Receive(buffer, offset, length);
        }

        public int Write(byte[] buffer, int offset, int length)
        {
            return _socket.Send(buffer, offset, length);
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
