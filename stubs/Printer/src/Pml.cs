// Stand-in for the vendor's printer: PML get requests (PJL DMINFO in ASCII hex) on its print channel, answered from its SNMP values.
using System;
using System.Linq;
using System.Text;

namespace Printer
{
    /// <summary>
    /// A request is @PJL DMINFO ASCIIHEX="CCTTLLAAAA..": command (00 get), OID prefix type (00
    /// 1.3.6.1.4.1.2435., 01 1.3.6.1.2.1., 02 1.3.6.1.4.1.1240., 03 1.3.6.1.4.1.11.), the number
    /// of arcs after the prefix, then each arc in four hex digits. The reply, in bare ASCII hex, is
    /// the command with 0x80 set, a status (00 ok, 83 unknown OID, 84 not a get, 88 unreadable),
    /// the OID as asked and, when ok, the value as a string (tag 14, length, the value's bytes;
    /// an integer as its decimal digits, so 1 comes as "31").
    /// </summary>
    public static class Pml
    {
        public const string DMINFO = "@PJL DMINFO ASCIIHEX=\"";

        private static readonly string[] Prefixes = { "1.3.6.1.4.1.2435.", "1.3.6.1.2.1.", "1.3.6.1.4.1.1240.", "1.3.6.1.4.1.11." };

        public static string Reply(PrinterData values, string command)
        {
            var hex = command.Substring(DMINFO.Length).TrimEnd('"');
            try
            {
                int type = Convert.ToByte(hex.Substring(2, 2), 16), count = Convert.ToByte(hex.Substring(4, 2), 16);
                var oidHex = hex.Substring(2, 4 + 4 * count);
                if (hex.Substring(0, 2) != "00")
                {
                    return "8484" + oidHex;
                }
                var oid = Prefixes[type] + string.Join(".", Enumerable.Range(0, count).Select(i => Convert.ToInt32(oidHex.Substring(4 + 4 * i, 4), 16)));
                if (!values.TryGet(oid, out var value))
                {
                    return "8083" + oidHex;
                }
                var bytes = value is int number ? Encoding.ASCII.GetBytes(number.ToString()) : (byte[])value;
                return "8000" + oidHex + "14" + bytes.Length.ToString("X2") + Convert.ToHexString(bytes);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
            {
                return "8088";
            }
        }
    }
}
