// Stand-in for the vendor's network printer: its device API (/phoenix): capabilities, address book, received faxes, MIB values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Xml;
using System.Xml.Linq;
using Norvirex.DataControl;

namespace Printer
{
    /// <summary>
    /// Answers from the data file's "https" section. "capabilities" and "copyCapability" are XML
    /// documents given as lists of lines, whose prefixes bdi, ba, bf, psf, psk, xs and xsi this class
    /// binds to the device's namespaces (the library's constants). "addressBook" holds the books by
    /// "type.name" (groups as "groups.name"), each a list of entries {id, name, sortString, tel and
    /// email by index, members}; adds, changes and deletes are kept, and in mode=strict a request with
    /// one failing entry changes nothing. "faxes" lists the received faxes, each with its TIFF image in
    /// base64; a change of isRead is kept. A MIB set changes the printer's SNMP values. The address
    /// book and faxes need a live Serio session.
    /// </summary>
    public sealed class PhoenixApi
    {
        private const int Success = 100, FieldError = 400;

        private static readonly Dictionary<string, string> Prefixes = new Dictionary<string, string>
        {
            ["bdi"] = BrXmlBase.BR_BDI, ["ba"] = BrXmlBase.BR_BA, ["bf"] = BrXmlBase.BR_FAX, ["psf"] = BrXmlBase.MS_PSF,
            ["psk"] = BrXmlBase.MS_PSK, ["xs"] = BrXmlBase.W3_XS, ["xsi"] = BrXmlBase.W3_XSI,
        };
        private static readonly XNamespace Vcard = BrXmlBase.IETF_VCARD, Ba = BrXmlBase.BR_BA, Atom = BrXmlBase.W3_ATOM, Bf = BrXmlBase.BR_FAX;

        private readonly JsonNode _data;
        private readonly PrinterData _printer;
        private readonly SerioApi _serio;
        private readonly Dictionary<string, List<XElement>> _books = new Dictionary<string, List<XElement>>();

        public PhoenixApi(JsonNode data, PrinterData printer, SerioApi serio)
        {
            _data = data;
            _printer = printer;
            _serio = serio;
            foreach (var book in data["addressBook"].AsObject())
            {
                _books[book.Key] = book.Value.AsArray().Select(Render).ToList();
            }
        }

        /// <summary>
        /// The entries of one book as the device sends them.
        /// </summary>
        public IReadOnlyList<XElement> Book(string key)
        {
            lock (_books)
            {
                return _books.GetValueOrDefault(key, new List<XElement>()).ToList();
            }
        }

        public HttpsReply Answer(string method, string path, Dictionary<string, string> query, byte[] body)
        {
            switch ((method, path))
            {
                case ("GET", "capabilities"):
                    return Xml(Document(_data["capabilities"]));
                case ("GET", "device_info"):
                    return query.GetValueOrDefault("src") == "capability" && query.GetValueOrDefault("name") == "copy"
                        ? Xml(Document(_data["copyCapability"]))
                        : HttpsReply.Text(404, "text/plain", "Not Found");
                case ("POST", "mib"):
                    return SetMib(body);
            }
            if (!_serio.Touch(query.GetValueOrDefault("session_id")))
            {
                return HttpsReply.Text(404, "text/plain", "Not Found");
            }
            switch ((method, path))
            {
                case (_, "address_book/dials"):
                case (_, "address_book/groups"):
                    var key = (path.EndsWith("groups") ? "groups" : query.GetValueOrDefault("type")) + "." + query.GetValueOrDefault("name");
                    return method == "GET"
                        ? Xml(new XElement(Vcard + "vcards", new XAttribute(XNamespace.Xmlns + "ba", Ba.NamespaceName), Book(key)))
                        : ChangeBook(method, key, query.GetValueOrDefault("mode") == "strict", Parse(body));
                case ("GET", "faxes/rx/index"):
                    return Xml(Feed());
                case ("PUT", "faxes/rx/index"):
                    return MarkFaxes(Parse(body));
                case ("GET", "faxes/rx/images"):
                    var fax = _data["faxes"].AsArray().FirstOrDefault(f => (string)f["imageId"] == query.GetValueOrDefault("image_id"));
                    return fax == null
                        ? HttpsReply.Text(404, "text/plain", "Not Found")
                        : new HttpsReply { Status = 200, ContentType = "image/tiff", Body = Convert.FromBase64String((string)fax["tiff"]) };
            }
            return HttpsReply.Text(404, "text/plain", "Not Found");
        }

