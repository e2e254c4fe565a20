namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// Outcome of a print job sent over LPR or port 9100.
    /// </summary>
    public enum BrPrintState
    {
        Success,
        ErrorPrint,
        ErrorPrintInvalidArgument,
        ErrorPrintConnectionFailure,
        ErrorPrintNoResponse,
        ErrorPrintCancelJob,
        ErrorPrintCreatePDLFailure
    }
}
