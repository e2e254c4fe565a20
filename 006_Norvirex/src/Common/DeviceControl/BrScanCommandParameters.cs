using System.Collections.Generic;
using System.Linq;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// The values of the scan command protocol. Members whose names go on the wire (ESC X's M=, C=,
    /// S= lines, ESC S's source) are spelt as sent. The numbers of the enums that the configuration
    /// reply and the block headers are cast into are the bytes the scanner sends, declared here
    /// only; stubs/Printer's data file sends the same numbers.
    /// </summary>
    public static class BrScanCommandParameters
    {
        /// <summary>
        /// Protocol generation, by age: the reply's byte is the year less 2000 up to 16, and every
        /// later byte is NewGen.
        /// </summary>
        public enum BrScanProtocolGeneration
        {
            ScanProtocol_2005 = 5,
            ScanProtocol_2009 = 9,
            ScanProtocol_2010 = 10,
            ScanProtocol_2012 = 12,
            ScanProtocol_NewGen = 17
        }

        /// <summary>
        /// Colour modes: TEXT is black and white, ERRDIF dithered black and white, GRAY256 8-bit
        /// grey, C256 256 colours and CGRAY 24-bit colour; AUTO sends no M= line.
        /// </summary>
        public enum BrScanMode
        {
            AUTO,
            TEXT,
            ERRDIF,
            GRAY256,
            C256,
            CGRAY
        }

        /// <summary>
        /// Data compression of a block; the number is the block header's bits 0-1.
        /// </summary>
        public enum BrScanDataCompression
        {
            DECOMPRESSED = 0,
            RLENGTH = 1,
            JPEG = 2
        }

        public enum BrScanPaperSource
        {
            ADF,
            CARDSLOT
        }

        public enum BrScanSpecialMode
        {
            SpecialNormal,
            EDGE_SCAN,
            CORNER_SCAN,
            OVER_SCAN,
            LABEL_SCAN_CIRCLE,
            LABEL_SCAN_SQUARE,
            COPYQUALITY_SCAN,
            LABEL_COPYQUALITY_SCAN
        }

        /// <summary>
        /// Error detections as bit flags: their sum is ESC X's E= value.
        /// </summary>
        public enum BrScanErrorDetect
        {
            NoDetect = 0,
            MultiPaperFeedDetect = 1
        }

        /// <summary>
        /// The layout of a page's data as BrScanImage carries it.
        /// </summary>
        public enum BrScanImageDataFormat
        {
            Jpeg,
            Bitmap_BlackAndWhite,
            Bitmap_BlackAndWhiteReversal,
            Bitmap_Gray8,
            Bitmap_RGB24,
            Bitmap_BGR24,
            Bitmap_R_G_B_24
        }

        /// <summary>
        /// Resolution class of the scanner (configuration reply byte 11).
        /// </summary>
        public enum BrScanDPIType
        {
            DPI300 = 0,
            DPI600 = 1,
            DPI1200 = 2
        }

        /// <summary>
        /// Largest document the scanner takes (configuration reply byte 12).
        /// </summary>
        public enum BrScannerModelSize
        {
            A4 = 0,
            A3 = 1
        }

        /// <summary>
        /// Support of long paper on the feeder (configuration reply byte 18).
        /// </summary>
        public enum BrScanLongLengthEdge
        {
            NotSupported = 0,
            Supported = 1
        }

        /// <summary>
        /// Support of a carrier sheet (configuration reply byte 20).
        /// </summary>
        public enum BrScanCarrierSheet
        {
            NotSupported = 0,
            Supported = 1
        }

        /// <summary>
        /// Whether the scanner reports the document's edge on a side (configuration reply bytes
        /// 21 to 24).
        /// </summary>
        public enum BrScanEdgeCoordinate
        {
            NotSupported = 0,
            Supported = 1
        }

        /// <summary>
        /// Sum of the distinct detections' flags; NoDetect adds nothing.
        /// </summary>
        public static int CalculateSum(List<BrScanErrorDetect> detects)
        {
            return detects.Distinct().Sum(detect => (int)detect);
        }

        /// <summary>
        /// The bitmap layout of a mode's uncompressed data: one bit per pixel for the black and
        /// white modes, a byte for grey, three bytes in BGR order when bgr is set, else RGB.
        /// </summary>
        public static BrScanImageDataFormat ConvertScanModeToScanImageDataFormat(BrScanMode mode, bool bgr)
        {
            switch (mode)
            {
                case BrScanMode.TEXT:
                case BrScanMode.ERRDIF:
                    return BrScanImageDataFormat.Bitmap_BlackAndWhite;
                case BrScanMode.GRAY256:
                    return BrScanImageDataFormat.Bitmap_Gray8;
                default:
                    return bgr ? BrScanImageDataFormat.Bitmap_BGR24 : BrScanImageDataFormat.Bitmap_RGB24;
            }
        }
    }
}
