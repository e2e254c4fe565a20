// Stand-in for the vendor's network printer: the BER (ASN.1) encoding its SNMP agent speaks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Printer
{
    internal static class Ber
    {
        internal const byte Integer = 0x02, OctetString = 0x04, Null = 0x05, Oid = 0x06, Sequence = 0x30;

        internal static byte[] Tlv(byte tag, params byte[][] content)
        {
            var body = content.SelectMany(c => c).ToArray();
            var length = body.Length < 0x80 ? new[] { (byte)body.Length }
                : new byte[] { 0x82, (byte)(body.Length >> 8), (byte)body.Length };
            return new[] { tag }.Concat(length).Concat(body).ToArray();
        }

        internal static byte[] Int(int value)
        {
            var bytes = BitConverter.GetBytes(value).Reverse().ToList();
            while (bytes.Count > 1 && (bytes[0] == 0 && bytes[1] < 0x80 || bytes[0] == 0xFF && bytes[1] >= 0x80))
            {
                bytes.RemoveAt(0);
            }
            return Tlv(Integer, bytes.ToArray());
        }

        internal static int ToInt(byte[] content)
        {
            if (content.Length == 0 || content.Length > 4)
            {
                throw new FormatException("INTEGER length");
            }
            int value = (sbyte)content[0];
            foreach (var b in content.Skip(1))
            {
                value = (value << 8) | b;
            }
            return value;
        }

        internal static string ToOid(byte[] content)
        {
            var arcs = new List<long>();
            long arc = 0;
            foreach (var b in content)
            {
                arc = (arc << 7) | (b & 0x7Fu);
                if (b < 0x80)
                {
                    if (arcs.Count == 0)
                    {
                        arcs.Add(Math.Min(arc / 40, 2));
                        arc -= arcs[0] * 40;
                    }
                    arcs.Add(arc);
                    arc = 0;
                }
            }
            return string.Join(".", arcs);
        }

        /// <summary>
        /// The tag-length-value items that data holds one after another; FormatException when they
        /// don't fill it exactly.
        /// </summary>
        internal static List<(byte Tag, byte[] Content)> Items(byte[] data)
        {
            var items = new List<(byte, byte[])>();
            int pos = 0;
            while (pos < data.Length)
            {
                if (pos + 2 > data.Length)
                {
                    throw new FormatException("short item");
                }
                // The tag is read as a single byte, whereas BER spreads tag numbers of 31 and
                // above over several bytes.
                byte tag = data[pos++];
                int length = data[pos++];
                if (length >= 0x80)
                {
                    // Only the definite form with one or two length bytes gets through here, while
                    // BER also allows more length bytes and, for constructed items, the indefinite
                    // form 0x80, which throws here.
                    int count = length & 0x7F;
                    if (count < 1 || count > 2 || pos + count > data.Length)
                    {
                        throw new FormatException("length form");
                    }
                    length = 0;
                    for (int i = 0; i < count; i++)
                    {
                        length = (length << 8) | data[pos++];
                    }
                }
                if (length > data.Length - pos)
                {
                    throw new FormatException("length past the end");
                }
                items.Add((tag, data.Skip(pos).Take(length).ToArray()));
                pos += length;
            }
            return items;
        }

        internal static string Text(byte[] content)
        {
            return Encoding.UTF8.GetString(content);
        }
    }
}
