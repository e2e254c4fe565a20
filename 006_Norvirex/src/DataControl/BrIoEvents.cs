/*
 * Defines the objects that event XML is deserialized into with XmlSerializer, along with their
 * conversion to BrJsonObject. Every event derives from BrSerioEventException. Its isSuccess
 * reports the outcome. Its toJsonObject starts an empty object, and each override calls base first
 * and then adds its own keys, so keys build up from the base class down. Events carrying an
 * ErrorInfo code inherit BrErrorInfoEvent and succeed only on code 1; the other events report
 * success unconditionally. List holders such as BrStatuses and BrUloadFiles turn their items into
 * JSON arrays and return null when their list is null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>IoイベントXML</summary>
namespace Norvirex.DataControl
{
    /// <summary>
    /// Root of every event type; isSuccess is abstract, so each concrete event must decide its own
    /// outcome.
    /// </summary>
    public abstract class BrSerioEventException : IBrJsonObject
    {
        /// <summary>
        /// Sentinel value -1; the same literal is passed as the second argument to
        /// BrUtility.numOrNull wherever numeric fields are written to JSON.
        /// </summary>
        public const int INVALID = -1;

        public abstract bool isSuccess();

        /// <summary>
        /// Returns a fresh empty object; overrides call this first and then add their own keys on
        /// top of it.
        /// </summary>
        public virtual BrJsonObject toJsonObject()
        {
            return new BrJsonObject();
        }
    }

    public class BrNullEvent : BrSerioEventException
    {
        public override bool isSuccess()
        {
            return true;
        }
    }

    /// <summary>
    /// Base for events whose outcome is carried in an ErrorInfo element; only ERRORINFO_SUCCESS is
    /// tested here, and the other codes are named values a caller can compare getErrorInfo against.
    /// </summary>
    public class BrErrorInfoEvent : BrSerioEventException
    {
        public const int ERRORINFO_SUCCESS = 1;
        public const int ERRORINFO_WRONG_SYNTAX = 10;
        public const int ERRORINFO_SYSTEMERROR = 20;
        public const int ERRORINFO_TERMINATED_BY_USER = 30;
        public const int ERRORINFO_ALREADY_LOCKED = 40;
        public const int ERRORINFO_TERMINATED_BY_SERVER = 50;
        public const int ERRORINFO_WRONG_COMMAND = 70;
        public const int ERRORINFO_WRONG_PARAMS = 80;
        public const int ERRORINFO_PERMISSION_DENIED = 90;
        public const int ERRORINFO_COMMAND_DENIED_BY_APP = 100;
        public const int ERRORINFO_COMMAND_DENIED_BY_MFP = 110;
        public const int ERRORINFO_COMMAND_FULL_BY_APP = 120;
        public const int ERRORINFO_COMMAND_FULL_BY_MFP = 130;
        public const int ERRORINFO_COMMAND_BUSY = 140;
        public const int ERRORINFO_COMMAND_DENIED_BY_CAPS = 150;
        public const int ERRORINFO_COMMUNICATION = 160;
        public const int ERRORINFO_EVENTRESPONSE_TIMEOUT = 170;
        public const int ERRORINFO_SESSION_TIMEOUT = 180;
        public const int ERRORINFO_UI_RESPONSE_TIMEOUT = 200;
        public const int ERRORINFO_GENERIC_ERR = 990;

        /// <summary>
        /// When the ErrorInfo element is missing, the int keeps its default 0, which is not
        /// ERRORINFO_SUCCESS, so such an event reports failure.
        /// </summary>
        [XmlElement("ErrorInfo")]
        public int errorInfo { get; set; }

        public override bool isSuccess()
        {
            return errorInfo == ERRORINFO_SUCCESS;
        }

        public int getErrorInfo()
        {
            return errorInfo;
        }

        /// <summary>
        /// Adds the raw code and the derived Success flag; for example ErrorInfo 40 gives Success
        /// false, while ErrorInfo 1 gives Success true.
        /// </summary>
        public override BrJsonObject toJsonObject()
        {
            BrJsonObject json = base.toJsonObject();
            json.put("ErrorInfo", BrUtility.numOrNull(getErrorInfo(), -1));
            json.put("Success", isSuccess());
            return json;
        }
    }

    /// <summary>
    /// Database read result: the inherited ErrorInfo outcome plus the ReadResults element, which
    /// stays null if the element is absent.
    /// </summary>
    public class BrDbReadDoneEvent : BrErrorInfoEvent
    {
        [XmlElement("ReadResults")]
        public BrReadResults readResults { get; set; }

        public BrReadResults getReadResults()
        {
            return readResults;
        }
    }

    public class BrDbUpdateDoneEvent : BrErrorInfoEvent
    {
        [XmlElement("UpdateResults")]
        public BrUpdateResults updateResults { get; set; }

        public BrUpdateResults getUpdateResults()
        {
            return updateResults;
        }
    }

    /// <summary>
    /// Device status event with no error code, so it reports success and carries only the Statuses
    /// tree.
    /// </summary>
    public class BrDeviceStatusChangedEvent : BrSerioEventException
    {
        [XmlElement("Statuses")]
        public BrStatuses statuses { get; set; }

        public override bool isSuccess()
        {
            return true;
        }

        public BrStatuses getStatuses()
        {
            return statuses;
        }

        /// <summary>
        /// Prints the JSON form, falling back to the default object string (the type name) if
        /// building the JSON throws BrJsonException.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return toJsonObject().ToString();
            }
            catch (BrJsonException)
            {
                return base.ToString();
            }
        }

        public override BrJsonObject toJsonObject()
        {
            BrJsonObject json = base.toJsonObject();
            // The key is the type name BrStatuses; when no Statuses element was read, null is
            // passed to put instead of calling toJsonObject on it.
            json.put(typeof(BrStatuses).Name, statuses != null ? statuses.toJsonObject() : null);
            return json;
        }
    }

    /// <summary>
    /// Event listing downloaded file identifiers inside DloadFiles; it reports success
    /// unconditionally.
    /// </summary>
    public class BrDlImgIdentifiedEvent : BrSerioEventException
    {
        [XmlElement("DloadFiles")]
        public BrDloadFiles dloadFiles { get; set; }

        public BrDloadFiles getDloadFiles()
        {
            return dloadFiles;
        }

        public override bool isSuccess()
        {
            return true;
        }
    }

    public class BrDloadFiles
    {
        /// <summary>
        /// XmlElement on a list maps each repeated DloafFile element directly to one item, with no
        /// wrapping list element.
        /// </summary>
        [XmlElement("DloafFile")]
        public List<BrDloadFiles.BrDloafFile> dloafFileList { get; set; }

        public List<BrDloadFiles.BrDloafFile> getDloafFileList()
        {
            return dloafFileList;
        }

        public class BrDloafFile
        {
            [XmlElement("FileId")]
            public string fileId { get; set; }

            public string getFileId()
            {
                return fileId;
            }
        }
    }

    /// <summary>
    /// These notification-only events carry no payload and inherit BrNullEvent's unconditional
    /// success.
    /// </summary>
    public class BrJobDataCommDoneEvent : BrNullEvent
    {
    }

    /// <summary>
    /// Job completion event: the ErrorInfo outcome plus error text, job identity fields and page
    /// counts.
    /// </summary>
    public class BrJobDoneEvent : BrErrorInfoEvent
    {
        [XmlElement("ErrorDetail")]
        public string errorDetail { get; set; }

        [XmlElement("ServerErrorMsg")]
        public string serverErrorMsg { get; set; }

        [XmlElement("ExecutableErr")]
        public bool executableErr { get; set; }

        [XmlElement("JobName")]
        public string jobName { get; set; }

        [XmlElement("UserId")]
        public string userId { get; set; }

        [XmlElement("Timestamp")]
        public string timestamp { get; set; }

        /// <summary>
        /// Missing NumPages or NumColorPages elements leave 0, not -1.
        /// </summary>
        [XmlElement("NumPages")]
        public int numPages { get; set; }

        [XmlElement("NumColorPages")]
        public int numColorPages { get; set; }

        public string getErrorDetail()
        {
            return errorDetail;
        }

        public string getServerErrorMsg()
        {
            return serverErrorMsg;
        }

        public bool isExecutableErr()
        {
            return executableErr;
        }

        public string getJobName()
        {
            return jobName;
        }

        public string getUserId()
        {
            return userId;
        }

        public string getTimestamp()
        {
            return timestamp;
        }

        public int getNumPages()
        {
            return numPages;
        }

        public int getNumColorPages()
        {
            return numColorPages;
        }

        /// <summary>
        /// Same JSON-or-type-name fallback as the other ToString overrides.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return toJsonObject().ToString();
            }
            catch (BrJsonException)
            {
                return base.ToString();
            }
        }

        /// <summary>
        /// Extends the ErrorInfo and Success keys with the job fields; the two page counts go
        /// through BrUtility.numOrNull with -1, while the strings and the flag are put as read.
        /// </summary>
        public override BrJsonObject toJsonObject()
        {
            BrJsonObject json = base.toJsonObject();
            json.put("ErrorDetail", getErrorDetail());
            json.put("ServerErrorMsg", getServerErrorMsg());
            json.put("ExecutableErr", isExecutableErr());
            json.put("JobName", getJobName());
            json.put("UserId", getUserId());
            json.put("Timestamp", getTimestamp());
            json.put("NumPages", BrUtility.numOrNull(getNumPages(), -1));
            json.put("NumColorPages", BrUtility.numOrNull(getNumColorPages(), -1));
            return json;
        }
    }

    public class BrJobOnePagePrintedEvent : BrNullEvent
    {
    }

    public class BrJobOnePageScannedEvent : BrNullEvent
    {
    }

    public class BrJobReceivedEvent : BrNullEvent
    {
    }

    public class BrJobStartedEvent : BrNullEvent
    {
    }

    /// <summary>
    /// Job status change event; status and reason arrive as XML attributes on the event element,
    /// and the rest arrive as child elements.
    /// </summary>
    public class BrJobStatusChangedEvent : BrSerioEventException
    {
        /// <summary>
        /// A public field rather than a property; XmlSerializer still maps it to the Status
        /// element, and getBrStatus returns it.
        /// </summary>
        [XmlElement("Status")]
        public BrStatuses.BrStatus Statuss;

        [XmlAttribute("status")]
        public int status { get; set; }

        [XmlAttribute("reason")]
        public int reason { get; set; }

        [XmlElement("UserOptionIndex")]
        public BrJobStatusChangedEvent.BrUserOptionIndex userOptionIndex { get; set; }

        [XmlElement("ReasonDetail")]
        public int reasonDetail { get; set; }

        [XmlElement("Description")]
        public string description { get; set; }

        [XmlElement("OperationId")]
        public int operationId { get; set; }

        public override bool isSuccess()
        {
            return true;
        }

        /// <summary>
        /// Converts the raw attribute with a direct cast; no lookup table is involved, unlike
        /// getReasonDetail.
        /// </summary>
        public BrJobStatus getStatus()
        {
            return (BrJobStatus)status;
        }

        public BrStatuses.BrStatus getBrStatus()
        {
            return Statuss;
        }

        public int getReason()
        {
            return reason;
        }

        public BrJobStatusChangedEvent.BrUserOptionIndex getUserOptionIndex()
        {
            return userOptionIndex;
        }

        /// <summary>
        /// Maps the stored int through BrSerioReasonDetail.valueOf; getReasonDetailValue exposes
        /// the raw number alongside it.
        /// </summary>
        public BrReasonDetail getReasonDetail()
        {
            return BrSerioReasonDetail.valueOf(reasonDetail);
        }

        public int getReasonDetailValue()
        {
            return reasonDetail;
        }

        public string getDescription()
        {
            return description;
        }

        public int getOperationId()
        {
            return operationId;
        }

        public override string ToString()
        {
            try
            {
                return toJsonObject().ToString();
            }
            catch (BrJsonException)
            {
                return base.ToString();
            }
        }

        /// <summary>
        /// Writes both the mapped reasonDetail name and the raw _reasonDetail number, so the
        /// original code stays in the JSON whatever valueOf returns; status is written as its
        /// ToString text, and OperationId is written unfiltered.
        /// </summary>
        public override BrJsonObject toJsonObject()
        {
            BrJsonObject json = base.toJsonObject();
            json.put("Status", getBrStatus() != null ? getBrStatus().toJsonObject() : null);
            json.put("status", getStatus().ToString());
            json.put("reason", BrUtility.numOrNull(getReason(), -1));
            json.put("UserOptionIndex", getUserOptionIndex() != null ? getUserOptionIndex().toJsonObject() : null);
            json.put("reasonDetail", getReasonDetail().ToString());
            json.put("_reasonDetail", getReasonDetailValue());
            json.put("Description", getDescription());
            json.put("OperationId", getOperationId());
            return json;
        }

        /// <summary>
        /// Holds the repeated Option integers of the UserOptionIndex element and exposes them as
        /// BrUserOption values.
        /// </summary>
        public class BrUserOptionIndex : IBrJsonArray
        {
            [XmlElement("Option")]
            public List<int> optionList { get; set; }

            /// <summary>
            /// Builds a new list on each call by casting every int; a null list gives null, and an
            /// empty list gives an empty list.
            /// </summary>
            public List<BrUserOption> getOptionList()
            {
                if (optionList == null)
                {
                    return null;
                }
                List<BrUserOption> options = new List<BrUserOption>();
                foreach (int option in optionList)
                {
                    options.Add((BrUserOption)option);
                }
                return options;
            }

            /// <summary>
            /// Turns the options into a JSON array of their ToString texts; for example, two Option
            /// elements become a two-string array. Returns null when no list was read.
            /// </summary>
            public BrJsonArray toJsonObject()
            {
                List<BrUserOption> options = getOptionList();
                if (options == null)
                {
                    return null;
                }
                BrJsonArray array = new BrJsonArray();
                foreach (BrUserOption option in options)
                {
                    array.put(option.ToString());
                }
                return array;
            }
        }
    }

    /// <summary>
    /// Launch request event carrying the requesting user ID and the launch arguments; it reports
    /// success unconditionally.
    /// </summary>
    public class BrLaunchReqReceivedEvent : BrSerioEventException
    {
        [XmlElement("UserId")]
        public string userId { get; set; }

        [XmlElement("LaunchArguments")]
        public BrLaunchArguments launchArguments { get; set; }

        public string getUserId()
        {
            return userId;
        }

        public BrLaunchArguments getLaunchArguments()
        {
            return launchArguments;
        }

        public override bool isSuccess()
        {
            return true;
        }
    }

    /// <summary>
    /// These ErrorInfo events add nothing beyond the inherited code and Success logic.
    /// </summary>
    public class BrLockDoneEvent : BrErrorInfoEvent
    {
    }

    public class BrNotificationEndEvent : BrErrorInfoEvent
    {
    }

    public class BrPjlResultEvent : BrErrorInfoEvent
    {
    }

    /// <summary>
    /// Holds the ReadResult elements of a database read; each item has a Key, a Value, a HexValue
    /// and its own ReadError code.
    /// </summary>
    public class BrReadResults
    {
        [XmlElement("ReadResult")]
        public List<BrReadResults.BrReadResult> readResultList { get; set; }

        public List<BrReadResults.BrReadResult> getReadResultList()
        {
            return readResultList;
        }

        public class BrReadResult
        {
            [XmlElement("Key")]
            public string key { get; set; }

            [XmlElement("Value")]
            public string value { get; set; }

            [XmlElement("HexValue")]
            public string hexValue { get; set; }

            /// <summary>
            /// An absent ReadError element leaves 0.
            /// </summary>
            [XmlElement("ReadError")]
            public int readError { get; set; }

            public string getKey()
            {
                return key;
            }

            public string getValue()
            {
                return value;
            }

            public string getHexValue()
            {
                return hexValue;
            }

            public int getReadError()
            {
                return readError;
            }
        }
    }

    public class BrSessionClosedEvent : BrErrorInfoEvent
    {
    }

    /// <summary>
    /// Has no parameterless constructor, which XmlSerializer requires, so instances come from this
    /// constructor. The private sessionId is not mapped to XML, and toJsonObject does not include
    /// it.
    /// </summary>
    public class BrSessionExpiredEvent : BrErrorInfoEvent
    {
        private int sessionId;

        public BrSessionExpiredEvent(int sessionId)
        {
            this.sessionId = sessionId;
        }

        public int getSessionId()
        {
            return sessionId;
        }
    }

    /// <summary>
    /// Status tree of a device status event: a list of Status groups, each with a priority
    /// attribute and StsItem entries.
    /// </summary>
    public class BrStatuses : IBrJsonArray
    {
        [XmlElement("Status")]
        public List<BrStatuses.BrStatus> statusList { get; set; }

        public List<BrStatuses.BrStatus> getStatusList()
        {
            return statusList;
        }

        /// <summary>
        /// Returns null when no list was read; otherwise it adds one JSON object per Status, in
        /// list order.
        /// </summary>
        public BrJsonArray toJsonObject()
        {
            List<BrStatuses.BrStatus> statuses = getStatusList();
            if (statuses == null)
            {
                return null;
            }
            BrJsonArray array = new BrJsonArray();
            foreach (BrStatuses.BrStatus status in statuses)
            {
                array.put(status.toJsonObject());
            }
            return array;
        }

        public class BrStatus : IBrJsonObject
        {
            [XmlAttribute("priority")]
            public string priority { get; set; }

            [XmlElement("StsItem")]
            public List<BrStatuses.BrStsItem> stsItemList { get; set; }

            public string getPriority()
            {
                return priority;
            }

            public List<BrStatuses.BrStsItem> getStsItemList()
            {
                return stsItemList;
            }

            /// <summary>
            /// priority is put even when it is null, but the StsItem key is added only when the
            /// item list exists.
            /// </summary>
            public BrJsonObject toJsonObject()
            {
                BrJsonObject json = new BrJsonObject();
                json.put("priority", getPriority());
                List<BrStatuses.BrStsItem> items = getStsItemList();
                if (items != null)
                {
                    BrJsonArray array = new BrJsonArray();
                    foreach (BrStatuses.BrStsItem item in items)
                    {
                        array.put(item.toJsonObject());
                    }
                    json.put("StsItem", array);
                }
                return json;
            }
        }

        public class BrStsItem : IBrJsonObject
        {
            [XmlAttribute("name")]
            public string name { get; set; }

            /// <summary>
            /// XmlText maps the element's text content to this int, so an item whose text is 3 gets
            /// value 3; text that is not a number makes deserialization fail.
            /// </summary>
            [XmlText]
            public int value { get; set; }

            /// <summary>
            /// Maps the name attribute through StsItemNameTable. A null name returns UNKNOWN
            /// directly, and UNKNOWN is also the fallback passed to GetEnumFromString.
            /// </summary>
            public BrStsItemName getName()
            {
                if (name == null)
                {
                    return BrStsItemName.UNKNOWN;
                }
                return BrTool.GetEnumFromString<BrStsItemName>(name, BrEnumDictionaries.StsItemNameTable, BrStsItemName.UNKNOWN);
            }

            public int getValue()
            {
                return value;
            }

            /// <summary>
            /// Produces an object with a single key, the mapped name; for example, an item mapped
            /// to UNKNOWN with value 3 gives key UNKNOWN with value 3.
            /// </summary>
            public BrJsonObject toJsonObject()
            {
                BrJsonObject json = new BrJsonObject();
                json.put(getName().ToString(), getValue());
                return json;
            }
        }
    }

    /// <summary>
    /// Sub-command result event; it carries an ErrorInfo code but, unlike BrErrorInfoEvent, reports
    /// success whatever that code is.
    /// </summary>
    public class BrSubCommandResultEvent : BrSerioEventException
    {
        [XmlElement("ErrorInfo")]
        public int errorInfo { get; set; }

        public override bool isSuccess()
        {
            return true;
        }

        /// <summary>
        /// Maps the stored int through BrSerioErrorInfo.valueOf; setErrorInfo does the reverse by
        /// casting the BrErrorInfo value back to int.
        /// </summary>
        public BrErrorInfo getErrorInfo()
        {
            return BrSerioErrorInfo.valueOf(errorInfo);
        }

        public void setErrorInfo(BrErrorInfo errorInfo)
        {
            this.errorInfo = (int)errorInfo;
        }

        public override string ToString()
        {
            try
            {
                return toJsonObject().ToString();
            }
            catch (BrJsonException)
            {
                return base.ToString();
            }
        }

        /// <summary>
        /// Adds the lowercase key errorInfo holding the mapped name, not the numeric ErrorInfo key
        /// that BrErrorInfoEvent writes.
        /// </summary>
        public override BrJsonObject toJsonObject()
        {
            BrJsonObject json = base.toJsonObject();
            json.put("errorInfo", getErrorInfo().ToString());
            return json;
        }
    }

    /// <summary>
    /// List of uploaded files taken from repeated UloadFile elements and convertible to a JSON
    /// array; it returns null when no list was read.
    /// </summary>
    public class BrUloadFiles : IBrJsonArray
    {
        [XmlElement("UloadFile")]
        public List<BrUloadFiles.BrUloadFile> uloadFileList { get; set; }

        public List<BrUloadFiles.BrUloadFile> getUloadFileList()
        {
            return uloadFileList;
        }

        public BrJsonArray toJsonObject()
        {
            List<BrUloadFiles.BrUloadFile> files = getUloadFileList();
            if (files == null)
            {
                return null;
            }
            BrJsonArray array = new BrJsonArray();
            foreach (BrUloadFiles.BrUloadFile file in files)
            {
                array.put(file.toJsonObject());
            }
            return array;
        }

        public class BrUloadFile : IBrJsonObject
        {
            [XmlElement("FileId")]
            public string fileId { get; set; }

            [XmlElement("FileSize")]
            public int fileSize { get; set; }

            [XmlElement("FileType")]
            public string fileType { get; set; }

            public string getFileId()
            {
                return fileId;
            }

            public int getFileSize()
            {
                return fileSize;
            }

            public string getFileType()
            {
                return fileType;
            }

            public BrJsonObject toJsonObject()
            {
                BrJsonObject json = new BrJsonObject();
                json.put("FileId", getFileId());
                // FileSize goes through numOrNull with -1 like the other numeric fields; FileId
                // and FileType are put as read.
                json.put("FileSize", BrUtility.numOrNull(getFileSize(), -1));
                json.put("FileType", getFileType());
                return json;
            }
        }
    }
}
