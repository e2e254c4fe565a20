/*
 * Vertical placement: top, center, bottom, or Undefined.
 */
namespace Norvirex.Common.Device
{
    public enum BrVerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Undefined
    }
}
