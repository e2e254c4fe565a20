/*
 * Describes a scanner's capabilities as a serializable record: the model type, the flatbed and
 * feeder scan areas, optical resolution, duplex, colour modes, alignment and automatic size
 * detection. Internal static factories each build a new spec from fixed values for one model
 * family, and some take flags or a size choice. Every factory calls the BrScanableArea helpers,
 * which return new area objects, and creates its own colour list, so specs never share mutable
 * parts. The feeder areas are filled only when feeder support ends up true; otherwise they stay
 * null.
 */
using System.Collections.Generic;
using Norvirex.Common.Device;
using System.Runtime.Serialization;

namespace Norvirex.Common
{
    /// <summary>
    /// Only members marked DataMember are serialized. The nested types carry their own
    /// DataContract, so the area and resolution objects serialize along with the spec.
    /// </summary>
    [DataContract]
    public class BrScannerSpec
    {
        /// <summary>
        /// Every factory except VirtualScannerSpec sets this to MFCScanner. VirtualScannerSpec
        /// stores the value the caller passes.
        /// </summary>
        [DataMember]
        public BrScannerModelType ScannerModelType;
        /// <summary>
        /// Holds a width and height pair. Each static preset builds a new instance per call, so
        /// changing one spec's area cannot leak into another spec.
        /// </summary>
        [DataContract]
        public class BrScanableArea
        {
            [DataMember]
            public int Width
            {
                get; set;
            }
            [DataMember]
            public int Height
            {
                get; set;
            }

            /// <summary>
            /// Gives 2970 by 4318, the same numbers as A3ADFArea. Its width equals the height of
            /// A4FBArea.
            /// </summary>
            public static BrScanableArea A3FBArea()
            {
                BrScanableArea areaA3FB = new BrScanableArea() { Width = 2970, Height = 4318 };
                return areaA3FB;
            }

            public static BrScanableArea A4FBArea()
            {
                BrScanableArea areaA4FB = new BrScanableArea() { Width = 2159, Height = 2970 };
                return areaA4FB;
            }
            /// <summary>
            /// Gives a 1480 by 1480 square. Every factory that fills the feeder areas uses it as
            /// the lower bound, whatever the upper bound is.
            /// </summary>
            public static BrScanableArea MinADFArea()
            {
                BrScanableArea areaAdfMin = new BrScanableArea() { Width = 1480, Height = 1480 };
                return areaAdfMin;
            }

            /// <summary>
            /// Has the same 2159 width as A4FBArea but is taller, 3556 against 2970.
            /// </summary>
            public static BrScanableArea A4ADFArea()
            {
                BrScanableArea areaA4Adf = new BrScanableArea() { Width = 2159, Height = 3556 };
                return areaA4Adf;
            }

            public static BrScanableArea A3ADFArea()
            {
                BrScanableArea areaA3Adf = new BrScanableArea() { Width = 2970, Height = 4318 };
                return areaA3Adf;
            }

        }

        /// <summary>
        /// Every factory sets this, so unlike the feeder areas it is not null on a factory-built
        /// spec.
        /// </summary>
        [DataMember]
        public BrScanableArea MaxFBArea;

        /// <summary>
        /// This and MaxADFArea are set only inside feeder-support checks, or unconditionally by the
        /// two factories that force feeder support on. Consumers must handle null when ADFSupport
        /// is false.
        /// </summary>
        [DataMember]
        public BrScanableArea MinADFArea;
        [DataMember]
        public BrScanableArea MaxADFArea;

        /// <summary>
        /// X and Y are set independently. Most factories use 1200 by 2400, the A3 branches use 2400
        /// by 2400, and BHS13 uses 2400 by 1200.
        /// </summary>
        [DataContract]
        public class BrOpticalResolution
        {
            [DataMember]
            public int Xdpi
            {
                get; set;
            }
            [DataMember]
            public int Ydpi
            {
                get; set;
            }
        }


        [DataMember]
        public BrOpticalResolution OpticalResolution;

        /// <summary>
        /// LaserFB and Virtual set this to true, BHML11 takes it from its caller, and the other
        /// factories set it to false.
        /// </summary>
        [DataMember]
        public bool ScanDuplexSupport { get; set; }

