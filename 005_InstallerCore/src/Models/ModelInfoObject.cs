/*
 * A device found during discovery, identified by serial number, model name, address, connection
 * type and USB IDs.
 */
using Installer.Common.Models;

namespace Installer.Core.Models
{
    public class ModelInfoObject
    {
        public string SerialNumber { get; set; } = string.Empty;

        public string ModelName { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to "-" rather than empty when no address is set.
        /// </summary>
        public string IpAddress { get; set; } = "-";

        public ConnectionType ConnectionType { get; set; }

        public ushort Pid { get; set; }

        public ushort Vid { get; set; }

        /// <summary>
        /// Any display that formats this object shows the model name.
        /// </summary>
        public override string ToString()
        {
            return ModelName;
        }
    }
}
