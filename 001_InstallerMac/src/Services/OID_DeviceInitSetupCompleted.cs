/*
 * Two fixed MIB GET queries for the device-control library: one reads an integer value and one
 * reads a string, each at a hard-coded OID.
 */
using static Norvirex.Common.DeviceControl.BrOID;

namespace Installer.Mac.Services
{
    public class OID_DeviceInitSetupCompleted : IntegerMIBQueryObject
    {
        public OID_DeviceInitSetupCompleted() :
            base(MIBQueryType.GET_REQUEST, "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.98")
        {
        }
    }

    public class OID_FirmwareDescription : StringMIBQueryObject
    {
        public OID_FirmwareDescription() :
            base(MIBQueryType.GET_REQUEST, "1.3.6.1.4.1.1240.2.3.4.6.5")
        {
        }
    }
}
