/*
 * Carries the page geometry and rendering settings used to build a page image. These are media
 * size and offset in inches, resolution, colour, orientation, scaling and multi-page layout. An
 * instance can be built from fixed defaults, derived from print parameters plus a device spec, or
 * copied from another instance. Extentions.GetOffsetWidth and GetOffsetHeight turn Offset into
 * pixels using DPI.
 */
using Norvirex.Common.DeviceControl;
using Norvirex.Common;
using Norvirex.Common.Device;

namespace Norvirex.Imaging
{
    public class BrPageImageParams
    {
        public BrColorProcessing ColorProcessing { get; set; }

        public BrInchSize MediaSize { get; set; }
        public BrInchPoint Offset { get; set; }
        /// <summary>
        /// Neither the default nor the print-parameter constructor assigns this, so it stays null
        /// unless set afterwards.
        /// </summary>
        public BrPaperMargin Margin { get; set; }
        public BrResolution DPI { get; set; }

        public BrPrintOrientation Orientation { get; set; }
        public BrPrintScale ScalingType { get; set; }
        public BrPrintCustomScaling CustomScaling { get; set; }

        public BrPrintLayout Layout { get; set; }
        public BrPrintLayoutDirection LayoutDirection { get; set; }

        /// <summary>
        /// The defaults describe a 300 dpi Letter page with a 0.10 in offset on each axis, which is
        /// 30 pixels through Extentions.
        /// </summary>
        public BrPageImageParams()
        {
            ColorProcessing = BrColorProcessing.FullColor;
            MediaSize = BrInchSize.GetInchSize(BrMediaSize.NA_Letter);
            Offset = new BrInchPoint(0.10f, 0.10f);
            DPI = new BrResolution(300, 300);
            Orientation = BrPrintOrientation.AutoRotation;
            ScalingType = BrPrintScale.NoScaling;
            CustomScaling = null;
            Layout = BrPrintLayout.L_1in1;
            LayoutDirection = BrPrintLayoutDirection.RightThenBottom;
        }

        /// <summary>
        /// MediaSize is read from BrPaper.PaperSizes, so a paper size with no entry there throws
        /// before any other field is set. Borderless and normal offsets equal the per-side margins
        /// used by BrPaper.GetPrintableArea. Labels on inkjet models get a zero offset.
        /// </summary>
        public BrPageImageParams(BrPrintParameters printParams, BrDeviceSpec deviceSpec)
        {
            MediaSize = BrInchSize.GetInchSize(printParams.paperSize);

            switch(printParams.margin)
            {               
				// NoMargin reads nothing from deviceSpec; the printer type matters only for the
				// other modes.
				case BrPrintMargin.NoMargin:
                        // No Recommendation
                        Offset = new BrInchPoint(0f, 0f);
                        break;
				case BrPrintMargin.Borderless:
						if (deviceSpec.PrinterSpec.PrinterType == BrPrinterModelType.PRINT_INKJET)
						{
							if (printParams.paperSize == BrMediaSize.Label)
							{
								Offset = new BrInchPoint(0f, 0f);
							}
							else
							{
								Offset = new BrInchPoint(-0.10f, -0.10f);
							}
						}
						else
						{
							Offset = new BrInchPoint(-0.15f, -0.15f);
						}
						break;
                // Normal and any other mode: inkjet uses 0.11811 in per side and other printer
                // types 0.16811 in, which is about 50 pixels at 300 dpi.
                default:
						if (deviceSpec.PrinterSpec.PrinterType == BrPrinterModelType.PRINT_INKJET)
						{
							if (printParams.paperSize == BrMediaSize.Label)
							{
								Offset = new BrInchPoint(0f, 0f);
							}
							else
							{
								Offset = new BrInchPoint(0.118110f, 0.118110f);
							}
						}
						else
						{
							Offset = new BrInchPoint(0.168110f, 0.168110f);
						}
						break;
			}

			ColorProcessing = printParams.color;
            DPI = printParams.resolution;
            Orientation = printParams.orientation;
            ScalingType = printParams.scale;
            CustomScaling = printParams.customScaling;
			Layout = printParams.layout;
			LayoutDirection = printParams.layoutDirection;

        }

        /// <summary>
        /// Each reference-typed member gets a new instance from its own copy constructor rather
        /// than sharing the source's object. A null source member stays null.
        /// </summary>
        public BrPageImageParams(BrPageImageParams src) {
            ColorProcessing = src.ColorProcessing;
            MediaSize = (src.MediaSize == null) ? null : new BrInchSize(src.MediaSize);
            Offset = (src.Offset == null) ? null : new BrInchPoint(src.Offset);
            DPI = (src.DPI == null) ? null : new BrResolution(src.DPI);

            Orientation = src.Orientation;
            ScalingType = src.ScalingType;
            CustomScaling = (src.CustomScaling == null) ? null : new BrPrintCustomScaling(src.CustomScaling);

            Layout = src.Layout;
            LayoutDirection = src.LayoutDirection;
            Margin = (src.Margin == null) ? null : new BrPaperMargin(src.Margin);
        }
    }
}
