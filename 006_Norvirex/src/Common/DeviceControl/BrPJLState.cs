namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// Outcome of one PJL query in BrPJLClient.
    /// </summary>
    public enum BrPJLState
    {
        Success,
        ErrorWriteFailure,
        ErrorNoResponse,
        ErrorInvalidResponse,
        ErrorNotSupported,
        ErrorOthers
    }
}
