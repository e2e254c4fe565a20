/*
 * Colour processing modes; BrPageImageParams defaults to FullColor.
 */
namespace Norvirex.Common.Device 
{
    public enum BrColorProcessing
    {
        BlackAndWhite,
        Grayscale,
        FullColor
    }
}
