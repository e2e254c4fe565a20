/*
 * Loads the capability XML once and answers XPath queries against it. The prefix xs is bound to
 * the XML Schema namespace so that callers can write xs:element paths.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Norvirex.DataControl
{
    public class RemoteCopyCapabilityParseManager
    {
        private XmlNamespaceManager xmlNameSpaceManager;
        private XmlDocument xmlDocument = new XmlDocument();

        public RemoteCopyCapabilityParseManager(Stream capabilityStream)
        {
            xmlDocument = new XmlDocument();
            // A null resolver keeps Load from resolving external resources that the document
            // refers to.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(capabilityStream);
            XmlNameTable xmlNameTable = xmlDocument.NameTable;
            xmlNameSpaceManager = new XmlNamespaceManager(xmlNameTable);
            xmlNameSpaceManager.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
        }

        public XmlNode SelectSingleNode(string xPath)
        {
            return xmlDocument.SelectSingleNode(xPath, xmlNameSpaceManager);
        }

        public IEnumerable<XmlNode> SelectNodes(string xPath)
        {
            // Cast lets callers use LINQ on the result; an XPath with no matches gives an empty
            // sequence.
            return xmlDocument.SelectNodes(xPath, xmlNameSpaceManager).Cast<XmlNode>();
        }
    }
}
