/*
 * Abstract base joining the process callback and scan image listener interfaces; every member is
 * left for a subclass, and page defaults to 0.
 */
namespace Norvirex.Common.DeviceControl
{
    public abstract class BrScanCommandCallback : IBrProcessCallback, IBrScanImageListener
    {
        public abstract void OnUpdateProcessProgress(int progress, int page = 0);
        public abstract void OnNotifyProcessAlive();
        public abstract void OnScanImageRead(BrScanImage image);
        public abstract void OnScanAllPagesEnd(int TotalPages);
    }
}
