/*
 * Vendors stored as 16-bit values, with All set to the ushort maximum, 65535.
 */
namespace Norvirex.Common {
    /// <summary>
    /// 機器のベンダー
    /// </summary>
    public enum BrVendor : ushort {
        BR = 0x4F9,
        JL = 0x17EF,
        EF = 0x0550,
        CK = 0x132B,
        All = 65535
    }
}
