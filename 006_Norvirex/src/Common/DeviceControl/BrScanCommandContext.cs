using System.Collections.Generic;
using Norvirex.Common.Device;
using Norvirex.Imaging;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// The settings of one scan job, which ESC X sends as its parameter lines. scanProtocol is the
    /// one the device's configuration reports.
    /// </summary>
    public class BrScanCommandContext
    {
        /// <summary>
        /// The scan area in pixels at the scan resolution; the end is exclusive, so the width is
        /// XEnd - XStart.
        /// </summary>
        public class ScanArea
        {
            public int XStart;
            public int YStart;
            public int XEnd;
            public int YEnd;
        }

        public BrScanCommandParameters.BrScanProtocolGeneration scanProtocol = BrScanCommandParameters.BrScanProtocolGeneration.ScanProtocol_NewGen;
        public BrResolution resolution = new BrResolution(300, 300);
        public BrScanCommandParameters.BrScanMode Mode = BrScanCommandParameters.BrScanMode.CGRAY;
        public BrScanCommandParameters.BrScanDataCompression Compression = BrScanCommandParameters.BrScanDataCompression.DECOMPRESSED;

        /// <summary>
        /// JPEG quality in percent, sent only with JPEG compression.
        /// </summary>
        public int Jpeg = 80;
        public int brightness;
        public int contrast;
        public ScanArea Area = new ScanArea();
        public BrDuplex duplex = BrDuplex.Simplex;
        public BrScanCommandParameters.BrScanSpecialMode Special = BrScanCommandParameters.BrScanSpecialMode.SpecialNormal;

        /// <summary>
        /// Null sends no E= line.
        /// </summary>
        public List<BrScanCommandParameters.BrScanErrorDetect> detectErrors;

        /// <summary>
        /// Below 0 turns ground colour correction off.
        /// </summary>
        public int groundColorCorrectionLevel = -1;

        /// <summary>
        /// Copied onto each scanned page, like realScanSize.
        /// </summary>
        public BrMediaSize documentSize;
        public BrSize realScanSize = new BrSize(0, 0);
    }
}
