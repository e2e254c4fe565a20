using System.Runtime.Serialization;

namespace Installer.Core.Models
{
    [DataContract]
    public class ExternalSetting
    {
        /// <summary>
        /// Every server member defaults to "Prod" when the setting file omits it.
        /// </summary>
        [DataMember]
        public string EZServerConfig { get; set; } = "Prod";

        [DataMember]
        public string BFirstServerConfig { get; set; } = "Prod";

        [DataMember]
        public string LicenseManageServerConfig { get; set; } = "Prod";

        /// <summary>
        /// The address that network discovery searches; empty searches by broadcast.
        /// </summary>
        [DataMember]
        public string DiscoveryAddress { get; set; } = string.Empty;
    }
}
