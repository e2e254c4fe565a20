namespace Norvirex.Common.Device
{
    /// <summary>
    /// How an image is scaled onto the printable area. Fit shows the whole image; Fill covers the
    /// area and crops the overflow.
    /// </summary>
    public enum BrPrintScale
    {
        NoScaling,
        UniformFitToPrintableArea,
        UniformFillPrintableArea
    }
}
