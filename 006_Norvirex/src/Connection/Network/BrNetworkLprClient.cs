/*
 * Opens LPR print connections to a host over TCP port 515. CreateConnection builds the socket
 * through the environment's network factory, sets linger and timeouts, connects, and hands the
 * socket to a BrNetworkConnection. On any failure it closes the socket and returns null. While the
 * connect is pending, the socket is kept in _creationSocket so that a Cancel call made meanwhile
 * can shut it down.
 */
using System;
using System.Net.Sockets;
using Norvirex.Common.DeviceControl;
using Norvirex.IO;

namespace Norvirex.Connection.Network
{
    /// <summary>
    /// Offer a BrLprClient for Network Environment.
    /// </summary>
    public class BrNetworkLprClient : BrLprClient
    {
        private const int PORT = 515;
        private const int TIMEOUT = Int32.MaxValue;

        private IBrSocket _creationSocket = null;

        public BrNetworkLprClient(BrLprCommand command) : base(command) { }

        protected override IBrConnection CreateConnection(string hostName)
        {
            _creationSocket = null;
            try
            {
                _creationSocket = Norvirex.Environment.Current.NetworkClientFactory.CreateSocket(Norvirex.IO.BrProtocolType.Tcp);

                // Linger is enabled for 30 seconds, so closing the socket waits up to that long
                // for unsent data to go out.
                LingerOption ling = new LingerOption(true, 30);
                _creationSocket.SetSocketOption(Norvirex.IO.BrSocketOptionLevel.Socket, Norvirex.IO.BrSocketOptionName.Linger, ling);

                // The largest int value is used as the timeout in both directions.
                _creationSocket.SetTimeout(TIMEOUT, BrConnectionDirection.Both);
                _creationSocket.Connect(hostName, PORT);

                return new BrNetworkConnection(_creationSocket);
            }
            catch (Exception)
            {
                if (_creationSocket != null)
                {
                    _creationSocket.Close();
                }
            }
            finally
            {
                // Cleared on every path, so once this method returns, Cancel leaves the socket
                // alone; on success the returned connection holds it.
                _creationSocket = null;
            }
            return null;
        }

        public override void Cancel(bool force = false)
        {
            base.Cancel(force);
            try
            {
                if (_creationSocket != null)
                {
                    _creationSocket.Shutdown(BrConnectionDirection.Both);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
