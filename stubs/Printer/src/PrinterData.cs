// Stand-in for the vendor's network printer: its values, read from its data file and kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Printer
{
    /// <summary>
    /// One model's values. The data file is JSON; its "snmp" section holds the communities and the
    /// objects, each {"name", "oid", and one of "int", "string" or "hex" (an octet string given in
    /// hex)}. A set changes a value for later reads; the file is not written.
    /// </summary>
    public sealed class PrinterData
    {
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        public string ReadCommunity { get; private set; }
        public string WriteCommunity { get; private set; }

        public static PrinterData Load(string path)
        {
            using (var document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                var snmp = document.RootElement.GetProperty("snmp");
                var data = new PrinterData
                {
                    ReadCommunity = snmp.GetProperty("readCommunity").GetString(),
                    WriteCommunity = snmp.GetProperty("writeCommunity").GetString(),
                };
                foreach (var entry in snmp.GetProperty("objects").EnumerateArray())
                {
                    var oid = entry.GetProperty("oid").GetString();
                    if (entry.TryGetProperty("int", out var number))
                    {
                        data._objects[oid] = number.GetInt32();
                    }
                    else if (entry.TryGetProperty("string", out var text))
                    {
                        data._objects[oid] = System.Text.Encoding.UTF8.GetBytes(text.GetString());
                    }
                    else
                    {
                        data._objects[oid] = Convert.FromHexString(entry.GetProperty("hex").GetString());
                    }
                }
                return data;
            }
        }

        /// <summary>
        /// An int or a byte[] (octet string); false for an OID the printer doesn't hold.
        /// </summary>
        public bool TryGet(string oid, out object value)
        {
            lock (_objects)
            {
                return _objects.TryGetValue(oid, out value);
            }
        }

        /// <summary>
        /// Sets the values together.
        /// </summary>
        public void Set(IEnumerable<KeyValuePair<string, object>> values)
        {
            lock (_objects)
            {
                foreach (var value in values)
                {
                    _objects[value.Key] = value.Value;
                }
            }
        }
    }
}