        /// <summary>
        /// POST adds (an entry without a free id of its own gets the lowest free one), PUT changes and
        /// DELETE removes entries by ba:id.
        /// </summary>
        private HttpsReply ChangeBook(string method, string key, bool strict, XElement request)
        {
            lock (_books)
            {
                var book = _books.GetValueOrDefault(key, new List<XElement>());
                var result = book.ToList();
                var responses = new List<(int, int)>();
                foreach (var entry in request.Elements().Where(e => e.Name.LocalName == "vcard"))
                {
                    int id = (int?)entry.Attribute(Ba + "id") ?? -1;
                    var old = result.FirstOrDefault(e => (int)e.Attribute(Ba + "id") == id);
                    if (method == "POST" && id < 1)
                    {
                        for (id = 1; result.Any(e => (int)e.Attribute(Ba + "id") == id); id++) { }
                    }
                    else if ((method == "POST") != (old == null) || (method != "POST" && method != "PUT" && method != "DELETE"))
                    {
                        responses.Add((id, FieldError));
                        continue;
                    }
                    result.Remove(old);
                    if (method != "DELETE")
                    {
                        entry.SetAttributeValue(Ba + "id", id);
                        result.Add(entry);
                    }
                    responses.Add((id, Success));
                }
                bool failed = responses.Any(r => r.Item2 != Success);
                if (!(strict && failed))
                {
                    _books[key] = result.OrderBy(e => (int)e.Attribute(Ba + "id")).ToList();
                }
                return Xml(new XElement("responses",
                    new XElement("status", strict && failed ? FieldError : Success),
                    responses.Select(r => new XElement("response", new XElement("location", r.Item1), new XElement("status", r.Item2)))));
            }
        }

        private XElement Feed()
        {
            lock (_data)
            {
                var faxes = _data["faxes"].AsArray();
                return new XElement(Atom + "feed", new XAttribute(XNamespace.Xmlns + "bf", Bf.NamespaceName),
                    new XElement(Atom + "id", "urn:printer:faxes:rx"),
                    new XElement(Atom + "updated", faxes.Select(f => (string)f["updated"]).DefaultIfEmpty("").Max()),
                    faxes.Select(f => new XElement(Atom + "entry",
                        new XElement(Atom + "id", (string)f["id"]),
                        new XElement(Atom + "title", (string)f["callerId"]),
                        new XElement(Atom + "updated", (string)f["updated"]),
                        new XElement(Bf + "imageId", (string)f["imageId"]),
                        new XElement(Bf + "totalPages", (int)f["totalPages"]),
                        new XElement(Bf + "MemoryReceiveMode", (string)f["memoryReceiveMode"]),
                        new XElement(Bf + "isRead", (string)f["isRead"]))));
            }
        }

        /// <summary>
        /// Keeps the isRead of each entry sent, found by its id.
        /// </summary>
        private HttpsReply MarkFaxes(XElement feed)
        {
            lock (_data)
            {
                var responses = new List<(int, int)>();
                int location = 0;
                foreach (var entry in feed.Elements().Where(e => e.Name.LocalName == "entry"))
                {
                    var fax = _data["faxes"].AsArray().FirstOrDefault(f => (string)f["id"] == (string)entry.Elements().FirstOrDefault(e => e.Name.LocalName == "id"));
                    var isRead = entry.Elements().FirstOrDefault(e => e.Name.LocalName == "isRead");
                    if (fax != null && isRead != null)
                    {
                        fax["isRead"] = isRead.Value;
                    }
                    responses.Add((location++, fax != null ? Success : FieldError));
                }
                return Xml(new XElement("responses", new XElement("status", Success),
                    responses.Select(r => new XElement("response", new XElement("location", r.Item1), new XElement("status", r.Item2)))));
            }
        }

