namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// One LPR (RFC 1179) command that BrLprClient runs over its connection.
    /// </summary>
    public abstract class BrLprCommand
    {
        internal abstract BrPrintState Send(IBrConnection connection);

        internal abstract void Cancel(bool force = false);
    }
}
