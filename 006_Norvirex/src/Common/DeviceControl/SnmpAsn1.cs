/*
 * Builds and reads the PDU part of SNMP v1 messages in BER. Every node writes itself through
 * Encode as tag, length and GetContent, and a PDU's content nests three integers and a SEQUENCE of
 * SEQUENCE { OID, value } bindings. Decoding walks that layout back with BrBer.Reader, opening a
 * new Reader for each nested item, and hands OIDs to BrMIB.Decode and values to DecodeValue.
 * Malformed or unsupported input anywhere on that path ends in a FormatException instead of a
 * partial result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// A value in an SNMP variable binding, held as BER (ASN.1 basic encoding rules).
    /// </summary>
    public abstract class BrAsn1Node
    {
        /// <summary>
        /// Universal BER tags; a PDU uses its Function byte as its tag instead.
        /// </summary>
        internal const byte TAG_INTEGER = 0x02;
        internal const byte TAG_OCTET_STRING = 0x04;
        internal const byte TAG_NULL = 0x05;
        internal const byte TAG_OBJECT_IDENTIFIER = 0x06;
        internal const byte TAG_SEQUENCE = 0x30;

        internal abstract byte Tag { get; }

        internal abstract byte[] GetContent();

        /// <summary>
        /// Tag, length and content.
        /// </summary>
        internal byte[] Encode()
        {
            // For the integer 5 this gives 02 01 05: the tag, a one-byte length and the shortest
            // content.
            return BrBer.Tlv(Tag, GetContent());
        }

        /// <summary>
        /// The value types that an SNMP v1 reply carries for the objects read here; any other tag
        /// makes the packet unreadable.
        /// </summary>
        internal static BrAsn1Node DecodeValue(byte tag, byte[] content)
        {
            switch (tag)
            {
                case TAG_INTEGER:
                    // DecodeInteger throws for empty content or content longer than five bytes.
                    return new BrAsn1Integer(BrBer.DecodeInteger(content));
                case TAG_OCTET_STRING:
                    // The content array is stored as it is, and GetValue returns that same array.
                    return new BrAsn1OctetString(content);
                case TAG_NULL:
                    return new BrAsn1Null();
                default:
                    throw new FormatException("Unsupported ASN.1 tag " + tag);
            }
        }
    }

    /// <summary>
    /// Encodes as the shortest two's complement, so 128 becomes 00 80 and -1 becomes FF.
    /// </summary>
    public class BrAsn1Integer : BrAsn1Node
    {
        private readonly int _value;

        public BrAsn1Integer(int value)
        {
            _value = value;
        }

        public int GetValue()
        {
            return _value;
        }

        internal override byte Tag => TAG_INTEGER;

        internal override byte[] GetContent()
        {
            return BrBer.EncodeInteger(_value);
        }
    }

    public class BrAsn1OctetString : BrAsn1Node
    {
        private readonly byte[] _value;

        public BrAsn1OctetString(byte[] value)
        {
            // Null becomes an empty array, so Encode always has content to write.
            _value = value ?? new byte[0];
        }

        public BrAsn1OctetString(string value) : this(Encoding.UTF8.GetBytes(value ?? ""))
        {
        }

        public byte[] GetValue()
        {
            return _value;
        }

        /// <summary>
        /// Decodes as UTF-8, so octets that are not valid UTF-8 come back as replacement
        /// characters.
        /// </summary>
        public string GetStringValue()
        {
            return Encoding.UTF8.GetString(_value);
        }

        internal override byte Tag => TAG_OCTET_STRING;

        internal override byte[] GetContent()
        {
            return _value;
        }
    }

    /// <summary>
    /// The placeholder value of a variable binding in a get request.
    /// </summary>
    internal class BrAsn1Null : BrAsn1Node
    {
        internal override byte Tag => TAG_NULL;

        internal override byte[] GetContent()
        {
            // No content, so the whole node encodes as 05 00.
            return new byte[0];
        }
    }

    /// <summary>
    /// An SNMP v1 PDU: request id, error status and index, and the variable bindings.
    /// </summary>
    public class BrAsn1ProtocolDataUnit : BrAsn1Node
    {
        /// <summary>
        /// The PDU tags of RFC 1157.
        /// </summary>
        public enum Function : byte
        {
            Get = 0xA0,
            GetNext = 0xA1,
            Response = 0xA2,
            Set = 0xA3,
        }

        public Function Type { get; }
        public int RequestId { get; }
        public int ErrorStatus { get; }
        public int ErrorIndex { get; }
        /// <summary>
        /// Filled after construction; the list order is the order in which bindings are encoded and
        /// decoded.
        /// </summary>
        public List<KeyValuePair<BrMIB, BrAsn1Node>> Varbinds { get; } = new List<KeyValuePair<BrMIB, BrAsn1Node>>();

        public BrAsn1ProtocolDataUnit(Function type, int requestId, int errorStatus = 0, int errorIndex = 0)
        {
            Type = type;
            RequestId = requestId;
            ErrorStatus = errorStatus;
            ErrorIndex = errorIndex;
        }

        /// <summary>
        /// The PDU's tag is its Function byte, for example 0xA0 for a get.
        /// </summary>
        internal override byte Tag => (byte)Type;

        internal override byte[] GetContent()
        {
            // Each binding becomes SEQUENCE { OID, value }. All bindings are wrapped in one more
            // SEQUENCE, so an empty list still writes 30 00.
            var bindings = Varbinds.Select(v => BrBer.Tlv(TAG_SEQUENCE, v.Key.Encode(), v.Value.Encode())).ToArray();
            // Decode reads these three integers in this same order.
            return BrBer.Concat(
                new BrAsn1Integer(RequestId).Encode(),
                new BrAsn1Integer(ErrorStatus).Encode(),
                new BrAsn1Integer(ErrorIndex).Encode(),
                BrBer.Tlv(TAG_SEQUENCE, bindings));
        }

        internal static BrAsn1ProtocolDataUnit Decode(byte tag, byte[] content)
        {
            // Tags other than the four Function values are rejected, so Type is always a named
            // Function.
            if (!Enum.IsDefined(typeof(Function), tag))
            {
                throw new FormatException("Not a PDU tag " + tag);
            }
            // Arguments are evaluated left to right, so the reads fill request id, error status
            // and error index in that order.
            var reader = new BrBer.Reader(content);
            var pdu = new BrAsn1ProtocolDataUnit((Function)tag,
                BrBer.DecodeInteger(reader.Read(TAG_INTEGER)),
                BrBer.DecodeInteger(reader.Read(TAG_INTEGER)),
                BrBer.DecodeInteger(reader.Read(TAG_INTEGER)));
            // Each binding must hold exactly one OID and one value; any extra bytes in it fail at
            // CheckEnd.
            var list = new BrBer.Reader(reader.Read(TAG_SEQUENCE));
            while (!list.AtEnd)
            {
                var binding = new BrBer.Reader(list.Read(TAG_SEQUENCE));
                var mib = BrMIB.Decode(binding.Read(TAG_OBJECT_IDENTIFIER));
                var value = binding.Read(out byte valueTag);
                binding.CheckEnd();
                pdu.Varbinds.Add(new KeyValuePair<BrMIB, BrAsn1Node>(mib, DecodeValue(valueTag, value)));
            }
            // Bytes left after the binding list make the PDU unreadable.
            reader.CheckEnd();
            return pdu;
        }
    }

    /// <summary>
    /// An object identifier, kept as the dotted text it was made from (Original) and its arcs.
    /// Two MIBs are equal when their arcs are.
    /// </summary>
    public class BrMIB
    {
        private readonly uint[] _arcs;

        public string Original { get; }

        /// <summary>
        /// uint.Parse throws on an empty arc, so "1..3" or a trailing dot fails before the count
        /// check.
        /// </summary>
        public BrMIB(string oid)
        {
            Original = oid;
            _arcs = oid.Split('.').Select(uint.Parse).ToArray();
            if (_arcs.Length < 2)
            {
                throw new FormatException("An OID has at least two arcs: " + oid);
            }
        }

        /// <summary>
        /// Used by Decode; Original is rebuilt from the arcs in plain dotted form.
        /// </summary>
        private BrMIB(uint[] arcs)
        {
            _arcs = arcs;
            Original = string.Join(".", arcs);
        }

        public override bool Equals(object obj)
        {
            // Compares arcs, not Original, so "1.3.06" equals "1.3.6" even though their ToString
            // output differs.
            return obj is BrMIB other && _arcs.SequenceEqual(other._arcs);
        }

        public override int GetHashCode()
        {
            // Hashes the arcs' dotted text, which keeps the hash consistent with Equals when
            // Original texts differ.
            return string.Join(".", _arcs).GetHashCode();
        }

        public override string ToString()
        {
            return Original;
        }

        internal byte[] Encode()
        {
            using (var stream = new MemoryStream())
            {
                WriteArc(stream, _arcs[0] * 40 + _arcs[1]);
                foreach (var arc in _arcs.Skip(2))
                {
                    WriteArc(stream, arc);
                }
                return BrBer.Tlv(BrAsn1Node.TAG_OBJECT_IDENTIFIER, stream.ToArray());
            }
        }

        private static void WriteArc(Stream stream, uint arc)
        {
            // Base 128, most significant group first, the high bit set on all but the last.
            int shift = 28;
            // Skips leading 7-bit groups that are zero; for 300 it stops at shift 7 and writes 82
            // 2C.
            while (shift > 0 && (arc >> shift) == 0)
            {
                shift -= 7;
            }
            for (; shift > 0; shift -= 7)
            {
                stream.WriteByte((byte)(0x80 | ((arc >> shift) & 0x7F)));
            }
            stream.WriteByte((byte)(arc & 0x7F));
        }

        internal static BrMIB Decode(byte[] content)
        {
            var arcs = new List<uint>();
            ulong arc = 0;
            for (int i = 0; i < content.Length; i++)
            {
                // Accumulated in a ulong so the next check catches an arc beyond uint range before
                // the cast.
                arc = (arc << 7) | (uint)(content[i] & 0x7F);
                if (arc > uint.MaxValue)
                {
                    throw new FormatException("OID arc too large");
                }
                if ((content[i] & 0x80) == 0)
                {
                    // The first arc read splits in two, with the first part capped at 2. So 43
                    // gives 1.3, and 120 gives 2.40.
                    if (arcs.Count == 0)
                    {
                        uint first = Math.Min((uint)arc / 40, 2);
                        arcs.Add(first);
                        arcs.Add((uint)arc - first * 40);
                    }
                    else
                    {
                        arcs.Add((uint)arc);
                    }
                    arc = 0;
                }
                else if (i == content.Length - 1)
                {
                    throw new FormatException("OID ends inside an arc");
                }
            }
            // Empty content has no arcs at all, which would leave nothing for Encode's first two
            // arcs.
            if (arcs.Count == 0)
            {
                throw new FormatException("Empty OID");
            }
            return new BrMIB(arcs.ToArray());
        }
    }

    /// <summary>
    /// BER lengths, integers and a reader of tag-length-value items with bounds checks.
    /// </summary>
    internal static class BrBer
    {
        internal static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        /// <summary>
        /// The content parts are joined before the length is taken, so the length covers all of
        /// them.
        /// </summary>
        internal static byte[] Tlv(byte tag, params byte[][] content)
        {
            var body = Concat(content);
            return Concat(new[] { tag }, EncodeLength(body.Length), body);
        }

        private static byte[] EncodeLength(int length)
        {
            // Short form below 128. Otherwise 0x80 plus the count of big-endian length bytes
            // follows, so 200 gives 81 C8 and 300 gives 82 01 2C.
            if (length < 0x80)
            {
                return new[] { (byte)length };
            }
            var bytes = BitConverter.GetBytes(length).Reverse().SkipWhile(b => b == 0).ToArray();
            return Concat(new[] { (byte)(0x80 | bytes.Length) }, bytes);
        }

        internal static byte[] EncodeInteger(int value)
        {
            // Two's complement, big-endian, without the leading bytes that repeat the sign.
            var bytes = BitConverter.GetBytes(value).Reverse().ToList();
            while (bytes.Count > 1 &&
                ((bytes[0] == 0x00 && (bytes[1] & 0x80) == 0) || (bytes[0] == 0xFF && (bytes[1] & 0x80) != 0)))
            {
                bytes.RemoveAt(0);
            }
            return bytes.ToArray();
        }

        internal static int DecodeInteger(byte[] content)
        {
            // Five bytes are allowed, so content 00 FF FF FF FF reads as 4294967295 and the
            // unchecked cast then returns -1.
            if (content.Length == 0 || content.Length > 5)
            {
                throw new FormatException("Bad INTEGER length " + content.Length);
            }
            // Starting from -1 when the top bit is set extends the sign, so content FF 7F gives
            // -129.
            long value = (content[0] & 0x80) != 0 ? -1 : 0;
            foreach (var b in content)
            {
                value = (value << 8) | b;
            }
            return unchecked((int)value);
        }

        /// <summary>
        /// Reads the items at one nesting level; a nested item is read by a new Reader over the
        /// content returned here.
        /// </summary>
        internal class Reader
        {
            private readonly byte[] _data;
            private int _pos;

            internal Reader(byte[] data)
            {
                _data = data;
            }

            internal bool AtEnd => _pos >= _data.Length;

            internal void CheckEnd()
            {
                if (!AtEnd)
                {
                    throw new FormatException("Trailing bytes");
                }
            }

            internal byte[] Read(byte expectedTag)
            {
                var content = Read(out byte tag);
                if (tag != expectedTag)
                {
                    throw new FormatException("Expected tag " + expectedTag + ", found " + tag);
                }
                return content;
            }

            /// <summary>
            /// One to three long-form length bytes are accepted; the form 80 with no length bytes,
            /// and longer counts, throw.
            /// </summary>
            internal byte[] Read(out byte tag)
            {
                tag = Next();
                int length = Next();
                if ((length & 0x80) != 0)
                {
                    int count = length & 0x7F;
                    if (count == 0 || count > 3)
                    {
                        throw new FormatException("Unsupported length form");
                    }
                    length = 0;
                    for (int i = 0; i < count; i++)
                    {
                        length = (length << 8) | Next();
                    }
                }
                // The length is checked against the bytes left, so an oversized length throws
                // instead of reading past the array.
                if (length > _data.Length - _pos)
                {
                    throw new FormatException("Length runs past the data");
                }
                var content = new byte[length];
                Array.Copy(_data, _pos, content, 0, length);
                _pos += length;
                return content;
            }

            /// <summary>
            /// Every byte read goes through here, so data that ends early throws FormatException
            /// rather than an index error.
            /// </summary>
            private byte Next()
            {
                if (AtEnd)
                {
                    throw new FormatException("Data ends early");
                }
                return _data[_pos++];
            }
        }
    }
}
