namespace Norvirex.Common.Device
{
    /// <summary>
    /// The settings of one print job, from which BrPageImageParams builds the page image.
    /// </summary>
    public class BrPrintParameters
    {
        public BrMediaSize paperSize;
        public BrPrintMargin margin;
        public BrColorProcessing color;
        public BrResolution resolution;
        public BrPrintOrientation orientation;
        public BrPrintScale scale;
        public BrPrintCustomScaling customScaling;
        public BrPrintLayout layout;
        public BrPrintLayoutDirection layoutDirection;
    }
}
