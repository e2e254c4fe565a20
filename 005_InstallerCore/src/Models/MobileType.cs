/*
 * Mobile app category; XmlParserService maps "1" to IPS, "2" to BMC and anything else to None, the
 * default.
 */
namespace Installer.Core.Models
{
    public enum MobileType
    {
        None,
        BMC,
        IPS,
    }
}
