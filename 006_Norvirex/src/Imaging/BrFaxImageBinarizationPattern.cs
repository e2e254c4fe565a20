namespace Norvirex.Imaging
{
    /// <summary>
    /// How a fax page is turned into black and white: a plain threshold, or ordered dithering.
    /// </summary>
    public enum BrFaxImageBinarizationPattern
    {
        Simple,
        Halftone
    }
}