        /// <summary>
        /// Each factory creates a new list holding the same three modes in the same order.
        /// </summary>
        [DataMember]
        public List<BrColorProcessing> SupportScanColor { get; set; }

        [DataMember]
        public bool ADFSupport { get; set; }
        [DataMember]
        public BrHorizontalAlignment ScanHorizontalAlignment { get; set; }
        /// <summary>
        /// DataMember has no Name here, so the member name exactly as written becomes the
        /// serialized name. Renaming it changes the serialized form. It is On for BHS13, LaserFB
        /// and Virtual and Off elsewhere.
        /// </summary>
        [DataMember]
        public BrAutoDocumentSizeScanSupport AutoDocumentSizeScamSupport { get; set; }
        /// <summary>
        /// Only the two ML factories set this to true; the others leave the default false. BHML9
        /// sets it even though it fixes duplex support to false.
        /// </summary>
        [DataMember]
        public bool IsDuplexLimitedForLargeDocument { get; set; }
        /// <summary>
        /// Builds an A4 flatbed spec at 1200 by 2400 with auto size off. The feeder areas follow
        /// the argument.
        /// </summary>
        internal static BrScannerSpec BHmini9SeriesScannerSpec(bool aDFSupport)
        {
            BrScannerSpec aScannerSpec = new BrScannerSpec() { ScannerModelType = BrScannerModelType.MFCScanner, ScanDuplexSupport = false, SupportScanColor = new List<BrColorProcessing>() { BrColorProcessing.BlackAndWhite, BrColorProcessing.Grayscale, BrColorProcessing.FullColor } };

            aScannerSpec.ADFSupport = aDFSupport;
            aScannerSpec.ScanHorizontalAlignment = BrHorizontalAlignment.Left;
            aScannerSpec.AutoDocumentSizeScamSupport = BrAutoDocumentSizeScanSupport.Off;
            aScannerSpec.MaxFBArea = BrScanableArea.A4FBArea();
            aScannerSpec.OpticalResolution = new BrOpticalResolution() { Xdpi = 1200, Ydpi = 2400 };
            // Reads back the value just assigned from the argument, so a false argument leaves
            // both feeder areas null.
            if (aScannerSpec.ADFSupport)
            {
                aScannerSpec.MinADFArea = BrScanableArea.MinADFArea();
                aScannerSpec.MaxADFArea = BrScanableArea.A4ADFArea();
            }
            return aScannerSpec;
        }
        /// <summary>
        /// scanableSize only chooses between two branches: A3, and everything else, which gets A4
        /// values. Example: A3 with feeder support gives a 2970 by 4318 flatbed, 2400 by 2400
        /// resolution, and feeder bounds from 1480 by 1480 to 2970 by 4318.
        /// </summary>
        internal static BrScannerSpec BHML9SeriesScannerSpec(BrScanableSize scanableSize, bool aDFSupport)
        {
            BrScannerSpec aScannerSpec = new BrScannerSpec() { ScannerModelType = BrScannerModelType.MFCScanner, ScanDuplexSupport = false, SupportScanColor = new List<BrColorProcessing>() { BrColorProcessing.BlackAndWhite, BrColorProcessing.Grayscale, BrColorProcessing.FullColor } };

            aScannerSpec.ADFSupport = aDFSupport;
            aScannerSpec.ScanHorizontalAlignment = BrHorizontalAlignment.Left;
            aScannerSpec.AutoDocumentSizeScamSupport = BrAutoDocumentSizeScanSupport.Off;
            if (scanableSize == BrScanableSize.A3)
            {
                aScannerSpec.MaxFBArea = BrScanableArea.A3FBArea();
                // The feeder check shares a line with the resolution but still lies inside the A3
                // branch, so it applies only to A3.
                aScannerSpec.OpticalResolution = new BrOpticalResolution() { Xdpi = 2400, Ydpi = 2400 }; if (aScannerSpec.ADFSupport)
                {
                    aScannerSpec.MinADFArea = BrScanableArea.MinADFArea();
                    aScannerSpec.MaxADFArea = BrScanableArea.A3ADFArea();
                }

            }
            else
            {
                // Non-A3 example: a 2159 by 2970 flatbed, 1200 by 2400 resolution, and with a
                // feeder a maximum of 2159 by 3556.
                aScannerSpec.MaxFBArea = BrScanableArea.A4FBArea();
                aScannerSpec.OpticalResolution = new BrOpticalResolution() { Xdpi = 1200, Ydpi = 2400 };
                if (aScannerSpec.ADFSupport)
                {
                    aScannerSpec.MinADFArea = BrScanableArea.MinADFArea();
                    aScannerSpec.MaxADFArea = BrScanableArea.A4ADFArea();
                }

            }
            // Set after both branches, so either size choice gets the flag.
            aScannerSpec.IsDuplexLimitedForLargeDocument = true;
            return aScannerSpec;
        }
        /// <summary>
        /// Gives the same values as BHML9SeriesScannerSpec for each size, except that duplex
        /// support comes from the caller instead of being fixed false.
        /// </summary>
        internal static BrScannerSpec BHML11SeriesScannerSpec(BrScanableSize scanableSize, bool aDFSupport, bool scanDuplexSupport)
        {
            BrScannerSpec aScannerSpec = new BrScannerSpec() { ScannerModelType = BrScannerModelType.MFCScanner, ScanDuplexSupport = scanDuplexSupport, SupportScanColor = new List<BrColorProcessing>() { BrColorProcessing.BlackAndWhite, BrColorProcessing.Grayscale, BrColorProcessing.FullColor } };

            aScannerSpec.ADFSupport = aDFSupport;
            aScannerSpec.ScanHorizontalAlignment = BrHorizontalAlignment.Left;
            aScannerSpec.AutoDocumentSizeScamSupport = BrAutoDocumentSizeScanSupport.Off;
            if (scanableSize == BrScanableSize.A3)
            {
                aScannerSpec.MaxFBArea = BrScanableArea.A3FBArea();
                aScannerSpec.OpticalResolution = new BrOpticalResolution() { Xdpi = 2400, Ydpi = 2400 }; if (aScannerSpec.ADFSupport)
                {
                    aScannerSpec.MinADFArea = BrScanableArea.MinADFArea();
                    aScannerSpec.MaxADFArea = BrScanableArea.A3ADFArea();
                }

            }
            else
            {
                aScannerSpec.MaxFBArea = BrScanableArea.A4FBArea();
                aScannerSpec.OpticalResolution = new BrOpticalResolution() { Xdpi = 1200, Ydpi = 2400 };
                if (aScannerSpec.ADFSupport)
                {
                    aScannerSpec.MinADFArea = BrScanableArea.MinADFArea();
                    aScannerSpec.MaxADFArea = BrScanableArea.A4ADFArea();
                }

            }
            aScannerSpec.IsDuplexLimitedForLargeDocument = true;
            return aScannerSpec;
        }
        /// <summary>
        /// Produces the same values as BHmini9SeriesScannerSpec for the same argument.
        /// </summary>
        internal static BrScannerSpec BHmini11SeriesScannerSpec(bool aDFSupport)
        {
            BrScannerSpec aScannerSpec = new BrScannerSpec() { ScannerModelType = BrScannerModelType.MFCScanner, ScanDuplexSupport = false, SupportScanColor = new List<BrColorProcessing>() { BrColorProcessing.BlackAndWhite, BrColorProcessing.Grayscale, BrColorProcessing.FullColor } };

            aScannerSpec.ADFSupport = aDFSupport;
            aScannerSpec.ScanHorizontalAlignment = BrHorizontalAlignment.Left;
            aScannerSpec.AutoDocumentSizeScamSupport = BrAutoDocumentSizeScanSupport.Off;
            aScannerSpec.MaxFBArea = BrScanableArea.A4FBArea();
            aScannerSpec.OpticalResolution = new BrOpticalResolution() { Xdpi = 1200, Ydpi = 2400 };
            if (aScannerSpec.ADFSupport)
            {
                aScannerSpec.MinADFArea = BrScanableArea.MinADFArea();
                aScannerSpec.MaxADFArea = BrScanableArea.A4ADFArea();
            }
            return aScannerSpec;
        }
        /// <summary>
        /// Differs from the mini factories in two settings: auto document size is On, and the
        /// resolution axes are swapped to 2400 by 1200.
        /// </summary>
        internal static BrScannerSpec BHS13SeriesScannerSpec(bool aDFSupport)
        {
            BrScannerSpec aScannerSpec = new BrScannerSpec() { ScannerModelType = BrScannerModelType.MFCScanner, ScanDuplexSupport = false, SupportScanColor = new List<BrColorProcessing>() { BrColorProcessing.BlackAndWhite, BrColorProcessing.Grayscale, BrColorProcessing.FullColor } };

            aScannerSpec.ADFSupport = aDFSupport;
            aScannerSpec.ScanHorizontalAlignment = BrHorizontalAlignment.Left;
            aScannerSpec.AutoDocumentSizeScamSupport = BrAutoDocumentSizeScanSupport.On;
            aScannerSpec.MaxFBArea = BrScanableArea.A4FBArea();
            aScannerSpec.OpticalResolution = new BrOpticalResolution() { Xdpi = 2400, Ydpi = 1200 };
            if (aScannerSpec.ADFSupport)
            {
                aScannerSpec.MinADFArea = BrScanableArea.MinADFArea();
                aScannerSpec.MaxADFArea = BrScanableArea.A4ADFArea();
            }
            return aScannerSpec;
        }
        /// <summary>
        /// Takes no arguments. Feeder support is always on, so both feeder areas are always set,
        /// and duplex and auto size are enabled.
        /// </summary>
        internal static BrScannerSpec LaserFBScannerSpec()
        {
            BrScannerSpec aScannerSpec = new BrScannerSpec() { ScannerModelType = BrScannerModelType.MFCScanner, ScanDuplexSupport = true, SupportScanColor = new List<BrColorProcessing>() { BrColorProcessing.BlackAndWhite, BrColorProcessing.Grayscale, BrColorProcessing.FullColor } };

            aScannerSpec.ADFSupport = true;
            aScannerSpec.ScanHorizontalAlignment = BrHorizontalAlignment.Left;
            aScannerSpec.AutoDocumentSizeScamSupport = BrAutoDocumentSizeScanSupport.On;
            aScannerSpec.OpticalResolution = new BrOpticalResolution() { Xdpi = 1200, Ydpi = 2400 };
            aScannerSpec.MaxFBArea = BrScanableArea.A4FBArea();
            aScannerSpec.MinADFArea = BrScanableArea.MinADFArea();
            aScannerSpec.MaxADFArea = BrScanableArea.A4ADFArea();
            return aScannerSpec;
        }
        /// <summary>
        /// The only factory whose model type comes from the caller. All other values match
        /// LaserFBScannerSpec. Auto size is assigned last, which is harmless because no earlier
        /// step reads it.
        /// </summary>
        internal static BrScannerSpec VirtualScannerSpec(BrScannerModelType modelType)
        {
            BrScannerSpec aScannerSpec = new BrScannerSpec() { ScannerModelType = modelType, ScanDuplexSupport = true, SupportScanColor = new List<BrColorProcessing>() { BrColorProcessing.BlackAndWhite, BrColorProcessing.Grayscale, BrColorProcessing.FullColor } };

            aScannerSpec.ADFSupport = true;
            aScannerSpec.ScanHorizontalAlignment = BrHorizontalAlignment.Left;
            aScannerSpec.MaxFBArea = BrScanableArea.A4FBArea();
            aScannerSpec.OpticalResolution = new BrOpticalResolution() { Xdpi = 1200, Ydpi = 2400 };
            aScannerSpec.MinADFArea = BrScanableArea.MinADFArea();
            aScannerSpec.MaxADFArea = BrScanableArea.A4ADFArea();
            aScannerSpec.AutoDocumentSizeScamSupport = BrAutoDocumentSizeScanSupport.On;
            return aScannerSpec;
        }
    }
}
