/*
 * Connection interfaces with explicit values, from IPv4Network at 0 to RemoteGCP at 4.
 */
namespace Norvirex.Common {
    public enum BrDeviceSpecConnectionInterface {
        IPv4Network = 0,
        USB = 1,
        NFC = 2,
        Bluetooth = 3,
        RemoteGCP = 4
    }
}
