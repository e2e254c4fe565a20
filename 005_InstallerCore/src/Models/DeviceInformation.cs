/*
 * One device model read from the model XML. Strings default to empty rather than null, and flags
 * default to false.
 */
namespace Installer.Core.Models
{
    public class DeviceInformation
    {
        /// <summary>
        /// XmlParserService numbers these from 1 in document order.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Filled from the BSCID element of the model XML.
        /// </summary>
        public string MDL { get; set; } = string.Empty;

        public string Series { get; set; } = string.Empty;

        public string ModelName { get; set;} = string.Empty;

        public string DeviceName { get; set; } = string.Empty;

        public string Type { get; set; } = string.Empty;

        public string QRCode { get; set; } = string.Empty;

        public bool IsSupportHttpOverUSB { get;set; }

        public bool IsSupportPushScan { get; set; }

        /// <summary>
        /// This flag, IsSupportIPS and IsSupportBOCLogSetup are not filled by
        /// XmlParserService.ReadXml.
        /// </summary>
        public bool IsSupportInitSetup { get; set; }

        public bool IsSupportIPS { get; set; }

        public bool IsSupportBOCLogSetup { get; set; }

        public MobileType MobileType { get; set; }

        public bool SupportUSB { get; set; }

        public bool SupportWireless { get; set; }

        public bool SupportOptionWireless { get; set; }

        public bool SupportLan { get; set; }

        public bool IsInInitDeviceBlackList { get; set; }
    }
}
