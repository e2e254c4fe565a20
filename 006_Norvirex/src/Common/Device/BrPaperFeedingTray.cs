/*
 * Input trays with implicit values, from AutoTray at 0 to DefaultTray at 7.
 */
namespace Norvirex.Common.Device {
    /// <summary>
    /// 給紙トレイ
    /// </summary>
    public enum BrPaperFeedingTray {
        AutoTray,
        MPTray,
        Tray1,
        Tray2,
        Tray3,
        Tray4,
        Tray5,
        DefaultTray
    }
}
