namespace Installer.Common.Models
{
    /// <summary>
    /// How the installer reaches a found device.
    /// </summary>
    public enum ConnectionType
    {
        USB,
        Network,
        CdcHttpOverUsb,
    }
}
