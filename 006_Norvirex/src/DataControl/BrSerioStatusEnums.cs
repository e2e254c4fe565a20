namespace Norvirex.DataControl
{
    /// <summary>
    /// Each value is the device's ErrorInfo code of BrSerioErrorInfo.ErrorInfo, since
    /// BrSubCommandResultEvent stores (int)value and maps the code back through that table.
    /// </summary>
    public enum BrErrorInfo
    {
        UNKNOWN = 0, COMPLETE = 1, CommandError = 10, SystemError = 20, AbortByUser = 30, Locked = 40,
        TrmntdBySvr = 50, NotFind = 70, IlleaGapAram = 80, NotPremission = 90, FuncintLockO = 100,
        FuncintLockI = 110, LimiteXceedO = 120, LimiteXceedI = 130, SystemBusy = 140, AbilityError = 150,
        CommError = 160, EventTimeOut = 170, SessionTimeOut = 180, UITimeOut = 200, SetUpError = 210,
        OtherError = 990
    }

    public enum BrExternalErrorCode
    {
        Error, SERIOB_EXTERR_COMPLETE, SERIOB_EXTERR_ILLEGALCMD, SERIOB_EXTERR_SYSTEMERR,
        SERIOB_EXTERR_ABORTBYUSER, SERIOB_EXTERR_LOCKED, SERIOB_EXTERR_TRMNTDBYSVR, SERIOB_EXTERR_NOTFIND,
        SERIOB_EXTERR_ILLEAGAPARAM, SERIOB_EXTERR_NOTPERMISSION, SERIOB_EXTERR_FUNCEXTLOCK,
        SERIOB_EXTERR_FUNCINTLOCK, SERIOB_EXTERR_LIMEXTEXCEED, SERIOB_EXTERR_LIMINTEXCEED,
        SERIOB_EXTERR_SYSTEMBUSY, SERIOB_EXTERR_INABILITY, SERIOB_EXTERR_COMMFAIL, SERIOB_EXTERR_EVENTTOUT,
        SERIOB_EXTERR_SEESIONTOUT, SERIOB_EXTERR_UITOUT, SERIOB_EXTERR_SETUPERR, SERIOB_EXTERR_OTHER
    }

    /// <summary>
    /// The device codes live in BrSerioReasonDetail.ReasonDetails; valueOf maps a code to a member.
    /// </summary>
    public enum BrReasonDetail
    {
        UNKNOWN, NoError, CoverOpen, PaperJam, Low, Empty, ChangeDrum, WarningUserRepairable,
        ErrorUserRepairable, WarningSERepairable, ErrorSERepairable, MemoryError, PaperFeedError,
        PaperEjectionError, InstallationError, MachineError, MiscellaneousError
    }

    public enum BrErrorLv { Normal, Warning, Error }

    /// <summary>
    /// BrJobStatusChangedEvent casts the device's status attribute to this type. The tree holds
    /// neither the codes nor their names, so no member is declared: a status shows as its number.
    /// </summary>
    public enum BrJobStatus { }

    /// <summary>
    /// BrUserOptionIndex casts the device's option numbers to this type and BrIoContinue sends
    /// them back as numbers. The tree holds neither the codes nor their names, so no member is
    /// declared: an option shows as its number.
    /// </summary>
    public enum BrUserOption { }
}
