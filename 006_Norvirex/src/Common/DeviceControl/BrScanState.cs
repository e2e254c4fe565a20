namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// Outcome of a scan command. BrScanCommand.Command.analyzeError maps the scanner's error
    /// bytes onto these; ErrorScanUnknown stands for any byte it doesn't list.
    /// </summary>
    public enum BrScanState
    {
        Success,
        ErrorScanUnknown,
        ErrorScanConnectionFailure,
        ErrorScanDocumentJam,
        ErrorScanCoverOpen,
        ErrorScanScannerBusy,
        ErrorScanDeviceMemoryFull,
        ErrorScanSecureLock,
        ErrorScanADFCoverOpen,
        ErrorScanDuplexSizeTooLarge,
        ErrorScanMultiFeed,
        ErrorScanFBCoverOpen,
        ErrorScanCardTrayOpen,
        ErrorScanCardTrayClose,
        ErrorScanNoPaper,
        ErrorScanCancelAcknowledged,
        ErrorScanStopKeyPressed,
        ErrorScanInvalidCommand,
        ErrorScanLongPaperUnavailable,
        ErrorScanInvalidSelector,
        ErrorScanBothADFandCardSlotHaveDocuments,
        ErrorScanFunctionUnavaliableByDeviceMode,
        ErrorScanSensorErr,
        ErrorScanTopCoverOpenDuringCardSlotScanning,
        ErrorScanTopCoverOpenBeforeCardSlotScanning,
        ErrorScanCardInsertDuringADFScanning,
        ErrorScanNoCardInCardSlot,
        ErrorScanJamInCardSlot
    }
}
