/*
 * Opens SNMP connections to a host on UDP port 161, wrapping the socket from the environment's
 * network factory in a BrNetworkConnection. As in the TCP clients, the socket is kept in
 * _creationSocket only while CreateConnection runs, so Cancel can shut it down. Failures close the
 * socket and return null.
 */
using System;
using Norvirex.Common.DeviceControl;
using Norvirex.IO;

namespace Norvirex.Connection.Network
{
    public class BrNetworkSnmpClient : BrSnmpClient
    {
        private const int PORT = 161;

        private IBrSocket _creationSocket = null;

        public BrNetworkSnmpClient()
        {
        }

        protected override IBrConnection CreateConnection(string hostName)
        {
            _creationSocket = null;
            try
            {
                _creationSocket = Norvirex.Environment.Current.NetworkClientFactory.CreateSocket(Norvirex.IO.BrProtocolType.Udp);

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
        /// Runs the base cancel first, then a best-effort shutdown of any socket still being set
        /// up, with errors ignored.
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
