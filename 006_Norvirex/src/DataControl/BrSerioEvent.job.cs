/*
 * Defines the job-related event elements that can appear inside SerioEvent. Each extends
 * BrSerioEventJobInfo and adds only its own fields. Where a field is an enumeration, it is kept as
 * the raw XML string and converted on demand through a BrEnumDictionaries table.
 */
using System.Xml.Serialization;

namespace Norvirex.DataControl {
    /// <summary>
    /// Adds nothing to the shared job information.
    /// </summary>
    [XmlRootAttribute("JobStarted")]
    public class BrJobStartedEvent : BrSerioEventJobInfo {
    }
    [XmlRootAttribute("JobReceived")]
    public class BrJobReceivedEvent : BrSerioEventJobInfo {
        [XmlElementAttribute("State")]
        public string state { get; set; }

        /// <summary>
        /// Converts the raw State text with JobStateTable each time it is called.
        /// </summary>
        public BrJobState getState() {
            return BrTool.GetEnumFromString<BrJobState>(this.state, BrEnumDictionaries.JobStateTable);
        }
    }
    [XmlRootAttribute("JobDone")]
    public class BrJobDoneEvent : BrSerioEventJobInfo {

        [XmlElementAttribute("FailedReason")]
        public string failedReason { get; set; }
        
        [XmlElementAttribute("Status")]
        public BrPlugStatusParams status { get; set; }


        /// <summary>
        /// Converts the raw FailedReason text with JobFailedReasonTable on each call.
        /// </summary>
        public BrJobFailedReason getFailedReason() {
            return BrTool.GetEnumFromString<BrJobFailedReason>(this.failedReason, BrEnumDictionaries.JobFailedReasonTable);
        }
    }
    [XmlRootAttribute("JobStatusChanged")]
    public class BrJobStatusChangedEvent : BrSerioEventJobInfo {

        /// <summary>
        /// A missing attribute deserializes as false.
        /// </summary>
        [XmlAttributeAttribute] // Deviceに設定する場合true
        public bool isDevice { get; set; }

        [XmlElementAttribute("Status")]
        public BrPlugStatusParams status { get; set; }


        public bool getIsDevice() {
            return isDevice;
        }
    }
    [XmlRootAttribute("JobOnePagePrinted")]
    public class BrJobOnePagePrintedEvent : BrSerioEventJobInfo {
    }
    [XmlRootAttribute("JobOnePageScaned")]
    public class BrJobOnePageScannedEvent : BrSerioEventJobInfo {
    }
    [XmlRootAttribute("JobDataCommDone")]
    public class BrJobDataCommDoneEvent : BrSerioEventJobInfo {

        [XmlElementAttribute("FailedReason")]
        public string failedReason { get; set; }

        [XmlElementAttribute("Status")]
        public BrPlugStatusParams status { get; set; }
        

        // FailedReasonの変換は O.I.JOBDONE reasonにて行うのでここでは定義しない。

    }
}
