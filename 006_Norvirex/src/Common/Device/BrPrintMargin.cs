/*
 * Margin modes; BrPageImageParams maps NoMargin to a zero offset.
 */
namespace Norvirex.Common.Device
{
    public enum BrPrintMargin
    {
        Normal,
        Borderless,
        NoMargin
    }
}
