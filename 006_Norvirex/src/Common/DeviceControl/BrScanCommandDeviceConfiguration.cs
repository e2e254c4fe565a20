/*
 * A plain holder of the scanner's reported capabilities, with public fields and no behaviour.
 * Whatever reads the reply fills it in place. Every field has a starting value: the lists start
 * with one entry each, or empty for ScanModes. The alignments start Undefined. Enum fields with no
 * initializer read as their zero value, and ints and bools start at 0 and false.
 */
using System.Collections.Generic;
using Norvirex.Common.Device;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// What the scanner reports of itself in its ESC Q reply. Sizes are in the scanner's units
    /// (tenths of a millimetre), resolutions in dpi; a field the reply is too short for keeps its
    /// default.
    /// </summary>
    public class BrScanCommandDeviceConfiguration
    {
        /// <summary>
        /// The blank margins at the sides of a scan, in millimetres.
        /// </summary>
        public class BrScanMargin
        {
            public double Width;
            public double Height;
        }

        /// <summary>
        /// With no initializer this starts at 0, which none of the named generations uses.
        /// </summary>
        public BrScanCommandParameters.BrScanProtocolGeneration ScanProtocol;
        /// <summary>
        /// Starts empty, so no colour mode is listed until entries are added.
        /// </summary>
        public List<BrScanCommandParameters.BrScanMode> ScanModes = new List<BrScanCommandParameters.BrScanMode>();
        public BrScanCommandParameters.BrScanDPIType DPIType;
        public BrScanCommandParameters.BrScannerModelSize modelSize;

        /// <summary>
        /// These four start Undefined, unlike the enum fields below that start at their zero
        /// member.
        /// </summary>
        public BrHorizontalAlignment FB_H = BrHorizontalAlignment.Undefined;
        public BrVerticalAlignment FB_V = BrVerticalAlignment.Undefined;
        public BrHorizontalAlignment ADF_H = BrHorizontalAlignment.Undefined;
        public BrVerticalAlignment ADF_V = BrVerticalAlignment.Undefined;

        /// <summary>
        /// Starts holding SpecialNormal, so the normal scan is listed even when nothing else is
        /// added.
        /// </summary>
        public List<BrScanCommandParameters.BrScanSpecialMode> SpecialScanModes = new List<BrScanCommandParameters.BrScanSpecialMode>() { BrScanCommandParameters.BrScanSpecialMode.SpecialNormal };
        public bool AutoDocumentSizeScanSupport;
        public BrScanCommandParameters.BrScanLongLengthEdge LongEdgeScan;
        /// <summary>
        /// Starts holding NoDetect, whose flag is 0, so CalculateSum over these values adds nothing
        /// for it.
        /// </summary>
        public List<BrScanCommandParameters.BrScanErrorDetect> ErrorDetects = new List<BrScanCommandParameters.BrScanErrorDetect>() { BrScanCommandParameters.BrScanErrorDetect.NoDetect };
        public BrScanCommandParameters.BrScanCarrierSheet Carrier;
        public BrScanCommandParameters.BrScanEdgeCoordinate EdgeTop;
        public BrScanCommandParameters.BrScanEdgeCoordinate EdgeBottom;
        public BrScanCommandParameters.BrScanEdgeCoordinate EdgeLeft;
        public BrScanCommandParameters.BrScanEdgeCoordinate EdgeRight;
        public bool PushScanSupport;
        public bool GroundColorCorrectionSupport;

        /// <summary>
        /// In tenths of a millimetre, so 2100 here means 210 mm.
        /// </summary>
        public int FBMaxScanWidth;
        public int FBMaxScanHeight;
        public int ADFSimplexMaxScanWidth;
        public int ADFSimplexMaxScanHeight;
        public int ADFDuplexMaxScanWidth;
        public int ADFDuplexMaxScanHeight;
        public int ADFSimplexMinScanWidth;
        public int ADFSimplexMinScanHeight;
        public int ADFDuplexMinScanWidth;
        public int ADFDuplexMinScanHeight;
        /// <summary>
        /// In millimetres as doubles, unlike the sizes around it; it starts as a margin of 0 by 0,
        /// not null.
        /// </summary>
        public BrScanMargin SideMargin = new BrScanMargin();

        public int FBOpticalResolutionWidth;
        public int FBOpticalResolutionHeight;
        public int ADFSimplexOpticalResolutionWidth;
        public int ADFSimplexOpticalResolutionHeight;
        public int ADFDuplexOpticalResolutionWidth;
        public int ADFDuplexOpticalResolutionHeight;

        public int ADFDocumentsCapacity;
        public bool PageCountsSpecify;
    }
}
