namespace Norvirex.Common.Device
{
    /// <summary>
    /// FlipOnShortEdge makes BrScanImageProcessor turn even-indexed scanned pages 180 degrees.
    /// </summary>
    public enum BrDuplex
    {
        /// <summary>
        /// Prints on one side of a sheet only.
        /// </summary>
        Simplex,

        /// <summary>
        /// Prints pages two sides of a sheet for binding along the long edge of the page.
        /// </summary>
        FlipOnLongEdge,

        /// <summary>
        /// Prints pages two sides of a sheet for binding along the short edge of the page.
        /// </summary>
        FlipOnShortEdge
    }
}
