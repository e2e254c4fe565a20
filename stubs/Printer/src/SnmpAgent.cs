// Stand-in for the vendor's network printer: its SNMP v1 agent on UDP 127.0.0.1:161.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Printer
{
    /// <summary>
    /// Answers SNMP v1 get and set requests from PrinterData (RFC 1157). A get takes the read or the
    /// write community, a set only the write community (the read community gets noSuchName); other
    /// communities, other versions, other PDUs and malformed datagrams get no answer. Each set done
    /// is printed.
    /// </summary>
    public sealed class SnmpAgent : IDisposable
    {
        public const int DefaultPort = 161;

        private const byte GetRequest = 0xA0, Response = 0xA2, SetRequest = 0xA3;
        private const int NoSuchName = 2, BadValue = 3;

        private readonly PrinterData _data;
        private readonly Socket _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

        public int Port => ((IPEndPoint)_socket.LocalEndPoint).Port;

        public SnmpAgent(PrinterData data, int port)
        {
            _data = data;
            _socket.Bind(new IPEndPoint(IPAddress.Loopback, port));
        }

        public void Start()
        {
            new Thread(Serve) { IsBackground = true, Name = "SNMP agent" }.Start();
        }

        private void Serve()
        {
            var buffer = new byte[65536];
            try
            {
                while (true)
                {
                    EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    int size = _socket.ReceiveFrom(buffer, ref from);
                    var reply = Answer(buffer.Take(size).ToArray());
                    if (reply != null)
                    {
                        _socket.SendTo(reply, from);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException)
            {
                // Closed by Dispose.
            }
        }

        /// <summary>
        /// The response to one datagram, or null for none.
        /// </summary>
        internal byte[] Answer(byte[] datagram)
        {
            try
            {
                var message = Ber.Items(Ber.Items(datagram).Single(i => i.Tag == Ber.Sequence).Content);
                var community = Ber.Text(message[1].Content);
                var pdu = message[2];
                bool write = community == _data.WriteCommunity;
                // Only get and set requests are answered here; a get-next request, which an RFC
                // 1157 agent answers, gets no reply from this stub, so walking the printer's
                // objects finds nothing.
                if (message.Count != 3 || Ber.ToInt(message[0].Content) != 0 ||
                    (pdu.Tag != GetRequest && pdu.Tag != SetRequest) ||
                    (!write && community != _data.ReadCommunity))
                {
                    return null;
                }
                var fields = Ber.Items(pdu.Content);
                var bindings = Ber.Items(fields[3].Content).Select(b => Ber.Items(b.Content)).ToList();
                var oids = bindings.Select(b => Ber.ToOid(b[0].Content)).ToList();

                int status = 0, index = 0;
                var values = new List<object>();
                if (pdu.Tag == SetRequest)
                {
                    values = bindings.Select(b => b[1].Tag == Ber.Integer ? Ber.ToInt(b[1].Content)
                        : b[1].Tag == Ber.OctetString ? (object)b[1].Content : null).ToList();
                    for (int i = 0; i < oids.Count && index == 0; i++)
                    {
                        // Any OID the data holds can be set here with the write community, so
                        // objects that a real agent keeps read-only (such as sysDescr), and would
                        // answer with noSuchName, change in this stub.
                        if (!write || !_data.TryGet(oids[i], out var old))
                        {
                            (status, index) = (NoSuchName, i + 1);
                        }
                        else if (values[i]?.GetType() != old.GetType())
                        {
                            (status, index) = (BadValue, i + 1);
                        }
                    }
                    if (index == 0)
                    {
                        _data.Set(oids.Zip(values, (oid, value) => new KeyValuePair<string, object>(oid, value)));
                        Console.WriteLine("SNMP set " + string.Join(", ", oids.Zip(values, (oid, value) => $"{oid}={(value is byte[] bytes ? Convert.ToHexString(bytes) : value)}")));
                    }
                }
                else
                {
                    foreach (var oid in oids)
                    {
                        values.Add(_data.TryGet(oid, out var value) ? value : null);
                    }
                    index = values.FindIndex(v => v == null) + 1;
                    status = index > 0 ? NoSuchName : 0;
                }

                // An error answer carries the request's bindings as they came.
                var replyBindings = bindings.Select((b, i) => Ber.Tlv(Ber.Sequence,
                    Ber.Tlv(Ber.Oid, b[0].Content),
                    index > 0 ? Ber.Tlv(b[1].Tag, b[1].Content) : Encode(values[i]))).ToArray();
                return Ber.Tlv(Ber.Sequence,
                    Ber.Int(0),
                    Ber.Tlv(Ber.OctetString, message[1].Content),
                    Ber.Tlv(Response, Ber.Tlv(Ber.Integer, fields[0].Content), Ber.Int(status), Ber.Int(index),
                        Ber.Tlv(Ber.Sequence, replyBindings)));
            }
            catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is ArgumentException)
            {
                return null;
            }
        }

        private static byte[] Encode(object value)
        {
            return value is int number ? Ber.Int(number) : Ber.Tlv(Ber.OctetString, (byte[])value);
        }

        public void Dispose()
        {
            _socket.Dispose();
        }
    }
}
