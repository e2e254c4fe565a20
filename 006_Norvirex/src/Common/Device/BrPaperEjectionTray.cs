/*
 * Output trays with implicit values, from Auto at 0 to Undefined, the last member, at 10.
 */
namespace Norvirex.Common.Device
{
    /// <summary>
    /// 排出トレイ
    /// </summary>
    public enum BrPaperEjectionTray
    {
        Auto,
        Tray1,
        Mailbox1,
        Mailbox2,
        Mailbox3,
        Mailbox4,
        Mailbox5,
        Mx_Stacker,
        Mx_Sorter,
        SFL,
        Undefined
    }
}
