namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// Why the PDL data blocks of a print job stopped giving data.
    /// </summary>
    public enum BrPDLDataBlocksErrorState
    {
        Undefined,
        Cancelled,
        ErrorByInvalidArgument,
        ErrorByLowMemory
    }
}
