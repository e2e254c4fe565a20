/*
 * Horizontal alignment values, with Undefined as the last member at value 3.
 */
namespace Norvirex.Common.Device
{
    public enum BrHorizontalAlignment
    {
        Left,
        Center,
        Right,
        Undefined
    }
}
