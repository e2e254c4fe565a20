// Plain stand-in for the vendor's USB binding IOKit.Core: the workflow states.
namespace IOKit.Core
{
    public enum BRIOKitDeviceWorkflowStatus : uint
    {
        None = 0,
        UserOperating = 1,
    }

    public enum BRIOKitWorkflowServiceStatus : uint
    {
        None = 0,
        Working = 1,
    }
}
