namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// Why the PDL data blocks of a print job stopped giving data; NoError when all were made.
    /// </summary>
    public enum BrPDLDataBlocksErrorState
    {
        Undefined,
        NoError,
        Cancelled,
        ErrorByInvalidArgument,
        ErrorByLowMemory
    }
}
