/*
 * Installer steps, set as ApplicationService.Instance.CurrentStep by BaseMvxViewModel from the
 * view model type.
 */
namespace Installer.Core.Services
{
    public enum Step
    {
        EULA,
        PP,
        ICC,
        SelectDevice,
        DeviceSearch,
        BOC,
        InitSetup,
        IPSDownload,
        Completed,
    }
}
