/*
 * Scanner kind of a device; MFCScanner is its one value.
 */
namespace Norvirex.Common.Device
{
    public enum BrScannerModelType
    {
        MFCScanner
    }
}
