namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// Receives each scanned page and the end of the scan.
    /// </summary>
    public interface IBrScanImageListener
    {
        void OnScanImageRead(BrScanImage image);
        void OnScanAllPagesEnd(int TotalPages);
    }
}
