namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// Direction of a connection for Shutdown and SetTimeout. The library names them Both, Input
    /// and Output; the installer's print port names the same three Any, ReadOnly and WriteOnly.
    /// </summary>
    public enum BrConnectionDirection
    {
        Both,
        Input,
        Output,
        Any = Both,
        ReadOnly = Input,
        WriteOnly = Output
    }
}
