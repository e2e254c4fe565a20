/*
 * Page ordering for multi-page layouts; BrPageImageParams defaults to RightThenBottom.
 */
namespace Norvirex.Common.Device
{
    public enum BrPrintLayoutDirection
    {
        RightThenBottom,
        BottomThenRight,
        LeftThenBottom,
        BottomThenLeft
    }
}
