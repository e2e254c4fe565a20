namespace Norvirex.Common.DeviceControl
{
    public partial class BrOID
    {
        public partial class OID_PrintIPrintInfo
        {
            /// <summary>
            /// The printer's connection information that BrPrinterSpec.BRJPCSpec holds for the
            /// print process. Every stored spec leaves it null; the tree names no member of the
            /// three kinds below.
            /// </summary>
            public class BRJPCInfo
            {
                public enum MediaType { }
                public enum QualityType { }
                public enum ResolutionType { }

                public class QualityInfo
                {
                    public MediaType Media { get; set; }
                    public QualityType Quality { get; set; }
                    public ResolutionType Resolution { get; set; }
                }
            }
        }
    }
}
