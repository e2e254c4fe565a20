using System;
using System.Collections.Generic;
using System.Linq;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// An SNMP message: version, community and one PDU (RFC 1157).
    /// </summary>
    public class BrSnmpPacket
    {
        private readonly bool _valid;

        public int Version { get; }
        public string Community { get; }
        public BrAsn1ProtocolDataUnit Pdu { get; }

        /// <summary>
        /// A get request for the given objects.
        /// </summary>
        public BrSnmpPacket(int requestId, List<BrMIB> mibs, int version, string community)
            : this(version, community, new BrAsn1ProtocolDataUnit(BrAsn1ProtocolDataUnit.Function.Get, requestId))
        {
            foreach (var mib in mibs)
            {
                Pdu.Varbinds.Add(new KeyValuePair<BrMIB, BrAsn1Node>(mib, new BrAsn1Null()));
            }
        }

        internal BrSnmpPacket(int version, string community, BrAsn1ProtocolDataUnit pdu)
        {
            Version = version;
            Community = community;
            Pdu = pdu;
            _valid = true;
        }

        /// <summary>
        /// A received datagram. Bytes that are not one whole SNMP message give a packet whose
        /// IsValidPacket is false.
        /// </summary>
        public BrSnmpPacket(byte[] data)
        {
            try
            {
                var outer = new BrBer.Reader(data);
                var message = new BrBer.Reader(outer.Read(BrAsn1Node.TAG_SEQUENCE));
                outer.CheckEnd();
                Version = BrBer.DecodeInteger(message.Read(BrAsn1Node.TAG_INTEGER));
                Community = new BrAsn1OctetString(message.Read(BrAsn1Node.TAG_OCTET_STRING)).GetStringValue();
                var pdu = message.Read(out byte tag);
                message.CheckEnd();
                Pdu = BrAsn1ProtocolDataUnit.Decode(tag, pdu);
                _valid = true;
            }
            catch (FormatException)
            {
                _valid = false;
            }
        }

        public byte[] ReadPacket()
        {
            return BrBer.Tlv(BrAsn1Node.TAG_SEQUENCE,
                new BrAsn1Integer(Version).Encode(),
                new BrAsn1OctetString(Community).Encode(),
                Pdu.Encode());
        }

        public bool IsValidPacket()
        {
            return _valid;
        }

        public SnmpErrorStatus GetError()
        {
            return (SnmpErrorStatus)Pdu.ErrorStatus;
        }

        public List<KeyValuePair<BrMIB, BrAsn1Node>> GetResults()
        {
            return Pdu.Varbinds;
        }
    }

    /// <summary>
    /// A request that BrSnmpClient.RequestSet sends: its function, version, request id and
    /// community, and the variable bindings added to it.
    /// </summary>
    public class BrSnmpRequest
    {
        internal BrSnmpPacket Packet { get; }

        public BrSnmpRequest(BrAsn1ProtocolDataUnit.Function function, int version, int requestId, string community)
        {
            Packet = new BrSnmpPacket(version, community, new BrAsn1ProtocolDataUnit(function, requestId));
        }

        public void AddVarbind(BrMIB mib, BrAsn1Node value)
        {
            Packet.Pdu.Varbinds.Add(new KeyValuePair<BrMIB, BrAsn1Node>(mib, value));
        }
    }

    /// <summary>
    /// The outcome of a request: the reply's error status and index and its bindings, or TimeOut
    /// when no matching reply came.
    /// </summary>
    public class BrSnmpResult
    {
        /// <summary>
        /// Error (the first, and so the default) is a reply that carries an error status.
        /// </summary>
        public enum SnmpState
        {
            Error,
            Successful,
            TimeOut,
        }

        public SnmpState State { get; }
        public SnmpErrorStatus ErrorStatus { get; }
        public int ErrorIndex { get; }
        public List<KeyValuePair<BrMIB, BrAsn1Node>> Results { get; }

        internal BrSnmpResult(BrSnmpPacket reply)
        {
            ErrorStatus = reply.GetError();
            ErrorIndex = reply.Pdu.ErrorIndex;
            State = ErrorStatus == SnmpErrorStatus.NoError ? SnmpState.Successful : SnmpState.Error;
            Results = reply.GetResults();
        }

        internal BrSnmpResult()
        {
            State = SnmpState.TimeOut;
            Results = new List<KeyValuePair<BrMIB, BrAsn1Node>>();
        }
    }
}
