/*
 * Holds the transmission targets for a scan-and-send command, and a callback HTTP header list, as
 * XmlSerializer-mapped types. BrTxProfiles can carry SMTP, CIFS and FTP entries side by side,
 * though the setters of BrIoScanAndSend fill only one at a time. BrTxProfiles and BrSmtp chain
 * their JSON onto BrIoBase.toJsonObject, while BrCallbackResHttpHeaders has no JSON form.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Xml;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    /// <summary>
    /// Each of the three targets is an optional child element; absent ones remain null.
    /// </summary>
    public class BrTxProfiles : BrIoBase
    {
        [XmlElement("Smtp")]
        public BrSmtp smtp { get; set; }

        [XmlElement("Cifs")]
        public BrCifs cifs { get; set; }

        [XmlElement("Ftp")]
        public BrFtp ftp { get; set; }

        public BrSmtp getSmtp()
        {
            return smtp;
        }

        public void setSmtp(BrSmtp smtp)
        {
            this.smtp = smtp;
        }

        public BrCifs getCifs()
        {
            return cifs;
        }

        public void setCifs(BrCifs cifs)
        {
            this.cifs = cifs;
        }

        public BrFtp getFtp()
        {
            return ftp;
        }

        public void setFtp(BrFtp ftp)
        {
            this.ftp = ftp;
        }

        /// <summary>
        /// Writes the three targets under their type names BrSmtp, BrFtp and BrCifs, calling
        /// toJsonObject only on those present.
        /// </summary>
        public override BrJsonObject toJsonObject()
        {
            BrJsonObject json = base.toJsonObject();
            json.put(typeof(BrSmtp).Name, getSmtp() != null ? getSmtp().toJsonObject() : null);
            json.put(typeof(BrFtp).Name, getFtp() != null ? getFtp().toJsonObject() : null);
            json.put(typeof(BrCifs).Name, getCifs() != null ? getCifs().toJsonObject() : null);
            return json;
        }
    }

    public class BrSmtp : BrIoBase
    {
        /// <summary>
        /// Each entry is its own Destination element with no wrapper and is added to the list in
        /// document order.
        /// </summary>
        [XmlElement("Destination")]
        public List<string> destinationList { get; set; }

        public List<string> getDestinationList()
        {
            return destinationList;
        }

        public void setDestinationList(List<string> destinationList)
        {
            this.destinationList = destinationList;
        }

        public override BrJsonObject toJsonObject()
        {
            BrJsonObject json = base.toJsonObject();
            // The list is handed to put as it is, not turned into a BrJsonArray the way the other
            // lists here are.
            json.put("Destination", getDestinationList());
            return json;
        }
    }

    /// <summary>
    /// Repeated HttpHeader elements, each a HeaderName and HeaderValue pair, offered as plain data
    /// through getters only.
    /// </summary>
    public class BrCallbackResHttpHeaders
    {
        [XmlElement("HttpHeader")]
        public List<BrCallbackResHttpHeaders.HttpHeader> httpHeaderList { get; set; }

        public List<BrCallbackResHttpHeaders.HttpHeader> getHttpHeaderList()
        {
            return httpHeaderList;
        }

        public class HttpHeader
        {
            [XmlElement("HeaderName")]
            public string headerName { get; set; }

            [XmlElement("HeaderValue")]
            public string headerValue { get; set; }

            public string getHeaderName()
            {
                return headerName;
            }

            public string getHeaderValue()
            {
                return headerValue;
            }
        }
    }
}
