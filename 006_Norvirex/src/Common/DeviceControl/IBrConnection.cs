namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// An open channel to a device (socket or USB). Read and Write return the byte count; a
    /// timeout gives 0.
    /// </summary>
    public interface IBrConnection
    {
        int Write(byte[] buffer, int offset, int count);
        int Read(byte[] buffer, int byteOffset, int byteCount);
        void Close();
        void Shutdown(BrConnectionDirection connection);
        void SetTimeout(int milisec, BrConnectionDirection connection);
    }
}
