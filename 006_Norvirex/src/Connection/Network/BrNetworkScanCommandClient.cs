/*
 * Opens connections to the device's scan command server on TCP port 54921. After connecting,
 * CreateConnection reads the server's first reply and accepts the link only if that reply holds
 * "+OK". Otherwise, as on any error, it closes the socket and returns null. The socket sits in
 * _creationSocket only for the duration of that method, letting Cancel shut down a connect or
 * greeting read that is still pending.
 */
using Norvirex.Common.DeviceControl;
using Norvirex.IO;
using System;
using System.Text;

namespace Norvirex.Connection.Network
{
    /// <summary>
    /// Communication control with the scan command server over the network.
    /// </summary>
    public class BrNetworkScanCommandClient : BrScanCommandClient
    {
        #region Member Variables

        private const int PORT = 54921;

        private IBrSocket _creationSocket = null;

        #endregion Member Variables

        #region Constructors / Destructor

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public BrNetworkScanCommandClient()
        {
        }

        protected override IBrConnection CreateConnection(string hostName)
        {
            _creationSocket = null;
            try
            {
                _creationSocket = Norvirex.Environment.Current.NetworkClientFactory.CreateSocket(Norvirex.IO.BrProtocolType.Tcp);

                _creationSocket.Connect(hostName, PORT);
                // A single Receive of at most 256 bytes is taken as the greeting, and the check is
                // judged only on what that one call returns.
                byte[] data = new byte[256];
                int dataSize = _creationSocket.Receive(data);
                if (!IsConnected(data, dataSize))
                {
                    throw new Exception();
                }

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
        /// Decodes the received bytes as UTF-8 and looks for "+OK" anywhere in the text. Zero bytes
        /// give an empty string and so false.
        /// </summary>
        private static bool IsConnected(byte[] data, int dataSize)
        {
            if (System.Text.Encoding.UTF8.GetString(data, 0, dataSize).Contains("+OK"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shuts down a socket that is still inside CreateConnection, ignoring errors. A null field
        /// means no attempt is pending.
        /// </summary>
        public override void Cancel(bool force = false)
        {
            base.Cancel(force);

            try {
                if (_creationSocket != null) {
                    _creationSocket.Shutdown(BrConnectionDirection.Both);
                }
            } catch (Exception) {
            }
        }

        #endregion Constructors / Destructor
    }
}
