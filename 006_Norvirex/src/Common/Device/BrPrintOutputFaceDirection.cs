/*
 * Side of printed pages when output, or Unavailable.
 */
namespace Norvirex.Common.Device
{
    public enum BrPrintOutputFaceDirection
    {
        Unavailable,
        FaceUp
    }
}