        /// <summary>
        /// {"request":[{"key": OID, "int_value" or "str_value"}]}: each value is set when the printer
        /// holds the OID with a value of that kind; the answer gives each one's status ("0" set, "2"
        /// no such OID, "3" wrong kind), and nothing is set unless all are.
        /// </summary>
        private HttpsReply SetMib(byte[] body)
        {
            var values = new List<KeyValuePair<string, object>>();
            var statuses = new JsonArray();
            foreach (var item in JsonNode.Parse(body)["request"].AsArray())
            {
                var oid = (string)item["key"];
                object value = item["int_value"] != null ? (int)item["int_value"] : (object)Encoding.UTF8.GetBytes((string)item["str_value"] ?? "");
                var status = !_printer.TryGet(oid, out var current) ? "2" : current.GetType() != value.GetType() ? "3" : "0";
                values.Add(new KeyValuePair<string, object>(oid, value));
                statuses.Add(new JsonObject { ["status"] = status });
            }
            if (statuses.All(s => (string)s["status"] == "0"))
            {
                _printer.Set(values);
                Console.WriteLine("HTTPS mib set " + string.Join(", ", values.Select(v => $"{v.Key}={(v.Value is byte[] bytes ? Convert.ToHexString(bytes) : v.Value)}")));
            }
            return HttpsReply.Text(200, "application/json", new JsonObject { ["response"] = statuses }.ToJsonString());
        }

        /// <summary>
        /// One address book entry from its data, as the device writes it.
        /// </summary>
        private static XElement Render(JsonNode entry)
        {
            XElement Indexed(string name, KeyValuePair<string, JsonNode> info) =>
                new XElement(Vcard + name, new XAttribute(Ba + "index", info.Key), new XElement(Vcard + "text", (string)info.Value));
            return new XElement(Vcard + "vcard", new XAttribute(Ba + "id", (int)entry["id"]),
                new XElement(Vcard + "fn", new XElement(Vcard + "text", (string)entry["name"])),
                entry["sortString"] == null ? null : new XElement(Ba + "sort-string", new XElement(Ba + "text", (string)entry["sortString"])),
                entry["tel"]?.AsObject().Select(t => Indexed("tel", t)),
                entry["email"]?.AsObject().Select(e => Indexed("email", e)),
                entry["members"] == null ? null : new XElement(Ba + "members",
                    entry["members"].AsArray().Select(m => new XElement(Ba + "member", new XAttribute(Ba + "contact-id", (string)m)))));
        }

        /// <summary>
        /// A document from its lines, with the device's prefixes bound and declared on its root.
        /// </summary>
        private static XElement Document(JsonNode lines)
        {
            var names = new XmlNamespaceManager(new NameTable());
            foreach (var prefix in Prefixes)
            {
                names.AddNamespace(prefix.Key, prefix.Value);
            }
            var text = string.Join("\n", lines.AsArray().Select(l => (string)l));
            using (var reader = XmlReader.Create(new StringReader(text), new XmlReaderSettings(), new XmlParserContext(null, names, null, XmlSpace.None)))
            {
                var root = XElement.Load(reader);
                root.Add(Prefixes.Select(p => new XAttribute(XNamespace.Xmlns + p.Key, p.Value)));
                return root;
            }
        }

        private static XElement Parse(byte[] body)
        {
            return XElement.Load(new MemoryStream(body));
        }

        private static HttpsReply Xml(XElement root)
        {
            return HttpsReply.Text(200, "text/xml; charset=utf-8", root.ToString(SaveOptions.DisableFormatting));
        }
    }
}
