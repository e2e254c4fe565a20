/*
 * Models the SerioCommands XML root that XmlSerializer writes out as a command document: a version
 * attribute and up to four optional child elements for copy, scan-and-send, continue and
 * device-status commands. Callers fill it through chaining setters, each returning this, and read
 * it back through getters over the same auto-properties.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Norvirex.DataControl {

	/**
	 * Printing IO command XML root element.
	 */
	[XmlRoot("SerioCommands")]
	public class BrSerioCommands : BrXmlRootElement {
		public const string ELEMENT_NAME = "SerioCommands";

		/// <summary>
		/// Passed to XmlSerializer.Serialize, this single empty prefix-to-empty-namespace mapping
		/// stops the serializer adding its default xsi and xsd declarations to the root.
		/// </summary>
		public static XmlSerializerNamespaces NAMESPACE_DICTIONARY = new XmlSerializerNamespaces(new XmlQualifiedName[] { new XmlQualifiedName("", "") });
		
		/// <summary>
		/// Written as an attribute on the root; stays 1.1 unless setVersion replaces it.
		/// </summary>
		[XmlAttribute]
		public string version { get; set; } = "1.1";

		/// <summary>
		/// A child left null is not written, so only the commands that were set appear in the
		/// output.
		/// </summary>
		[XmlElement("IoCopy")]
		public BrIoCopy ioCopy { get; set; }

		[XmlElement("IoScanAndSend")]
		public BrIoScanAndSend ioScanAndSend { get; set; }
	
		[XmlElement("IoContinue")]
		public BrIoContinue ioContinue { get; set; }

		[XmlElement("NotifyDevStatus")]
		public BrNotifyDevStatus notifyDevStatus { get; set; }

		public BrSerioCommands() {	}

		public string getVersion() { return this.version; }
		public void setVersion(string version) { this.version = version; }

		public BrIoCopy getIoCopy() { return this.ioCopy; }
		public BrIoScanAndSend getIoScanAndSend() { return this.ioScanAndSend; }

		public BrIoContinue getIoContinue() { return this.ioContinue; }
		public BrNotifyDevStatus getNotifyDevStatus() { return this.notifyDevStatus; }

		public BrSerioCommands setNotifyDevStatus(BrNotifyDevStatus status) { this.notifyDevStatus = status; return this; }
		public BrSerioCommands setIoCopy(BrIoCopy ioCopy) { this.ioCopy = ioCopy; return this; }
		public BrSerioCommands setIoContinue(BrIoContinue ioContinue) { this.ioContinue = ioContinue; return this; }
		public BrSerioCommands setIoScanAndSend(BrIoScanAndSend ioScanAndSend) { this.ioScanAndSend = ioScanAndSend; return this; }
	}
}
