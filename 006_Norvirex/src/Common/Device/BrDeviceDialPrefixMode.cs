/*
 * Dial prefix states with implicit values, from Off at 0 to Unknown at 3.
 */
namespace Norvirex.Common.Device {
    /// <summary>
    /// 機器に保存されるダイアルプレフィックスの状態
    /// </summary>
    public enum BrDeviceDialPrefixMode {
        Off,
        On,
        Always,
        Unknown
    }
}
