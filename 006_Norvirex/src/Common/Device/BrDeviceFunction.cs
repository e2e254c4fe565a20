/*
 * Device function kinds, implicitly numbered from zero with Print first.
 */
namespace Norvirex.Common.Device {
    public enum BrDeviceFunction {
        Print,
        Scan,
        Fax,
        Status
    }
}
