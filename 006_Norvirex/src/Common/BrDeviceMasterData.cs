/*
 * Holds the paper-size master table and computes printable areas from it. BrPaper stores a sheet's
 * width and height in inches. Its static constructor fills PaperSizes once, keyed by BrMediaSize,
 * and converts metric sizes through ByMM. Callers such as BrInchSize.GetInchSize look a size up in
 * PaperSizes. GetPrintableArea then shrinks or enlarges that sheet by a per-side margin chosen
 * from the printer type and the margin mode.
 */
using System.Collections.Generic;
using Norvirex.Common.Device;

namespace Norvirex.Common
{
    public static class BrDeviceMasterData
    {
        /// <summary>
        /// Result type of GetPrintableArea and GetLabelPrintableArea, in inches like BrPaper.
        /// </summary>
        public class BrPrintableArea
        {
            public double Width { get; set; }
            public double Height { get; set; }
        }

        public class BrPaper {
            /// <summary>
            /// The borderless constants are negative, so subtracting them twice makes the area
            /// larger than the sheet.
            /// </summary>
            const double LASER_BORDERLESS_MARGIN = 0.15 * -1 ;
            const double LASER_BORDER_MARGIN = 0.16811; //4.27mm
            const double INK_BORDERLESS_MARGIN = 0.10 * -1;  //2.54mm
            const double INK_BORDER_MARGIN = 0.11811; // 3mm

            public double Width { get; set; }
            public double Height { get; set; }

            public BrPaper(double widthInch, double heightInch)
            {
                this.Width = widthInch;
                this.Height = heightInch;
            }

            private BrPaper() { }

            /// <summary>
            /// The static constructor fills this before any BrPaper member is first used. Only the
            /// sizes added there have entries, and looking up any other BrMediaSize, such as
            /// Undefined or NA_Monarch, throws KeyNotFoundException.
            /// </summary>
            public static Dictionary<BrMediaSize, BrPaper> PaperSizes;

            static BrPaper()
            {
                var dict = new Dictionary<BrMediaSize, BrPaper>();
                dict.Add(BrMediaSize.ISO_A3, ByMM(297, 420));
                dict.Add(BrMediaSize.ISO_A4, ByMM(210, 297));
                dict.Add(BrMediaSize.ISO_A5, ByMM(148, 210));
                dict.Add(BrMediaSize.ISO_A6, ByMM(105, 148));
                dict.Add(BrMediaSize.ISO_B4, ByMM(250, 353));
                dict.Add(BrMediaSize.ISO_B5, ByMM(176, 250));
                dict.Add(BrMediaSize.ISO_B6, ByMM(125, 176));
                dict.Add(BrMediaSize.ISO_C5Envelope, ByMM(162, 229));
                dict.Add(BrMediaSize.ISO_DLEnvelope, ByMM(110, 220));
                dict.Add(BrMediaSize.NA_Letter, new BrPaper(8.5, 11));
                dict.Add(BrMediaSize.NA_Statement, new BrPaper(5.5, 8.5));
                dict.Add(BrMediaSize.NA_Legal, new BrPaper(8.5, 14));
                dict.Add(BrMediaSize.NA_Ledger, new BrPaper(11, 17));
                dict.Add(BrMediaSize.NA_Index4x6, new BrPaper(4, 6));
                dict.Add(BrMediaSize.NA_Photo2L, new BrPaper(5, 7));
                dict.Add(BrMediaSize.NA_Executive, new BrPaper(7.25, 10.5));
                dict.Add(BrMediaSize.JIS_B4, ByMM(257, 364));
                dict.Add(BrMediaSize.JIS_B5, ByMM(182, 257));
                dict.Add(BrMediaSize.Hagaki, ByMM(100, 148));
                dict.Add(BrMediaSize.PhotoL, new BrPaper(3.5, 5));
                dict.Add(BrMediaSize.Folio, new BrPaper(8.27, 13));
                dict.Add(BrMediaSize.BusinessCard, ByMM(60, 90));
                dict.Add(BrMediaSize.Label, ByMM(120, 120));
                dict.Add(BrMediaSize.MexicanLegal, new BrPaper(8.5, 13.4));
                dict.Add(BrMediaSize.IndiaLegal, ByMM(215, 345));
                PaperSizes = dict;
            }

            /// <summary>
            /// Converts millimetres to inches at 0.03937 in per mm, so A4 at 210 x 297 mm becomes
            /// about 8.268 x 11.693 in.
            /// </summary>
            private static BrPaper ByMM(int widthMM, int heightMM)
            {
                double MM2Inch = 0.03937;
                return new BrPaper(widthMM * MM2Inch, heightMM * MM2Inch);
            }

            /// <summary>
            /// Labels use the whole sheet, so the area equals the paper size with nothing taken
            /// off.
            /// </summary>
            public BrDeviceMasterData.BrPrintableArea GetLabelPrintableArea()
            {
	            return new BrDeviceMasterData.BrPrintableArea() { Width = Width, Height = Height };
		    }

            /// <summary>
            /// Takes twice the per-side margin off each dimension. Inkjet models use the INK
            /// constants and every other printer type uses the LASER ones. Any margin mode other
            /// than Borderless, NoMargin included, uses the bordered margin. For laser A4 Normal
            /// the width is 8.268 - 2 x 0.16811 = 7.931 in; for laser A4 Borderless it is 8.268 + 2
            /// x 0.15 = 8.568 in.
            /// </summary>
            public BrDeviceMasterData.BrPrintableArea GetPrintableArea(BrPrinterModelType model, BrPrintMargin margin)
            {
                BrDeviceMasterData.BrPrintableArea area = new BrDeviceMasterData.BrPrintableArea();
                if (model == BrPrinterModelType.PRINT_INKJET)
                {
                    if (margin == BrPrintMargin.Borderless)
                    {
                        area.Width = this.Width - INK_BORDERLESS_MARGIN * 2;
                        area.Height = this.Height - INK_BORDERLESS_MARGIN * 2;
                    }
                    else
                    {
                        area.Width = this.Width - INK_BORDER_MARGIN * 2;
                        area.Height = this.Height - INK_BORDER_MARGIN * 2;
                    }
                }
                else
                {
                    if (margin == BrPrintMargin.Borderless)
                    {
                        area.Width = this.Width - LASER_BORDERLESS_MARGIN * 2;
                        area.Height = this.Height - LASER_BORDERLESS_MARGIN * 2;
                    }
                    else
                    {
                        area.Width = this.Width - LASER_BORDER_MARGIN * 2;
                        area.Height = this.Height - LASER_BORDER_MARGIN * 2;
                    }
                }
                return area;
            }
        }
    }
}
