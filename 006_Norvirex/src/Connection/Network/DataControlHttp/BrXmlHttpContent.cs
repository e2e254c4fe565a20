/*
 * Serializes an object derived from BrXmlRootElement to XML bytes, under a caller-chosen root
 * element name and namespaces, and wraps the bytes as HTTP content. Serializers are cached per
 * type and root name, so each combination builds one serializer.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Xml.Serialization;
using Norvirex.DataControl;

namespace Norvirex.Connection.Network.DataControlHttp
{
    public class BrXmlHttpContent : ByteArrayContent
    {
        private static readonly ConcurrentDictionary<Tuple<Type, string>, XmlSerializer> Serializers =
            new ConcurrentDictionary<Tuple<Type, string>, XmlSerializer>();
        private BrXmlHttpContent(byte[] content) : base(content)
        {
        }
   
        public static BrXmlHttpContent Create<T>(XmlSerializerNamespaces ns, string localName, T root)
            where T : BrXmlRootElement
        {
            XmlSerializer serializer = Serializers.GetOrAdd(Tuple.Create(typeof(T), localName),
                k => new XmlSerializer(k.Item1, new XmlRootAttribute(k.Item2)));
      
            using (var ms = new MemoryStream())
            {
                serializer.Serialize(ms, root, ns);
                // ToArray copies the buffer, so the content outlives the disposed stream.
                return new BrXmlHttpContent(ms.ToArray());
            }
        }
    }
}
