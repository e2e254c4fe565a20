using Norvirex.Common.Device;

namespace Norvirex.Imaging
{
    /// <summary>
    /// Settings of one fax page image; BWThreshold is used by the Simple binarization only.
    /// </summary>
    public class BrFaxImageParameters
    {
        public BrMediaSize PaperSize { get; set; }
        public BrFaxResolution Quality { get; set; }
        public BrPrintOrientation Orientation { get; set; }
        public BrFaxScaling Scale { get; set; }
        public BrFaxImageBinarizationPattern BinarizationPattern { get; set; }
        public int BWThreshold { get; set; }
    }
}
