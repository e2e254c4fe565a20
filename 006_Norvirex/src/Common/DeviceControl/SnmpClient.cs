using System;
using System.Diagnostics;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// SNMP client over the connection that a subclass makes to the device (UDP for the network).
    /// </summary>
    public abstract class BrSnmpClient : BrSocketClient
    {
        /// <summary>
        /// Large enough for any UDP datagram.
        /// </summary>
        private const int RECEIVE_BUFFER_SIZE = 65536;

        private bool _cancel;

        /// <summary>
        /// Stops a request in progress; it ends as TimeOut.
        /// </summary>
        public override void Cancel(bool force = false)
        {
            _cancel = true;
            base.Cancel(force);
        }

        /// <summary>
        /// Sends the request and waits interval milliseconds for the reply with its request id,
        /// sending it again up to retry more times. Datagrams that are not that reply (malformed,
        /// another request id, not a response) are skipped. A connection that fails counts as no
        /// reply.
        /// </summary>
        public BrSnmpResult RequestSet(BrSnmpRequest request, int interval, int retry)
        {
            var data = request.Packet.ReadPacket();
            var buffer = new byte[RECEIVE_BUFFER_SIZE];
            var connection = GetConnection();
            for (int attempt = 0; attempt <= retry && !_cancel; attempt++)
            {
                try
                {
                    connection.Write(data, 0, data.Length);
                    var watch = Stopwatch.StartNew();
                    long remaining;
                    while (!_cancel && (remaining = interval - watch.ElapsedMilliseconds) > 0)
                    {
                        connection.SetTimeout((int)remaining, BrConnectionDirection.Input);
                        int size = connection.Read(buffer, 0, buffer.Length);
                        if (size <= 0)
                        {
                            // The receive timed out.
                            break;
                        }
                        var received = new byte[size];
                        Array.Copy(buffer, received, size);
                        var reply = new BrSnmpPacket(received);
                        if (reply.IsValidPacket() &&
                            reply.Pdu.Type == BrAsn1ProtocolDataUnit.Function.Response &&
                            reply.Pdu.RequestId == request.Packet.Pdu.RequestId)
                        {
                            return new BrSnmpResult(reply);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return new BrSnmpResult();
        }
    }
}
