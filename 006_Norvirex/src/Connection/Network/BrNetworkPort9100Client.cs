/*
 * Opens raw print connections to a host on TCP port 9100, with no socket options set. The socket
 * is held in _creationSocket only while CreateConnection runs, so Cancel can shut down a pending
 * connect. A failed connect closes the socket and yields null; a successful one passes the socket
 * to a BrNetworkConnection.
 */
using System;
using Norvirex.Common.DeviceControl;
using Norvirex.IO;

namespace Norvirex.Connection.Network
{

    /// <summary>
    /// Offer a BrPort9100Client for Network Environment.
    /// </summary>
    public class BrNetworkPort9100Client : BrPort9100Client
    {
        private const int PORT = 9100;

        private IBrSocket _creationSocket = null;

        public BrNetworkPort9100Client()
        {
        }

        protected override IBrConnection CreateConnection(string hostName)
        {
            _creationSocket = null;
            try
            {
                _creationSocket = Norvirex.Environment.Current.NetworkClientFactory.CreateSocket(Norvirex.IO.BrProtocolType.Tcp);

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
                _creationSocket = null;
            }
            return null;
        }

        /// <summary>
        /// After the base cancel, shuts down a socket that is still being connected and ignores any
        /// error from the shutdown. Once CreateConnection has returned, the field is null and this
        /// does nothing beyond the base call.
        /// </summary>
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
