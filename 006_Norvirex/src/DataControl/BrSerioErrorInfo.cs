/*
 * Holds a table that maps each BrErrorInfo to a numeric error code, an external error code and a
 * detail text, and turns a numeric code back into its BrErrorInfo. All lookups read the shared
 * static ErrorInfo dictionary, so any change to its entries changes what valueOf returns.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioErrorInfo
    {
        /// <summary>
        /// Numeric codes are unique across the entries, so each code maps back to exactly one key.
        /// UNKNOWN holds 0 and OtherError holds 990; 60 and 190 are absent.
        /// </summary>
        public static Dictionary<BrErrorInfo, BrSerioErrorInfo> ErrorInfo = new Dictionary<BrErrorInfo, BrSerioErrorInfo>(){
    {
        BrErrorInfo.UNKNOWN,
        new BrSerioErrorInfo(0, BrExternalErrorCode.Error, "UNKNOWN")
    },
    {
        BrErrorInfo.COMPLETE,
        new BrSerioErrorInfo(1, BrExternalErrorCode.SERIOB_EXTERR_COMPLETE, "正常終了")
    },
    {
        BrErrorInfo.CommandError,
        new BrSerioErrorInfo(10, BrExternalErrorCode.SERIOB_EXTERR_ILLEGALCMD, "Command異常")
    },
    {
        BrErrorInfo.SystemError,
        new BrSerioErrorInfo(20, BrExternalErrorCode.SERIOB_EXTERR_SYSTEMERR, "複合機System異常")
    },
    {
        BrErrorInfo.AbortByUser,
        new BrSerioErrorInfo(30, BrExternalErrorCode.SERIOB_EXTERR_ABORTBYUSER, "利用者強制終了")
    },
    {
        BrErrorInfo.Locked,
        new BrSerioErrorInfo(40, BrExternalErrorCode.SERIOB_EXTERR_LOCKED, "Lock設定済み")
    },
    {
        BrErrorInfo.TrmntdBySvr,
        new BrSerioErrorInfo(50, BrExternalErrorCode.SERIOB_EXTERR_TRMNTDBYSVR, "外部サーバによる強制終了")
    },
    {
        BrErrorInfo.NotFind,
        new BrSerioErrorInfo(70, BrExternalErrorCode.SERIOB_EXTERR_NOTFIND, "対象識別情報異常")
    },
    {
        BrErrorInfo.IlleaGapAram,
        new BrSerioErrorInfo(80, BrExternalErrorCode.SERIOB_EXTERR_ILLEAGAPARAM, "値形式異常")
    },
    {
        BrErrorInfo.NotPremission,
        new BrSerioErrorInfo(90, BrExternalErrorCode.SERIOB_EXTERR_NOTPERMISSION, "Access権異常")
    },
    {
        BrErrorInfo.FuncintLockO,
        new BrSerioErrorInfo(100, BrExternalErrorCode.SERIOB_EXTERR_FUNCEXTLOCK, "機能利用拒絶（外部）")
    },
    {
        BrErrorInfo.FuncintLockI,
        new BrSerioErrorInfo(110, BrExternalErrorCode.SERIOB_EXTERR_FUNCINTLOCK, "機能利用拒絶（内部）")
    },
    {
        BrErrorInfo.LimiteXceedO,
        new BrSerioErrorInfo(120, BrExternalErrorCode.SERIOB_EXTERR_LIMEXTEXCEED, "利用上限到達（外部）")
    },
    {
        BrErrorInfo.LimiteXceedI,
        new BrSerioErrorInfo(130, BrExternalErrorCode.SERIOB_EXTERR_LIMINTEXCEED, "利用上限到達（内部）")
    },
    {
        BrErrorInfo.SystemBusy,
        new BrSerioErrorInfo(140, BrExternalErrorCode.SERIOB_EXTERR_SYSTEMBUSY, "ビジー異常")
    },
    {
        BrErrorInfo.AbilityError,
        new BrSerioErrorInfo(150, BrExternalErrorCode.SERIOB_EXTERR_INABILITY, "機能実行能力異常")
    },
    {
        BrErrorInfo.CommError,
        new BrSerioErrorInfo(160, BrExternalErrorCode.SERIOB_EXTERR_COMMFAIL, "通信異常")
    },
    {
        BrErrorInfo.EventTimeOut,
        new BrSerioErrorInfo(170, BrExternalErrorCode.SERIOB_EXTERR_EVENTTOUT, "Event応答Time-out")
    },
    {
        BrErrorInfo.SessionTimeOut,
        new BrSerioErrorInfo(180, BrExternalErrorCode.SERIOB_EXTERR_SEESIONTOUT, "Session Time-out")
    },
    {
        BrErrorInfo.UITimeOut,
        new BrSerioErrorInfo(200, BrExternalErrorCode.SERIOB_EXTERR_UITOUT, "UI Time-out")
    },
    {
        BrErrorInfo.SetUpError,
        new BrSerioErrorInfo(210, BrExternalErrorCode.SERIOB_EXTERR_SETUPERR, "SetUp異常")
    },
    {
        BrErrorInfo.OtherError,
        new BrSerioErrorInfo(990, BrExternalErrorCode.SERIOB_EXTERR_OTHER, "その他異常")
    }
    };
        /// <summary>
        /// Numeric code that valueOf compares against. It is public and settable, so changing it on
        /// a table entry changes lookups.
        /// </summary>
        public int errorCodeInfo;
        /// <summary>
        /// External error code kept alongside the numeric code; valueOf does not use it.
        /// </summary>
        public BrExternalErrorCode externalErrorCode;
        /// <summary>
        /// Descriptive text for the entry; lookups never read it.
        /// </summary>
        public string ErrorInfoDetail;
        /// <summary>
        /// Stores the three values as given without checking that the numeric code is unique in the
        /// table.
        /// </summary>
        public BrSerioErrorInfo(int value, BrExternalErrorCode externalErrorCode, string ErrorInfoDetail)
        {
            this.errorCodeInfo = value;
            this.externalErrorCode = externalErrorCode;
            this.ErrorInfoDetail = ErrorInfoDetail;
        }
        public int getErrorCodeInfo()
        {
            return errorCodeInfo;
        }
        public BrExternalErrorCode getExternalErrorCode()
        {
            return externalErrorCode;
        }
        public string getErrorInfoDetail()
        {
            return ErrorInfoDetail;
        }
        /// <summary>
        /// Scans every entry in turn and returns the key of the first whose numeric code equals the
        /// argument. For example 160 gives CommError. Both 0 and a code with no entry, such as 60,
        /// give UNKNOWN, so the two cases cannot be told apart from the result.
        /// </summary>
        public static BrErrorInfo valueOf(int errorCodeInfo)
        {
            foreach (KeyValuePair<BrErrorInfo, BrSerioErrorInfo> entry in ErrorInfo)
            {
                // Compares only the numeric code and ignores the external code and the detail
                // text.
                if (entry.Value.getErrorCodeInfo() == errorCodeInfo)
                {
                    return entry.Key;
                }
            }
            // Reached when no entry matches, including for negative codes.
            return BrErrorInfo.UNKNOWN;
        }
    }
}
