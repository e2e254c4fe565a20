using System.IO;
using System.Net.Http;
using System.Xml.Serialization;
using Norvirex.DataControl;

namespace Norvirex.Connection.Network.DataControlHttp
{
    public class BrXmlHttpContent : ByteArrayContent
    {
        private BrXmlHttpContent(byte[] content) : base(content)
        {
        }
   
        public static BrXmlHttpContent Create<T>(XmlSerializerNamespaces ns, string localName, T root)
            where T : BrXmlRootElement
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T), new XmlRootAttribute(localName));
      
            using (var ms = new MemoryStream())
            {
                serializer.Serialize(ms, root, ns);
                return new BrXmlHttpContent(ms.ToArray());
            }
        }
    }
}
