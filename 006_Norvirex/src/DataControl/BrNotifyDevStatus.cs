/*
 * Maps a device status notification command to XML: a StatusTypes string and four callback URL
 * elements, each stored as a plain string, with JSON output inherited from BrIoBase.
 */
using System.Xml;
using System.Xml.Serialization;

/// <summary>IoコマンドXML</summary>
namespace Norvirex.DataControl
{
    public class BrNotifyDevStatus : BrIoBase
    {
        [XmlElement("StatusTypes")]
        public string StatusTypes { get; set; }

        [XmlElement("CmdRecvAckUrl")]
        public string CmdRecvAckUrl { get; set; }

        [XmlElement("JobStartAckUrl")]
        public string JobStartAckUrl { get; set; }

        [XmlElement("JobStatusAckUrl")]
        public string JobStatusAckUrl { get; set; }

        [XmlElement("JobFinAckUrl")]
        public string JobFinAckUrl { get; set; }
    }
}
