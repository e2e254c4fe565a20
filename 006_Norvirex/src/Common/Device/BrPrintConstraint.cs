using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Norvirex.Common.Device
{
    /// <summary>
    /// Which media sizes and types a printer accepts per input tray, per duplex mode and for
    /// borderless printing. A tray or mode with no entry has no stored constraint.
    /// </summary>
    [DataContract]
    public class BrPrintConstraint
    {
        public enum BrDuplexConstraintType
        {
            NONE,
            TURN_OVER_ALONG_LONG_SIDE,
            TURN_OVER_ALONG_SHORT_SIDE
        }

        [DataContract]
        public class BrMediaConstraint
        {
            [DataMember]
            public List<BrMediaSize> SupportMediaSizes { get; set; }

            [DataMember]
            public List<BrPrintMediaType> SupportMediaTypes { get; set; }
        }

        [DataMember]
        public Dictionary<BrPaperFeedingTray, BrMediaConstraint> TrayConstraint { get; set; }

        [DataMember]
        public Dictionary<BrDuplexConstraintType, BrMediaConstraint> DuplexConstraint { get; set; }

        [DataMember]
        public BrMediaConstraint BorderlessConstraint { get; set; }
    }
}
