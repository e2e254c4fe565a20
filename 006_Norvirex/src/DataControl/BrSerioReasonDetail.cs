/*
 * Holds a table that pairs each BrReasonDetail with a numeric reason code, a BrErrorLv severity
 * and a description, and maps a numeric code back to its BrReasonDetail. The constructor is
 * private, so the entries of ReasonDetails are the only instances. Callers read the severity or
 * the text from the table entry for a given key.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Norvirex.DataControl{
    public class BrSerioReasonDetail
    {
        /// <summary>
        /// Codes run from 0 to 15 without gaps, with -1 for UNKNOWN. The severity is Normal only
        /// for NoError; Low, ChangeDrum and the two warning-repairable entries are Warning; the
        /// rest are Error.
        /// </summary>
        public static Dictionary<BrReasonDetail, BrSerioReasonDetail> ReasonDetails = new Dictionary<BrReasonDetail, BrSerioReasonDetail>()
        {
            {BrReasonDetail.UNKNOWN,new BrSerioReasonDetail(-1,BrErrorLv.Error,"undefind error")},
            {BrReasonDetail.NoError,new BrSerioReasonDetail(0,BrErrorLv.Normal,"No Error (IDLE/PRINTING/PROCESSING/SLEEP)")},
            {BrReasonDetail.CoverOpen,new BrSerioReasonDetail(1,BrErrorLv.Error,"Cover Open (CoverOpen+ADFCoverOpen)")},
            {BrReasonDetail.PaperJam,new BrSerioReasonDetail(2,BrErrorLv.Error,"Paper Jams　(Includes transport route)")},
            {BrReasonDetail.Low,new BrSerioReasonDetail(3,BrErrorLv.Warning,"Toner/Ink/FixedLiquid Low (CAN printing)")},
            {BrReasonDetail.Empty,new BrSerioReasonDetail(4,BrErrorLv.Error,"Replace Toner/Ink/FixedLiquid　(can not printing)")},
            {BrReasonDetail.ChangeDrum,new BrSerioReasonDetail(5,BrErrorLv.Warning,"Change Drum")},
            {BrReasonDetail.WarningUserRepairable,new BrSerioReasonDetail(6,BrErrorLv.Warning,"Consumable Warnings(user reparable)")},
            {BrReasonDetail.ErrorUserRepairable,new BrSerioReasonDetail(7,BrErrorLv.Error,"Consumable Errors(user reparable)")},
            {BrReasonDetail.WarningSERepairable,new BrSerioReasonDetail(8,BrErrorLv.Warning,"Consumable Warnings(requires Service Engineer)")},
            {BrReasonDetail.ErrorSERepairable,new BrSerioReasonDetail(9,BrErrorLv.Error,"Consumable Errors(requires Service Engineer)")},
            {BrReasonDetail.MemoryError,new BrSerioReasonDetail(10,BrErrorLv.Error,"Memory Errors")},
            {BrReasonDetail.PaperFeedError,new BrSerioReasonDetail(11,BrErrorLv.Error,"Paper Input Errors (No Paper, Size Mismatch etc..) ")},
            {BrReasonDetail.PaperEjectionError,new BrSerioReasonDetail(12,BrErrorLv.Error,"Paper Output Errors (about paper ejection)")},
            {BrReasonDetail.InstallationError,new BrSerioReasonDetail(13,BrErrorLv.Error,"Installation Error (about supply empty, for example No Cartridge, Illegal toner, etc..)")},
            {BrReasonDetail.MachineError,new BrSerioReasonDetail(14,BrErrorLv.Error,"Hardware/Mechanical Errors (about Services, for example Engine, Hardware)")},
            {BrReasonDetail.MiscellaneousError,new BrSerioReasonDetail(15,BrErrorLv.Error,"Miscellaneous Errors (other errors)")}
        };
        /// <summary>
        /// Numeric code that valueOf matches; codes are unique across the table.
        /// </summary>
        private int errorCode;
        /// <summary>
        /// Severity of the reason, separate from the code, so callers can tell a warning from a
        /// stopping error.
        /// </summary>
        private BrErrorLv errorLv;
        private String details;
        /// <summary>
        /// Private, so no entries can be added from outside; new reasons must be added to
        /// ReasonDetails.
        /// </summary>
        private BrSerioReasonDetail(int value, BrErrorLv lv, String details)
        {
            this.errorCode = value;
            this.errorLv = lv;
            this.details = details;
        }
        public int getErrorCode()
        {
            return errorCode;
        }
        public BrErrorLv getErrorLv()
        {
            return errorLv;
        }
        public String getDetails()
        {
            return details;
        }
        /// <summary>
        /// Scans the entries and returns the key whose code equals the argument. For example 3
        /// gives Low, whose entry has Warning severity. Both -1 and any code with no entry, such as
        /// 16, give UNKNOWN.
        /// </summary>
        public static BrReasonDetail valueOf(int errorCode)
        {
            foreach (KeyValuePair<BrReasonDetail, BrSerioReasonDetail> entry in ReasonDetails)
            {
                if (entry.Value.getErrorCode() == errorCode)
                {
                    return entry.Key;
                }
            }
            // Reached when no entry matches, so unknown codes are reported with UNKNOWN's Error
            // severity.
            return BrReasonDetail.UNKNOWN;
        }
    }
}
