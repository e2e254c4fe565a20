namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// A PJL INFO query: the command to send and the parser of its reply.
    /// </summary>
    public interface IBrInfoPJL<T> : IBrPJLCommand, IBrPJLResponse<T>
    {
    }
}
